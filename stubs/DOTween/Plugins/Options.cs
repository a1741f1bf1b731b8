// Replaces the DOTween tweening library (DG.Tweening.Plugins.Options): the option structs a TweenerCore carries.
namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions { }

	public struct VectorOptions
	{
		// Axes the tween writes (x = 1, y = 2, z = 4); 0 means all.
		internal int axisMask;
		// Round the written values to whole numbers.
		internal bool snapping;
	}

	public struct ColorOptions
	{
		// Only the alpha is tweened; r, g, b stay as the target has them.
		internal bool alphaOnly;
	}
}
