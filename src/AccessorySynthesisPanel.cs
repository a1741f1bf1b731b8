/*
 * Shows one accessory's details in a panel. SetData stores the saved accessory record and calls
 * UpdataUI, which rebuilds the widgets from it. UpdataUI reads the item and accessory definitions
 * through DataManager and sets the frame, icon, name and grade marker. It then shows the refine
 * level as current over UpgradeLevel, uses CheckRefineDetail to pick two of attack, defence and
 * health to display, and fills the potential labels. The panel keeps no state besides the last
 * record passed in, so UpdataUI needs SetData to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
public class AccessorySynthesisPanel:MonoBehaviour
{
    /// <summary>
    /// Set only by SetData; UpdataUI reads it on every call, so it must be assigned before UpdataUI
    /// runs.
    /// </summary>
    AccessorySavaInfo _AccessoryData;
    public UILabel RefineLevel;
    public UI2DSprite RefineLevelIcon1;
    public UI2DSprite RefineLevelIcon2;
    public UILabel RefineLevelLabel1;
    public UILabel RefineLevelLabel2;

    public UI2DSprite Frame;
    public UI2DSprite Icon;
    public UILabel Name;
    public UILabel RemainLabel;
    public UILabel QuenchAtacckLabal;
    public UILabel QuenchDenfanseLabal;
    public UILabel QuenchLifeLabal;
    [SerializeField]
    public List<UI2DSprite> PinJiList;  
  
    public void SetData(AccessorySavaInfo _AcceData)
    {
        _AccessoryData = _AcceData;
        UpdataUI();
    }
    public void UpdataUI()
    {
        // The item definition is found from the ItemId on the accessory definition. Its quality
        // name picks the frame sprite under Textures/$Goods, and if that sprite is missing the
        // frame keeps whatever it showed before.
        NewItemData _ItemData = Ex.GetObject<NewItemData>(DataManager.NewItemData, DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).ItemId);
        QUALITY_EMUM eQuality = (QUALITY_EMUM) _ItemData.ItemQuality;
        Sprite sprite =Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + eQuality.ToString());
        if (sprite!=null)
        {
            Frame.sprite2D = sprite;
        }

        AccessoryData _Data = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        
        // Hiding every marker first clears the one left on from a previous accessory.
        // AccessoryLevel is treated as 1-based, so level 1 shows PinJiList[0], and the level must
        // lie between 1 and PinJiList.Count.
        for (int i = 0; i < PinJiList.Count; i++)
        {
            PinJiList[i].gameObject.SetActive(false);
        }
        PinJiList[(int)DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).AccessoryLevel - 1].gameObject.SetActive(true);

        Sprite sueIconSprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _ItemData.IconName);
        if (sueIconSprite != null)
        {
            // Free lets MakePixelPerfect size the widget to the sprite's native pixels. Switching
            // to BasedOnWidth afterwards makes the width set below scale the height in proportion.
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            Icon.sprite2D = sueIconSprite;
            Icon.MakePixelPerfect();
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            // Items of type KungFuFlagmemt always get width 80. Otherwise a sprite rect wider than
            // 90, e.g. 120, gives 94, and one of 90 or less, e.g. 64, gives 66.
            if (_ItemData.ItemType == (int)ItemType.KungFuFlagmemt)
            {
                Icon.width = 80;
            }
            else
            {
                if (Icon.sprite2D.rect.width > 90)
                {
                    Icon.width = 94;
                }
                else
                {
                    Icon.width = 66;
                }
            }
        }

        Name.text = _ItemData.Name;
        // Only these four qualities recolor the name; any other quality leaves the color from the
        // previous display.
        switch (eQuality)
        {
            case QUALITY_EMUM.QUALITY_GREEN:
                Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN);
                break;
            case QUALITY_EMUM.QUALITY_BLUE:
                Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE);
                break;
            case QUALITY_EMUM.QUALITY_PUREPLE:
                Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE);
                break;
            case QUALITY_EMUM.QUALITY_ORANGE:
                Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
                break;
            default:
                break;
        }
        // The refine level is derived from the accumulated experience and shown over the
        // accessory's UpgradeLevel, e.g. 3/10.
        int _RefineLevel = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID);
        int _RefineUpLevel = _Data.UpgradeLevel;
        RefineLevel.text = _RefineLevel.ToString() + "/" + _RefineUpLevel.ToString();

        // The two stat slots show the base values of the two stats that CheckRefineDetail does not
        // exclude. Their icons are loaded from HUD prefabs, and each prefab must exist and carry a
        // UI2DSprite.
        switch (CheckRefineDetail(_Data))
        {
            case RefineDetail.NoneAtacck:
                GameObject defanseObj = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/defanseIcon") as GameObject;
                GameObject lifeObj = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/lifeIcon") as GameObject;
                RefineLevelIcon1.sprite2D = defanseObj.GetComponent<UI2DSprite>().sprite2D;
                RefineLevelIcon2.sprite2D = lifeObj.GetComponent<UI2DSprite>().sprite2D;
                RefineLevelLabel1.text = _Data.BasicsDefence.ToString();
                RefineLevelLabel2.text = _Data.BasicsHealth.ToString();
                break;
            case RefineDetail.NoneDefanse:
                GameObject atacckObj = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/attackIcon") as GameObject;
                GameObject lifeObj1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/lifeIcon") as GameObject;
                RefineLevelIcon1.sprite2D = atacckObj.GetComponent<UI2DSprite>().sprite2D;
                RefineLevelIcon2.sprite2D = lifeObj1.GetComponent<UI2DSprite>().sprite2D;
                RefineLevelLabel1.text = _Data.BasicsAttack.ToString();
                RefineLevelLabel2.text = _Data.BasicsHealth.ToString();
                break;
            case RefineDetail.NoneLife:
                GameObject atacckObj1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/attackIcon") as GameObject;
                GameObject defanseObj2 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/defanseIcon") as GameObject;
                RefineLevelIcon1.sprite2D = atacckObj1.GetComponent<UI2DSprite>().sprite2D;
                RefineLevelIcon2.sprite2D = defanseObj2.GetComponent<UI2DSprite>().sprite2D;
                RefineLevelLabel1.text = _Data.BasicsAttack.ToString();
                RefineLevelLabel2.text = _Data.BasicsDefence.ToString();
                break;
            default:
                break;
        }

        // Each potential is multiplied by its ratio from the static data table, with the ratio
        // cast to int first, e.g. AttackPotential 4 with ratio 25 shows 100.
        RemainLabel.text = _AccessoryData.RemainPotential.ToString();
        QuenchAtacckLabal.text = (_AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI)).ToString();
        QuenchDenfanseLabal.text = (_AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI)).ToString();
        QuenchLifeLabal.text = (_AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI)).ToString();
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Checks in a fixed order. A zero LevelAttackAddRate gives NoneAtacck even if defence is also
    /// zero. Otherwise a zero LevelDefenceAddRate gives NoneDefanse. Any other case gives NoneLife
    /// without looking at a health rate.
    /// </summary>
    RefineDetail CheckRefineDetail(AccessoryData _data)
    {
        if (_data.LevelAttackAddRate == 0)
        {
            return RefineDetail.NoneAtacck;
        }
        if (_data.LevelDefenceAddRate == 0)
        {
            return RefineDetail.NoneDefanse;
        }
        else
        {
            return RefineDetail.NoneLife;
        }
    }
}
