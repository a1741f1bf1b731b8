/*
 * Drives the card step-up panel. SetData reads the card's current step level from the logged-in
 * user's CardsStepInfo, picks the passive skill for that level and decides whether the step is
 * maxed. When it is not maxed, SetData also rebuilds the required-material icons under
 * MaterialRoot and records whether every material is owned in sufficient quantity. UpdateUI then
 * refreshes the skill section, material grid, title labels and the stat and fighting-capacity
 * comparison from those cached fields, so SetData must run first. Invoke_StepCard checks
 * ownership, star count, max step and materials before sending ReqCardStep, and
 * StepSuccessCallback reruns SetData so the panel shows the new level.
 */
using System.Collections.Generic;
using UnityEngine;
using PG;

public class XiaKeCardStepPanel : MonoBehaviour
{
    /// <summary>
    /// Set by SetData to true only when the current step level is above 0; UpdateSkillContentShow
    /// uses it to choose between NoStepedRoot and StepedRoot.
    /// </summary>
    private bool ShowPassiveSkillContent = false;//是否显示技能
	
	public GameObject NoStepedRoot;
	
	public GameObject StepedRoot;

	public GameObject MaterialRoot;	

	public PanelEffect PanelEffect;

	public CardData StepCardData{get{return _stepCardData;}}

	private CardData _stepCardData;

	private PassiveSkillData _passiveSkillData;

	public GameObject StepBtn;

	/// <summary>
	/// Only recomputed in SetData when the card is not maxed and a material table exists;
	/// Invoke_StepCard relies on it to decide whether to send the request.
	/// </summary>
	private bool _haveEnoughMaterials;

	/// <summary>
	/// When true, SetData forces both _curLv and _nextLv to CardStepMax, and the title and stat
	/// sections hide every next-level element.
	/// </summary>
	private bool _hasMax;	
	
	private int _curLv;

	private int _nextLv;	

    private XiaKeRightPanel _manager;

	public UIGrid Grid;

	public GameObject TitleCurStepLvRoot;

	public GameObject TitleNextStepLvRoot;

	public UILabel TitleCurStarLbl;

	public UILabel TitleNextStarLbl;

	//abilityInfo
	public UI2DSprite TianFuIcon;
	
	public UILabel TianFuName;
	
	public UILabel TianFuDescript;

	public UILabel AttackLbl;
	
	public UILabel DefenceLbl;
	
	public UILabel HealthLbl;

	public UILabel NextAttackLbl;

	public UILabel NextDefenceLbl;

	public UILabel NextHealthLbl;

	private int _addAttack;

	private int _addDefence;

	private int _addHealth;

	//backup
	private Vector3 _curStepAddLANSALIX;

	/// <summary>
	/// Next step's absolute bonus read from the card's step arrays; the other two hold the card's
	/// total stats and the projected total after stepping.
	/// </summary>
	private Vector3 _nextStepAddLANSALIX;

	private Vector3 _nextLANSALIX;

	private Vector3 _allLANSALIX;

	public UILabel ZDL;

	public UILabel NextZDL;

	public List<GameObject> ArrowObjs;

    /// <summary>
    /// Stores the owning panel, whose SelectCardInfo.CardId drives the step request and the button
    /// visibility.
    /// </summary>
    public void Init(XiaKeRightPanel manager)
    {
        _manager = manager ;
		gameObject.SetActive(true);
    }

	/// <summary>
	/// Plays the panel effect before filling the data, so the panel is visible while its content is
	/// built.
	/// </summary>
	public void OpenPanel(CardData cardData)
    {
        gameObject.SetActive(true);
        PanelEffect.Do(0, false, null, true);
        SetData(cardData);
    }

    /// <summary>
    /// Recomputes every cached field for the card and ends with UpdateUI, so it is also the refresh
    /// path after a successful step.
    /// </summary>
    public void SetData(CardData cardData)
    {
	    _stepCardData = cardData;

		_curLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_stepCardData.Id];

		//技能
		if (_curLv <= 0)
			ShowPassiveSkillContent = false;
		else
			ShowPassiveSkillContent = true;
		
