/*
 * Challenge-mode rule for the end of a level: the death of a boss not owned by the local user
 * marks the level won, and the base handling runs afterwards.
 */
using UnityEngine;

public class LevelModeChallenge : LevelModeBase
{
    public LevelModeChallenge()
    {
    }

    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        base.CharacterDie(attackCharacter, dieCharacter);
    }

    public override void CalLasetAttack(CharacterBase dieCharacter)
    {
        // LastAttack latches the result. Once it is set, every later death returns here and skips
        // both this check and the base call.
        if(LastAttack)
        {
            return;
        }

        if (dieCharacter.OneCharacterData.UserId != ProxyUser.Instance.UserId)
        {
            if(!LastAttack)
            {
                if(dieCharacter.IsBoss)
                {
                    LastAttack = true;
                    Win = true;                
                }
            }
        }

        base.CalLasetAttack(dieCharacter);
    }
}
