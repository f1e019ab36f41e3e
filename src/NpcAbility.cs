/// <summary>
/// EnemyTable row: stats that grow with the level, and the fixed experience and drop weights.
/// </summary>
public class NpcAbility
{
    /// <summary>
    /// Order of the (default, per level) pairs in abilityLevel.
    /// </summary>
    public enum LevelValue
    {
        Damage,
        Health,
        MoveSpeed,
        Score,
    }

    /// <summary>
    /// Order of abilityOther: experience, then the weights of drop001 to drop009.
    /// </summary>
    public enum OtherValue
    {
        Experience = 0,
        Drop001,
        Drop002,
        Drop003,
        Drop004,
        Drop005,
        Drop006,
        Drop007,
        Drop008,
        Drop009,
    }

    public class AbilityLevel
    {
        public float defaultValue;
        public float levelValue;
    }

    public string Id;
    public string nameId;
    public string modalName;
    public int npcClass;
    public int petOrder;
    public AbilityLevel[] abilityLevel;
    public float[] abilityOther;

    private int level;

    public void SetLevel(int level)
    {
        this.level = level;
    }

    public float GetAbilityLevel(LevelValue value)
    {
        AbilityLevel ability = abilityLevel[(int)value];
        return ability.defaultValue + ability.levelValue * level;
    }

    public float GetAbilityOther(OtherValue value)
    {
        return abilityOther[(int)value];
    }
}
