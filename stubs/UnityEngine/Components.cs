// Stand-in for the Unity engine (UnityEngine): animation, rendering, camera and audio components
// that hold the state the game sets and reads. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default, ClampForever }

	public enum PlayMode { StopSameLayer }

	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1.0f;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;

		public float normalizedTime {
			get { return time / clip.length; }
			set { time = value * clip.length; }
		}

		internal AnimationState Copy() {
			return (AnimationState) MemberwiseClone();
		}
	}

	/// <summary>
	/// Holds a state for each clip. A state plays while it is enabled; nothing advances its time
	/// by itself, the game's scripts set it.
	/// </summary>
	public class Animation : Behaviour {
		private List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public bool isPlaying { get { return states.Exists(state => state.enabled); } }

		public AnimationState this[string name] { get { return states.Find(state => state.name == name); } }

		public int GetClipCount() {
			return states.Count;
		}

		public void AddClip(AnimationClip clip, string newName) {
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		/// <summary>
		/// Plays the default clip.
		/// </summary>
		public void Play() {
			Play(clip.name);
		}

		/// <summary>
		/// Enables the named state at full weight and stops the others.
		/// </summary>
		public void Play(string animation) {
			foreach (AnimationState state in states) {
				state.enabled = state.name == animation;
			}
			this[animation].weight = 1.0f;
		}

		/// <summary>
		/// Switches at once: the stand-in blends no poses.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) {
			Play(animation);
		}

		/// <summary>
		/// Stops every state and rewinds it.
		/// </summary>
		public void Stop() {
			foreach (AnimationState state in states) {
				state.enabled = false;
				state.time = 0.0f;
			}
		}

		/// <summary>
		/// Unity poses the object from the enabled states here; the stand-in has no pose to set.
		/// </summary>
		public void Sample() {
		}

		internal override Component Copy() {
			Animation copy = (Animation) base.Copy();
			copy.states = states.ConvertAll(state => state.Copy());
			return copy;
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public int renderQueue;
	}

	public class Renderer : Component {
		public Material material;
		public bool enabled = true;
	}

	/// <summary>
	/// <c>vertices</c> and <c>triangles</c> give copies, as in Unity.
	/// </summary>
	public class Mesh : Object {
		private Vector3[] meshVertices = new Vector3[0];
		private int[] meshTriangles = new int[0];

		public Vector3[] vertices {
			get { return (Vector3[]) meshVertices.Clone(); }
			set { meshVertices = (Vector3[]) value.Clone(); }
		}

		public int[] triangles {
			get { return (int[]) meshTriangles.Clone(); }
			set { meshTriangles = (int[]) value.Clone(); }
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour {
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
	}

	public class AudioClip : Object {
	}

	/// <summary>
	/// Keeps whether its clip plays and whether it is muted; there is no sound device.
	/// </summary>
	public class AudioSource : Behaviour {
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
		}
	}
}
