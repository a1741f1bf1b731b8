/// <summary>
/// Gift bags the server switches turn on or off (GiftBagData.Id).
/// </summary>
public enum NormalGift
{
    /// <summary> 3元礼包, shown only when SwitchControl.ThreeRMBGoods is on. </summary>
    ThreeRMBGift = 0,
}
