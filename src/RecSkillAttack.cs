/*
 * Skill-attack message carrying only an int UserId, 4 bytes packed.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RecSkillAttack
{
    public int UserId;
}
