/*
 * Fires a pooled bullet at the nearest character and applies damage through HitCallback when the
 * bullet reports a collision. Trigger parses the skill component's AttackBehaviorParam into a
 * resource name and a duration. It borrows the bullet from PoolManager, spawns it at the
 * character's first bullet point and keeps a clone of the current skill data. HitCallback then
 * filters hits by owner, depth and target type before calling Attack with that clone.
 */
using PG;
using UnityEngine;

/// <summary>
/// 子弹攻击
/// </summary>
public class AttackBehaviorBullet : AttackBehaviorBase
{
    private CharacterBase thisCharacter;
    BulletBase _bullet;
    /// <summary>
    /// Clone of the current skill data taken when the bullet is fired and passed to Attack on each
    /// hit; it stays null when there is no current skill data.
    /// </summary>
    private SkillData _forceSkillData;
    public AttackBehaviorBullet()
        : base()
    {

    }

    public override void Init(TransBehaviorBase transBehavior)
    {
        base.Init(transBehavior);
    }

    public override void Trigger()
    {
        base.Trigger();

        thisCharacter = this.TranBehavior.SkillCompCtrl.SkillCtrl.Character;
        // AttackBehaviorParam reads as 'resource;seconds'. For example, 'Knife;8' loads
        // Model/$Bullet/Knife with a duration of 8, while a null or empty split keeps Thrower2 and
        // 15 seconds.
        string[] strs = Util.GetStringArrayFromString(TranBehavior.SkillCompCtrl.Data.AttackBehaviorParam, ';');
        string resName = "Thrower2";
        float durationTime = 15;
        if (strs != null && strs.Length > 0)
        {
            resName = strs[0];
            if (strs.Length > 1)
            {
                durationTime = float.Parse(strs[1]);
            }
        }

        string path = ResourceType.Model.ToString() + "/$Bullet/" + resName;
        GameObject bullet = PoolManager.Instance.BorrowResource(path, 0, CacheResType.None, true);
        _bullet = bullet.GetComponent<BulletBase>();

        Transform target = null;
        
        // The target stays null when no nearest character is found, and the bullet is still
        // initialised and triggered.
        CharacterBase targetCharacter = CharacterManager.Instance.GetNearestCharacter(thisCharacter, false);
        if (targetCharacter != null)
        {
            target = targetCharacter.transform;
        }

        Transform bulletPosN = thisCharacter.GetBulletPoint(0);

        // Height of the bullet point above the character's ground plane, handed to the bullet as
        // its y offset.
        float yOffset = bulletPosN.transform.position.y - thisCharacter.PlanePosY;

        _bullet.Init(path, bulletPosN, target, yOffset, thisCharacter.Flipped, HitCallback, thisCharacter.transform.localScale.x, durationTime);
        _bullet.Trigger();

        if (TranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData != null)
        {
            _forceSkillData = TranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData.Clone();
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        base.End();
    }

    public void HitCallback(Collider2D collider2d, BulletBase bullet)
    {
        AnimaController animaController = collider2d.gameObject.GetComponent<AnimaController>();

        CharacterBase hitCharacter = null;

        if (animaController != null)
        {
            hitCharacter = animaController.Character;
        }

        if (hitCharacter != null)
        {
            // A bullet never damages the character that fired it.
            if (hitCharacter == thisCharacter)
            {
                return;
            }

            //只有子弹打人才需要判断，防止角色处于同一位置而错乱，特效可以不需要判断
            if (Mathf.Abs(hitCharacter.ReallyPosZ - bullet.ReallyPosZ) > ((float)(_tranBehavior.SkillCompCtrl.Data.AttackBehaviorDepth - 15) / 100))
            {
                return;
            }

            // Only character types accepted by the component's EffectTargetType take damage, and
            // the bullet ends after the first such hit; a rejected hit returns without ending it.
            if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType, thisCharacter.OneCharacterData.SceneCharacterData.CharacterType, hitCharacter.OneCharacterData.SceneCharacterData.CharacterType))
            {
                thisCharacter.Attack(hitCharacter, _tranBehavior.SkillCompCtrl, bullet.transform.position, this._forceSkillData);

                //销毁
                bullet.End();
            }
        }
    }
}
