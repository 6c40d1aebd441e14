using UnityEngine;

/// <summary>
/// Plays the Animation's clip on real time. The comics run at Time.timeScale 0, where Unity
/// advances no animation, so Update moves the clip's time on by Time.realtimeSinceStartup and
/// samples it, and stops the Animation at the clip's end.
/// </summary>
public class InGameAnimationSampler : MonoBehaviour {
	private bool sampling;
	private float animationTime;
	private float animationSpeed = 1.0f;
	private float lastRealTime;
	
	/// <summary>
	/// True plays from time 0 at speed 1; false resets the time and stops sampling.
	/// </summary>
	public void EnableSamplingAndPlay(bool enable) {
		StartSampling(enable, 0.0f, 1.0f);
	}
	
	/// <summary>
	/// Sampling runs from startTime at speed until the clip's end, or its start when speed is
	/// negative.
	/// </summary>
	protected void StartSampling(bool enable, float startTime, float speed) {
		sampling = enable;
		animationTime = startTime;
		animationSpeed = speed;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void SampleFirstFrame() {
		SampleAt(0.0f);
	}
	
	public float GetAnimationTime() {
		return animationTime;
	}
	
	/// <summary>
	/// 3 makes a running flip three times faster.
	/// </summary>
	public void SetAnimationSpeed(float speed) {
		animationSpeed = speed;
	}
	
	private void SampleAt(float time) {
		animationTime = time;
		animation[animation.clip.name].time = time;
		animation.Sample();
	}
	
	void Update() {
		if(!sampling)
			return;
		
		float length = animation.clip.length;
		float time = animationTime + (Time.realtimeSinceStartup - lastRealTime) * animationSpeed;
		lastRealTime = Time.realtimeSinceStartup;
		
		float end = (animationSpeed < 0) ? 0.0f : length;
		SampleAt(System.Math.Clamp(time, 0.0f, length));
		if(animationTime == end) {
			sampling = false;
			animation.Stop();
		}
	}
}
