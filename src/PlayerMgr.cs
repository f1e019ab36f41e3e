using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the stage's player from the saved equipment at this object's position, saves and
/// restores it for a continued stage, and swaps it with the minigun form (AlternativeCharacter).
/// </summary>
public class PlayerMgr : SingletonMonoBehaviour<PlayerMgr>
{
    /// <summary>
    /// Controller prefab of the minigun form, under Character/.
    /// </summary>
    public const string alternativeCharacterName = "AlternativeCharacter";

    public PlayerCharacter playerCharacter { get; private set; }
    /// <summary>
    /// Null while the player itself is in control.
    /// </summary>
    public AlternativeCharacter alternativeCharacter { get; private set; }

    private List<Renderer> hiddenRenderers = new List<Renderer>();

    /// <summary>
    /// The skin goes in before SetWeapon, which looks for its bones. On a continued stage this
    /// object moves to the saved spot first, so the camera offset JoystickController measures
    /// from it stays right.
    /// </summary>
    public void SetIngameCharacter(Character.deadCallback deadCallback)
    {
        GameDataMgr.PlayerData playerData = GameDataMgr.playerData;
        GameDataMgr.IngamePlayerInfo playerInfo = GameDataMgr.ingameData.playerInfo;
        CCharacterInfo info = TableMgr.GetCharacterInfo(playerData.equipCharacterID);

        if (GameDataMgr.isContinueState)
        {
            transform.position = playerInfo.characterPosition.GetVecter3;
        }

        playerCharacter = CustomMathf.Instantiate<PlayerCharacter>(ResourceMgr.GetCharacterController(info.modelName), transform.position);
        CustomMathf.Instantiate<GameObject>(ResourceMgr.GetRandomCharacterSkin(playerData.equipCharacterSkin), playerCharacter.transform);

        playerCharacter.SetWeapon(playerData.equipWeaponID);
        playerCharacter.SetAbility(info);
        playerCharacter.DeadCallback = deadCallback;

        JoystickController.Instance.SetPlayer(playerCharacter);

        if (GameDataMgr.isContinueState)
        {
            LoadData(playerInfo);
        }
    }

    private void LoadData(GameDataMgr.IngamePlayerInfo playerInfo)
    {
        playerCharacter.transform.eulerAngles = playerInfo.characterRotation.GetVecter3;
        playerCharacter.ResetDir(playerCharacter.transform.forward);
        playerCharacter.Health = playerInfo.health;
        playerCharacter.SetOverheat(playerInfo.overheat);

        Transform cameraTransform = Camera.main.transform;
        cameraTransform.position = playerInfo.cameraPosition.GetVecter3;
        cameraTransform.eulerAngles = playerInfo.cameraRotation.GetVecter3;

        // A revival was running: its invincibility is given again, in the player's own form.
        if (playerInfo.revaivalTime > 0)
        {
            StartCoroutine(RevivalInvincible(playerInfo.revaivalTime));
        }
    }

    private IEnumerator RevivalInvincible(float time)
    {
        playerCharacter.isInvincible = true;

        // The tint needs the renderers PlayerParts collects in its Start.
        yield return null;
        playerCharacter.StateColorCheck();

        yield return new WaitForSeconds(time);

        playerCharacter.isInvincible = false;
        playerCharacter.StateColorCheck();
        GameDataMgr.ingameData.playerInfo.revaivalTime = 0;
    }

    /// <summary>
    /// Health and heat are the player's; the place is that of whichever form is in control.
    /// </summary>
    public void SaveData(bool isPause)
    {
        GameDataMgr.IngamePlayerInfo playerInfo = GameDataMgr.ingameData.playerInfo;
        PlayerCharacter current = alternativeCharacter != null ? alternativeCharacter : playerCharacter;

        playerInfo.characterPosition = new GameDataMgr.Vecter(current.transform.position);
        playerInfo.characterRotation = new GameDataMgr.Vecter(current.transform.eulerAngles);
        playerInfo.health = playerCharacter.Health;
        playerInfo.overheat = playerCharacter.Overheat;

        Transform cameraTransform = Camera.main.transform;
        playerInfo.cameraPosition = new GameDataMgr.Vecter(cameraTransform.position);
        playerInfo.cameraRotation = new GameDataMgr.Vecter(cameraTransform.eulerAngles);
    }

    /// <summary>
    /// Input stops reaching the character in control, which stands still and stops attacking.
    /// </summary>
    public void GameEnd()
    {
        PlayerCharacter current = alternativeCharacter != null ? alternativeCharacter : playerCharacter;
        PlayerController controller = current.GetComponent<PlayerController>();

        JoystickController.Instance.isPause = true;
        JoystickController.Instance.isAttack = false;
        controller.Move(Vector3.zero, 0);
        controller.Direction(Vector3.zero);
        controller.Attack(false);
    }

    /// <summary>
    /// The minigun form takes over at the player's place. The player is only hidden (renderers
    /// and collider off), not deactivated, so its coroutines, such as the revival that calls
    /// this, keep running.
    /// </summary>
    public void ChangeMinigun(bool isRevival)
    {
        alternativeCharacter = CustomMathf.Instantiate<AlternativeCharacter>(ResourceMgr.GetCharacterController(alternativeCharacterName),
                                                                             playerCharacter.transform.position,
                                                                             playerCharacter.transform.rotation);
        alternativeCharacter.SetTargetPlayerCharacter(playerCharacter);

        SetPlayerShow(false);

        JoystickController.Instance.SetPlayer(alternativeCharacter);
        EnemyMgr.SetEnemyTarget(alternativeCharacter);
    }

    /// <summary>
    /// The player comes back where the minigun form stands, facing its way.
    /// </summary>
    public void ChangeReturn(bool isRevival)
    {
        playerCharacter.transform.position = alternativeCharacter.transform.position;
        playerCharacter.ResetDir(alternativeCharacter.transform.forward);

        SetPlayerShow(true);

        JoystickController.Instance.SetPlayer(playerCharacter);
        EnemyMgr.SetEnemyTarget(playerCharacter);

        Destroy(alternativeCharacter.gameObject);
        alternativeCharacter = null;
    }

    private void SetPlayerShow(bool isShow)
    {
        if (isShow)
        {
            for (int i = 0; i < hiddenRenderers.Count; i++)
            {
                hiddenRenderers[i].enabled = true;
            }
            hiddenRenderers.Clear();
        }
        else
        {
            Renderer[] renderers = playerCharacter.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].enabled)
                {
                    renderers[i].enabled = false;
                    hiddenRenderers.Add(renderers[i]);
                }
            }
        }

        playerCharacter.characterCollider.enabled = isShow;
    }
}
