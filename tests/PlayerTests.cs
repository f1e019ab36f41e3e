/*
 * Drives the player through one scenario per test on the shared engine and checks stats, timings
 * and screens. Each test begins with Stage, which resets time, equips the starting weapon and
 * loads a fresh stage. Zombie places enemies at fixed points and Sticks holds both joysticks until
 * they are changed. Drop and Die trigger a pickup or a lethal hit. Play.Seconds advances the game,
 * so every asserted duration is in game seconds at time scale one.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static PlayerCharacter Stage()
    {
        // Death tests leave Time.timeScale at zero, and the engine is shared, so it is put back to
        // one before any frames are played.
        Time.timeScale = 1f;
        Play.Boot();
        // Set before NewStage so the stage loads with this weapon equipped.
        GameDataMgr.playerData.equipWeaponID = "y1h";
        Play.NewStage();
        Play.Seconds(0.1f);
        return Play.Player;
    }

    static NpcCharacter Zombie(int level, Vector3 pos)
    {
        return EnemyMgr.CreateEnemy("zombie", level, "", pos);
    }

    /// <summary>
    /// Positions stay until the next call, so a held stick keeps acting on every frame played;
    /// Vector2.zero releases a stick.
    /// </summary>
    static void Sticks(Vector2 move, Vector2 aim)
    {
        JoystickController.Instance.moveJoystick.Position = move;
        JoystickController.Instance.directionJoystick.Position = aim;
    }

    [Fact]
    public void MoveStickMovesPlayerAimStickTurnsAndAttacksCameraFollows()
    {
        PlayerCharacter player = Stage();
        Vector3 camera = Camera.main.transform.position;

        Sticks(new Vector2(0f, 1f), Vector2.zero);
        Play.Seconds(0.5f);
        // Half a second of full up stick is expected to carry the player 2 to 3 units along z, and
        // the camera more than one unit after it.
        Assert.InRange(player.transform.position.z, 2f, 3f);
        Assert.True(Camera.main.transform.position.z > camera.z + 1f);

        // The aim stick alone, with move released, must turn the player to face +x and start the
        // attack.
        Sticks(Vector2.zero, new Vector2(1f, 0f));
        Play.Seconds(0.2f);
        Assert.True(player.transform.forward.x > 0.99f);
        Assert.True(JoystickController.Instance.isAttack);
        Assert.True(player.GetComponentInChildren<Animator>().GetBool("Attack"));
    }

    [Fact]
    public void MoveStickIsIgnoredWhileStunnedFetteredOrBelowThreshold()
    {
        PlayerCharacter player = Stage();
        // The aim stick is held as well, so isAttack staying false shows that the stun blocks
        // attacking as well as moving.
        Sticks(new Vector2(0f, 1f), new Vector2(1f, 0f));
        player.SetDebuff(Debuff.Stun, 0f, 1f);
        Play.Seconds(0.5f);
        Assert.Equal(0f, player.transform.position.z, 3);
        Assert.False(JoystickController.Instance.isAttack);
        player.DebuffClear(Debuff.Stun);

        player.SetDebuff(Debuff.Fetters, 0f, 1f);
        Play.Seconds(0.5f);
        Assert.Equal(0f, player.transform.position.z, 3);

        // These 0.6 seconds plus the 0.5 before make 1.1, past the 1 given to the fetters, so the
        // last stretch tests only that a quarter-deflected stick is ignored.
        Sticks(new Vector2(0f, 0.25f), Vector2.zero);
        Play.Seconds(0.6f);
        Assert.Equal(0f, player.transform.position.z, 3);
        // Fetters wear off after their time.
        Assert.Equal(Debuff.None, player.currentDebuffs);
    }

    [Fact]
    public void AttackClipShootsEnemiesInLineUpToPenetrationAndEachShotAddsHeat()
    {
        PlayerCharacter player = Stage();
        // Three level-1 zombies stand in a line at 5, 7 and 9 units ahead, each starting at 70
        // health, as the untouched third one confirms.
        NpcCharacter enemy = Zombie(1, new Vector3(0f, 0f, 5f));
        NpcCharacter behind = Zombie(1, new Vector3(0f, 0f, 7f));
        NpcCharacter third = Zombie(1, new Vector3(0f, 0f, 9f));
        Sticks(Vector2.zero, new Vector2(0f, 1f));
        Play.Seconds(0.04f);
        // Within 0.04 seconds the first zombie loses 20 or 30 and heat rises by 4 to 5.
        Assert.Contains(70 - enemy.Health, new[] { 20, 30 });
        Assert.InRange(player.Overheat, 4f, 5f);
        // Penetration 1: the shot goes through the first enemy into the next only.
        Assert.True(behind.Health < 70);
        Assert.Equal(70, third.Health);
    }

    [Fact]
    public void FullHeatLocksAttacksForOneSecond()
    {
        PlayerCharacter player = Stage();
        NpcCharacter enemy = Zombie(1, new Vector3(0f, 0f, 5f));
        // At 100 heat the lock holds for the whole 0.9 seconds: heat does not cool, nothing fires
        // and the zombie keeps 70. Another 0.2 seconds, 1.1 in all, passes the one-second lock and
        // the zombie is hit.
        player.SetOverheat(100f);
        Sticks(Vector2.zero, new Vector2(0f, 1f));
        Play.Seconds(0.9f);
        Assert.False(player.isAttackPossibility);
        Assert.Equal(100f, player.Overheat);
        Assert.Equal(70, enemy.Health);

        Play.Seconds(0.2f);
        Assert.True(enemy.Health < 70);
    }

    [Fact]
    public void SquirtWeaponHeatsWhileHeldAndBurnsEnemyInFront()
    {
        PlayerCharacter player = Stage();
        // Weapon and ability are swapped after the stage has loaded; the zombie stands 2.5 units
        // ahead, within reach.
        player.SetWeapon("f2m");
        player.SetAbility(TableMgr.GetCharacterInfo("Spu"));
        NpcCharacter enemy = Zombie(1, new Vector3(0f, 0f, 2.5f));
        Sticks(Vector2.zero, new Vector2(0f, 1f));
        Play.Seconds(1f);
        float heat = player.Overheat;
        // One second of holding is expected to give 10 to 21 heat and take at least 16 health
        // without killing the zombie.
        Assert.InRange(heat, 10f, 21f);
        Assert.InRange(enemy.Health, 1, 70 - 16);

        Sticks(Vector2.zero, Vector2.zero);
        Play.Seconds(0.5f);
        // Released for half a second, heat must fall by more than 4, which means it cools faster
        // than 8 per second once attacking stops.
        Assert.True(player.Overheat < heat - 4f);
    }

    static void Drop(string id)
    {
        // The drop is created on the player so it is picked up within the next frames; Unity's
        // overloaded == reports a destroyed object as null, which shows the pickup consumed it.
        DropItem item = CustomMathf.Instantiate<DropItem>(ResourceMgr.GetDropItem("DropItem"), Play.Player.transform.position);
        item.SetData(TableMgr.GetItemInfo(EItemType.Drop, id));
        Play.Seconds(0.1f);
        Assert.True(item == null);
    }

    [Fact]
    public void DropsHealCoolOrAddGold()
    {
        PlayerCharacter player = Stage();
        GameDataMgr.ingameData.playerInfo.gold = 0;
        player.Health = 100;
        // Health goes from 100 to 120, then to 200, the full health a fresh stage starts with.
        Drop("drop001");
        Assert.Equal(120, player.Health);
        Drop("drop003");
        Assert.Equal(200, player.Health);

        // Nothing cools while full heat locks attacks, so only the drop lowers it.
        player.SetOverheat(100f);
        Drop("drop004");
        Assert.Equal(90f, player.Overheat);

        // Gold is zeroed first, so the 50 comes from this drop alone.
        Drop("drop008");
        Assert.Equal(50, GameDataMgr.ingameData.playerInfo.gold);
    }

    [Fact]
    public void HitLowersHealthByDamageLessDefenceFlooredAtZero()
    {
        PlayerCharacter player = Stage();
        // 200 - (12 - 2) = 190 means a defence of 2; the hit of 1 gives 1 - 2 = -1, floored at
        // zero, so health stays at 190.
        player.Hit(12, HitType.Normal);
        Assert.Equal(190, player.Health);
        player.Hit(1, HitType.Normal);
        Assert.Equal(190, player.Health);
    }

    [Fact]
    public void RecoveryRegrowsHealthEveryFiveSecondsAndSnapsToMax()
    {
        PlayerCharacter player = Stage();
        // No waves: an enemy reaching the player within the ten seconds would hit it.
        EnemyMgr.Instance.GameEnd();
        // At these levels recovery gives 2 health per tick: 190 holds through 4.9 seconds and
        // becomes 192 just past the fifth second.
        player.SetAbilityLevelUp(2, 2, 2, 0);
        player.Hit(12, HitType.Normal);
        Play.Seconds(4.9f);
        Assert.Equal(190, player.Health);
        Play.Seconds(0.2f);
        Assert.Equal(192, player.Health);

        // 199 + 2 would pass the 200 maximum, so the tick stops at 200.
        player.Health = 199;
        Play.Seconds(5f);
        Assert.Equal(200, player.Health);

        // A lethal hit with recovery grows no health while dead.
        GameDataMgr.ingameData.playerInfo.revaivalCount = 0;
        // With no revivals left the 1000 hit kills the player outright, and five more seconds must
        // not raise health from 0.
        player.Hit(1000, HitType.Normal);
        Play.Seconds(5.1f);
        Assert.Equal(0, player.Health);
    }

    /// <summary>
    /// Sets how many revivals remain, then a 1000 hit kills a player who starts a fresh stage with
    /// 200 health.
    /// </summary>
    static void Die(int revivals)
    {
        GameDataMgr.ingameData.playerInfo.revaivalCount = revivals;
        Play.Player.Hit(1000, HitType.Normal);
    }

    [Fact]
    public void DeathPausesOnRevivalChoiceAndRevivalBringsPlayerBackInvincible()
    {
        PlayerCharacter player = Stage();
        Die(3);
        RevivalSelection revival = IngameMgr.Instance.revialSelection;
        Assert.True(player.isDead);
        Assert.True(revival.gameObject.activeSelf);
        // The popup shows the count of 3 from before the death, the stored count has already
        // dropped to 2, and the game is paused.
        Assert.EndsWith(": 3", revival.lbCount.text);
        Assert.Equal(2, GameDataMgr.ingameData.playerInfo.revaivalCount);
        Assert.Equal(0f, Time.timeScale);

        // Reviving resumes time and hides the popup. After 3 seconds the player is alive and
        // invincible, so a 100 hit leaves 200, and 5 more seconds end the invincibility.
        revival.ClickRevival(0);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(revival.gameObject.activeSelf);
        Play.Seconds(3f);
        Assert.False(player.isDead);
        Assert.True(player.isInvincible);
        player.Hit(100, HitType.Normal);
        Assert.Equal(200, player.Health);
        Play.Seconds(5f);
        Assert.False(player.isInvincible);
    }

    [Fact]
    public void MinigunRevivalSwapsToTheMinigunFormAndBack()
    {
        PlayerCharacter player = Stage();
        Die(3);
        // Choice 1 brings in the alternative character and turns off the player's collider; 20
        // seconds later that character is gone, the collider is back and the player is still
        // invincible.
        IngameMgr.Instance.revialSelection.ClickRevival(1);
        PlayerMgr playerMgr = SingletonMonoBehaviour<PlayerMgr>.Instance;
        Play.Seconds(3f);
        Assert.NotNull(playerMgr.alternativeCharacter);
        Assert.False(player.characterCollider.enabled);

        Play.Seconds(20f);
        Assert.Null(playerMgr.alternativeCharacter);
        Assert.True(player.characterCollider.enabled);
        Assert.True(player.isInvincible);
    }

    [Fact]
    public void ResultOnGiveUpOrNoRevivalsRecordsRankingBanksGoldAndOkLoadsLobby()
    {
        Stage();
        // With one revival left the popup appears, and giving up goes to the result with time
        // running again.
        Die(1);
        IngameMgr.Instance.revialSelection.ClickGiveUp();
        Assert.True(IngameMgr.isResult);
        Assert.Equal(1f, Time.timeScale);

        Stage();
        GameDataMgr.playerData.gold = 100;
        GameDataMgr.ingameData.playerInfo.gold = 40;
        GameDataMgr.ingameData.playerInfo.score = 987654;
        // With no revivals left the result shows straight away: the score is shown and ranked, and
        // the stage's 40 gold is added to the 100 held, giving 140.
        Die(0);
        Assert.True(IngameMgr.isResult);
        Assert.False(IngameMgr.Instance.revialSelection.gameObject.activeSelf);
        Assert.True(IngameMgr.Instance.result.gameObject.activeSelf);
        Assert.Equal("987654", IngameMgr.Instance.result.lbScore.text);
        Assert.Contains(GameDataMgr.rankingDatas, r => r.score == 987654);
        Assert.Equal(140, GameDataMgr.playerData.gold);

        // OK loads the lobby within 1.5 seconds.
        IngameMgr.Instance.result.ClickOk();
        Play.Seconds(1.5f);
        Assert.Equal((int)GameDataMgr.Scene.Lobby, Application.loadedLevel);
    }

    [Fact]
    public void LevelUpsRaiseWeaponCharacterAndSkillStats()
    {
        PlayerCharacter player = Stage();
        // Each call sets four levels at once, and the asserts pin what each set gives: weapon
        // damage 32, maximum and current health 260, move speed 6.
        player.SetAbilityLevelUp(1, 2, 1, 3);
        Assert.Equal(32, player.GetComponentInChildren<Weapon>().damage);

        player.SetAbilityLevelUp(2, 2, 1, 2);
        Assert.Equal(260, player.MaxHealth);
        Assert.Equal(260, player.Health);
        player.SetAbilityLevelUp(2, 2, 3, 4);
        Assert.Equal(6f, player.moveSpeed, 3);

        // A level-5 zombie 3 units away is left at 10 health by one Skill1 at these levels.
        NpcCharacter enemy = Zombie(5, new Vector3(0f, 0f, 3f));
        player.SetAbilityLevelUp(4, 0, 0, 2);
        player.Skill1();
        Assert.Equal(10, enemy.Health);
    }

    [Fact]
    public void EnemyExperienceLevelsPlayerUpAndKeepsTheRest()
    {
        Stage();
        GameDataMgr.IngamePlayerInfo info = GameDataMgr.ingameData.playerInfo;
        NpcCharacter enemy = Zombie(1, new Vector3(0f, 0f, 20f));
        // Level 0 with 85 exp: one level-1 zombie adds 10, as the second case shows, so 95 pays
        // for two levels costing 90 in all and leaves 5.
        info.level = 0;
        info.exp = 85;
        PlayerAbilityMgr.EnemyDead(enemy);
        Assert.Equal(2, info.level);
        Assert.Equal(5, info.exp);

        // At level 15 the level stays where it is and the 10 is kept, taking exp from 5 to 15.
        info.level = 15;
        PlayerAbilityMgr.EnemyDead(enemy);
        Assert.Equal(15, info.level);
        Assert.Equal(15, info.exp);
    }

    [Fact]
    public void SkillHitsEnemiesNearThePlayerOnly()
    {
        PlayerCharacter player = Stage();
        // One zombie is 3 units to the side and one is 15 ahead, both at 70; Skill1 leaves the
        // near one at 10 and does not reach the far one.
        NpcCharacter near = Zombie(1, new Vector3(3f, 0f, 0f));
        NpcCharacter far = Zombie(1, new Vector3(0f, 0f, 15f));
        player.Skill1();
        Assert.Equal(10, near.Health);
        Assert.Equal(70, far.Health);
    }
}
