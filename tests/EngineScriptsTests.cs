/*
 * Checks two engine scripts: GUIBackground's first frame resets its material to opaque white with
 * render queue 2003, and RenderQueue.ApplyRenderQueue sets one queue on every renderer beneath an
 * object.
 */
using UnityEngine;
using Xunit;

// The stand-in's scene and clock are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineScriptsTests {
	[Fact]
	public void GUIBackgroundStartGivesOpaqueWhiteAndItsSlot() {
		GameObject go = Scene.Create("GUIBackground", null);
		Material material = Scene.AddRenderer(go, null).material;
		material.color = new Color(0.2f, 0.3f, 0.4f, 0.5f);
		go.AddComponent(typeof(GUIBackground));
		
		Host.RunFrame(0.25f);
		
		Assert.Equal(new Color(1, 1, 1, 1), material.color);
		Assert.Equal(2003, material.renderQueue);
		// The scene is shared between tests, so each test destroys what it created.
		Object.Destroy(go);
	}
	
	[Fact]
	public void ApplyRenderQueueSetsEveryRendererBelowTheObject() {
		GameObject root = Scene.Create("Root", null);
		GameObject child = Scene.Create("Child", root.transform);
		// The middle child has no renderer, so the grandchild passing shows that the search goes
		// deeper than direct children.
		GameObject grandChild = Scene.Create("GrandChild", child.transform);
		Renderer[] renderers = { Scene.AddRenderer(root, null), Scene.AddRenderer(grandChild, null) };
		
		RenderQueue.ApplyRenderQueue(root, RenderQueue.GUIMainPanel);
		
		Assert.All(renderers, r => Assert.Equal(2006, r.material.renderQueue));
		Object.Destroy(root);
	}
}
