/// <summary>
/// Three animation layers with implicit values 0, 1 and 2.
/// </summary>
public enum AnimaLayerType
{
	Default,
	UpperLayer,
	LowerLayer,
}
