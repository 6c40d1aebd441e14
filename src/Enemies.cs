/*
 * Keeps the current level's enemy types, each with a normalized spawn probability and two object
 * pools, and spawns enemies by weighted random pick. Each frame it advances their animations,
 * reports the strongest damage and drops enemies left behind. Start must run before InsertEnemy.
 */
using System;
using System.Collections;
using UnityEngine;

internal class GameEnemyInfo {
	public EnemySetup info;
	public DynamicObjectPool enemyPool;
	public DynamicObjectPool staticEnemyPool;
	public float probability;
	public float animationLength;
	
	/// <summary>
	/// Always reports true, so every type counts as available.
	/// </summary>
	public bool HasAvailable() {
		return true;
	}
}

public class Enemies {
	GameEnemyInfo[] enemyInfos;
	
	ArrayList enemies = new ArrayList();
	
	private Enemy GetEnemy(int index) {
		return (Enemy) enemies[index];
	}
	
	public Enemy InsertEnemy(GameCurve gameCurve, float offset, bool rightSide) {
		// Pick some probablilistic, and available
		GameEnemyInfo availableInfo = null;
		
		//First see what kind of mob will be selected
		float rand = UnityEngine.Random.value;
		// Cumulative pick: with probabilities 0.2, 0.5, 0.3 and rand 0.6, the sums run 0.2 then
		// 0.7, so the second type is chosen. If rand exceeds every running total, the last type is
		// used.
		float aggregatedProbability = 0.0f;
		foreach (GameEnemyInfo info in enemyInfos) {
			if(info.HasAvailable()) {
				availableInfo = info;
			}
			aggregatedProbability += info.probability;
			if (rand <= aggregatedProbability && availableInfo != null)
				break;
		}
		
		Enemy enemy = new Enemy(rightSide, availableInfo);
		enemy.SetOffset(offset, gameCurve);
		enemies.Add(enemy);
		return enemy;
	}
	
	public void Start(LevelSetup levelSetup) {

		// Only the first level entry is read.
		LevelEnemyInfo[] levelEnemyInfos = levelSetup.levels[0].enemies;
		enemyInfos = new GameEnemyInfo[levelEnemyInfos.Length];
		float sumOfProbabilities = 0.0f;
		
		for(int i=0;i<levelEnemyInfos.Length;i++)
		{
			LevelEnemyInfo levelEnemyInfo = levelEnemyInfos[i];
			GameEnemyInfo gameEnemyInfo = new GameEnemyInfo();
			
			EnemySetup enemyInfo = levelSetup.enemies[levelEnemyInfo.enemyIndex];
			gameEnemyInfo.info = enemyInfo;
			gameEnemyInfo.animationLength = enemyInfo.enemyAnimated.animation.clip.length;
			
			gameEnemyInfo.probability = levelEnemyInfo.probability;
			sumOfProbabilities += gameEnemyInfo.probability;
			
			// Pool sizes use the raw probability before normalization; for example, 0.5 gives 1 +
			// 1 = 2 animated and 1 + 10 = 11 static objects.
			gameEnemyInfo.enemyPool = new DynamicObjectPool(enemyInfo.enemyAnimated, 1 + (int)(3.0f * levelEnemyInfo.probability), levelSetup);
			gameEnemyInfo.staticEnemyPool = new DynamicObjectPool(enemyInfo.enemyStatic, 1 + (int)(20.0f * levelEnemyInfo.probability), levelSetup);
			enemyInfos[i] = gameEnemyInfo;
		}
		
		// Normalize probabilities
		for(int i=0;i<levelEnemyInfos.Length;i++)
		{
			// Divides by the sum so the cumulative total used by InsertEnemy ends at 1.
			enemyInfos[i].probability /= sumOfProbabilities;
		}
	}
	
	// Check for enemies, work if remove the enemies what go away behind from camera..
	public void Update(float currentOffset
		, float movementSpeed
		, out float maxDamageNormalizedTime
		, out float maxDamageWeight) {
		
		Profiler.level.Close();
		
		float damageNormalizedTime;
		float damageWeight;
		// Reports the time of the enemy with the largest damage weight, or zeros if none has
		// weight.
		maxDamageWeight = maxDamageNormalizedTime = 0.0f;
		
		Profiler.levelEnemies.Open();
		
		foreach (Enemy e in enemies) {
			e.UpdateAnimation(currentOffset, movementSpeed, out damageNormalizedTime, out damageWeight);
			if (damageWeight > maxDamageWeight) {
				maxDamageWeight = damageWeight;
				maxDamageNormalizedTime = damageNormalizedTime;
			}
		}
		
		Profiler.levelEnemies.Close();
		
		Profiler.levelRemoveEnemies.Open();
		
		// Only the first enemy in the list is checked, so at most one is removed per call, once it
		// is more than 2.5 behind.
		if (enemies.Count > 0) {
			Enemy enemy = GetEnemy(0);
			if (enemy.offset < (currentOffset - 2.5f)) {
				enemies.Remove(enemy);
				enemy.Clear();
			}
		}
		
		Profiler.levelRemoveEnemies.Close();
	}
}
