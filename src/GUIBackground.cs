/*
 * Makes its material opaque white and draws it in the GUI background render queue.
 */
using UnityEngine;

public class GUIBackground : MonoBehaviour {
	
	
	void Start() {	
		renderer.material.color = new Color(1, 1, 1, 1);
		renderer.material.renderQueue = RenderQueue.GUIBackground;
	}
}
