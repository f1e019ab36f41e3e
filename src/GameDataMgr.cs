/*
 * Holds the game's persistent state in static properties: player progress, options, a ranking list
 * and a snapshot of the current run. It moves that state between PlayerPrefs strings and a Google
 * Play Games saved-game slot. LoadData fills each store from PlayerPrefs or from fresh defaults,
 * and SaveData writes them back when the app pauses or quits. Before the run snapshot is written,
 * SaveData calls the in-game managers registered on ingameSaveCallback so they can fill
 * ingameData. Cloud save and cloud load share one path: the public entry parks the caller's
 * callback in a static field, OpenSavedGame opens the slot, and SaveGame or LoadGameData completes
 * the request and clears that field.
 */
using UnityEngine;

public class GameDataMgr : SingletonMonoBehaviour<GameDataMgr>
{
    /// <summary>
    /// PlayerPrefs keys. SaveData writes under these keys, and LoadData and CancelIngameData read
    /// or delete under the same names, so renaming one orphans the data already stored under it.
    /// </summary>
    private const string strQuitLoadLevel = "QuitLoadLevel";
    private const string strPlayerData = "PlayerData";
    private const string strOptionData = "OptionData";
    private const string strIngameData = "IngameData";
    private const string strRankingData = "RankingData";

    /// <summary>
    /// Used by GetIndemnificationTiem: each indemnificationCount adds 20, and the total is capped
    /// at 360.
    /// </summary>
    public const double IndemnificationIntervalTime = 20f;
    public const double IndemnificationMaxTime = 360f;

    /// <summary>
    /// Set when the app pauses and cleared on the next resume; nothing else reads it here.
    /// </summary>
    private bool bPaused = false;

#region Properties
    public static IngameData ingameData { get; private set; }
    public static System.Collections.Generic.List<RankingInfo> rankingDatas { get; private set; }
    public static Scene currentLoadLevel { get; set; }
    /// <summary>
    /// True after LoadData finds a stored run. Awake and CancelIngameData reset it to false.
    /// </summary>
    public static bool isContinueState { get; set; }
    public static PlayerData playerData { get; private set; }
    public static OptionInfo optionData { get; private set; }

    /// <summary>
    /// Kept in PlayerPrefs as 1 or 0. A key that was never written reads as 1, so the default is
    /// true.
    /// </summary>
    public static bool isGoogleLogin
    {
        get { return PlayerPrefs.GetInt("GoogleLogin", 1) == 1; }
        set { PlayerPrefs.SetInt("GoogleLogin", value ? 1 : 0); }
    }


    /// <summary>
    /// Worked example: an indemnificationCount of 5 gives 5 × 20 = 100. A count of 25 gives 500,
    /// which is clamped to 360.
    /// </summary>
    public static double GetIndemnificationTiem
    {
        get
        {
            double times = playerData.indemnificationCount * IndemnificationIntervalTime;
            if (times > IndemnificationMaxTime)
            {
                times = IndemnificationMaxTime;
            }

            return times;
        }
    }
#endregion

    /// <summary>
    /// Appends the id to the owned list that matches the shop model. Any other ShopModel value
    /// changes nothing.
    /// </summary>
    public static void AddItem(ShopModel model, string id)
    {
        if (model == ShopModel.Weapon)
        {
            playerData.possessWeapon.Add(id);
        }
        else if (model == ShopModel.Character)
        {
            playerData.possessCharacterSkin.Add(id);
            // The test is for equality, so the achievement is reported only by the add that makes
            // the list exactly 20 long. A new profile already owns one skin.
            if (playerData.possessCharacterSkin.Count == 20)
            {
                //Unlocking_KingOfSkin
                string achievement = "YOUR_KING_OF_SKIN_ACHIEVEMENT_ID";
                UnlockingAchievement(achievement);
            }
        }
        else if (model == ShopModel.Pet)
        {
            playerData.possessPet.Add(id);
        }
    }

    /// <summary>
    /// Keeps this object alive across scene loads and sets up Play Games before any cloud save or
    /// load can run.
    /// </summary>
    void Awake()
    {
        isContinueState = false;
        DontDestroyOnLoad(gameObject);
        Social_Initialization();
    }

