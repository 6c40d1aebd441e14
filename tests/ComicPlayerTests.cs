using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test wires a comic player as the level does, runs the scene's first frame, then plays
/// three 2 s pages with a 1 s flip, on 0.25 s frames.
/// </summary>
public class ComicPlayerTests : IDisposable {
	private const float frameSeconds = 0.25f;
	private readonly Camera gameCamera = Scene.CreateCamera("GameCamera");
	private readonly Camera uiCamera = Scene.CreateCamera("UICamera");
	private readonly GameObject victoryScreenBlackBackground = Scene.Create("VictoryScreenBlackBackground", null);
	private readonly ComicInfo[] pages = Scene.Pages(2, 2, 2);
	private readonly AudioClip flipSound = new AudioClip();
	private readonly ComicPlayer player;
	/// <summary>
	/// Comes from the AudioPlayer singleton, so its mute flag outlives a test; the constructor
	/// clears it so Play's muting starts from a known state.
	/// </summary>
	private readonly AudioSource secondaryAudio = AudioPlayer.GetInstance().secondarySource;
	
	public ComicPlayerTests() {
		Scene.AddRenderer(victoryScreenBlackBackground, null);
		secondaryAudio.mute = false;
		player = Scene.CreateComicPlayer("ComicPlayer", gameCamera, uiCamera, victoryScreenBlackBackground);
		Host.RunFrame(frameSeconds);
	}
	
	public void Dispose() {
		UnityEngine.Object.Destroy(player.gameObject);
		// Play sets the time scale to 0, so a test that stops mid-comic would otherwise leave the
		// clock frozen for the next test.
		Time.timeScale = 1;
	}
	
	private void Run(float seconds, bool keyOnLastFrame = false) {
		// Runs floor(seconds / 0.25) frames; 0.25 is exact in binary, so Run(1.0f) runs exactly
		// four frames, and anything under 0.25 runs none.
		for (float t = frameSeconds; t <= seconds; t += frameSeconds) {
			// The key is held only on the frame where the next step would pass the requested time,
			// so Run(1.0f, true) presses on the fourth frame.
			Host.RunFrame(frameSeconds, keyOnLastFrame && t + frameSeconds > seconds);
		}
	}
	
	/// <summary>
	/// Plays from the level start; the page clock starts on the third frame after Play.
	/// </summary>
	private void PlayLevelComics(ComicInfo[] comics) {
		player.Play(comics, flipSound, true);
		Run(3 * frameSeconds);
	}
	
	private Texture PageTexture { get { return player.pageMaterialObject.renderer.material.mainTexture; } }
	private Color PageColor { get { return player.pageMaterialObject.renderer.material.color; } }
	private AnimationState Flip { get { return player.comicAnimation.animation["PageFlip"]; } }
	
	[Fact]
	public void LevelStartComicsFlipEachPageAfterItsDurationThenRestoreTheGame() {
		player.Play(pages, flipSound, true);
		Assert.Equal(0, Time.timeScale);
		Assert.False(gameCamera.enabled || uiCamera.enabled);
		Assert.Same(pages[0].frame, PageTexture);
		Assert.Same(pages[1].frame, player.backgroundMaterialObject.renderer.material.mainTexture);
		Assert.True(secondaryAudio.mute);
		
		Run(3 * frameSeconds);
		Run(0.25f);
		// Four frames have run since Play, yet the clip stands at 0.75 s, three frames' worth.
		Assert.Equal(0.75f, player.loadingObject.animation["Take 001"].time);
		
		// Page 1 stays 2 s plus a flip's length; 0.25 s into page 2's slot the flip runs.
		Run(3.0f);
		Assert.Same(pages[0].frame, PageTexture);
		Assert.True(Flip.enabled);
		// The page and background colours are mid-blend while the flip runs.
		Assert.Equal(0.5f, PageColor.r);
		Assert.Equal(0.4375f, player.backgroundMaterialObject.renderer.material.color.r);
		
		Run(1.25f);
		Assert.False(Flip.enabled);
		Assert.Same(pages[1].frame, PageTexture);
		Assert.Equal(new Color(1, 1, 1, 1), PageColor);
		Assert.Same(pages[2].frame, player.backgroundMaterialObject.renderer.material.mainTexture);
		
		// After page 3's slot the closing flip fades the page out and the game comes back.
		Run(4.75f);
		Assert.Equal(1, Time.timeScale);
		Assert.True(gameCamera.enabled && uiCamera.enabled);
		// Unity's == reports destroyed objects as null, so this and the checks below pass once the
		// objects are destroyed.
		Assert.True(player.backgroundMaterialObject == null);
		Run(0.5f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), PageColor);
		
