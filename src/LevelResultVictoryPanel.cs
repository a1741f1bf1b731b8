/*
 * Shows the victory half of a level result screen. Init resets the effects and the frame timer.
 * SetData then loads the level's star conditions, rebuilds pooled reward and drop item views from
 * the user's level reward list, lays them out and starts the star and award animations. Update
 * counts from Init's timer to show the title animation and, only when SetData marked a first pass,
 * plays the first-pass effect once. SetData calls ReturnResource before it rebuilds, so repeated
 * calls return the old item views to the pool before borrowing new ones.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LevelResultVictoryPanel : MonoBehaviour
{
	public GameObject LevelRewardRoot;
	public GameObject MayDropRoot;
	/// <summary>
	/// Views for rewards with item id 2 or 5, borrowed under the Item2 pool path; ReturnResource
	/// must give them back under that same path.
	/// </summary>
	List<NewItem2> _rewardItems = new List<NewItem2>();
	/// <summary>
	/// Views for all other rewards, borrowed and returned under the Item pool path.
	/// </summary>
	List<NewItem> _dropItems = new List<NewItem>();
	/// <summary>
	/// Created lazily and kept across SetData calls; these are instantiated, not pooled, and
	/// nothing here destroys them.
	/// </summary>
	List<LevelConditionItem> _conditionItems;
	public GameObject ConditionRoot;
	public FirstPassLevelEffect FirstPassLevelEffect;
	/// <summary>
	/// While true, Update skips FirstPassLevelEffect; it is set back to true after one play.
	/// </summary>
	bool _firstPassLevelEffect = false;
	NewLevelData _data;
    List<LevelStarConditionType> _levelStarConditionTypes;
    float _timing;
    bool _firstpass;

    /// <summary>
    /// Seconds after Init before the first-pass effect may play.
    /// </summary>
    public float Delay = 1.45f;
    /// <summary>
    /// Per-index stagger, in seconds, between star burst effects.
    /// </summary>
    float StarFxInterval = 0.15f;
    public GameObject Fx;
    public GameObject FirstPassLvFx;
    public Animator TitleAnim;
    public GameObject AwardsRoot;    
    public List<GameObject> MustDropFx;

    private HudLevelResult _manager;

    public GameObject NextBtnRoot;

    /// <summary>
    /// Call before SetData, which overrides the flag set here. The first-pass panel is hidden by
    /// zero scale until its effect plays.
    /// </summary>
    public void Init(HudLevelResult manager)
    {
        _manager = manager;
        FirstPassLevelEffect.PanelEffect.Trans.localScale = Vector3.zero;
        _firstPassLevelEffect = true;

        TitleAnim.gameObject.SetActive(false);

        Fx.SetActive(false);
        for (int i = 0; i < MustDropFx.Count; i++)
            MustDropFx[i].SetActive(false);

        _timing = 0;
    }

    /// <summary>
    /// A null passLevelStarTypes shows every star condition as unmet.
    /// </summary>
    public void SetData(int levelId, List<LevelStarConditionType> passLevelStarTypes = null, bool firstPass = false)
    {
        _data = Ex.GetObject(DataManager.NewLevelData, levelId);
        _firstpass = firstPass;
        // Only a first pass leaves the effect armed for Update.
        _firstPassLevelEffect = !_firstpass;

        int[] starConditions = _data.StarConditionsArr;
        _levelStarConditionTypes = new List<LevelStarConditionType>();
        for (int i = 0; i < starConditions.Length; i++)
            _levelStarConditionTypes.Add((LevelStarConditionType)starConditions[i]);

        // Gives back the previous call's views before new ones are borrowed.
        ReturnResource();

        if (FirstPassLvFx != null)
            FirstPassLvFx.gameObject.SetActive(_firstpass);

        List<LevelRewardItemData> rewardDatas = ProxyUser.Instance.LevelRewardItemDatas;
        int mustDropCount = 0;
        for (int i = 0; i < rewardDatas.Count; i++)
        {
            LevelRewardItemData reward = rewardDatas[i];
            // This loop handles only item ids 2 and 5; the next loop handles every other id.
            if (reward.ItemId != 2 && reward.ItemId != 5)
                continue;

            // Each non-first-pass entry becomes one view that also carries the summed first-pass
            // amounts of the same id. For example, entries (id 2, 50, not first) and (id 2, 100,
            // first) give one view with 50 and 100. Entries marked FirstPass get no view of their
            // own.
            if (!reward.FirstPass)
            {
                int firstPassNum = 0;
                for (int j = 0; j < rewardDatas.Count; j++)
                {
                    if (rewardDatas[j].ItemId == reward.ItemId && rewardDatas[j].FirstPass)
                        firstPassNum += rewardDatas[j].ItemNum;
                }

                GameObject itemGo = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item2", 0, CacheResType.None, true);
                NewItem2 item = itemGo.GetComponent<NewItem2>();
                item.Init(reward.ItemId, reward.ItemNum, firstPassNum, false);
                item.transform.parent = LevelRewardRoot.transform;
                // Views are spaced 200 units apart in build order.
                item.transform.localPosition = new Vector3(_rewardItems.Count * 200, 0f, 0f);
                item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                _rewardItems.Add(item);
                mustDropCount++;
            }

            // Turns on one must-drop effect per view built so far, capped at the number of
            // effects.
            for (int j = 0; j < mustDropCount; j++)
            {
                if (j < MustDropFx.Count)
                    MustDropFx[j].SetActive(true);
            }
        }

        for (int i = 0; i < rewardDatas.Count; i++)
        {
            LevelRewardItemData reward = rewardDatas[i];
            if (reward.ItemId == 2 || reward.ItemId == 5)
                continue;

            GameObject itemGo = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0, CacheResType.None, true);
            NewItem item = itemGo.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.OnlyPicAndNum;
            item.Init(reward.ItemId, reward.ItemNum, reward.FirstPass, true, false, 0);
            // Festival drops get an extra logo label.
            if (reward.IsFesDrop)
                item.SetLogoLbl("活动");
            // A count of one is hidden.
            if (reward.ItemNum == 1)
                item.m_numLabel.gameObject.SetActive(false);
            item.transform.parent = MayDropRoot.transform;
            item.transform.localPosition = new Vector3(_dropItems.Count * 142.5f, 0f, 0f);
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            _dropItems.Add(item);

            NewItemData itemData = Ex.GetObject(DataManager.NewItemData, reward.ItemId);
            // Fragment items get a round effect child, which ReturnResource destroys instead of
            // pooling.
            if (itemData.ItemType == (int)ItemType.CharacterFlagment || itemData.ItemType == (int)ItemType.KungFuFlagmemt)
            {
                GameObject roundItem = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/RoundEffectItem", 0, CacheResType.None, true);
                roundItem.transform.parent = item.transform;
                roundItem.transform.localPosition = Vector3.zero;
                roundItem.transform.localScale = Vector3.one;
                _roundItems.Add(roundItem);
            }
        }

        // Re-lays the drops at 142.5 units apart, or 97 when there are four or more, so four drops
        // span 291 units instead of 427.5.
        float dropSpacing = 142.5f;
        if (_dropItems != null && _dropItems.Count >= 4)
            dropSpacing = 97f;
        if (_dropItems != null)
        {
            for (int i = 0; i < _dropItems.Count; i++)
                _dropItems[i].transform.localPosition = new Vector3(i * dropSpacing, 0f, 0f);
        }

        // Condition items are built as needed and then reused. Items beyond this level's star
        // conditions are hidden.
        if (_conditionItems == null || _conditionItems.Count < _levelStarConditionTypes.Count)
        {
            if (_conditionItems == null)
                _conditionItems = new List<LevelConditionItem>();
            for (int i = _conditionItems.Count; i < _levelStarConditionTypes.Count; i++)
            {
                GameObject prefab = GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/$Items/LevelStarConditionItem", CacheResType.None) as GameObject;
                LevelConditionItem conditionItem = Instantiate(prefab).GetComponent<LevelConditionItem>();
                conditionItem.transform.parent = ConditionRoot.transform;
                conditionItem.transform.localScale = Vector3.one;
                // Only newly built items are positioned, 142 units apart by index.
                conditionItem.transform.localPosition = new Vector3(i * 142, 0f, 0f);
                _conditionItems.Add(conditionItem);
            }
        }

        if (_conditionItems != null)
        {
            for (int i = 0; i < _conditionItems.Count; i++)
            {
                _conditionItems[i].gameObject.SetActive(i < _levelStarConditionTypes.Count);
                if (i >= _levelStarConditionTypes.Count)
                    continue;
                _conditionItems[i].ReSetCondition();
                _conditionItems[i].Init(_levelStarConditionTypes[i], true);
            }
        }

        // Met conditions burst after staggered delays of 0.15, 0.30 and 0.45 seconds for indices
        // 0, 1 and 2; unmet ones get a zero-delay call with false. Indexing relies on the list
        // being grown above to cover every condition.
        for (int i = 0; i < _levelStarConditionTypes.Count; i++)
        {
            if (passLevelStarTypes != null && passLevelStarTypes.Contains(_conditionItems[i].LevelStarConditionType))
                _conditionItems[i].PlayBoomFx(StarFxInterval * (i + 1), true);
            else
                _conditionItems[i].PlayBoomFx(0f, false);
        }

        // Awards start at local x 850, then tween to the world origin over 1.2 seconds after a 1.5
        // second delay.
        AwardsRoot.transform.localPosition = new Vector3(850f, 0f, 0f);
        AwardsRoot.transform.DOMove(Vector3.zero, 1.2f, false).SetEase(Ease.InOutElastic).SetDelay(1.5f);

        NextBtnRoot.SetActive(ShowNextLevelBtn());
    }

    public void UpdateConditionItemsDisplay(List<LevelStarConditionType> passLevelStarTypes = null)
    {
        if (passLevelStarTypes == null || passLevelStarTypes.Count == 0)
            return;
    }

    /// <summary>
    /// Round effects are destroyed, and reward and drop views go back to the pool under their own
    /// paths. Condition items are left in place.
    /// </summary>
    public void ReturnResource()
    {
        for (int i = 0; i < _roundItems.Count; i++)
            Destroy(_roundItems[i]);
        _roundItems.Clear();

        for (int i = 0; i < _rewardItems.Count; i++)
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item2", _rewardItems[i].gameObject, true);
        _rewardItems.Clear();

        for (int i = 0; i < _dropItems.Count; i++)
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", _dropItems[i].gameObject, true);
        _dropItems.Clear();
    }

    /// <summary>
    /// Pauses the background music before the victory sound plays.
    /// </summary>
    public void OpenPanel()
    {
        gameObject.SetActive(true);
        AudioManager.Instance.PauseMusic(true);
        AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f, 1f);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// After 0.1 seconds the title is shown and its animation is played on every later frame. Once
    /// Delay has passed, the first-pass effect plays a single time.
    /// </summary>
    void Update()
    {
        _timing += Time.deltaTime;
        if (_timing > 0.1f)
        {
            TitleAnim.gameObject.SetActive(true);
            TitleAnim.Play("Title");
        }

        if (_timing >= Delay && !_firstPassLevelEffect)
        {
            FirstPassLevelEffect.Play();
            _firstPassLevelEffect = true;
        }
    }

    /// <summary>
    /// Returns false outside SingleTest mode or when this is not a first pass. For elite levels,
    /// the next elite level's UnlockElite list must also be non-empty and its first id must be in
    /// the user's stage dictionary. After that, the level data's HaveNextLevelBtn decides.
    /// </summary>
    public bool ShowNextLevelBtn()
    {
        if (FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
            return false;
        if (!_firstpass)
            return false;

        if (_data.LevelSystemType == LevelSystemType.EliteLevel)
        {
            int nextLevelId = ProxyUser.Instance.GetNextLevelId(LevelSystemType.EliteLevel);
            string[] unlockLevels = Util.GetStringArrayFromString(Ex.GetObject(DataManager.NewLevelData, nextLevelId).UnlockElite, ';');
            if (unlockLevels == null || unlockLevels.Length == 0)
                return false;
            if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(int.Parse(unlockLevels[0])))
                return false;
        }

        return _data.HaveNextLevelBtn;
    }

    /// <summary>
    /// Sets the next level of the same system as the test level and loads the test scene in
    /// SingleTest mode.
    /// </summary>
    public void Invoke_GoToNextLevel()
    {
        ConfigManager.Instance.TestLevel = ProxyUser.Instance.GetNextLevelId(_data.LevelSystemType);
        GameRunningData.Instance.InitSceneLateGC = true;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, ConfigManager.Instance.TestCharacterId, false);
    }

    /// <summary>
    /// Round effect objects parented under drop views, kept so that ReturnResource can destroy
    /// them.
    /// </summary>
    private List<GameObject> _roundItems = new List<GameObject>();
}
