using UnityEngine;

/// <summary>
/// The road's centre line, read from its mesh by ExtractPath, in the road object's space. An offset
/// is the distance along the path from its first point.
/// </summary>
public class GameCurve {
	/// <summary>
	/// The step that Enemy.SetOffset looks ahead by for the road's direction.
	/// </summary>
	public const float kDT = 0.01f;
	
	private Vector3[] path;
	private Vector3[] normals;
	private float[] distances;
	
	public GameCurve(GameObject road) {
		Vector3 beginSide, endSide;
		ExtractPath.FindPath(road, out path, out normals, out beginSide, out endSide);
		
		distances = new float[path.Length];
		for(int i=1;i<path.Length;i++) {
			distances[i] = distances[i - 1] + (path[i] - path[i - 1]).magnitude;
		}
	}
	
	/// <summary>
	/// The segment that holds the offset and how far along it the offset lies, from 0 to 1, so
	/// offsets past either end are held there.
	/// </summary>
	private int FindSegment(float offset, out float fraction) {
		int i = 0;
		while(i < path.Length - 2 && offset > distances[i + 1]) {
			i++;
		}
		fraction = System.Math.Clamp((offset - distances[i]) / (distances[i + 1] - distances[i]), 0.0f, 1.0f);
		return i;
	}
	
	public void GetElevation(float offset, out float x, out float y, out float z) {
		float fraction;
		int i = FindSegment(offset, out fraction);
		Vector3 point = path[i] + (path[i + 1] - path[i]) * fraction;
		x = point.x;
		y = point.y;
		z = point.z;
	}
	
	public Vector3 GetNormal(float offset) {
		float fraction;
		int i = FindSegment(offset, out fraction);
		return normals[i] + (normals[i + 1] - normals[i]) * fraction;
	}
}