		Run(0.75f);
		Assert.True(player == null);
		Assert.True(player.pageMaterialObject == null);
		Assert.False(secondaryAudio.mute);
	}
	
	[Fact]
	public void LateComicsStopTheAudioAndFadeToBlackBeforeThePages() {
		// An empty page array leaves the player inactive and not playing.
		player.Play(new ComicInfo[0], flipSound, false);
		Assert.False(player.gameObject.active);
		Assert.False(player.IsPlaying());
		
		secondaryAudio.Play();
		// With false as the last argument, Play stops the audio and shows the fade material, and
		// the page renderer is off until the fade ends.
		player.Play(pages, flipSound, false);
		Assert.True(player.gameObject.active && player.comicAnimation.active);
		Assert.False(secondaryAudio.isPlaying);
		Assert.Same(player.fadeMaterial, player.backgroundMaterialObject.renderer.material);
		Assert.False(player.pageMaterialObject.renderer.enabled);
		
		Run(3 * frameSeconds);
		Run(1.0f);
		// One second in, the black background is half opaque.
		Assert.Equal(new Color(0, 0, 0, 0.5f), victoryScreenBlackBackground.renderer.material.color);
		
		Run(1.25f);
		Assert.NotSame(player.fadeMaterial, player.backgroundMaterialObject.renderer.material);
		Assert.True(player.pageMaterialObject.renderer.enabled);
		Assert.Same(pages[0].frame, PageTexture);
		Assert.Same(pages[1].frame, player.backgroundMaterialObject.renderer.material.mainTexture);
		Assert.False(victoryScreenBlackBackground.active);
		Assert.Equal(CameraClearFlags.SolidColor, player.camera.clearFlags);
		
		Run(4.5f);
		Assert.Same(pages[1].frame, PageTexture);
	}
	
	[Fact]
	public void KeyPressSkipsThePageSpeedsUpAFlipAndEndsOnTheLastPage() {
		ComicInfo[] twoPages = Scene.Pages(2, 2);
		PlayLevelComics(twoPages);
		Run(1.0f, true);
		Assert.True(Flip.enabled);
		
		// The skip moved the clock to the start of page 2's slot; a key during the flip makes it
		// run three times faster.
		Run(0.25f, true);
		Assert.Equal(0.5f, PageColor.r);
		// The key makes the flip run three times faster: one 0.25 s frame moves its clock by 0.75
		// s.
		Assert.Equal(0.75f, Flip.time);
		Run(0.5f);
		Assert.Same(twoPages[1].frame, PageTexture);
		
		Run(0.25f, true);
		Assert.Equal(1, Time.timeScale);
	}
	
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CreditsScrollAfterTheLastPageUntilAKeyOrTheirEnd(bool pressKey) {
		Texture2D credits = new Texture2D();
		player.EnableCreditsAfterComic(credits);
		PlayLevelComics(Scene.Pages(2, 2));
		
		Run(6.25f);
		float startY = player.backgroundMaterialObject.transform.localPosition.y;
		Assert.Equal(-9.5f, startY);
		Assert.Same(credits, player.backgroundMaterialObject.renderer.material.mainTexture);
		Run(1.25f);
		// The credits rise 0.375 in 1.25 s, 0.3 per second, even though the time scale is 0.
		Assert.Equal(startY + 0.375f, player.backgroundMaterialObject.transform.localPosition.y, 4);
		Assert.True(player.pageMaterialObject == null);
		Assert.True(player.IsPlaying());
		Assert.Equal(0, Time.timeScale);
		
		if (pressKey) {
			Run(0.25f, true);
		} else {
			// Without a key, the credits are still playing 59.5 s later and have ended within 0.75
			// s more.
			Run(59.5f);
			Assert.True(player.IsPlaying());
			Run(0.75f);
		}
		Assert.True(player == null);
		Assert.Equal(1, Time.timeScale);
		Assert.True(uiCamera.enabled);
		Assert.Equal(CameraClearFlags.SolidColor, uiCamera.clearFlags);
		Assert.True(victoryScreenBlackBackground.active);
	}
	
	[Fact]
	public void PausedTimeDoesNotCountAsPageTime() {
		PlayLevelComics(pages);
		Run(1.0f);
		
		// The game's pause stops the player's updates while real time goes on.
		player.OnPause(true);
		player.enabled = false;
		Run(10.0f);
		player.enabled = true;
		player.OnPause(false);
		
		// Only the 1.0 s before the pause and these 2.0 s count, 3.0 s in all, so the flip is
		// still off here and comes on one frame later.
		Run(2.0f);
		Assert.False(Flip.enabled);
		Run(0.25f);
		Assert.True(Flip.enabled);
		Assert.Same(pages[0].frame, PageTexture);
	}
	
	[Fact]
	public void IsPlayingFromPlayUntilTheComicsEnd() {
		Assert.False(player.IsPlaying());
		PlayLevelComics(pages);
		// A null Play while comics run leaves the player active and playing.
		player.Play(null, flipSound, true);
		Assert.True(player.gameObject.active);
		Assert.True(player.IsPlaying());
		
		Run(9.0f);
		Assert.True(player.IsPlaying());
		// The comics end 9.25 s after the page clock starts.
		Run(0.25f);
		Assert.False(player.IsPlaying());
	}
}
