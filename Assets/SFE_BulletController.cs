using UnityEngine;
using System;

/// <summary>
/// Drives a bullet prefab fired by SFE_effectCaster: it flies along its up axis, upward for the
/// player's shots (addforcetype 1) and downward for enemy shots (-1), takes power hp from a ship
/// of the other side it enters, and is destroyed on that hit or after lifetime seconds.
/// </summary>
[Serializable]
public class SFE_BulletController : MonoBehaviour
{
	public int addforcetype = 1;
	public float speed = 10;
	public float lifetime = 3;
	public int power = 10;
	float livetime;
	
	public void Update()
	{
		livetime += Time.deltaTime;
		transform.position = transform.position + transform.up * (speed * addforcetype * Time.deltaTime);
		if (livetime > lifetime)
			Destroy(gameObject);
	}
	
	public void OnTriggerEnter(Collider other)
	{
		SFE_spaceshipScript ship = other.GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
		if (ship == null)
			return;
		// Enemy ships carry SPACESHIP2 in their string form, as SFE_spaceshipScript tells them apart.
		bool enemyship = ("" + ship).IndexOf("SPACESHIP2") >= 0;
		if (enemyship != (addforcetype > 0))
			return;
		ship.hp -= power;
		if (enemyship)
			gamedata.enemyshiphp = ship.hp;
		Debug.Log("bullet hit:" + ship + ",hp:" + ship.hp);
		Destroy(gameObject);
	}
}
