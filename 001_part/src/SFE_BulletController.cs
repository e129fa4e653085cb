using UnityEngine;
using System;

/// <summary>
/// Drives a bullet prefab fired by SFE_effectCaster: it flies along its up axis, upward for the
/// player's shots (addforcetype 1) and downward for enemy shots (-1), and is destroyed after
/// lifetime seconds.
/// </summary>
[Serializable]
public class SFE_BulletController : MonoBehaviour
{
	public int addforcetype = 1;
	public float speed = 10;
	public float lifetime = 3;
	float livetime;
	
	public void Update()
	{
		livetime += Time.deltaTime;
		transform.position = transform.position + transform.up * (speed * addforcetype * Time.deltaTime);
		if (livetime > lifetime)
			Destroy(gameObject);
	}
}
