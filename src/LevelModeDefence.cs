/*
 * Defence-mode rule for the end of a level: the level counts as won only when a non-local
 * character dies during the last wave and that wave reports itself over. The other overrides only
 * defer to the base mode.
 */
using UnityEngine;

public class LevelModeDefence : LevelModeBase
{
    public LevelModeDefence()
    {
    }

    public override void Init(LevelManager manager)
    {
        base.Init(manager);       
    }

    public override void Update()
    {
        base.Update();
    }

    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        base.CharacterDie(attackCharacter, dieCharacter);
    }

    public override void CalLasetAttack(CharacterBase dieCharacter)
    {
        if(LastAttack)
        {
            return;
        }

        if (dieCharacter.OneCharacterData.UserId != ProxyUser.Instance.UserId)
        {
            if(IsLastWave())
            {
                // This is checked on each qualifying death, so the win is set by whichever death
                // leaves the final wave reporting over.
                bool result = CurWave.CheckWaveOver();
                if(result)    
                {
                    if(!LastAttack)
                    {
                        LastAttack =  true;
                        Win = true;
                    }
                }
            }
        }

        base.CalLasetAttack(dieCharacter);
    }
}
