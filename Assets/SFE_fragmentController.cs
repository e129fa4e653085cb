/*
 * Throws a fragment off in a random direction and shrinks it away. Start gives it a random
 * orientation, random impulse torque about its three axes and a random local impulse, all within
 * the public limits. Update then shrinks it evenly to zero over shrinkTime seconds and destroys
 * it.
 */
using UnityEngine;
using System;

[Serializable]
public class SFE_fragmentController : MonoBehaviour {
	public float impulseForce = 10;
	public float impulseRot = 10;
	public float shrinkTime = 5;
	float lifetime;
	float rnd;
	
	public void Start () {
		// Integer Random.Range gives -180 to 179 degrees, applied in turn about local x, y and z.
		int val = UnityEngine.Random.Range(-180,180);
		Quaternion rot = transform.rotation;
		rot *= Quaternion.Euler(val, 0, 0);
		transform.rotation = rot;
		val = UnityEngine.Random.Range(-180,180);
		rot = transform.rotation;
		rot *= Quaternion.Euler(0, val, 0);
		transform.rotation = rot;
		val = UnityEngine.Random.Range(-180,180);
		rot = transform.rotation;
		rot *= Quaternion.Euler(0, 0, val);
		transform.rotation = rot;
		
		rnd = UnityEngine.Random.Range(-impulseRot,impulseRot);
		// Requires a Rigidbody on this object.
		rigidbody.AddTorque(transform.up * rnd,ForceMode.Impulse);
		
		rnd = UnityEngine.Random.Range(-impulseRot,impulseRot);
		rigidbody.AddTorque(transform.right * rnd,ForceMode.Impulse);
		
		rnd = UnityEngine.Random.Range(-impulseRot,impulseRot);
		rigidbody.AddTorque(transform.forward * rnd,ForceMode.Impulse);
		
		rigidbody.AddRelativeForce(new Vector3(UnityEngine.Random.Range(-impulseForce,impulseForce),UnityEngine.Random.Range(-impulseForce,impulseForce),UnityEngine.Random.Range(-impulseForce,impulseForce)),ForceMode.Impulse);
	}
	public void Update () {
		lifetime += Time.deltaTime;
		// With shrinkTime 5, after 2 seconds the scale is 1 - 2/5 = 0.6; the scale is set
		// outright, not relative to the prefab's scale.
		float scale = 1 - lifetime / shrinkTime;
		Vector3 size = transform.localScale;
		size.x = scale;
		transform.localScale = size;
		size = transform.localScale;
		size.y = scale;
		transform.localScale = size;
		size = transform.localScale;
		size.z = scale;
		transform.localScale = size;
		if(shrinkTime < lifetime)
			Destroy(gameObject);
	}
}
