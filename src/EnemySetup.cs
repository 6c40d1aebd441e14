using UnityEngine;

/// <summary>
/// Per-type setup: hit times are normalized clip times, and the distances set the side offset for
/// each attack.
/// </summary>
public class EnemySetup : MonoBehaviour {
	public GameObject enemyStatic;
	public GameObject enemyAnimated;

	public GameObject enemyShadow;
	
	public GameObject enemyBloodPrefab;
	
	public float hitTime;
	public float hit2Time;	// In the new format, mobs can have most two difference attack routines, these define the time when the mob hits the player
	
	// Debug icon
	public GameObject noteEnemyPrefab;
	public GameObject noteEnemyEffectPrefab;
	
	public float distanceFromCenter = 1.0f;
	public float distanceFromCenter2 = 1.0f;
	public float failRate = 0.02f;
	
	public int score = 1;
}
