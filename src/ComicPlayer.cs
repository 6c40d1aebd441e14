/*
 * Plays a sequence of comic pages while the game is frozen, so all timing uses real time. Play
 * stores the pages and sets up one of two entry paths. Update then counts framesPrerender frames
 * before InitializeComics starts the clock. Each frame Update turns elapsed real time, less paused
 * time, into a page index and an offset within that page, and SetCurrentTexture starts the flip
 * sound and animation whenever the page changes. After the last page, LastComic either scrolls a
 * credits texture or plays a final flip, and the object destroys itself when that finishes.
 */
using UnityEngine;

public class ComicPlayer : MonoBehaviour
{
	public Camera gameCamera;
	public Camera uiCamera;
	public GameObject comicAnimation;
	public InGameAnimationSampler animationSampler;
	public GameObject backgroundMaterialObject;
	public GameObject pageMaterialObject;
	public GameObject pageOtherSideMaterialObject;
	public GameObject loadingObject;
	public InGameLoadingAnimationSampler loadingAnimationSampler;
	public Material comicMaterial;
	public Material fadeMaterial;
	public GameObject victoryScreenBlackBackground;
	public Material borderMaterial;
	public GameObject leftBorderObject;
	public GameObject rightBorderObject;
	
	/// <summary>
	/// Update calls counted in the idle branch before InitializeComics records fStartTime, so the
	/// clock starts only after these frames have been drawn.
	/// </summary>
	private const int framesPrerender = 3;
	
#region Local Variables
	private bool bPlaying;
	private bool bPlayingCredits;
	private float fStartTime;
	private float fPauseStartTime;
	/// <summary>
	/// Real seconds spent paused, which Update subtracts from elapsed time. Play resets it, and so
	/// does the fade stage when it restarts the clock.
	/// </summary>
	private float fPauseTimeAccumulated;
	/// <summary>
	/// Set by SetCurrentTexture when the page changes. While it is set, Update fades the outgoing
	/// page and waits for the flip animation to stop before moving the new page to the front and
	/// clearing the flag.
	/// </summary>
	private bool bChangeWillBeRequired;
	
	private Vector3	initialLoadingObjectPosition;
	
	private ComicInfo[] localComicData;
	private Texture2D currentTexture;
	private AudioClip comicFlipSound;
	private int framesPrerendered;
	/// <summary>
	/// Chosen by Play. True runs the loading-animation entry with both cameras off; false runs a
	/// two-second fade over the victory background first.
	/// </summary>
	private bool levelInitiation;
	/// <summary>
	/// Set by Play and cleared by LastComic's final-page path or at the end of credits. It makes
	/// repeat Play calls return early and keeps IsPlaying true through the prerender frames.
	/// </summary>
	private bool queuedToStart;
	
	private bool creditsAfterComics;
	private Texture creditsTexture;
	private float timeCreditsStarted;

	/// <summary>
	/// True during the opening two-second fade of the late entry path; page timing begins only
	/// after it ends.
	/// </summary>
	private bool lateComicFadeStage;
	
	/// <summary>
	/// Holds the background's own material while fadeMaterial stands in for it during the late
	/// fade; Update puts it back when the fade ends.
	/// </summary>
	private Material tempBackgroundMaterial;
	
	/// <summary>
	/// Set by LastComic when no credits follow. Update then only fades the last page during the
	/// flip and destroys the object once the animation stops.
	/// </summary>
	private bool finalPageAnimationInitiated;

#endregion

	
	// Use this for initialization
	void Start()
	{
		finalPageAnimationInitiated = false;
		creditsAfterComics = false;
		
		queuedToStart = false;
		bPlaying = false;
		bChangeWillBeRequired = false;
		framesPrerendered = 0;
		bPlayingCredits = false;
		lateComicFadeStage = false;
		fPauseStartTime = 0.0f;
		fPauseTimeAccumulated = 0.0f;
		
		borderMaterial.renderQueue = 0;
		borderMaterial.color = new Color(0,0,0,1);
		
		pageOtherSideMaterialObject.renderer.material.color = new Color(0,0,0,1);
	}
	
