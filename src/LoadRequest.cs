/// <summary>
/// A pending load: its parameters and the callback that gets the loaded object.
/// </summary>
public class LoadRequest
{
    public ResLoadParams param;
    public ResLoadDelegate callbackFunc;

    public LoadRequest()
    {
    }

    public LoadRequest(ResLoadParams _param, ResLoadDelegate _callbackFunc)
    {
        param = _param;
        callbackFunc = _callbackFunc;
    }

    public void DoCallBack(UnityEngine.Object obj)
    {
        if (callbackFunc != null)
        {
            callbackFunc(param, obj);
        }
    }
}
