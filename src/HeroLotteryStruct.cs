/*
 * Holds one lottery pool entry and rolls a quantity within its inclusive MinNum to MaxNum range.
 */
using UnityEngine;
public struct HeroLotteryStruct
{
    public int ItemId;
    public int MinNum;
    public int MaxNum;
    public int Weight;
    public int Times;
    public bool UnCommon;
    //UR,SR,R
    public int GroupId;
    public int BroadcastId;
    public int IndexId;
    public HeroLotteryStruct(int _itemId, int _minNum, int _maxNum, int _weight, int _times, bool _unCommon, int _groupID, int _broadcastId, int _indexId)
    {
        ItemId = _itemId;
        MinNum = _minNum;
        MaxNum = _maxNum;
        Weight = _weight;
        Times = _times;
        UnCommon = _unCommon;
        GroupId = _groupID;
        BroadcastId = _broadcastId;
        IndexId = _indexId;
    }
    /// <summary>
    /// Both branches add one to MaxNum because Unity's int Range and System.Random.Next exclude the
    /// upper bound, so MinNum 1 and MaxNum 3 gives 1, 2 or 3. The default -1 uses Unity's shared
    /// generator, while any other seed gives a repeatable roll.
    /// </summary>
    public int Random(int randSeed = -1)
    {
        if (randSeed == -1)
        {
            return UnityEngine.Random.Range(MinNum, MaxNum + 1);
        }
        else
        {
            System.Random rd = new System.Random(randSeed);
            return rd.Next(MinNum, MaxNum+1);
        }


    }
}
