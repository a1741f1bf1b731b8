/*
 * Shows an accessory's awakening step as a before-and-after comparison. SetData stores the saved
 * record and calls UpdateUI, which looks up the awake table entry for the current AwakeLevel and
 * the entry whose Id is one lower. It writes both as star-and-grade text, shows the two awakening
 * stat bonuses chosen by CheckAwakeDetail, and adds an optional extra-bonus tip from the current
 * entry. UpdateUI depends on SetData having run and on the lower Id existing in the table.
 */
using UnityEngine;

public class AccessoryUpStarPanel:MonoBehaviour
{
    /// <summary>
    /// Set only by SetData and read by UpdateUI; ClosePanel leaves it in place.
    /// </summary>
    AccessorySavaInfo _AccessoryData;
    public UI2DSprite AwakePropertyIcon1;
    public UI2DSprite AwakePropertyIcon2;
    public UILabel AwakePropertyLabel1;
    public UILabel AwakePropertyLabel1Next;
    public UILabel AwakePropertyLabel2;
    public UILabel AwakePropertyLabel2Next;

    public UILabel CurDescLabel;
    public UILabel NextDescLabel;
    public UILabel TipsTitle;
    public UILabel TipsContent;

    public void SetData(AccessorySavaInfo _data)
    {
        _AccessoryData = _data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The current entry fills the Next labels and the entry with Id minus one fills the Cur
        // labels, so table Ids are taken to run consecutively by star.
        AccessoryAwakeData _CurData = DataManager.GetAccessoryAwakeDataByStar(_AccessoryData.AwakeLevel);
        AccessoryAwakeData _BeforData = DataManager.GetAccessoryAwakeDataById(_CurData.Id - 1);
        // StarGrade packs star and grade as its tens and units digits, so 23 becomes 2, then 星,
        // then 3, then 品.
        CurDescLabel.text = (_BeforData.StarGrade / 10).ToString() + "星" + (_BeforData.StarGrade % 10).ToString() + "品";
        NextDescLabel.text = (_CurData.StarGrade / 10).ToString() + "星" + (_CurData.StarGrade % 10).ToString() + "品";

        AccessoryData _Data = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);

