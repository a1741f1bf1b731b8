/*
 * Selects which characters an attack reaches. It keeps each character, from every list in the
 * dictionary, that is Fighting and whose type passes Common.IncludeCharacterType against the
 * attacker's type; unless range is 0 it then drops those too far away. Distances are measured from
 * the controller's character, not from this point's transform.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Char attack point.
/// </summary>
public class CharAttackPoint : MonoBehaviour
{
    private CharAttackPointController _manager;

    /// <summary>
    /// Init the specified manager.
    /// </summary>
    /// <param name="manager">Manager.</param>
    public void Init(CharAttackPointController manager)
    {
        this._manager = manager;
    }

    /// <summary>
    /// Gets the hit characters.
    /// </summary>
    /// <returns>The hit characters.</returns>
    /// <param name="range">范围为攻击点中心到每个敌人中心的水平距离</param>
    /// <param name="characters">Characters.</param>
    /// <param name="effectTargetType">Effect target type.</param>
    public List<CharacterBase> GetHitCharacters(int range, Dictionary<int, List<CharacterBase>> characters, EffectTargetType effectTargetType)
    {
        var ret = new List<CharacterBase>();
        foreach (var lst in characters.Values)
        {
            for (var i = 0; i < lst.Count; i++)
            {
                if (lst[i].OneCharacterData.CharacterState != CharacterState.Fighting)
                {
                    continue;
                }

                if (Common.IncludeCharacterType(effectTargetType, this._manager.Character.OneCharacterData.SceneCharacterData.CharacterType, lst[i].OneCharacterData.SceneCharacterData.CharacterType))
                {
                    float zdistance = Mathf.Abs(_manager.Character.transform.position.z - lst[i].transform.position.z);
                    var dis = Vector2.Distance(_manager.Character.GetMiddlePosition2D(), lst[i].GetMiddlePosition2D());

                    // range is in hundredths of a unit: 150 allows a 2D distance up to 1.5 between
                    // middle positions, and the depth gap must not exceed
                    // Common.CharacterDefaultZ. Range 0 skips both checks.
                    if (range != 0)
                    {
                        if (zdistance  > Common.CharacterDefaultZ || dis > range / 100f )
                        {
                            continue;
                        }
                    }
                    ret.Add(lst[i]);
                }
            }
        }
        return ret;
    }
}
