/// <summary>
/// 物品详情的另一种样式（另一个预设），逻辑同HudItemDetail
/// </summary>
public class HudItemDetail2 : HudItemDetail
{
}
