using System.Collections.Generic;

/// <summary>
/// StageTable row: the stage's waves, each a list of enemy entries.
/// </summary>
public class StageInfo
{
    public string Id;
    public string nameId;
    public string sceneName;
    public List<WaveInfo> waveInfos;

    public class WaveInfo
    {
        public List<EnemyInfo> enemyInfos;
        /// <summary>
        /// Sum of the entries' totalCount: the kills that end the wave.
        /// </summary>
        public int nextKillCount;
    }

    public class EnemyInfo
    {
        public string enemyId;
        public int level;
        /// <summary>
        /// How many of this enemy the wave spawns in all.
        /// </summary>
        public int totalCount;
        /// <summary>
        /// How many spawn when the wave starts.
        /// </summary>
        public int maxCount;
        public string tag;
    }
}
