using UnityEngine;

//http://www.unity3d.com/support/documentation/Components/SL-SubShader.html
public class RenderQueue {
	public const int Geometry_OLD       = 3000;               // geometry
	public const int Transparent_OLD    = 4000;               // transparent
	
	public const int GUITutorialArrows  = 3020;               // GUI (tilt/arrow) in ingame tutorial
	public const int LogoScreen 		= 4100;               // All screen wise images (eg. motd (loading), paused, lost, ...)
	
	/// <summary>
	/// 2000 and 3000 match Unity's built-in Geometry and Transparent queues. The GUI slots below
	/// sit just after geometry and before transparent.
	/// </summary>
	public const int Geometry           = 2000;               // geometry
	public const int Transparent        = 3000;               // transparent
	
	public const int SwordTrail         = Geometry + 1;       // SwordTrail
	public const int GUIEnemyNote       = Geometry + 2;       // Note preview  (on the top of the screen in the middle when SMTTV)
	public const int GUIBackground      = Geometry + 3;       // GUI background (fire/road) in the middle of the screen in SMTTV
	public const int GUIStarPowerCone   = Geometry + 4;       // Star power in SMTTV
	public const int GUIStreakInfoText  = Geometry + 5;       // Streak in the bottom of the screen in SMTTV
	/// <summary>
	/// Same value as GUIStreakInfoText, so their relative order is not fixed.
	/// </summary>
	public const int GUIScoreFactor     = Geometry + 5;       // Streak in the bottom of the screen in SMTTV
	public const int GUIMainPanel       = Geometry + 6;       // Ingame mainpanel (dark grey background, results, status, icon in the left corner, score position);
	
	public const int InGameAnimation    = 4000;
	
	
	/// <summary>
	/// Renderer.material gives each renderer its own material instance before the queue is set.
	/// </summary>
	public static void ApplyRenderQueue(GameObject go, int renderQueue) {
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			r.material.renderQueue = renderQueue;
		}
	}
}
