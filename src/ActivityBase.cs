/*
 * Base activity wrapper: every virtual check returns false, and the end time comes straight from
 * ActivityInfo.
 */
using UnityEngine;

public class ActivityBase 
{
    public HuoDong ActivityInfo;

	public virtual bool FilterActivity()
    {
        return false;
    }

    public virtual bool CheckRedPoint() {
        return false;
    }

    public virtual string ActRealEndTime() {
        return ActivityInfo.EndTime;
    }

}
