/*
 * Runs the lobby screen: a lobby-picker menu (menus[0]) and a table-grid menu (menus[1]) that it
 * builds once, keeps in sync with server table data, and drives from button presses. Update polls
 * the server every 5 seconds while the table grid is active, repaints each table as free or taken,
 * and sends the player back into a game when a snapshot shows their own charid at a table. An ad
 * cycle runs alongside it: a ';'-separated string is fetched, then the texture it names, and its
 * fields fill the ad button, two link buttons and four top-up labels. Most state is static and
 * shared with the gamedata and test classes, so it survives scene reloads through "preload".
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

[System.Serializable]
public class map2gui : MonoBehaviour {
	/// <summary>
	/// Lobby pictures, loaded once in Start; slot 1 is the free-table picture, slot 2 the occupied
	/// one, slot 7 the door overlay.
	/// </summary>
	[System.NonSerialized]
	static public Texture2D[] map2pic = new Texture2D[10];
	[System.NonSerialized]
	static public int selfchooseroleid=1;
	public GUISkin map2Skin;
	/// <summary>
	/// Built only when menus[0] is null, so the layout and labels persist across scene loads; slot
	/// 0 is the lobby picker, slot 1 the table grid.
	/// </summary>
	[System.NonSerialized]
	static public GameMenuObj[] menus = new GameMenuObj[10];
	/// <summary>
	/// Replaced by gamedata.Super8OneLobbyTables in Start; it also sizes the grid's scroll area.
	/// </summary>
	[System.NonSerialized]
	static public int machines=100;
	/// <summary>
	/// Each table takes this many consecutive button and label slots in menus[1]; only the first is
	/// drawn, so table i lives at slot 10+i*2.
	/// </summary>
	[System.NonSerialized]
	static public int onemachineobjs=2;
	
	/// <summary>
	/// Left and right halves of the opening-door animation; Update advances each one only while its
	/// alltime is nonzero.
	/// </summary>
	public moveoffseobj[] dooroffset=new moveoffseobj[2];//開門動畫
	public float dooroffsettime=0;
	/// <summary>
	/// Static, so the 5-second table poll keeps its timing when the scene is reloaded.
	/// </summary>
	[System.NonSerialized]
	static public float renewlobbytabletime=0;

	/// <summary>
	/// Last money value written to the labels; Update compares it with the current balance to
	/// decide when to redraw them.
	/// </summary>
	[System.NonSerialized]
	static public int showmoney=0;
	public Camera effectcam;

/// <summary>
/// Shared by both ad coroutines, so only one ad request should run at a time; the advop steps below
/// make sure of that.
/// </summary>
public WWW advwww;
/// <summary>
/// Time of the last ad step; Update restarts the whole cycle once more than the wait time has
/// passed since then.
/// </summary>
public float advrenewtime=0;
/// <summary>
/// Fields of the ad string: [0] texture URL, [1] link for button 6, [2] refresh seconds, [3..10]
/// four price/points pairs, [11] link for button 8.
/// </summary>
public string[] advrenewstr;
public Texture2D advtexture;
/// <summary>
/// Ad cycle step: 0 request the string, 1 string pending, 3 string ready, 4 texture pending, 5
/// texture done.
/// </summary>
public int advop=0;
/// <summary>
/// Refresh interval in seconds; Update treats anything below 10 as 20, so the default 0 gives a
/// 20-second cycle.
/// </summary>
public int advwaittime=0;
	/// <summary>
	/// Fetches and splits the ad string; with two or more fields it sets advop to 3 so Update
	/// starts the texture load next frame, otherwise advop stays 1 until the timer resets it.
	/// </summary>
	public IEnumerator LoadADVString(string url){
		Debug.Log("LoadADVString:"+url);
		advwww=new WWW(url);
		yield return advwww;
		if(advwww.isDone==true){
			string loadstr=advwww.text;
			if(loadstr!=null){
				advrenewstr=loadstr.Split(";"[0]);
				if(advrenewstr!=null){
					if(advrenewstr.Length>=2)
						advop=3;
					if(advrenewstr.Length>=3){
						// A missing, unparsable or non-positive third field becomes 60 seconds; a
						// parsed 5 is kept but Update raises it to 20.
						int.TryParse(advrenewstr[2],out advwaittime);
						Debug.Log("advwaittime:"+advwaittime);
						if(advwaittime<=0)advwaittime=60;
Debug.Log("advrenewstr.Length:"+advrenewstr.Length);
					}
Debug.Log("LoadADVString:"+loadstr);
				}
			}
		}
	}

	/// <summary>
	/// Downloads the ad picture named by the first ad field, shows it on both menus' ad button, and
	/// copies the four top-up offers into the shop menu and test.billininfo.
	/// </summary>
	public IEnumerator LoadADVTexture(string url){//讀廣告圖
	int ccode=url[0];
	Debug.Log("LoadADVTexture:"+url+","+url.Length+","+ccode);
	// A leading character with code 65279 is removed before the URL is requested.
	if(ccode==65279){
		url=url.Substring(1,url.Length-1);
	}
	advwww=new WWW(url);
	yield return advwww;
		if(advwww.isDone){
// Leaves advop at 4 when the download did not finish, so Update retries only after the wait time
// passes.
if(advwww.progress<1)yield break;

			advop=5;
			advtexture = new Texture2D(256, 256, TextureFormat.RGBA32, false);
			// If the bytes don't decode, the new texture is destroyed and the button keeps its
			// previous picture.
			if(!advtexture.LoadImage(advwww.bytes)){
				Destroy(advtexture);
				advtexture=null;
			}else{
// Destroys the previous ad texture before replacing it, but never the shared placeholder set in
// Start.
if(menus[0].btnpic[15]!=gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE])Destroy(menus[0].btnpic[15]);//the last ad
menus[0].btnpic[15]=advtexture;//請工作人員按鈕
menus[1].btnpic[15]=advtexture;//請工作人員按鈕
			}
			advrenewtime=gametime.nowgametime;
			Debug.Log("LoadADVTexture:"+advtexture+","+advrenewstr.Length);
			// Eleven fields are needed because the highest offer index read is 10.
			if(advrenewstr.Length>=11){
				if(test.gamemenuobj[4]!=null){
					int j=0;
					// Offer j reads price from 3+(j-2)*2 and points from the next field: j=2 uses
					// fields 3 and 4, j=5 uses fields 9 and 10, filling billininfo[0..7] in pairs.
					for(j=2;j<6;j++){//只有4個
						Debug.Log("j:"+j+",pos:"+(3+(j-2)*2+1)+","+test.gamemenuobj[4]);		
						test.gamemenuobj[4].labelstr[j]="儲值 "+advrenewstr[3+(j-2)*2+1]+" ($"+advrenewstr[3+(j-2)*2+0]+")";
						if(gamedata.GameMode==1)			
							test.gamemenuobj[4].labelstr[j]="Buy Virtual game coin "+advrenewstr[3+(j-2)*2+1]+" points";
						Debug.Log("j:"+j+","+test.gamemenuobj[4].labelstr[j]);		
						test.billininfo[(j-2)*2+0]=advrenewstr[3+(j-2)*2+0];
						test.billininfo[(j-2)*2+1]=advrenewstr[3+(j-2)*2+1];
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Sets the base resolution and the three lobby names before any Start runs; GameMode 1 swaps
	/// the default names for English ones.
	/// </summary>
	public void  Awake (){
		Application.runInBackground=true;
		gamedata.standardResolutionX=1024;
		gamedata.standardResolutionY=640;
			test.lobbyname[0]="新手廳";
			test.lobbyname[1]="高手廳";
			test.lobbyname[2]="VIP廳";
		if(gamedata.GameMode==1){
			test.lobbyname[0]="Soldier";
			test.lobbyname[1]="Officer";
			test.lobbyname[2]="General";
		}
	}
	
	// Use this for initialization
	public void  Start (){
		// Builds both menus once, starts the door animation and audio, and restarts the exit timer
		// used to stop an immediate re-entry into a table.
		if(test.gamemenuobj[2]!=null)test.gamemenuobj[2].closetype=1;//停止show讀取

		gamedata.InitAudio();
		gamedata.PlaySound(gamedata.GameDataAudio,5,0);

	int i=0;
	gamedata.standardResolutionX=1024;
	gamedata.standardResolutionY=640;
	machines=gamedata.Super8OneLobbyTables;
	// Both halves start together, the left one moving from 0 to minus half the width and the right
	// one from half to full width, and dooroffsettime starts the 5-second overlay in OnGUI.
	for(i=0;i<2;i++)dooroffset[i]=new moveoffseobj();//開門動畫
	dooroffset[0].Start(0,(int)(-gamedata.standardResolutionX/2),2);//開門動畫
	dooroffset[1].Start((int)(gamedata.standardResolutionX/2),(int)gamedata.standardResolutionX,2);//開門動畫
	dooroffsettime=gametime.nowgametime;//開門動畫

	if(map2pic[0]==null){
		for(i=0;i<9;i++)
			map2pic[i]=(Texture2D)Resources.Load("language" + preload.languagetype + "/map2pic/lobby" + i, typeof(Texture2D));
		map2pic[9]=(Texture2D)Resources.Load("language" + preload.languagetype + "/map2pic/empty", typeof(Texture2D));
	}
	if(menus[0]==null){
		menus[0]=new GameMenuObj();
		// Each button k draws btnpic[k*3], so btnrect[2..7] pair with btnpic[6,9,12,15,18,21], and
		// a press reports pushbtnid k+1.
		menus[0].baserect[0].Set(0,0,gamedata.standardResolutionX,gamedata.standardResolutionY);
		menus[0].basepic[0]=map2pic[0];
		menus[0].closetype=1;
		for(i=0;i<3;i++){
			// Lobby cards 0..2 sit at btnrect[10..12], so they report pushbtnid 11..13, which
			// OnGUI turns into lobbypos 0..2.
			menus[0].btnrect[10+i].Set(10+i*335,110,330,400);
			menus[0].btnpic[(10+i)*3+0]=map2pic[4];
			menus[0].labelrect[10+i].Set(10+i*335+90,132,150,50);
			menus[0].labelcenter[10+i]=1;
			menus[0].labelfontsize[10+i]=24;
		}
		menus[0].labelstr[10]=test.lobbyname[0];
		menus[0].labelstr[11]=test.lobbyname[1];
		menus[0].labelstr[12]=test.lobbyname[2];

		
		menus[0].labelrect[3].Set(270,570,550,45);
		menus[0].labelstr[3]=""+gamedata.LogInAccountMoney;
		showmoney=(int)gamedata.LogInAccountMoney;
		menus[0].labelfontsize[3]=30;
		menus[0].labelcolor[3]=Color.yellow;
		menus[0].labelrect[4].Set(20,570,146,45);
		menus[0].labelstr[4]=""+gamedata.LogInNickName;
		menus[0].labelfontsize[4]=30;
		menus[0].labelcenter[4]=1;
		menus[0].labelcolor[4]=Color.white;
		menus[0].labelrect[5].Set(195,10,795,50);
		menus[0].labelfontsize[5]=30;
		menus[0].labelcenter[5]=1;
		menus[0].labelcolor[5]=Color.white;
		menus[0].btnrect[2].Set(30, 30, 132, 42);//登出
		menus[0].btnpic[6]=gamedata.gamedatabtnpic[8];
		menus[0].btnrect[3].Set(831, 551, 188, 82);//客服中心
		menus[0].btnpic[9]=gamedata.gamedatabtnpic[12];
		menus[0].btnrect[4].Set(960, 5, 55, 55);//登出
		menus[0].btnpic[12]=gamedata.gamedatabtnpic[23];
		menus[0].btnrect[5].Set(630-8, 562, 201, 61);//問號
		// The ad button starts on the placeholder texture until LoadADVTexture replaces it.
		menus[0].btnpic[15]=gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
		menus[0].btnrect[6].Set(532, 558, 74, 73);//投訴
		menus[0].btnpic[18]=gamedata.gamedatabtnpic[27];

		menus[1]=new GameMenuObj();
		menus[1].baserect[0].Set(0,0,gamedata.standardResolutionX,gamedata.standardResolutionY);
		menus[1].basepic[0]=map2pic[0];
		menus[1].closetype=1;

		menus[1].labelrect[3].Set(270,570,550,45);
		menus[1].labelstr[3]=""+gamedata.LogInAccountMoney;
		menus[1].labelfontsize[3]=30;
		menus[1].labelcolor[3]=Color.yellow;
		menus[1].labelrect[4].Set(20,570,146,45);
		menus[1].labelstr[4]=""+gamedata.LogInNickName;
		menus[1].labelfontsize[4]=30;
		menus[1].labelcenter[4]=1;
		menus[1].labelcolor[4]=Color.white;
		menus[1].labelrect[5].Set(195,10,795,50);
		menus[1].labelfontsize[5]=30;
		menus[1].labelcenter[5]=1;
		menus[1].labelcolor[5]=Color.white;
		menus[1].btnrect[2].Set(30, 30, 132, 42);//登出
		menus[1].btnpic[6]=gamedata.gamedatabtnpic[8];
		menus[1].btnrect[3].Set(831, 551, 188, 82);//客服中心
		menus[1].btnpic[9]=gamedata.gamedatabtnpic[12];
		menus[1].btnrect[4].Set(960, 5, 55, 55);//登出
		menus[1].btnpic[12]=gamedata.gamedatabtnpic[23];
		menus[1].btnrect[5].Set(630-8, 562, 201, 61);//問號
		menus[1].btnpic[15]=gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
		menus[1].btnrect[6].Set(532, 558, 74, 73);//投訴
		menus[1].btnpic[18]=gamedata.gamedatabtnpic[27];

		for(i=0;i<machines;i++){
			// Tables fill two rows by column: table i goes to x=10+200*(i/2) and y=85+230*(i%2),
			// so table 5 sits at column 2, lower row (x 410, y 315).
			menus[1].btnrect[10+i*onemachineobjs+0].Set(10+(i/2)*200,85+(i%2)*230,200,230);
			menus[1].btnpic[(10+i*onemachineobjs+0)*3+0]=map2pic[1];
			menus[1].labelrect[10+i*onemachineobjs+0].Set(10+(i/2)*200+24,85+(i%2)*230+13,150,30);
			menus[1].labelstr[10+i*onemachineobjs+0]=""+(i+1);
			menus[1].labelcenter[10+i*onemachineobjs+0]=1;
			menus[1].labelfontsize[10+i*onemachineobjs+0]=20;
		}
		menus[1].menutype=1;//有桌子
		menus[1].labarbegindatapos=10;
		menus[1].labarbegindatas=machines*onemachineobjs;
		menus[1].labarviewrect.Set(0,75,gamedata.standardResolutionX,480);
		// The scroll content is 200 pixels per column of two tables, which matches the grid layout
		// above.
		menus[1].labarallrect.Set(0,85,200*(machines/2),460);
		menus[1].labarscalerect.Set(150,150,gamedata.standardResolutionX-400,gamedata.standardResolutionY-400);
		menus[1].labarscalesize=0;
		menus[1].dontshowlabar=0;
		// menus[1] starts with closetype 2 while menus[0] has 1; the two values are swapped to
		// switch which lobby menu is active.
		menus[1].closetype=2;
		
	if(gamedata.GameMode==1){
		menus[0].labelrect[3].Set(240,0,130,70);
		menus[0].labelfontsize[3]=30;
		menus[0].labelcenter[3]=1;
		menus[0].labelrect[4].Set(42,0,100,70);//名稱
		menus[0].labelfontsize[4]=30;
		menus[0].btnrect[2].Set(890,520,120,120);
		menus[0].btnrect[3].Set(240,530,100,100);//客服部
		menus[0].btnrect[4].Set(125,530,100,100);//登出
		menus[0].btnrect[5].Set(622,554,201,61);//兌換比例
		menus[0].btnrect[6].Set(9,530,100,100);//投訴
		menus[0].btnrect[7].Set(355,530,100,100);//答題
		menus[0].btnpic[21]=gamedata.gamedatabtnpic[39];

		menus[1].labelrect[3].Set(240,0,130,70);
		menus[1].labelfontsize[3]=30;
		menus[1].labelcenter[3]=1;
		menus[1].labelrect[4].Set(42,0,100,70);//名稱
		menus[1].labelfontsize[4]=30;
		// In GameMode 1 the table menu's original buttons are moved far off screen, and copies are
		// placed after the table slots below.
		menus[1].btnrect[2].Set(-9110,520,120,120);//離開
		menus[1].btnrect[3].Set(-9760,530,100,100);//客服部
		menus[1].btnrect[4].Set(-9875,530,100,100);//登出
		menus[1].btnrect[5].Set(622,554,201,61);//兌換比例
		menus[1].btnrect[6].Set(-9991,530,100,100);//投訴

		// pn is the first slot after the table range (10+machines*2), so copy pn+k reports
		// pushbtnid pn+k+1, which OnGUI matches as upbtnpos+k+1.
		int pn=menus[1].labarbegindatapos+menus[1].labarbegindatas;
		menus[1].btnrect[pn+2].Set(890,520,120,120);//離開
		menus[1].btnpic[(pn+2)*3+0]=menus[1].btnpic[6];//離開
		menus[1].btnrect[pn+3].Set(240,530,100,100);//客服部
		menus[1].btnpic[(pn+3)*3+0]=gamedata.gamedatabtnpic[12];//客服部
		menus[1].btnrect[pn+4].Set(125,530,100,100);//登出
		menus[1].btnpic[(pn+4)*3+0]=gamedata.gamedatabtnpic[23];//登出
		menus[1].btnrect[pn+6].Set(9,530,100,100);//投訴
		menus[1].btnpic[(pn+6)*3+0]=gamedata.gamedatabtnpic[27];//投訴
		menus[1].btnrect[pn+7].Set(355,530,100,100);//答題
		menus[1].btnpic[(pn+7)*3+0]=gamedata.gamedatabtnpic[39];//答題
	}
	}
	// A nonzero exit time means the player just left a game; setting it to now makes the next
	// snapshot that still lists their charid only clear it, not send them back in.
	if(test.exitgametime!=0)test.exitgametime=gametime.nowgametime;

		gamedata.SetSoundVol(gamedata.GameDataAudio,gamedata.soundvol);
		gamedata.SetSoundVol(gamedata.GameDataMusicAudio,gamedata.musicvol);
	}

	/// <summary>
	/// Handles quitting, the ad cycle, the door animation, the money label, the table poll and
	/// automatic re-entry into a table.
	/// </summary>
	public void  Update (){
		int i=0;
		if(Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)){
			Application.Quit();
		}

		// Below 10 becomes 20; the cycle restarts once the time since the last step exceeds this.
		float waittime=advwaittime;
		if(waittime<10)waittime=20;
		// The ad cycle only runs once the shop menu exists, since LoadADVTexture writes into it.
		if(test.gamemenuobj[4]!=null){
			if(gametime.nowgametime-advrenewtime>waittime){
Debug.Log("advrenewtime:"+advrenewtime+",waittime:"+waittime);
				advop=0;
				advrenewtime=gametime.nowgametime;
			}
			if(advop==0){
				advop=1;
				advrenewtime=gametime.nowgametime;
Debug.Log("advrenewtime:"+advrenewtime);
				if(gamedata.GameMode==0)
				StartCoroutine(LoadADVString("http://ads.example/casino/getadv.php"+"?"+"123"));
				else
				StartCoroutine(LoadADVString("http://games.example/casino/getadv"+gamedata.GameMode+".php"+"?"+"123"));
			}
			// Moving to 4 first keeps the texture coroutine from starting again on later frames.
			if(advop==3){
				advop=4;
				advrenewtime=gametime.nowgametime;
				StartCoroutine(LoadADVTexture(advrenewstr[0]));
			}
		}

		if(Input.GetKeyUp("a") && gamedata.sendhorsemsg.Length==0)
			gamedata.sendhorsemsg="祝各位中大獎";

		for(i=0;i<2;i++)if(dooroffset[i].alltime!=0)dooroffset[i].Update();//開門動畫	

		// moneychange forces a redraw even when the balance equals the last shown value.
		if(showmoney!=gamedata.LogInAccountMoney || test.moneychange>0){
			menus[0].labelstr[3]=""+gamedata.LogInAccountMoney;
			menus[1].labelstr[3]=""+gamedata.LogInAccountMoney;
			showmoney=(int)gamedata.LogInAccountMoney;
			test.moneychange=0;
		}

		// A table id set elsewhere switches the screen to the table grid.
		if(gamedata.tableid>0 && menus[0].closetype==1){
			menus[0].closetype=2;
			menus[1].closetype=1;
			menus[1].labelstr[5]="";
			Debug.Log("gamedata.tableid:"+gamedata.tableid);
		}

		if(menus[1]!=null && menus[1].closetype==1){
			// Asks the server every 5 seconds who sits at each table in the current lobby.
			if(gametime.nowgametime-renewlobbytabletime>5){//試8機5秒
				renewlobbytabletime=gametime.nowgametime;
				test.SendNeedLobbyTableCharID();//捉有誰在線上
			}
			
			int j=0;
			int lobbypos=0;
			// recvsuper8data holds the lobby index plus one, so 0 means no new data; it is handled
			// and cleared only when it matches the lobby being shown.
			if(gamedata.recvsuper8data>0){
				j=0;
				if(gamedata.recvsuper8data-1==gamedata.lobbypos){
				Super8Data thisdata=null;
				lobbypos=gamedata.recvsuper8data-1;
				Debug.Log("renew lobbypos:"+lobbypos+",gamedata.tableid:"+gamedata.tableid);
				for(i=0;i<machines;i++){
					thisdata=gamedata.AllSuper8Data[lobbypos*gamedata.Super8OneLobbyTables+i];
					if(thisdata==null || thisdata.charid==0)menus[1].btnpic[(10+i*onemachineobjs+0)*3+0]=map2pic[1];//空位
					else {
						Debug.Log("有人 i:"+i+",lobbypos:"+lobbypos+",charid:"+thisdata.charid);
						menus[1].btnpic[(10+i*onemachineobjs+0)*3+0]=map2pic[2];//有人
						// The player's own charid is LogInAccountID*ACCOUNTCHARIDS; j keeps the
						// last matching table as index+1.
						if(gamedata.LogInAccountID*gamedata.ACCOUNTCHARIDS==thisdata.charid)j=i+1;
					}
				}
				gamedata.recvsuper8data=0;
				// Re-enters only when no exit is pending; for example lobbypos 1, 100 tables and
				// j=5 give tableid 105.
				if(j>0 && test.exitgametime==0){//有同帳號的charid
					Debug.Log("進遊戲:"+(gametime.nowgametime-test.exitgametime));
					test.exitgametime=0;//登出時間
	menus[0].closetype=2;
	menus[1].closetype=1;

	test.systeminfomode=0;
	test.systeminfostr="";
	test.systeminfoclosetime=0;		
	gamedata.tableid=lobbypos*gamedata.Super8OneLobbyTables+j;

					
					// Channel 3 maps to mapid 5, channel 2 to 4, and any other channel to 3 before
					// "preload" is loaded.
					if(gamedata.SelfChannelID==3)gamedata.mapid=5;//高手廳
					else if(gamedata.SelfChannelID==2)gamedata.mapid=4;//新手廳
					else gamedata.mapid=3;//新手廳
					Application.LoadLevel("preload");

				}else {
					// When the player is at no table, tableid is cleared so the grid accepts a new
					// pick; the exit timer is cleared either way.
					if(j==0)gamedata.tableid=0;
					test.exitgametime=0;//登出時間
				}
				}
			}
			// Same handling as above, using the Slot5x3 table data and its per-lobby table count.
			if(gamedata.recvslot5x3data>0){
				j=0;
				if(gamedata.recvslot5x3data-1==gamedata.lobbypos){
				Slot5x3Data thisdata=null;

				lobbypos=gamedata.recvslot5x3data-1;
				Debug.Log("renew lobbypos:"+lobbypos+",gamedata.tableid:"+gamedata.tableid);
				for(i=0;i<machines;i++){
					thisdata=gamedata.AllSlot5x3Data[lobbypos*gamedata.Slot5x3OneLobbyTables+i];
					if(thisdata==null || thisdata.charid==0)menus[1].btnpic[(10+i*onemachineobjs+0)*3+0]=map2pic[1];//空位
					else{
						Debug.Log("有人 i:"+i+",lobbypos:"+lobbypos+",charid:"+thisdata.charid);
						menus[1].btnpic[(10+i*onemachineobjs+0)*3+0]=map2pic[2];//有人
						if(gamedata.LogInAccountID*gamedata.ACCOUNTCHARIDS==thisdata.charid)j=i+1;
					}
				}
				gamedata.recvslot5x3data=0;
				if(j>0 && test.exitgametime==0){//有同帳號的charid
					Debug.Log("進遊戲:"+(gametime.nowgametime-test.exitgametime));
					test.exitgametime=0;//登出時間
					menus[0].closetype=2;
					menus[1].closetype=1;

					test.systeminfomode=0;
					test.systeminfostr="";
					test.systeminfoclosetime=0;		
					gamedata.tableid=lobbypos*gamedata.Slot5x3OneLobbyTables+j;
					if(gamedata.SelfChannelID==3)gamedata.mapid=5;//高手廳
					else if(gamedata.SelfChannelID==2)gamedata.mapid=4;//新手廳
					else gamedata.mapid=3;//新手廳
					Application.LoadLevel("preload");
				}else {
					if(j==0)gamedata.tableid=0;
					test.exitgametime=0;//登出時間
				}
				}
			}
		}

	}
	
	/// <summary>
	/// Draws both menus and then acts on the button pressed in each; button input is blocked while
	/// the shop, system info or other popup menus are open.
	/// </summary>
	public void  OnGUI (){
		gamedata.SetRenderScale();
		int i=0;
		for(i=0;i<menus.Length;i++)if(menus[i]!=null){
			if(gamedata.moneytoolstatus==1 || test.systeminfomode!=0 ||
    (test.gamemenuobj[4]!=null && test.gamemenuobj[4].closetype==1) ||
    (test.gamemenuobj[0]!=null && test.gamemenuobj[0].closetype==1) ||
    (test.gamemenuobj[3]!=null && test.gamemenuobj[3].closetype==1)){
			menus[i].alldontcheckbtn=1;
		}else menus[i].alldontcheckbtn=0;
			menus[i].Show(0);
			if(test.findnoshowtalk==1)menus[i].btncolor[4]=gamedata.GetColor(255,255,0,255);
			else menus[i].btncolor[4]=gamedata.GetColor(255,255,255,255);
			if(menus[i].pushbtnid!=0){
				Debug.Log("map2gui i:"+i+",pushbtnid:"+menus[i].pushbtnid);
gamedata.PlaySound(gamedata.GameDataAudio,27,0);

			// Presses made while the money tool or a system message is up are discarded before any
			// handling.
			if(gamedata.moneytoolstatus==1){
				menus[i].pushbtnid=0;
				Debug.Log("有儲值,取消按鈕");
			}
			if(test.systeminfomode!=0){
				menus[i].pushbtnid=0;
				Debug.Log("有對話,取消按鈕");
			}
				if(i==0){
					// Button 8 opens the link in the twelfth ad field, and only once that field
					// exists.
					if(menus[i].pushbtnid==8 && advrenewstr!=null && advrenewstr.Length>=12){
						Application.OpenURL(""+advrenewstr[11]);
						Debug.Log("OpenURL:"+advrenewstr[11]);
					}

					if(menus[i].pushbtnid==7){
						Debug.Log("advrenewtime:"+advrenewtime+",advop:"+advop+","+gametime.nowgametime+",test.billininfo[0]:"+test.billininfo[0]);
						// The shop opens only after an ad string has filled the offers.
						if(test.billininfo[0]!=null)test.gamemenuobj[4].closetype=1;
					}


					if(menus[i].pushbtnid==6 && advrenewstr!=null && advrenewstr.Length>=3){
						Application.OpenURL(""+advrenewstr[1]);
						Debug.Log("OpenURL:"+advrenewstr[1]);
					}

					if(menus[i].pushbtnid==5)test.gamemenuobj[0].closetype=1;
					// Clears the login and resets both menus to the lobby picker before loading
					// the login map.
					if(menus[i].pushbtnid==3){//登出按鈕
						gamedata.LogInStatus=0;
						gamedata.LogInAccountID=0;
						menus[1].closetype=2;
						menus[0].closetype=1;
						gamedata.mapid=1;//登入畫面

					test.gamemenuobj[2].closetype=2;//停止show讀取
					Application.LoadLevel("preload");
					Application.Quit();
					}
					// Sends the player into a random lobby, but only when they are not already at
					// a table.
					if(menus[i].pushbtnid==4 && gamedata.tableid==0){//立即進入
						menus[i].closetype=2;
						menus[1].closetype=1;
						gamedata.lobbypos=Random.Range(0,gamedata.Super8Lobbys);
					}
					if(menus[i].pushbtnid>=11 && gamedata.tableid==0){//進入大廳
						menus[i].closetype=2;
						menus[1].closetype=1;					
						gamedata.lobbypos=menus[i].pushbtnid-11;
						Debug.Log("gamedata.moneytoolstatus:"+gamedata.moneytoolstatus+",gamedata.lobbypos:"+gamedata.lobbypos);
					}
				}else if(i==1){
					// In GameMode 1 the grid's working buttons are the copies after the table
					// slots; in mode 0 upbtnpos is 0 so ids 3..8 refer to btnrect[2..7].
					int upbtnpos=menus[1].labarbegindatapos+menus[1].labarbegindatas;
if(gamedata.GameMode==0)upbtnpos=0;
					if(menus[i].pushbtnid!=0)Debug.Log("upbtnpos:"+upbtnpos+",gamedata.GameMode:"+gamedata.GameMode);
					if(menus[i].pushbtnid==upbtnpos+8 && advrenewstr!=null && advrenewstr.Length>=12){
						Application.OpenURL(""+advrenewstr[11]);
						Debug.Log("OpenURL:"+advrenewstr[11]);
					}
					if(menus[i].pushbtnid==upbtnpos+7){
						Debug.Log("advrenewtime:"+advrenewtime+",advop:"+advop+","+gametime.nowgametime+",test.billininfo[0]:"+test.billininfo[0]);
						if(test.billininfo[0]!=null)test.gamemenuobj[4].closetype=1;
					}
					if(menus[i].pushbtnid==6 && advrenewstr!=null && advrenewstr.Length>=3){
						Application.OpenURL(""+advrenewstr[1]);
						Debug.Log("OpenURL:"+advrenewstr[1]);
					}
					if(menus[i].pushbtnid==upbtnpos+5)test.gamemenuobj[0].closetype=1;
					if(menus[i].pushbtnid==upbtnpos+3){//回選擇大廳
						menus[i].closetype=2;
						menus[0].closetype=1;
						Debug.Log("回選擇大廳");
test.ExitLobbyTable();
					}
					// Auto-pick takes the first free table, lets each later free table replace it
					// with a 20% chance, and prefers the table holding the player's own charid.
					if(menus[i].pushbtnid==upbtnpos+4){//自動挑機
						menus[i].pushbtnid=0;
						if(gamedata.tableid==0){//有在大廳才開
							int gettableid=0;
							if(gamedata.SelfChannelID<=1){//新手廳挑機
								Super8Data thisdata=null;
								// This loop reuses i from the outer menu loop; i is set back to 1
								// afterwards so the rest of the pass still works on menus[1].
								for(i=0;i<gamedata.Super8OneLobbyTables;i++){
									thisdata=gamedata.AllSuper8Data[gamedata.lobbypos*gamedata.Super8OneLobbyTables+i];
									if(thisdata!=null){
										if(thisdata.charid==0)if(gettableid==0)gettableid=i+1;else if(UnityEngine.Random.Range(0,100)<20)gettableid=i+1;
										if(gamedata.LogInAccountID*gamedata.ACCOUNTCHARIDS==thisdata.charid){//有同帳號的charid
											gettableid=i+1;
											break;
										}
									}
								}
							}else if(gamedata.SelfChannelID>=2){//高手廳挑機
								Slot5x3Data thisdata=null;
								for(i=0;i<gamedata.Slot5x3OneLobbyTables;i++){
									thisdata=gamedata.AllSlot5x3Data[gamedata.lobbypos*gamedata.Slot5x3OneLobbyTables+i];
									if(thisdata!=null){
										if(thisdata.charid==0)if(gettableid==0)gettableid=i+1;else if(UnityEngine.Random.Range(0,100)<20)gettableid=i+1;
										if(gamedata.LogInAccountID*gamedata.ACCOUNTCHARIDS==thisdata.charid){//有同帳號的charid
											gettableid=i+1;
											break;
										}
									}
								}
							}
							if(gettableid>0){
								Debug.Log("gettableid:"+gettableid+",SelfChannelID:"+gamedata.SelfChannelID);
								i=1;
								// Turns the pick into that table's button id so the table block
								// below handles it in this same pass: table 3 gives pushbtnid 15.
								menus[1].pushbtnid=10+(gettableid-1)*onemachineobjs+1;//挑機
							}
							
							
						}
					}
					i=1;
					// Table ids run from 11 up to just below upbtnpos+1, so the moved buttons
					// after the table range are not read as tables.
					if(menus[i].pushbtnid>=11)if(upbtnpos==0 || menus[i].pushbtnid<upbtnpos+1)
					{
						if(gamedata.tableid==0){
							// Inverts the grid numbering: pushbtnid 15 gives (15-11)/2+1 = table 3
							// in this lobby.
							int startid=(menus[i].pushbtnid-11)/onemachineobjs+1;
							Debug.Log("gamedata.SelfChannelID:"+gamedata.SelfChannelID+",startid:"+startid);
							if(gamedata.SelfChannelID<=1){
								gamedata.machineid=startid+gamedata.lobbypos*gamedata.Super8OneLobbyTables;
								gamedata.tableid=startid+gamedata.lobbypos*gamedata.Super8OneLobbyTables;
								Debug.Log("startid:"+startid+",pushbtnid:"+menus[i].pushbtnid+","+gamedata.lobbypos);
								// The join request and the 3-second "processing" message are only
								// sent when the press was not part of a swipe.
								if(menus[i].touchmovefasttime==0){//代表沒有劃螢幕
									Debug.Log("LogInAccountID:"+gamedata.LogInAccountID+","+gametime.nowgametime+",SelfChannelID:"+gamedata.SelfChannelID);
									test.exitgametime=0;//登出時間
									test.AddLobbyTable();//加入桌子指示

									test.systeminfomode=1000;
									test.systeminfostr="處理中";
									test.systeminfoclosetime=gametime.nowgametime+3;
								}
							}else if(gamedata.SelfChannelID>=2){
								gamedata.machineid=startid+gamedata.lobbypos*gamedata.Slot5x3OneLobbyTables;
								gamedata.tableid=startid+gamedata.lobbypos*gamedata.Slot5x3OneLobbyTables;

								Debug.Log("startid:"+startid+",pushbtnid:"+menus[i].pushbtnid+","+gamedata.lobbypos);
								if(menus[i].touchmovefasttime==0){//代表沒有劃螢幕
									Debug.Log("LogInAccountID:"+gamedata.LogInAccountID+","+gametime.nowgametime+",SelfChannelID:"+gamedata.SelfChannelID);
									test.exitgametime=0;//登出時間
									test.AddLobbyTable();//加入桌子指示

									test.systeminfomode=1000;
									test.systeminfostr="處理中";
									test.systeminfoclosetime=gametime.nowgametime+3;
								}
							}
						}
					}
				}
				// Clears the press so it is handled once; i here is the menu that was handled.
				menus[i].pushbtnid=0;
			}
		}


test.ShowInfoWindow();
	// For 5 seconds after Start the effect camera renders and the door picture covers the screen.
	if(gametime.nowgametime-dooroffsettime<5){//開門動畫
	GUI.contentColor = Color.white;
	GUI.color = Color.white;
		if(effectcam!=null)effectcam.Render();
		GUI.DrawTexture(new Rect(0,0,gamedata.standardResolutionX,gamedata.standardResolutionY),map2pic[7]);

	}
	}
	public void  Main (){
	}
}
