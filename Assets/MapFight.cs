/*
 * Each frame, whenever MapFightData.nowclienttime changes or more than a second has passed, walks
 * MapFightData.AllFightObj and gives every live entry (id > 0) a scene object cloned from the
 * prefab slot for its type. When an entry's renew code is nonzero, the object is placed and turned
 * along the entry's move from (sx,sy) to (dx,dy), in X/Z. GetNowTargetPos interpolates that move
 * from starttime and costtime, in milliseconds, against gametime.nowgametime. The logged-in
 * player's own entry is kept in selffightobj, and the camera is centred on it the first time it is
 * found. Bullet entries whose travel time has run out are destroyed and their slot freed.
 */
using UnityEngine;
using System;

public class MapFight : MonoBehaviour {
	/// <summary>
	/// Type 0 entries with an account id at or above this value are shown with the type 2 prefab if
	/// that slot is filled, else with the type 0 prefab.
	/// </summary>
	static public int NPCBeginAccountID = 100000000;
	/// <summary>
	/// Prefab per fight-object type, indexed by the entry's type (after the NPC remap); an empty
	/// slot means entries of that type get no scene object.
	/// </summary>
	public GameObject[] emptytypeobj = new GameObject[10];			//0:玩家 1:子彈 2:怪物,3:掉寶物,4水晶柱,5小兵,6防禦塔,7玩家基地,8防禦塔,9槍砲車
	/// <summary>
	/// Last seen MapFightData.nowclienttime; Update compares against it to detect freshly received
	/// data.
	/// </summary>
	static public float oldclienttime = 0f;
	/// <summary>
	/// While null, every renewed entry takes the placement branch instead of the drift-correction
	/// branch in Update.
	/// </summary>
	static public FightObj selffightobj = null;

	public int cameraHigh  = 20; 
	static private Plane XZPlane = new Plane(Vector3.up, Vector3.zero);

	static public float updatetime = 0f;
	
	static public Vector3 GetScreenPositionOnXZPlane(Vector3 screenpos)
	{
        float rayDistance;
        Ray ray = Camera.main.ScreenPointToRay(screenpos);
        if (XZPlane.Raycast(ray, out rayDistance))
        {
            Vector3 point = ray.GetPoint(rayDistance);
            point.y = 0f;
            return point;
        }
        return Vector3.zero;
    }
	private void Start() {
		gamedata.InitAudio();
	}

	public static Vector3 GetNowTargetPos(FightObj fightobj,float y=0)
	{
		if(fightobj != null) {
			Vector3 nowpos = new Vector3(fightobj.sx,y,fightobj.sy);
			if(fightobj.starttime == 0) {
				nowpos = new Vector3(fightobj.dx,y,fightobj.dy);
				return nowpos;
			}
			// starttime is on the same millisecond clock as gametime.nowgametime * 1000.
			long distclient = (long)(gametime.nowgametime*1000f - fightobj.starttime);
			if(distclient < 0) {//時間不對
				return nowpos;
			}
			if(distclient >= fightobj.costtime) {	//移動結束
				nowpos = new Vector3(fightobj.dx,y,fightobj.dy);
				return nowpos;
			}
			float distunity = distclient;
			distunity/= 1000f;
			float costtimeunity = fightobj.costtime;
			costtimeunity/= 1000f;
			float timepercent = distunity/costtimeunity;
			float changex = fightobj.dx - fightobj.sx;
			changex*=timepercent;
			float changez = fightobj.dy - fightobj.sy;
			changez*=timepercent;
			nowpos = new Vector3(fightobj.sx + changex,y,fightobj.sy + changez);
			return nowpos;
		}
		return new Vector3(0f,0f,0f);
	}

