// Stand-in for the Unity engine (UnityEngine), which does not run here: only the members that the
// game's scripts, the example and the tests call. It renders, plays and loads nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Base of everything the engine holds. A destroyed object compares equal to null.
	/// </summary>
	public class Object {
		private bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// Destroys at once; destroying a GameObject destroys its components and children.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj != null) {
				obj.MarkDestroyed();
			}
		}

		internal virtual void MarkDestroyed() {
			destroyed = true;
		}

		/// <summary>
		/// Copies a GameObject with its components and children, named "&lt;name&gt;(Clone)".
		/// </summary>
		public static Object Instantiate(Object original) {
			return ((GameObject) original).CloneHierarchy(original.name + "(Clone)");
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject) Instantiate(original);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object) a == null || a.destroyed;
			bool bNull = (object) b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return (object) a == (object) b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return this == (other as Object);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	/// <summary>
	/// Its Transform is its first component. <c>active</c> belongs to the object alone, as in Unity 3.x.
	/// </summary>
	public sealed class GameObject : Object {
		private readonly List<Component> components = new List<Component>();
		public bool active = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
		}

		public Transform transform { get { return (Transform) components[0]; } }
		public Renderer renderer { get { return (Renderer) GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation) GetComponent(typeof(Animation)); } }

		public Component AddComponent(Type type) {
			return Attach((Component) Activator.CreateInstance(type));
		}

		private Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null) {
				Host.Register(behaviour);
			}
			return component;
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		/// <summary>
		/// The components of type T on this object and all below it.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			CollectComponents(found);
			return found.ToArray();
		}

		private void CollectComponents<T>(List<T> found) where T : Component {
			foreach (Component component in components) {
				if (component is T) {
					found.Add((T) component);
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.CollectComponents(found);
			}
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform) {
				child.gameObject.SetActiveRecursively(state);
			}
		}

		internal override void MarkDestroyed() {
			base.MarkDestroyed();
			foreach (Transform child in transform) {
				Destroy(child.gameObject);
			}
			transform.parent = null;
			foreach (Component component in components) {
				component.MarkDestroyed();
			}
		}

		internal GameObject CloneHierarchy(string cloneName) {
			GameObject copy = new GameObject(cloneName);
			copy.active = active;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			for (int i = 1; i < components.Count; i++) {
				copy.Attach(components[i].Copy());
			}
			foreach (Transform child in transform) {
				child.gameObject.CloneHierarchy(child.name).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return (Camera) gameObject.GetComponent(typeof(Camera)); } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal virtual Component Copy() {
			return (Component) MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// Host.RunFrame calls its private Start once, then Update each frame.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	/// <summary>
	/// Setting <c>parent</c> keeps the local position, rotation and scale.
	/// </summary>
	public class Transform : Component, IEnumerable {
		private readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				System.Numerics.Matrix4x4 local = System.Numerics.Matrix4x4.CreateScale(localScale)
					* System.Numerics.Matrix4x4.CreateFromQuaternion(localRotation.q)
					* System.Numerics.Matrix4x4.CreateTranslation(localPosition);
				return new Matrix4x4(parentTransform == null ? local : local * parentTransform.localToWorldMatrix.m);
			}
		}

		public Vector3 TransformPoint(Vector3 position) {
			return localToWorldMatrix.MultiplyPoint(position);
		}

		/// <summary>
		/// The direct child of that name, or null.
		/// </summary>
		public Transform Find(string name) {
			return children.Find(child => child.name == name);
		}

		/// <summary>
		/// Walks a copy of the children, so the loop body may reparent or destroy them.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}
