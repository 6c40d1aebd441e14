using UnityEngine;

/// <summary>
/// Plays the loading clip backwards on real time, with InGameAnimationSampler's clock.
/// </summary>
public class InGameLoadingAnimationSampler : InGameAnimationSampler {
	
	/// <summary>
	/// True plays from the clip's end back to 0, then stops the Animation.
	/// </summary>
	public void EnableSamplingAndPlayReversed(bool enable) {
		StartSampling(enable, animation.clip.length, -1.0f);
	}
}
