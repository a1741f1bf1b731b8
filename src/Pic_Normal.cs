/// <summary>
/// 图片查看的常态: the picture rests; PicWatch starts in it and returns to it when a spring
/// move or scale has finished.
/// </summary>
public class Pic_Normal : FSState<PicWatch>
{
    private static Pic_Normal _instance;

    public static Pic_Normal Instance()
    {
        if (_instance == null)
        {
            _instance = new Pic_Normal();
        }
        return _instance;
    }
}
