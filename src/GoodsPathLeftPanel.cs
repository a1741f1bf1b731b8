/*
 * Left side of the item acquisition popup. UpdateUI reads the manager's ItemId and fills the name,
 * owned count, stat bonuses, path and description texts, then places one item icon under ItemRoot.
 * A server switch decides whether the plain or the NoIp name and comment are used. For accessory
 * fragments, the synthesis button shows once the owned fragments reach the manager's NeedNumber.
 * Synthesis either warns about a full accessory bag or requests synthesis and closes the manager.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoodsPathLeftPanel : MonoBehaviour {

    private HudGoodsGetPathBase _manager;

	//显示名字
    public UILabel NameLbl;
	//拥有数量
    public UILabel HasNumberLbl;
	//装物品的根节点
    public GameObject ItemRoot;
	//物品图标
    public NewItem Item;
	//合成按钮
	public GameObject SynthesisButton;
	//增加攻击力
    public UILabel AddAttackLbl;
	//增加防御
    public UILabel AddDefenceLbl;
	//增加生命
    public UILabel AddHealthLbl;
    //道具获取路径
    public UILabel ItemPathDescriptLbl;
    //物品描述
    public UILabel ItemDescriptLbl;
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="manager"></param>
    public void Init(HudGoodsGetPathBase manager)
    {
        _manager = manager;
    }

	/// <summary>
	/// 更新UI
	/// </summary>
    public void UpdateUI()
    {
        NewItemData data = DataManager.NewItemData.GetObject(_manager.ItemId);
        // When the CardName switch is anything other than None, the regular name is used;
        // otherwise NameNoIp is preferred, with Name as the fallback when it is empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            NameLbl.text = data.Name;
        } 
        else
        {
            if (string.IsNullOrEmpty(data.NameNoIp))
            {
                NameLbl.text = data.Name;
            }
            else
            {
                NameLbl.text = data.NameNoIp;
            }
        }

        // Bracketed hex codes start a text color and [-] ends it, so only the count gets the
        // second color.
        HasNumberLbl.text = "[634037]拥有[-][A12828] " + Common.GetItemNumber(_manager.ItemId) +
                            "[-] [634037]件[-]";

        // All three bonus labels share the color prefix for the item's quality.
        AddAttackLbl.text = Common.GetQualityColorByString((QUALITY_EMUM) data.ItemQuality) + "+" + data.AttackAdd;
        AddDefenceLbl.text = Common.GetQualityColorByString((QUALITY_EMUM) data.ItemQuality) + "+" + data.DefenceAdd;
        AddHealthLbl.text = Common.GetQualityColorByString((QUALITY_EMUM) data.ItemQuality) + "+" + data.HealthAdd;
        // Same switch rule as the name: Comment is used, or CommentNoIp when the switch is None
        // and CommentNoIp is not empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            ItemDescriptLbl.text = data.Comment;
        }
        else
        {
            if (string.IsNullOrEmpty(data.CommentNoIp))
            {
                ItemDescriptLbl.text = data.Comment;
            }
            else
            {
                ItemDescriptLbl.text = data.CommentNoIp;

            }
        }

		// Hidden by default. Only the middle branch shows it, which needs an owned accessory
		// fragment, a count of at least NeedNumber and a NeedNumber other than 0. For example, 30
		// owned with NeedNumber 30 shows it, and 29 does not.
		SynthesisButton.SetActive(false);
		// The ContainsKey test comes first, so the indexer in the next branch only runs for
		// fragments present in the dictionary.
		if (data.ItemType == (int)ItemType.AccessoryFragment && !Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData().ContainsKey(_manager.ItemId))//如果还没拥有这个饰品碎片
		{
			SynthesisButton.SetActive(false);
		}
        else if (data.ItemType == (int)ItemType.AccessoryFragment && Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData()[_manager.ItemId] >= _manager.NeedNumber && _manager.NeedNumber != 0)
        {
            SynthesisButton.SetActive(true);
        }
        else if (Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData().ContainsKey(_manager.ItemId))
        {
            SynthesisButton.SetActive(false);
        }

        ItemPathDescriptLbl.text = data.GetPathDescript;

        // The icon is created once and reused on later refreshes; it is reparented and reset each
        // time.
        if (Item == null)
            Item = Instantiate(PrefabLoader.Instance.NewItemPrefab);
        Item.transform.parent = ItemRoot.transform;
        Item.transform.localPosition = Vector3.zero;
        Item.transform.localScale = Vector3.one;

        Item.m_alignment = AlignMentType.OnlyPic;
        Item.Init(_manager.ItemId, Common.GetItemNumber(_manager.ItemId));
    }

	/// <summary>
	/// 饰品的合成
	/// </summary>
	public void Synthesis()
	{
		// A full accessory bag only shows an OK dialog, and no synthesis is requested.
		if (Singleton<ProxyAccessoryUser>.Instance.IsBagFull(ItemType.Accessory))
		{
			string color1 = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
			string color2 = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

			// {1} is brown and {0} is red, so the bag-full and recycle words stand out inside
			// brown text.
			string warn = string.Format("{1}{0}背包已满！ [-]大侠请先对包裹中的饰品进行{0}回收[-]操作~[-]", color2, color1);

			HudDialog.Instance.ShowDialog(
				HudDialogType.Ok,
				warn,
				null,
				null,
				"确定",
				"取消");
		}
		else
		{
			// The popup is closed right after the synthesis call.
			Singleton<ProxyAccessoryUser>.Instance.SynthesisAccessory(_manager.ItemId);
			_manager.ClosePanel(null);
			AudioManager.PlaySound(AudioManager.AccessorySynthesis, 0.1f);
		}
	}
}
