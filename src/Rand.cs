public class Rand {
	
	/// <summary>
	/// A whole number from 0 to n - 1. Random.value can reach 1, which counts as n - 1.
	/// </summary>
	public static int RandInt(int n) {
		int r = (int)(UnityEngine.Random.value * n);
		return (r < n) ? r : n - 1;
	}
}
