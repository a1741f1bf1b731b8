/*
 * Supplies numbers about the owning character, its target, the stage timer, the movable area and
 * the screen edges, and returns each one boxed. Every method that reads a character takes obj1 as
 * the owner and resolves it through Self or Target. Target uses the AI controller's target while
 * that target is alive, and otherwise the nearest character. Yes/no facts come back as 1f or 0f.
 * Most methods return 0f when the character or manager they need is missing, so a missing value
 * reads the same as a real zero.
 */
using UnityEngine;

/// <summary>
/// AI 取值方法，方法名与 AIGetValueType 的成员名一一对应（AIMethodMgr 按名字反射调用）。
/// 参数 obj1 为自己（CharacterBase），obj2 不用；返回装箱的 float。
/// </summary>
public class AIGetMethod : AIMethodBase
{
    /// <summary>
    /// The `as` cast turns an obj1 that is not a CharacterBase into null, and every getter treats
    /// that null as "no character".
    /// </summary>
    private static CharacterBase Self(object obj1)
    {
        return obj1 as CharacterBase;
    }

    /// <summary>
    /// Uses the owner's AI target while it is alive; otherwise it asks CharacterManager for the
    /// nearest character. The result can still be null, which the callers map to 0f.
    /// </summary>
    private static CharacterBase Target(object obj1)
    {
        CharacterBase self = Self(obj1);
        if (self == null)
        {
            return null;
        }
        // Characters without an AI controller skip straight to the nearest-character fallback.
        if (self.CharAICtrl != null && AIBehaviorUtil.IsAlive(self.CharAICtrl.Target))
        {
            return self.CharAICtrl.Target;
        }
        return CharacterManager.Instance.GetNearestCharacter(self, false);
    }

    public object GetMyCurrPosX(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        return c == null ? 0f : c.GetPlanePosition2D().x;
    }

    public object GetMyCurrPosY(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        return c == null ? 0f : c.GetPlanePosition2D().y;
    }

    public object GetMyCurrFlip(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        // A null owner gives 0f, the same as an owner that is not flipped.
        return c != null && c.Flipped ? 1f : 0f;
    }

    public object GetMyBornFlip(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        return c != null && c.BornFlipped ? 1f : 0f;
    }

    public object GetMyBornPosX(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        return c == null ? 0f : c.BornPos.x;
    }

    public object GetMyBornPosY(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        return c == null ? 0f : c.BornPos.y;
    }

    public object GetTargetCurrPosX(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        return c == null ? 0f : c.GetPlanePosition2D().x;
    }

    public object GetTargetCurrPosY(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        return c == null ? 0f : c.GetPlanePosition2D().y;
    }

    public object GetTargetCurrFlip(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        return c != null && c.Flipped ? 1f : 0f;
    }

    public object GetTargetBornFlip(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        return c != null && c.BornFlipped ? 1f : 0f;
    }

    public object GetTargetBornPosX(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        return c == null ? 0f : c.BornPos.x;
    }

    public object GetTargetBornPosY(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        return c == null ? 0f : c.BornPos.y;
    }

    // 副本已进行的时间
    public object GetCurrSceneSpanTime(object obj1, object obj2)
    {
        // The single-test mode's level timer takes precedence; any other mode uses its own Timing,
        // and with no fight mode the result is 0f.
        FightModeSingleTest single = FightManager.Instance.CurFightMode as FightModeSingleTest;
        if (single != null && single.LevelManager != null && single.LevelManager.LevelMode != null)
        {
            return single.LevelManager.LevelMode.Timing;
        }
        return FightManager.Instance.CurFightMode == null ? 0f : FightManager.Instance.CurFightMode.Timing;
    }

    public object GetTargetTimeFromBorn(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        // Seconds since BornTime, measured on the Time.time clock: born at 12.5 and now 20 gives
        // 7.5.
        return c == null ? 0f : Time.time - c.BornTime;
    }

    public object GetCanMoveScreenCenterX(object obj1, object obj2)
    {
        return SceneManager.Instance.MoveRange.center.x;
    }

    public object GetCanMoveScreenCenterY(object obj1, object obj2)
    {
        return SceneManager.Instance.MoveRange.center.y;
    }

    public object GetCurrScreenLeftX(object obj1, object obj2)
    {
        // _edgeX holds the camera's left edge in x and its right edge in y; the next method reads
        // y.
        return CameraManager.Instance == null ? 0f : CameraManager.Instance.CameraFollower._edgeX.x;
    }

    public object GetCurrScreenRightX(object obj1, object obj2)
    {
        return CameraManager.Instance == null ? 0f : CameraManager.Instance.CameraFollower._edgeX.y;
    }

    // 0~100
    public object GetTargetCurrHealthyPersent(object obj1, object obj2)
    {
        CharacterBase c = Target(obj1);
        // The MaxHealth check returns 0f before GetCurBloodPercent runs; a fraction of 0.35
        // becomes 35f.
        if (c == null || c.CharacterUnit == null || c.CharacterUnit.MaxHealth == 0)
        {
            return 0f;
        }
        return c.GetCurBloodPercent() * 100f;
    }

    public object GetBeatMeUserId(object obj1, object obj2)
    {
        CharacterBase c = Self(obj1);
        // A missing owner, attacker or attacker data all give 0f, which looks the same as a user
        // id of 0.
        if (c == null || c.LastAttackMeCha == null || c.LastAttackMeCha.OneCharacterData == null)
        {
            return 0f;
        }
        return (float)c.LastAttackMeCha.OneCharacterData.UserId;
    }
}
