/*
 * Holds the client's shared game state in static fields and fills it from server packets. Login,
 * player, table, chat, sound and texture data all live here. Start registers the instance op
 * handlers with test.clientsocket, loads sound clips and creates the single message-box and
 * online-list objects. Each handler then decodes its payload into the static arrays, often keyed
 * by a 1-based id or by a free slot. SetRenderScale must run before any OnGUI drawing so that the
 * GUI matrix and the scr* fields are set; SetRenderScaleEnd, GetScaleX/Y and the mouse helpers
 * then read those same fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class gamedata:MonoBehaviour
{
	[NonSerialized]public static GUISkin gameSkin = null;
	[NonSerialized]public static ShowFPS showfps = new ShowFPS();
	[NonSerialized]public static string mobileid = string.Empty;
	[NonSerialized]public static string DebugMsg = string.Empty;
	[NonSerialized]public static int NowGameType = 5;
	[NonSerialized]public static string recvhorsemsg = string.Empty;
	[NonSerialized]public static string sendhorsemsg = string.Empty;
	[NonSerialized]public static UnityScript.Lang.Array AllTalkMsgRoom = new UnityScript.Lang.Array();
	[NonSerialized]public static int MaxTalkMsgs = 15;
	[NonSerialized]public static int LastRecvTalkCharID = -1;
	[NonSerialized]public static int SendTalkCharID = -1;
	[NonSerialized]public static string SendTalkCharName = string.Empty;
	[NonSerialized]public static FruitGame NowFruitGame = new FruitGame();
	[NonSerialized]public static int moneytoolstatus = 0;
	[NonSerialized]public static Font labelfont;
	[NonSerialized]public static float recvplayerdata;
	[NonSerialized]public static int NowTalkMsgRoomPos;
	[NonSerialized]public static int tableid;
	[NonSerialized]public static int Super8Lobbys=3;
	[NonSerialized]public static int Super8OneLobbyTables = 100;
	/// <summary>
	/// One slot per lobby table: 3 lobbies of 100 tables give 300 entries.
	/// </summary>
	[NonSerialized]public static Super8Data[] AllSuper8Data = new Super8Data[Super8Lobbys*Super8OneLobbyTables];
	[NonSerialized]public static int recvsuper8data;
	[NonSerialized]public static Super8GameData[] AllSuper8GameData;
	[NonSerialized]public static int AllSuper8GameDatas;
	[NonSerialized]public static int lobbypos = -1;
	[NonSerialized]public static int[] showjpvalue = new int[4];
	[NonSerialized]public static float showjpvaluetime;
	[NonSerialized]public static Slot5x3Game NowSlot5x3Game = new Slot5x3Game();
	[NonSerialized]public static int Slot5x3Lobbys = 3;
	[NonSerialized]public static int Slot5x3OneLobbyTables = 100;
	/// <summary>
	/// Sized the same way as AllSuper8Data, 3 lobbies by 100 tables for 300 entries.
	/// </summary>
	[NonSerialized]public static Slot5x3Data[] AllSlot5x3Data = new Slot5x3Data[Slot5x3Lobbys*Slot5x3OneLobbyTables];
	[NonSerialized]public static int recvslot5x3data;
	[NonSerialized]public static int shiphp = 100;
	[NonSerialized]public static int maxshiphp = 100;
	[NonSerialized]public static int weaponpower = 3;
	[NonSerialized]public static int shotbulletid;
	[NonSerialized]public static float shotbullettime;
	[NonSerialized]public static List<int> allshotbulletid;
	[NonSerialized]public static List<int> allenemyshipid;
	[NonSerialized]public static int searchenemycount;
	[NonSerialized]public static int enemyshiplv;
	[NonSerialized]public static float enemyshiptime;
	[NonSerialized]public static int enemyshotbulletid = 5+4;
	[NonSerialized]public static int enemyweaponpower = 2;
	[NonSerialized]public static int enemyshiphp = 100;
	[NonSerialized]public static int maxenemyshiphp = 100;
	[NonSerialized]public static int MaxChickenDatas = 1000;
	[NonSerialized]public static ChickenData[] allchickendata = new ChickenData[MaxChickenDatas];
	[NonSerialized]public static ChickenData testchickendata = new ChickenData();
	
	[NonSerialized]public static string LogInMsg = "wait init";
	[NonSerialized]public static long LogInAccountID = 0;
	[NonSerialized]public static int LogInAccountType = 0;
	[NonSerialized]public static long LogInAccountMoney = 0;
	
	[NonSerialized]public static int LogInMode = 0;
	[NonSerialized]public static int LogInStatus = 0;
	[NonSerialized]public static int LogInStatus2 = 0;
	/// <summary>
	/// Multiplier that turns an account id into its character id; account 7 maps to character 70,
	/// which op1002, op1003 and showmainchickeninfo compare against.
	/// </summary>
	[NonSerialized]public static int ACCOUNTCHARIDS = 10;
	[NonSerialized]public static string LogInNickName = string.Empty;
	[NonSerialized]public static string LogInAccountEdit = string.Empty;
	[NonSerialized]public static string LogInPasswordEdit = string.Empty;
	[NonSerialized]public static string LogInNickNameEdit = string.Empty;
	
	[NonSerialized]public static int SelfChannelID = 1;
	
	[NonSerialized]public static int mapid = 0;
	[NonSerialized]public static int GameMode = 1;
	[NonSerialized]public static int fontsize = 48;
	
	[NonSerialized]public static int nowtableid = 0;
	[NonSerialized]public static int oldtableid = 0;
	[NonSerialized]public static int oldmapid = -1;
	
	[NonSerialized]public static int NowOnlinePlayers = 0;
	[NonSerialized]public static uint AllTableGameHeadDatas = 200;
	/// <summary>
	/// Indexed by table id minus one, so op2000 accepts table ids 1 to 200.
	/// </summary>
	[NonSerialized]public static TableGameHeadData[] AllTableGameHeadData = new TableGameHeadData[(int)AllTableGameHeadDatas];
	
	/// <summary>
	/// Filled by op1002 and op1017 through GetEmptyPlayerDataPos and cleared slot by slot by
	/// op1008; a null entry marks a free slot.
	/// </summary>
	[NonSerialized]public static PlayerData[] AllPlayerData = new PlayerData[1000];
	/// <summary>
	/// Set by op1002 when a record's charid equals LogInAccountID*ACCOUNTCHARIDS; stays -1 until
	/// that record arrives.
	/// </summary>
	[NonSerialized]public static int SelfPlayerDataPos = -1;
	
	[NonSerialized]public static string WebParserString = string.Empty;
	[NonSerialized]public static int MaxChallengeCupDatas = 10;
	/// <summary>
	/// Indexed by challenge id minus one, so op2017 keeps ids 1 to 10.
	/// </summary>
	[NonSerialized]public static ChallengeCupData[] AllChallengeCupData = new ChallengeCupData[MaxChallengeCupDatas];
	
	/// <summary>
	/// Single-element holders whose element Start creates when empty.
	/// </summary>
	[NonSerialized]public static MessageBoxObj[] AllMessageBoxObj = new MessageBoxObj[1];
	[NonSerialized]public static PetData[] AllPetData = new PetData[10];
	[NonSerialized]public static OnlinePlayerList[] AllOnlinePlayerList = new OnlinePlayerList[1];
	/// <summary>
	/// SetRenderScale overwrites these with 1024 by 640 before they are used for scaling.
	/// </summary>
	[NonSerialized]public static float standardResolutionX = 640;
	[NonSerialized]public static float standardResolutionY = 1024;
	
	 
	[NonSerialized]public static float gamestarttime = 0;
	[NonSerialized]public static int AllGameSounds = 250;
	/// <summary>
	/// 250 slots, but Start loads only indices 0 to 99; PlaySound skips slots that are still null.
	/// </summary>
	[NonSerialized]public static AudioClip[] AllGameSound = new AudioClip[AllGameSounds];
	[NonSerialized]public static AudioSource GameDataAudio = new AudioSource();
	[NonSerialized]public static AudioSource GameDataMusicAudio = new AudioSource();
	[NonSerialized]public static float musicvol = (float)0.5;
	[NonSerialized]public static float soundvol = (float)1.0;
	[NonSerialized]public static Texture2D[] gamedatabtnpic = new Texture2D[200];
	[NonSerialized]public static Texture2D[] gamedatapic = new Texture2D[300];
	 
	/// <summary>
	/// Written by SetRenderScale and read by SetRenderScaleEnd and GetScaleX/GetScaleY; with the
	/// stretch mode the offsets stay 0.
	/// </summary>
	[NonSerialized]public static float scrmulw = (float)1.0;
	[NonSerialized]public static float scrmulh = (float)1.0;
	[NonSerialized]public static float scroffsetx = (float)0.0;
	[NonSerialized]public static float scroffsety = (float)0.0;
	[NonSerialized]public static int machineid = 1;
	
	/// <summary>
	/// Trims a fixed-length, NUL-padded string. The cut falls at the first NUL that is followed by
	/// another NUL or that is the last character, so a single NUL inside the text survives. For
	/// example, "ab\0c\0\0d" is cut at index 4 and gives "ab\0c", and "ab\0" gives "ab". With no
	/// such NUL the whole string is returned.
	/// </summary>
	public static string GetFixString(string strin)
	{
		string outstr = string.Empty;
		int i = 0;
		int c = 0;
		int endpos = -1;
		for(i = 0; i < strin.Length; i++)
		{
			c = strin[i];
			if(c == 0)
			{
				if(i < strin.Length - 1)
					c = strin[i + 1];
				else
					c = 0;
				if(c == 0)
				{
					endpos = i;
					break;
				}
			}
		}
		// No terminator found, so keep the full length.
		if(endpos < 0) endpos = strin.Length;
		outstr = strin.Substring(0,endpos);
		Debug.Log("GetFixString:"+outstr);
		return outstr;
	}
	
	/// <summary>
	/// Loads the shared textures once. The NULLTEXTURE slot acts as the loaded flag, so later calls
	/// do nothing while that slot is set.
	/// </summary>
	public static void Initpic()
	{
		int i = 0;
		UnityEngine.Debug.Log("Initpic()");
		if(gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE] == null)
		{
			// Button textures btn0 to btn199 fill gamedatabtnpic one-to-one; slots that are
			// already loaded are left alone.
			for(i = 0; i < 200; i++)
				if(gamedatabtnpic[i]==null)
					gamedatabtnpic[i] = (Texture2D)Resources.Load(("language0/pic/btn"+(i)), typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE] = (Texture2D)Resources.Load("empty", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.MSGBG] = (Texture2D)Resources.Load("language0/pic/msg", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.BOXBASE] = (Texture2D)Resources.Load("gamedatapic/gamebtn/boxbase", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.FOCUSBOX] = (Texture2D)Resources.Load("gamedatapic/gamebtn/focusbox", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.WIN] = (Texture2D)Resources.Load("gamedatapic/gamebtn/win", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.LOSE] = (Texture2D)Resources.Load("gamedatapic/gamebtn/lose", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.MENU4] = (Texture2D)Resources.Load("gamedatapic/gamebtn/menu4", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.JOBLIST] = (Texture2D)Resources.Load("gamedatapic/gamebtn/joblist", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.BLACKBG] = (Texture2D)Resources.Load("gamedatapic/gamebtn/blackbg", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.FRUITBONUS] = (Texture2D)Resources.Load("gamedatapic/gamebtn/fruitbonus", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.BLACK] = (Texture2D)Resources.Load("gamedatapic/gamebtn/black", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.ROLESKILL] = (Texture2D)Resources.Load("gamedatapic/gamebtn/roleskill", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.SKILLHELP] = (Texture2D)Resources.Load("gamedatapic/gamebtn/skillhelp", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.MONEY] = (Texture2D)Resources.Load("gamedatapic/gamebtn/money", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.STARFISH] = (Texture2D)Resources.Load("gamedatapic/gamebtn/starfish", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.LIFELINE0] = (Texture2D)Resources.Load("gamedatapic/gamebtn/lifeline0", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.LIFELINE1] = (Texture2D)Resources.Load("gamedatapic/gamebtn/lifeline1", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.LIFELINE2] = (Texture2D)Resources.Load("gamedatapic/gamebtn/lifeline2", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.LIFELINE3] = (Texture2D)Resources.Load("gamedatapic/gamebtn/lifeline3", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.LOCK] = (Texture2D)Resources.Load("gamedatapic/gamebtn/lock", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.NOW] = (Texture2D)Resources.Load("gamedatapic/gamebtn/now", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.FINISH] = (Texture2D)Resources.Load("gamedatapic/gamebtn/Finish", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.WHITE] = (Texture2D)Resources.Load("white", typeof(Texture2D));
			
			gamedatapic[(int)DEFTEXTUREID.WAITBTN] = (Texture2D)Resources.Load("language0/pic/msg2", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.WAIT10BTN] = (Texture2D)Resources.Load("language0/pic/msg3", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.OKBTN] = (Texture2D)Resources.Load("language0/pic/msg4", typeof(Texture2D));
			Debug.Log("gamedatapic[22]:"+gamedatapic[(int)DEFTEXTUREID.WHITE]);
			// SIDEBG and SIDE are only loaded here when still empty, because SetRenderScaleEnd can
			// also fill them lazily from a different path.
			if(gamedatapic[(int)DEFTEXTUREID.SIDEBG] == null)
				gamedatapic[(int)DEFTEXTUREID.SIDEBG] = (Texture2D)Resources.Load("gamedatapic/gamebtn/sidebg", typeof(Texture2D));
			if(gamedatapic[(int)DEFTEXTUREID.SIDE] == null)
				gamedatapic[(int)DEFTEXTUREID.SIDE] = (Texture2D)Resources.Load("gamedatapic/gamebtn/side", typeof(Texture2D));
			gamedatapic[(int)DEFTEXTUREID.EFFECT0] = (Texture2D)Resources.Load("effect/effect0", typeof(Texture2D));
		}
	}
	
	public static void InitGameData()
	{
		int i = 0;
	}
	
	/// <summary>
	/// doloop picks the mode. With 0 the clip is layered with PlayOneShot at soundvol and the
	/// current clip keeps playing. With 1 the source's clip is replaced and looped at musicvol.
	/// With 2 the clip is replaced and played once at soundvol. Any other value, a null source, an
	/// out-of-range id or an unloaded clip plays nothing.
	/// </summary>
	public static void PlaySound(AudioSource gamedataaudio,int soundid,int doloop)
	{
		if(gamedataaudio!=null&&AllGameSound.Length>soundid&&AllGameSound[soundid]!=null)
		{
			if(doloop==0)
			{
				gamedataaudio.volume=soundvol;
				gamedataaudio.PlayOneShot(AllGameSound[soundid]);
			}
			else if(doloop==1)
			{
				gamedataaudio.volume=musicvol;
				gamedataaudio.loop = true;
				gamedataaudio.clip = AllGameSound[soundid];
				gamedataaudio.Play();
			}
			else if(doloop==2)
			{
				gamedataaudio.volume=soundvol;
				gamedataaudio.loop = false;
				gamedataaudio.clip = AllGameSound[soundid];
				gamedataaudio.Play();
			}
		};
	}
	
	public static void SetSoundVol(AudioSource gamedataaudio,float volume)
	{
		if(gamedataaudio!=null)
		{
			gamedataaudio.volume = volume;
		}
	}
	
	public static void StopSound(AudioSource gamedataaudio)
	{
		if(gamedataaudio!=null)
		{
			gamedataaudio.Stop();
			Debug.Log("StopSound:"+gamedataaudio);
		};
	}
	
	public static void DoUpdate()
	{
		showfps.Update();
		gametime.DoUpdate();
	}
	
	/// <summary>
	/// Resolves the effect source from "soundobj" and falls back to the object named "Camera" when
	/// no source was found. The music source comes from "musicobj" and is set to loop. Both get
	/// their stored volume.
	/// </summary>
	public static void InitAudio()
	{
		GameObject o;
		{
		o = GameObject.Find("soundobj");
		if(o != null)
		{
			GameDataAudio = (AudioSource)o.GetComponent(typeof(AudioSource));
			SetSoundVol(GameDataAudio,soundvol);
		};
		if(GameDataAudio == null)
		{
			o = GameObject.Find("Camera");
			if(o != null)
			{
				GameDataAudio = (AudioSource)o.GetComponent(typeof(AudioSource));
				SetSoundVol(GameDataAudio,soundvol);
			};
		};
		UnityEngine.Debug.Log("mapid:"+mapid+",GameDataAudio:"+GameDataAudio+",soundobj:"+o+","+gametime.nowgametime);
		
		o = GameObject.Find("musicobj");
		if(o != null)
		{
			GameDataMusicAudio = (AudioSource)o.GetComponent(typeof(AudioSource));
			GameDataMusicAudio.loop = true;
			SetSoundVol(GameDataMusicAudio,musicvol);
		};
		UnityEngine.Debug.Log("mapid:"+mapid+",GameDataMusicAudio:"+GameDataMusicAudio+",musicobj:"+o+","+gametime.nowgametime);
		}
	}
	
	public static void MakeStroke (Rect position,string txt,Color txtColor, Color outlineColor, int outlineWidth)
	{
		GUI.color = txtColor;
		GUI.Label (position,txt);
	}
	
	/// <summary>
	/// Draws a small panel for the logged-in character. It reads allchickendata at
	/// LogInAccountID*ACCOUNTCHARIDS, so account 7 reads entry 70.
	/// </summary>
	public static void showmainchickeninfo(Texture2D chickentexture)
	{
		GUIContent boxcontent = new GUIContent();
		int x = 10;
		int y = 10;
		boxcontent.text = string.Empty;
		boxcontent.image = null;
		GUI.Box(new Rect(x-4,y-4,x+150,y+56),boxcontent);
		GUI.DrawTexture(new Rect(x,y+2,x+32,y+32),chickentexture);
		x+= 50;
		GUI.Label(new Rect(x,y,x+200,y+20),"chicken name:"+allchickendata[(int)(LogInAccountID*ACCOUNTCHARIDS)].nickname);
		y+= 20;
		GUI.Label(new Rect(x,y,x+200,y+20),"money:"+allchickendata[(int)(LogInAccountID*ACCOUNTCHARIDS)].money);
		y+= 20;
		GUI.Label(new Rect(x,y,x+200,y+20),"power:"+allchickendata[(int)(LogInAccountID*ACCOUNTCHARIDS)].power);
		
	}
	
	/// <summary>
	/// Linear search for the slot holding charid; returns -1 when no slot has it.
	/// </summary>
	public static int GetPlayerDataPos(uint charid)
	{
		int i = 0;
		for(i = 0; i < AllPlayerData.Length; i++)
			if(AllPlayerData[i] != null && AllPlayerData[i].charid == charid)
				return i;
		return -1;
	}
	
	/// <summary>
	/// Returns the slot already holding charid wherever it is, and only otherwise the first null
	/// slot. This keeps one slot per character when a record is resent. Example: slots [null, 42,
	/// null] with charid 42 give 1, and with charid 9 give 0. Returns -1 when the id is absent and
	/// the array is full.
	/// </summary>
	public static int GetEmptyPlayerDataPos(uint charid)
	{
		int i = 0;
		int firstpos = -1;
		for(i = 0; i < AllPlayerData.Length; i++)
		{
			if(AllPlayerData[i] == null&&firstpos<0)
				firstpos = i;
			if(AllPlayerData[i] != null && AllPlayerData[i].charid == charid)
				return i;
		}
		return firstpos;
	}
	

	/// <summary>
	/// Decodes one pet record from the start of the payload into pet slot 0, creating that slot on
	/// first use.
	/// </summary>
	public virtual int op202(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op202:"+datasize);
		int i = 0;
		if(AllPetData[0]==null)AllPetData[0] = new PetData();
		AllPetData[0].recvdata(recvbyte,i);
		Debug.Log("op202:"+AllPetData[0].nickname);
		return 0;
	}
	/// <summary>
	/// Payload starts with a 4-byte character id. Only when op0 and op1 are both 0 and that
	/// character is already stored is a double read from offset 4 and stored as its money; any
	/// other case changes nothing.
	/// </summary>
	public virtual int op2018(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op2018:"+datasize);
		int i = 0;
		int datapos = -1;
		double newcash = 0;
		int r = test.clientsocket.ReadInt(recvbyte,i);i+= 4;
		if(op0 == 0)
		{
			datapos = GetPlayerDataPos((uint)r);
			if(datapos >= 0 && op1 == 0)
			{
				newcash = test.clientsocket.ReadDouble(recvbyte,i);i+= 8;
				AllPlayerData[datapos].money = newcash;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The first int is a 1-based challenge id. recvdata is given offset 0, so the record it
	/// decodes starts with that id. Ids outside 1 to 10 are ignored.
	/// </summary>
	public virtual int op2017(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		int pos = 0;
		int id = test.clientsocket.ReadInt(recvbyte,pos);
		Debug.Log("op2017:"+datasize+" id:"+id);
		
		int size = 0;
		int r = 0;
		
		if(id > 0 && id <= AllChallengeCupData.Length)
		{
			if(AllChallengeCupData[id-1]==null)AllChallengeCupData[id-1] = new ChallengeCupData();
			r = AllChallengeCupData[id-1].recvdata(recvbyte,pos);
			size += r;
		};
		return 0;
	}
	
	/// <summary>
	/// Carries its values in the header fields only: op0 is the online player count and op1 the
	/// auto-join count. No payload is read.
	/// </summary>
	public virtual int op102(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		NowOnlinePlayers = (int)op0;
		TableGameHeadData.NowJoinAutoMjPlayers = (int)op1;
		return 0;
	}
	
	/// <summary>
	/// Decodes one PlayerIndex record and merges it into AllPlayerData. The slot comes from
	/// GetEmptyPlayerDataPos, and it is only written when it is empty (charid 0) or already belongs
	/// to this character. Only a record with a non-empty name updates the stored name and adds the
	/// player to the shown online list. recvplayerdata is stamped with the current game time either
	/// way.
	/// </summary>
	public virtual int op1017(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op1017:"+datasize+" datapos:"+op0);
		int i = 0;
		PlayerIndex onedata = new PlayerIndex();
		{
			onedata.recvdata(recvbyte,i);
			int datapos = GetEmptyPlayerDataPos((uint)onedata.charid);
			if(datapos >= 0 && AllPlayerData[datapos]==null)AllPlayerData[datapos] = new PlayerData();
			if(datapos >= 0 && (AllPlayerData[datapos].charid == 0 || AllPlayerData[datapos].charid == onedata.charid))
			{
				AllPlayerData[datapos].charid = onedata.charid;
				AllPlayerData[datapos].guildid = (uint)onedata.guildid;
				AllPlayerData[datapos].nicepoint = (uint)onedata.nicepoint;
				if(onedata.playername!=string.Empty)
				{
				AllPlayerData[datapos].playername = onedata.playername;
				AllOnlinePlayerList[0].AddShowPlayerIndex(onedata);
				Debug.Log("op1017 name datapos:"+datapos+" name:"+AllPlayerData[datapos].playername);
				}
				else
					Debug.Log("op1017 no name datapos:"+datapos);
			}
		}
		recvplayerdata = gametime.nowgametime;
		return 0;
	}
	
	public virtual int op1002(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op1002:"+datasize);
		int i = 0;
		uint charid = 0;
		// Walks the payload in 664-byte strides. Each stride begins with the character id and is
		// handed whole to PlayerData.recvdata. A record with no free or matching slot is only
		// logged.
		for(;i < datasize;i+= 664)
		{
			charid = (uint)test.clientsocket.ReadInt(recvbyte,i);
			int datapos = GetEmptyPlayerDataPos(charid);
			if(datapos < 0)
				UnityEngine.Debug.Log("op1002 人數已滿");
			if(datapos >= 0)
			{
				if(AllPlayerData[datapos]==null)AllPlayerData[datapos] = new PlayerData();
				AllPlayerData[datapos].recvdata(recvbyte,i);
				// Recognises the local player's own record: account 7 matches charid 70.
				if(charid == LogInAccountID*ACCOUNTCHARIDS)
					SelfPlayerDataPos = datapos;
			}
		}
		recvplayerdata = gametime.nowgametime;
		Debug.Log("ok op1002:"+datasize+" addcharid:"+charid);
		return 0;
	}
	
	/// <summary>
	/// Linear search of the chat rooms by charid; returns -1 when none matches.
	/// </summary>
	public static int GetTalkMsgRoomPos(int charid)
	{
		int i = 0;
		TalkMsgRoom talkmsgroom = null;
		for(i = 0; i < AllTalkMsgRoom.Count; i++)
		{
			talkmsgroom = (TalkMsgRoom)AllTalkMsgRoom[i];
			if(talkmsgroom.charid==charid)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Files a chat message under a room keyed by the other party. op0 is the sender and op1 the
	/// target. Example with local account 7 (char 70): op0=70, op1=35 and op0=35, op1=70 both go to
	/// room 35. Target 0 forces room 0. A missing room is appended first.
	/// </summary>
	public static int op1003(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op1003:"+datasize+","+op0+","+op1);
		int charid = (int)op0;
		int targetcharid = (int)op1;
		
		TalkMsgRoom talkmsgroom = null;
		int talkmsgroompos = -1;
		int roomcharid = charid;
		if(roomcharid == LogInAccountID*ACCOUNTCHARIDS)
			roomcharid = targetcharid;
		if(targetcharid==0)
			roomcharid=targetcharid;
		talkmsgroompos = GetTalkMsgRoomPos(roomcharid);
		if(talkmsgroompos<0)
		{
			talkmsgroom = new TalkMsgRoom();
			talkmsgroom.charid = roomcharid;
			AllTalkMsgRoom.Add(talkmsgroom);
			talkmsgroompos = AllTalkMsgRoom.Count-1;
		}
		
		Debug.Log("talkmsgroompos:"+talkmsgroompos+",SendTalkCharID:"+SendTalkCharID+",targetcharid:"+roomcharid);
		if(talkmsgroompos>=0)
		{
			TalkMsg onetalkmsg = null;
			talkmsgroom = (TalkMsgRoom)AllTalkMsgRoom[talkmsgroompos];
			onetalkmsg = new TalkMsg();
			// recvdata is given datasize rather than an offset of 0; the TalkMsg decoder decides
			// what it reads from that value.
			onetalkmsg.recvdata(recvbyte,(int)datasize);
			onetalkmsg.charid = charid;
			talkmsgroom.AddMsg(onetalkmsg);
			// Marks the room as having new input when it is the conversation the player is
			// currently sending to.
			if(roomcharid==SendTalkCharID)
				LastRecvTalkCharID = roomcharid;
			// Also flags the sender entry in the online list so the list can show an unread
			// message.
			PlayerIndex onedata = AllOnlinePlayerList[0].GetShowPlayerIndex(roomcharid);
			if(onedata!=null)
				onedata.recvtalkmsg = 1;
		}
		
		Debug.Log("op1003 end LastRecvTalkCharID:"+LastRecvTalkCharID);
		return 0;
	}
	
	/// <summary>
	/// Payload is a list of 4-byte character ids to remove. Each one frees its AllPlayerData slot,
	/// if any, and is removed from the shown online list even when no slot held it.
	/// </summary>
	public virtual int op1008(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op1008:"+datasize);
		int i = 0;
		uint charid = 0;
		int datapos = -1;
		for(;i < datasize;i+= 4)
		{
			charid = (uint)test.clientsocket.ReadInt(recvbyte,i);
			datapos = GetPlayerDataPos(charid);
			if(datapos >= 0 && AllPlayerData[datapos]!=null)
				AllPlayerData[datapos]=null;
			AllOnlinePlayerList[0].DelShowPlayerIndex((int)charid);
		}
		Debug.Log("end op1008:"+datasize);
		return 0;
	}
	
	/// <summary>
	/// Walks the payload in 696-byte strides. Each stride's first int is a 1-based table id, and
	/// the whole stride is decoded into that table's header. The table entry is created on first
	/// use, and ids outside 1 to 200 are only logged.
	/// </summary>
	public virtual int op2000(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op2000:"+datasize);
		int i = 0;
		int tableid = 0;
		for(;i < datasize;i+= 696)
		{
			tableid = test.clientsocket.ReadInt(recvbyte,i);
			if(tableid > 0 && tableid <= AllTableGameHeadData.Length)
			{
				if(AllTableGameHeadData[tableid-1]==null)AllTableGameHeadData[tableid-1] = new TableGameHeadData();
				AllTableGameHeadData[tableid-1].recvdata(recvbyte,i);
				Debug.Log("op2000 tableid:"+tableid+" turncount:"+AllTableGameHeadData[tableid-1].turncount+" charid0:"+AllTableGameHeadData[tableid-1].charid[0]);
			}
			else
				Debug.Log("op2000 error tableid:"+tableid);
		}
		Debug.Log("end op2000:"+datasize);
		return 0;
	}
	
	/// <summary>
	/// op1 is read as a signed value: 0 or more logs a successful join, a negative value only logs.
	/// </summary>
	public virtual int op2001(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		if((int)op1 >= 0)
			Debug.Log("op2001:"+datasize+ " 加入牌局成功!! op0:"+op0+" op1:"+op1);
		else
		Debug.Log("op2001:"+datasize+" op0:"+op0+" op1:"+op1);
		return 0;
	}
	
	/// <summary>
	/// On success (op1 read as 0 or more) nowtableid is reset to 0, meaning no current table; a
	/// failure leaves it unchanged.
	/// </summary>
	public virtual int op2002(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		if((int)op1 >= 0)
		{
			nowtableid = 0;
			Debug.Log("op2002:"+datasize+ " 離開牌局成功!! op0:"+op0+" op1:"+op1);
		}
		else
		Debug.Log("op2002:"+datasize+ " 離開牌局失敗!! op0:"+op0+" op1:"+op1);
		return 0;
	}
	
	/// <summary>
	/// op0 carries the auto-join player count; no payload is read.
	/// </summary>
	public virtual int op2005(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		TableGameHeadData.NowJoinAutoMjPlayers = (int)op0;
		return 0;
	}
	
	public virtual int op2006(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		Debug.Log("op2006:"+datasize);
		return 0;
	}
	
	public virtual int op3000(uint safecode0,uint safecode1,uint op0,uint op1,uint packsize,uint datasize,byte[]recvbyte,UnitySocket unitysocket)
	{
		return 0;
	}
	
	public virtual void Awake(){
		fontsize = 48;
		DebugMsg = string.Empty;
		LogInMsg = "等待登入";
	}
	
	/// <summary>
	/// mobileid is taken from the device identifier only once. Handlers are registered only if
	/// test.clientsocket already exists when Start runs; if it is null, no packet reaches these
	/// methods. Sounds 0 to 99 load only when slot 0 is empty, so later instances reuse them.
	/// </summary>
	public virtual void Start(){
		int i = 0;
		int j = 0;
		if(mobileid==string.Empty)
		mobileid = SystemInfo.deviceUniqueIdentifier.ToString();
		showfps.Start();
		if(test.clientsocket!=null)
		{
		test.clientsocket.AddOpFunction(102,op102);
		test.clientsocket.AddOpFunction(202,op202);
		test.clientsocket.AddOpFunction(1017,op1017);
		test.clientsocket.AddOpFunction(1002,op1002);
		test.clientsocket.AddOpFunction(1008,op1008);
		test.clientsocket.AddOpFunction(2000,op2000);
		test.clientsocket.AddOpFunction(2001,op2001);
		test.clientsocket.AddOpFunction(2002,op2002);
		test.clientsocket.AddOpFunction(2005,op2005);
		test.clientsocket.AddOpFunction(2006,op2006);
		test.clientsocket.AddOpFunction(2017,op2017);
		test.clientsocket.AddOpFunction(2018,op2018);
		test.clientsocket.AddOpFunction(3000,op3000);
		UnityEngine.Debug.Log("Init gamedata");
		}
		if(AllGameSound[0]==null)
		{
			for(i=0;i<100;i++)
				AllGameSound[i] = (AudioClip)Resources.Load(("sound/sound"+i));
			Debug.Log("初始聲音資料:"+AllGameSound[0]);
		};
		if(AllMessageBoxObj[0]==null)AllMessageBoxObj[0] = new MessageBoxObj();
		if(AllOnlinePlayerList[0]==null)AllOnlinePlayerList[0] = new OnlinePlayerList();
	}
	/// <summary>
	/// Sets the GUI skin, loaded once, and the GUI matrix so that OnGUI code can draw in a fixed
	/// 1024 by 640 space.
	/// </summary>
	public static void SetRenderScale()
	{
		if(gameSkin == null)
			gameSkin = (GUISkin)Resources.Load("gameskin/skin");
		if(gameSkin != null)
			GUI.skin = gameSkin;
		
		standardResolutionX = 1024;
		standardResolutionY = 640;
		float scrwidth = Screen.width;
		float scrheight = Screen.height;
		int scaleviewtype = 1;
		// Since scaleviewtype is 1 this branch runs. It stretches each axis on its own: a 1920 by
		// 1080 screen scales x by 1.875 and y by 1.6875, and both offsets stay 0.
		if(scaleviewtype > 0)
		{
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,0, 0), Quaternion.identity, new Vector3(scrwidth/standardResolutionX,scrheight/standardResolutionY,1));
		scroffsetx = 0;
		scroffsety = 0;
		}
		else
		{
		// Letterbox path for scaleviewtype 0 or less. It fits by height and centres horizontally.
		// For 1920 by 1080 the scale is 1080/640 = 1.6875 and scroffsetx = (1920 - 1728)/2 = 96.
		scrmulw = scrheight/standardResolutionY;
		scrmulh = (float)1.0;
		scroffsetx = (scrwidth-standardResolutionX*scrmulw)/2.0f;
		scroffsety = (float)0.0;
		if(scroffsetx >= 0)
		GUI.matrix = Matrix4x4.TRS (new Vector3(scroffsetx,0,0), Quaternion.identity, new Vector3(scrmulw,scrheight/standardResolutionY,1));
		else
		{
		// The screen is too narrow, so it fits by width and centres vertically. For 1024 by 1024
		// the scale is 1 and scroffsety = (1024 - 640)/2 = 192.
		scrmulh = scrwidth/standardResolutionX;
		scroffsetx = 0;
		scroffsety = (scrheight-standardResolutionY*scrmulh)/(float)2.0;
		scrmulw = (float)1.0;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,scroffsety,0), Quaternion.identity, new Vector3(scrwidth/standardResolutionX,scrmulh,1));
		}
		}
	}
	/// <summary>
	/// Draws over the unused bars left by SetRenderScale's letterbox path. It does nothing when
	/// both offsets are 0, as with the stretch path.
	/// </summary>
	public static void SetRenderScaleEnd()
	{
		float scrwidth = Screen.width;
		float scrheight = Screen.height;
		 
		if(scroffsetx != 0 || scroffsety != 0)
		{
			Texture2D blackbg = null;
			Texture2D sidebg = null;
			// Back to identity so the bars are placed in raw screen pixels, outside the scaled
			// area.
			GUI.matrix = Matrix4x4.TRS (new Vector3(0,0, 0), Quaternion.identity, new Vector3(1,1,1));
			if(scroffsetx != 0)//空白左右兩邊
			{
			sidebg = gamedatapic[(int)DEFTEXTUREID.SIDEBG];
			if(sidebg == null)
			{
			gamedatapic[(int)DEFTEXTUREID.SIDEBG] = (Texture2D)Resources.Load("gamedatapic/sidebg", typeof(Texture2D));
			sidebg = gamedatapic[(int)DEFTEXTUREID.SIDEBG];
			}
			blackbg = gamedatapic[(int)DEFTEXTUREID.SIDE];
			if(gamedatapic[(int)DEFTEXTUREID.SIDE] == null)
			{
			gamedatapic[(int)DEFTEXTUREID.SIDE] = (Texture2D)Resources.Load("gamedatapic/side", typeof(Texture2D));
			blackbg = gamedatapic[(int)DEFTEXTUREID.SIDE];
			}
			
			GUI.DrawTexture(new Rect(0,0,scroffsetx+1,scrheight),sidebg,ScaleMode.ScaleAndCrop);
			int bw = 0;
			// The edge texture is at most 64 pixels wide and sits against the game area. With
			// scroffsetx 96 the bar is 97 wide, so bw = 33 and ow = 64.
			int ow = (int)(scroffsetx+1);
			if(scroffsetx+1>64)
			{
			bw = (int)(scroffsetx+1-64);
			ow = 64;
			}
			GUI.DrawTexture(new Rect(bw,0,ow,scrheight),blackbg,ScaleMode.ScaleAndCrop);
			GUI.DrawTexture(new Rect(scroffsetx+standardResolutionX*scrmulw-1,0,scroffsetx+2,scrheight),sidebg,ScaleMode.ScaleAndCrop);
			GUI.DrawTexture(new Rect(scroffsetx+standardResolutionX*scrmulw-1,0,ow,scrheight),blackbg,ScaleMode.ScaleAndCrop);
			}
			else//上下兩邊
			{
				blackbg = gamedatapic[(int)DEFTEXTUREID.BLACK];
				if(gamedatapic[(int)DEFTEXTUREID.BLACK] == null)
				{
					gamedatapic[(int)DEFTEXTUREID.BLACK] = (Texture2D)Resources.Load("gamedatapic/black", typeof(Texture2D));
					blackbg = gamedatapic[(int)DEFTEXTUREID.BLACK];
				}
				GUI.DrawTexture(new Rect(0,0,scrwidth,scroffsety+1),blackbg);
				GUI.DrawTexture(new Rect(0,scroffsety-1+standardResolutionY*scrmulh,scrwidth,scroffsety+2),blackbg);
			}
		}
		
	}
	/// <summary>
	/// Maps the mouse x into the 1024-wide virtual space assuming the stretch mode: x 960 on a
	/// 1920-wide screen gives 512.
	/// </summary>
	public static float GetScaleMouseX()
	{
		float tempfloat = Input.mousePosition.x;
		
		tempfloat = tempfloat*standardResolutionX/Screen.width;
		return tempfloat;
	}
	
	/// <summary>
	/// Input.mousePosition counts y from the bottom while GUI counts from the top, so y is flipped
	/// before scaling.
	/// </summary>
	public static float GetScaleMouseY()
	{
		float tempfloat = Screen.height-(Input.mousePosition.y);
		tempfloat = tempfloat*standardResolutionY/Screen.height;
		return tempfloat;
	}
	/// <summary>
	/// Converts 0 to 255 channel values to Unity's 0 to 1 range: (255, 128, 0, 255) becomes (1,
	/// about 0.502, 0, 1).
	/// </summary>
	public static Color GetColor(float r,float g,float b,float a)
	{
		return new Color((float)(r/255.0),(float)(g/255.0),(float)(b/255.0),(float)(a/255.0));
	}
	/// <summary>
	/// When a bar is present, it removes the left offset and scales by the remaining width. For
	/// 1920 wide with offset 96, screen x 96 maps to 0 and 1824 maps to 1024. Without bars it is a
	/// plain proportional scale.
	/// </summary>
	public static float GetScaleX(float scrx)
	{
		float scrwidth = Screen.width;
		float scrheight = Screen.height;
		float outx;
		if(scroffsetx != 0 || scroffsety != 0)
		{
		float temp = scrx;
		temp -= scroffsetx;
		temp = temp*standardResolutionX/(scrwidth-scroffsetx*2);
		outx = temp;
		}
		else
			outx = (scrx*standardResolutionX/scrwidth);
		return outx;
	}
	/// <summary>
	/// Same as GetScaleX, but y is first flipped from bottom-up screen space to top-down GUI space
	/// before the offset and scale are applied.
	/// </summary>
	public static float GetScaleY(float scry)
	{
		float scrwidth = Screen.width;
		float scrheight = Screen.height;
		float outy;
		if(scroffsetx != 0 || scroffsety != 0)
		{
		float temp = Screen.height;
		temp = Screen.height-scry;
		temp -= scroffsety;
		temp = temp*standardResolutionY/(scrheight-scroffsety*2);
		outy = temp;
		}
		else
			outy = (Screen.height-scry)*standardResolutionY/scrheight;
		return outy;
	}
	/// <summary>
	/// Fakes an outline by drawing the text four times in outlineColor, shifted by outlineWidth up,
	/// down, left and right. It then draws the text at the original position in txtColor. The three
	/// colour settings are saved first and restored at the end, so later GUI calls are not tinted.
	/// </summary>
	public static void MakeStroke2 (Rect position,string txt,Color txtColor, Color outlineColor, int outlineWidth)
	{
		Color oldcolor = GUI.color;
		Color oldcolor2 = GUI.contentColor;
		Color oldcolor3 = GUI.skin.label.normal.textColor;
		position.y = position.y - outlineWidth;
		GUI.color = outlineColor;
		GUI.contentColor = outlineColor;
		GUI.skin.label.normal.textColor = outlineColor;
		GUI.Label (position,txt);
		// Moves from one width above to one width below; the next step returns to the original y
		// before the horizontal shifts.
		position.y = position.y+outlineWidth*2;
		GUI.Label (position,txt);
		position.y = position.y-outlineWidth;
		position.x = position.x - outlineWidth;
		GUI.Label (position,txt);
		position.x = position.x+outlineWidth*2;
		GUI.Label (position,txt);
		position.x = position.x-outlineWidth;
		GUI.skin.label.normal.textColor = txtColor;
		GUI.color = txtColor;
		GUI.contentColor = txtColor;
		GUI.Label (position,txt);
		GUI.color = oldcolor;
		GUI.contentColor = oldcolor2;
		GUI.skin.label.normal.textColor = oldcolor3;
	}
	
	/// <summary>
	/// Drives the per-frame FPS counter and game clock through DoUpdate.
	/// </summary>
	public virtual void Update(){
		DoUpdate();
	}
}
