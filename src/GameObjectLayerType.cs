/// <summary>
/// Three layer numbers, 0, 8 and 14, which are not contiguous.
/// </summary>
public enum GameObjectLayerType
{
    Default = 0,
    Hero = 8,
    Obstacle = 14
}
