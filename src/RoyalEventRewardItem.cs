/*
 * Fills a reward line in one of two ways. The first overload places an item icon and writes "name
 * X count". The second shows a buff icon and writes the attribute name with its value, adding "+"
 * when the value is positive. Each overload clears previous content first.
 */
using UnityEngine;

public class RoyalEventRewardItem : MonoBehaviour
{
    public Transform ItemRoot;
    public UILabel DescLbl;

    public UI2DSprite Icon;

    public void SetItems(int itemId, int num)
    {
        Icon.gameObject.SetActive(false);
        // Removes any icon from an earlier call, since each call creates a new one.
        ItemRoot.DestroyAllChild();

        string brownColorPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string redColorPrefix = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

        NewItem newItem = Instantiate(PrefabLoader.Instance.NewItemPrefab);
        newItem.m_alignment = AlignMentType.OnlyPicAndNum;
        newItem.Init(
            itemId,
            num,
            false,
            true,
            false,
            0
            );
        newItem.transform.parent = ItemRoot;
        newItem.transform.localScale = Vector3.one;
        newItem.transform.localPosition = Vector3.zero;
        // The name is read from the icon after Init has filled it. For example, a count of 5 ends
        // the text with "X5".
        DescLbl.text = string.Format("{0}{1}X{2}", brownColorPrefix, newItem.m_itemname.text, num);
    }

    public void SetItems(string buffStr, string icon)
    {
        Icon.gameObject.SetActive(true);
        ItemRoot.DestroyAllChild();

        string brownColorPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string redColorPrefix = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

        string str = string.Empty;
        // A positive attribute value gets a leading "+", while zero or negative values are shown
        // as HandleBuffStr returns them.
        if (ProxyAttr.GetAttrValue(buffStr) > 0)
        {
            str = "+" + Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(buffStr);
        }
        else
        {
            str = Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(buffStr);
        }
        DescLbl.text = string.Empty;
        Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Hud + "/$HudRoyalDuel/" + icon, false);
        // Format arguments are out of order: brown prefix ({3}), then the attribute name, then the
        // red prefix ({1}) and the value ({2}), closed by [-].
        DescLbl.text += string.Format("{3}{0}{1}{2}[-] ", ProxyAttr.GetAttributeDataById(ProxyAttr.GetAttrID(buffStr)).Name1, redColorPrefix, str, brownColorPrefix);
    }
}
