/*
 * Locks the ship's x position to an optional target and reacts whenever hp changes. Ships whose
 * string form contains SPACESHIP2 play a sound and destroy selfobj at zero hp, while others copy
 * hp into gamedata.shiphp.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SFE_spaceshipScript : MonoBehaviour
{
	public GameObject selfobj;
	public GameObject myTarget;
	public int maxhp;
	public int hp;
	public int oldhp;
	
	public SFE_spaceshipScript()
	{
		maxhp = 100;
		hp = 100;
		oldhp = 100;
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if (myTarget != null)
		{
			Vector3 position = transform.position;
			position.x = myTarget.transform.position.x;
			transform.position = position;
		}
		// oldhp stores the last handled value, so each change runs this block only once.
		if (oldhp != hp)
		{
			string shipname;
			oldhp = hp;
			shipname = "" + this;
			if (shipname.IndexOf("SPACESHIP2") >= 0)
			{
				if (hp <= 0)
				{
					gamedata.PlaySound(gamedata.GameDataAudio, 35, 0);
					Debug.Log("dead shipname:" + shipname + "," + transform.parent);
					if (selfobj != null)
					{
						Destroy(selfobj);
					}
				}
			}
			else
			{
				gamedata.shiphp = hp;
			}
		}
	}
}
