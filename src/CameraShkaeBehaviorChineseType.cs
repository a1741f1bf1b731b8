/// <summary>
/// Two members valued 1 and 2, matching CameraShakeBehaviorType's values.
/// </summary>
public enum CameraShkaeBehaviorChineseType
{
	插值震动 = 1,
	跳帧震动 = 2,
}
