/*
 * Checks the game's data layer through the stub engine: table loading and CSV cells, enemy level
 * scaling, language switching, PlayerPrefs saves on pause and quit, item grants and achievements,
 * ranking, cloud save slots and the lobby coupon. Tests start from Play.Boot or Play.NewStage, and
 * FreshPlayer swaps in a new PlayerData through the same load path a cloud load takes. Static
 * state shared across tests, such as Social's reported lists, SavedGameClient.slots, ranking data
 * and TableMgr.CurrentLocalize, is cleared or restored by each test that depends on it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Key of the slot in SavedGameClient.slots that the cloud save and load calls write and read,
    /// as the tests below both plant bytes in it and decode what was pushed there.
    /// </summary>
    const string cloudSlot = "CloudeData.sav";

    // A new player's data, as on a first run (the same path a cloud load takes).
    static GameDataMgr.PlayerData FreshPlayer()
    {
        // Serializing a default PlayerData and loading that string replaces GameDataMgr.playerData
        // with a new object, so the caller holds the live instance and not one changed by an
        // earlier test.
        Play.Boot();
        GameDataMgr.LoadPlayerData(CustomMathf.SerializeToString(new GameDataMgr.PlayerData()));
        return GameDataMgr.playerData;
    }

    /// <summary>
    /// Counted under a lock on the list. The tests compare the count before and after a call
    /// instead of expecting an empty log.
    /// </summary>
    static int ErrorCount()
    {
        lock (Debug.errors)
        {
            return Debug.errors.Count;
        }
    }

    /// <summary>
    /// These ids are reused elsewhere: y1h is the weapon a fresh player owns and equips in ranking
    /// records, and zombie is the enemy whose level values the next tests pin.
    /// </summary>
    [Fact]
    public void TablesLoadAndGiveTheNamedRows()
    {
        Play.Boot();
        Assert.True(TableMgr.isLoad);
        Assert.Equal("Pistol", TableMgr.GetWeaponInfo("y1h").modelName);
        Assert.Equal(7, TableMgr.GetWeaponInfo("y1h").PublicAbility.Length);
        Assert.Empty(TableMgr.GetWeaponInfo("y1h").InnateAbility);
        Assert.Equal("NpcShortrange_Zombie", TableMgr.GetEnemyInfo("zombie").modalName);
        Assert.Equal(5, TableMgr.GetStageInfo("Jpt").waveInfos.Count);
    }

    [Fact]
    public void CsvSplitKeepsQuotedCommasUnquotesNestedCellsAndFillsEmptyOnes()
    {
        // The quoted second cell keeps its comma, the empty third cell takes the fallback x, and
        // doubled quotes in the fourth collapse to single ones, giving say "hi".
        Assert.Equal(new[] { "a", "b,c", "x", "say \"hi\"" },
            CustomMathf.SplitCsvLine<string>("a,\"b,c\",,\"say \"\"hi\"\"\"", true, "x"));
        Assert.Equal(new[] { 1f, 0f, 2.5f }, CustomMathf.SplitCsvLine<float>("1,,2.5", false, "0"));
        // An empty line gives no cells at all, not one cell filled with the fallback.
        Assert.Empty(CustomMathf.SplitCsvLine<string>(string.Empty, true, "x"));

        // The stage cell nests waves in entries in fields, each level quoted once more.
        StageInfo stage = TableMgr.GetStageInfo("Jpt");
        StageInfo.EnemyInfo first = stage.waveInfos[0].enemyInfos[0];
        // Wave 0 puts 3 zombies on the field out of 4 in all and advances after 4 kills.
        // EnemyTests sees exactly these counts as 3 enemies on screen and a kill label of 4.
        Assert.Equal(new object[] { "zombie", 1, 4, 3, "Normal" },
            new object[] { first.enemyId, first.level, first.totalCount, first.maxCount, first.tag });
        Assert.Equal(4, stage.waveInfos[0].nextKillCount);
        Assert.Equal(3, stage.waveInfos[1].enemyInfos.Count);
        Assert.Equal(7, stage.waveInfos[1].nextKillCount);
    }

    [Fact]
    public void EnemyValueIsDefaultPlusPerLevelTimesLevel()
    {
        Play.Boot();
        NpcAbility zombie = TableMgr.GetEnemyInfo("zombie");
        zombie.SetLevel(3);
        Assert.Equal(16f, zombie.GetAbilityLevel(NpcAbility.LevelValue.Damage));
        Assert.Equal(90f, zombie.GetAbilityLevel(NpcAbility.LevelValue.Health));
        Assert.Equal(165f, zombie.GetAbilityLevel(NpcAbility.LevelValue.MoveSpeed));
        Assert.Equal(16f, zombie.GetAbilityLevel(NpcAbility.LevelValue.Score));
        Assert.Equal(10f, zombie.GetAbilityOther(NpcAbility.OtherValue.Experience));
        // Level 0 gives the default alone, 60 health. With 90 at level 3, each level adds (90 -
        // 60) / 3 = 10.
        zombie.SetLevel(0);
        Assert.Equal(60f, zombie.GetAbilityLevel(NpcAbility.LevelValue.Health));
    }

    [Fact]
    public void UnknownIdLogsAnErrorAndGivesNull()
    {
        Play.Boot();
        int errors = ErrorCount();
        Assert.Null(TableMgr.GetWeaponInfo("nope"));
        Assert.Null(TableMgr.GetEnemyInfo("nope"));
        Assert.Null(TableMgr.GetStageInfo("nope"));
        Assert.Equal(string.Empty, TableMgr.LocalizeString("nope"));
        // Each of the four misses logs exactly one error. The localized miss returns an empty
        // string rather than null.
        Assert.Equal(errors + 4, ErrorCount());
    }

    [Fact]
    public void SwitchingLocalizeReloadsTheStringsOfThatLanguage()
    {
        Play.Boot();
        string english = TableMgr.LocalizeString("ljWq");
        // The key list is the first column of the EN table, taken from the raw resource text with
        // blank lines dropped.
        string[] keys = ResourceMgr.GetTable("Localize/LocalizeTable_EN").text.Split('\n').Where(line => line != "").Select(line => line.Split(',')[0]).ToArray();
        int errors = ErrorCount();
        try
        {
            // Index 0 is the Korean table and index 1 the English one. The finally block sets 1
            // back so later tests read English strings even when an assert here fails.
            TableMgr.CurrentLocalize = 0;
            Assert.StartsWith("클라우드", TableMgr.LocalizeString("ljWq"));
            // Every language's table holds every key of the EN table.
            for (int i = 0; i < TableMgr.localizeCode.Length; i++)
            {
                TableMgr.CurrentLocalize = i;
                Assert.All(keys, key => Assert.NotEmpty(TableMgr.LocalizeString(key)));
            }
        }
        finally
        {
            TableMgr.CurrentLocalize = 1;
        }
        Assert.Equal(english, TableMgr.LocalizeString("ljWq"));
        Assert.StartsWith("Cloud data loaded.\n", english);
        // A missing key logs an error (as the test above shows), so no error across all languages
        // also means no table lacks a key.
        Assert.Equal(errors, ErrorCount());
    }

    [Fact]
    public void PauseAndQuitSaveWhatTheNextRunReadsBack()
    {
        Play.NewStage();
        GameDataMgr.playerData.gold = 1234;
        GameDataMgr.optionData.effectSound = false;
        // Pausing writes the prefs at that moment. effectSound is flipped back right after, so
        // reading false below proves the value came from the pause.
        Engine.SendToAll("OnApplicationPause", true);
        GameDataMgr.optionData.effectSound = true;

        // Saved to the file: reading it back gives the same prefs.
        PlayerPrefs.filePath = PlayerPrefs.filePath;
        // The scene to return to is saved as the Ingame scene's int value.
        Assert.Equal((int)GameDataMgr.Scene.Ingame, PlayerPrefs.GetInt("QuitLoadLevel"));
        Assert.Equal(1234, CustomMathf.DeserializeFromString<GameDataMgr.PlayerData>(PlayerPrefs.GetString("PlayerData")).gold);
        Assert.False(CustomMathf.DeserializeFromString<GameDataMgr.OptionInfo>(PlayerPrefs.GetString("OptionData")).effectSound);
        GameDataMgr.IngameData stage = CustomMathf.DeserializeFromString<GameDataMgr.IngameData>(PlayerPrefs.GetString("IngameData"));
        // The ingame snapshot carries the live player's health, which a continue restores.
        Assert.Equal(Play.Player.Health, stage.playerInfo.health);

        GameDataMgr.playerData.gold = 4321;
        Engine.SendToAll("OnApplicationQuit");
        // Quit saves player data again, so 4321 replaces the 1234 written at pause.
        Assert.Equal(4321, CustomMathf.DeserializeFromString<GameDataMgr.PlayerData>(PlayerPrefs.GetString("PlayerData")).gold);

        // Cancelling removes the ingame snapshot key and clears the continue flag. EnemyTests also
        // calls this after a continued stage.
        GameDataMgr.CancelIngameData();
        Assert.False(PlayerPrefs.HasKey("IngameData"));
        Assert.False(GameDataMgr.isContinueState);
    }

    [Fact]
    public void AddItemGrantsByModelAndTheTwentiethSkinReportsItsAchievement()
    {
        GameDataMgr.PlayerData player = FreshPlayer();
        Social.reportedProgress.Clear();
        GameDataMgr.AddItem(ShopModel.Weapon, "f2m");
        GameDataMgr.AddItem(ShopModel.Pet, "pet1");
        Assert.Contains("f2m", player.possessWeapon);
        Assert.Contains("pet1", player.possessPet);

        // A fresh player already owns one skin, so skins 2 to 19 make 19 and report nothing.
        // skin20 makes 20 and reports the achievement once.
        for (int i = 2; i <= 19; i++)
        {
            GameDataMgr.AddItem(ShopModel.Character, "skin" + i);
        }
        Assert.Empty(Social.reportedProgress);
        GameDataMgr.AddItem(ShopModel.Character, "skin20");
        Assert.Equal(20, player.possessCharacterSkin.Count);
        Assert.Equal(new[] { "YOUR_KING_OF_SKIN_ACHIEVEMENT_ID" }, Social.reportedProgress);

        player.indemnificationCount = 5;
        Assert.Equal(100.0, GameDataMgr.GetIndemnificationTiem);
        player.indemnificationCount = 25;
        Assert.Equal(360.0, GameDataMgr.GetIndemnificationTiem);
    }

    /// <summary>
    /// Only the score is set per run. The wave count and equipped weapon stay as the stage and test
    /// left them, and each ranking record copies them.
    /// </summary>
    static void Run(int score)
    {
        GameDataMgr.ingameData.playerInfo.score = score;
        GameDataMgr.SetRanking();
    }

    [Fact]
    public void RankingRecordsTheRunAndReportsOnlyANewBest()
    {
        Play.NewStage();
        GameDataMgr.rankingDatas.Clear();
        Social.reportedScores.Clear();
        GameDataMgr.ingameData.enemyInfo.waveCount = 4;
        Run(300);
        Run(200);
        Assert.Equal(new[] { 300, 200 }, GameDataMgr.rankingDatas.ConvertAll(r => r.score));
        Assert.Equal(4, GameDataMgr.rankingDatas[1].waveCount);
        Assert.Equal("y1h", GameDataMgr.rankingDatas[1].equipWeaponID);
        // 200 is not a new best, so only the first run's 300 reaches the leaderboard.
        Assert.Equal(new[] { new KeyValuePair<string, long>("YOUR_SCORE_LEADERBOARD_ID", 300) }, Social.reportedScores);
    }

    [Fact]
    public void RankingKeepsTheTenBestScores()
    {
        Play.NewStage();
        GameDataMgr.rankingDatas.Clear();
        foreach (int score in new[] { 50, 1000, 300, 700, 100, 900, 200, 600, 400, 800 })
        {
            Run(score);
        }
        Run(10);
        Assert.Equal(10, GameDataMgr.rankingDatas.Count);
        Assert.DoesNotContain(GameDataMgr.rankingDatas, r => r.score == 10);
        // Ten scores fill the table. 10 is below every one of them and is dropped. 500 lands
        // between 600 and 400, pushing the lowest, 50, out.
        Run(500);
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 500, 400, 300, 200, 100 },
            GameDataMgr.rankingDatas.ConvertAll(r => r.score));
    }

    [Fact]
    public void CloudSaveThenLoadRoundTripsThePlayerData()
    {
        GameDataMgr.PlayerData player = FreshPlayer();
        SavedGameClient.slots.Clear();
        player.gold = 4242;
        player.possessWeapon.Add("f2m");
        // Nullable, so a callback that never ran stays null and fails the assert. The asserts also
        // need the callback to run before the save or load call returns.
        bool? saved = null, loaded = null;
        GameDataMgr.CloudeSaveGame(ok => saved = ok);
        Assert.True(saved);

        // Gold is changed after the save, so only a real load can bring 4242 back.
        player.gold = 1;
        GameDataMgr.CloudeLoadGame(ok => loaded = ok);
        Assert.True(loaded);
        // Loading replaces the player object instead of filling the old one. The uuid and the
        // weapon list, starting with y1h, come through unchanged.
        Assert.NotSame(player, GameDataMgr.playerData);
        Assert.Equal(4242, GameDataMgr.playerData.gold);
        Assert.Equal(new[] { "y1h", "f2m" }, GameDataMgr.playerData.possessWeapon);
        Assert.Equal(player.uuid, GameDataMgr.playerData.uuid);
    }

    [Fact]
    public void CloudReadOfBadBytesFailsAndKeepsThePlayerData()
    {
        GameDataMgr.PlayerData player = FreshPlayer();
        SavedGameClient.slots[cloudSlot] = Encoding.UTF8.GetBytes("not a save");
        bool? loaded = null;
        GameDataMgr.CloudeLoadGame(ok => loaded = ok);
        Assert.False(loaded);
        // A failed read leaves the very same object in place, not a default one.
        Assert.Same(player, GameDataMgr.playerData);
    }

    [Fact]
    public void FirstCloudLoadRunsOnceAndAFailedOnePushesTheLocalData()
    {
        Play.Boot();
        Scenes.Load(GameDataMgr.Scene.Lobby);
        Scenes.Frame();
        GameDataMgr.PlayerData player = FreshPlayer();
        player.gold = 777;
        // An empty slot makes the first cloud read fail.
        SavedGameClient.slots[cloudSlot] = new byte[0];
        // Deleting this key lets the one-time first load run again.
        PlayerPrefs.DeleteKey("CZWFirstLoadData");
        List<bool> results = new List<bool>();

        Assert.True(GameDataMgr.FirstLoadCloudeLoadData(results.Add));
        Assert.False(GameDataMgr.FirstLoadCloudeLoadData(results.Add));
        // The second call returns false and invokes no callback, so only the first, failed result
        // is recorded.
        Assert.Equal(new[] { false }, results);
        // After the failed read, the local data with gold 777 has been written to the slot.
        Assert.Equal(777, CustomMathf.DeserializeFromByte<GameDataMgr.PlayerData>(SavedGameClient.slots[cloudSlot]).gold);

        // With a readable slot the first load takes it and says so.
        PlayerPrefs.DeleteKey("CZWFirstLoadData");
        player.gold = 1;
        Assert.True(GameDataMgr.FirstLoadCloudeLoadData(results.Add));
        Assert.Equal(new[] { false, true }, results);
        Assert.Equal(777, GameDataMgr.playerData.gold);
        // On success the lobby popup shows the cloud-loaded message, the same ljWq string the
        // localization test checks.
        Assert.Equal(TableMgr.LocalizeString("ljWq"), Object.FindObjectOfType<LobbyPopup>().lbMessage.text);
    }

    [Fact]
    public void CouponGivesTwentyCrystalsOnceThenIsRefused()
    {
        Play.Boot();
        Scenes.Load(GameDataMgr.Scene.Lobby);
        Scenes.Frame();
        GameDataMgr.PlayerData player = FreshPlayer();
        LobbyMain lobby = Object.FindObjectOfType<LobbyMain>();
        UILabel message = Object.FindObjectOfType<LobbyPopup>().lbMessage;

        // The same code is submitted twice. A fresh player ends at 140 crystals after the first
        // submit, and the second, refused one must leave 140 unchanged.
        for (int submit = 0; submit < 2; submit++)
        {
            lobby.ClickCoupon();
            lobby.couponPopup.inputCoupon.value = "tooniland";
            lobby.couponPopup.ClickCouponChange();
            lobby.couponPopup.ClickCouponSubmit();
            Assert.Equal(140, player.crystal);
            Assert.Contains(submit == 0 ? "20" : "존재 하지 않는", message.text);
        }
        // After the refusal the coupon popup is still open.
        Assert.True(lobby.couponPopup.gameObject.activeSelf);
    }
}
