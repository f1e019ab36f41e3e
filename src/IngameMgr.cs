/*
 * Runs the in-game scene. On start it marks the current scene as Ingame, routes player death to
 * PlayerDead and registers the player, enemy and ability managers' SaveData on
 * GameDataMgr.ingameSaveCallback, so a pause or quit saves the run. A death opens the revival
 * offer while revivals remain and the result screen otherwise. ShowResult sets isResult, and
 * GameDataMgr.SaveData reads it to stop saving a finished run. ResetFadeIn discards the run data
 * and fades out, and LoadLobby returns to the lobby.
 */
using UnityEngine;

/// <summary>
/// 인게임 스테이지 상태를 관리한다.
/// </summary>
public class IngameMgr : SingletonMonoBehaviour<IngameMgr>
{
    public RevivalSelection revialSelection;
    public IngameResult result;
    public static bool isResult { get; private set; }

    void Awake()
    {
        GoogleAnalyticsV3.getInstance().LogScreen("인게임");
        SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();

        // The flag is static and would keep its value across scene loads, so it is reset on every
        // entry to the scene.
        isResult = false;
    }

    private void Start()
    {
        UILoading.EndTiming();
        GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Ingame;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        SingletonMonoBehaviour<PlayerMgr>.Instance.SetIngameCharacter(PlayerDead);
        // The handlers are added with +=. They are removed only when CancelIngameData sets the
        // delegate to null.
        GameDataMgr.ingameSaveCallback += SingletonMonoBehaviour<PlayerMgr>.Instance.SaveData;
        GameDataMgr.ingameSaveCallback += SingletonMonoBehaviour<EnemyMgr>.Instance.SaveData;
        GameDataMgr.ingameSaveCallback += SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.SaveData;

        revialSelection.gameObject.SetActive(false);
        result.gameObject.SetActive(false);

        GameDataMgr.PlayerData playerData = GameDataMgr.playerData;
        GoogleAnalyticsV3.getInstance().LogEvent("인게임 착용 아이템", "무기", playerData.equipWeaponID, 1);
        GoogleAnalyticsV3.getInstance().LogEvent("인게임 착용 아이템", "캐릭터 스킨", playerData.equipCharacterSkin, 1);
        GoogleAnalyticsV3.getInstance().LogEvent("인게임 착용 아이템", "펫", playerData.equipPet, 1);
        foreach (string item in playerData.selectItem)
        {
            GoogleAnalyticsV3.getInstance().LogEvent("인게임 착용 아이템", "아이템", item, 1);
        }

        foreach (string item in playerData.selectSkills)
        {
            GoogleAnalyticsV3.getInstance().LogEvent("인게임 착용 아이템", "액티브 스킬", item, 1);
        }
    }
    
    private void Update()
    {
        // Makes each physics step last exactly as long as the frame that was just rendered.
        Time.fixedDeltaTime = Time.deltaTime;
    }

    private void PlayerDead(Character charcter)
    {
        if (GameDataMgr.ingameData.playerInfo.revaivalCount > 0)
        {
            ShowRevivalSelection();
        }
        else
        {
            ShowResult();
        }
    }

    private void ShowRevivalSelection()
    {
        revialSelection.gameObject.SetActive(true);
        revialSelection.lbCount.text = CustomMathf.StringFormat(
                                                                "{0} : {1}",
                                                                TableMgr.LocalizeString("IyjU"),
                                                                GameDataMgr.ingameData.playerInfo.revaivalCount--);
        var mono = revialSelection.GetComponent<RevivalSelection>();
        mono.ShowRevivalSelection();
        IngameUIMgr.Instance.popupMono.Push(mono);
    }

    public void ShowResult()
    {
        isResult = true;
        SingletonMonoBehaviour<EnemyMgr>.Instance.GameEnd();
        SingletonMonoBehaviour<PlayerMgr>.Instance.GameEnd();
        CustomMathf.SetTimeScale(1.0f);
        result.gameObject.SetActive(true);
        result.ShowResult();
    }
    
    public void ResetFadeIn()
    {
        GameDataMgr.CancelIngameData();
        UIFadeInOut.FadeIn(gameObject, "LoadLobby", 0.5f, 0.5f, true);
    }

    public void LoadLobby()
    {
        CustomMathf.SetTimeScale(1.0f);
        UILoading.StartTiming("씬로딩", "인게임->로비");
        // The Lobby enum value (2) is used as the build index of the scene to load.
        Application.LoadLevel((int)GameDataMgr.Scene.Lobby);
    }
}
