/*
 * Controls one reward chest on the shake panel. It is either a shake-count chest or a tree-level
 * chest, set by which Init overload is used. SetData or SetLevelData picks a state (locked,
 * claimable, claimed) from progress and the claimed flag, and UpdateUI shows the static or
 * animated chest for that state. Clicking a claimable chest plays the open animation and sends a
 * finish request to ProxyShakeTree; a level chest is first confirmed in TreeUpdatePanel. The
 * callback getBoxAward grants the items and clears IsGetting. It then broadcasts a level-box
 * refresh one second later, which ShakeScrollBarPanel handles.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class ShakeTreeBox : MonoBehaviour
{
    public UILabel NeedValueLbl;                                //显示宝箱需要的摇树次数
    public Animator BoxStateAnim;      
    //宝箱状态动画  控制图标抖动
    public GameObject DymicRoot;//动态宝箱总节点
    public GameObject StaticRoot;//静态宝箱总节点
    public GameObject CanGetFx;//抖动的特效

    public UI2DSprite CloseSprite;                            //关闭宝箱时的图片
    public  UI2DSprite OpenSprite;                             //开启宝箱时的图片

    public UI2DSprite StaticCloseSprite;
    public UI2DSprite StaticOpenSprite;
    private ShakeTimeRewardsData data;                         //当前宝箱配置文件
    /// <summary>
    /// Opening is set only by getBoxAward. SetData and SetLevelData keep it, and UpdateUI turns it
    /// into HasGet after starting the open animation.
    /// </summary>
    public enum ShakeTreeBoxStateType
    {
        DontGet,
        CanGet,
        HasGet,
        Opening
    }
    public ShakeTreeBoxStateType StateType;                    //宝箱的状态
    private ShakeScrollBarPanel manager;                       //箱子管理器
    private AnimatorStateInfo animatorInfo;                    //动画对象

    public bool isInit = false;

    /// <summary>
    /// Set when a level chest claim starts, so getBoxAward grants the rewards copied into oldData
    /// instead of the current data.
    /// </summary>
    private bool isGetLevelAward;
    private ShakeTimeRewardsData oldData = new ShakeTimeRewardsData();
    private bool isClosing;
    private WaitForSeconds waitSeconds = new WaitForSeconds(0.1f);
    private int curTreeLevel = -1;
    public ParticleSystem particle;
    /// <summary>
    /// COUNT marks a shake-count chest and LEVEL a level chest. Only COUNT chests have their
    /// collider switched on and off here.
    /// </summary>
    private SHAKETREEBOX_TYPE box_type = SHAKETREEBOX_TYPE.COUNT;
    private Dictionary<int, int> rewards = new Dictionary<int, int>();
    public ShakeTimeRewardsData Data { get { return data; } }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_manager"></param>
    /// <param name="_data"></param>
    public void Init(ShakeScrollBarPanel _manager, ShakeTimeRewardsData _data)
    {
        manager = _manager;
        data = _data;

        // Chest sprites are chosen by reward id, so each count chest needs matching Box_Off_ and
        // Box_On_ textures.
        CloseSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$ActiveValueBox/Box_Off_" + this.data.ID);                 //给宝箱图标赋值          
        OpenSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$ActiveValueBox/Box_On_" + this.data.ID);
        StaticCloseSprite.sprite2D =  CloseSprite.sprite2D;
        StaticOpenSprite.sprite2D =  OpenSprite.sprite2D;
        NeedValueLbl.text = data.ShakeNumber + "次宝箱";
        // The glow particle is borrowed from the pool on each count Init and parented to this
        // chest. PlayParticle uses it when the exact threshold is reached.
        particle = Singleton<PoolManager>.Instance.BorrowResource("Hud/$HudYaoQianShu/Guang").GetComponent<ParticleSystem>();
        particle.transform.parent = transform;
        particle.transform.localPosition=new Vector3(-44.0f,9.2f,0);
        particle.transform.localScale = Vector3.one;
        isInit = true;
        box_type = SHAKETREEBOX_TYPE.COUNT;
    }

    public void PlayParticle()
    {
        particle.Play();
    }

    /// <summary>
    /// 升级宝箱
    /// </summary>
    /// <param name="_manager"></param>
    /// <param name="_data"></param>
    public void Init(ShakeScrollBarPanel _manager, ShakeLevelRewardsData _data)
    {
        manager = _manager;
        // The level reward is wrapped in a ShakeTimeRewardsData so the shared claim and preview
        // code can use it. ShakeNumber is left at its default.
        data = new ShakeTimeRewardsData()
        {
            NumberReward = _data.ShakeLevelReward,
            ID = _data.ID,
            AwardIdNumDict = _data.AwardIdNumDict,
        };
        isInit = true;
        CloseSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$ActiveValueBox/Box_Off_Level");
        OpenSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$ActiveValueBox/Box_On_Level");
        StaticCloseSprite.sprite2D = CloseSprite.sprite2D;
        StaticOpenSprite.sprite2D = OpenSprite.sprite2D;
        box_type = SHAKETREEBOX_TYPE.LEVEL;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_curValue"></param>
    /// <param name="_hasGet"></param>
    public void SetData(int _curValue, bool _hasGet)
    {
        DymicRoot.SetActive(false);
        StaticRoot.SetActive(false);
       
        // An Opening state is kept so a refresh that arrives during the claim cannot interrupt the
        // open animation. For example, with ShakeNumber 50, a count of 30 gives DontGet and a
        // count of 50 or more gives CanGet.
        if (StateType != ShakeTreeBoxStateType.Opening)
        {
            if (_hasGet)
            {          //1、已经领取后
                StateType = ShakeTreeBoxStateType.HasGet;
            }
            else if (!_hasGet && data.ShakeNumber > _curValue)
            {     //2、未达到领取条件
              StateType = ShakeTreeBoxStateType.DontGet;
            }
            else if (!_hasGet && data.ShakeNumber <= _curValue)
            {    //3、达到领取条件
             StateType = ShakeTreeBoxStateType.CanGet;
            }
        }

        if (box_type == SHAKETREEBOX_TYPE.COUNT)
        {
            // Claimed or opening count chests stop taking clicks. Otherwise the collider is
            // re-enabled, so clicks work again after a reset.
            if (StateType == ShakeTreeBoxStateType.Opening || StateType == ShakeTreeBoxStateType.HasGet)
            {
                GetComponent<BoxCollider2D>().enabled = false;

            }
            else {
                 GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// 设置升级宝箱数据
    /// </summary>
    /// <param name="_boxNeedLevel"></param>
    /// <param name="_curTreeLevel"></param>
    /// <param name="_hasGet"></param>
    public void SetLevelData(int _boxNeedLevel, int _curTreeLevel, bool _hasGet)
    {
        curTreeLevel = _curTreeLevel;
        DymicRoot.SetActive(false);
        StaticRoot.SetActive(false);
        // ShakeScrollBarPanel passes 1 or 999 as the needed level, so a level of at least 1 means
        // claimable when the tree can upgrade.
        if (StateType != ShakeTreeBoxStateType.Opening)
        {
            if (_hasGet)
            {          //1、已经领取后
                StateType = ShakeTreeBoxStateType.HasGet;
            }
            else if (!_hasGet && _curTreeLevel < _boxNeedLevel)
            {     //2、未达到领取条件
              StateType = ShakeTreeBoxStateType.DontGet;
            }
            else if (!_hasGet && _curTreeLevel >= _boxNeedLevel)
            {    //3、达到领取条件
              StateType = ShakeTreeBoxStateType.CanGet;
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// 设置宝箱状态
    /// </summary>
    public void UpdateUI()
    {
        if (StateType == ShakeTreeBoxStateType.DontGet)
        {           //未达到领取条件
           // Locked and claimed chests share the static root and differ only in showing the closed
           // or open sprite.
           DymicRoot.SetActive(false);
           StaticRoot.SetActive(true);
           StaticCloseSprite.gameObject.SetActive(true);
           StaticOpenSprite.gameObject.SetActive(false);
        }
        else if (StateType == ShakeTreeBoxStateType.HasGet)
        {       //已经领取
           DymicRoot.SetActive(false);
           StaticRoot.SetActive(true);
           StaticCloseSprite.gameObject.SetActive(false);
           StaticOpenSprite.gameObject.SetActive(true);
        }
        else if (StateType == ShakeTreeBoxStateType.CanGet)
        { //能领取奖励
            DymicRoot.SetActive(true);
            StaticRoot.SetActive(false);
            // A claimable chest uses the animated root with the shaking animation and, when
            // present, the claimable effect.
            BoxStateAnim.Play("DouDong");  
            if (CanGetFx != null) {
                CanGetFx.SetActive(true);
            }
        }
        else if (StateType == ShakeTreeBoxStateType.Opening)
        {
           DymicRoot.SetActive(true);
           StaticRoot.SetActive(false);
            BoxStateAnim.Play("Opening");
            if (CanGetFx != null) {
                CanGetFx.SetActive(false);
            }
            // The open animation starts once, and the state becomes HasGet right away, so later
            // refreshes show the static opened chest.
            StateType = ShakeTreeBoxStateType.HasGet;
        }
    }

    /// <summary>
    /// 点击升级宝箱 
    /// </summary>
    public void Invoke_LevelClick()
    {
        // Any state other than CanGet only previews the rewards, with the error sound, including
        // an already claimed level chest.
        if (StateType != ShakeTreeBoxStateType.CanGet)
        {        
            manager.ShakeAwardsPanel.OpenShowAwardsPanel(data, "等级宝箱奖励");
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1);
            return;
        }
        // The upgrade panel gets getLevelAward as its confirm callback, so the claim request
        // starts only after confirmation.
        manager.TreeUpdatePanel.OpenShowAwardsPanel(data, getLevelAward);
    }
    private void getLevelAward()
    {
        BoxStateAnim.Play("Opening");
        // The reward fields are copied before the request, because a later Init on this chest
        // replaces data with the next level reward.
        oldData.NumberReward = data.NumberReward;
        oldData.ID = data.ID;
        oldData.AwardIdNumDict = data.AwardIdNumDict;
        isGetLevelAward = true;
        MonoSingleton<ProxyShakeTree>.instance.ReqFinishShakeLevelBoxFlag(oldData.ID, new Callback(getBoxAward));
    }

    /// <summary>
    /// 点击宝箱
    /// </summary>
    public void Invoke_Click()
    {
        // Opening and claimed chests ignore clicks. A locked chest only previews its rewards.
        if(StateType==ShakeTreeBoxStateType.Opening||StateType==ShakeTreeBoxStateType.HasGet)
        {
            return;
        }
        if (StateType != ShakeTreeBoxStateType.CanGet)
        {         //未达到领取条件
            manager.ShakeAwardsPanel.OpenShowAwardsPanel(data, "次数宝箱奖励");
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1);
            return;
        }
        BoxStateAnim.Play("Opening");
        MonoSingleton<ProxyShakeTree>.instance.ReqFinishShakeAwardBoxFlag(data.ID, new Callback(getBoxAward));
    }

    private void getBoxAward()
    {
        rewards = new Dictionary<int, int>();
        // An empty NumberReward string leaves rewards empty, so no items are added.
        if (!string.IsNullOrEmpty(data.NumberReward))
        {
            if (isGetLevelAward)
            {
                rewards = oldData.AwardIdNumDict;
                isGetLevelAward = false;
            }
            else
            {
                rewards = data.AwardIdNumDict;
            }
        }
        // Marks the chest Opening so the next SetData keeps it, and UpdateUI then plays the open
        // animation and switches it to HasGet.
        StateType = ShakeTreeBoxStateType.Opening;
        ProxyUser.Instance.ExChangeItemTip = "摇钱树宝箱";
        // After the items are added, item key 1 is reported as gold income and key 2 as silver
        // income.
        ProxyUser.Instance.ReqAddItems(ref rewards, () =>
        {
            if (rewards.ContainsKey(1))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.摇钱树奖励.ToString(), rewards[1]);
            }
            if (rewards.ContainsKey(2))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.摇钱树奖励.ToString(), rewards[2]);
            }
        });
       
        // Clearing IsGetting lets ShakeScrollBarPanel.UpdateLevelAwardBox refresh again.
        MonoSingleton<ProxyShakeTree>.instance.IsGetting = false;

        if (box_type == SHAKETREEBOX_TYPE.COUNT)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        manager.manager.UpdateTreeLevelAndExp();

        // The delayed broadcast runs UpdateLevelAwardBox in ShakeScrollBarPanel, which moves the
        // level chest on to the next unclaimed reward.
        Invoke("refreshLevelBox", 1.0f);
    }

    private void refreshLevelBox()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.FINISH_SHAKETREE_LEVELBOX_FLAG.ToString());
    }

}
