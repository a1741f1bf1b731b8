/*
 * One selectable buff card inside RoyalDuelBuffPanel. Init loads the buff data by id and records
 * its group type. UpdateUI then sets the icon, the star cost and the bonus text, and fills
 * _buffDic with attribute id to bonus value. A click checks the panel's IsSelect flag and star
 * budget, then sends that dictionary to ProxyRoyalDuel.GetBuff with ClickSuccessCallback. The
 * callback marks the panel as selected and shows SelectFx.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoyalDuelBuffItem : MonoBehaviour
{
    public UI2DSprite AddIcon;
    public UILabel CostStar;
    public UILabel AddContent;
    public GameObject SelectFx;

    private int _buffId;
    private int _costStarNum;
    /// <summary>
    /// True from sending a GetBuff request until ClickSuccessCallback runs, so repeated clicks do
    /// not send duplicate requests.
    /// </summary>
    private bool _adding;
    private RoyalDuelBuffData _data;
    private RoyalDuelBuffPanel _manager;
    private bool _isBegin;
    /// <summary>
    /// Attribute id to bonus value, rebuilt by every UpdateUI and passed to GetBuff on click.
    /// </summary>
    private Dictionary<int, float> _buffDic = new Dictionary<int, float>();

    public RoyalDuelBuffGroupType _BuffType;

    public void Init(RoyalDuelBuffPanel manager, int buffId, int costStarNum, bool isBegin = false)
    {
        _manager = manager;
        _buffId = buffId;
        _isBegin = isBegin;
        _costStarNum = costStarNum;
        _adding = false;
        _data = DataManager.GetRoyalDuelBuffDataById(_buffId);
        _BuffType = (RoyalDuelBuffGroupType)(_data.Type);
        UpdateUI();
    }

    public void UpdateUI()
    {
        _buffDic.Clear();
        string mainColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        string nameColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);

        CostStar.text = _costStarNum.ToString();
        AddIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Hud + "/$HudRoyalDuel/" + _data.RoyalBuffPic);


		// Addition holds '|'-separated "attribute;value" entries. Each attribute may appear only
		// once, because the ids become dictionary keys.
		string[] strings = _data.Addition.Split ('|');

        string addStr = string.Empty;
        if (!_isBegin)
        {
            //战斗中选
            if (_data.Type == 1)
            {
				for (int i = 0; i < strings.Length; i++)
				{
					addStr += string.Format("\n{0}{1}[-]{3}+{2}[-]", nameColor, ProxyAttr.GetAttributeDataById(ProxyAttr.GetAttrID(strings [i])).Name1, Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(strings[i]), mainColor);
					_buffDic.Add(ProxyAttr.GetAttrID(strings[i]), float.Parse(strings[i].Split(';')[1]));
				}
            }
            //重置武学
            else
            { 
                // Any type other than 1 is shown as a skill reset with no attribute lines, and
                // _buffDic stays empty.
                addStr = string.Format("{0}重置绝学[-]", nameColor);
            }
        }
        else
        {
            //开始选
            var val = Mathf.Min(Mathf.Max(_costStarNum * 1f / 100, 0.05f), 10);
			for (int i = 0; i < strings.Length; i++)
			{
				addStr = string.Format("\n{0}{1}[-]{3}+{2}%[-]", nameColor, ProxyAttr.GetAttributeDataById(ProxyAttr.GetAttrID(strings [i])).Name1, val * 100, mainColor);
				_buffDic.Add(ProxyAttr.GetAttrID(strings[i]), val);
			}

        }

        AddContent.text = addStr;
    }

    public void Invoke_ClickItem()
    {
        if (_manager.IsSelect)
            return;
        // The cost may equal the remaining stars. Only a larger cost is refused.
        if (_manager._canUseStar < _costStarNum)
        {
            HudTips.Instance.PlayTip("当前剩余星星数不足", 1);
            return;
        }
        if (!_adding)
        {
            if (_data.Type == 1)
            {
                Singleton<ProxyRoyalDuel>.Instance.GetBuff(_costStarNum, _buffDic, ClickSuccessCallback, _manager.IsSaoDang, RoyalDuelBuffGroupType.Attribute);
            }
            else
            {
                Singleton<ProxyRoyalDuel>.Instance.GetBuff(_costStarNum, _buffDic, ClickSuccessCallback, _manager.IsSaoDang, RoyalDuelBuffGroupType.WuXueReset);
            }
            _adding = true;
            // This broadcast fires as soon as the request is sent, before the success callback.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
        }
    }

    public void ClickSuccessCallback()
    {
        _adding = false;
        _manager.IsSelect = true;
        // Pop flags are cleared and saved only outside sweep mode.
        if (_manager.IsSaoDang == false)
        {
            Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopBuffUI = false;
            Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopBuffUI = false;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
        SelectFx.SetActive(true);
    }
}
