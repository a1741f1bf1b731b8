using UnityEngine;

/// <summary>
/// 段位奖励提示框上的控件
/// </summary>
public class AwardPanelParamas : MonoBehaviour
{
    public GameObject AwardTips;
    public UI2DSprite AwardIcon;        // 奖励图标
    public UI2DSprite AwardNameIcon;    // 名称图标
    public UILabel AwardTitleLabel;     // 奖励头标题
    public UILabel AwardLevelLabel;     // 奖励等级名称
    public UILabel AwardTipLabel;       // 奖励等级提示
}