        // Each case shows the two stats that CheckAwakeDetail leaves in. Their icons come from HUD
        // prefabs, and each prefab must exist and carry a UI2DSprite.
        switch (CheckAwakeDetail(_Data))
        {
            case RefineDetail.NoneAtacck:
                GameObject dedanseObj = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/defanseIcon") as GameObject;
                GameObject lifeObj = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/lifeIcon") as GameObject;
                AwakePropertyIcon1.sprite2D = dedanseObj.GetComponent<UI2DSprite>().sprite2D;
                AwakePropertyIcon2.sprite2D = lifeObj.GetComponent<UI2DSprite>().sprite2D;
                // A zero rate shows -- in both columns. Otherwise each column is the accessory's
                // rate times that entry's flat add, truncated toward zero, e.g. rate 1.5 with
                // DefenceAdd 7 gives 10.
                if ((_Data.AwakeDefenceAddRate) == 0)
                {
                    AwakePropertyLabel1.text = "--";
                    AwakePropertyLabel1Next.text = "--";
                }
                else
                {
                    AwakePropertyLabel1.text = ((int)(_Data.AwakeDefenceAddRate * _BeforData.DefenceAdd)).ToString();
                    AwakePropertyLabel1Next.text = ((int)(_Data.AwakeDefenceAddRate * _CurData.DefenceAdd)).ToString();
                }
                // Health is tested on its own, so one slot can show numbers while the other shows
                // --.
                if (_Data.AwakelHealthAddRate == 0)
                {
                    AwakePropertyLabel2.text = "--";
                    AwakePropertyLabel2Next.text = "--";
                }
                else
                {
                    AwakePropertyLabel2.text = ((int)(_Data.AwakelHealthAddRate * _BeforData.HealthAdd)).ToString();
                    AwakePropertyLabel2Next.text = ((int)(_Data.AwakelHealthAddRate * _CurData.HealthAdd)).ToString();
                }
                break;
            case RefineDetail.NoneDefanse:
                GameObject atacckObj = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/attackIcon") as GameObject;
                GameObject lifeObj1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/lifeIcon") as GameObject;
                AwakePropertyIcon1.sprite2D = atacckObj.GetComponent<UI2DSprite>().sprite2D;
                AwakePropertyIcon2.sprite2D = lifeObj1.GetComponent<UI2DSprite>().sprite2D;
                // Same rule as the first case, with attack in the first slot and health in the
                // second.
                if ((_Data.AwakeAttackAddRate) == 0)
                {
                    AwakePropertyLabel1.text = "--";
                    AwakePropertyLabel1Next.text = "--";
                }
                else
                {
                    AwakePropertyLabel1.text = ((int)(_Data.AwakeAttackAddRate * _BeforData.AttackAdd)).ToString();
                    AwakePropertyLabel1Next.text = ((int)(_Data.AwakeAttackAddRate * _CurData.AttackAdd)).ToString();
                }
                if ((_Data.AwakelHealthAddRate )== 0)
                {
                    AwakePropertyLabel2.text = "--";
                    AwakePropertyLabel2Next.text = "--";
                }
                else
                {
                    AwakePropertyLabel2.text = ((int)(_Data.AwakelHealthAddRate * _BeforData.HealthAdd)).ToString();
                    AwakePropertyLabel2Next.text = ((int)(_Data.AwakelHealthAddRate * _CurData.HealthAdd)).ToString();
                }
                break;
            case RefineDetail.NoneLife:
                GameObject atacckObj1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/attackIcon") as GameObject;
                GameObject defanseObj2 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/defanseIcon") as GameObject;
                AwakePropertyIcon1.sprite2D = atacckObj1.GetComponent<UI2DSprite>().sprite2D;
                AwakePropertyIcon2.sprite2D = defanseObj2.GetComponent<UI2DSprite>().sprite2D;
                // Same rule again, with attack first and defence second; health is not shown in
                // this case.
                if ((_Data.AwakeAttackAddRate) == 0)
                {
                    AwakePropertyLabel1.text = "--";
                    AwakePropertyLabel1Next.text = "--";
                }
                else
                {
                    AwakePropertyLabel1.text = ((int)(_Data.AwakeAttackAddRate * _BeforData.AttackAdd)).ToString();
                    AwakePropertyLabel1Next.text = ((int)(_Data.AwakeAttackAddRate * _CurData.AttackAdd)).ToString();
                }
                if (_Data.AwakeDefenceAddRate == 0)
                {
                    AwakePropertyLabel2.text = "--";
                    AwakePropertyLabel2Next.text = "--";
                }
                else
                {
                    AwakePropertyLabel2.text = ((int)(_Data.AwakeDefenceAddRate * _BeforData.DefenceAdd)).ToString();
                    AwakePropertyLabel2Next.text = ((int)(_Data.AwakeDefenceAddRate * _CurData.DefenceAdd)).ToString();
                }
                break;
            default:
                break;
        }
        // With a null or empty description, both tip labels get a single space rather than empty
        // text. Otherwise the title repeats the current star and grade followed by the extra-bonus
        // heading, and the content is the description itself.
        if (string.IsNullOrEmpty(_CurData.AwakeDescribe))
        {
            TipsContent.text = " ";
            TipsTitle.text = " ";
        }
        else
            
        {
            TipsTitle.text = (_CurData.StarGrade / 10).ToString() + "星" + (_CurData.StarGrade % 10).ToString() + "品额外加成：";
            TipsContent.text = _CurData.AwakeDescribe;
        }
    }
    /// <summary>
    /// Same priority as the refine check: a zero attack rate wins, then a zero defence rate, and
    /// NoneLife otherwise, with no health test. The result reuses the RefineDetail values.
    /// </summary>
    RefineDetail CheckAwakeDetail(AccessoryData _data)
    {
        if (_data.AwakeAttackAddRate == 0)
        {
            return RefineDetail.NoneAtacck;
        }
        if (_data.AwakeDefenceAddRate == 0)
        {
            return RefineDetail.NoneDefanse;
        }
        else
        {
            return RefineDetail.NoneLife;
        }
    }
    /// <summary>
    /// Only hides the panel; the stored record stays until the next SetData.
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
