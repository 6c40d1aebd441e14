// Stand-in for the Unity engine (UnityEngine): vectors, rotations and matrices, with the maths
// handed to System.Numerics.
namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return ((System.Numerics.Vector3) this).Length(); } }

		/// <summary>
		/// A vector too short to have a direction becomes zero, as in Unity.
		/// </summary>
		public void Normalize() {
			float length = magnitude;
			this = (length > 1e-5f) ? this * (1.0f / length) : new Vector3(0, 0, 0);
		}

		public static float Dot(Vector3 a, Vector3 b) {
			return System.Numerics.Vector3.Dot(a, b);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return System.Numerics.Vector3.Cross(a, b);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static implicit operator System.Numerics.Vector3(Vector3 v) { return new System.Numerics.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(System.Numerics.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Vector4 {
		public float x, y, z;
	}

	public struct Quaternion {
		internal System.Numerics.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = System.Numerics.Quaternion.Identity }; } }

		/// <summary>
		/// Turns +z to forward and +y toward upwards.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			// CreateWorld points -z along the forward it is given; its rows are the new x, y and z axes.
			System.Numerics.Matrix4x4 axes = System.Numerics.Matrix4x4.CreateWorld(System.Numerics.Vector3.Zero, -forward, upwards);
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromRotationMatrix(axes) };
		}
	}

	/// <summary>
	/// Holds a System.Numerics matrix, which maps row vectors: a point p goes to p * m.
	/// </summary>
	public struct Matrix4x4 {
		internal System.Numerics.Matrix4x4 m;

		internal Matrix4x4(System.Numerics.Matrix4x4 m) {
			this.m = m;
		}

		public Matrix4x4 inverse {
			get {
				System.Numerics.Matrix4x4 inverted;
				System.Numerics.Matrix4x4.Invert(m, out inverted);
				return new Matrix4x4(inverted);
			}
		}

		public Vector3 MultiplyPoint(Vector3 point) {
			return System.Numerics.Vector3.Transform(point, m);
		}

		public Vector3 MultiplyVector(Vector3 vector) {
			return System.Numerics.Vector3.TransformNormal(vector, m);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}
