/*
 * Places one enemy beside the road curve and drives its attack. It starts as a static object from
 * its type's static pool. When the player comes close enough that the attack's normalized time
 * falls between 0 and 1, UpdateAnimation swaps it for an animated pooled object and sets the clip
 * time from player progress. SetIsHit switches to the fail clip and adds blood, and Clear returns
 * the object to whichever pool currently owns it.
 */
using System;
using UnityEngine;

public class Enemy {
	public float offset;
	public GameObject enemyObject;
	public float ddx;
	private AnimationState attackState;
	private GameEnemyInfo enemyInfo;
	private float hitTime;
	private string attackName;
	private string attackFailName;
	
	private bool isHit;
	
	private bool isStaticMesh = true;
	/// <summary>
	/// Index of enemyObject in the pool chosen by isStaticMesh; it changes when the static object
	/// is swapped for an animated one.
	/// </summary>
	private int pooledEnemyIndex = -1;
		
	public GameObject bloodPrefab;
	
	internal Enemy(bool rightSide, GameEnemyInfo enemyInfo_) {
		this.enemyInfo = enemyInfo_;
		this.enemyObject = enemyInfo.staticEnemyPool.GetObject(out pooledEnemyIndex);
		
		_addShadow(enemyObject);
		
		
		int randomize = 0;
		
		// If all possible enemies have same count of animations.. we can pick randomly.
		if(enemyInfo.info.enemyAnimated.animation.GetClipCount() >= 4) {
			randomize = Rand.RandInt(2);
		}
		
		if(randomize == 0) {
			ddx = enemyInfo.info.distanceFromCenter;
			hitTime = enemyInfo.info.hitTime;
			attackName = "Attack1";
			attackFailName = "Attack1Fail";
		} else {
			ddx = enemyInfo.info.distanceFromCenter2;
			hitTime = enemyInfo.info.hit2Time;
			attackName = "Attack2";
			attackFailName = "Attack2Fail";
		}
		
		// A negative distance puts the enemy on the left of the road.
		this.ddx = this.ddx * (rightSide ? 1 : -1);
	}
	
	public float GetIconFailRate() {
		return enemyInfo.info.failRate;
	}
	
	public int GetIconScore() {
		return enemyInfo.info.score;
	}
	
	public GameObject GetIconPrefab() {
		return enemyInfo.info.noteEnemyPrefab;
	}
	
	public GameObject GetIconEffectPrefab() {
		return enemyInfo.info.noteEnemyEffectPrefab;
	}
	
	private void _addShadow(GameObject _enemyObject) {
		// Pooled objects may already carry a shadow from earlier use; if so, it is reused rather
		// than instantiated again.
		Transform shadowObj = _enemyObject.transform.Find("EnemyShadow(Clone)");
		if(shadowObj == null) {
			shadowObj = ((GameObject)MonoBehaviour.Instantiate(enemyInfo.info.enemyShadow
				, new Vector3(0, 0.02f, 0)
				, Quaternion.identity)).transform;
		} else {
			shadowObj.localPosition = new Vector3(0, 0.02f, 0);
		}
		
		shadowObj.parent = _enemyObject.transform;
	}
	
	public void SetIsHit() {
		// A repeat call only logs the error and still runs.
		if(isHit) Debug.LogError("Invalid state");
		this.isHit = true;
		// attackState is null while the mesh is static; in that case UpdateAnimation picks the
		// fail clip later from isHit.
		if( attackState != null ) {
			AnimationState failAnimation = enemyObject.animation[attackFailName];
			failAnimation.wrapMode = WrapMode.ClampForever;
			enemyObject.animation.CrossFade( failAnimation.name , 0.1f , PlayMode.StopSameLayer );
			attackState.speed = 1.0f;
			attackState = failAnimation;
		}
		
		GameObject bloodGO = (GameObject)MonoBehaviour.Instantiate(enemyInfo.info.enemyBloodPrefab);
		bloodGO.transform.parent = enemyObject.transform;		// Blood is parented to enemys... might not be a really smart thing to do..
		bloodGO.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
	}
	
