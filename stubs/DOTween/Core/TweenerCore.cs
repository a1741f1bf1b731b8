// Replaces the DOTween tweening library (DG.Tweening.Core): the getter/setter delegates and TweenerCore, a tween of one value.
using System;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// T1: the value written through the setter; T2: the start/end values; TPlugOptions: how the value is written.
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal DOGetter<T1> getter;
		internal DOSetter<T1> setter;
		internal T2 startValue;
		internal T2 endValue;
		internal TPlugOptions plugOptions;

		// Reads the start value from the target.
		internal Action<TweenerCore<T1, T2, TPlugOptions>> startup;
		// Writes the value at an eased fraction.
		internal Action<TweenerCore<T1, T2, TPlugOptions>, float> apply;
		// Makes the current value the end and the given end the start, and writes the start at once.
		internal Action<TweenerCore<T1, T2, TPlugOptions>> from;

		internal TweenerCore() { }

		internal override void Startup()
		{
			if (startup != null) startup(this);
		}

		internal override void Apply(float easedFraction)
		{
			apply(this, easedFraction);
		}

		internal override void SetFrom()
		{
			if (from == null || startupDone) return;
			from(this);
			startupDone = true;
		}
	}
}
