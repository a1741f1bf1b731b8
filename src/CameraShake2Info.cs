/// <summary>
/// 相机震动（方式2）参数："X幅度;Y幅度;每次时长;次数;是否固定不随机;震动类型(1位置 2大小)"，
/// 例如 "-0.05;0.04;0.08;1;True;2"。
/// </summary>
public class CameraShake2Info
{
    public float amplitudeX = 0;
    public float amplitudeY = 0;
    public float duration = 0;
    public int times = 0;
    public bool isFixed = true;
    public ShakeType shakeType = ShakeType.ShakePosition;

    public void Parse(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        // Fields are read by position, and any missing trailing fields keep their current values:
        // "0.1;0.2" sets only the two amplitudes.
        string[] arr = str.Split(';');
        // TryParse writes its out argument even when it fails, so a present but unreadable field
        // becomes 0 (or false), not its old value.
        if (arr.Length > 0) float.TryParse(arr[0], out amplitudeX);
        if (arr.Length > 1) float.TryParse(arr[1], out amplitudeY);
        if (arr.Length > 2) float.TryParse(arr[2], out duration);
        if (arr.Length > 3) int.TryParse(arr[3], out times);
        if (arr.Length > 4) bool.TryParse(arr[4], out isFixed);
        int type;
        // The type goes through a local first, so an unreadable type field leaves shakeType as it
        // was, unlike the fields above.
        if (arr.Length > 5 && int.TryParse(arr[5], out type))
        {
            shakeType = (ShakeType)type;
        }
    }

    public override string ToString()
    {
        // Writes the fields in the order Parse reads them, with the shake type as its number.
        return amplitudeX + ";" + amplitudeY + ";" + duration + ";" + times + ";" + isFixed + ";" + (int)shakeType;
    }
}
