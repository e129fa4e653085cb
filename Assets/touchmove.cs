/*
 * Moves one fight object's body in the scene. For the logged-in player's own avatar it also turns
 * taps or mouse releases into move orders and the A key into bullets, packing each order as a
 * 44-byte record sent through test.clientsocket. Update starts the UpdateControlTouchFollow
 * coroutine once controlobj is set, and that loop calls MoveTo2 every frame for any attached
 * fightobj. MoveTo2 interpolates the transform between the fightobj's start and destination over
 * costtime milliseconds from starttime, measured on gametime. The fightobj fields sx, sy, dx, dy,
 * starttime and costtime are the state shared between input handling and motion.
 */
using UnityEngine;
using System.Collections;

public class touchmove : MonoBehaviour {
	/// <summary>
	/// Set when the coroutine starts, so Update starts it only once.
	/// </summary>
	bool gaming;
	public float moveSpeed = 2;
	public GameObject controlobj;
	public GameObject movetargetobj;
	public GameObject returnobj;
	public Camera mainCamera;
	private bool touched;
	/// <summary>
	/// Direction of the last move order on the XZ plane; bullets are aimed along it.
	/// </summary>
	public Vector3 lastmovedir=new Vector3(0,0,0);
	/// <summary>
	/// Shared record holding this object's identity, hit points and current move segment.
	/// </summary>
	public FightObj fightobj;
	/// <summary>
	/// Gametime of the last bullet, used for the 0.5 second fire cooldown.
	/// </summary>
	public float shotbullettime=0.0f;
	/// <summary>
	/// Returns the point on an ellipse with radii XR and YR around zeropoint at angle degrees. For
	/// example, origin, radii 12 and angle 0 give (12,0).
	/// </summary>
	Vector2 GetRotatePointFLOAT(Vector2 zeropoint,float XR,float YR,float angle){
		Vector2 retpos=new Vector2(0,0);
		float px=0;
		float py=0;
		px=Mathf.Cos(angle*Mathf.PI/180);
		py=Mathf.Sin(angle*Mathf.PI/180);
		px=zeropoint.x+XR*px;
		py=zeropoint.y+YR*py;
		retpos.x=px;
		retpos.y=py;
		
		return retpos;
	}
	/// <summary>
	/// Returns the direction from p1 to p2 in degrees, in the range 0 to below 360. For example,
	/// c=(0,-1) gives Atan2 -90, which becomes 270. Equal points give 0.
	/// </summary>
	public float GetAim(Vector2 p1,Vector2 p2)
	{      
		Vector2 c =p2-p1;
		float angle = (Mathf.Atan2(c.y,c.x)*Mathf.Rad2Deg);     
		if (angle < 0) angle = 360 + angle;  
		return  angle;   
	}
	/// <summary>
	/// Maps the rotation's angle and axis to a heading, using exact float comparisons. Angle 0
	/// gives 90 and 180 gives 270. About +y, 30 gives 60, 90 gives 0 and 120 gives 270+60=330.
	/// About -y, the result is 90+angle. Other axes return the raw angle.
	/// </summary>
	public float GetObjFaceAngle(Quaternion rotation){
		float angle=0;
		Vector3 thismoveangle=Vector3.zero;
		rotation.ToAngleAxis(out angle,out thismoveangle);
		if(angle==0){
			angle+=90;
		} else if(angle==180.0f){
			angle+=90;
		} else if(thismoveangle.y>0){
			if(angle==90.0f){
				angle=0;
			} else if(angle<90){
				angle=90.0f-angle;
			} else if(angle>90){
				angle=270.0f+(180-angle);
			}
		} else if(thismoveangle.y<0){
			angle=90.0f+angle;
		}
		return angle;
	}
	/// <summary>
	/// Only y comes from pos; x and z are measured from the world origin, not from pos.
	/// </summary>
	Vector3 GetAnglePos(Vector3 pos,float angle,float len){
		Vector2 newpos=GetRotatePointFLOAT(new Vector2(0,0),len,len,angle);
		return new Vector3(newpos.x,pos.y,newpos.y);
	}
	void Start () {
		mainCamera = Camera.main;
		// Keeps the game and its network loop running while the application is unfocused.
		Application.runInBackground=true; 
	}
	// Update is called once per frame
	void Update () {
		if(this.gaming==false && this.controlobj!=null){
			Debug.Log("start");
			this.gaming=true;
			StartCoroutine(UpdateControlTouchFollow());
		}
		return;
	}
	void OnGUI(){
		if(this.fightobj!=null){
			if((this.fightobj.accountid==gamedata.LogInAccountID && this.fightobj.type==0 && this.fightobj.hp<0)){
				GUI.Label(new Rect(100,100,500,500),"GameOver");
			}
		}
	}
	/// <summary>
	/// Before the loop, a touch held across a 0.08 second wait sets touched. This check runs only
	/// once, when the coroutine starts.
	/// </summary>
	IEnumerator UpdateControlTouchFollow(){
		if(this.touched==false){
			if(Input.touchCount>0){
				yield return new WaitForSeconds(0.08f);
				if(Input.touchCount>0){
					this.touched=true;
				} else {
					this.touched=false;
				}
			}
		}
		Debug.Log("UpdateControlTouchFollow");
		float oldy=transform.position.y;
		// Eleven 4-byte fields, reused for every packet.
		byte[] sendarray=new byte[44];
		while (this.gaming && this.controlobj!=null && this.mainCamera!=null)
		{
			if(this.fightobj!=null){
				Vector3 movePos=new Vector3(this.fightobj.dx,0,this.fightobj.dy);
				// Only the local player's own avatar (type 0) reads input; other objects just
				// move.
				if(this.fightobj!=null && this.fightobj.accountid==gamedata.LogInAccountID && this.fightobj.type==0){
					Vector3 movePos2=Vector3.zero;
				
					int findtouch=0;
					if(this.fightobj!=null){
						if(this.touched==true){
							// Only the first touch is used.
							foreach (Touch touch in Input.touches)
							{
								movePos2=MapFight.GetScreenPositionOnXZPlane(touch.position);
								findtouch=1;
								break;
							}
						}
						// If no touch was taken, releasing the left mouse button picks the target
						// instead.
						if(findtouch==0 && Input.GetMouseButtonUp(0)){
							movePos2=MapFight.GetScreenPositionOnXZPlane(Input.mousePosition);
							findtouch=1;
						}
					}
					// A dead avatar that is still moving gets its destination set to its current
					// position, which sends one stop order. Once sx and dx match, nothing more is
					// sent.
					if(this.fightobj.hp<0){
						if(this.fightobj.sx!=this.fightobj.dx || this.fightobj.sy!=this.fightobj.dy){
							movePos2=new Vector3(this.transform.position.x,0,this.transform.position.z);
							findtouch=1;
						} else {
							findtouch=0;
						}
					}
					if(findtouch>0){
						Debug.Log("findtouch id:"+this.fightobj.id);
						// Starts a new segment from the current position. costtime in ms is
						// distance over speed; for example, 6 units at 3 per second gives 2000.
						this.fightobj.sx=this.transform.position.x;
						this.fightobj.sy=this.transform.position.z;
						this.fightobj.dx=movePos2.x;
						this.fightobj.dy=movePos2.z;
						lastmovedir=new Vector3(this.fightobj.dx-this.fightobj.sx,0,this.fightobj.dy-this.fightobj.sy);
						float dist=Vector3.Distance(new Vector3(this.fightobj.sx,0,this.fightobj.sy),new Vector3(this.fightobj.dx,0,this.fightobj.dy));
						float movelenpersec=this.fightobj.movelenpersec;
						this.fightobj.costtime=(uint)((dist/movelenpersec)*1000);
						int offset=0;
						// Field order: id, type, accountid, starttime, costtime, sx, sy, dx, dy,
						// movelenpersec, hp. That is 11 fields of 4 bytes, so offset ends at 44,
						// which is passed as both lengths.
						test.clientsocket.WriteInt(sendarray,offset,this.fightobj.id);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,this.fightobj.type);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,this.fightobj.accountid);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,(int)this.fightobj.starttime);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,(int)this.fightobj.costtime);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,this.fightobj.sx);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,this.fightobj.sy);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,this.fightobj.dx);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,this.fightobj.dy);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,this.fightobj.movelenpersec);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,this.fightobj.hp);
						offset+=4;
						test.clientsocket.SendOpData(0,2080,0,0,(uint)offset,(uint)offset,sendarray,0);
						Debug.Log("send dx:"+this.fightobj.dx+",dy:"+this.fightobj.dy+",costtime:"+this.fightobj.costtime+",movelenpersec:"+movelenpersec);
						// Set after the send, so the packet carries the previous starttime.
						// MoveTo2 interpolates from this value.
						this.fightobj.starttime=(uint)(gametime.nowgametime*1000);
					}
					// Fires on the A key at most once per 0.5 seconds of gametime, and only while
					// hp is above zero.
					if(Input.GetKeyDown("a") && gametime.nowgametime-this.shotbullettime>0.5f && this.fightobj.hp>0){
						this.shotbullettime=gametime.nowgametime;
						FightObj newfightobj=new FightObj();
						newfightobj.sx=this.transform.position.x;
						newfightobj.sy=this.transform.position.z;
						// At 6 units per second for 2000 ms, the bullet travels 12 units. With
						// lastmovedir (0,0,-5), the angle is 270 and the destination is about 12
						// units toward -z. A zero lastmovedir aims along +x.
						float movelenpersec=6.0f;
						newfightobj.costtime=2000;
						newfightobj.movelenpersec=movelenpersec;
						float costtime=newfightobj.costtime;
						costtime/=1000.0f;
						float movelen=movelenpersec*costtime;
						Vector2 p1=new Vector2(0,0);
						Vector2 p2=new Vector2(this.lastmovedir.x,this.lastmovedir.z);
						float angle=GetAim(p1,p2);
						Vector2 newpos=GetRotatePointFLOAT(new Vector2(0,0),movelen,movelen,angle);
						Debug.Log("newpos:"+newpos+",lastmovedir:"+this.lastmovedir+",angle:"+angle);
						newfightobj.dx=this.transform.position.x+newpos.x;
						newfightobj.dy=this.transform.position.z+newpos.y;
						// Type 1 marks a bullet. id and starttime are sent with their default
						// values.
						newfightobj.type=1;
						newfightobj.accountid=(int)gamedata.LogInAccountID;
						int offset=0;
						test.clientsocket.WriteInt(sendarray,offset,newfightobj.id);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,newfightobj.type);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,newfightobj.accountid);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,(int)newfightobj.starttime);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,(int)newfightobj.costtime);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,newfightobj.sx);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,newfightobj.sy);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,newfightobj.dx);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,newfightobj.dy);
						offset+=4;
						test.clientsocket.WriteFloat(sendarray,offset,newfightobj.movelenpersec);
						offset+=4;
						test.clientsocket.WriteInt(sendarray,offset,newfightobj.hp);
						offset+=4;
						test.clientsocket.SendOpData(0,2080,0,0,(uint)offset,(uint)offset,sendarray,0);
						Debug.Log("sendbullet dx:"+this.fightobj.dx+",dy:"+this.fightobj.dy+",costtime:"+this.fightobj.costtime+",movelenpersec:"+movelenpersec);
						newfightobj.starttime=0;
					}
				}
				// Runs every frame for any attached fightobj, not only the local avatar.
				MoveTo2();
			}
			
			yield return null;
		}
	}
	public void MoveTo2(){
		// A starttime of 0 means no segment is active.
		if(this.fightobj!=null && this.fightobj.starttime!=0){
			long duringtime=(long)(gametime.nowgametime*1000-this.fightobj.starttime);
			// A segment whose start lies in the future is skipped this frame.
			if(duringtime<0){
				Debug.Log("duringtime<0");
				return;
			}
			Vector3 lastpos=this.transform.position;
			// When elapsed time reaches costtime, the object snaps to its destination, and a
			// bullet is also dropped to y -100.
			if(duringtime >= this.fightobj.costtime){
				this.transform.position=new Vector3(this.fightobj.dx,this.transform.position.y,this.fightobj.dy);
				if(this.fightobj.type==1){
					this.transform.position=new Vector3(this.fightobj.dx,-100,this.fightobj.dy);
				}
			} else {
				if(duringtime>0){
					float actiontime=(float)duringtime;
					actiontime/=1000;
					float cosstime=(float)this.fightobj.costtime;
					cosstime/=1000;
					// Fraction of the segment done. For example, sx 0, dx 10, costtime 2000 and
					// 500 ms elapsed give 0.25, so x is 2.5.
					float pertime=actiontime/cosstime;
					float distx=this.fightobj.dx-this.fightobj.sx;
					distx*=pertime;
					float disty=this.fightobj.dy-this.fightobj.sy;
					disty*=pertime;
					Vector3 movePos=new Vector3(this.fightobj.sx+distx,this.transform.position.y,this.fightobj.sy+disty);
					float dist=Vector3.Distance(this.transform.position,movePos);
						float smoothTime=0.0f;
						Vector3 currentVelocity=Vector3.zero;
						this.transform.position=Vector3.SmoothDamp(this.transform.position,movePos,ref currentVelocity,smoothTime);
						if(this.fightobj.type==1){
							// Looks up a fight object by id-1. If it is alive, it plays a sound
							// and loses 1000 hp. This check repeats every frame while the bullet
							// is in flight.
							int touchindex=MapFightData.GetTouchFightObj(this.fightobj.id-1);
							if(touchindex>=0 && MapFightData.AllFightObj[touchindex].hp>0){
								gamedata.PlaySound(gamedata.GameDataAudio,14,0);
								MapFightData.AllFightObj[touchindex].hp-=1000;
								Debug.Log("del hp accountid:"+MapFightData.AllFightObj[touchindex].accountid+",selfaccountid:"+
								          gamedata.LogInAccountID+",hp:"+MapFightData.AllFightObj[touchindex].hp+",type:"+
								          MapFightData.AllFightObj[touchindex].type)	;
							}
						}
				}
			}
			if(this.fightobj.accountid==gamedata.LogInAccountID)
			{
				if(this.fightobj.type==0){
					// Moves the camera a moveSpeed*deltaTime fraction toward the avatar on X and Z
					// and keeps its height. For example, 2×0.016 moves it 3.2% of the way each
					// frame.
					Vector3 lerppos = Vector3.Lerp(Camera.main.transform.position,this.transform.position, moveSpeed*Time.deltaTime);  //相机位置变换  
					Camera.main.transform.position = new Vector3(lerppos.x,Camera.main.transform.position.y,lerppos.z);
				}
			}
			// Turns toward the destination at the object's own height, but only if it moved this
			// frame, so a still object keeps its facing.
			if(this.transform.position!=lastpos){
				Vector3 lookatpos=new Vector3(this.fightobj.dx,this.transform.position.y,this.fightobj.dy);
				this.transform.LookAt(lookatpos);
				float angle=0;
				Vector3 thismoveangle=Vector3.zero;
				this.transform.rotation.ToAngleAxis(out angle,out thismoveangle);
				angle=GetObjFaceAngle(this.transform.rotation);
			}
		}
	}
	/// <summary>
	/// Does nothing until the coroutine has started. It lerps toward pos, and for the local
	/// player's object the camera jumps straight to the new X and Z.
	/// </summary>
	public void MoveTo(Vector3 pos){
		if(this.gaming==false){
			return;
		}
		Vector3 oldpos=transform.position;
		int haspos=0;
		this.transform.position=Vector3.Lerp(transform.position, pos, moveSpeed * Time.deltaTime);
		if(this.fightobj!=null && this.fightobj.accountid==gamedata.LogInAccountID){
			Camera.main.transform.position=new Vector3(this.transform.position.x,Camera.main.transform.position.y,this.transform.position.z); 
		}
	}	
}
