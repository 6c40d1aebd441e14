/*
 * Derives a road centerline from the first descendant whose name starts with "Road". Vertices are
 * moved to world space, and the walk starts at the vertex nearest the mesh origin. FindNext
 * follows mesh edges along +Z to the far end, then the walk turns back and records each point,
 * while a sideways step along X gives the width direction and normal. Results are returned in
 * meshGO's local space.
 */
using System;
using System.Collections;
using UnityEngine;

public class ExtractPath : MonoBehaviour {
	/// <summary>
	/// Among neighbours sharing a triangle with lastIndex, picks the one whose unit direction is
	/// closest to lastDir with a cosine above 0.7, and updates both refs. Returns false and leaves
	/// them unchanged when none qualifies.
	/// </summary>
	private static bool FindNext(Vector3[] vertices, int[] triangles, ref int lastIndex, ref Vector3 lastDir) {
		bool foundOne = false;
		int bestIndex = -1;
		float bestCosBetw = 0.0f;
		Vector3 bestDir = lastDir;
		for (int i = 0; i < triangles.Length; i++) {
			if (triangles[i] == lastIndex) {
				// Rounds down to the triangle's first index; for example, 7 gives 6.
				int triangleIndex = i / 3 * 3;
				for (int j = 0; j < 3; j++) {
					int xvert = triangles[triangleIndex + j];
					if (xvert != lastIndex) {
						Vector3 testDir = vertices[xvert] - vertices[lastIndex];
						testDir.Normalize();
						float cosBetw = Vector3.Dot(testDir, lastDir);
						if (cosBetw > 0.7f && cosBetw > bestCosBetw) {
							foundOne = true;
							bestIndex = xvert;
							bestCosBetw = cosBetw;
							bestDir = testDir;
						}
					}
				}
			}
		}
		
		if (foundOne) {
			lastIndex = bestIndex;
			lastDir = bestDir;
		}
		
		return foundOne;
	}
	
	private static Transform FindRoadGO(Transform go) {
		// The name must start with "Road"; the search is depth-first.
		if (go.name.IndexOf("Road") == 0)
			return go;
		
		foreach (Transform child in go) {
			Transform found = FindRoadGO(child);
			if (found != null)
				return found;
		}
		
		return null;
	}

	public static void FindPath(GameObject meshGO, out Vector3[] path, out Vector3[] normals, out Vector3 beginSide, out Vector3 endSide)
	{
		Transform roadTransform = FindRoadGO(meshGO.transform);
		if (roadTransform == null) {
			Debug.LogError("Road game object not found");
		}
		
		GameObject roadGameObject = roadTransform.gameObject;
		Mesh roadMesh = ((MeshFilter)roadGameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
		
		Vector3[] v = roadMesh.vertices;
		int[] t = roadMesh.triangles;
		
		Transform tr = roadGameObject.transform;
		//Begin world space
		for (int i = 0; i < v.Length; i++) {
			v[i] = tr.TransformPoint(v[i]);
		}
		//end world space
		
		// Find left-bottom-most vertex
		float minLength = 100000.0f;
		int startIndex = 0;
		for (int i = 0; i < v.Length; i++) {
			// Measured on the untransformed vertices, so this finds the vertex nearest the mesh's
			// own origin.
			float length = roadMesh.vertices[i].magnitude;
			if (length < minLength) {
				minLength = length;
				startIndex = i;
			}
		}
		
		Vector3 dir1 = new Vector3(0, 0, 1);
		
		bool ok = true;
		// Walks forward until no neighbour continues the direction, ending at one end of the road.
		while (ok) {
			ok = FindNext(v, t, ref startIndex, ref dir1);
		}
		
		dir1 = -dir1;
		Vector3 width = new Vector3(1, 0, 0);
		ok = true;
		beginSide = endSide = width;
		
		ArrayList pathPoints = new ArrayList();
		ArrayList pathNormals = new ArrayList();
		while (ok)
		{
			pathPoints.Add(v[startIndex]);
			
			int oldIndex = startIndex;
			ok = FindNext(v, t, ref startIndex, ref dir1);
			
			// Only width is kept from this step; oldIndex is a throwaway copy.
			FindNext(v, t, ref oldIndex, ref width);
			
			
			
			// Normal = width × forward.
			pathNormals.Add(Vector3.Cross(width, dir1));
			if (pathPoints.Count == 1) {
				beginSide = width;
			}
			endSide = width;
		}
		
		//Transformation for output.
		Matrix4x4 mat = meshGO.transform.localToWorldMatrix.inverse;//matrix to transform in starting object space.
		
		//And handle the spaces.
		path = new Vector3[pathPoints.Count];
		normals = new Vector3[pathPoints.Count];
		for (int i = 0; i < pathPoints.Count; i++)
		{
			path[i] = mat.MultiplyPoint( (Vector3) pathPoints[i]);
			normals[i] = mat.MultiplyVector(((Vector3) pathNormals[i]));
		}
		
		//it is like a direction vector in the end...
		beginSide = mat.MultiplyVector(beginSide);
		endSide = mat.MultiplyVector(endSide);
	}
	
	/// <summary>
	/// Drops the w component.
	/// </summary>
	public static Vector3 toVec3(Vector4 v) {
		return new Vector3(v.x, v.y, v.z);
	}
}