	void InitializeComics() {
		// Play left the loading animation sampled at its last frame, so the level-start path plays
		// it back in reverse from there.
		if(levelInitiation) {
			loadingObject.animation.playAutomatically = false;
			loadingObject.animation.Play("Take 001");
			loadingAnimationSampler.EnableSamplingAndPlayReversed(true);
		}
		
		fStartTime = Time.realtimeSinceStartup;
		bPlaying = true;
	}
	
	public void EnableCreditsAfterComic(Texture texCredits) {
		// Only the first credits texture is kept. Later calls are ignored until LastComic clears
		// the flag when it starts the credits.
		if(creditsAfterComics == false) {
			creditsAfterComics = true;
			creditsTexture = texCredits;
		}
	}
	
	/// <summary>
	/// Returns false during the final-page flip, because LastComic clears queuedToStart and
	/// bPlaying before that animation runs.
	/// </summary>
	public bool IsPlaying() {
		if(queuedToStart)
			return true;
		if(bPlaying)
			return true;
		if(bPlayingCredits)
			return true;
		
		return false;
	}
	
	public void Play(ComicInfo[] comics, AudioClip comicFlipSound, bool bLevelInitiation) {
		if(queuedToStart)
			return;
		
		// A null or empty list hides the whole hierarchy and returns before time is frozen or
		// anything is queued.
		if(comics == null || comics.Length == 0) {
			gameObject.SetActiveRecursively(false);
			return;
		}

		queuedToStart = true;
		
		fPauseTimeAccumulated = 0.0f;
		fPauseStartTime = 0.0f;
		
		levelInitiation = bLevelInitiation;
		if(bLevelInitiation) {
			gameObject.SetActiveRecursively(true);
			
			// Places the loading animation at its end and samples it, so the object shows the
			// final pose until InitializeComics plays it reversed.
			AnimationState animState = loadingObject.animation["Take 001"];
			animState.time = loadingObject.animation.clip.length;
			loadingObject.animation.Play("Take 001");
			loadingObject.animation.Sample();
			
			pageMaterialObject.renderer.material.mainTexture = comics[0].frame;
			// This path reads comics[1], so it needs at least two pages.
			backgroundMaterialObject.renderer.material.mainTexture = comics[1].frame;
			
			gameCamera.enabled = false;
			uiCamera.enabled = false;
		} else {
			
			gameObject.SetActiveRecursively(true);
			
			// Late path: hide the page and swap the background to fadeMaterial, which is
			// transparent black with no texture, keeping the real material for later.
			lateComicFadeStage = true;
			pageMaterialObject.renderer.enabled = false;
			tempBackgroundMaterial = backgroundMaterialObject.renderer.material;
			fadeMaterial.color = new Color(0,0,0,0);
			backgroundMaterialObject.renderer.material = fadeMaterial;
			backgroundMaterialObject.renderer.material.mainTexture = null;
			
			pageOtherSideMaterialObject.renderer.enabled = false;
			// Draws the page's back side one queue before the page itself.
			pageOtherSideMaterialObject.renderer.material.renderQueue = pageMaterialObject.renderer.material.renderQueue - 1;

			victoryScreenBlackBackground.active = true;
			victoryScreenBlackBackground.renderer.material.color = new Color(0,0,0,0);
			
			borderMaterial.color = new Color(0,0,0,0);
			leftBorderObject.renderer.enabled = false;
			rightBorderObject.renderer.enabled = false;
			
			AudioPlayer.GetInstance().StopAll();
		}
		
		localComicData = comics;
		// Freezes the game; LastComic or the end of credits sets it back to 1.
		Time.timeScale = 0;

		// Page 0 is recorded as current, so the first SetCurrentTexture call with it plays no
		// flip.
		currentTexture = comics[0].frame;

		gameObject.AddComponent(typeof(AudioSource));
		this.comicFlipSound = comicFlipSound;
		if(this.comicFlipSound == null) {
			Debug.LogError("ComicFlipSound is not set");
		}
		
		// Paired with UnmuteSecondary, which is called where Update destroys this object.
		AudioPlayer.GetInstance().MuteSecondary();
	}

