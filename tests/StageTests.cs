/*
 * Checks that a fresh stage starts with 200 health, a Gun and no enemies, and that the first wave
 * of three arrives within five seconds.
 */
using UnityEngine;
using Xunit;

public class StageTests
{
    [Fact]
    public void StageStartsFromSavedEquipmentAndCountdownStartsFirstWave()
    {
        Play.NewStage();
        Assert.Equal(200, Play.Player.Health);
        Assert.IsType<Gun>(Play.Player.GetComponentInChildren<Weapon>());
        Assert.Empty(Play.Enemies());

        Play.Seconds(5f);
        Assert.Equal(1, GameDataMgr.ingameData.enemyInfo.waveCount);
        Assert.Equal(3, Play.Enemies().Length);
    }
}
