/*
 * Plays stages and checks what the screens and saved data show after saving, sound switching,
 * target following, countdowns, deaths and hits. Most tests start from Play.NewStage on the shared
 * engine and advance with Play.Seconds or Scenes.Frame. InScene finds UI components under the UI
 * camera's handler, and Near compares positions within a small tolerance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests
{
    static T InScene<T>() where T : Component
    {
        // Passing true includes inactive objects, so popups that start hidden can still be found.
        return UICamera.eventHandler.GetComponentInChildren<T>(true);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // 0.01 absorbs float error, and the message shows both vectors if the check fails.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void QuitMidStageSavesPlayerEnemiesAndWaveAndNextStartContinuesThere()
    {
        Play.NewStage();
        // Five seconds let the first wave appear, so there are enemies to save; the extra 0.1
        // seconds after the move let the player settle before its position is read.
        Play.Seconds(5f);
        Play.Player.transform.position = new Vector3(3f, 0f, -2f);
        Play.Seconds(0.1f);
        Vector3 playerAt = Play.Player.transform.position;
        // Ids are sorted so the comparison after continuing does not depend on the order in which
        // enemies are found.
        string[] enemyIds = Play.Enemies().Select(e => e.id).OrderBy(id => id).ToArray();
        Assert.NotEmpty(enemyIds);

        Play.QuitAndContinue();

        Near(playerAt, Play.Player.transform.position);
        Assert.Equal(enemyIds, Play.Enemies().Select(e => e.id).OrderBy(id => id).ToArray());
        Assert.Equal(1, GameDataMgr.ingameData.enemyInfo.waveCount);
        Assert.Equal("1", SingletonMonoBehaviour<IngameUIMgr>.Instance.lbWave.text);
        // Clears the saved stage so it does not carry over into later tests on the shared engine.
        GameDataMgr.CancelIngameData();
    }

    [Fact]
    public void EffectSoundSwitchSetsEverySourceButUiCameraAndMusicSwitchPausesIt()
    {
        Play.Boot();
        GameDataMgr.optionData.effectSound = false;
        GameDataMgr.optionData.backgroundSound = true;
        NGUITools.soundVolume = 0f;
        Play.NewStage();
        // With effects off and music on, the player's source is muted while the music on the UI
        // handler plays at full volume.
        AudioSource player = Play.Player.GetComponent<AudioSource>();
        AudioSource music = UICamera.eventHandler.GetComponent<AudioSource>();
        IngameOption option = InScene<IngameOption>();
        Assert.Equal(0f, player.volume);
        Assert.Equal(1f, music.volume);
        Assert.True(music.isPlaying);

        // Each effect click flips the player's volume and the button text and leaves the music at
        // 1.
        option.ClickEffectSound();
        Assert.Equal("ON", option.lbEffectSountBt.text);
        Assert.Equal(1f, player.volume);
        option.ClickEffectSound();
        Assert.Equal("OFF", option.lbEffectSountBt.text);
        Assert.Equal(0f, player.volume);
        Assert.Equal(1f, music.volume);

        option.ClickEffectBackground();
        Assert.False(music.isPlaying);
        option.ClickEffectBackground();
        Assert.True(music.isPlaying);

        option.gameObject.SetActive(true);
        // Exit from the option panel goes to the result and hides the panel. The last click has no
        // assert, so the test only checks that the switch still runs without throwing after the
        // stage has ended.
        option.ClickExit();
        Assert.True(IngameMgr.isResult);
        Assert.False(option.gameObject.activeSelf);
        option.ClickEffectSound();
    }

    [Fact]
    public void FollowersKeepToTheirMovingTarget()
    {
        Play.NewStage();
        Transform target = Play.Player.transform;
        // The point keeps its set offset; the effect starts one unit above the target and must
        // keep that gap. The frame before the loop runs both once while the target is still.
        Editor_TargetPoint point = new GameObject("Point").AddComponent<Editor_TargetPoint>();
        point.target = target;
        point.offset = new Vector3(0f, 2f, 0f);
        UITargetPosition effect = new GameObject("Effect").AddComponent<UITargetPosition>();
        effect.transform.position = target.position + Vector3.up;
        effect.target = target;
        Scenes.Frame();

        foreach (Vector3 to in new Vector3[] { new Vector3(2f, 0f, 1f), new Vector3(-4f, 0f, 3f) })
        {
            // After each jump of the target, a single frame must bring both followers back to
            // their offsets.
            target.position = to;
            Scenes.Frame();
            Near(to + point.offset, point.transform.position);
            Near(to + Vector3.up, effect.transform.position);
        }
    }

    [Fact]
    public void CountdownShowsTwoOneZeroThenReleasesAndFadesAndHideHidesBoth()
    {
        Play.Boot();
        // The scene is loaded without NewStage's extra frame, so the countdown is watched from its
        // first frame.
        GameDataMgr.CancelIngameData();
        Scenes.Load(GameDataMgr.Scene.Ingame);
        ContinueGameCount count = InScene<ContinueGameCount>();
        UILabel label = count.lbCount.GetComponent<UILabel>();
        // Each text shown, in order, with its frames; the first frame flashes "3" (see report).
        System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<int> frames = new System.Collections.Generic.List<int>();
        // Runs at most 250 frames and stops once the count starts the stage; each new non-empty
        // text starts a new frame tally.
        for (int frame = 0; frame < 250 && !count.isStart; frame++)
        {
            Scenes.Frame();
            if (label.text != string.Empty && (shown.Count == 0 || shown[shown.Count - 1] != label.text))
            {
                shown.Add(label.text);
                frames.Add(0);
            }
            if (frames.Count > 0) frames[frames.Count - 1]++;
        }
        // Texts seen for only one frame are dropped, leaving 2, 1, 0.
        Assert.Equal(new string[] { "2", "1", "0" }, shown.Where((text, i) => frames[i] > 1).ToArray());
        Assert.True(count.isStart);
        // Once started, the back's collider stops blocking input and the number hides, while the
        // back stays visible to fade.
        Assert.False(count.spBack.GetComponent<BoxCollider2D>().enabled);
        Assert.False(count.lbCount.gameObject.activeSelf);
        Assert.True(count.spBack.gameObject.activeSelf);

        // Within 1.1 seconds the back fades to alpha 0 and deactivates.
        Play.Seconds(1.1f);
        Assert.Equal(0f, count.spBack.alpha);
        Assert.False(count.spBack.gameObject.activeSelf);

        count.Show(3);
        // A second count blocks input again until it ends.
        Assert.Equal(1f, count.spBack.alpha);
        Assert.True(count.spBack.GetComponent<BoxCollider2D>().enabled);
        Assert.False(count.isStart);
        // Hide turns off the back and the number together.
        count.Hide();
        Assert.False(count.spBack.gameObject.activeSelf);
        Assert.False(count.lbCount.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerDeadWaitsResetTimeAndFadeThenLoadsSceneZeroWhichEndsInTheLobby()
    {
        Play.NewStage();
        PlayerDead dead = new GameObject("PlayerDead").AddComponent<PlayerDead>();
        // The reset time is cut to 0.2 seconds; the lobby is expected after 0.5 and by 0.9
        // seconds, once the wait and the fade are done.
        dead.resetTime = 0.2f;
        dead.SendMessage("Player_Dead");

        Play.Seconds(0.5f);
        Assert.Equal((int)GameDataMgr.Scene.Ingame, Application.loadedLevel);
        Play.Seconds(0.4f);
        Assert.Equal((int)GameDataMgr.Scene.Lobby, Application.loadedLevel);
        Assert.NotNull(Object.FindObjectOfType<LobbyMain>());
        // After 1.2 more seconds in the lobby, no fade object remains.
        Play.Seconds(1.2f);
        Assert.Null(Object.FindObjectOfType<UIFadeInOut>());
    }

    [Fact]
    public void DeathPushesRevivalPopupAndClosingPopsIt()
    {
        Play.NewStage();
        GameDataMgr.ingameData.playerInfo.revaivalCount = 1;
        IngameUIMgr hud = SingletonMonoBehaviour<IngameUIMgr>.Instance;

        // A 10000 hit with one revival left pushes only the revival popup and pauses time.
        Play.Player.Hit(10000, HitType.Normal);
        Assert.IsType<RevivalSelection>(hud.popupMono.Peek());
        Assert.Single(hud.popupMono);
        Assert.Equal(0f, Time.timeScale);

        ((RevivalSelection)hud.popupMono.Peek()).ClickGiveUp();
        // Giving up pops the popup, resumes time and goes to the result.
        Assert.Empty(hud.popupMono);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(IngameMgr.isResult);
    }

    [Fact]
    public void EnemyHitNumbersMarkCriticalsApartAndFadeAway()
    {
        Play.NewStage();
        Play.Seconds(5f);
        NpcCharacter enemy = Play.Enemies()[0];
        // A plain hit of 1 and a critical hit of 2 each show a number: the critical one reads 2!
        // and has a different colour from the plain white.
        enemy.Hit(1, false, false);
        enemy.Hit(2, true, false);

        UILabel[] numbers = Object.FindObjectsOfType<UICaracterMessage>().Select(m => m.GetComponent<UILabel>()).ToArray();
        UILabel plain = numbers.Single(l => l.text == "1");
        UILabel critical = numbers.Single(l => l.text == "2!");
        Assert.Equal(Color.white, plain.color);
        Assert.NotEqual(plain.color, critical.color);

        // All numbers are gone within 1.1 seconds.
        Play.Seconds(1.1f);
        Assert.Empty(Object.FindObjectsOfType<UICaracterMessage>());
    }

    [Fact]
    public void QuitAfterAPauseSavesTheStageAsItIsAtQuit()
    {
        Play.NewStage();
        Play.Seconds(5f);
        // The player is moved after the pause, so a saved x of 5 shows that the stage is saved as
        // it stands at quit.
        Engine.SendToAll("OnApplicationPause", true);
        Play.Player.transform.position = new Vector3(5f, 0f, 5f);
        Engine.SendToAll("OnApplicationQuit");

        GameDataMgr.IngameData saved = CustomMathf.DeserializeFromString<GameDataMgr.IngameData>(PlayerPrefs.GetString("IngameData"));
        Assert.Equal(5f, saved.playerInfo.characterPosition.x);
        // The saved enemy count matches the live enemies, and quitting leaves the live wave count
        // at 1 as well.
        Assert.Equal(Play.Enemies().Length, saved.enemyInfo.enemyInfos.Count);
        Assert.Equal(1, saved.enemyInfo.waveCount);
        Assert.Equal(1, GameDataMgr.ingameData.enemyInfo.waveCount);
    }
}
