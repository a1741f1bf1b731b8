/*
 * Shared helpers for AI behaviours and conditions: reading and writing ';'-separated parameter
 * strings, resolving a state's character, controller and target, and issuing per-frame move, stop
 * and facing commands. Each Get* reader returns its default for a missing or unparsable field.
 * Param classes read with SplitParam and Get* in Parse and write with Join in ToString in the same
 * field order, so a param survives a round trip. GetTarget writes its fallback choice back into
 * the controller, so later calls reuse it while it stays alive.
 */
using UnityEngine;

/// <summary>
/// AI 行为与条件共用的小工具：参数串（';' 分隔）的读写、取角色与目标、朝某点移动。
/// </summary>
public static class AIBehaviorUtil
{
    /// <summary>
    /// Separator for every param string. Fields are split on it, so a field value containing ';'
    /// would shift all later fields.
    /// </summary>
    public const char ParamSplit = ';';

    public static string[] SplitParam(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            // Null or empty input yields zero fields, so every reader then returns its default.
            return new string[0];
        }
        return str.Split(ParamSplit);
    }

    public static int GetInt(string[] arr, int index, int defaultValue)
    {
        int value;
        // An index past the end, or text that int.TryParse rejects, returns the default.
        if (arr != null && index < arr.Length && int.TryParse(arr[index], out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static float GetFloat(string[] arr, int index, float defaultValue)
    {
        float value;
        if (arr != null && index < arr.Length && float.TryParse(arr[index], out value))
        {
            return value;
        }
        return defaultValue;
    }

    // "True"/"False" 或 1/0
    public static bool GetBool(string[] arr, int index, bool defaultValue)
    {
        if (arr == null || index >= arr.Length || string.IsNullOrEmpty(arr[index]))
        {
            return defaultValue;
        }
        bool value;
        if (bool.TryParse(arr[index], out value))
        {
            return value;
        }
        // For non-empty text that is not "True"/"False", only "0" is false, so "1", "2" or "yes"
        // all read as true.
        return arr[index] != "0";
    }

    public static string GetString(string[] arr, int index, string defaultValue)
    {
        if (arr != null && index < arr.Length)
        {
            // The field is returned verbatim, even when empty; the default applies only when the
            // field is absent.
            return arr[index];
        }
        return defaultValue;
    }

    // 从 index 起剩下的字段原样拼回（用于内含 ';' 的 Buff 参数）
    public static string GetRest(string[] arr, int index)
    {
        if (arr == null || index >= arr.Length)
        {
            return string.Empty;
        }
        // Example: fields a;b;c;d with index 2 give "c;d", restoring the separators the split
        // removed.
        return string.Join(ParamSplit.ToString(), arr, index, arr.Length - index);
    }

    public static string Join(params object[] values)
    {
        string[] strs = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // Null becomes an empty field and other values use their own ToString. Bools therefore
            // write "True"/"False", which GetBool reads back.
            strs[i] = values[i] == null ? string.Empty : values[i].ToString();
        }
        return string.Join(ParamSplit.ToString(), strs);
    }

    public static CharacterBase GetCharacter(StateBase state)
    {
        // The state's WorldGoods is taken as its character; null if it is not a CharacterBase.
        return state == null ? null : state.WorldGoods as CharacterBase;
    }

    public static AIController GetController(StateBase state)
    {
        return state == null ? null : state.Manager as AIController;
    }

    public static bool IsAlive(CharacterBase character)
    {
        // Alive means the character has data, is not Dying, and its GameObject is active in the
        // hierarchy.
        return character != null && character.OneCharacterData != null
            && character.OneCharacterData.CharacterState != CharacterState.Dying
            && character.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// 当前目标：AI 设定的目标仍活着就用它，否则取最近的敌人。
    /// </summary>
    public static CharacterBase GetTarget(StateBase state)
    {
        CharacterBase character = GetCharacter(state);
        if (character == null)
        {
            return null;
        }
        AIController controller = GetController(state);
        // The stored target is reused only while it is alive and is not the character itself.
        if (controller != null && IsAlive(controller.Target) && controller.Target != character)
        {
            return controller.Target;
        }
        // Whatever GetNearestCharacter returns, including null, is cached as controller.Target.
        CharacterBase target = CharacterManager.Instance.GetNearestCharacter(character, false);
        if (controller != null)
        {
            controller.Target = target;
        }
        return target;
    }

    /// <summary>
    /// 像摇杆一样朝平面上的点移动一帧。
    /// </summary>
    public static void MoveToward(CharacterBase character, Vector2 planePos)
    {
        if (character == null || character.MoveCtrl == null)
        {
            return;
        }
        // TriggerMoving receives the raw offset. Offsets shorter than 0.01 units (squared 0.0001)
        // are skipped as already arrived.
        Vector2 dir = planePos - character.GetPlanePosition2D();
        if (dir.sqrMagnitude < 0.0001f)
        {
            return;
        }
        character.MoveCtrl.TriggerMoving(new Vector3(dir.x, dir.y, 0));
    }

    public static void StopMove(CharacterBase character)
    {
        if (character == null || character.MoveCtrl == null)
        {
            return;
        }
        // Stops by switching MoveCtrl to EndMove; a null character or MoveCtrl is ignored.
        character.MoveCtrl.ChangeMoveState(MoveState.EndMove);
    }

    // 面向目标
    public static void FaceTo(CharacterBase character, CharacterBase target)
    {
        if (character == null || target == null)
        {
            return;
        }
        // Only the horizontal offset matters, and equal x keeps the current facing. Flipped true
        // means facing toward smaller x.
        float dx = target.GetPlanePosition2D().x - character.GetPlanePosition2D().x;
        if (dx != 0)
        {
            character.SetCharacterFlipped(dx < 0);
        }
    }

    public static bool Compare(float left, AICompareType compareType, float right)
    {
        switch (compareType)
        {
            case AICompareType.Less: return left < right;
            case AICompareType.LessEqual: return left <= right;
            case AICompareType.Bigger: return left > right;
            case AICompareType.BiggerEqual: return left >= right;
            // Equal and NotEqual use Mathf.Approximately to allow for float rounding. Any compare
            // type not listed returns false.
            case AICompareType.Equal: return Mathf.Approximately(left, right);
            case AICompareType.NotEqual: return !Mathf.Approximately(left, right);
        }
        return false;
    }
}
