/// <summary>
/// A server reply describing a robot opponent: its name, three cards, combat stats, uid and score.
/// Log builds a multiline debug string. For each card it reads the level from DataManager.CardData,
/// so card1 to card3 must all be set before Log is called, because each one is dereferenced.
/// </summary>
public class RecRobot : RecWebBase
{
    public string name;
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
    public int attack;
    public int defence;
    public int health;
    public int uid;
    public int point;

    public RecRobot()
    {

    }
    /// <summary>
    /// Debug
    /// </summary>
    /// <returns></returns>
    public string Log()
    {
        string log = string.Empty;
        log += "机器人消息\n-----------\n";
        log += "uid : "+uid + "\n";
        log += "昵称 : "+name + "\n";
        log += "分数 : " + point + "\n";
        log += string.Format("角色1 : {0}({1}级{2}星)\n",card1.CardId,DataManager.CardData.GetObject(card1.CardId).Level,card1.CardStar);
        log += string.Format("角色2 : {0}({1}级{2}星)\n", card2.CardId, DataManager.CardData.GetObject(card2.CardId).Level, card2.CardStar);
        log += string.Format("角色3 : {0}({1}级{2}星)\n", card3.CardId, DataManager.CardData.GetObject(card3.CardId).Level, card3.CardStar);
        return log;
    }
}
