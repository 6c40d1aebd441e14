using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code what a level's scene holds: blank textures, clips named for what they stand for,
/// and the objects that the game's scripts are wired to. The tests build their scenes here too.
/// </summary>
public static class Scene {
	public static GameObject Create(string name, Transform parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}
	
	public static Renderer AddRenderer(GameObject go, Material material) {
		Renderer renderer = (Renderer)go.AddComponent(typeof(Renderer));
		renderer.material = material ?? new Material();
		return renderer;
	}
	
	/// <summary>
	/// An Animation with a clip of the given length for each name; the first is its default clip.
	/// </summary>
	public static Animation AddAnimation(GameObject go, float length, params string[] clipNames) {
		Animation animation = (Animation)go.AddComponent(typeof(Animation));
		foreach (string clipName in clipNames) {
			AnimationClip clip = new AnimationClip();
			clip.name = clipName;
			clip.length = length;
			animation.AddClip(clip, clipName);
			if (animation.clip == null) {
				animation.clip = clip;
			}
		}
		return animation;
	}
	
	public static Camera CreateCamera(string name) {
		return (Camera)Create(name, null).AddComponent(typeof(Camera));
	}
	
	/// <summary>
	/// Pages named Page1, Page2, ... with blank textures, staying the given seconds.
	/// </summary>
	public static ComicInfo[] Pages(params float[] durations) {
		ComicInfo[] pages = new ComicInfo[durations.Length];
		for (int i = 0; i < pages.Length; i++) {
			pages[i] = new ComicInfo();
			pages[i].frame = new Texture2D();
			pages[i].frame.name = "Page" + (i + 1);
			pages[i].duration = durations[i];
		}
		return pages;
	}
	
	/// <summary>
	/// A comic player as the level holds it: a camera on its own object, and below it the page
	/// flip (a 1 s clip with its sampler), the loading animation (a 1 s "Take 001" with its
	/// sampler), the background, page and page back, and the borders.
	/// </summary>
	public static ComicPlayer CreateComicPlayer(string name, Camera gameCamera, Camera uiCamera, GameObject victoryScreenBlackBackground) {
		GameObject root = Create(name, null);
		root.AddComponent(typeof(Camera));
		ComicPlayer player = (ComicPlayer)root.AddComponent(typeof(ComicPlayer));
		player.gameCamera = gameCamera;
		player.uiCamera = uiCamera;
		player.victoryScreenBlackBackground = victoryScreenBlackBackground;
		player.comicMaterial = new Material();
		player.fadeMaterial = new Material();
		player.borderMaterial = new Material();
		
		player.comicAnimation = Create("PageFlip", root.transform);
		AddAnimation(player.comicAnimation, 1.0f, "PageFlip");
		player.animationSampler = (InGameAnimationSampler)player.comicAnimation.AddComponent(typeof(InGameAnimationSampler));
		
		player.loadingObject = Create("Loading", root.transform);
		AddAnimation(player.loadingObject, 1.0f, "Take 001");
		player.loadingAnimationSampler = (InGameLoadingAnimationSampler)player.loadingObject.AddComponent(typeof(InGameLoadingAnimationSampler));
		
		player.backgroundMaterialObject = Create("Background", root.transform);
		player.pageMaterialObject = Create("Page", root.transform);
		player.pageOtherSideMaterialObject = Create("PageOtherSide", root.transform);
		AddRenderer(player.backgroundMaterialObject, null);
		AddRenderer(player.pageMaterialObject, null);
		AddRenderer(player.pageOtherSideMaterialObject, null);
		
		player.leftBorderObject = Create("LeftBorder", root.transform);
		player.rightBorderObject = Create("RightBorder", root.transform);
		AddRenderer(player.leftBorderObject, player.borderMaterial);
		AddRenderer(player.rightBorderObject, player.borderMaterial);
		return player;
	}
	
	/// <summary>
	/// A road object with a child "Road" whose mesh is a strip three vertices wide (x -1, 0 and 1)
	/// with a row every unit along z, so its centre runs from z 0 to z rows - 1.
	/// </summary>
	public static GameObject CreateRoad(int rows) {
		GameObject road = Create("Level", null);
		GameObject strip = Create("Road", road.transform);
		
		Vector3[] vertices = new Vector3[rows * 3];
		List<int> triangles = new List<int>();
		for (int row = 0; row < rows; row++) {
			for (int column = 0; column < 3; column++) {
				vertices[row * 3 + column] = new Vector3(column - 1, 0, row);
				if (row + 1 < rows && column < 2) {
					int corner = row * 3 + column;
					triangles.AddRange(new int[] { corner, corner + 3, corner + 1, corner + 1, corner + 3, corner + 4 });
				}
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles.ToArray();
		((MeshFilter)strip.AddComponent(typeof(MeshFilter))).sharedMesh = mesh;
		return road;
	}
	
	/// <summary>
	/// An enemy type: static and animated objects, shadow and blood. The animated object carries
	/// the attack clips given, each lasting two seconds; the first is its default clip.
	/// </summary>
	public static EnemySetup CreateEnemyType(string name, float distanceFromCenter, params string[] attackClips) {
		EnemySetup type = (EnemySetup)Create(name, null).AddComponent(typeof(EnemySetup));
		type.enemyStatic = Create(name + "Static", null);
		AddRenderer(type.enemyStatic, null);
		type.enemyAnimated = Create(name + "Animated", null);
		AddAnimation(type.enemyAnimated, 2.0f, attackClips);
		type.enemyShadow = Create("EnemyShadow", null);
		type.enemyBloodPrefab = Create("EnemyBlood", null);
		type.hitTime = 0.6f;
		type.hit2Time = 0.4f;
		type.distanceFromCenter = distanceFromCenter;
		type.distanceFromCenter2 = distanceFromCenter + 0.5f;
		return type;
	}
	
	/// <summary>
	/// A level setup whose level 0 picks type i of the given types with weight probabilities[i].
	/// </summary>
	public static LevelSetup CreateLevelSetup(EnemySetup[] types, params float[] probabilities) {
		LevelSetup levelSetup = (LevelSetup)Create("LevelSetup", null).AddComponent(typeof(LevelSetup));
		levelSetup.enemies = types;
		levelSetup.levels = new LevelInfo[] { new LevelInfo() };
		levelSetup.levels[0].enemies = new LevelEnemyInfo[probabilities.Length];
		for (int i = 0; i < probabilities.Length; i++) {
			levelSetup.levels[0].enemies[i] = new LevelEnemyInfo();
			levelSetup.levels[0].enemies[i].enemyIndex = i;
			levelSetup.levels[0].enemies[i].probability = probabilities[i];
		}
		return levelSetup;
	}
}
