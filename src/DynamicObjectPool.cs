using System.Collections;
using UnityEngine;

/// <summary>
/// Copies of a prefab under the level setup's object, handed out by index. An inactive copy is
/// free.
/// </summary>
public class DynamicObjectPool {
	private GameObject prefab;
	private LevelSetup levelSetup;
	private ArrayList objects = new ArrayList();
	
	public DynamicObjectPool(GameObject prefab, int count, LevelSetup levelSetup) {
		this.prefab = prefab;
		this.levelSetup = levelSetup;
		for(int i=0;i<count;i++) {
			AddObject();
		}
	}
	
	private GameObject AddObject() {
		GameObject go = (GameObject)MonoBehaviour.Instantiate(prefab);
		go.transform.parent = levelSetup.transform;
		go.SetActiveRecursively(false);
		objects.Add(go);
		return go;
	}
	
	/// <summary>
	/// Activates a free copy, adding one when none is free.
	/// </summary>
	public GameObject GetObject(out int index) {
		for(index=0;index<objects.Count;index++) {
			GameObject go = (GameObject)objects[index];
			if(!go.active) {
				go.SetActiveRecursively(true);
				return go;
			}
		}
		
		GameObject added = AddObject();
		added.SetActiveRecursively(true);
		return added;
	}
	
	public void ReleaseObject(int index) {
		((GameObject)objects[index]).SetActiveRecursively(false);
	}
}
