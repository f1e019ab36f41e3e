/*
 * Loads the game's data tables from text resources into dictionaries keyed by id and serves them
 * through static lookups. LoadTable runs LoadingTable at most once, which creates every dictionary
 * and then calls ParsingTable for each table. ParsingTable splits each line into fields and passes
 * them, with a zero-based row index, to a lambda that builds one record and adds it. The column
 * enums give each field's position within a row, and the three shop tables are stored one level
 * deeper, grouped by a type taken from each row's id. Changing CurrentLocalize after loading
 * reloads only the localize table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
/// <summary>
/// 테이블값을 가져오는 함수모음, 게임중 테이블 변경금지 
/// </summary>
public class TableMgr : SingletonMonoBehaviour<TableMgr>
{
    #region[ Parsing Table ]
    // Ability table Coulm
    public enum AbilityColum : int
    {
        ID = 0,
        InfoID = 1,
        LevelVaule = 2,
    }

    // AbilityInfo table Coulm
    public enum AbilityInfoColum : int
    {
        ID = 0,
        Code = 1,
        Name_LocalID = 2,
        GroupID = 3,
        Probability = 4,
        IconName = 5,
        Exp_LocalID = 6,
        ValueExp_LocalID = 7,
    }

    // Localize table Coulm
    public enum LocalizeColum : int
    {
        ID = 0,
        Body = 1,
        Identification = 2,
    }

    // WeaponTable Coulm
    public enum WeaponColum : int
    {
        ID = 0,
        Name_LocalID = 1,
        Group = 2,
        InnateAbility = 3,
        PublicAbility = 4,
        ModelName = 5,
        AniControllerName = 6,
    }

    // CharacterTable Coulm
    public enum CharacterColum : int
    {
        ID = 0,
        Name_LocalID = 1,
        Group = 2,
        InnateAbility = 3,
        PublicAbility = 4,
        ModelName = 5,
    }

    // PetTable Coulm
    public enum PetColum : int
    {
        ID = 0,
        Name_LocalID = 1,
        Group = 2,
        InnateAbility = 3,
        PublicAbility = 4,
    }
    // SkillTable Coulm
    public enum SkillColum : int
    {
        ID = 0,
        Name_LocalID = 1,
        Group = 2,
        InnateAbility = 3,
        PublicAbility = 4,
        ShopModelName = 5,
        /// <summary>
        /// Parsed with Convert.ToSingle in the invariant culture, so the cell writes its decimals
        /// with a dot.
        /// </summary>
        CoolTime = 6,
    }

    // weaponCombineTable Coulm
    public enum WeaponCombineColum : int
    {
        ID = 0,
        RightWeaponID = 1,
        LeftWeaponID = 2,
        AnimatorControllerName = 3,
    }
    
    // enemyTable Coulm
    public enum NpcAbilityColum : int
    {
        /// <summary>
        /// Columns of EnemyTable; its first row is skipped as a header.
        /// </summary>
        ID = 0,
        Name_LocalID = 1,
        ModelName = 2,
        NpcClass = 3,
        PetOrder = 4,
        /// <summary>
        /// Holds alternating default and level values, which LoadingTable pairs up into
        /// AbilityLevel entries.
        /// </summary>
        AbilityLevel = 5,
        AbilityOther = 6,
    }

    // stageTable Coulm
    public enum StageColum : int
    {
        ID = 0,
        Name_LocalID = 1,
        ScenelName = 2,
        /// <summary>
        /// This cell nests rounds, the enemy entries of each round and the fields of each entry,
        /// split in three passes.
        /// </summary>
        RoundInfo = 3,
    }
    // stageTable wave Coulm
    public enum StageWaveColum : int
    {
        /// <summary>
        /// Field positions within one enemy entry of a stage's RoundInfo cell.
        /// </summary>
        EnemyID = 0,
        Level = 1,
        TotalCount = 2,
        MaxCount = 3,
        Tag = 4
    }
    #endregion

    #region[ Table Name ]
    public const string localizeTableName = "Localize/LocalizeTable_";
    /// <summary>
    /// Indexed by CurrentLocalize; the default index 1 picks "EN", so the localize table loaded is
    /// "Localize/LocalizeTable_EN".
    /// </summary>
    public static string[] localizeCode = { "KR", "EN", "JP", "ZH-HANS", "ZH-HANT", "GE", "IT", "ES", "FR", "IN", "PT-BR", "VI", "TR", "TH", "RU", "HI" };
    public const string abilityTableName = "TableAbility";
    public const string abilityInfoTableName = "TableAbilityInfo";
    public const string weaponTableName = "WeaponTable";
    public const string characterTableName = "CharacterTable";
    public const string petTableName = "PetTable";
    public const string skillTableName = "SkillTable";
    public const string weaponCombineTableName = "weaponCombineTable";
    public const string enemyTableName = "EnemyTable";
    public const string stageTableName = "StageTable";
    public const string cashShopTableName = "CashShopTable";
    public const string itemTableName = "ItemTable";
    public const string shopBuyTableName = "ShopBuyTable";
    #endregion

    #region  [ Cash Shop Table map ]
    /// <summary>
    /// Outer keys come from each row's id when the table is parsed, and an inner dictionary exists
    /// only for types that had at least one row.
    /// </summary>
    Dictionary<GoodsType, Dictionary<string, CashInfo>> dicCashInfos { get;  set; }
    Dictionary<EItemType, Dictionary<string, ShopItemInfo>> dicShopItemInfos { get; set; }
    Dictionary<BuyType, Dictionary<string, ShopBuyInfo>> dicShopBuyInfos { get; set; }
    #endregion

    #region[ Ingame Table map ]
    Dictionary<string, string>              dicLocalizes            { get; set; }
    Dictionary<string, AbilityValue>        dicAbilityValues        { get; set; }
    Dictionary<string, AbilityInfo>         dicAbilityInfos         { get; set; }
    Dictionary<string, WeaponInfo>          dicWeaponInfos          { get; set; }
    Dictionary<string, CCharacterInfo>      dicCharacterInfos       { get; set; }
    Dictionary<string, PetInfo>             dicPetInfos             { get; set; }
    Dictionary<string, SkillInfo>           dicSkillInfos           { get; set; }
    Dictionary<string, NpcAbility>          dicEnemyInfos           { get; set; }
    Dictionary<string, StageInfo>           dicStatgeInfos          { get; set; }

    /// <summary>
    /// An index into localizeCode; a value outside its range throws when the table name is built.
    /// </summary>
    static int _currentLocalize = 1;
    public static int CurrentLocalize
    {
        get
        {
            return _currentLocalize;
        }
        // Setting a different value reloads the localize table once the tables are loaded;
        // before that the load reads it. Setting the same value does nothing.
        set
        {
            if (_currentLocalize != value)
            {
                _currentLocalize = value;
                if (isLoad) Instance.LoadLocalize();
            }
        }
    }

    public static float progress { get; private set; }
    /// <summary>
    /// Set only after every table has loaded; lookups before that may find null or partly filled
    /// dictionaries.
    /// </summary>
    public static bool isLoad { get; private set; }

    #endregion
    void Awake()
    {
        // progress and isLoad are static, so each new instance resets them here.
        progress = 0f;
        isLoad = false;
    }
    void Start()
    {
        // Keeps the singleton and its loaded dictionaries alive across scene loads.
        DontDestroyOnLoad(gameObject);

    }
    #region
    /// <summary>
    /// The index counts every line from 0, so lambdas that treat the first line as a header return
    /// early on index 0.
    /// </summary>
    delegate void Parsing(string[] node, int index);
    static void TableErrorLog(string tableName, string key)
    {
        Debug.LogError(string.Format("\"{0}\" 테이블에에 해당 \"{1}\" 키가 존재하지 않습니다.", tableName, key));
    }
    #endregion

    #region[ Static Get Data ]
    /// <summary>
    /// current Localize string
    /// </summary>
    public static string LocalizeString(string key)
    {
        // A missing key logs the table name for the current language and yields an empty string
        // rather than null, so labels show blank text.
        if (Instance.dicLocalizes.ContainsKey(key))
        {
            return Instance.dicLocalizes[key];
        }
        TableErrorLog(localizeTableName + TableMgr.localizeCode[CurrentLocalize], key);
        return string.Empty;
    }

    /// <summary>
    /// Each Get method here logs the table name and key on a miss and returns null, so a miss
    /// reaches callers as null.
    /// </summary>
    public static AbilityValue GetAbilityValue(string key)
    {
        if (Instance.dicAbilityValues.ContainsKey(key))
        {
            return Instance.dicAbilityValues[key];
        }
        TableErrorLog(abilityTableName, key);
        return null;
    }

    public static AbilityInfo GetAbilityInfo(string key)
    {
        if (Instance.dicAbilityInfos.ContainsKey(key))
        {
            return Instance.dicAbilityInfos[key];
        }
        TableErrorLog(abilityInfoTableName, key);
        return null;
    }

    public static WeaponInfo GetWeaponInfo(string key)
    {
        if (Instance.dicWeaponInfos.ContainsKey(key))
        {
            return Instance.dicWeaponInfos[key];
        }
        TableErrorLog(weaponTableName, key);
        return null;
    }
    public static CCharacterInfo GetCharacterInfo(string key)
    {
        if (Instance.dicCharacterInfos.ContainsKey(key))
        {
            return Instance.dicCharacterInfos[key];
        }
        TableErrorLog(characterTableName, key);
        return null;
    }
    public static PetInfo GetPetInfo(string key)
    {
        if (Instance.dicPetInfos.ContainsKey(key))
        {
            return Instance.dicPetInfos[key];
        }
        TableErrorLog(petTableName, key);
        return null;
    }
    public static SkillInfo GetSkillInfo(string key)
    {
        if (Instance.dicSkillInfos.ContainsKey(key))
        {
            return Instance.dicSkillInfos[key];
        }
        TableErrorLog(skillTableName, key);
        return null;
    }
    public static NpcAbility GetEnemyInfo(string key)
    {
        if (Instance.dicEnemyInfos.ContainsKey(key))
        {
            return Instance.dicEnemyInfos[key];
        }
        TableErrorLog(enemyTableName, key);
        return null;
    }
    public static StageInfo GetStageInfo(string key)
    {
        if (Instance.dicStatgeInfos.ContainsKey(key))
        {
            return Instance.dicStatgeInfos[key];
        }
        TableErrorLog(stageTableName, key);
        return null;
    }
    public static CashInfo GetCashInfo(GoodsType type,string key)
    {
        // The indexer on the outer dictionary throws KeyNotFoundException when the table had no
        // row of that type; only a missing inner key takes the logged null path.
        if (Instance.dicCashInfos[type].ContainsKey(key))
        {
            return Instance.dicCashInfos[type][key];
        }
        TableErrorLog(cashShopTableName, key);
        return null;
    }
    public static ShopItemInfo GetItemInfo(EItemType type, string key)
    {
        if (Instance.dicShopItemInfos[type].ContainsKey(key))
        {
            return Instance.dicShopItemInfos[type][key];
        }
        TableErrorLog(itemTableName, key);
        return null;
    }
    public static ShopBuyInfo GetShopBuyInfo(BuyType type, string key)
    {
        if (Instance.dicShopBuyInfos[type].ContainsKey(key))
        {
            return Instance.dicShopBuyInfos[type][key];
        }
        TableErrorLog(shopBuyTableName, key);
        return null;
    }

    /// <summary>
    /// Returns a new array of ids on each call; Dictionary does not promise an enumeration order,
    /// so callers get no fixed ordering.
    /// </summary>
    public static string[] GetWeapons()
    {
        return Instance.dicWeaponInfos.Keys.ToArray();
    }

    public static string[] GetCharacters()
    {
        return Instance.dicCharacterInfos.Keys.ToArray();
    }

    public static string[] GetEnemys()
    {
        return Instance.dicEnemyInfos.Keys.ToArray();
    }
    public static string[] GetSkills()
    {
        return Instance.dicSkillInfos.Keys.ToArray();
    }

    /// <summary>
    /// Throws KeyNotFoundException for a type with no rows, like GetCashInfo.
    /// </summary>
    public static string[] GetCashInfos(GoodsType type)
    {
        return Instance.dicCashInfos[type].Keys.ToArray();
    }

    public static string[] GetItemInfos(EItemType type)
    {
        return Instance.dicShopItemInfos[type].Keys.ToArray();
    }

    public static string[] GetShopBuyInfos(BuyType type)
    {
        return Instance.dicShopBuyInfos[type].Keys.ToArray();
    }
    #endregion

    #region[ Parsing Table ]
    /// <summary>
    /// Reads a named table asset line by line until Peek reports the end, so a final line break
    /// adds no empty row; a blank line inside the text still reaches the lambda as its own row.
    /// </summary>
    void ParsingTable(string tableName, Parsing parsing)
    {
        TextAsset textAsset = ResourceMgr.GetTable(tableName);

        using (StringReader inString = new StringReader(textAsset.text))
        {
            int count = 0;
            while (inString.Peek() >= 0)
            {
                string str = inString.ReadLine();
                string[] nodes = CustomMathf.SplitCsvLine<string>(str, true, string.Empty);
                parsing(nodes, count++);
            }
        }
        // The asset is unloaded only after every line has passed through the lambda; an exception
        // in a lambda skips this call.
        ResourceMgr.UnloadAsset(textAsset);
    }
    #endregion

    #region[ Table Load ]

    void LoadLocalize()
    {
        // Clears the existing dictionary instead of replacing it, so the dictionary must already
        // exist; LoadingTable creates it before the first call.
        dicLocalizes.Clear();

        // Built from the current index, so a reload after CurrentLocalize changes reads the new
        // language's file.
        string tableName = localizeTableName + localizeCode[_currentLocalize];
        Debug.Log(tableName);
        ParsingTable(tableName, (node, index) =>
        {
            // Dictionary.Add throws on a duplicate id, so each key must appear once;
            // Regex.Unescape turns escapes written in the cell, such as \n, into real characters.
            dicLocalizes.Add(node[(int)LocalizeColum.ID], Regex.Unescape(node[(int)LocalizeColum.Body]));
        });
    }

    /// <summary>
    /// Runs on the thread that calls LoadTable, as the Resources calls made here must be made on
    /// the main thread.
    /// </summary>
    void LoadingTable()
    {
        // All dictionaries are replaced before any table is read, so the lambdas below always add
        // to empty collections.
        dicLocalizes            = new Dictionary<string, string>();
        dicAbilityValues        = new Dictionary<string, AbilityValue>();
        dicAbilityInfos         = new Dictionary<string, AbilityInfo>();
        dicWeaponInfos          = new Dictionary<string, WeaponInfo>();
        dicCharacterInfos       = new Dictionary<string, CCharacterInfo>();
        dicPetInfos             = new Dictionary<string, PetInfo>();
        dicSkillInfos           = new Dictionary<string, SkillInfo>();
        dicEnemyInfos           = new Dictionary<string, NpcAbility>();
        dicStatgeInfos          = new Dictionary<string, StageInfo>();

        dicCashInfos = new Dictionary<GoodsType, Dictionary<string, CashInfo>>();
        dicShopItemInfos = new Dictionary<EItemType, Dictionary<string, ShopItemInfo>>();
        dicShopBuyInfos = new Dictionary<BuyType, Dictionary<string, ShopBuyInfo>>();

        LoadLocalize();

        // This table and the next five have no index check, so their first line is parsed as data
        // like every other row.
        ParsingTable(abilityTableName, (node, index) =>
        {
            AbilityValue data = new AbilityValue();
            data.Id = node[(int)AbilityColum.ID];
            data.infoId = node[(int)AbilityColum.InfoID];
            // Each LevelVaule cell becomes its own float array, split with the same helper as the
            // lines themselves.
            data.levelValue = CustomMathf.SplitCsvLine<float>(node[(int)AbilityColum.LevelVaule], false, string.Empty);

            dicAbilityValues.Add(data.Id, data);
        });

        ParsingTable(abilityInfoTableName, (node, index) =>
        {
            // Every field is unescaped before any conversion, including the numeric ones.
            for (int i =0; i < node.Length; i++)
            {
                node[i] = Regex.Unescape(node[i]);
            }
            AbilityInfo data = new AbilityInfo();

            data.Id = node[(int)AbilityInfoColum.ID];
            data.nameId = node[(int)AbilityInfoColum.Name_LocalID];
            // Convert.ToInt32 throws FormatException on an empty Code or GroupID cell; only
            // Probability below falls back from empty to zero.
            data.code = Convert.ToInt32(node[(int)AbilityInfoColum.Code]);
            data.groupId = Convert.ToInt32(node[(int)AbilityInfoColum.GroupID]);

            string probability = node[(int)AbilityInfoColum.Probability];
            data.probability = probability != string.Empty ? Convert.ToInt32(probability) : 0;
            data.iconName = node[(int)AbilityInfoColum.IconName];
            data.expId = node[(int)AbilityInfoColum.Exp_LocalID];
            data.valueExpId = node[(int)AbilityInfoColum.ValueExp_LocalID];

            dicAbilityInfos.Add(data.Id, data);
        });

        ParsingTable(weaponTableName, (node, index) =>
        {
            WeaponInfo data             = new WeaponInfo();
            data.Id                     = node[(int)WeaponColum.ID];
            data.nameId                 = node[(int)WeaponColum.Name_LocalID];
            data.modelName              = node[(int)WeaponColum.ModelName];
            data.group                  = Convert.ToInt32(node[(int)WeaponColum.Group]);
            data.aniControllerName      = node[(int)WeaponColum.AniControllerName];

            // Each ability cell holds a list that is split again into a string array.
            data.InnateAbility = CustomMathf.SplitCsvLine<string>(node[(int)WeaponColum.InnateAbility], false, string.Empty);
            data.PublicAbility = CustomMathf.SplitCsvLine<string>(node[(int)WeaponColum.PublicAbility], false, string.Empty);
            
            dicWeaponInfos.Add(data.Id, data);
        });
        ParsingTable(characterTableName, (node, index) =>
        {
            CCharacterInfo data     = new CCharacterInfo();
            data.Id                 = node[(int)CharacterColum.ID];
            data.nameId             = node[(int)CharacterColum.Name_LocalID];
            data.modelName          = node[(int)CharacterColum.ModelName];
            data.group              = Convert.ToInt32(node[(int)CharacterColum.Group]);

            data.InnateAbility      = CustomMathf.SplitCsvLine<string>(node[(int)CharacterColum.InnateAbility], false, string.Empty);
            data.PublicAbility      = CustomMathf.SplitCsvLine<string>(node[(int)CharacterColum.PublicAbility], false, string.Empty);
            
            dicCharacterInfos.Add(data.Id, data);
        });
        ParsingTable(petTableName, (node, index) =>
        {
            PetInfo data                = new PetInfo();
            data.Id                     = node[(int)PetColum.ID];
            data.nameId                 = node[(int)PetColum.Name_LocalID];
            data.group                  = Convert.ToInt32(node[(int)PetColum.Group]);

            data.InnateAbility          = CustomMathf.SplitCsvLine<string>(node[(int)PetColum.InnateAbility], false, string.Empty);
            data.PublicAbility          = CustomMathf.SplitCsvLine<string>(node[(int)PetColum.PublicAbility], false, string.Empty);

            dicPetInfos.Add(data.Id, data);
        });
        ParsingTable(skillTableName, (node, index) =>
        {
            SkillInfo data              = new SkillInfo();
            data.Id                     = node[(int)SkillColum.ID];
            data.nameId                 = node[(int)SkillColum.Name_LocalID];
            data.group                  = Convert.ToInt32(node[(int)SkillColum.Group]);
            
            data.InnateAbility          = CustomMathf.SplitCsvLine<string>(node[(int)SkillColum.InnateAbility], false, string.Empty);
            data.PublicAbility          = CustomMathf.SplitCsvLine<string>(node[(int)SkillColum.PublicAbility], false, string.Empty);
            data.modelName              = node[(int)SkillColum.ShopModelName];
            data.coolTime               = Convert.ToSingle(node[(int)SkillColum.CoolTime], CultureInfo.InvariantCulture);

            dicSkillInfos.Add(data.Id, data);
        });
        #region[ Enemy Info ]
        ParsingTable(enemyTableName, (node, index) =>
        {
            // Row 0 of this table is a header and produces no entry.
            if (index == 0) return;
            NpcAbility data      = new NpcAbility();
            data.Id             = node[(int)NpcAbilityColum.ID];
            data.nameId         = node[(int)NpcAbilityColum.Name_LocalID];
            data.modalName      = node[(int)NpcAbilityColum.ModelName];
            // NpcClass and PetOrder must be whole numbers; an empty cell throws FormatException.
            data.npcClass       = Convert.ToInt32(node[(int)NpcAbilityColum.NpcClass]);
            data.petOrder       = Convert.ToInt32(node[(int)NpcAbilityColum.PetOrder]);

            // The AbilityLevel cell is split into floats that are read in pairs.
            float[] abilityLevel = CustomMathf.SplitCsvLine<float>(node[(int)NpcAbilityColum.AbilityLevel], false, string.Empty);
            List<NpcAbility.AbilityLevel> levelList = new List<NpcAbility.AbilityLevel>();
            // Even positions start a new entry with its defaultValue, and odd positions set that
            // entry's levelValue; j starts at -1 so the first ++j is 0. For example, 10,1.5,20,2
            // gives two entries, (10, 1.5) and (20, 2), and an odd count leaves the last entry
            // without a levelValue.
            for (int i = 0, j = -1; i < abilityLevel.Length; i++) 
            {
                if (i % 2 == 0)
                {
                    levelList.Add(new NpcAbility.AbilityLevel());
                    levelList[++j].defaultValue = abilityLevel[i];
                }
                else
                {
                    levelList[j].levelValue = abilityLevel[i];
                }
            }
            
            data.abilityLevel    = levelList.ToArray();
            data.abilityOther   = CustomMathf.SplitCsvLine<float>(node[(int)NpcAbilityColum.AbilityOther], false, "0");

            dicEnemyInfos.Add(data.Id, data);
        });
        #endregion
        // No header check here either, so every line is a stage.
        ParsingTable(stageTableName, (node, index) =>
        {
            StageInfo data = new StageInfo();
            data.Id = node[(int)StageColum.ID];
            data.nameId = node[(int)StageColum.Name_LocalID];
            data.sceneName = node[(int)StageColum.ScenelName];
            data.waveInfos = new List<StageInfo.WaveInfo>();

            // Each round becomes one WaveInfo, and each enemy entry in it is split into the
            // StageWaveColum fields.
            string[] roundInfos = CustomMathf.SplitCsvLine<string>(node[(int)StageColum.RoundInfo], true, string.Empty);
            for (int i = 0; i < roundInfos.Length; i++)
            {
                StageInfo.WaveInfo waveInfo = new StageInfo.WaveInfo();
                waveInfo.enemyInfos = new List<StageInfo.EnemyInfo>();
                int nextKillCnt = 0;
                string[] waveNodes = CustomMathf.SplitCsvLine<string>(roundInfos[i], true, string.Empty);

                for (int j = 0; j < waveNodes.Length; j++)
                {
                    string find = string.Empty;
                    string[] enemyInfo = CustomMathf.SplitCsvLine<string>(waveNodes[j], true, string.Empty);

                    StageInfo.EnemyInfo enemy = new StageInfo.EnemyInfo();
                    enemy.enemyId = enemyInfo[(int)StageWaveColum.EnemyID];
                    find = enemyInfo[(int)StageWaveColum.Level];
                    // An empty Level, TotalCount or MaxCount field becomes 0 instead of failing
                    // conversion.
                    enemy.level = Convert.ToInt32(find != string.Empty ? find : "0");
                    find = enemyInfo[(int)StageWaveColum.TotalCount];
                    enemy.totalCount = Convert.ToInt32(find != string.Empty ? find : "0");
                    find = enemyInfo[(int)StageWaveColum.MaxCount];
                    enemy.maxCount = Convert.ToInt32(find != string.Empty ? find : "0");

                    enemy.tag = enemyInfo[(int)StageWaveColum.Tag];

                    waveInfo.enemyInfos.Add(enemy);

                    // A wave's nextKillCount is the sum of its enemies' totalCount; entries with
                    // totals 5 and 3 give 8.
                    nextKillCnt += enemy.totalCount;
                }
               
                waveInfo.nextKillCount = nextKillCnt;

                data.waveInfos.Add(waveInfo);
            }

            dicStatgeInfos.Add(data.Id, data);
        });

        ParsingTable(cashShopTableName, (node, index) =>
        {
            if (index == 0) return;
            CashInfo cashInfo       = new CashInfo();
            // The type comes from the id without its last three characters: an id of "cash"
            // followed by three characters becomes GoodsType 1, and any other becomes 0. An id
            // shorter than three characters makes Remove throw.
            GoodsType goodsType = (GoodsType)(node[0].Remove((node[0].Length-3), 3) == "cash"?1:0);

            // Created on the first row of its type.
            if (!dicCashInfos.ContainsKey(goodsType))
            {
                dicCashInfos.Add(goodsType, new Dictionary<string, CashInfo>());
            }
            // Cash entries are keyed by their full id.
            cashInfo.Id             = node[0];
            cashInfo.iconName       = node[1];
            cashInfo.value          = Convert.ToInt32(node[2]);
            // An empty buy value is stored as 0, but an empty value cell throws FormatException.
            cashInfo.buyValue       = node[3] != string.Empty? Convert.ToInt32(node[3]) : 0;

            dicCashInfos[goodsType].Add(node[0], cashInfo);
        });

        ParsingTable(itemTableName, (node, index) =>
        {
            if (index == 0) return;
            ShopItemInfo shopIteninfo= new ShopItemInfo();
            shopIteninfo.Id         = node[0];
            shopIteninfo.modelName  = node[1];
            List<float> value       = new List<float>();
          
            // Every non-empty cell from the third on is read as an invariant-culture float and
            // empty cells are dropped, so "1.5","","2" gives {1.5, 2} and positions after a gap
            // shift left.
            for(int i = 2; i< node.Length; i++)
            {
                if (node[i] != string.Empty)
                {
                    value.Add(Convert.ToSingle(node[i], CultureInfo.InvariantCulture));
                }
            }
            shopIteninfo.value      = value.ToArray();
            // Here the mapping runs the other way round from the cash table: "item" plus three
            // characters gives type 0, and anything else gives 1.
            EItemType type = (EItemType)(node[0].Remove((node[0].Length - 3), 3) == "item" ? 0 : 1);

            if (!dicShopItemInfos.ContainsKey(type))
            {
                dicShopItemInfos.Add(type, new Dictionary<string, ShopItemInfo>());
            }
            // Item entries are keyed by their full id within their type.
            dicShopItemInfos[type].Add(node[0], shopIteninfo);
        });
        ParsingTable(shopBuyTableName, (node, index) =>
        {
            if (index == 0) return;
            ShopBuyInfo shopBuyinfo = new ShopBuyInfo();
            BuyType type;
            // The fifth character of the id picks the buy type: '0' to '4' map to Gacha, Weapon,
            // Character, Pet and Item, and any other character maps to Skill. An id shorter than
            // five characters throws IndexOutOfRangeException.
            if (node[0][4] == '0')      type = BuyType.Gacha;
            else if (node[0][4] == '1') type = BuyType.Weapon;
            else if (node[0][4] == '2') type = BuyType.Character;
            else if (node[0][4] == '3') type = BuyType.Pet;
            else if (node[0][4] == '4') type = BuyType.Item;
            else                        type = BuyType.Skill;
            if (!dicShopBuyInfos.ContainsKey(type))
            {
                dicShopBuyInfos.Add(type, new Dictionary<string, ShopBuyInfo>());
            }
            shopBuyinfo.Id                      = node[0];
            shopBuyinfo.targetId                = node[1];
            // The price is read as an invariant-culture float, so its decimals use a dot.
            shopBuyinfo.value                   = Convert.ToSingle(node[2], CultureInfo.InvariantCulture);
            // Only the exact text "1" gives GoodsType 1; anything else, including an empty cell,
            // gives 0.
            shopBuyinfo.goodsType               = (GoodsType)(node[3] == "1" ? 1 : 0);
            shopBuyinfo.expId                   = node[4];
            // Entries are keyed by targetId, not by the row id, so GetShopBuyInfo expects the
            // target id, and two rows of one type with the same target throw on Add.
            dicShopBuyInfos[type].Add(node[1], shopBuyinfo);
        });

        // Reached only when every table has parsed; if a lambda throws, isLoad stays false while
        // isLoading stays true, so later LoadTable calls return without loading.
        isLoad = true;
        Debug.Log("LoadTable Complete!!");

    }
    /// <summary>
    /// Blocks a second LoadTable from starting while the first is still running; nothing here
    /// clears it.
    /// </summary>
    private bool isLoading = false;
    /// <summary>
    /// Loads at most once; it returns when loading is done.
    /// </summary>
    public void LoadTable()
    {
        if (isLoad || isLoading) return;

        isLoading = true;
        Debug.Log("LoadTable Start!!");
        LoadingTable();
    }
    #endregion
}