	// Update is called once per frame
	void Update () {
		
		int iterator = 0;
		
		float comicDeltaT;
		// The flip animation's length is added to every page's duration and also scales all the
		// fades below.
		float comicAnimationLength = comicAnimation.animation.clip.length;
		
		// Final page: the page, its back side and the border fade from 1 to 0 over the first half
		// of the flip, then stay at 0. For example, with a 2 s clip sampled at 0.5 s, color = 1 -
		// 0.5/1 = 0.5.
		if(finalPageAnimationInitiated) {
			if(comicAnimation.animation.isPlaying == false) {
				if(pageMaterialObject != null) {
					Destroy(pageMaterialObject);
				}
				Destroy(gameObject);
				AudioPlayer.GetInstance().UnmuteSecondary();
				return;
			} else if(pageMaterialObject.renderer.material.mainTexture != null) {
				comicDeltaT = animationSampler.GetAnimationTime();
				if(comicDeltaT < comicAnimationLength * 0.5f) {
					float color = 1.0f - comicDeltaT / (comicAnimationLength * 0.5f);
					pageMaterialObject.renderer.material.color = new Color(color, color, color, color);
					pageOtherSideMaterialObject.renderer.material.color = new Color(color, color, color, color);
					borderMaterial.color = new Color(color, color, color, color);
				} else {
					pageMaterialObject.renderer.material.color = new Color(0,0,0,0);
					pageOtherSideMaterialObject.renderer.material.color = new Color(0,0,0,0);
					borderMaterial.color = new Color(0,0,0,0);
				}
			}
		} else if(bPlaying) {

			comicDeltaT = Time.realtimeSinceStartup - fStartTime - fPauseTimeAccumulated;

			if(lateComicFadeStage) {
				// Alpha is elapsed/2, so it is 0.5 at one second and reaches 1 after two seconds,
				// when the page setup below runs.
				victoryScreenBlackBackground.renderer.material.color = new Color(0,0,0, comicDeltaT / 2.0f);
				
				if(comicDeltaT > 2.0f) {
					// Restarts the clock so the first page gets its full duration after the fade.
					fStartTime = Time.realtimeSinceStartup;
					fPauseTimeAccumulated = 0.0f;
					lateComicFadeStage = false;
					
					backgroundMaterialObject.renderer.material = tempBackgroundMaterial;
					
					pageMaterialObject.renderer.enabled = true;
					pageMaterialObject.renderer.material.mainTexture = localComicData[0].frame;
					backgroundMaterialObject.renderer.material.mainTexture = localComicData[1].frame;
					
					// A page with no frame is shown as solid black instead of textured.
					if(localComicData[0].frame != null) {
						pageMaterialObject.renderer.material.color = new Color(1,1,1,1);
					} else {
						pageMaterialObject.renderer.material.color = new Color(0,0,0,1);
					}
					
					backgroundMaterialObject.renderer.material.color = new Color(1,1,1,1);
					
					borderMaterial.color = new Color(0,0,0,1);
					leftBorderObject.renderer.enabled = true;
					rightBorderObject.renderer.enabled = true;
					
					pageOtherSideMaterialObject.renderer.enabled = true;
					pageOtherSideMaterialObject.renderer.material.color = new Color(0,0,0,1);
					
					camera.clearFlags = CameraClearFlags.SolidColor;
					
					victoryScreenBlackBackground.renderer.material.color = new Color(0,0,0,1);
					victoryScreenBlackBackground.active = false;
				}
			} else {
				
				// Walks the pages, each occupying duration + flip length, subtracting whole slots
				// until the remaining time falls inside one. For example, with durations 3 and 4
				// and a 1 s flip at 5.5 s: 5.5 > 4 leaves 1.5 on page 1, and 1.5 < 5 stops there.
				while(comicDeltaT > 0) {
					// Elapsed time past the final slot ends playback.
					if(iterator >= localComicData.Length) {
						LastComic();
						break;
					}
					
					if(comicDeltaT > localComicData[iterator].duration + comicAnimationLength) {
						comicDeltaT -= localComicData[iterator].duration + comicAnimationLength;
						iterator ++;
					} else {
						// Starts the flip if this page differs from the one currently shown.
						SetCurrentTexture(localComicData[iterator].frame);
						
						if(bChangeWillBeRequired) {
							if(pageMaterialObject.renderer.material.mainTexture != null) {
								// The outgoing page darkens from white to black over the first
								// half of the flip, with alpha held at 1.
								if(comicDeltaT < comicAnimationLength * 0.5f) {
									float color = 1.0f - comicDeltaT / (comicAnimationLength * 0.5f);
									pageMaterialObject.renderer.material.color = new Color(color, color, color, 1);
								} else {
									pageMaterialObject.renderer.material.color = new Color(0,0,0,1);
								}
							}
							
							if(localComicData[iterator].frame != null) {
								if(comicDeltaT < comicAnimationLength) {
									if (iterator + 1 < localComicData.Length) {
										// The waiting next page brightens from 0.25 to 1 across
										// the flip, reaching 0.625 halfway. This is skipped on the
										// last page, which has no next page.
										float color = (comicDeltaT / comicAnimationLength) * 0.75f;
										backgroundMaterialObject.renderer.material.color = new Color(0.25f + color, 0.25f + color, 0.25f + color, 1);
									}
								} else {
									if (iterator + 1 < localComicData.Length) {
										backgroundMaterialObject.renderer.material.color = new Color(1,1,1,1);										
									}
								}
							}
							
							// Once the flip stops, the new page moves to the front, the page after
							// it loads onto the background and the flag clears, so the outgoing
							// fade above stops running.
							if(animationSampler.animation.isPlaying == false) {
								animationSampler.EnableSamplingAndPlay(false);		// Reset animation time & disable animation
								animationSampler.SampleFirstFrame();

								pageMaterialObject.renderer.material.mainTexture = localComicData[iterator].frame;
								
								if(localComicData[iterator].frame != null) {
									pageMaterialObject.renderer.material.color = new Color(1,1,1,1);
								} else {
									pageMaterialObject.renderer.material.color = new Color(0,0,0,1);
								}
								
								if (iterator + 1 < localComicData.Length) {
									backgroundMaterialObject.renderer.material.mainTexture = localComicData[iterator + 1].frame;
								}
								
								bChangeWillBeRequired = false;
							}
							
						} else {
							// With no flip due, the animation is held on its first frame.
							animationSampler.SampleFirstFrame();
						}
						
						// A key press starts the flip to the next page at once and moves
						// fStartTime back by the rest of the current slot. For example, with
						// duration 3 and a 1 s flip, pressing at 1.5 s moves it back 2.5 s so the
						// walk lands at the slot's end.
						if(!bChangeWillBeRequired && Input.anyKeyDown) {
							if (iterator + 1 < localComicData.Length) {
								SetCurrentTexture(localComicData[iterator + 1].frame);
								fStartTime -= localComicData[iterator].duration + comicAnimation.animation.clip.length - comicDeltaT;
							} else {
								LastComic();
								break;
							}
						} else if(bChangeWillBeRequired && Input.anyKeyDown) {
							// A key press during a flip only speeds the animation up to 3x.
							animationSampler.SetAnimationSpeed(3.0f);
						}
						
						// Only one page is handled per frame.
						break;
					}
				}
			}
		} else if(bPlayingCredits) {
			// Time since the last frame; the timestamp is reset every frame, and the credits
			// scroll 0.3 units per real second.
			float fDT = Time.realtimeSinceStartup - timeCreditsStarted;
			timeCreditsStarted = Time.realtimeSinceStartup;
			backgroundMaterialObject.transform.localPosition += new Vector3(0, fDT * 0.3f, 0);
			
			if(pageMaterialObject != null) {
				if(comicAnimation.animation.isPlaying == false) {
					Destroy(pageMaterialObject);
				} else if(pageMaterialObject.renderer.material.mainTexture != null) {
					comicDeltaT = animationSampler.GetAnimationTime();
					if(comicDeltaT < comicAnimationLength * 0.5f) {
						float color = 1.0f - comicDeltaT / (comicAnimationLength * 0.5f);
						pageMaterialObject.renderer.material.color = new Color(color, color, color, color);
					} else {
						pageMaterialObject.renderer.material.color = new Color(0,0,0,0);
					}
				}
			}
			
			// Credits end on any key, or once the scroll passes y 8.8 after starting 9.5 lower
			// from LastComic's move.
			if(Input.anyKeyDown || backgroundMaterialObject.transform.localPosition.y > 8.8f) {
				queuedToStart = false;
				uiCamera.enabled = true;
				uiCamera.clearFlags = CameraClearFlags.SolidColor;
				bPlaying = false;
				Time.timeScale = 1;
				victoryScreenBlackBackground.active = true;
				Destroy(backgroundMaterialObject);
				if(pageMaterialObject != null) {
					Destroy(pageMaterialObject);
				}
				Destroy(gameObject);
				
				AudioPlayer.GetInstance().UnmuteSecondary();
			}
		} else {
			
			// Idle branch: counts frames until framesPrerender is reached, then starts the clock.
			if(framesPrerendered == framesPrerender) {
				InitializeComics();
				return;
			}
			
			framesPrerendered ++;
		}
	}
	
