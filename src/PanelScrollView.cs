/*
 * Overrides the scroll view's bounds so they are computed lazily by a panel-specific widget-bounds
 * helper and cached until mCalculatedBounds is cleared.
 */
using UnityEngine;

public class PanelScrollView : UIScrollView
{
    public override Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mTrans = transform;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds_ForPanelScrollView(mTrans, mTrans, false, true);
            }
            return mBounds;
        }
    }
}
