using UnityEngine;

/// <summary>
/// Moves the two sticks as a thumb would: the move stick circles the player round the arena, the
/// aim stick points at the nearest enemy in reach and lets go when there is none. It takes a
/// revival when one is offered.
/// </summary>
public class Thumb
{
    float time;

    public void Move()
    {
        var joystick = JoystickController.Instance;
        var playerMgr = SingletonMonoBehaviour<PlayerMgr>.Instance;
        if (joystick == null || playerMgr.playerCharacter == null)
        {
            return;
        }
        if (IngameMgr.Instance.revialSelection.gameObject.activeSelf)
        {
            IngameMgr.Instance.revialSelection.ClickRevival(0);
        }
        PlayerCharacter player = playerMgr.alternativeCharacter != null ? playerMgr.alternativeCharacter : playerMgr.playerCharacter;

        time += Scenes.step;
        joystick.moveJoystick.Position = new Vector2(Mathf.Cos(time * 0.4f), Mathf.Sin(time * 0.4f)) * 0.4f;

        NpcCharacter target = null;
        foreach (NpcCharacter enemy in EnemyMgr.AreaFindEnemys(player.transform.position, 15f, false))
        {
            if (target == null || (enemy.transform.position - player.transform.position).sqrMagnitude < (target.transform.position - player.transform.position).sqrMagnitude)
            {
                target = enemy;
            }
        }
        Vector3 aim = target == null ? Vector3.zero : (target.transform.position - player.transform.position).normalized;
        joystick.directionJoystick.Position = new Vector2(aim.x, aim.z);
    }
}
