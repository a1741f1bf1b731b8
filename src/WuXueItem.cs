using UnityEngine;
using DG.Tweening;

/// <summary>
/// One entry in the skill list. It shows a skill's name, quality colour, icon and equipped flag,
/// wires a red point and scroll dragging, and broadcasts its id when clicked.
/// </summary>
public class WuXueItem : MonoBehaviour
{
	public RedPoint RedPoint;
	public GameObject EquippedFlag;
	public UILabel ItemLbl;
	public UI2DSprite IconSprite;
	public UI2DSprite SkillBg;
	public GameObject SelectFxObj;
	public UIDragScrollView DragScrollView;
	private WuGongData _wuGongData;
	private RedPointType _redPointType;

	public WuGongData WuGongData { get { return _wuGongData; } }

	/// <summary>
	/// SetData must run first, because the red-point keys are read from _wuGongData.
	/// </summary>
	public void Init(UIScrollView scrollView, RedPointType redPointType)
	{
		_redPointType = redPointType;
		DragScrollView.scrollView = scrollView;
		SelectFxObj.SetActive(false);
		if(_redPointType == RedPointType.武学_升级升阶)
		{
			RedPointManager.Instance.SetRedPoint(RedPoint, _redPointType, _wuGongData.Id, 0, 0, 0);
		}
		else
		{
			// Other red-point types are keyed by the group (id/100) instead of the exact id.
			RedPointManager.Instance.SetRedPoint(RedPoint, _redPointType, 9, _wuGongData.Id/100, 0, 0);
		}
	}

	/// <summary>
	/// The level argument is not stored, so -1 is also accepted.
	/// </summary>
	public void SetData(int id, int lv)
	{
		_wuGongData = DataManager.WuGongData.GetObject(id);
		UpdateUI();
	}

	public void UpdateUI()
	{
		ItemLbl.color = Common.GetQualityColor((QUALITY_EMUM)_wuGongData.Quality);
		ItemLbl.text = _wuGongData.Name;
		IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/WuGong/$Icon/" + _wuGongData.ShortIconName);
		// Step 0 darkens the icon and its background to black.
		if (_wuGongData.Step == 0)
		{
			IconSprite.color = Color.black;
			SkillBg.color = Color.black;
		}
		else
		{
			IconSprite.color = Color.white;
			SkillBg.color = Color.white;
		}

		if(ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Contains(_wuGongData.Id))
		{
			EquippedFlag.gameObject.SetActive(true);
		}
		else
		{
			EquippedFlag.gameObject.SetActive(false);
		}
	}

	public void Invoke_Select()
	{
		// HudWuXue listens for this message and maps the id to the stored id of its group.
		Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), _wuGongData.Id);
	}
}