		// Skill ids are '|'-separated, one per level; level n uses entry n-1, and level 0 previews
		// entry 0 (for example level 3 reads skillStr[2]).
		int[] skillStr = Util.GetIntArrayFromString(_stepCardData.StepPassiveSkill, '|');

		if (_curLv > 0)
			_passiveSkillData = Ex.GetObject(DataManager.PassiveSkillData, skillStr[_curLv - 1]);
		else
			_passiveSkillData = Ex.GetObject(DataManager.PassiveSkillData, skillStr[0]);

		//当前阶级已满
		if (_stepCardData.IsCardStepMax(_curLv))
		{
			_hasMax = true;
			_curLv = _nextLv = _stepCardData.CardStepMax;
		}
		else
		{
			_hasMax = false;
			// Next level is always one above current; UpdateLANSALIXDisplay reads the next-level
			// bonuses at array index _curLv.
			_nextLv = _curLv + 1;

			//材料
			var stepMaterial = Common.GetCardStepMaterial(_stepCardData.Id , _curLv);
			
			if(stepMaterial!=null)
			{
				// Old icons are destroyed before new ones are added so repeated SetData calls do
				// not stack duplicates under MaterialRoot.
				if(_materials!=null)
				{
					for(int i = 0 ; i < _materials.Count ; i++)
					{
						GameObject.Destroy(_materials[i].gameObject);
					}
					_materials.Clear();
				}

				// The loaded prefab is only used as a template for Instantiate; each copy is
				// reparented and reset to the origin.
				var item = GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/$Items/BagShowNumItem", CacheResType.None) as GameObject;
		        //生对象分界线
		        item.transform.localPosition = new Vector3(99999, 9999, 9999);
		        //生对象分界线

				foreach (KeyValuePair<int, int> material in stepMaterial)
				{
			        var go = GameObject.Instantiate(item);
			        if (go != null)
			        {
			            go.transform.parent = MaterialRoot.transform;
			            go.transform.localPosition = Vector3.zero;
			            go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			            var showItem = go.GetComponent<BagShowNumItem>();
						
			            if (showItem != null)
			                showItem.Init(HudType.HudXiaKe, material.Key, material.Value, "[ffef82]", "[5db201]", "[FB3923]");
						
						// Each icon is tracked in _materials so the next SetData can destroy it.
						_materials.Add(go);
			        }
				}

				// Counts materials the player owns fewer of than required; a single shortfall is
				// enough to block the step.
				int inadequate = 0;
				foreach (KeyValuePair<int, int> material in stepMaterial)
				{
					if(Common.GetItemNumber(material.Key) < material.Value)
					{
						inadequate++;
					}
				}

				if(inadequate == 0)
				{
					_haveEnoughMaterials = true;
				}
				else
				{
					_haveEnoughMaterials = false;
				}
			}
		}
		
