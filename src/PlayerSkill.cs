using UnityEngine;

/// <summary>
/// The stats of the skill chosen for the stage; public stat 0 is the skill's damage.
/// </summary>
public class PlayerSkill : MonoBehaviour
{
    public ObjectAbility ability { get; private set; }

    void Awake()
    {
        ability = new ObjectAbility(GetSelectSkillInfo());
    }

    /// <summary>
    /// The first selected skill, or the first skill of the table when none is selected.
    /// </summary>
    public static SkillInfo GetSelectSkillInfo()
    {
        var selectSkills = GameDataMgr.playerData.selectSkills;
        string id = selectSkills.Count != 0 ? selectSkills[0] : TableMgr.GetSkills()[0];

        return TableMgr.GetSkillInfo(id);
    }
}
