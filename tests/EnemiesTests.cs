using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies on a road that runs from z 20 (offset 0) to z 0, so the right side is -x. Skeletons
/// stand 1.5 from the centre with two clips, ghouls 2 (or 2.5 for their second attack) with four;
/// attack clips last 2 s and hit at normalized time 0.6.
/// </summary>
public class EnemiesTests {
	private readonly GameCurve curve = new GameCurve(Scene.CreateRoad(21));
	private readonly EnemySetup[] types = {
		Scene.CreateEnemyType("Skeleton", 1.5f, "Attack1", "Attack1Fail"),
		Scene.CreateEnemyType("Ghoul", 2.0f, "Attack1", "Attack1Fail", "Attack2", "Attack2Fail")
	};
	
	private static void AssertNear(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 4);
		Assert.Equal(expected.y, actual.y, 4);
		Assert.Equal(expected.z, actual.z, 4);
	}
	
	private static Vector3 Forward(GameObject go) {
		return go.transform.localToWorldMatrix.MultiplyVector(new Vector3(0, 0, 1));
	}
	
	private Enemies StartEnemies(LevelSetup levelSetup) {
		Enemies enemies = new Enemies();
		enemies.Start(levelSetup);
		return enemies;
	}
	
	[Fact]
	public void StartFillsInactivePoolsSizedByProbability() {
		LevelSetup levelSetup = Scene.CreateLevelSetup(types, 0.5f, 0.25f);
		StartEnemies(levelSetup);
		
		GameObject[] pooled = levelSetup.gameObject.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject).ToArray();
		Assert.Equal(2, pooled.Count(go => go.name == "SkeletonAnimated(Clone)"));
		Assert.Equal(11, pooled.Count(go => go.name == "SkeletonStatic(Clone)"));
		Assert.Equal(1, pooled.Count(go => go.name == "GhoulAnimated(Clone)"));
		Assert.Equal(6, pooled.Count(go => go.name == "GhoulStatic(Clone)"));
		Assert.All(pooled, go => Assert.False(go.active));
	}
	
	[Fact]
	public void InsertEnemyPicksByNormalizedWeightAndStandsBesideTheRoadFacingIt() {
		LevelSetup levelSetup = Scene.CreateLevelSetup(types, 0.5f, 0.25f);
		Enemies enemies = StartEnemies(levelSetup);
		
		// Seed 13 draws 0.518: a skeleton once the weights are normalized to 2/3 and 1/3.
		int[] seeds = { 13, 8, 0 };
		for (int i = 0; i < seeds.Length; i++) {
			UnityEngine.Random.seed = seeds[i];
			float pick = UnityEngine.Random.value;
			float attack = UnityEngine.Random.value;
			UnityEngine.Random.seed = seeds[i];
			bool rightSide = i % 2 == 0;
			
			Enemy enemy = enemies.InsertEnemy(curve, 5 + i, rightSide);
			
			bool skeleton = pick <= 2.0f / 3.0f;
			float distance = skeleton ? 1.5f : (attack < 0.5f ? 2.0f : 2.5f);
			float side = rightSide ? -1 : 1;
			Assert.Equal(skeleton ? "SkeletonStatic(Clone)" : "GhoulStatic(Clone)", enemy.enemyObject.name);
			Assert.True(enemy.enemyObject.active);
			Assert.Same(levelSetup.transform, enemy.enemyObject.transform.parent);
			AssertNear(new Vector3(side * distance, 0, 15 - i), enemy.enemyObject.transform.localPosition);
			AssertNear(new Vector3(-side, 0, 0), Forward(enemy.enemyObject));
			AssertNear(new Vector3(0, 0.02f, 0), enemy.enemyObject.transform.Find("EnemyShadow(Clone)").localPosition);
		}
	}
	
	[Fact]
	public void UpdateSwapsInAnimatedEnemiesReportsTheHeaviestDamageAndReleasesPassedOnes() {
		Enemies enemies = StartEnemies(Scene.CreateLevelSetup(types, 1.0f, 0.0f));
		Enemy first = enemies.InsertEnemy(curve, 5.0f, true);
		Enemy second = enemies.InsertEnemy(curve, 5.5f, false);
		GameObject firstStatic = first.enemyObject;
		float time, weight;
		
		// Movement speed 0.5 times the 2 s clip makes the attack span one unit of road.
		enemies.Update(4.5f, 0.5f, out time, out weight);
		Assert.Equal("SkeletonAnimated(Clone)", first.enemyObject.name);
		Assert.False(firstStatic.active);
		AssertNear(firstStatic.transform.localPosition, first.enemyObject.transform.localPosition);
		Assert.True(first.enemyObject.animation["Attack1"].enabled);
		Assert.Equal(0.1f, first.enemyObject.animation["Attack1"].normalizedTime, 4);
		Assert.Equal("SkeletonStatic(Clone)", second.enemyObject.name);
		
		enemies.Update(5.6f, 0.5f, out time, out weight);
		Assert.Equal(0.7f, second.enemyObject.animation["Attack1"].normalizedTime, 4);
		Assert.Equal(0.2f, time, 4);
		Assert.Equal(0.8f, weight, 4);
		
		Enemy third = enemies.InsertEnemy(curve, 8.5f, true);
		Assert.Same(firstStatic, third.enemyObject);
		GameObject firstAnimated = first.enemyObject;
		enemies.Update(7.6f, 0.5f, out time, out weight);
		Assert.False(firstAnimated.active);
		Assert.True(second.enemyObject.active);
		enemies.Update(8.1f, 0.5f, out time, out weight);
		Assert.Same(firstAnimated, third.enemyObject);
		
		// An enemy passed in one step, before its attack window, goes back to the static pool.
		GameObject skippedStatic = enemies.InsertEnemy(curve, 12.0f, false).enemyObject;
		enemies.Update(15.0f, 0.5f, out time, out weight);
		enemies.Update(15.0f, 0.5f, out time, out weight);
		Assert.False(skippedStatic.active);
	}
	
	[Fact]
	public void HitEnemiesPlayTheFailClipBleedAndDealNoDamage() {
		Enemies enemies = StartEnemies(Scene.CreateLevelSetup(types, 1.0f, 0.0f));
		Enemy animated = enemies.InsertEnemy(curve, 5.0f, true);
		Enemy stillStatic = enemies.InsertEnemy(curve, 5.2f, false);
		float time, weight;
		enemies.Update(4.5f, 0.5f, out time, out weight);
		
		animated.SetIsHit();
		stillStatic.SetIsHit();
		Assert.True(animated.enemyObject.animation["Attack1Fail"].enabled);
		Assert.False(animated.enemyObject.animation["Attack1"].enabled);
		AssertNear(new Vector3(0, 1, 0), animated.enemyObject.transform.Find("EnemyBlood(Clone)").localPosition);
		
		enemies.Update(5.15f, 0.5f, out time, out weight);
		Assert.Equal(0.0f, weight);
		Assert.Equal(0.75f, animated.enemyObject.animation["Attack1Fail"].normalizedTime, 4);
		Assert.True(stillStatic.enemyObject.animation["Attack1Fail"].enabled);
		Assert.False(stillStatic.enemyObject.animation["Attack1"].enabled);
		Assert.Equal(0.55f, stillStatic.enemyObject.animation["Attack1Fail"].normalizedTime, 4);
	}
	
	[Fact]
	public void FindPathReadsTheRoadMeshIntoTheGivenObjectsSpace() {
		// The road object and its strip are turned a quarter each way, so the strip still runs
		// along world +z, which the walk starts on, but along -x in the road object's space.
		GameObject road = Scene.CreateRoad(5);
		road.transform.localPosition = new Vector3(10, 2, -1);
		road.transform.localRotation = Quaternion.LookRotation(new Vector3(1, 0, 0), new Vector3(0, 1, 0));
		Transform strip = road.transform.Find("Road");
		strip.localPosition = new Vector3(0, 0, 3);
		strip.localRotation = Quaternion.LookRotation(new Vector3(-1, 0, 0), new Vector3(0, 1, 0));
		
		Vector3[] path, normals;
		Vector3 beginSide, endSide;
		ExtractPath.FindPath(road, out path, out normals, out beginSide, out endSide);
		
		Assert.Equal(5, path.Length);
		for (int i = 0; i < path.Length; i++) {
			AssertNear(new Vector3(i - 4, 0, 3), path[i]);
			AssertNear(new Vector3(0, 1, 0), normals[i]);
		}
		AssertNear(new Vector3(0, 0, 1), beginSide);
		AssertNear(new Vector3(0, 0, 1), endSide);
		
		// Through GameCurve: offsets are held at the ends, and an enemy between two points
		// stands at the interpolated point, right of the road.
		GameCurve roadCurve = new GameCurve(road);
		float x, y, z;
		roadCurve.GetElevation(-1.0f, out x, out y, out z);
		AssertNear(path[0], new Vector3(x, y, z));
		roadCurve.GetElevation(9.0f, out x, out y, out z);
		AssertNear(path[4], new Vector3(x, y, z));
		Enemy enemy = StartEnemies(Scene.CreateLevelSetup(types, 1.0f, 0.0f)).InsertEnemy(roadCurve, 1.5f, true);
		AssertNear(new Vector3(-2.5f, 0, 1.5f), enemy.enemyObject.transform.localPosition);
	}
}