	/// <summary>
	/// Ends page playback. With credits enabled, it turns the background into a tall credits sheet
	/// and flips the last page away over it. Otherwise it restores time scale and cameras, drops
	/// the background and flips the last page, leaving Update's final-page branch to finish.
	/// </summary>
	private void LastComic() {
		if(creditsAfterComics) {
			bPlaying = false;
			timeCreditsStarted = Time.realtimeSinceStartup;
			creditsAfterComics = false;
			
			// Stretches the sheet 4 units taller and drops it 9.5 down, so Update can scroll it up
			// into view.
			backgroundMaterialObject.transform.localScale += new Vector3(0,4,0);
			backgroundMaterialObject.transform.localPosition += new Vector3(0,-9.5f,0);
			backgroundMaterialObject.renderer.material = comicMaterial;
			backgroundMaterialObject.renderer.material.mainTexture = creditsTexture;

			AudioPlayer.GetInstance().PlaySingle(comicFlipSound, 1.0f);			
			comicAnimation.animation.Play();									
			animationSampler.EnableSamplingAndPlay(true);
			
			bPlayingCredits = true;
		} else {
			finalPageAnimationInitiated = true;
			queuedToStart = false;
			gameCamera.enabled = true;
			uiCamera.enabled = true;
			bPlaying = false;
			Time.timeScale = 1;
			
			Destroy(backgroundMaterialObject);
			
			AudioPlayer.GetInstance().PlaySingle(comicFlipSound, 1.0f);
			comicAnimation.animation.Play();
			animationSampler.EnableSamplingAndPlay(true);
		}
	}
	
	/// <summary>
	/// Compares by reference. Only a change plays the flip sound and animation and sets
	/// bChangeWillBeRequired; the texture is recorded either way.
	/// </summary>
	private void SetCurrentTexture(Texture2D tex) {
		if(currentTexture != tex) {
			AudioPlayer.GetInstance().PlaySingle(comicFlipSound, 1.0f);
			comicAnimation.animation.Play();
			animationSampler.EnableSamplingAndPlay(true);
			
			bChangeWillBeRequired = true;
		}
		currentTexture = tex;
	}

	/// <summary>
	/// Pausing records the start time. Resuming adds the paused span to the total subtracted from
	/// elapsed time, and resets the credits timestamp so the scroll does not jump by the paused
	/// time.
	/// </summary>
	public void OnPause(bool bPause) {
		if(bPause) {
			fPauseStartTime = Time.realtimeSinceStartup;
		} else {
			fPauseTimeAccumulated += Time.realtimeSinceStartup - fPauseStartTime;
			timeCreditsStarted = Time.realtimeSinceStartup;
		}
	}
	
	private void OnGUI() {
		if(bPlaying) {
		}
	}
}
