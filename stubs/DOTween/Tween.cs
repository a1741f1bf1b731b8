// Replaces the DOTween tweening library (DG.Tweening): Tween, the base of every tween and sequence.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal bool hasUnityTarget;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease easeType = Ease.OutQuad;
		internal bool isIndependentUpdate;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool startupDone;
		internal bool onStartCalled;
		internal bool isComplete;
		internal float elapsedDelay;
		// Time played so far, the delay not counted.
		internal float position;
		internal Sequence sequenceParent;

		internal TweenCallback onStart;
		internal TweenCallback onUpdate;
		internal TweenCallback onStepComplete;
		internal TweenCallback onComplete;

		// Captures the start values; runs once, when the tween first plays (after its delay).
		internal virtual void Startup() { }

		// Puts the target where it is at the given time inside one loop (0..duration).
		internal abstract void ApplyAt(float loopPosition);

		// Loops as played: -1 means forever, and a tween of no length plays once.
		internal int EffectiveLoops
		{
			get
			{
				if (loops == -1) return duration > 0f ? -1 : 1;
				return loops < 1 ? 1 : loops;
			}
		}

		internal float FullDuration
		{
			get
			{
				int l = EffectiveLoops;
				return l == -1 ? float.PositiveInfinity : duration * l;
			}
		}

		int CompletedLoops(float pos)
		{
			if (duration <= 0f) return 0;
			int done = (int)Math.Floor(pos / duration);
			int l = EffectiveLoops;
			return l != -1 && done > l ? l : done;
		}

		// Frame step of a tween that is not inside a sequence.
		internal void Update(float dt)
		{
			if (!active || !isPlaying || sequenceParent != null) return;
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			Goto(position + dt);
		}

		// Moves the tween to the given time (delay not counted), firing the callbacks it crosses.
		internal void Goto(float newPosition)
		{
			if (!active) return;
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (!onStartCalled)
			{
				onStartCalled = true;
				TweenManager.Invoke(onStart);
				if (!active) return;
			}

			int l = EffectiveLoops;
			float full = FullDuration;
			int loopsBefore = CompletedLoops(position);
			if (newPosition < 0f) newPosition = 0f;
			if (newPosition > full) newPosition = full;
			position = newPosition;
			bool finished = l != -1 && (duration <= 0f || position >= full);

			int loopIndex;
			float inLoop;
			if (finished)
			{
				loopIndex = l - 1;
				inLoop = duration;
			}
			else
			{
				loopIndex = (int)Math.Floor(position / duration);
				inLoop = position - loopIndex * duration;
			}
			bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			ApplyAt(backwards ? duration - inLoop : inLoop);
			if (!active) return;

			TweenManager.Invoke(onUpdate);
			int loopsNow = finished ? l : CompletedLoops(position);
			for (int i = loopsBefore; i < loopsNow && active; i++) TweenManager.Invoke(onStepComplete);
			if (finished && !isComplete && active)
			{
				isComplete = true;
				TweenManager.Invoke(onComplete);
				if (sequenceParent == null) TweenManager.Kill(this, false);
			}
		}

		// Step of a tween inside a sequence: localPosition is the sequence's time minus the tween's place in it.
		internal void GotoNested(float localPosition)
		{
			if (!active) return;
			if (localPosition <= 0f)
			{
				// Not reached yet, or rewound to before its start.
				if (startupDone && position > 0f)
				{
					position = 0f;
					isComplete = false;
					ApplyAt(0f);
				}
				return;
			}
			if (isComplete && localPosition >= FullDuration) return;
			if (hasUnityTarget && (target as UnityEngine.Object) == null) return;
			if (isComplete) isComplete = false;
			Goto(localPosition);
		}

		// Jumps to the end, firing the completion callbacks; an endless loop ends with the loop it is in.
		internal void Complete()
		{
			if (!active || isComplete) return;
			if (EffectiveLoops == -1) loops = CompletedLoops(position) + 1;
			elapsedDelay = delay;
			Goto(FullDuration);
		}
	}

	public abstract class Tweener : Tween
	{
		internal override void ApplyAt(float loopPosition)
		{
			float t = duration > 0f ? loopPosition / duration : 1f;
			Apply(EaseCurves.Evaluate(easeType, t));
		}

		// Sets the target to the eased fraction (0 = start, 1 = end; may overshoot).
		internal abstract void Apply(float easedFraction);

		// Swaps start and end so the tween plays from the given value to the current one.
		internal abstract void SetFrom();
	}
}
