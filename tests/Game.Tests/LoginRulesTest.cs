using Xunit;

// The rules the start rests on: the guard of ReqWebBase.HttpRequest against a request type that is already on its
// way. In-process, on a save of its own.
public class LoginRulesTest : InProcessTest
{
	[Fact]
	public void RequestOfATypeOnItsWayIsDroppedUnlessForced()
	{
		WebServerMonitor monitor = WebServerMonitor.Instance;
		ReqWebBase.RequestingMsgTypes.Add(WEB_MSG_TYPE.REQ_GET_SEVER_LIST);
		bool answered = false;

		ReqGetSeverList dropped = new ReqGetSeverList();
		dropped.ReqSuccessCallback = () => answered = true;
		dropped.HttpRequest();
		Assert.False(answered);

		ReqGetSeverList forced = new ReqGetSeverList { ForceReq = true };
		forced.ReqSuccessCallback = () => answered = true;
		forced.HttpRequest();
		Assert.True(answered);
		// the answer frees the type for the next request
		Assert.DoesNotContain(WEB_MSG_TYPE.REQ_GET_SEVER_LIST, ReqWebBase.RequestingMsgTypes);
	}
}
