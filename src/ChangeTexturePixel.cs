/*
 * Scratch-off eraser for a UITexture widget. Init copies the widget's texture into a writable
 * ARGB32 copy, shows that copy, and marks every pixel as uncovered-not-yet-cleared in a flag grid.
 * Each Update maps the first touch to texture pixels and, once it has moved, ErasePixel places
 * circular stamps at even spacing along the path from the previous point. HandlePixel makes each
 * stamp's disc transparent, paints a jittered ring in borderColor around it and counts newly
 * cleared pixels; that fraction is CurPercent and fires the reach-target callback once. Init must
 * run before touches are handled, since MyTex, the grid and the radius-based thresholds are only
 * set there.
 */
using UnityEngine;
using System;
/// <summary>
/// 覆盖椭圆
/// </summary>
[RequireComponent(typeof(UITexture))]
public class ChangeTexturePixel : MonoBehaviour
{
    Color borderColor = Color.white;
    Color transparentColor = new Color(1, 1, 1, 0);
    UITexture uiTex;
    Texture2D MyTex;
    public float DragSpeed;
    public int Radius = 10;		//半径
    public int BorderWidth = 2;
    /// <summary>
    /// Spacing between consecutive stamps along a drag, set in Init as Radius * m_JianJuFactor;
    /// Radius 10 with 0.667 gives 6.67 pixels.
    /// </summary>
    float _jianJu;
    /// <summary>
    /// How far the jittered border ring may reach outside Radius, while m_InnerCheckWidth sets how
    /// far inside it starts; both feed the thresholds computed in Init.
    /// </summary>
    public int m_OuterCheckWidth = 2;
    public int m_InnerCheckWidth = 3;
    float _length;
    public float m_JianJuFactor = 0.667f;

    /// <summary>
    /// Number of _RandomValue calls that reuse one random draw before a new one is taken.
    /// </summary>
    public int times = 100;
    private int oldRandValue = int.MinValue;

    bool IsDragging = false;
    Vector3 _lastTouchPos = Vector3.zero;

    UITexture mUITex { get { if (null == uiTex) { uiTex = GetComponent<UITexture>(); } return uiTex; } }

    int m_MyTexWidth;
    int m_MyTexHeight;
    /// <summary>
    /// Indexed [x, y]: 1 while a pixel is still covered, 0 once it has been cleared and added to
    /// m_CurTotalSetCount, so no pixel is counted twice.
    /// </summary>
    int[,] m_CurPixelsFlagArr;
    /// <summary>
    /// m_TotalSize transparent colors used as the source block for SetPixels; a stamp's inner
    /// square never needs more entries than this.
    /// </summary>
    Color[] m_TransparentColorArr;

    float m_SqrLength;
    float m_SqrRadius;
    int m_MinRandThreshold;

    int m_OuterRandRange;

    int m_TotalSize;
    int m_CurTotalSetCount;
    float m_CurSetPecent;
    public float m_TargetPercent = 0.9f; // 擦除效果达到这个值才去做目标逻辑
    /// <summary>
    /// Latch so the reach-target callback fires at most once per Init.
    /// </summary>
    bool m_HasReceived;
    public Action m_ReachTargetCallBack;

    void Awake()
    {
        inputPhase = new InputPhase();
    }
    public void Init()
    {
        m_HasReceived = false;
        IsDragging = false;
        DragSpeed = 0;
        _isMoving = false;
        _jianJu = Radius * m_JianJuFactor;
        m_SqrRadius = Radius * Radius;
        bool renewPix = false;
        // GetPixels below needs this to be a readable Texture2D.
        Texture2D texMain = mUITex.mainTexture as Texture2D;
        // The copy is reused when its size matches; renewPix also decides whether the flag grid
        // and transparent array are reallocated.
        if (null == MyTex)
        {
            renewPix = true;
            MyTex = new Texture2D(texMain.width, texMain.height, TextureFormat.ARGB32, false);
        }
        else if (MyTex.width != texMain.width || MyTex.height != texMain.height)
        {
            renewPix = true;
            MyTex.Resize(texMain.width, texMain.height);
        }
        Color[] srcColorArr = texMain.GetPixels();
        MyTex.SetPixels(srcColorArr);
        MyTex.Apply();
        // From here on the widget shows MyTex, so SetPixel edits appear once Apply runs.
        mUITex.mainTexture = MyTex;

        m_MyTexWidth = MyTex.width;
        m_MyTexHeight = MyTex.height;
        // Half side of the square inscribed in the stamp circle: Radius 10 gives (int)7.07 = 7,
        // and a corner at 7√2 ≈ 9.9 stays inside the radius.
        m_HalfInnerRectWidth = (int)(Radius / Mathf.Sqrt(2));
        // With Radius 10, m_InnerCheckWidth 3 and m_OuterCheckWidth 2, the lower threshold is 7² =
        // 49 and the jitter range is 2*10*2 + 4 = 44, which equals 12² − 10², the gap between the
        // radius and the ring's outer limit.
        m_MinRandThreshold = (Radius - m_InnerCheckWidth) * (Radius - m_InnerCheckWidth);
        m_OuterRandRange = 2 * Radius * m_OuterCheckWidth + m_OuterCheckWidth * m_OuterCheckWidth;
        m_CurSetPecent = 0;
        m_CurTotalSetCount = 0;
        if (renewPix)
        {
            m_CurPixelsFlagArr = new int[m_MyTexWidth, m_MyTexHeight];
        }
        // Every flag is reset to 1 on each Init, even when the grid is reused.
        for (int i = 0; i < m_MyTexWidth; ++i)
        {
            for (int j = 0; j < m_MyTexHeight; ++j)
            {
                m_CurPixelsFlagArr[i, j] = 1;
            }
        }
        m_TotalSize = m_MyTexWidth * m_MyTexHeight;
        if (renewPix)
        {
            m_TransparentColorArr = new Color[m_TotalSize];
            for (int i = 0; i < m_TotalSize; ++i)
            {
                m_TransparentColorArr[i] = transparentColor;
            }
        }
    }

