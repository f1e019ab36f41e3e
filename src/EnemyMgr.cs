/*
 * Spawns and tracks a stage's enemies wave by wave, and saves or restores that progress. When a
 * session is continued, Start rebuilds the saved enemies and counters. It then runs CreateProcess,
 * which waits for GameStart, spawns each wave's first enemies at points from EnemyPointMgr, and
 * waits until the running kill target is met before a five-second break. The static EnemyDead
 * passes deaths after the game has started to the instance EnemyDead, which refills the wave
 * through EnemyCreateCheck and counts the kill. The static enemyList backs the query and broadcast
 * helpers and is what SaveData writes out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class EnemyMgr : SingletonMonoBehaviour<EnemyMgr>
{
    /// <summary>
    /// Prefab created for each enemy as its UIEnemyPositionIcon, but only while an EnemyMgr
    /// instance exists.
    /// </summary>
    public GameObject enemyIcon;

    /// <summary>
    /// Passed unchanged to each enemy's NpcAI.SetRespawnData.
    /// </summary>
    public float playerLangthTime = 3;

    /// <summary>
    /// 다음 웨이브로 넘어가기 위해 죽여야할 적의 수
    /// </summary>
    int nextEnemyCount;
    /// <summary>
    /// 죽은 적의 총 수
    /// </summary>
    int enemyCount;
    /// <summary>
    /// 생성되어진 적의 수
    /// </summary>
    int waveCount;
    /// <summary>
    /// 필드에 있는 적의 수
    /// </summary>
    int fieldEnemyCount;
    /// <summary>
    /// Per-wave spawn bookkeeping keyed by enemy id. It is rebuilt when each fresh wave starts and
    /// is written out by SaveData as id-to-count pairs.
    /// </summary>
    Dictionary<string, EnemyCountInfo> maxEnemyCounts = new Dictionary<string, EnemyCountInfo>();

    /// <summary>
    /// Seconds left in the break between waves. CreateProcess runs the next wave's setup only when
    /// this is exactly zero.
    /// </summary>
    float waitingTime;
    Timer enemyDeadTimer = new Timer(60f, false);

    StageInfo stageInfo;

    /// <summary>
    /// 인게임 적 위치 찾기 클래스
    /// </summary>
    EnemyPointMgr enmeyPointMgr;
    /// <summary>
    /// Static so the static helpers and CreateEnemy work without an instance. OnDestroy clears it
    /// so no entries carry over to the next load.
    /// </summary>
    static List<NpcCharacter> enemyList = new List<NpcCharacter>();
    /// <summary>
    /// Gate for CreateProcess and for counting kills, set by GameStart or by a continued session in
    /// Start.
    /// </summary>
    bool isIngameStart;
    bool isEnemyShowIcon;

    IEnumerator Start()
    {
        ResourceMgr.LoadInGameData();

        stageInfo = TableMgr.GetStageInfo(GameDataMgr.playerData.stageID);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Dictionary<string, int> dicEnemyCount = null;
        // When continuing, every saved enemy is rebuilt at its saved position and rotation and the
        // counters are restored. dicEnemyCount then carries the saved per-id counts into
        // CreateProcess so the current wave is not spawned again.
        if (GameDataMgr.isContinueState)
        {
            var enemyInfo = GameDataMgr.ingameData.enemyInfo;
            for (int i = 0; i < GameDataMgr.ingameData.enemyInfo.enemyInfos.Count; i++)
            {
                var info = enemyInfo.enemyInfos[i];
                var enemy = CreateEnemy(info.id, info.level, info.tag, info.position.GetVecter3);
                enemy.transform.eulerAngles = info.rotation.GetVecter3;
                enemy.DeadCallback = enemy.GetComponent<EnemyDeadDestroy>().EnemyDead;
                fieldEnemyCount++;
            }
            nextEnemyCount = enemyInfo.nextEnemyCount;
            enemyCount = enemyInfo.enemyCount;
            // The record holds the 1-based wave being played.
            waveCount = enemyInfo.waveCount - 1;
            waitingTime = enemyInfo.waitingTime;
            dicEnemyCount = enemyInfo.enemyCounts;
            IngameUIMgr.EnemyKill(enemyCount);

            // A resumed game starts counting at once without waiting for GameStart. The loaded
            // record is replaced with an empty one once it has been read.
            Instance.isIngameStart = true;
            GameDataMgr.ingameData.enemyInfo = new GameDataMgr.IngameEnemyInfo();
        }

        // EnemyDead ignores kills until this is set.
        enmeyPointMgr = EnemyPointMgr.Create();

        // Mirror the 1-based wave and the kill count into the live record.
        GameDataMgr.ingameData.enemyInfo.waveCount = waveCount + 1;
        GameDataMgr.ingameData.enemyInfo.enemyCount = enemyCount;



        // dicEnemyCount is null on a fresh start, so the first wave plays its sound and spawns
        // normally.
        StartCoroutine(CreateProcess(dicEnemyCount));
    }

    void OnDestroy()
    {
        enemyList.Clear();
    }

    /// <summary>
    /// 인게임 데이터 저장
    /// </summary>
    public void SaveData(bool pause)
    {
        // Outside the ingame scene the record is left untouched.
        if (GameDataMgr.currentLoadLevel != GameDataMgr.Scene.Ingame) return;

        // A fresh record each save: a pause save before the quit save would otherwise be added to.
        var saveEnemyInfo = GameDataMgr.ingameData.enemyInfo = new GameDataMgr.IngameEnemyInfo();
        for (int i = 0; i < enemyList.Count; i++)
        {
            var enemy = enemyList[i];

            var enemyInfo = new GameDataMgr.IngameEnemyInfo.EnemyInfo();
            enemyInfo.position = new GameDataMgr.Vecter(enemy.transform.position);
            enemyInfo.rotation = new GameDataMgr.Vecter(enemy.transform.eulerAngles);
            enemyInfo.id = enemy.id;
            enemyInfo.level = enemy.level;
            enemyInfo.health = enemy.Health;
            enemyInfo.tag = enemy.NpcTag;

            saveEnemyInfo.enemyInfos.Add(enemyInfo);
        }

        saveEnemyInfo.nextEnemyCount = nextEnemyCount;
        saveEnemyInfo.enemyCount = enemyCount;
        // Start subtracts this 1 back when resuming.
        saveEnemyInfo.waveCount = waveCount + 1;
        saveEnemyInfo.waitingTime = waitingTime;
        // Only the spawned count per id is stored. On resume the wave's limits are read again from
        // stageInfo.
        foreach (var iter in maxEnemyCounts)
        {
            saveEnemyInfo.enemyCounts.Add(iter.Key, iter.Value.count);
        }
    }

    /// <summary>
    /// Enmey 생성
    /// </summary>
    /// <param name="id">EnemyInfoTable id</param>
    /// <param name="level">Enemy Level</param>
    /// <param name="pos">생성위치</param>
    public static NpcCharacter CreateEnemy(string id, int level, string tag, Vector3 pos)
    {
        var ability = TableMgr.GetEnemyInfo(id);

        // A model name with an underscore names a controller and a skin: "a_b" gives controller
        // "a" and skin "b". Without an underscore both use the whole name, and any parts after a
        // second underscore are dropped.
        string controllerName = ability.modalName;
        string skinName = ability.modalName;
        if (skinName.Contains("_"))
        {
            string[] sp = skinName.Split('_');
            controllerName = sp[0];
            skinName = sp[1];
        }

        // The yaw from Atan2(x, z) turns the new enemy toward the player on the horizontal plane.
        // A player 1 unit along +x gives Atan2(1, 0) = 90 degrees.
        Vector3 dir = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.transform.position - pos;
        var npcCharacter = CustomMathf.Instantiate<NpcCharacter>(ResourceMgr.GetCharacterController(controllerName), pos, Quaternion.AngleAxis(Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, Vector3.up));
        // The random skin is parented under the controller instance.
        CustomMathf.Instantiate<GameObject>(ResourceMgr.GetRandomCharacterSkin(skinName), npcCharacter.transform);
        npcCharacter.SetAbility(ability, id, level, tag);
        // Added before the instance check, so enemies made without an EnemyMgr still appear in
        // every query.
        enemyList.Add(npcCharacter);

        // Without an instance the enemy gets no position icon and no respawn data.
        if (Instance != null)
        {
            UIEnemyPositionIcon positionIcon = CustomMathf.Instantiate<UIEnemyPositionIcon>(Instance.enemyIcon, UICamera.eventHandler.transform);
            positionIcon.SetTarget(npcCharacter, id);
            npcCharacter.positionIcon = positionIcon;

            npcCharacter.GetComponent<NpcAI>().SetRespawnData(Instance.enmeyPointMgr, positionIcon, Instance.playerLangthTime);
        }

        return npcCharacter;
    }

    public static void SetEnemyTarget(PlayerCharacter target)
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].npcAI.targetCharacter = target;
        }
    }

    public static void SetEnemyExplosion(float force, Vector3 position, float radius)
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].ExplosionForce(force, position, radius);
        }
    }

    public static void EnemyDead(NpcCharacter enemy)
    {
        // Removal always happens. Score and the kill count change only after the game has started.
        enemyList.Remove(enemy);

        if (Instance.isIngameStart)
        {
            GameDataMgr.ingameData.playerInfo.score += enemy.score;
            EnemyMgr.Instance.EnemyDead(enemy.ability.Id);
        }
    }

    /// <summary>
    /// 모든 몬스터에 걸려있는 디버프 중지
    /// </summary>
    public static void EnemyDebuffClearAll()
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].DebuffClearAll();
        }
    }

    /// <summary>
    /// 해당 포인트에서 제일 가까운 몬스터 찾기
    /// </summary>
    /// <param name="targetPos">타겟 포인트</param>
    /// <param name="isPetOrder">펫이면 펫 오더 분류</param>
    /// <param name="excludes">제외할 몬스터</param>
    /// <returns></returns>
    public static NpcCharacter[] AreaFindEnemys(Vector3 targetPos, float radius, bool isPetOrder, params NpcCharacter[] excludes)
    {
        // Starts at int.MaxValue so the first enemy found sets the lowest petOrder.
        int maxPetOrder = int.MaxValue;

        List<NpcCharacter> findEnemys = new List<NpcCharacter>();
        for (int i = 0; i < enemyList.Count; i++)
        {
            var enemy = enemyList[i];
            if (excludes.Contains(enemy) || enemy.isDead)
            {
                continue;
            }

            // Comparing squared distance with squared radius avoids a square root. An enemy
            // exactly on the radius is left out.
            if ((enemy.transform.position - targetPos).sqrMagnitude < radius * radius)
            {
                if (isPetOrder && maxPetOrder > enemy.ability.petOrder)
                {
                    maxPetOrder = enemy.ability.petOrder;
                }
                findEnemys.Add(enemy);
            }
        }

        // Pet mode keeps only the in-range enemies that share the lowest petOrder: orders 3, 1, 2,
        // 1 return the two with 1. With nothing in range the result is an empty array in either
        // mode.
        if (isPetOrder)
        {
            List<NpcCharacter> petOrderEnemys = new List<NpcCharacter>();
            for (int i = 0; i < findEnemys.Count; i++)
            {
                if (findEnemys[i].ability.petOrder == maxPetOrder)
                {
                    petOrderEnemys.Add(findEnemys[i]);
                }
            }
            findEnemys = petOrderEnemys;
        }

        return findEnemys.ToArray();
    }

    public void GameStart()
    {
        isIngameStart = true;
    }

    public void GameEnd()
    {
        // Stops CreateProcess. Enemies are hidden but stay in enemyList.
        StopAllCoroutines();

        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 몬스터를 생성하고 필요한 컴포턴트를 설정
    /// </summary>
    /// <param name="id">SomsterId</param>
    /// <param name="level">몬스터 레벨</param>
    /// <param name="tag">몬스터 종류</param>
    void SettingEnemy(string id, int level, string tag)
    {
        // Spawn positions come from the point manager, so this needs Start to have created it.
        var enemy = CreateEnemy(id, level, tag, enmeyPointMgr.GetRandomPoint());
        enemy.DeadCallback = enemy.GetComponent<EnemyDeadDestroy>().EnemyDead;

        fieldEnemyCount++;
    }

    /// <summary>
    /// Enemycount로 몇마리 생성할건지 체크
    /// </summary>
    /// <param name="id">EneyInfoTable id Key </param>
    void EnemyCreateCheck(string id)
    {
        // This runs before fieldEnemyCount is decremented, so the dying enemy still counts. With
        // 11 on the field only the killed kind is replaced, one for one. With 10 or fewer, every
        // kind in the wave is topped up until count reaches totalCount. count starts at maxCount,
        // so maxCount 3 and totalCount 8 allow 5 later spawns.
        if (fieldEnemyCount > 10)
        {
            // An enemy left over from an earlier wave is not in the current one and is not replaced.
            EnemyCountInfo countInfo;
            if (maxEnemyCounts.TryGetValue(id, out countInfo) && countInfo.info.totalCount > countInfo.count)
            {
                SettingEnemy(countInfo.info.enemyId, countInfo.info.level, countInfo.info.tag);
                countInfo.count++;
            }
        }
        else
        {
            foreach (var iter in maxEnemyCounts)
            {
                var countInfo = iter.Value;
                while (countInfo.info.totalCount > countInfo.count)
                {
                    SettingEnemy(countInfo.info.enemyId, countInfo.info.level, countInfo.info.tag);
                    countInfo.count++;
                }
            }
        }
    }

    /// <summary>
    /// EnemyCount가 될때까지 몬스터 생성
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateProcess(Dictionary<string, int> dicEnemyCount)
    {
        // Polls each frame until GameStart or a resume sets the flag.
        while (!Instance.isIngameStart)
        {
            yield return 0;
        }

        // waveCount is the 0-based index of the wave being played or rested after.
        while (stageInfo.waveInfos.Count > waveCount)
        {
            // A nonzero value here means a resume was saved during the break, so setup is skipped
            // and only the rest of the break runs.
            if (waitingTime == 0)
            {
                GameDataMgr.ingameData.enemyInfo.waveCount = waveCount + 1;
                IngameUIMgr.Weave(waveCount + 1);
                StageInfo.WaveInfo waveInfo;
                // An index past the list logs an exception and ends the wave loop.
                try
                {
                    waveInfo = stageInfo.waveInfos[waveCount];
                }
                catch
                {
                    GoogleAnalyticsV3.getInstance().LogException("오버 웨이브 : " + waveCount, true);
                    break;
                }

                // Achievements fire as the 1-based wave 10 or 20 begins.
                if (GameDataMgr.ingameData.enemyInfo.waveCount == 10)
                {
                    //// 똑똑해보이는 자식 획득
                    string achievementId = "YOUR_ACHIEVEMENT_ID_WAVE_10";
                    GameDataMgr.UnlockingAchievement(achievementId);
                }
                else if (GameDataMgr.ingameData.enemyInfo.waveCount == 20)
                {
                    //// 깔끔한 자식 획득
                    string achievementId = "YOUR_ACHIEVEMENT_ID_WAVE_20";
                    GameDataMgr.UnlockingAchievement(achievementId);
                }

                // Only a fresh wave plays the sound, raises the kill target and drops the previous
                // wave's bookkeeping. The target is cumulative, so targets 10 and 15 end wave two
                // at 25 total kills.
                if (dicEnemyCount == null)
                {
                    NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_wave"));
                    nextEnemyCount += waveInfo.nextKillCount;
                    foreach (var iter in maxEnemyCounts)
                    {
                        iter.Value.Dispose();
                    }
                    maxEnemyCounts.Clear();
                }
                for (int i = 0; i < waveInfo.enemyInfos.Count; i++)
                {
                    StageInfo.EnemyInfo enemyInfo = waveInfo.enemyInfos[i];
                    // A repeated id is logged first, then Dictionary.Add throws, which ends this
                    // coroutine.
                    if (maxEnemyCounts.ContainsKey(enemyInfo.enemyId))
                    {
                        Debug.LogError(string.Format("Statge overlap Key : {0}, {1}", waveCount, enemyInfo.enemyId));
                    }
                    // count starts at maxCount for a fresh wave, or at the saved count on resume.
                    maxEnemyCounts.Add(enemyInfo.enemyId, new EnemyCountInfo() { info = enemyInfo, count = dicEnemyCount == null ? enemyInfo.maxCount : dicEnemyCount[enemyInfo.enemyId] });

                    // Restored enemies are already on the field, so only a fresh wave spawns its
                    // first maxCount.
                    if (dicEnemyCount == null)
                    {
                        // 최초 생성 카운드를 만큼 생성
                        for (int j = 0; j < enemyInfo.maxCount; j++)
                        {
                            SettingEnemy(enemyInfo.enemyId, enemyInfo.level, enemyInfo.tag);
                        }
                    }
                }
                // Waits for the cumulative kill total, which EnemyDead advances.
                while (nextEnemyCount > enemyCount)
                {
                    yield return 0;
                }

                waitingTime = 5;
            }

            if (dicEnemyCount != null)
            {
                // The saved counts apply to one wave only, so later waves start fresh.
                dicEnemyCount = null;
            }

            while (waitingTime > 0)
            {
                waitingTime -= Time.deltaTime;
                yield return 0;
            }
            // The countdown overshoots below zero, and the setup check needs exactly 0.
            waitingTime = 0;
            waveCount++;

            isEnemyShowIcon = false;
        }
    }

    void CurrentEnemyCheck(string id)
    {
        // Logs the localized name, spawn counts and kill counts for one id. The indexer throws if
        // the id is not in the current wave.
        var countInfo = maxEnemyCounts[id];
        Debug.Log(string.Format("{0} count : {1}", TableMgr.LocalizeString(TableMgr.GetEnemyInfo(countInfo.info.enemyId).nameId), countInfo.count));
        Debug.Log(string.Format("newxt count {0} : currnet count {1}", nextEnemyCount, enemyCount));
        Debug.Log(string.Format("tota; count {0} : currnet count {1}", countInfo.info.totalCount, countInfo.count));
    }

    /// <summary>
    /// Kill Count
    /// </summary>
    /// <param name="id">EnemyInfoTable id</param>
    public void EnemyDead(string id)
    {

        Debug.Log(enmeyPointMgr);
        // Kills before Start creates the point manager are ignored, since refills could not be
        // placed.
        if (enmeyPointMgr == null)
        {
            return;
        }

        // Runs before fieldEnemyCount drops, which sets the threshold EnemyCreateCheck sees.
        EnemyCreateCheck(id);
        enemyCount++;
        fieldEnemyCount--;


        GameDataMgr.ingameData.enemyInfo.enemyCount = enemyCount;

        IngameUIMgr.EnemyKill(enemyCount);

        // Fires on the kill that brings the running count to exactly 2000.
        if (enemyCount == 2000)
        {
            string achievementId = "YOUR_ACHIEVEMENT_ID_KILL_2000";
            GameDataMgr.UnlockingAchievement(achievementId);
        }
    }

    /// <summary>
    /// Enemyinfo와 Dictionary에 Enmey Max Count 컨테이너
    /// </summary>
    class EnemyCountInfo : Disposable
    {
        /// <summary>
        /// Stage entry for one enemy id in the current wave, supplying the id, level, tag, maxCount
        /// and totalCount used for spawning.
        /// </summary>
        public StageInfo.EnemyInfo info;
        /// <summary>
        /// info.totalCount와 비교해서 몬스터 리스폰 체크
        /// </summary>
        public int count;
    }
}
