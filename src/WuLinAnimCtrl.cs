/*
 * Loops a staged entrance every five seconds. Reset moves First, Second and Third off screen and
 * zeroes _timing. Update then brings each group back to its local origin and plays its Animation
 * array after 3, 3.3 and 3.6 seconds, and after 5 seconds it calls Reset again.
 */
using UnityEngine;

public class WuLinAnimCtrl : MonoBehaviour
{
    public GameObject First;
    public GameObject Second;
    public GameObject Third;

    public Animation[] FirstAnimArr;
    public Animation[] SecondAnimArr;
    public Animation[] ThirdAnimArr;

    private float _timing;

    /// <summary>
    /// Reset parks every group at this far-off local position until its time comes.
    /// </summary>
    private Vector3 m_OutOfScreenPos = new Vector3(10000.0f, 10000.0f, 10000.0f);
    private Vector3 m_ZeroPos = Vector3.zero;

    private void Start()
    {
        Reset();
    }
    #region Private

    void _HideTrans(Transform trans)
    {
        trans.localPosition = m_OutOfScreenPos;
    }

    void _PlayArrAnim(Animation[] animArr)
    {
        // A null array is skipped, but a null element inside an array is not.
        if (animArr == null)
        {
            return;
        }

        for (int i = 0, iMax = animArr.Length; i < iMax; ++i)
        {
            animArr[i].Play();
        }
    }

    #endregion
    private void Reset()
    {
        _timing = 0f;
        _HideTrans(First.transform);
        _HideTrans(Second.transform);
        _HideTrans(Third.transform);
        Play();

    }

    void Update()
    {
        _timing += Time.deltaTime;

        // Each check runs every frame past its threshold, so the positions and Play calls repeat
        // until the 5-second Reset.
        if (_timing > 3f)
        {
            First.transform.localPosition = m_ZeroPos;
            _PlayArrAnim(FirstAnimArr);
        }
        if (_timing > 3.3)
        {
            Second.transform.localPosition = m_ZeroPos;
            _PlayArrAnim(SecondAnimArr);
        }
        if (_timing > 3.6)
        {
            Third.transform.localPosition = m_ZeroPos;
            _PlayArrAnim(ThirdAnimArr);
        }
        if (_timing > 5f)
        {

            Reset();
        }
    }

    private void Play()
    {
    }
}