    public struct InputPhase
    {
        // 摘要:
        //     Describes the phase of a finger touching the screen.
        public TouchPhase phase;
        // 摘要:
        //     The horizontal and vertical coordinates of the touch.
        public Vector3 position;
    }
    InputPhase inputPhase;

    void ErasePixel(int x, int y)
    {
        // _isMoving becomes true only in Update, after the touch has moved at least one texture
        // pixel.
        if (!_isMoving)
        {
            return;
        }
        // A zero last position marks the first frame of a touch, so nothing is stamped; Update
        // then records this point as the stroke's start.
        if (_lastTouchPos != Vector3.zero)
        {
            Vector3 currentPos = new Vector3(x - _lastTouchPos.x, y - _lastTouchPos.y, 0);
            float distance = currentPos.magnitude;
            if (distance <= _jianJu)
            {
                HandlePixel(x, y);
            }
            else
            {
                // Stamps sit at equal steps ending on the current point: with spacing 6.67 and
                // distance 20, counts is 2, each step is 10, and stamps land at the old point plus
                // 10 and plus 20.
                int counts = (int)(distance / _jianJu);
                if (counts > 0)
                {
                    Vector3 delValue = (currentPos / counts);
                    Vector3 tempPos = new Vector3(_lastTouchPos.x, _lastTouchPos.y, 0);
                    for (int i = 0; i < counts; ++i)
                    {
                        tempPos += delValue;
                        HandlePixel((int)tempPos.x, (int)tempPos.y);
                    }
                }
            }
        }
        // One Apply per call uploads every stamp made this frame.
        MyTex.Apply();
    }

    int m_HalfInnerRectWidth = 1;

    void HandlePixel(int x, int y)
    {
        // The scan box runs from −(Radius + BorderWidth) up to one before Radius + BorderWidth
        // around the centre.
        m_XStartOffset = -Radius - BorderWidth;
        m_XEndOffset = Radius + BorderWidth;
        m_YStartOffset = -Radius - BorderWidth;
        m_YEndOffset = Radius + BorderWidth;

        int tempY = 0;
        int tempX = 0;

        #region SetInnerRect Transparent
        // Square clamped to the texture edges; it is cleared as one block, and pixels whose flags
        // are cleared here are skipped by the per-pixel scan below.
        int xStartPos = Mathf.Max(0, x - m_HalfInnerRectWidth);
        int xEndPos = Mathf.Min(x + m_HalfInnerRectWidth, m_MyTexWidth - 1);
        int yStartPos = Mathf.Max(0, y - m_HalfInnerRectWidth);
        int yEndPos = Mathf.Min(y + m_HalfInnerRectWidth, m_MyTexHeight - 1);
        MyTex.SetPixels(xStartPos, yStartPos, xEndPos - xStartPos + 1, yEndPos - yStartPos + 1, m_TransparentColorArr);
        // Flags still at 1 in this range are cleared and counted once each.
        for (int i = xStartPos; i < xEndPos; ++i)
        {
            for (int j = yStartPos; j < yEndPos; ++j)
            {
                if (m_CurPixelsFlagArr[i, j] == 1)
                {
                    m_CurPixelsFlagArr[i, j] = 0;
                    m_CurTotalSetCount++;
                }
            }
        }
        #endregion

        // The outer offset moves along y and the inner along x; both ranges are the same, so the
        // box is square.
        for (int i = m_XStartOffset; i < m_XEndOffset; i++)
        {
            tempY = y + i;
            if (tempY < 0 || tempY >= m_MyTexHeight)
            {
                continue;
            }

            for (int j = m_YStartOffset; j < m_YEndOffset; j++)
            {
                tempX = x + j;
                if (tempX < 0 || tempX >= m_MyTexWidth)
                {
                    continue;
                }
                // Cleared pixels are neither repainted with the border nor counted again.
                if (m_CurPixelsFlagArr[tempX, tempY] == 0)
                {
                    continue;
                }
                m_SqrLength = new Vector2(tempX - x, tempY - y).sqrMagnitude;
                // With the default times of 100 this value stays the same for 100 calls, so
                // neighbouring pixels share one ring width.
                int randValue = _RandomValue(0, m_OuterRandRange);
                // Border branch: with the Init example, rand 0 gives 49 < d² ≤ 100 and rand 43
                // gives 6 < d² ≤ 143, so the ring's edges shift with each draw. Its flag stays 1,
                // so a later stamp can still clear and count the pixel.
                if ((m_MinRandThreshold - randValue) < m_SqrLength && m_SqrLength <= (m_SqrRadius + randValue))
                {
                    MyTex.SetPixel(tempX, tempY, borderColor);
                }
                else if (m_SqrLength < m_SqrRadius)
                {
                    MyTex.SetPixel(tempX, tempY, transparentColor);
                    m_CurPixelsFlagArr[tempX, tempY] = 0;
                    m_CurTotalSetCount++;
                }
            }
        }
        // Fraction of all texture pixels cleared so far, from 0 to 1.
        m_CurSetPecent = (m_CurTotalSetCount * 1.0f / m_TotalSize);
        OnSetPixelProgress();
    }
    public void SetReachTargetCallback(Action callback)
    {
        m_ReachTargetCallBack = callback;
    }
    void OnSetPixelProgress()
    {
        if (m_HasReceived)
        {
            return;
        }
        // Strict comparison: with 0.9, exactly 90% cleared does not trigger.
        if (m_CurSetPecent > m_TargetPercent)
        {
            m_HasReceived = true;
            if (null != m_ReachTargetCallBack)
            {
                m_ReachTargetCallBack();
            }
        }
    }

