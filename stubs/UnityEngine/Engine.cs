// Stand-in for the Unity engine (UnityEngine): its clock, input, log and random numbers, and Host,
// the engine's frame loop, which the example and the tests call where Unity would run a frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1.0f;
	}

	public static class Input {
		public static bool anyKeyDown { get; internal set; }
	}

	public static class Debug {
		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Random {
		private static int randomSeed;
		private static System.Random generator = new System.Random();

		/// <summary>
		/// From 0 to 1.
		/// </summary>
		public static float value { get { return (float) generator.NextDouble(); } }

		public static int seed {
			get { return randomSeed; }
			set {
				randomSeed = value;
				generator = new System.Random(value);
			}
		}
	}

	public static class Host {
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		internal static void Register(MonoBehaviour behaviour) {
			behaviour.started = false;
			behaviours.Add(behaviour);
		}

		/// <summary>
		/// One frame: real time moves on by the given seconds and Input.anyKeyDown holds for the
		/// frame. Every enabled behaviour whose GameObject is active gets its Start once, before
		/// its first Update, then Update, in creation order. Time.timeScale does not stop it.
		/// </summary>
		public static void RunFrame(float realSeconds, bool anyKeyDown = false) {
			Time.realtimeSinceStartup += realSeconds;
			Input.anyKeyDown = anyKeyDown;
			behaviours.RemoveAll(behaviour => behaviour == null);
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (Runs(behaviour) && !behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
				if (Runs(behaviour)) {
					Call(behaviour, "Update");
				}
			}
		}

		private static bool Runs(MonoBehaviour behaviour) {
			return behaviour != null && behaviour.enabled && behaviour.gameObject.active;
		}

		/// <summary>
		/// Calls the message method, private ones too, on the nearest class that declares it.
		/// </summary>
		private static void Call(MonoBehaviour behaviour, string message) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
				if (method != null) {
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}
}
