/*
 * Constant layer indices with their matching layer names, plus an obstacle layer index.
 */
using UnityEngine;

public class Layers
{
	/// <summary>
	/// UI
	/// </summary>
	public const int UILayerInt = 5;
	public const string UILayerString = "UI";
	public const int HideHudLayerInt = 16;
	public const string HideHudLayerString = "HideHud";
    public const int Obstacle = 14;
}
