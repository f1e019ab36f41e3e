/*
 * Drives enemy waves, spawn points, AI, damage and debuffs through the stub engine's frame loop.
 * QuietStage stops the wave manager right after a stage starts, so only enemies a test spawns are
 * present. WithWaves swaps the current stage's waves for zombie-only ones and restores them and
 * timeScale in a finally block. Play.Seconds and Scenes.Frame advance time, PlayerHits counts
 * frames in which the player lost health, and the health numbers count down from the player's 200.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    // A stage whose waves never start: only the test's own enemies are on the field.
    static void QuietStage()
    {
        // 0.1 s of frames runs before GameEnd, so the stage is already running when its waves are
        // stopped.
        Play.NewStage();
        Play.Seconds(0.1f);
        EnemyMgr.Instance.GameEnd();
    }

    /// <summary>
    /// Level 1 with the Normal tag. z comes first because most tests place enemies only along the z
    /// axis in front of the player.
    /// </summary>
    static NpcCharacter Spawn(string id, float z, float x = 0f)
    {
        return EnemyMgr.CreateEnemy(id, 1, "Normal", new Vector3(x, 0f, z));
    }

    // Frames in which the player's health fell.
    static int PlayerHits(float seconds)
    {
        int hits = 0;
        // A hit counts once per frame however much health it took, so two hits landing in one
        // frame count as one.
        for (float time = 0f; time < seconds; time += Scenes.step)
        {
            int health = Play.Player.Health;
            Scenes.Frame();
            if (Play.Player.Health < health) hits++;
        }
        return hits;
    }

    static void Blaze(Character character)
    {
        // Each call adds one more blaze with the same arguments. The debuff test stacks blazes by
        // calling this repeatedly.
        character.SetDebuff(Debuff.Blaze, 1f, 0f, 0f, 0f, 1f);
    }

    static Color Tint(Character character)
    {
        // Reads the tint of the first skinned mesh under the character, which the debuff tests use
        // to see which debuff is shown.
        return character.GetComponentInChildren<SkinnedMeshRenderer>().material.GetColor("_Color");
    }

    // Plays on zombie-only waves of (total, first) counts; the stage table is put back after.
    static void WithWaves(int waves, int total, int first, System.Action test)
    {
        Play.Boot();
        StageInfo stage = TableMgr.GetStageInfo(GameDataMgr.playerData.stageID);
        List<StageInfo.WaveInfo> saved = stage.waveInfos;
        // One EnemyInfo object is shared by every wave. A wave needs total kills to advance, and
        // total 0 gives waves with no entries that advance at once.
        StageInfo.EnemyInfo zombie = new StageInfo.EnemyInfo { enemyId = "zombie", level = 1, totalCount = total, maxCount = first };
        stage.waveInfos = Enumerable.Range(0, waves).Select(i => new StageInfo.WaveInfo
        {
            nextKillCount = total,
            enemyInfos = Enumerable.Repeat(zombie, total > 0 ? 1 : 0).ToList()
        }).ToList();
        // Restoring in finally keeps the swapped waves and a raised timeScale from leaking into
        // later tests when an assert throws.
        try
        {
            test();
        }
        finally
        {
            stage.waveInfos = saved;
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void WaveSpawnsFirstCountsRefillsKillsThenPausesBeforeTheNext()
    {
        Play.NewStage();
        Play.Seconds(5f);
        IngameUIMgr hud = IngameUIMgr.Instance;
        Assert.Equal("1", hud.lbWave.text);
        Assert.Equal(3, Play.Enemies().Length);
        Assert.All(Play.Enemies(), enemy => Assert.Equal("Normal", enemy.NpcTag));
        Play.Enemies()[0].Hit(1000, HitType.Normal);
        // 3 of the wave's 4 zombies are up at once, so killing one brings in the fourth and the
        // field stays at 3.
        Assert.Equal(3, Play.Enemies().Length);
        foreach (NpcCharacter enemy in Play.Enemies()) enemy.Hit(1000, HitType.Normal);
        // Four kills meet wave 1's nextKillCount of 4.
        Assert.Equal("4", hud.lbEnemyKill.text);

        // No enemy appears in the 4.5 s pause. Within the next second wave 2 starts with 4 on the
        // field.
        Play.Seconds(4.5f);
        Assert.Empty(Play.Enemies());
        Play.Seconds(1f);
        Assert.Equal("2", hud.lbWave.text);
        Assert.Equal(4, Play.Enemies().Length);
    }

    [Fact]
    public void AboveTenOnFieldOnlyTheKilledOneIsReplaced()
    {
        WithWaves(1, 14, 12, () =>
        {
            Play.NewStage();
            Play.Seconds(5f);
            Assert.Equal(12, Play.Enemies().Length);
            Play.Enemies()[0].Hit(1000, HitType.Normal);
            // With 14 in all and 12 at once, the first kill brings in the 13th and the second the
            // 14th. The third kill has nothing left to bring in, so the field drops to 11.
            Assert.Equal(12, Play.Enemies().Length);
            Play.Enemies()[0].Hit(1000, HitType.Normal);
            Play.Enemies()[0].Hit(1000, HitType.Normal);
            Assert.Equal(11, Play.Enemies().Length);

            // A kill of a type the wave does not hold counts and replaces nothing.
            Spawn("officer", 30f).Hit(1000, HitType.Normal);
            Assert.Equal("4", IngameUIMgr.Instance.lbEnemyKill.text);
            Assert.Equal(11, Play.Enemies().Length);
        });
        // Continued, the restored enemies count as on the field: a kill replaces only its own.
        WithWaves(1, 16, 12, () =>
        {
            Play.NewStage();
            Play.Seconds(5f);
            Play.QuitAndContinue();
            Play.Enemies()[0].Hit(1000, HitType.Normal);
            Assert.Equal(12, Play.Enemies().Length);
            // Dropping the saved snapshot makes the next test start a new stage instead of
            // continuing this one.
            GameDataMgr.CancelIngameData();
        });
    }

    [Fact]
    public void Waves10And20AndThe2000thKillReportAchievements()
    {
        // The stage has four waves: twenty empty ones stand in, played ten times fast.
        WithWaves(20, 0, 0, () =>
        {
            Social.reportedProgress.Clear();
            Play.NewStage();
            Time.timeScale = 10f;
            Play.Seconds(14f);
            Assert.Equal("20", IngameUIMgr.Instance.lbWave.text);
            // The kill count starts from zero here, so 1999 kills stay one short and only the two
            // wave achievements are reported.
            for (int i = 0; i < 1999; i++) EnemyMgr.Instance.EnemyDead("zombie");
            Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_WAVE_10", "YOUR_ACHIEVEMENT_ID_WAVE_20" }, Social.reportedProgress);
            EnemyMgr.Instance.EnemyDead("zombie");
            Assert.Equal("YOUR_ACHIEVEMENT_ID_KILL_2000", Social.reportedProgress.Last());
        });
    }

    [Fact]
    public void SpawnPointsAreOutOfViewSkipOccupiedAndTakeLongOffScreenEnemies()
    {
        QuietStage();
        EnemyPointMgr points = EnemyPointMgr.Create();
        Vector3[] free = points.GetPoints();
        foreach (Vector3 point in free)
        {
            Vector3 view = Camera.main.WorldToViewportPoint(point);
            Assert.Equal(0f, point.y, 2);
            // Each free point lies on the ground and outside the 0 to 1 viewport range on at least
            // one axis.
            Assert.True(view.x < 0f || view.x > 1f || view.y < 0f || view.y > 1f);
        }

        Spawn("zombie", free[0].z, free[0].x);
        Play.Seconds(0.1f);
        // After a short step, the point with an enemy on it drops out of the free list, and 50
        // random draws never give it.
        Assert.Equal(free.Length - 1, points.GetPoints().Length);
        for (int i = 0; i < 50; i++) Assert.NotEqual(free[0], points.GetRandomPoint());
        // With every point occupied, any point is given.
        foreach (Vector3 point in free) Spawn("zombie", point.z, point.x);
        Play.Seconds(0.1f);
        Assert.Empty(points.GetPoints());
        Assert.Contains(points.GetRandomPoint(), free);

        // Off screen past its limit, an enemy moves to a point.
        NpcCharacter zombie = Spawn("zombie", 100f);
        Play.Seconds(9f);
        // After 9 s the far enemy is still more than 60 away. Within 1.5 s more it has been moved
        // to within 5 units of a spawn point.
        Assert.True(zombie.transform.position.z > 60f);
        Play.Seconds(1.5f);
        Assert.Contains(free, point => (point - zombie.transform.position).magnitude < 5f);
    }

    [Fact]
    public void EnemyChasesStopsAndAttacksOnTimerOfficerHolds()
    {
        QuietStage();
        NpcCharacter zombie = Spawn("zombie", 8f);
        Play.Seconds(1f);
        // After 1 s the zombie from z 8 has closed in but not reached the player.
        Assert.InRange(zombie.transform.position.z, 2f, 7f);
        Assert.Equal(3, PlayerHits(7.5f));
        // The zombie stops short of the player, between z 1 and 1.5, and lands 3 timed hits in 7.5
        // s.
        Assert.InRange(zombie.transform.position.z, 1f, 1.5f);

        QuietStage();
        Spawn("officer", 1.2f);
        // The officer starts already in range. It lands one hit in the first 5 s and one more in
        // the next 1.5 s.
        Assert.Equal(1, PlayerHits(5f));
        Assert.Equal(1, PlayerHits(1.5f));
    }

    [Fact]
    public void ChargerBumpHurtsKnocksBackAndStunsAndExploderBlowsUp()
    {
        QuietStage();
        NpcCharacter charger = Spawn("charger", 6f);
        Play.Seconds(3f);
        // The charger has not moved after 3 s. Within 1.7 s more it has charged to within 3 of the
        // player.
        Assert.Equal(6f, charger.transform.position.z, 2);
        Play.Seconds(1.7f);
        Assert.InRange(charger.transform.position.z, 0f, 3f);
        // The slide covers the knockback's 0.3.
        Assert.Equal(-0.3f, Play.Player.transform.position.z, 1);
        // The bump costs 21 health and stuns. The stun is gone within 2.5 s.
        Assert.Equal(200 - 21, Play.Player.Health);
        Assert.Equal(Debuff.Stun, Play.Player.currentDebuffs);
        Play.Seconds(2.5f);
        Assert.Equal(Debuff.None, Play.Player.currentDebuffs);

        QuietStage();
        NpcCharacter boomer = Spawn("boomer", 1.5f);
        NpcCharacter zombie = Spawn("zombie", 3f, 2f);
        Play.Seconds(0.5f);
        // The boomer at 1.5 blows up within 0.5 s and is removed, costing 33 health and pushing
        // the zombie at x 2 along +x.
        Assert.DoesNotContain(boomer, Play.Enemies());
        Assert.Equal(200 - 33, Play.Player.Health);
        Assert.True(zombie.GetComponent<Rigidbody>().velocity.x > 0f);
    }

    [Fact]
    public void MeleeAndGunHitOnceAndAcidHurtsWhoStandsInIt()
    {
        QuietStage();
        Spawn("zombie", 1.2f);
        Spawn("gunner", -5f);
        Play.Seconds(1f);
        // One melee hit (10) and one gun hit (5) land within the second, each only once.
        Assert.Equal(200 - 10 - 5, Play.Player.Health);

        QuietStage();
        Spawn("spitter", 5f);
        Assert.Equal(0, PlayerHits(1.2f));
        // The spitter lands no hit in the first 1.2 s and two in the next 0.9 s.
        Assert.Equal(2, PlayerHits(0.9f));
        Play.Player.transform.position = new Vector3(5f, 0f, 0f);
        // The player is moved away from where the acid landed, so standing elsewhere takes no
        // hits.
        Assert.Equal(0, PlayerHits(1f));
    }

    [Fact]
    public void HitShowsNumbersAndKillScoresLevelsUpAndSinks()
    {
        Play.NewStage();
        Play.Seconds(5f);
        GameDataMgr.IngamePlayerInfo info = GameDataMgr.ingameData.playerInfo;
        info.score = 0;
        // The kill's experience takes 25 past a level up with 5 left over, as the asserts below
        // expect.
        info.exp = 25;
        info.level = 0;
        NpcCharacter zombie = Play.Enemies()[0];
        zombie.Hit(5, HitType.Normal);
        zombie.Hit(7, HitType.Normal, true);
        zombie.Hit(0, HitType.Normal);
        // Zero damage shows no number, so three hits give two messages. The hit passed true still
        // counts fully, 5 + 7 = 12.
        Assert.Equal(2, Object.FindObjectsOfType(typeof(UICaracterMessage)).Length);
        Assert.Equal(zombie.MaxHealth - 12, zombie.Health);

        zombie.Hit(zombie.Health, HitType.Normal);
        Assert.Equal(zombie.score, info.score);
        Assert.Equal(1, info.level);
        Assert.Equal(5, info.exp);
        Play.Seconds(2.5f);
        Assert.True(zombie.transform.position.y < 0f);
        Play.Seconds(1f);
        // The equality is the engine's overloaded one, which becomes true once the sunk body is
        // destroyed.
        Assert.True(zombie == null);
    }

    [Fact]
    public void DamageOverTimeStacksTicksFasterEndsAndFreezingSlows()
    {
        QuietStage();
        NpcCharacter enemy = Spawn("oppressor", 30f);
        enemy.SetDebuff(Debuff.Poison, 2f, 0f);
        Assert.Equal(Color.green, Tint(enemy));
        Play.Seconds(4.2f);
        // Over 4.2 s the poison takes 6 health and ends, and the tint returns to white.
        Assert.Equal(enemy.MaxHealth - 6, enemy.Health);
        Assert.Equal(Debuff.None, enemy.currentDebuffs);
        Assert.Equal(Color.white, Tint(enemy));

        int health = enemy.Health;
        Blaze(enemy);
        Blaze(enemy);
        Play.Seconds(2f);
        // Two blazes applied together cost 2 over the 2 s.
        Assert.Equal(health - 2, enemy.Health);
        enemy.SetDebuff(Debuff.Poison, 0f, 0f);
        // Poison added during a blaze keeps the red tint, so blaze is shown over poison.
        Assert.Equal(Color.red, Tint(enemy));
        for (int i = 0; i < 3; i++)
        {
            Blaze(enemy);
            Play.Seconds(1.1f);
        }
        Blaze(enemy);
        health = enemy.Health;
        Play.Seconds(2f);
        // A blaze added every 1.1 s stacks and ticks faster: after four stacks, 2 s cost 5 to 6
        // health.
        Assert.InRange(health - enemy.Health, 5, 6);
        Play.Seconds(2.1f);
        // The wait lets the blazes end. A second freeze within the first's time turns the enemy
        // blue and halves its animation speed, which is back to 1 within 4 s.
        enemy.SetDebuff(Debuff.Freezing, 1f, 0f);
        Play.Seconds(1.1f);
        enemy.SetDebuff(Debuff.Freezing, 1f, 0f);
        Assert.Equal(Color.blue, Tint(enemy));
        Play.Seconds(1f);
        Assert.Equal(0.5f, enemy.animationSlow, 2);
        Play.Seconds(4f);
        Assert.Equal(1f, enemy.animationSlow, 2);
    }

    [Fact]
    public void SlowKeepsStrongestAndLongestZonesHoldTillLastExit()
    {
        QuietStage();
        NpcCharacter enemy = Spawn("oppressor", 30f);
        enemy.SetDebuff(Debuff.Slow, 0.5f, 20f);
        enemy.SetDebuff(Debuff.Slow, 0.8f, 5f);
        Play.Seconds(1f);
        // Of the two overlapping slows, moveSlow holds the stronger 0.5, and both are gone within
        // 3 s.
        Assert.Equal(0.5f, enemy.moveSlow, 2);
        Assert.Equal(Debuff.Slow, enemy.currentDebuffs);
        Play.Seconds(2f);
        Assert.Equal(Debuff.None, enemy.currentDebuffs);
        Assert.Equal(1f, enemy.moveSlow, 2);

        enemy.DebuffColliderEnter(Debuff.Slow);
        enemy.DebuffColliderEnter(Debuff.Slow);
        enemy.SetDebuff(Debuff.Slow, 0.5f, 0f);
        enemy.DebuffColliderExit(Debuff.Slow);
        // Zone entries are counted: two enters need two exits before the slow clears, even with a
        // direct slow set in between.
        Assert.Equal(Debuff.Slow, enemy.currentDebuffs);
        enemy.DebuffColliderExit(Debuff.Slow);
        Assert.Equal(Debuff.None, enemy.currentDebuffs);
    }

    [Fact]
    public void AreaCallsKeepRadiusPetOrderAndExcludesAndReachEveryEnemy()
    {
        QuietStage();
        NpcCharacter zombie = Spawn("zombie", 3f);
        NpcCharacter officer = Spawn("officer", 5f);
        NpcCharacter gunner = Spawn("gunner", 20f);
        // With false, both enemies within 10 come in spawn order. With true, a single one comes,
        // the first not in the exclude list, so a larger radius reaches the gunner.
        Assert.Equal(new[] { zombie, officer }, EnemyMgr.AreaFindEnemys(Vector3.zero, 10f, false));
        Assert.Equal(new[] { zombie }, EnemyMgr.AreaFindEnemys(Vector3.zero, 10f, true));
        Assert.Equal(new[] { officer }, EnemyMgr.AreaFindEnemys(Vector3.zero, 10f, true, zombie));
        Assert.Equal(new[] { gunner }, EnemyMgr.AreaFindEnemys(Vector3.zero, 30f, true, zombie, officer));

        EnemyMgr.SetEnemyExplosion(20f, new Vector3(0f, 0f, 18f), 5f);
        Assert.True(gunner.GetComponent<Rigidbody>().velocity.z > 0f);
        // The blast at z 18 with radius 5 pushes the gunner at 20 away along +z and leaves the
        // officer at 5 still.
        Assert.Equal(Vector3.zero, officer.GetComponent<Rigidbody>().velocity);
        officer.SetDebuff(Debuff.Freezing, 1f, 0f);
        Play.Seconds(1.1f);
        officer.SetDebuff(Debuff.Freezing, 1f, 0f);
        Play.Seconds(0.1f);
        zombie.SetDebuff(Debuff.Poison, 1f, 0f);
        Blaze(gunner);
        EnemyMgr.EnemyDebuffClearAll();
        Assert.Equal(Debuff.None, zombie.currentDebuffs | gunner.currentDebuffs);

        Scenes.Frame();
        Play.Player.transform.position = new Vector3(20f, 0f, 0f);
        EnemyMgr.SetEnemyTarget(null);
        Play.Seconds(0.5f);
        // With no target set, the gunner stays at x 0 although the player moved to x 20. Given the
        // player again, it starts moving toward +x.
        Assert.Equal(0f, gunner.transform.position.x, 2);
        EnemyMgr.SetEnemyTarget(Play.Player);
        Play.Seconds(0.5f);
        Assert.True(gunner.transform.position.x > 0.5f);
        // Clearing a freeze restores its speed.
        Assert.Equal(1f, officer.animationSlow, 2);
    }
}
