/*
 * Holds a speed, a direction and a scale, all set once by the constructor.
 */
using UnityEngine;

class BrokenNoteNode {
	public float fSpeed;
	public float fDirection;
	public float fScale;
	
	public BrokenNoteNode(float speed, float direction, float scale) {
		fSpeed = speed;
		fDirection = direction;
		fScale = scale;
	}
}
