/// <summary>
/// 奖励配置"itemId;num;prob"中的一项：按概率（百分比）给出数量
/// </summary>
public struct RewardsStruct
{
    public EncryptInt itemID;
    public EncryptInt num;
    /// <summary>
    /// 获得的概率，百分比
    /// </summary>
    public int prob;

    public RewardsStruct(int _itemID, int _num, int _prob)
    {
        itemID = _itemID;
        num = _num;
        prob = _prob;
    }

    /// <summary>
    /// 按概率得出这次的数量，没中为0；randSeed为-1时不指定种子，否则同一种子结果相同
    /// </summary>
    public int Random(int randSeed = -1)
    {
        int roll;
        // A seed of -1 uses Unity's shared generator; any other value seeds a new System.Random,
        // so equal seeds give equal rolls.
        if (randSeed == -1)
        {
            roll = UnityEngine.Random.Range(0, 100);
        }
        else
        {
            System.Random rd = new System.Random(randSeed);
            roll = rd.Next(0, 100);
        }
        // The roll is 0–99, so a prob of 30 pays on 30 of 100 rolls; 0 never pays and 100 always
        // pays.
        return roll < prob ? (int)num : 0;
    }
}
