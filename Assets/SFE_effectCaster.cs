/*
 * Runs a shooting exchange between one player ship and the enemy ships in spaceShip2, driven by
 * shared values in gamedata. Each Update moves a marker to the mouse raycast hit, seeds the
 * player's hit points once, and spawns the next queued enemy when no enemy level is active and
 * more than 5 units of game time have passed. It then fires the player's pending bullet, which may
 * instead queue a new enemy, and every 2 seconds fires from each living enemy ship. Bullet prefabs
 * come from fruiticonweapon through the shared selected index, and TractorBeam bullets also heal
 * the ship that fired them.
 */
using UnityEngine;
using System;

[Serializable]
public class SFE_effectCaster : MonoBehaviour
{
    /// <summary>
    /// Marker moved to wherever the mouse ray hits a collider on layermask.
    /// </summary>
    public GameObject moveThis;
    public GameObject camRoot;
    public GameObject camPoint1;
    public GameObject camPoint2;
    int camCurrent = 1;

    /// <summary>
    /// Player ship; player shots spawn 1 unit above it, and TractorBeam shots heal its
    /// SFE_spaceshipScript.
    /// </summary>
    public GameObject spaceShip;
    /// <summary>
    /// Ships that fire back; a newly spawned enemy always goes into slot 0 and replaces whatever
    /// was there.
    /// </summary>
    public GameObject[] spaceShip2 = new GameObject[3];
    /// <summary>
    /// Enemy prefabs indexed by queued enemy id minus 1, so id 1 uses element 0.
    /// </summary>
    public GameObject[] enemyspaceShip = new GameObject[6];
    public GameObject ship2rot;
    RaycastHit hit;
    public GameObject[] createThis;
    public GameObject[] createThis2;
    /// <summary>
    /// Bullet prefabs indexed by selected; player shots use shotbulletid minus 1 and enemy shots
    /// are clamped to 9 through 14, so the array must be long enough for both.
    /// </summary>
    public GameObject[] fruiticonweapon;

    /// <summary>
    /// Seconds until the enemies may fire again.
    /// </summary>
    float cooldown;
    float changeCooldown;
    /// <summary>
    /// One index reused for the enemy prefab, the player's bullet and the enemy bullet within one
    /// Update, so each use sets it before reading it.
    /// </summary>
    int selected;
    int selected2;
    public GUIText writeThis;

    float rndNr;


    GameObject effect;

    public LayerMask layermask;

    public Texture image;

    /// <summary>
    /// Hit points restored by a TractorBeam shot, tripled for a three-shot volley.
    /// </summary>
    public int addhp = 10;


