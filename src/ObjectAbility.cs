/// <summary>
/// The stat table of an info at its levels: each ability id of the info gives its levelValue row,
/// and a level per stat picks the entry. abilityType 1 is innate, 2 is public.
/// </summary>
public class ObjectAbility
{
    public float[][] innateAbilitys;
    public float[][] publicAbilitys;
    public int[] innateAbilityLevel;
    public int[] publicAbilityLevel;

    public ObjectAbility(CCharacterInfo info)
    {
        SetAbility(info.InnateAbility, info.PublicAbility);
    }

    public ObjectAbility(WeaponInfo info)
    {
        SetAbility(info.InnateAbility, info.PublicAbility);
    }

    public ObjectAbility(SkillInfo info)
    {
        SetAbility(info.InnateAbility, info.PublicAbility);
    }

    private void SetAbility(string[] innateIds, string[] publicIds)
    {
        innateAbilitys = GetLevelValues(innateIds);
        publicAbilitys = GetLevelValues(publicIds);
        innateAbilityLevel = new int[innateIds.Length];
        publicAbilityLevel = new int[publicIds.Length];
    }

    private static float[][] GetLevelValues(string[] ids)
    {
        float[][] values = new float[ids.Length][];
        for (int i = 0; i < ids.Length; i++)
        {
            values[i] = TableMgr.GetAbilityValue(ids[i]).levelValue;
        }
        return values;
    }

    public void SetLevelUp(int abilityType, int index, int level)
    {
        if (abilityType == 1)
        {
            innateAbilityLevel[index] = level;
        }
        else if (abilityType == 2)
        {
            publicAbilityLevel[index] = level;
        }
    }

    /// <summary>
    /// The table value of a stat at the given level, not at its current one.
    /// </summary>
    public float GetAbilityLevel(int abilityType, int index, int level)
    {
        if (abilityType == 1)
        {
            return innateAbilitys[index][level];
        }
        return publicAbilitys[index][level];
    }

    /// <summary>
    /// A public stat at the given level, truncated to int; skills pass their level here, since
    /// their level is kept by the caller, not in publicAbilityLevel.
    /// </summary>
    public int GetValue(int index, int level)
    {
        return (int)publicAbilitys[index][level];
    }
}
