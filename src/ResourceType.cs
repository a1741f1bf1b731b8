/*
 * Resource categories numbered implicitly from None 0 to UltraUI 17, so inserting a member shifts
 * every later value.
 */
using UnityEngine;

public enum ResourceType
{
	None,
	Model,
	Audio,
	Hud,
	Fx,
	Textures,
	Other,
	Data,
	Games,
    Materials,
    Sounds,
    Animator,
    Animation,
    ApplicationLevel,
    ModelEasy,
    CG,
    ShaderoSprite,
    UltraUI
};