	public void Start () {
	}
	public void Update () {
        if (Input.GetKeyUp("a"))
        {
            selected2++;
            if (selected2 > 9) selected2 = 0;
        }
        
			
        int i = 0, j=0;

        
		// Enemies fire once this reaches 0 or below.
		if(cooldown > 0) cooldown -= Time.deltaTime;
        if (changeCooldown > 0) changeCooldown -= Time.deltaTime;
        string txt = string.Empty;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // The ray reaches at most 1000 units; on a miss the marker stays where it was.
        if (Physics.Raycast(ray, out hit,1000, layermask))
            moveThis.transform.position = hit.point;

        SFE_spaceshipScript nowSFE_spaceshipScript = null;
        SFE_BulletController nowSFE_BulletController = null;

        // Player hit points are seeded only while maxshiphp is 0; a positive exdata[16 + lobbypos]
        // wins over the script's maxhp, and shiphp starts full.
        if (spaceShip != null && gamedata.maxshiphp == 0)
        {
            nowSFE_spaceshipScript = spaceShip.GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
            if (nowSFE_spaceshipScript != null)
                gamedata.maxshiphp = nowSFE_spaceshipScript.maxhp;
            if (gamedata.NowFruitGame.exdata[16 + gamedata.lobbypos] != null && gamedata.NowFruitGame.exdata[16 + gamedata.lobbypos] > 0)
                gamedata.maxshiphp = gamedata.NowFruitGame.exdata[16 + gamedata.lobbypos];
            gamedata.shiphp = gamedata.maxshiphp;
            Debug.Log("gamedata.maxshiphp:" + gamedata.maxshiphp+",gamedata.lobbypos:"+gamedata.lobbypos+",exdata:"+gamedata.NowFruitGame.exdata[16 + gamedata.lobbypos]);
        }

        // Checked every frame, so a positive exdata[19] keeps overriding addhp.
        if (gamedata.NowFruitGame.exdata[19] != null && gamedata.NowFruitGame.exdata[19] > 0)
            addhp = gamedata.NowFruitGame.exdata[19];

        // Enemies spawn one at a time: only while no enemy level is set, the queue holds ids, and
        // more than 5 units of gametime.nowgametime have passed since the last spawn.
        if (gamedata.enemyshiplv == 0 && gamedata.allenemyshipid.Count > 0 && (gametime.nowgametime - gamedata.enemyshiptime) > 5)
        {
            gamedata.enemyshiptime = gametime.nowgametime;

            // The queue is first in, first out; id 3, for example, picks enemyspaceShip[2] and
            // sets enemyshiplv to 3.
            int agentnr = gamedata.allenemyshipid[0];
            gamedata.allenemyshipid.RemoveAt(0);

            selected = agentnr - 1;

            // Instantiate the prefab and store the reference.
            effect = (GameObject)Instantiate(
                enemyspaceShip[selected],
                new Vector3(enemyspaceShip[selected].transform.position.x, enemyspaceShip[selected].transform.position.y, enemyspaceShip[selected].transform.position.z),
                enemyspaceShip[selected].transform.rotation
            );
            if (effect != null)
            {
                // The new enemy takes slot 0 and sets the enemy level, which blocks further spawns
                // while it is nonzero.
                spaceShip2[0] = effect;
                
				gamedata.enemyshiplv = agentnr;
                 nowSFE_spaceshipScript = effect.GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                // A positive exdata[30 + selected] sets the enemy's full hit points and copies
                // them into gamedata; otherwise the prefab's values stand and gamedata is left
                // unchanged.
                if (nowSFE_spaceshipScript != null && gamedata.NowFruitGame.exdata[30 + selected] != null && gamedata.NowFruitGame.exdata[30 + selected] > 0)
                {
                    nowSFE_spaceshipScript.maxhp = gamedata.NowFruitGame.exdata[30 + selected];
                    nowSFE_spaceshipScript.hp = nowSFE_spaceshipScript.maxhp;
                    gamedata.enemyshiphp = nowSFE_spaceshipScript.hp;
                    gamedata.maxenemyshiphp = nowSFE_spaceshipScript.maxhp;
                }
                Debug.Log("敵方戰艦等級 create enemy:" + agentnr + "," + effect + ",maxenemyshiphp:" + gamedata.maxenemyshiphp);
            }
        }

        // This is the sideways spread of the three-shot volley, the player's and the enemies'.
        float spread = 2;


        if (gamedata.shotbulletid > 0 && spaceShip != null)
        {
            // The pending shot is consumed here, so each shotbulletid fires once.
            selected = gamedata.shotbulletid - 1;
            gamedata.shotbulletid = 0;
            Debug.Log("self selected:" + selected);
            
			//自己沒放特殊技能,但設定自動搜尋敵人行動
			if (gamedata.NowFruitGame.exdata[15] != null && gamedata.NowFruitGame.exdata[15] > 0
				&& gamedata.searchenemycount >= gamedata.NowFruitGame.exdata[15] && selected>=16 && UnityEngine.Random.Range(0,100)<50)
			{
				
				// When exdata[15] is positive, once that many shots at index 16 or higher have
				// been counted, each further such shot has a 50% chance to become index 1, which
				// asks for an enemy.
				gamedata.searchenemycount = 0;
				selected=1;
			}
			// Indices 1 and 6 request an enemy; the pool grows with lobbypos and, from lobbypos 1,
			// with the count of positive exdata[23..25] entries, and is capped at 5.
			if (selected == 1  || selected==6)
            {
                gamedata.searchenemycount = 0;
                
				int agentcount = 0;
                for (j = 0; j < 3; j++)
                    if (gamedata.NowFruitGame.exdata[23 + j] != null && gamedata.NowFruitGame.exdata[23 + j] > 0) agentcount++;

                int createscount = gamedata.lobbypos + 1;
                if (gamedata.lobbypos >= 1) createscount += agentcount;
                if (createscount >= 6) createscount = 5;
                // Integer Random.Range excludes its upper bound, so ids run from 1 to
                // createscount; lobbypos 2 with two agents gives 3 + 2 = 5, while lobbypos 4 with
                // three agents gives 8, capped to 5.
                int createenemyid = 1 + UnityEngine.Random.Range(0, createscount);

                

                Debug.Log("createenemy:" + createenemyid);
                // No enemy is queued while slot 0 holds a ship whose script has hp above 0.
                if (spaceShip2[0] != null)
                {
                    nowSFE_spaceshipScript = spaceShip2[0].GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                    if (nowSFE_spaceshipScript != null && nowSFE_spaceshipScript.hp > 0)
                        createenemyid = 0;
                }
                if (createenemyid > 0)
                    gamedata.allenemyshipid.Add(createenemyid);
            }
            else
            {
                
				
				// Only shots at index 16 or higher count toward the auto search, and only while no
				// enemy level is set.
				if (gamedata.enemyshiplv==0 && selected >= 16)
                    gamedata.searchenemycount++;
            }

            // Weapon power of 1 or less fires one bullet; higher power fires the three-shot
            // volley.
            if (gamedata.weaponpower <= 1)
            {
                effect = (GameObject)Instantiate(
                fruiticonweapon[selected],
                new Vector3(spaceShip.transform.position.x, spaceShip.transform.position.y + 1, spaceShip.transform.position.z),
                fruiticonweapon[selected].transform.rotation
                );
                nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                // addforcetype 1 marks a player bullet; enemy bullets use -1.
                if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = 1;
                
				// The string form of a Unity object holds its name, and a clone's name starts with
				// the prefab's name, so this detects a TractorBeam prefab.
				txt = string.Empty + effect;
                if (txt.IndexOf("TractorBeam") >= 0)
                {
                    nowSFE_spaceshipScript = spaceShip.GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                    Debug.Log("nowSFE_spaceshipScript:" + nowSFE_spaceshipScript);
                    if (nowSFE_spaceshipScript != null)
                    {
                        // Healing is capped at maxhp.
                        nowSFE_spaceshipScript.hp += addhp;
                        if (nowSFE_spaceshipScript.hp > nowSFE_spaceshipScript.maxhp)
                            nowSFE_spaceshipScript.hp = nowSFE_spaceshipScript.maxhp;
                    }
                }
            }
            else
            {
                // The loop runs once, firing three copies of one prefab at x minus spread, x and x
                // plus spread.
                for (i = 0; i < 1; i++)
                {
                    effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip.transform.position.x - spread, spaceShip.transform.position.y + 1, spaceShip.transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                    nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                    if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = 1;

                    effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip.transform.position.x, spaceShip.transform.position.y + 1, spaceShip.transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                    nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                    if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = 1;

                    effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip.transform.position.x + spread, spaceShip.transform.position.y + 1, spaceShip.transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                    nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                    if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = 1;

                    // Checking only the last bullet is enough because all three come from the same
                    // prefab; the heal is tripled to match.
                    txt = string.Empty + effect;
                    if (txt.IndexOf("TractorBeam") >= 0)
                    {
                        nowSFE_spaceshipScript = spaceShip.GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                        Debug.Log("nowSFE_spaceshipScript:" + nowSFE_spaceshipScript);
                        if (nowSFE_spaceshipScript != null)
                        {
                            nowSFE_spaceshipScript.hp += addhp * 3;
                            if (nowSFE_spaceshipScript.hp > nowSFE_spaceshipScript.maxhp)
                                nowSFE_spaceshipScript.hp = nowSFE_spaceshipScript.maxhp;
                        }
                    }
                }
            }
            // One sound per player shot, however many bullets spawned.
            gamedata.PlaySound(gamedata.GameDataAudio, 37, 0);
		}
		
		
		if(cooldown <= 0)
		{
			if(spaceShip2!= null)
			{
				// With an active level the bullet is random from 9 to 8 + enemyshiplv, otherwise
				// enemyshotbulletid minus 1, then clamped to 9..14; level 3 gives 9..11, and level
				// 8 gives up to 16, clamped to 14.
				selected = gamedata.enemyshotbulletid - 1;
                if (gamedata.enemyshiplv > 0)
                    selected = 9 + UnityEngine.Random.Range(0, gamedata.enemyshiplv);
				if(selected<9)
					selected=9;
				else if(selected >14)
					selected=14;
			
			// The pending enemy shot id is consumed even when no ship fires.
			gamedata.enemyshotbulletid=0;
            Debug.Log("selected:" + selected);
				
            int firedships = 0;
            // Ships with hp at or below 0 are skipped, while ships without the script still fire.
            for (i = 0; i < spaceShip2.Length; i++)
            if (spaceShip2[i] != null)
            {
                nowSFE_spaceshipScript = spaceShip2[i].GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                
                Debug.Log("nowSFE_spaceshipScript:" + nowSFE_spaceshipScript);
                if (nowSFE_spaceshipScript != null && nowSFE_spaceshipScript.hp <= 0)
                    continue;
                // Counts the ships that actually fired, used below to detect a destroyed enemy.
                firedships++;

				// Index 12 always fires a single bullet, even with raised enemy weapon power.
				if(gamedata.enemyweaponpower <= 1 || selected==12)
                {
                 effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip2[i].transform.position.x, spaceShip2[i].transform.position.y - 1, spaceShip2[i].transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                 nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                 // Enemy bullets spawn 1 unit below the ship, marked with -1.
                 if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = -1;
                
				 txt = string.Empty + effect;
                 if (txt.IndexOf("TractorBeam") >= 0)
                 {
                     nowSFE_spaceshipScript = spaceShip2[i].GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                     Debug.Log("nowSFE_spaceshipScript:" + nowSFE_spaceshipScript);
                     if (nowSFE_spaceshipScript != null)
                     {
                         nowSFE_spaceshipScript.hp += addhp;
                         if (nowSFE_spaceshipScript.hp > nowSFE_spaceshipScript.maxhp)
                             nowSFE_spaceshipScript.hp = nowSFE_spaceshipScript.maxhp;
                         // Enemy heals are copied into gamedata.enemyshiphp, the same value set
                         // when the enemy spawned.
                         gamedata.enemyshiphp = nowSFE_spaceshipScript.hp;
                     }
                 }
				}
				else
				{
				for(j=0;j<1;j++)
				{
                effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip2[i].transform.position.x - spread, spaceShip2[i].transform.position.y - 1, spaceShip2[i].transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = -1;

                effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip2[i].transform.position.x, spaceShip2[i].transform.position.y - 1, spaceShip2[i].transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = -1;

                effect = (GameObject)Instantiate(
                    fruiticonweapon[selected],
                    new Vector3(spaceShip2[i].transform.position.x + spread,  
					spaceShip2[i].transform.position.y - 1, spaceShip2[i].transform.position.z),
                    fruiticonweapon[selected].transform.rotation
                    );
                nowSFE_BulletController = effect.GetComponent(typeof(SFE_BulletController)) as SFE_BulletController;
                if (nowSFE_BulletController != null) nowSFE_BulletController.addforcetype = -1;

                txt = string.Empty + effect;
                if (txt.IndexOf("TractorBeam") >= 0)
                {
                    nowSFE_spaceshipScript = spaceShip2[i].GetComponent(typeof(SFE_spaceshipScript)) as SFE_spaceshipScript;
                    Debug.Log("nowSFE_spaceshipScript:" + nowSFE_spaceshipScript);
                    if (nowSFE_spaceshipScript != null)
                    {
                        nowSFE_spaceshipScript.hp += addhp * 3;
                        if (nowSFE_spaceshipScript.hp > nowSFE_spaceshipScript.maxhp)
                            nowSFE_spaceshipScript.hp = nowSFE_spaceshipScript.maxhp;
                        gamedata.enemyshiphp = nowSFE_spaceshipScript.hp;
                    }
                }
				}
				}
				// The sound plays once for each ship that fired, since it sits inside the per-ship
				// block after the skip.
				gamedata.PlaySound(gamedata.GameDataAudio,37,0);
			}
			
			// When an active level has no living ship left to fire, the level is negated to mark
			// it downed; being nonzero, it still blocks new spawns and the auto search count.
			if(gamedata.enemyshiplv>0 && firedships==0)
			{
				gamedata.enemyshiplv=-gamedata.enemyshiplv;
				Debug.Log("findenemy敵人被擊落 gamedata.enemyshiplv:"+gamedata.enemyshiplv+",spaceShip2[0]:"+spaceShip2[0]+",nowSFE_spaceshipScript:"+nowSFE_spaceshipScript);
			}
			}
			// Enemies fire at most every 2 seconds, counted down at the top of Update.
			cooldown = 2;			
		}
	}
	
	
	
	
	
	public void OnGUI()
    {
    }
}
