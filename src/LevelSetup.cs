using UnityEngine;

/// <summary>
/// One enemy type of a level and the weight it is picked with.
/// </summary>
[System.Serializable]
public class LevelEnemyInfo {
	public int enemyIndex;		// Into LevelSetup.enemies
	public float probability;
}

[System.Serializable]
public class LevelInfo {
	public LevelEnemyInfo[] enemies;
}

/// <summary>
/// The level's setup: its levels and the enemy types they pick from.
/// </summary>
public class LevelSetup : MonoBehaviour {
	public LevelInfo[] levels;
	public EnemySetup[] enemies;
}
