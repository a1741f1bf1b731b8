/// <summary>
/// Bones 0 through 19 are explicit; from Head on the values are implicit, so Head is 20 and
/// clothes_Lap, sixteen members later, is 35.
/// </summary>
public enum AnimBoneType
{
    None = 0,
    Spine = 1,
    Waist_E = 2,
    Chest_XW = 3,
    Chest_E = 4,
    L_UpperArm_XW = 5,
    L_UpperArm_E = 6,
    L_Forearm_XW = 7,
    R_UpperArm_XW = 8,
    R_UpperArm_E = 9,
    R_Forearm_XW = 10,
    Neck_XW = 11,
    L_Thigh_XW = 12,
    L_Thigh_E = 13,
    L_Calf_XW = 14,
    R_Thigh_XW = 15,
    R_Thigh_E = 16,
    R_Calf_XW = 17,
    Skirt_After = 18,
    Pelvis_E = 19,
    Head,
    R_Hand,
    L_Hand_XW,
    R_Hand_XW,
    xiongzhen,
    L_Forearm_E,
    Neck_E,
    beibu,
    Back,
    wuqi_2,
    jiantong,
    L_Calf_E,
    R_Calf_E,
    L_Foot,
    R_Foot,
    clothes_Lap
}
