/*
 * Recycles a fixed pool of grid cells in a vertically scrolling view, so a long list can be shown
 * with few cells. Init groups the grid's children into rows of m_GridXCount. Each frame, Update
 * compares the scroll view's local y with the window from _minPos to _maxPos. When y leaves the
 * window, one edge row moves to the opposite end, the window shifts by m_GridLength, and the owner
 * gets the new index through RefreshView and the direction through SortData. While the component
 * is enabled, a ResetPosition broadcast for the same scroll view sets the index back to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
/// <summary>
/// 判断边界限制,由上层去转值
/// </summary>
public class ScrollViewCtr : MonoBehaviour {
    /// <summary>
    /// Owner that supplies MaxCount and redraws rows; Update does nothing while it is null.
    /// </summary>
    public IScrollViewLoopAble m_CurrViewCtr;
    public UIScrollView m_CurrScrollView;
    public UIGrid m_Grid;
    /// <summary>
    /// Distance the view must scroll before one row is recycled; the window is shifted by the same
    /// amount.
    /// </summary>
    public int m_GridLength;
    public int m_GridXCount;
    public int m_GridYCount;
    [SerializeField]
    private int _currIndex;
    [SerializeField]
    private float _minPos;
    [SerializeField]
    private float _maxPos;
    public int m_Offset = 1;
    /// <summary>
    /// Guards Init so rows are grouped only once; later calls keep the first owner.
    /// </summary>
    private bool _isInit;

    private Vector3 _tempPos = Vector3.zero;
    [SerializeField]
    private List<List<Transform>> _childLst = new List<List<Transform>>();

    /// <summary>
    /// The listener exists only while the component is enabled, so disabled lists ignore resets.
    /// </summary>
    private void OnEnable()
    {
        _addListener();
    }

    private void OnDisable()
    {
        _removeListener();
    }
    private void _addListener()
    {
        BroadcastMsg.Instance.AddListener<UIScrollView>(ScrollActionType.ResetPosition.ToString(), _resetPosition);
    }
    private void _removeListener()
    {
        BroadcastMsg.Instance.ReleaseListener<UIScrollView>(ScrollActionType.ResetPosition.ToString(), _resetPosition);
    }
    private void _resetPosition(UIScrollView scrollView)
    {
        // The broadcast reaches every list, so only the list owning the matching scroll view
        // resets.
        if(m_CurrScrollView !=null && m_CurrScrollView == scrollView)
        {
            Reset();
        }
    }
    public void Init(IScrollViewLoopAble able)
    {
        if(_isInit == true)
        {
            return;
        }
        m_CurrViewCtr = able;
        if(m_CurrScrollView == null)
        {
            Debug.LogError("必须选定一个ScrollView");
            return;
        }
        if(m_CurrScrollView.movement == UIScrollView.Movement.Horizontal)
        {
        }
        else if(m_CurrScrollView.movement == UIScrollView.Movement.Vertical)
        {
            // The window starts around the current position: with y 0, m_GridLength 100 and
            // m_Offset 1, it spans -1 to 101.
            _minPos = m_CurrScrollView.transform.localPosition.y - m_Offset;
            _maxPos = m_CurrScrollView.transform.localPosition.y + m_GridLength + m_Offset;
            var line = 1;
            var currX = 0;
            // Children are taken in sibling order and dealt into rows; with m_GridXCount 3 and 7
            // children, the rows hold 3, 3 and 1 cells.
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                if(currX<m_GridXCount)
                {
                    if(_childLst.Count<line)
                    {
                        _childLst.Add(new List<Transform>());
                    }
                    _childLst[line-1].Add(m_Grid.transform.GetChild(i));
                    currX++;
                }
                if(currX == m_GridXCount)
                {
                    currX = 0;
                    line++;
                }
            }
        }
        _isInit = true;
    }
    /// <summary>
    /// Only the index is reset; the pooled cells and the window stay where they are.
    /// </summary>
    public void Reset()
    {
        _currIndex = 0;
    }
    private void Update()
    {
        if (_isInit == false || m_CurrViewCtr ==null)
            return;

        if(m_CurrScrollView.movement == UIScrollView.Movement.Horizontal)
        {
        }
        else if(m_CurrScrollView.movement == UIScrollView.Movement.Vertical)
        {
            if(m_CurrScrollView.transform.localPosition.y < _minPos)
            {
                // Index 0 is the top of the data, so there is nothing above to bring in.
                if (_currIndex <= 0)
                    return;
                _refreshChildLst(-1);
                _currIndex--;
                m_CurrViewCtr.RefreshView(_currIndex);
            }
            if(m_CurrScrollView.transform.localPosition.y > _maxPos)
            {
                // Stops at the last start index that still fills the visible rows; with MaxCount
                // 20, 2 cells per row and 5 rows, the limit is 20/2-5-1 = 4.
                if (_currIndex >= (float)m_CurrViewCtr.MaxCount / m_GridXCount - m_GridYCount - 1)
                    return;
                _refreshChildLst(1);
                _currIndex++;
                m_CurrViewCtr.RefreshView(_currIndex);
            }
        }
    }
    /// <summary>
    /// 垂直移动方向    1往下滚动    -1往上滚动
    /// </summary>
    /// <param name="result"></param>
    private void _refreshChildLst(int result)
    {
        if (_childLst.Count == 0)
            return;
        //往下滚动
        if (result == 1)
        {
            if(m_CurrScrollView.movement == UIScrollView.Movement.Horizontal)
            {

            }
            else if(m_CurrScrollView.movement == UIScrollView.Movement.Vertical)
            {
                // The first row is placed one cell height below the current last row.
                _tempPos.y = _childLst[_childLst.Count-1][0].transform.localPosition.y - m_Grid.cellHeight;
                for (int i = 0; i < _childLst[0].Count; i++)
                {
                    _tempPos.x = _childLst[0][i].transform.localPosition.x;
                    _childLst[0][i].transform.localPosition = _tempPos;
                }
            }

            // Rotating the list keeps _childLst in on-screen order, so the next recycle picks the
            // correct edge row.
            var tempLst = _childLst[0];
            _childLst.RemoveAt(0);
            _childLst.Add(tempLst);
            _minPos += m_GridLength;
            _maxPos += m_GridLength;
        }
        else//往上滚动
        {
            if(m_CurrScrollView.movement == UIScrollView.Movement.Horizontal)
            {

            }
            else if(m_CurrScrollView.movement == UIScrollView.Movement.Vertical)
            {
                // The last row is placed one cell height above the current first row.
                _tempPos.y = _childLst[0][0].transform.localPosition.y + m_Grid.cellHeight;
                for (int i = 0; i < _childLst[_childLst.Count-1].Count; i++)
                {
                    _tempPos.x = _childLst[_childLst.Count-1][i].transform.localPosition.x;
                    _childLst[_childLst.Count -1][i].transform.localPosition = _tempPos;
                }
            } 
            var tempLst = _childLst[_childLst.Count -1];
            // The list is found by reference and put back at the front.
            _childLst.Remove(tempLst);
            _childLst.Insert(0, tempLst);
            _minPos -= m_GridLength;
            _maxPos -= m_GridLength;
        }
        m_CurrViewCtr.SortData(result);
    }
}
