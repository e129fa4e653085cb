/*
 * Spawns one copy of createThis at this object's position and rotation on Start, and draws a faint
 * sphere gizmo that brightens when selected.
 */
using UnityEngine;
using System;

[Serializable]
public class SFE_prefabCloner : MonoBehaviour {
	public GameObject createThis;
	public bool detachToWorld = true;
	
	// Use this for initialization
	public void Start () {
		GameObject createfriend = (GameObject)Instantiate(createThis, transform.position,transform.rotation);
		// When detachToWorld is false, the copy follows this object as its child.
		if(!detachToWorld)
			createfriend.transform.parent=transform;
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void OnDrawGizmosSelected () {
		Gizmos.color = new Color(1,1,1,0.5f); 
		Gizmos.DrawSphere(transform.position, 0.3f);
	}
	public void OnDrawGizmos () {
        Gizmos.color = new Color(1, 1, 1, 0.1f);
        Gizmos.DrawSphere(transform.position, 0.3f);
	}
}
