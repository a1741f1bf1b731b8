/// <summary>
/// Shop proxy holding local and web save info. It saves them and checks item exchange conditions
/// and button state.
/// </summary>
public interface IProxyShop
{
	ShopSaveInfoBase LocalShopSaveInfo { get; }
	ShopSaveInfoBase WebShopSaveInfo { get; }
	void Save();
	bool CheckExchangeCondition(ShopItemDataBase _data);
	ShopBtnStateType GetShopItemConditionState(ShopItemSaveInfoBase saveInfo);
}
