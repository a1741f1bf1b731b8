/*
 * Binds a character to the first CharAttackPoint among its children, inactive ones included, and
 * forwards hit queries to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharAttackPointController : MonoBehaviour
{
    private CharacterBase _character;
    public CharacterBase Character
    {
        get {
            return this._character;
        }
    }
    private CharAttackPoint _characterAttackPoint;
    public CharAttackPoint CharacterAttackPoint
    {
        get
        {
            return this._characterAttackPoint;
        }
    }

    public void Init(CharacterBase character)
    {
        this._character = character;
        var charPoints = this.GetComponentsInChildren<CharAttackPoint>(true);
        if (charPoints != null && charPoints.Length != 0 )
        {
            // Only the first point found is used; GetHitCharacters needs Init to have found one.
            this._characterAttackPoint = charPoints[0] ;
            this._characterAttackPoint.Init(this);
        }
    }

    public List<CharacterBase> GetHitCharacters(int range, Dictionary<int, List<CharacterBase>> characters, EffectTargetType effectTargetType)
    {
        return this._characterAttackPoint.GetHitCharacters(range, characters, effectTargetType);
    }
}
