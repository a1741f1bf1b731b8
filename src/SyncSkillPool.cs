/*
 * Keeps a character's RecStartSkill entries as dictionary keys. Add inserts a new key or resets an
 * existing one, so the entry's flag becomes false either way.
 */
using System.Collections.Generic;

public class SyncSkillPool
{
    public CharacterBase Character;
    public Dictionary<RecStartSkill,bool> RecStartSkills = new Dictionary<RecStartSkill, bool>();

    public SyncSkillPool()
    {

    }

    public void Add(RecStartSkill recStartSkill)
    {
        if (!RecStartSkills.ContainsKey(recStartSkill))
        {
            RecStartSkills.Add(recStartSkill,false);
        }
        else
        {
            RecStartSkills[recStartSkill] = false;
        }
    }
}