    void Social_Initialization()
    {
        // Saved games must be enabled here, because OpenSavedGame, SaveGame and LoadGameData go
        // through the platform's SavedGame client.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ()                 
            .EnableSavedGames().Build();
        
        // The configuration has to be set before Activate makes this the active social platform.
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// A pause saves with isPause true, and that flag is passed on to every ingameSaveCallback
    /// handler. Resuming only clears the flag and reloads nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            bPaused = true;
            SaveData(true);
        }
        else if(bPaused)
        {
            bPaused = false;
        }
    }

    void OnApplicationQuit()
    {
        // Saves with isPause false before the analytics session is stopped.
        SaveData(false);
        
        GoogleAnalyticsV3.getInstance().StopSession();
    }

    /// <summary>
    /// Signature of the handlers that copy live game state into ingameData just before SaveData
    /// serializes it.
    /// </summary>
    public delegate void IngameSaveCallback(bool isPause);

    /// <summary>
    /// Multicast delegate. IngameMgr.Start adds the player, enemy and ability managers' SaveData to
    /// it, and CancelIngameData sets it back to null.
    /// </summary>
    public static IngameSaveCallback ingameSaveCallback;
    /// <summary>
    /// Runs a cloud load only the first time it is ever called, while the PlayerPrefs flag is still
    /// 0, and returns true when it starts that request. Every later call returns false at once. The
    /// optional result receives the load outcome after the loading UI is hidden.
    /// </summary>
    public static bool FirstLoadCloudeLoadData(System.Action<bool> result = null)
    {
        string firstLoadData = "CZWFirstLoadData";
        if (PlayerPrefs.GetInt(firstLoadData, 0) == 0)
        {
            UILoading.Show();
            CloudeLoadGame( delegate(bool isSuccess)
            {
                UILoading.Hide();
                if(result != null)
                {
                    result(isSuccess);
                }

                if(isSuccess)
                {
                    // After a successful load, playerData has already been replaced. Accepting the
                    // popup hides the banner and loads scene index 0 so the game starts over with
                    // the loaded profile.
                    LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("ljWq"), delegate()
                    {
                        CubeZWarNative.Instance.HideBanner();
                        Application.LoadLevel(0);
                    });
                }
                else
                {
                    // When the cloud load fails, the local playerData is uploaded instead, with no
                    // result callback.
                    CloudeSaveGame(null);
                }
            });

            // The flag is stored right after the request is started, before its callback has run.
            // A first attempt that fails or is interrupted is therefore never repeated.
            PlayerPrefs.SetInt(firstLoadData, 1);
            PlayerPrefs.Save();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Only an empty string is skipped, which leaves playerData as it is. Any other value replaces
    /// the whole profile with the deserialized one.
    /// </summary>
    public static void LoadPlayerData(string strData)
    {
        if (strData != string.Empty)
        {
            playerData = CustomMathf.DeserializeFromString<PlayerData>(strData);
        }
    }

    /// <summary>
    /// The body runs only while _instance is still null. Each store is then filled only if it is
    /// still null, either from its PlayerPrefs string or, when the key is missing, from a fresh
    /// default object.
    /// </summary>
    public static void LoadData()
    {
        if(GameDataMgr._instance == null)
        {
            DontDestroyOnLoad(Instance);
            if (playerData == null)
            {
                string strData = PlayerPrefs.GetString(strPlayerData, string.Empty);
                if (strData != string.Empty)
                {
                    playerData = CustomMathf.DeserializeFromString<PlayerData>(strData);
                }
                else
                {
                    playerData = new PlayerData();
                }
            }

            if (optionData == null)
            {
                string strData = PlayerPrefs.GetString(strOptionData, string.Empty);
                if (strData != string.Empty)
                {
                    optionData = CustomMathf.DeserializeFromString<OptionInfo>(strData);
                }
                else
                {
                    optionData = new OptionInfo();
                }
            }

            if (rankingDatas == null)
            {
                string strData = PlayerPrefs.GetString(strRankingData, string.Empty);
                if (strData != string.Empty)
                {
                    rankingDatas = CustomMathf.DeserializeFromString<System.Collections.Generic.List<RankingInfo>>(strData);
                }
                else
                {
                    rankingDatas = new System.Collections.Generic.List<RankingInfo>();
                }
            }

            if (ingameData == null)
            {
                string strData = PlayerPrefs.GetString(strIngameData, string.Empty);
                if (strData != string.Empty)
                {
                    ingameData = CustomMathf.DeserializeFromString<IngameData>(strData);
                    // A stored run exists, so the continue state is set and the player can resume
                    // that run instead of starting a new one.
                    isContinueState = true;
                }
                else
                {
                    ingameData = new IngameData();
                }
            }
        }
    }

    /// <summary>
    /// Throws away the current run. It clears the chosen items and skills, replaces ingameData with
    /// a blank one and drops every save handler. It also deletes the stored key, so the next
    /// LoadData will not report a continue state.
    /// </summary>
    public static void CancelIngameData()
    {
        isContinueState = false;
        ingameSaveCallback = null;
        playerData.selectItem.Clear();
        playerData.selectSkills.Clear();
        ingameData = new IngameData();
        PlayerPrefs.DeleteKey(strIngameData);
    }

    private void SaveData(bool isPause)
    {
        // Nothing is written while the current scene is Logo.
        if (currentLoadLevel == Scene.Logo) return;

        PlayerPrefs.SetInt(strQuitLoadLevel, (int)currentLoadLevel);
        PlayerPrefs.SetString(strPlayerData, CustomMathf.SerializeToString(playerData));
        PlayerPrefs.SetString(strOptionData, CustomMathf.SerializeToString(optionData));
        PlayerPrefs.SetString(strRankingData, CustomMathf.SerializeToString(rankingDatas));
        // The run snapshot is written only in the Ingame scene, when handlers are registered, the
        // player is alive and no result is showing. Otherwise the run stored earlier, if any,
        // stays under its key unchanged.
        if (currentLoadLevel == Scene.Ingame && 
            ingameSaveCallback != null &&
            !SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.isDead && 
            !IngameMgr.isResult)
        {
            // The handlers run before serialization so that ingameData holds the live positions
            // and stats.
            ingameSaveCallback(isPause);
            PlayerPrefs.SetString(strIngameData, CustomMathf.SerializeToString(ingameData));
        }

        // Writes all pending PlayerPrefs changes to storage in one flush.
        PlayerPrefs.Save();

        Debug.Log("SaveData!!");
    }

    /// <summary>
    /// Builds a ranking entry from the equipped gear and the current run, then inserts it and sorts
    /// the list by score, highest first. The score is reported to the leaderboard only when the new
    /// entry ends up first. Finally the list is trimmed back to ten.
    /// </summary>
    public static void SetRanking()
    {
        RankingInfo info = new RankingInfo();
        info.equipCharacterSkin = playerData.equipCharacterSkin;
        info.equipWeaponID = playerData.equipWeaponID;
        info.equipPet = playerData.equipPet;
        info.waveCount = ingameData.enemyInfo.waveCount;
        info.enemyCount = ingameData.enemyInfo.enemyCount;
        info.score = ingameData.playerInfo.score;
        info.selectSkill.AddRange(playerData.selectSkills);
        info.selectItem.AddRange(playerData.selectItem);

        rankingDatas.Add(info);
        rankingDatas.Sort(RankingSort);

        // This compares references, so it is true only when the new object itself sorted to index
        // 0.
        if (rankingDatas[0] == info)//기록 갱신 했을 경우
        {
            //ScoreUp
            string achievement = "YOUR_SCORE_LEADERBOARD_ID";
            Social.ReportScore(info.score, achievement, success => { });
        }

        // Removes one entry per call. Example: a full list of 10 plus a low score gives 11
        // entries, and that score, now last, is removed.
        if (rankingDatas.Count > 10)
        {
            rankingDatas.RemoveAt(rankingDatas.Count - 1);
        }
    }

    /// <summary>
    /// The operands are swapped to sort highest first. For a.score 50 and b.score 80,
    /// 80.CompareTo(50) is 1, so a is placed after b.
    /// </summary>
    private static int RankingSort(RankingInfo a, RankingInfo b)
    {
        return b.score.CompareTo(a.score);
    }

    public static void UnlockingAchievement(string id)
    {
      // A progress of 100 unlocks the achievement fully. The success result is ignored.
      Social.ReportProgress(id, 100.0f, success => { });
    }

#region CloudeSaveLoad
    public delegate void CloudeResult(bool isSuccess);

    /// <summary>
    /// Only one pending callback of each kind is kept. Starting a second save or load before the
    /// first finishes replaces the earlier callback.
    /// </summary>
    private static CloudeResult cloudeSaveResult;
    private static CloudeResult cloudeLoadResult;
    /// <summary>
    /// Save and load both use the same slot name, so a save overwrites the slot that a later load
    /// will read.
    /// </summary>
    public static void CloudeSaveGame (CloudeResult cloudeResult)
    {
        cloudeSaveResult = cloudeResult;
        OpenSavedGame("CloudeData.sav", true);
    }

    public static void CloudeLoadGame(CloudeResult cloudeResult)
    {
        cloudeLoadResult = cloudeResult;
        OpenSavedGame("CloudeData.sav", false);
    }

    /// <summary>
    /// Opens the slot from the cache or the network, and on a conflict keeps the version with the
    /// longest playtime. If opening fails, both pending callbacks get false and both are cleared,
    /// whichever request started it.
    /// </summary>
    static void OpenSavedGame(string filename, bool bSave)
    {//Get the saved game from the cloud
        GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            GooglePlayGames.BasicApi.SavedGame.DataSource.ReadCacheOrNetwork, 
            GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
            (status, game) =>
            {
                if(status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                {
                    if(bSave)
                    {
                        // Uploads the serialized playerData. The played-time metadata is the
                        // current time of day, so a save at 14:30 records 14h30m, and
                        // UseLongestPlaytime compares that value.
                        SaveGame(game, CustomMathf.SerializeToByte(playerData), System.DateTime.Now.TimeOfDay);
                    }
                    else
                    {
                        LoadGameData(game);
                    }
                }
                else
                {
                    Debug.Log("OpenWithAutomaticConflictResolution Faild!!");
                    if(cloudeSaveResult != null) cloudeSaveResult(false);
                    if(cloudeLoadResult != null) cloudeLoadResult(false);
                    cloudeSaveResult = null;
                    cloudeLoadResult = null;
                }
            });
    }

    /// <summary>
    /// Commits the bytes with updated metadata. On success it stamps optionData.cloudSaveTime, but
    /// only when a callback is waiting. The pending save callback is cleared whatever the outcome.
    /// </summary>
    static void SaveGame(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game, byte[] savedData, System.TimeSpan totalPlaytime)
    {
        GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        
        GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder builder = new GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder();
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
                .WithUpdatedDescription("Saved game at " + System.DateTime.Now);
                
        GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate updatedMetadata = builder.Build();
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData,
            (status, _game) =>
            {
                if(status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                {
                    if(cloudeSaveResult != null)
                    {
                        // The "g" format in invariant culture gives a short date followed by a
                        // short time. OptionInfo shows "-" until this is first set.
                        optionData.cloudSaveTime = System.DateTime.Now.ToString("g", System.Globalization.CultureInfo.InvariantCulture);
                        cloudeSaveResult(true);
                    }
                }
                else
                {
                    if(cloudeSaveResult != null)
                    cloudeSaveResult(false);
                }

                cloudeSaveResult = null;
            });
    }
    
    /// <summary>
    /// Reads the slot's bytes and deserializes them into a PlayerData. Only playerData is replaced;
    /// options, rankings and run data stay as they are. The pending load callback is cleared on
    /// every path.
    /// </summary>
    static void LoadGameData(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(game, (status, data) =>
        {
            if(status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
            {
                // This local variable shadows the static property, which is why the assignment
                // below names GameDataMgr.playerData in full.
                PlayerData playerData = null;
                try
                {
                    playerData = CustomMathf.DeserializeFromByte<PlayerData>(data);
                }
                catch
                {
                    // Any deserialization exception is logged to analytics as a non-fatal load
                    // failure and then treated as a failed load.
                    GoogleAnalyticsV3.getInstance().LogException("불러오기 실패", false);
                    playerData = null;
                }
                
                bool isSuccess = playerData != null;
                if(isSuccess)
                {
                    GameDataMgr.playerData = playerData;
                }
                
                if(cloudeLoadResult != null)
                {
                    if(isSuccess)
                    optionData.cloudSaveTime = System.DateTime.Now.ToString("g", System.Globalization.CultureInfo.InvariantCulture);
                    
                    cloudeLoadResult(isSuccess);
                }
            }
            else
            {
                if(cloudeLoadResult != null) cloudeLoadResult(false);
            }

            cloudeLoadResult = null;
        });
    }
#endregion

#region Data
    /// <summary>
    /// Starting profile for a new player: 800 gold, 120 crystal, a default weapon and skin that are
    /// both equipped and owned, and one coupon entry.
    /// </summary>
    [System.Serializable]
    public class PlayerData
    {
        public PlayerData()
        {
            uuid = System.Guid.NewGuid().ToString().ToUpper();
            // The standard GUID string is 36 characters long. Removing the first 36 − 12 = 24
            // leaves its last 12 hex digits.
            uuid = uuid.Remove(0, uuid.Length - 12);
            gold = 800;
            crystal = 120;
            stageID = "Jpt";
            equipWeaponID = "y1h";
            equipCharacterID = "Spu";
            equipCharacterSkin = "BusniessMan_01";
            equipPet = string.Empty;
            selectItem = new System.Collections.Generic.List<string>();
            selectSkills = new System.Collections.Generic.List<string>();
            equipWeaponSkin = string.Empty;
            equipPetSkin = string.Empty;
            possessWeapon = new System.Collections.Generic.List<string>();
            possessWeapon.Add("y1h");
            possessCharacterSkin = new System.Collections.Generic.List<string>();
            possessCharacterSkin.Add("BusniessMan_01");
            possessPet = new System.Collections.Generic.List<string>();
            possessWeaponSkins = new System.Collections.Generic.Dictionary<string, string>();
            possessPetSkins = new System.Collections.Generic.Dictionary<string, string>();
            indemnificationTakeTicks = 0L;
            indemnificationCount = 0;
            reviewState = 0;
            couponList = new System.Collections.Generic.List<string>();
            couponList.Add("TOONILAND");
        }

        public string uuid { get; set; }
        public int gold { get; set; }
        public int crystal { get; set; }
        public string stageID { get; set; }
        public string equipWeaponID { get; set; }
        public string equipCharacterID { get; set; }
        public string equipCharacterSkin { get; set; }
        public string equipPet { get; set; }
        /// <summary>
        /// Only the constructor assigns these collections. Other code changes their contents, for
        /// example CancelIngameData calls Clear on them.
        /// </summary>
        public System.Collections.Generic.List<string> selectItem { get; private set; }
        public System.Collections.Generic.List<string> selectSkills { get; private set; }
        public string equipWeaponSkin { get; set; }
        public string equipPetSkin { get; set; }
        public System.Collections.Generic.List<string> possessWeapon { get; private set; }
        public System.Collections.Generic.List<string> possessCharacterSkin { get; private set; }
        public System.Collections.Generic.List<string> possessPet { get; private set; }
        public System.Collections.Generic.Dictionary<string, string> possessWeaponSkins { get; private set; }
        public System.Collections.Generic.Dictionary<string, string> possessPetSkins { get; private set; }
        public long indemnificationTakeTicks { get; set; }
        public int indemnificationCount { get; set; }
        public int reviewState { get; set; }
        public System.Collections.Generic.List<string> couponList { get; set; }
    }

    /// <summary>
    /// A float triple that stores a Vector3 inside saved run data. GetVecter3 builds the Vector3
    /// again from it.
    /// </summary>
    [System.Serializable]
    public struct Vecter
    {
        public float x;
        public float y;
        public float z;

        public Vecter(Vector3 vec)
        {
            x = vec.x;
            y = vec.y;
            z = vec.z;
        }

        public Vector3 GetVecter3
        {
            get { return new Vector3(x, y, z); }
        }
    }

    [System.Serializable]
    public class IngamePlayerInfo
    {
        public IngamePlayerInfo()
        {
            isRevivalMiniGunState = false;
            // Each revival offer in IngameMgr.ShowRevivalSelection takes one from this count. When
            // it reaches 0, the next death goes straight to the result screen.
            revaivalCount = 3;
            revaivalTime = 0f;
            gold = 0;
            level = 0;
            health = 0;
            exp = 0;
            score = 0;
            playTime = 0f;
            skillCoolTime = 0f;
            skillTime = 0f;
            overheat = 0f;
            abilityInfos = new System.Collections.Generic.Dictionary<string, int>();
        }

        public System.Collections.Generic.Dictionary<string, int> abilityInfos { get; set; }
        public Vecter cameraPosition { get; set; }
        public Vecter cameraRotation { get; set; }
        public Vecter characterPosition { get; set; }
        public Vecter characterRotation { get; set; }
        public Vecter petPosition { get; set; }
        public Vecter petRotation { get; set; }
        public bool isRevivalMiniGunState { get; set; }
        public int revaivalCount { get; set; }
        public float revaivalTime { get; set; }
        public int gold { get; set; }
        public int level { get; set; }
        public int health { get; set; }
        public int exp { get; set; }
        public int score { get; set; }
        public float playTime { get; set; }
        public float skillCoolTime { get; set; }
        public float skillTime { get; set; }
        public float overheat { get; set; }
    }

    [System.Serializable]
    public class IngameEnemyInfo
    {
        public IngameEnemyInfo()
        {
            enemyInfos = new System.Collections.Generic.List<EnemyInfo>();
            enemyCounts = new System.Collections.Generic.Dictionary<string, int>();
            nextEnemyCount = 0;
            enemyCount = 0;
            // Waves are counted from 1. SetRanking copies this value and enemyCount into the
            // ranking entry.
            waveCount = 1;
            waitingTime = 0f;
        }

        public System.Collections.Generic.List<EnemyInfo> enemyInfos { get; private set; }
        public System.Collections.Generic.Dictionary<string, int> enemyCounts { get; private set; }
        public int nextEnemyCount { get; set; }
        public int enemyCount { get; set; }
        public int waveCount { get; set; }
        public float waitingTime { get; set; }

        [System.Serializable]
        public class EnemyInfo
        {
            public Vecter position { get; set; }
            public Vecter rotation { get; set; }
            public string id { get; set; }
            public int level { get; set; }
            public int health { get; set; }
            public string tag { get; set; }
        }
    }

    [System.Serializable]
    public class IngameData
    {
        /// <summary>
        /// The constructor leaves abilitySelectionList null; only playerInfo and enemyInfo are
        /// created.
        /// </summary>
        public IngameData()
        {
            playerInfo = new IngamePlayerInfo();
            enemyInfo = new IngameEnemyInfo();
        }

        public IngamePlayerInfo playerInfo { get; set; }
        public IngameEnemyInfo enemyInfo { get; set; }
        public System.Collections.Generic.List<string> abilitySelectionList { get; set; }
    }

    /// <summary>
    /// One ranking row: the equipped gear, the chosen skills and items, and the wave, kill and
    /// score totals of a finished run.
    /// </summary>
    [System.Serializable]
    public class RankingInfo
    {
        public RankingInfo()
        {
            equipCharacterID = string.Empty;
            equipCharacterSkin = string.Empty;
            equipWeaponID = string.Empty;
            equipPet = string.Empty;
            waveCount = 0;
            enemyCount = 0;
            score = 0;
            selectSkill = new System.Collections.Generic.List<string>();
            selectItem = new System.Collections.Generic.List<string>();
        }

        public string equipCharacterID { get; set; }
        public string equipCharacterSkin { get; set; }
        public string equipWeaponID { get; set; }
        public string equipPet { get; set; }
        public int waveCount { get; set; }
        public int enemyCount { get; set; }
        public int score { get; set; }
        public System.Collections.Generic.List<string> selectSkill { get; set; }
        public System.Collections.Generic.List<string> selectItem { get; set; }
    }

    [System.Serializable]
    public class OptionInfo
    {
        public OptionInfo()
        {
            effectSound = true;
            backgroundSound = true;
            // languageCode starts at -1, and cloudSaveTime starts at "-" until a cloud save or
            // load succeeds with a callback waiting.
            languageCode = -1;
            cloudSaveTime = "-";
        }

        public bool effectSound { get; set; }
        public bool backgroundSound { get; set; }
        public int languageCode { get; set; }
        public string cloudSaveTime { get; set; }
    }

    /// <summary>
    /// These values are cast to int as scene build indices (LoadLobby loads 2) and stored under
    /// strQuitLoadLevel. The value Logo turns off SaveData.
    /// </summary>
    public enum Scene
    {
        Logo = 1,
        Lobby = 2,
        Ingame = 3,
    }
#endregion
}