		UpdateUI();
    }

	/// <summary>
    /// 更新UI
    /// </summary>
	public void UpdateUI()
	{
		UpdateSkillContentShow(ShowPassiveSkillContent);
		UpdateMaterialsShow();
		UpdateTitleDisplay();
		UpdateLANSALIXDisplay();
	    // Hides the step button once the selected card's stored step level is at its maximum.
	    StepBtn.SetActive(!_stepCardData.IsCardStepMax((int) ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_manager.SelectCardInfo.CardId]));
	}

	public void Invoke_StepCard()
	{
		int cardId = _manager.SelectCardInfo.CardId;
		//的确有这张卡
		if(!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId))
		{
			PGDebug.LogError("不包含此卡牌");
			return ;
		}
		// Stepping requires the stored star count plus CardStarShowAdd to equal exactly 5; for
		// example 4 stored plus 1 added passes.
		if(ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId] + _stepCardData.CardStarShowAdd != 5)
		{
			PGDebug.LogError("该卡牌未达五星");
			return ;
		}		

		// Adds a level-0 entry for a card with no step record, so the max check and the request
		// below can read it.
		if(!ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo.ContainsKey(cardId))
		{
			ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo.Add(cardId , 0);
		}

		if(_stepCardData.IsCardStepMax((int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[cardId]))
		{
			return ;
		}	
		
		// The request carries the current level; the panel only refreshes when StepSuccessCallback
		// calls SetData.
		if(_haveEnoughMaterials)
		{			
			ProxyUser.Instance.ReqCardStep(cardId , (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[cardId]);
		}
		else
		{
			HudTips.Instance.PlayTip("突破材料不足" , 1f);
		}		
	}


    /// <summary>
    /// 升阶成功
    /// </summary>
	public void StepSuccessCallback(int level)
	{
		SetData(_stepCardData);
	}

    public void Invoke_Close()
    {
        ClosePanel();
    }
		
	/// <summary>
    /// 关闭界面
    /// </summary>
	public void ClosePanel()
	{
		gameObject.SetActive(false);
	}

	#region private

	/// <summary>
    /// 更新材料
    /// </summary>
	private List<GameObject> _materials = new List<GameObject>();
	/// <summary>
	/// Only relayouts the grid with 62-unit cells; the icons themselves are created in SetData.
	/// </summary>
	public void UpdateMaterialsShow()
	{
		//所需材料More
		Grid.cellWidth = 62;
		Grid.repositionNow = true;
	}

	/// <summary>
    /// 更新Title
    /// </summary>
	public void UpdateTitleDisplay()
	{
		//StarLvLabel
		if(_hasMax)
		{
			// Levels above 10 show the label prefix with level minus 10, for example level 12
			// shows "武尊+2", while level 7 shows "+7".
			TitleCurStarLbl.text = "武尊" + "+" + (_curLv - 10);
			TitleCurStepLvRoot.transform.localPosition = new Vector3(50,0,0);
			TitleNextStepLvRoot.gameObject.SetActive(false);
		}
		else
		{		
			if(_curLv > 10)
			{
				TitleCurStarLbl.text = "武尊" + "+" + (_curLv - 10);
			}
			else
			{
				TitleCurStarLbl.text = "+" + _curLv.ToString();
			}
			TitleCurStepLvRoot.transform.localPosition = new Vector3(-54,0,0);
			TitleNextStepLvRoot.gameObject.SetActive(true);

			if(_nextLv > 10)
			{
				TitleNextStarLbl.text = "武尊" + "+" + (_nextLv - 10);
			}
			else
			{
				TitleNextStarLbl.text = "+" + _nextLv.ToString();
			}
			
		}
	}

	/// <summary>
	/// Does nothing when no passive skill was resolved; the tip text is a format string filled with
	/// the skill's value string.
	/// </summary>
	public void UpdateTianFuInfo()
	{
		if (_passiveSkillData != null)
        {
            TianFuIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + _passiveSkillData.IconName);
            TianFuName.text = _passiveSkillData.Title + " " + _passiveSkillData.Level;
            var valueStr = PassiveSkillManager.GetPassiveSkillTipValueStr(_passiveSkillData);
            TianFuDescript.text = string.Format("[634037]" + _passiveSkillData.Tips + "[-]", valueStr);
        }
	}

	public void UpdateLANSALIXDisplay()
	{
		_addAttack = _addDefence = _addDefence = 0;

        //该卡牌仅有的装备
        int curstWeaponId = ProxyUser.Instance.GetCurrectFashionId(_stepCardData.Id , ItemType.Weapon);
        FashionData curWeaponData = DataManager.GetFashionDataByFashionId(ItemType.Weapon , curstWeaponId);
		
		int curstSkinId = ProxyUser.Instance.GetCurrectFashionId(_stepCardData.Id , ItemType.Skin);
        FashionData curSkinData = DataManager.GetFashionDataByFashionId(ItemType.Skin , curstSkinId);
		
		// Total card stats as a Vector3 of attack (x), defence (y) and health (z).
		_allLANSALIX = ProxyUser.Instance.CalculateSingleCardValue(_stepCardData);

		_curStepAddLANSALIX = Vector3.zero;
		_nextStepAddLANSALIX = Vector3.zero;

		//属性
		_curStepAddLANSALIX = ProxyUser.Instance.CalculateThisCardStepAddValue(_stepCardData.Id);

		// The next level's bonus is indexed by level minus one, i.e. index _curLv; the projected
		// total swaps the current bonus for the next one, for example total attack 500, current
		// bonus 40 and next bonus 70 give 530 (+30).
		if(!_hasMax)
		{
			//阶级
			_nextStepAddLANSALIX.x = _stepCardData.StepAttackValueArr[_curLv - 1 + 1];
			_nextStepAddLANSALIX.y = _stepCardData.StepDefenceValueArr[_curLv - 1 + 1];
			_nextStepAddLANSALIX.z = _stepCardData.StepHealthValueArr[_curLv - 1 + 1];

			_addAttack = (int)(_nextStepAddLANSALIX.x - _curStepAddLANSALIX.x);
			_addDefence = (int)(_nextStepAddLANSALIX.y - _curStepAddLANSALIX.y);
			_addHealth = (int)(_nextStepAddLANSALIX.z - _curStepAddLANSALIX.z);

			_nextLANSALIX = _allLANSALIX + _nextStepAddLANSALIX - _curStepAddLANSALIX;

			AttackLbl.text = _allLANSALIX.x.ToString();
			DefenceLbl.text = _allLANSALIX.y.ToString();
			HealthLbl.text = _allLANSALIX.z.ToString();
	        
	        NextAttackLbl.gameObject.SetActive(true);
	        NextDefenceLbl.gameObject.SetActive(true);
	        NextHealthLbl.gameObject.SetActive(true);
	        
	        NextZDL.gameObject.SetActive(true);

	        NextAttackLbl.text = "[634037]" + _nextLANSALIX.x.ToString() + "[-][008058]" + " (+" + _addAttack + ")[-]";
            NextDefenceLbl.text = "[634037]" + _nextLANSALIX.y.ToString() + "[-][008058]" + " (+" + _addDefence + ")[-]";
            NextHealthLbl.text = "[634037]" + _nextLANSALIX.z.ToString() + "[-][008058]" + " (+" + _addHealth + ")[-]";

            // Fighting capacity is computed separately for current totals, projected totals and
            // the per-stat gains shown in brackets.
            ZDL.text = Common.CalculateFightingCapacity((int)_allLANSALIX.x , (int)_allLANSALIX.y , (int)_allLANSALIX.z).ToString();
	        NextZDL.text = "[634037]" + Common.CalculateFightingCapacity((int)_nextLANSALIX.x , (int)_nextLANSALIX.y , (int)_nextLANSALIX.z) + "[-][008058] " + "(+" + Common.CalculateFightingCapacity(_addAttack , _addDefence , _addHealth) + ")[-]";

	        MaterialRoot.SetActive(true);
	        for(int i = 0 ; i < ArrowObjs.Count ; i++)
	        {
	        	ArrowObjs[i].SetActive(true);
	        }
		}
		else
		{
			// At max only the current totals and fighting capacity are shown; next-level labels,
			// materials and arrows are hidden.
			AttackLbl.text = _allLANSALIX.x.ToString();
			DefenceLbl.text = _allLANSALIX.y.ToString();
			HealthLbl.text = _allLANSALIX.z.ToString();

	        ZDL.text = Common.CalculateFightingCapacity((int)_allLANSALIX.x , (int)_allLANSALIX.y , (int)_allLANSALIX.z).ToString();

	        
	        NextAttackLbl.gameObject.SetActive(false);
	        NextDefenceLbl.gameObject.SetActive(false);
	        NextHealthLbl.gameObject.SetActive(false);

        
	        NextZDL.gameObject.SetActive(false);
			MaterialRoot.SetActive(false);

			for(int i = 0 ; i < ArrowObjs.Count ; i++)
		    {
		    	ArrowObjs[i].SetActive(false);
		    }
		}
	}

	/// <summary>
    /// 控制技能描述栏
    /// </summary>
	/// <param name="show">If set to <c>true</c> 显示技能.</param>
	public void UpdateSkillContentShow(bool show)
	{
		// NoStepedRoot is shown for unstepped cards and StepedRoot otherwise; the skill details
		// are refreshed in both cases.
		if(!show)
		{
			NoStepedRoot.SetActive(true);
			StepedRoot.SetActive(false);
		}
		else
		{
			NoStepedRoot.SetActive(false);
			StepedRoot.SetActive(true);
		}
		
		UpdateTianFuInfo();
	}

	#endregion private	
}
