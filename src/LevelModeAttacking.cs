/*
 * Attacking level mode that passes every call to LevelModeBase and adds one rule: deciding the
 * last attack and the win when a non-player character dies.
 */
using Broadcast;
using UnityEngine;

public class LevelModeAttacking : LevelModeBase
{
    public LevelModeAttacking() { }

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

    public override void OnWaveAllDie()
    {
        base.OnWaveAllDie();
    }

    /// <summary>
    /// LastAttack and Win are set once, on a non-player death in the last wave when the current
    /// wave reports over or there is no current wave. The base method then runs, except when
    /// LastAttack was already set on entry.
    /// </summary>
    public override void CalLasetAttack(CharacterBase dieCharacter)
    {
        //最后一击已经发动，不再判断
        if (LastAttack == true)
        {
            return;
        }

        //非玩家自身死亡
        if (dieCharacter.OneCharacterData.UserId != ProxyUser.Instance.UserId)
        {
            //最后一波，且所有怪物都已经死亡
            if (IsLastWave())
            {
                bool wave_over = true;
                if (CurWave != null)
                {
                    wave_over = CurWave.CheckWaveOver();
                }
                
                if (LastAttack == false && wave_over == true)
                {
                    LastAttack = true;
                    Win = true;
                }
            }
        }

        base.CalLasetAttack(dieCharacter);
    }
}