    int m_XStartOffset;
    int m_XEndOffset;
    int m_YStartOffset;
    int m_YEndOffset;

    public float CurPercent
    {
        get { return m_CurSetPecent; }
    }
    int count = 0;

    /// <summary>
    /// Returns a value in [minRange, maxRange), drawn on the first call and again on every times-th
    /// call after it; other calls get the cached value.
    /// </summary>
    int _RandomValue(int minRange, int maxRange)
    {
        // int.MinValue marks that no value has been drawn yet.
        if (oldRandValue == int.MinValue)
        {
            oldRandValue = UnityEngine.Random.Range(minRange, maxRange);
            return oldRandValue;
        }
        count++;
        if (count % times == 0)
        {
            oldRandValue = UnityEngine.Random.Range(minRange, maxRange);
            return oldRandValue;
        }
        return oldRandValue;
    }

    /// <summary>
    /// Maps a world point to texture pixels: the local position is offset by half the widget size,
    /// then divided by the widget-to-texture scale. A widget 400 wide over a 200-pixel texture
    /// gives scale 2, so local x 0 becomes 200 / 2 = 100.
    /// </summary>
    int[] WorldPos2Pix(Vector3 worldPos)
    {
        Vector3 localPos = this.transform.InverseTransformPoint(worldPos);
        Vector2 localToPos = new Vector2(localPos.x + mUITex.width / 2, localPos.y + mUITex.height / 2);
        float localToScreenPosToTex = (mUITex.width * 1.0f) / MyTex.width;
        float localToScreenPosToTex2 = (mUITex.height * 1.0f) / MyTex.height;
        return new int[] { (int)(localToPos.x / localToScreenPosToTex), (int)(localToPos.y / localToScreenPosToTex2) };
    }
    /// <summary>
    /// Only the first touch is tracked; the mouse is not read here.
    /// </summary>
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            inputPhase.phase = touch.phase;
            inputPhase.position = touch.position;
            DragSpeed = Mathf.Sqrt(Mathf.Pow(touch.position.x, 2) + Mathf.Pow(touch.position.y, 2));
            IsDragging = true;
        }
        else
        {
            DragSpeed = 0;
            IsDragging = false;
            // Releasing resets the last position, so the next touch starts a new stroke instead of
            // joining the old one.
            _lastTouchPos = Vector3.zero;
        }
        if (IsDragging)
        {
            Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(inputPhase.position);
            int[] pos = WorldPos2Pix(worldPos);
            var v = new Vector3(pos[0] - _lastTouchPos.x, pos[1] - _lastTouchPos.y, 0);
            // Texture coordinates are integers, so the 0.1 threshold passes any change of one
            // pixel or more; a stationary touch returns early and keeps the old last position.
            if (v.sqrMagnitude > m_MovingThreshold)
            {
                _isMoving = true;
            }
            else
            {
                _isMoving = false;
                return;
            }
            ErasePixel(pos[0], pos[1]);
            _lastTouchPos = new Vector3(pos[0], pos[1], 0);
        }
        else
        {
            _isMoving = false;
            return;
        }
    }
    float m_MovingThreshold = 0.1f;
    bool _isMoving;
    public bool IsMoving
    {
        get { return _isMoving; }
    }
}
