// Replaces the DOTween tweening library (DG.Tweening): the enums and the callback delegate.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Same order as the library, so serialized values keep their meaning.
	public enum Ease
	{
		Unset,
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast }

	public enum PathType { Linear, CatmullRom }

	public enum LogBehaviour { Default, ErrorsOnly }
}
