using UnityEngine;

/// <summary>
/// One comic page: its texture and the seconds it stays before the next flip.
/// </summary>
[System.Serializable]
public class ComicInfo {
	public Texture2D frame;
	public float duration;
}
