using System.Diagnostics;

/// <summary>
/// Named sections that add up the real seconds spent between Open and Close.
/// </summary>
public class Profiler {
	public static Profiler level = new Profiler();
	public static Profiler levelEnemies = new Profiler();
	public static Profiler levelRemoveEnemies = new Profiler();
	
	public double seconds;
	private long openedAt = -1;
	
	public void Open() {
		openedAt = Stopwatch.GetTimestamp();
	}
	
	/// <summary>
	/// A Close without an Open adds nothing.
	/// </summary>
	public void Close() {
		if(openedAt >= 0) {
			seconds += (double)(Stopwatch.GetTimestamp() - openedAt) / Stopwatch.Frequency;
			openedAt = -1;
		}
	}
}