	// offset for the road
	public void SetOffset(float value, GameCurve gameCurve) {
		this.offset = value;
		float x, y, z;
		gameCurve.GetElevation(offset, out x, out y, out z);
		float nextx, nexty, nextz;
		// The forward direction comes from two curve samples kDT apart, and side = normal ×
		// forward, so ddx moves across the road. The enemy faces -side when on the right and side
		// when on the left.
		gameCurve.GetElevation(offset + GameCurve.kDT, out nextx, out nexty, out nextz);
		
		Vector3 dir = new Vector3(nextx - x, nexty - y, nextz - z);
		Vector3 normal = gameCurve.GetNormal(offset);
		Vector3 side = Vector3.Cross(normal, dir);
		side.Normalize();
		Vector3 position = new Vector3(x, y, z) + side * ddx;
		enemyObject.transform.localPosition = position;
		enemyObject.transform.localRotation = Quaternion.LookRotation((ddx < 0) ? side : -side, normal);
	}
	
	public void UpdateAnimation(float currentOffset, float playerMovementSpeed, out float damageNormalizedTime, out float damageWeight) {
		
		float speed = enemyInfo.animationLength * playerMovementSpeed;
		// The hit time lines up with the player reaching the enemy: at currentOffset == offset the
		// result is hitTime. For example, with a 2 s clip, movement speed 0.5 and hitTime 0.4, a
		// player 0.3 before the enemy gives 0.4 - 0.3 = 0.1.
		float normalizedTime = ((currentOffset - offset) / speed) + hitTime;
		
		if ((normalizedTime > 0.0f) && (normalizedTime < 1.0f)) {
			
			if(isStaticMesh) {
				int tmpIndexRef = pooledEnemyIndex;
				
				GameObject tempEnemyReference = enemyInfo.enemyPool.GetObject(out pooledEnemyIndex);
				tempEnemyReference.transform.localPosition = enemyObject.transform.localPosition;
				tempEnemyReference.transform.localRotation = enemyObject.transform.localRotation;
				
				// The static object is released only after its transform has been copied.
				enemyInfo.staticEnemyPool.ReleaseObject(tmpIndexRef);
				
				enemyObject = tempEnemyReference;
				
				enemyObject.animation.Stop();
				
				attackState = ( enemyObject.animation[isHit?attackFailName:attackName] );
				
				if(attackState == null) {
					Debug.LogError(enemyObject.name);
				}
				
				attackState.wrapMode = WrapMode.ClampForever;
				attackState.enabled = true;
				attackState.weight = 1.0f;

				if(enemyObject.animation[!isHit?attackFailName:attackName] == null) {
					Debug.LogError(enemyObject.name);
				}
				
				// Disables the clip not in use so only one attack plays.
				enemyObject.animation[!isHit?attackFailName:attackName].enabled = false;
				enemyObject.animation.Sample();
				
				isStaticMesh = false;
			}
			if(attackState != null) attackState.normalizedTime = normalizedTime;
		}
		
		if(isHit) {
			damageNormalizedTime = damageWeight = 0.0f;
		} else {
			// Damage window: a player 0.2 past the enemy gives 0.3 and weight 0.7, falling to 0 at
			// 0.9 past. Enemies that have been hit deal no damage.
			damageNormalizedTime = currentOffset - offset + 0.1f;
			if ((damageNormalizedTime > 0.0f) && (damageNormalizedTime < 1.0f)) {
				damageWeight = 1.0f - damageNormalizedTime;
			} else {
				damageWeight = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Enemies.Update calls this after removing the enemy from its list.
	/// </summary>
	public void Clear() {
		// Releases the current index into the pool the current object came from.
		(isStaticMesh ? enemyInfo.staticEnemyPool : enemyInfo.enemyPool).ReleaseObject(pooledEnemyIndex);
	}
}
