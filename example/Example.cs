using System;
using UnityEngine;

/// <summary>
/// Plays the host's part for one level: builds the scene in code, runs frames through the
/// stand-in's frame loop, and prints a line at each event.
/// </summary>
public static class Example {
	/// <summary>
	/// Real seconds per frame, so a 2 s page lasts 8 frames.
	/// </summary>
	private const float frameSeconds = 0.25f;
	private const float playerSpeed = 4.0f;
	
	public static void Main() {
		Camera gameCamera = Scene.CreateCamera("GameCamera");
		Camera uiCamera = Scene.CreateCamera("UICamera");
		GameObject victoryScreenBlackBackground = Scene.Create("VictoryScreenBlackBackground", null);
		Scene.AddRenderer(victoryScreenBlackBackground, null);
		victoryScreenBlackBackground.active = false;
		
		// 21 rows put the road's centre from z 0 to z 20, which the offset loop below covers.
		GameObject road = Scene.CreateRoad(21);
		GameCurve curve = new GameCurve(road);
		EnemySetup[] types = {
			Scene.CreateEnemyType("Skeleton", 1.5f, "Attack1", "Attack1Fail"),
			Scene.CreateEnemyType("Ghoul", 2.0f, "Attack1", "Attack1Fail", "Attack2", "Attack2Fail")
		};
		// Level 0 weighs Skeleton 0.6 and Ghoul 0.4.
		LevelSetup levelSetup = Scene.CreateLevelSetup(types, 0.6f, 0.4f);
		GameObject guiBackground = Scene.Create("GUIBackground", null);
		Scene.AddRenderer(guiBackground, null);
		guiBackground.AddComponent(typeof(GUIBackground));
		
		ComicPlayer intro = Scene.CreateComicPlayer("IntroComics", gameCamera, uiCamera, victoryScreenBlackBackground);
		ComicPlayer victory = Scene.CreateComicPlayer("VictoryComics", gameCamera, uiCamera, victoryScreenBlackBackground);
		AudioClip flipSound = new AudioClip();
		flipSound.name = "PageFlipSound";
		
		// The scene's first frame, then the level start: intro comics, and the victory player hidden.
		Host.RunFrame(frameSeconds);
		victory.Play(null, flipSound, false);
		intro.Play(Scene.Pages(2, 2, 2), flipSound, true);
		PlayComics(intro);
		Console.WriteLine("intro comics over: timeScale " + Time.timeScale + ", game camera on " + gameCamera.enabled);
		
		Enemies enemies = new Enemies();
		enemies.Start(levelSetup);
		Enemy[] placed = new Enemy[4];
		for (int i = 0; i < placed.Length; i++) {
			// Offsets 4, 7, 10 and 13; the flag is true for i 0 and 2.
			placed[i] = enemies.InsertEnemy(curve, 4 + 3 * i, i % 2 == 0);
			Console.WriteLine("enemy " + placed[i].enemyObject.name + " placed at offset " + placed[i].offset + ", position " + Format(placed[i].enemyObject.transform.localPosition));
		}
		
		// The offset grows by exactly 1 (4 × 0.25) per frame, which a float holds without error,
		// so the == test can match a whole-number offset.
		for (float offset = 0; offset <= 20; offset += playerSpeed * frameSeconds) {
			Host.RunFrame(frameSeconds);
			if (offset == placed[1].offset) {
				placed[1].SetIsHit();
				Console.WriteLine("enemy at offset " + placed[1].offset + " hit: " + placed[1].enemyObject.name);
			}
			float damageTime, damageWeight;
			Profiler.level.Open();
			enemies.Update(offset, playerSpeed, out damageTime, out damageWeight);
			if (damageWeight > 0) {
				Console.WriteLine("damage at offset " + offset + ": time " + damageTime.ToString("0.00") + ", weight " + damageWeight.ToString("0.00"));
			}
		}
		
		Texture2D credits = new Texture2D();
		credits.name = "Credits";
		victory.EnableCreditsAfterComic(credits);
		victory.Play(Scene.Pages(2, 2), flipSound, false);
		PlayComics(victory);
		Console.WriteLine("credits over at " + Time.realtimeSinceStartup + " s: timeScale " + Time.timeScale);
	}
	
	/// <summary>
	/// Runs frames until the player has torn itself down, printing each page it shows.
	/// </summary>
	private static void PlayComics(ComicPlayer player) {
		Texture shown = null;
		// Object's == treats a destroyed player as null, though the reference is still held.
		while (player != null) {
			Host.RunFrame(frameSeconds);
			if (player.pageMaterialObject != null && player.pageMaterialObject.renderer.enabled) {
				Texture page = player.pageMaterialObject.renderer.material.mainTexture;
				// Each new page is printed once; a null texture is skipped.
				if (page != shown && page != null) {
					Console.WriteLine("page " + page.name + " shown at " + Time.realtimeSinceStartup + " s");
				}
				shown = page;
			}
		}
	}
	
	private static string Format(Vector3 v) {
		return "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ", " + v.z.ToString("0.00") + ")";
	}
}
