/// <summary>
/// 相机震动（方式1）参数："X幅度;Y幅度;每次时长;次数;是否衰减"。
/// </summary>
public class CameraShakeInfo
{
    public float AmplitudeX = 0;
    public float AmplitudeY = 0;
    public float Duration = 0;
    public int Times = 0;
    public bool Damp = false;

    public void Parse(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        // Fields are read by position, so missing trailing fields keep their values. A present
        // field that fails TryParse becomes 0 or false, because TryParse writes its out argument
        // either way.
        string[] arr = str.Split(';');
        if (arr.Length > 0) float.TryParse(arr[0], out AmplitudeX);
        if (arr.Length > 1) float.TryParse(arr[1], out AmplitudeY);
        if (arr.Length > 2) float.TryParse(arr[2], out Duration);
        if (arr.Length > 3) int.TryParse(arr[3], out Times);
        if (arr.Length > 4) bool.TryParse(arr[4], out Damp);
    }

    public override string ToString()
    {
        // Same field order as Parse reads.
        return AmplitudeX + ";" + AmplitudeY + ";" + Duration + ";" + Times + ";" + Damp;
    }
}
