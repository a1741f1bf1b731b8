/// <summary>
/// Five delegate signatures returning void, taking in turn a BuyData, two strings, a PayStateInfo,
/// a bool, and a BuyData with a bool and a string.
/// </summary>
public delegate void EventResultWithPayItem(BuyData payItem);
public delegate void EventFahuoWithParams(string productId, string receipt);
public delegate void EventResultWithPayStateInfo(PayStateInfo payStateInfo);
public delegate void EventResultForLogin(bool result);
public delegate void EventResultWithPayItemResult(BuyData payItem, bool success, string failCode);