	int GetAccountFightObjPos(int accountid)
	{
		int i = 0;
		for(i=0; i<MapFightData.AllFightObj.Length; i++) {
			if(MapFightData.AllFightObj[i] != null) {
				if(MapFightData.AllFightObj[i].id > 0 && MapFightData.AllFightObj[i].accountid == accountid && MapFightData.AllFightObj[i].type == 0) {
					return i;
				}
			}
		}
		return -1;
	}
	// Update is called once per frame
	void Update () {
		if(oldclienttime != MapFightData.nowclienttime || gametime.nowgametime-updatetime > 1f) {
			if(oldclienttime != MapFightData.nowclienttime) {
				//每次更新，清一次物件
				GC.Collect();
			}
			updatetime = gametime.nowgametime;
			oldclienttime = MapFightData.nowclienttime;
			int i=0,newcreate=0;
			for(i=0; i<MapFightData.AllFightObj.Length; i++) {
				if(MapFightData.AllFightObj[i] != null) {
					if(MapFightData.AllFightObj[i].id > 0) {
						//解決場景換過後，圖片為null
						newcreate = 0;
						int showtype = MapFightData.AllFightObj[i].type;
						if(MapFightData.AllFightObj[i].accountid >= NPCBeginAccountID && showtype == 0) {//進入NPC
							showtype = 2;
							if(emptytypeobj[showtype] == null) {
								showtype = 0;
							}
						}
						// The scene object is created once per entry; newcreate marks a creation
						// in this pass so the new object is placed below.
						if(MapFightData.AllFightObj[i].showobj == null && MapFightData.AllFightObj[i].type < emptytypeobj.Length && emptytypeobj[showtype] != null) {
							GameObject showfightobj = Instantiate(emptytypeobj[showtype]) as GameObject;
							MapFightData.AllFightObj[i].showobj = showfightobj;
							newcreate = 1;
							Debug.Log("create id:" + MapFightData.AllFightObj[i].id + ",Length:" + MapFightData.AllFightObj.Length + ",i:" + i + ",showtype:" + showtype + "," + emptytypeobj[showtype]);
						}
						if(MapFightData.AllFightObj[i].type < emptytypeobj.Length && emptytypeobj[showtype] != null) {
							// Clearing renew right away means each server update is applied in one
							// pass only.
							if(MapFightData.AllFightObj[i].renew != 0) {//物件更新碼
								int oldrenew = MapFightData.AllFightObj[i].renew;
								MapFightData.AllFightObj[i].renew = 0;		//傳送完畢，設定為0
								touchmove faobj = MapFightData.AllFightObj[i].showobj.GetComponent<touchmove>();
								faobj.fightobj = MapFightData.AllFightObj[i];
								
								if(selffightobj == null || newcreate == 1) {
									MapFightData.AllFightObj[i].showobj.transform.position = GetNowTargetPos(MapFightData.AllFightObj[i],MapFightData.AllFightObj[i].showobj.transform.position.y);
									Vector3 endpos = new Vector3(MapFightData.AllFightObj[i].dx,MapFightData.AllFightObj[i].showobj.transform.position.y,MapFightData.AllFightObj[i].dy);
								
									// The own player's starttime is always cleared. Another
									// player's is cleared only when already at the destination, so
									// later interpolation returns dx,dy.
									if(MapFightData.AllFightObj[i].type == 0) {
										if(MapFightData.AllFightObj[i].accountid != gamedata.LogInAccountID) {
											if(MapFightData.AllFightObj[i].showobj.transform.position == endpos) {
												MapFightData.AllFightObj[i].starttime = 0;
											}
										}else {
											MapFightData.AllFightObj[i].starttime = 0;
										}
									}
									Debug.Log("new id:"+MapFightData.AllFightObj[i].id+",accountid:"+MapFightData.AllFightObj[i].accountid+",pos:"+MapFightData.AllFightObj[i].showobj.transform.position+",endpos:"+endpos+",starttime:"+MapFightData.AllFightObj[i].starttime);
									touchmove touchmoveobj = MapFightData.AllFightObj[i].showobj.GetComponent<touchmove>();
									touchmoveobj.lastmovedir = new Vector3(MapFightData.AllFightObj[i].dx-MapFightData.AllFightObj[i].sx,0f,MapFightData.AllFightObj[i].dy-MapFightData.AllFightObj[i].sy);
									// Aim point is the current position plus the move vector, so
									// LookAt faces the travel direction.
									Vector3 lookfor = new Vector3(MapFightData.AllFightObj[i].showobj.transform.position.x+ (MapFightData.AllFightObj[i].dx-MapFightData.AllFightObj[i].sx),MapFightData.AllFightObj[i].showobj.transform.position.y,MapFightData.AllFightObj[i].showobj.transform.position.z+ (MapFightData.AllFightObj[i].dy-MapFightData.AllFightObj[i].sy));
									MapFightData.AllFightObj[i].showobj.transform.LookAt(lookfor);
									if(MapFightData.AllFightObj[i].type == 1) {//子彈
										//音效
										gamedata.PlaySound(gamedata.GameDataAudio,18,0);
										//設定他人子彈
										if(MapFightData.AllFightObj[i].accountid != gamedata.LogInAccountID) {
											// For another account's bullet, the shooter's player
											// object is turned toward the shot only when that
											// player is not moving, so its walking direction is
											// kept otherwise.
											int posid = GetAccountFightObjPos(MapFightData.AllFightObj[i].accountid); 
											Debug.Log("other shot:"+posid+",accountid:"+MapFightData.AllFightObj[i].accountid);
											if(posid >= 0 && MapFightData.AllFightObj[posid].showobj != null) {
												Vector3 nowpos = GetNowTargetPos(MapFightData.AllFightObj[posid],MapFightData.AllFightObj[i].showobj.transform.position.y);
												endpos= new Vector3(MapFightData.AllFightObj[posid].dx,MapFightData.AllFightObj[i].showobj.transform.position.y,MapFightData.AllFightObj[posid].dy);
												Debug.Log("nowpos:"+nowpos+",endpos:"+endpos+",costtime:"+MapFightData.AllFightObj[posid].costtime+",starttime:"+MapFightData.AllFightObj[posid].starttime);
												if(nowpos == endpos || MapFightData.AllFightObj[posid].starttime == 0 || MapFightData.AllFightObj[posid].costtime == 0) {
													MapFightData.AllFightObj[posid].showobj.transform.LookAt(lookfor);
												}
											}
										}
									}
								}else {
									Debug.Log("move id:"+MapFightData.AllFightObj[i].id);
									// Renew code 2 rebases another account's start point to where
									// its object currently stands, so the correction below does
									// not pull it back.
									if(oldrenew == 2) {	//偏移
										if(MapFightData.AllFightObj[i].accountid != gamedata.LogInAccountID)  {
											MapFightData.AllFightObj[i].sx = MapFightData.AllFightObj[i].showobj.transform.position.x;
											MapFightData.AllFightObj[i].sy = MapFightData.AllFightObj[i].showobj.transform.position.z;
											
										}
									}
									// Measured against y = 0, so an object's own height counts
									// toward the 1-unit threshold; within it the object is left
									// alone.
									float dist = Vector3.Distance(MapFightData.AllFightObj[i].showobj.transform.position,new Vector3(MapFightData.AllFightObj[i].sx,0f,MapFightData.AllFightObj[i].sy));
									Debug.Log("dist:"+dist);
									if(dist > 1)
									{
										MapFightData.AllFightObj[i].showobj.transform.position = new Vector3(MapFightData.AllFightObj[i].sx,0f,MapFightData.AllFightObj[i].sy);
									}
								}
								Debug.Log("AllFightObj i:"+i+",id:"+MapFightData.AllFightObj[i].id+",dx"+MapFightData.AllFightObj[i].dx+",dy:"+MapFightData.AllFightObj[i].dy);
								
								if(MapFightData.AllFightObj[i].accountid == gamedata.LogInAccountID && MapFightData.AllFightObj[i].type == 0 && gamedata.LogInAccountID != 0) {
									// The camera is moved only on first discovery and keeps its
									// height.
									if(selffightobj == null) {
										Camera.main.transform.position = new Vector3(MapFightData.AllFightObj[i].showobj.transform.position.x,Camera.main.transform.position.y,MapFightData.AllFightObj[i].showobj.transform.position.z);
										Debug.Log("設定cam");
									}
									selffightobj =MapFightData.AllFightObj[i];
									Debug.Log("找到自己:"+selffightobj);
								}
							} else {
								// Entries with no pending renew: a bullet past its costtime is
								// destroyed, and zeroing id makes later passes skip the slot.
								if(MapFightData.AllFightObj[i].type == 1) {
									long distclient = (long)(gametime.nowgametime*1000f - MapFightData.AllFightObj[i].starttime);
									if(distclient >= MapFightData.AllFightObj[i].costtime) {
										DestroyObject(MapFightData.AllFightObj[i].showobj);
										MapFightData.AllFightObj[i].showobj = null;
										MapFightData.AllFightObj[i].id = 0;
										MapFightData.AllFightObj[i].accountid = 0;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
