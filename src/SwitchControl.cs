/// <summary>
/// Feature switches sent by the server. Most are int flags where 0 means off.
/// </summary>
public class SwitchControl
{
    /// <summary>
    /// 登录开关
    /// </summary>
    public int CouldLogin;
    /// <summary>
    /// CG动画
    /// </summary>
    public int CG;
    /// <summary>
    /// 关卡补充天梯占比
    /// </summary>
    public float PvpRealRate;
    /// <summary>
    /// 爱在激情开关
    /// </summary>
    public int BeautyClothes;  
    /// <summary>
    /// 爱在激情中的双修音效
    /// </summary>
    public int ShuangXiuSound;
    /// <summary>
    /// 一键满级
    /// </summary>
    public int OneKeyFullLv;
    /// <summary>
    /// 登录界面显示登录注册按钮
    /// </summary>
    public int LoginBtn;
    /// <summary>
    /// 决学一键满阶
    /// </summary>
    public int OneKeyJueXueFullStage;
    /// <summary>
    /// 红包
    /// </summary>
    public int RedPacket;
    /// <summary>
    /// 大额充值商品购买开关
    /// </summary>
    public int LargeGoods;
    /// <summary>
    /// 3元钱购买商品开关
    /// </summary>
    public int ThreeRMBGoods;
    /// <summary>
    /// 游戏分享开关
    /// </summary>
    public int Share;
    /// <summary>
    /// 截屏保存按钮开关
    /// </summary>
    public int SaveBtn;
    /// <summary>
    /// 角色皮肤取名开关
    /// </summary>
    public int CardName;
    /// <summary>
    /// QQ官方登录按钮
    /// </summary>
    public int QQBtn;
    /// <summary>
    /// 补发邮件开关
    /// </summary>
    public int GenDefaultMail;
    /// <summary>
    /// 广告海报开关
    /// </summary>
    public int ADOpen;
    /// <summary>
    /// 实时消息存在的秒数
    /// </summary>
    public int SystemTipLifeTime;
    /// <summary>
    /// 实时消息存在的秒数
    /// </summary>
    public int GameTipLifeTime;
    /// <summary>
    /// 礼包展示的概率  
    /// </summary>
    public float GiftBagRate;
    /// <summary>
    /// 截屏
    /// </summary>
    public int Screenshot;
    /// <summary>
    /// 豹医
    /// </summary>
    public int BaoYi;
    /// <summary>
    /// 特殊大招能触发这类特殊buff
    /// </summary>
    public int SpecialDoubleMajor;
    /// <summary>
    /// 充值折扣
    /// </summary>
    public float ChargeDiscount;
    /// <summary>
    /// 开场动画
    /// </summary>
    public int OpenningAnim;
    /// <summary>
    /// 补单充值
    /// </summary>
    public int ReplenishPay; 
    /// <summary>
    /// 版本管理（不使用线上版本控制）
    /// </summary>
    public VersionCheckInfo VersionInfo;

    /// <summary>
    /// 控制社交功能界面的入口
    /// </summary>
    public int FriendBtn;

    /// <summary>
    /// 配置是否开启情满江湖功能
    /// </summary>
    public int IsOpenLove;

    /// <summary>
    /// 控制是否开启暴力元素
    /// </summary>
    public int IsViolence;
    /// <summary>
    /// The defaults depend on NotNetworkAlsoExcited. When it is true, most features start on.
    /// Otherwise most start off until the server answers.
    /// </summary>
    public SwitchControl()
    {
        if (ConfigManager.Instance.NotNetworkAlsoExcited)
        {
            // CouldLogin, QQBtn, ChargeDiscount 1.0 and the tip lifetimes of 180 and 60 seconds
            // are the same in both branches.
            CouldLogin = 1;
            CG = 1;
            PvpRealRate = 1;
            // BeautyClothes is 4 in this branch and 1 in the other, so it is a level rather than
            // an on/off flag.
            BeautyClothes = 4;
            ShuangXiuSound = 1;
            OneKeyFullLv = 1;
            RedPacket = 1;
            LargeGoods = 1;
            ThreeRMBGoods = 1;
            Share = 1;
            SaveBtn = 1;
            CardName = 0;
            QQBtn = 1;
            GenDefaultMail = 1;
            ADOpen = 1;
            SystemTipLifeTime = 3 * 60;
            GameTipLifeTime = 1 * 60;
            GiftBagRate = 1.0f;
            Screenshot = 0;
            BaoYi = 1;
            SpecialDoubleMajor = 1;
            ChargeDiscount = 1.0f;
            OpenningAnim = 0;
            ReplenishPay = 0;
            // VersionInfo is always set, so it is never null after construction.
            VersionInfo = new VersionCheckInfo();
        }
        else
        {
            // FriendBtn, IsOpenLove, IsViolence, LoginBtn and OneKeyJueXueFullStage are not set in
            // either branch, so they stay 0 until the server sends them.
            CouldLogin = 1;
            CG = 0;
            PvpRealRate = 0;
            BeautyClothes = 1;
            ShuangXiuSound = 0;
            OneKeyFullLv = 0;
            RedPacket = 0;
            LargeGoods = 0;
            ThreeRMBGoods = 0;
            Share = 0;
            SaveBtn = 0;
            CardName = 0;
            QQBtn = 1;
            GenDefaultMail = 0;
            ADOpen = 0;
            SystemTipLifeTime = 3 * 60;
            GameTipLifeTime = 1 * 60;
            GiftBagRate = 0;
            Screenshot = 0;
            BaoYi = 0;
            SpecialDoubleMajor = 0;
            ChargeDiscount = 1.0f;
            OpenningAnim = 0;
            ReplenishPay = 0;
            VersionInfo = new VersionCheckInfo();
        }
    }
    /// <summary>
    /// ToString returns a fixed string and contains none of the switch values.
    /// </summary>
    public override string ToString()
    {
        return "qzz";
    }
}
