// Replaces the DOTween tweening library (DG.Tweening): Sequence, tweens played one after another on one timeline.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		struct Entry
		{
			internal Tween tween;
			internal float at;
		}

		readonly List<Entry> _entries = new List<Entry>();

		internal Sequence()
		{
			// The timeline runs at even speed unless an ease is set on the sequence.
			easeType = Ease.Linear;
		}

		// Puts the tween at the end of the timeline; its own delay becomes a gap before it.
		internal void DoAppend(Tween t)
		{
			if (t == null || !t.active || t.sequenceParent != null || t == this || startupDone) return;
			TweenManager.Detach(t);
			t.sequenceParent = this;
			if (t.loops == -1) t.loops = 1;
			float at = duration + t.delay;
			t.delay = 0f;
			t.elapsedDelay = 0f;
			_entries.Add(new Entry { tween = t, at = at });
			duration = at + t.FullDuration;
		}

		internal override void ApplyAt(float loopPosition)
		{
			float p = loopPosition;
			if (duration > 0f) p = EaseCurves.Evaluate(easeType, loopPosition / duration) * duration;
			for (int i = 0; i < _entries.Count && active; i++)
			{
				_entries[i].tween.GotoNested(p - _entries[i].at);
			}
		}

		internal void KillNested()
		{
			for (int i = 0; i < _entries.Count; i++)
			{
				Tween t = _entries[i].tween;
				if (!t.active) continue;
				t.active = false;
				t.isPlaying = false;
			}
		}
	}
}
