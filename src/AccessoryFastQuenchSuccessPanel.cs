/*
 * Shows the result of a fast quench. For each of attack, defence and life it puts one value in a
 * Pre label and a coloured change in a Next label. It also fills in the cost and remaining amounts
 * and sets the title from the quench type. SetData does all of this in one call, reading remaining
 * gold and the bag count from the logged-in user's info at that moment.
 */
using UnityEngine;

/// <summary>
/// 快速洗练成功界面
/// </summary>
public class AccessoryFastQuenchSuccessPanel : MonoBehaviour 
{
    private AccessorySavaInfo _AccessoryData;
    public UILabel Title;
    public UILabel AttackPre;
    public UILabel AttackNext;
    public UILabel DefansePre;
    public UILabel DefanseNext;
    public UILabel LifePre;
    public UILabel LifeNext;
    public UILabel CostGold;
    public UILabel RemainGold;
    public UILabel CostStone;
    public UILabel RemainStone;
    /// <summary>
    /// 界面初始化
    /// </summary>
    public void SetData(FastQuenchType _type,AccessorySavaInfo _data, int attack, int defanse, int life, int costGold, int costStone)
    {
        _AccessoryData = _data;
        SetVaule(AttackPre, AttackNext, _AccessoryData.AttackPotential, attack);
        SetVaule(DefansePre, DefanseNext, _AccessoryData.DefensePotential, defanse);
        SetVaule(LifePre, LifeNext, _AccessoryData.HpPotential, life);
        // Each displayed cost is the accessory's stored quench cost minus the value passed in.
        CostGold.text = (_AccessoryData.QuenchCostGold-costGold).ToString();
        CostStone.text = (_AccessoryData.QuenchCostNum - costStone).ToString();
        RemainStone.text = ProxyUser.Instance.RecLogin.UserInfo.Bag[4301].ToString();
        RemainGold.text = ProxyUser.Instance.RecLogin.UserInfo.Gold.ToString();

        // A type not listed, such as none, leaves Title unchanged.
        switch (_type)
        {
            case FastQuenchType.attack:
                Title.text = "攻击灵气已提升";
                break;
            case FastQuenchType.defanse:
                Title.text = "防御灵气已提升";
                break;
            case FastQuenchType.health:
                Title.text = "生命灵气已提升";
                break;
        }
    }

    /// <summary>
    /// The third argument comes from the stored potential and the fourth from the caller. Pre shows
    /// the fourth. Next shows it in brown, followed by the difference in green with a plus sign, or
    /// in red (already signed), or nothing extra when equal. Example: 30 and 25 give Pre "25" and
    /// Next "25(+5)".
    /// </summary>
    private void SetVaule(UILabel Pre,UILabel Next, int nextVaule, int preVaule)
    {
        string colorTitlePre = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string colorGreen = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        string colorRed = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

        Pre.text = preVaule.ToString();
        if (nextVaule - preVaule > 0)
        {
            Next.text = string.Format("{0}{1}{2}(+{3})[-]", colorTitlePre, preVaule.ToString(),colorGreen, (nextVaule-preVaule).ToString());
        }
        else if (nextVaule - preVaule == 0)
        {
            Next.text = string.Format("{0}{1}", colorTitlePre, preVaule.ToString());
        }
        else
        {
            Next.text = string.Format("{0}{1}{2}({3})[-]", colorTitlePre, preVaule.ToString(),colorRed, (nextVaule - preVaule).ToString());
        }
    }
    /// <summary>
    /// //关闭界面
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
