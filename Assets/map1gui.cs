/*
 * Runs a login and account-registration screen drawn with immediate-mode GUI. Start builds two
 * shared static menus once: slot 0 is the login form and slot 1 is the registration form. Update
 * fires web requests for server status and account creation as coroutines, and OnGUI reads button
 * presses, validates the typed fields and moves the static loginstep state machine forward. When a
 * send state is reached and test.initstep is 1 with the socket online, OnGUI packs the credentials
 * or device id into a byte buffer and sends it through test.clientsocket. A nonzero
 * gamedata.LogInAccountID on a live socket loads the "preload" scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class map1gui : MonoBehaviour
{
    public GUISkin map1Skin;
    /// <summary>
    /// Static, so it keeps its value across scene reloads. Values used here: 0 start, 1 login form,
    /// 2 registration form, 10 account/password login, 20 device-id login, 30 account-creation
    /// send; 10 and above count as "sending" in OnGUI.
    /// </summary>
    public static int loginstep;//登入程序
    /// <summary>
    /// gametime.nowgametime of the last login packet, compared in OnGUI to resend after more than 3
    /// seconds without an answer.
    /// </summary>
    public static float loginsendagaintime;//重送點
    /// <summary>
    /// Written into the account/password login packet right after the two 16-byte fields.
    /// </summary>
    public static int verid;
    /// <summary>
    /// Static cache loaded once in Start: slots 0 and 1 are the two form backgrounds, and slot 9 is
    /// used as every text-field background in OnGUI.
    /// </summary>
    public static Texture2D[] map1pic = new Texture2D[10];
    /// <summary>
    /// Static, so the forms and any text typed into them survive a scene reload; Start builds them
    /// only while slot 0 is null.
    /// </summary>
    public static GameMenuObj[] menus= new GameMenuObj[10];
    public WWW statuswww;
    public float statusrenewtime;
    /// <summary>
    /// Raw reply from the status request; OnGUI blocks all buttons until it contains "serveron",
    /// and opens it as a URL if it contains "http".
    /// </summary>
    public string statusrenewstr="";
    /// <summary>
    /// 0 means the status request has not started; Update sets 1 and starts it, so it runs once per
    /// Start.
    /// </summary>
    public int statusop;//取得狀態
    public WWW addaccountwww;
    public string addaccountstr="";
    /// <summary>
    /// Encoded query string built by OnGUI from the registration form and consumed by Update.
    /// </summary>
    public string addaccounturl="";
    /// <summary>
    /// Handshake between OnGUI and Update: 0 idle, 1 requested by OnGUI, 2 in flight, reset to 0
    /// when AddAccount finishes.
    /// </summary>
    public int addaccountop;//加入帳號
	/// <summary>
	/// Waits for the web request, then turns the reply into a player message. An error field or
	/// "error" in the text is checked for "-1" before "-2", so a reply containing both reports
	/// account duplication. A reply with neither error nor "ok" shows nothing but still frees the
	/// request slot.
	/// </summary>
	public IEnumerator AddAccount(string url)
	{
		Debug.Log("AddAccount");
		addaccountwww = new WWW(url);
		yield return addaccountwww;
		if (addaccountwww.isDone){
			addaccountstr=""+addaccountwww.text;
            if(!string.IsNullOrEmpty(addaccountwww.error) || addaccountstr.IndexOf("error")>=0){
                test.systeminfomode=1000;
                if(gamedata.GameMode==1){
                    if(addaccountstr.IndexOf("-1")>=0)test.systeminfostr="Account number duplication";
                    else if(addaccountstr.IndexOf("-2")>=0)test.systeminfostr="Nickname duplication";
                    else test.systeminfostr="error";
                }
                else{
                    if(addaccountstr.IndexOf("-1")>=0)test.systeminfostr="帳號已存在";
                    else if(addaccountstr.IndexOf("-2")>=0)test.systeminfostr="暱稱已存在";
                    else test.systeminfostr="錯誤";
                }
            }
            else if(addaccountstr.IndexOf("ok")>=0){
                test.systeminfomode=1000;
                if(gamedata.GameMode==1)test.systeminfostr="create ok!";
                else test.systeminfostr="建立完成";
            }
            Debug.Log("done:"+addaccountstr);
            // Clearing the flag lets OnGUI submit another registration after any outcome.
            addaccountop=0;
		}
    }
	/// <summary>
	/// Stores the server status text for OnGUI; it also sets addaccountop to 0.
	/// </summary>
	public IEnumerator LoadStatusString(string url)
	{
		Debug.Log("LoadStatusString:"+url);
		statuswww = new WWW(url);
		yield return statuswww;
		if (statuswww.isDone){
			// Prefixing "" turns a null text into an empty string, so the IndexOf calls in OnGUI
			// never see null.
			statusrenewstr=""+statuswww.text;
            addaccountop=0;
		}
	}
    /// <summary>
    /// Every rect in this file is in the 1024x640 reference space set here; gamedata.SetRenderScale
    /// in OnGUI maps it to the real screen.
    /// </summary>
    public virtual void Awake()
    {
        Screen.sleepTimeout=SleepTimeout.NeverSleep;
        gamedata.standardResolutionX=1024;
        gamedata.standardResolutionY=640;
        gamedata.Initpic();
        StringCode.initcharrndtable();
    }
    /// <summary>
    /// Runs each time the scene starts. It resets the status and login state, loads textures and
    /// builds menus only on the first run, and forces both volumes to full.
    /// </summary>
    public virtual void Start()
    {
        statusop=0;
        gamedata.InitAudio();
        int i=0;
        // The static cache is filled only once. The path depends on preload.languagetype: for
        // example, type 2 loads "language2/map1pic/bg0" and "bg1" plus "language2/empty".
        if(map1pic[0]==null){
            for(i=0;i<2;i++)
                map1pic[i]=(Texture2D)Resources.Load("language"+preload.languagetype+"/map1pic/bg"+i,typeof(Texture2D));
            map1pic[9]=(Texture2D)Resources.Load("language"+preload.languagetype+"/empty",typeof(Texture2D));

        }
        // Each scene start returns to the beginning of the login flow; OnGUI promotes 0 to 1 on
        // its first pass.
        loginstep=0;
        loginsendagaintime=0;
        
        // OnGUI reacts to pushbtnid 11 (login or submit), 12 (switch forms) and 13 (terms) on
        // these menus. Label slots 10 and 11 hold account and password, and their text is read
        // back in OnGUI.
        if(menus[0]==null){
            menus[0]=new GameMenuObj();
            menus[0].baserect[0]=new Rect(0,0,gamedata.standardResolutionX,gamedata.standardResolutionY);
            menus[0].basepic[0]=map1pic[0];
            // closetype is swapped between 1 and 2 by OnGUI to switch between the two forms; the
            // login form starts with 1 and registration with 2.
            menus[0].closetype=1;
            menus[0].labelstr[10]="";
            menus[0].labelrect[10]=new Rect(450,341,276,48);
            // Prefilled with the last account kept in gamedata, so a reload keeps the typed name.
            menus[0].labelstr[10]=""+gamedata.LogInAccountEdit;
            menus[0].labelmode[10]=30;
            menus[0].labelfontsize[10]=24;
            menus[0].labelcolor[10]=Color.black;
            menus[0].labelstr[11]="";
            menus[0].labelrect[11]=new Rect(450,400,276,48);
            menus[0].labelstr[11]=""+gamedata.LogInPasswordEdit;
            menus[0].labelmode[11]=-12;
            menus[0].labelfontsize[11]=24;
            menus[0].labelcolor[11]=Color.black;
            menus[0].btnrect[10]=new Rect(390,460,128,48);
            menus[0].btnpic[30]=gamedata.gamedatabtnpic[9];
            menus[0].btnrect[11]=new Rect(522,460,128,48);
            menus[0].btnpic[33]=gamedata.gamedatabtnpic[10];
            // GameMode 1 moves the fields and buttons higher and has no terms button; other modes
            // add the terms button and a notice label beneath the form.
            if(gamedata.GameMode==1){
                menus[0].labelrect[10]=new Rect(450,259,276,48);
                menus[0].labelrect[11]=new Rect(450,305,276,48);
                menus[0].btnrect[10]=new Rect(390,365,128,48);
                menus[0].btnrect[11]=new Rect(522,365,128,48);
            }
            else {
                menus[0].btnrect[12]=new Rect(384,580,256,64);
                menus[0].btnpic[36]=gamedata.gamedatabtnpic[29];//遊戲條款
                menus[0].labelstr[12]="登入前請按會員條款,登入即同意會員條款";
                menus[0].labelcolor[12]=Color.white;
                menus[0].labelrect[12]=new Rect(256,550,512,30);
                menus[0].labelcenter[12]=1;
                menus[0].labelfontsize[12]=24;
            }
            menus[1]=new GameMenuObj();
            menus[1].baserect[0]=new Rect(0,0,gamedata.standardResolutionX,gamedata.standardResolutionY);
            menus[1].basepic[0]=map1pic[1];
            menus[1].closetype=2;
            menus[1].labelstr[10]="";
            menus[1].labelrect[10]=new Rect(420,258,246,30);
            menus[1].labelstr[10]=""+gamedata.LogInAccountEdit;
            menus[1].labelmode[10]=30;
            menus[1].labelfontsize[10]=24;
            menus[1].labelcolor[10]=Color.black;
            menus[1].labelstr[11]="";
            menus[1].labelrect[11]=new Rect(420,304,246,30);
            menus[1].labelstr[11]=""+gamedata.LogInPasswordEdit;
            menus[1].labelmode[11]=-12;
            menus[1].labelfontsize[11]=24;
            menus[1].labelcolor[11]=Color.black;
            menus[1].labelstr[12]="";
            menus[1].labelrect[12]=new Rect(420,351,246,30);
            menus[1].labelstr[12]=""+gamedata.LogInNickName;
            menus[1].labelmode[12]=12;
            menus[1].labelfontsize[12]=24;
            menus[1].labelcolor[12]=Color.black;
            menus[1].labelstr[13]="";
            menus[1].labelrect[13]=new Rect(420,398,246,30);
            // Slot 13 is the contact field: an email in GameMode 1, a phone number otherwise, with
            // a preset hint text; OnGUI validates it by mode.
            if(gamedata.GameMode==1)menus[1].labelmode[13]=30;
            else{
                menus[1].labelstr[13]="身份認證使用";
                menus[1].labelmode[13]=10;
            }
            menus[1].labelfontsize[13]=24;
            menus[1].labelcolor[13]=Color.black;
            menus[1].btnrect[10]=new Rect(380,445,130,50);
            menus[1].btnpic[30]=gamedata.gamedatabtnpic[10];
            menus[1].btnrect[11]=new Rect(510,445,130,50);
            menus[1].btnpic[33]=gamedata.gamedatabtnpic[11];
        }
        // Volumes are reset to full on every scene start, overriding any earlier setting.
        gamedata.musicvol=1;
        gamedata.soundvol=1;
        gamedata.SetSoundVol(gamedata.GameDataAudio,gamedata.soundvol);
        gamedata.SetSoundVol(gamedata.GameDataMusicAudio,gamedata.musicvol);
    }
    /// <summary>
    /// Starts network work that OnGUI only requests through flags, so each request begins at most
    /// once per flag change.
    /// </summary>
    public virtual void Update()
    {
        if(Input.GetKey(KeyCode.Escape)
        ||Input.GetKey(KeyCode.Menu)){
            Application.Quit();
        }
        // GameMode 0 uses one status endpoint, and positive modes append the mode number to the
        // file name (mode 1 asks for getstatus1.php); a negative mode starts no request.
        if(statusop==0){
            statusop=1;
			if(gamedata.GameMode==0)
				StartCoroutine(LoadStatusString("http://backend.example/casino/getstatus.php"));
			else if(gamedata.GameMode>0)
				StartCoroutine(LoadStatusString("http://www.portal.example/casino/getstatus"+gamedata.GameMode+".php"));
        }
        // Moving to 2 before starting the coroutine keeps the next frame from starting a second
        // request. GameMode 1 and all other modes post to different addaccount endpoints.
        if(addaccountop==1){
            addaccountop=2;
            string getaddaccounturl="";
            if(gamedata.GameMode==1){
                getaddaccounturl="http://backend.example/moneywarship/addaccount.php?"+addaccounturl;
            }
            else{
                getaddaccounturl="http://backend.example/super8/addaccount.php?"+addaccounturl;
            }
            StartCoroutine(AddAccount(getaddaccounturl));
        }
    }
    public virtual void OnGUI()
    {
        gamedata.SetRenderScale();
        // Every state of the text-field style gets the slot 9 texture so input boxes draw over the
        // form art; it is reapplied each frame because GUI.skin can change.
        GUI.skin.textField.normal.background=map1pic[9];
        GUI.skin.textField.active.background=map1pic[9];
        GUI.skin.textField.hover.background=map1pic[9];
        GUI.skin.textField.focused.background=map1pic[9];
        GUI.skin.textField.onNormal.background=map1pic[9];
        GUI.skin.textField.onActive.background=map1pic[9];
        GUI.skin.textField.onFocused.background=map1pic[9];
        GUI.skin.textField.onHover.background=map1pic[9];
        int i=0;
        // Read once per frame. Below, 0 is treated as connected and a positive value as needing a
        // connection.
        int checkoffline=test.CheckOffline();
        for(i=0;i<menus.Length;i++)if(menus[i]!=null){
            // Button checks are turned off while gamedata.moneytoolstatus is 1 or an info window
            // is open.
            if(gamedata.moneytoolstatus==1 || test.systeminfomode!=0){
                menus[i].alldontcheckbtn=1;
                menus[i].dontcheckbtn[10]=1;
                menus[i].dontcheckbtn[11]=1;
            }
            else{
                menus[i].alldontcheckbtn=0;
                menus[i].dontcheckbtn[10]=0;
                menus[i].dontcheckbtn[11]=0;
            }
            if(test.systeminfomode>0)menus[i].alldontcheckbtn=1;
            else if(menus[i].closetype!=2)menus[i].alldontcheckbtn=0;
            
            // pushbtnid is read after Show, so it reflects presses drawn in this pass.
            menus[i].Show(0);
            // Until the status reply contains "serveron", every press is discarded. If the reply
            // holds "http" it is opened once and replaced with "serveroff" so it does not reopen
            // every frame. After the request has started, a press shows the maintenance message.
            if(statusrenewstr.IndexOf("serveron")<0){
                //由於程式還沒有啟動,所以讀伺服器狀态,如果有異常就再開啟
                if(statusop>0){
                    if(statusrenewstr.IndexOf("http")>=0){
                        //立即開啟網址
                        Application.OpenURL(""+statusrenewstr);
                        Debug.Log("statusrenewstr:"+statusrenewstr);
                        statusrenewstr="serveroff";
                    }
                    if(menus[i].pushbtnid!=0){
                        test.systeminfomode=1000;
                        if(gamedata.GameMode==1)test.systeminfostr="Server maintenance";
                        else test.systeminfostr="伺服器維護中";
					}
					
				}
                menus[i].pushbtnid=0;
            }
            if(menus[i].pushbtnid!=0){
                Debug.Log("i:"+i+","+menus[i].pushbtnid);
                //播放按鈕音效
                gamedata.PlaySound(gamedata.GameDataAudio,27,0);
                // A press under the money tool is cleared, but the click sound above still plays.
                if(gamedata.moneytoolstatus==1)menus[i].pushbtnid=0;
                if(i==0){
                    // Login: the fields are copied into gamedata, the account is checked before
                    // the password, and only from loginstep 1 does it move to 10. initstep is
                    // clamped to 1 so the send block below can run.
                    if(menus[i].pushbtnid==11 
                    && loginstep<10 && test.systeminfomode==0){
                        //login set
                        gamedata.LogInAccountEdit=""+menus[0].labelstr[10];
                        gamedata.LogInPasswordEdit=""+menus[0].labelstr[11];
                        if(gamedata.LogInAccountEdit.Length==0){
                            test.systeminfomode=1000;
                            if(gamedata.GameMode==1)test.systeminfostr="Please fill account";
                            else test.systeminfostr="請填寫帳號";
                        }
                        else if(gamedata.LogInPasswordEdit.Length==0){
                            test.systeminfomode=1000;
                            if(gamedata.GameMode==1)test.systeminfostr="Please fill password";
                            else test.systeminfostr="請填寫密碼";
                        }
                        else if(loginstep==1){
                            //判斷丈量都有填寫,可以直接登入
                            loginstep=10;
                            if(test.initstep>1)test.initstep=1;
                        }    
                    }
                    // Opens the registration form by giving it closetype 1 and the login form 2;
                    // allowed only from loginstep 1.
                    if(menus[i].pushbtnid==12 
                    && loginstep<10 && test.systeminfomode==0 && loginstep==1){
                        //創建帳號
                        loginstep=2;
                        if(gamedata.LogInNickName.Length==0)gamedata.LogInNickName="";
                        if(menus[1]!=null){
                            menus[1].closetype=1;
                            menus[i].closetype=2;
                        }
                    }
                    // The terms page exists only in GameMode 0, matching the extra button built in
                    // Start.
                    if(menus[i].pushbtnid==13 && gamedata.GameMode==0)Application.OpenURL("http://www.lobby.example/gamerule.html");
                }
                if(i==1){
                    // Registration checks run in this order: contact field, account, password
                    // length, nickname, nickname content; the first failure shows one message. In
                    // GameMode 0, "0912345678" parses to 912345678, which is above 100000000 and
                    // passes, while "12345" fails. A number too large for int makes TryParse yield
                    // 0 and fails. Modes other than 0 and 1 skip the contact check.
                    if(menus[i].pushbtnid==11){
                        //create set
                        Debug.Log("loginstep:"+loginstep+","+test.systeminfomode);
                        if(loginstep<10 && test.systeminfomode==0){
                            //local field
                            gamedata.LogInAccountEdit=""+menus[1].labelstr[10];
                            gamedata.LogInPasswordEdit=""+menus[1].labelstr[11];
                            gamedata.LogInNickName=""+menus[1].labelstr[12];
                            int PhoneNum=0;
                            int.TryParse(menus[1].labelstr[13],out PhoneNum);
                            if(gamedata.GameMode==1
                                && (menus[1].labelstr[13].IndexOf("@")<0
                                ||menus[1].labelstr[13].IndexOf(".")<0)){
                                //email
                                test.systeminfomode=1000;
                                test.systeminfostr="Please fill email";
                            }
                            else if(gamedata.GameMode==0
                                && (menus[1].labelstr[13].Length<5 || PhoneNum<=100000000)){
                                test.systeminfomode=1000;
                                if(gamedata.GameMode==1)test.systeminfostr="Please fill email";
                                else test.systeminfostr="請填寫正確手機做為身份認證";
                            }
                            else if(gamedata.LogInAccountEdit.Length==0){
                                test.systeminfomode=1000;
                                if(gamedata.GameMode==1)test.systeminfostr="Please fill account";
                                else test.systeminfostr="請填寫帳號";
                            }
                            else if(gamedata.LogInPasswordEdit.Length<6){
                                test.systeminfomode=1000;
                                if(gamedata.GameMode==1)test.systeminfostr="Please enter at least a 6-digit password";
                                else test.systeminfostr="請填寫至少6位數密碼";
                            }
                            else if(gamedata.LogInNickName.Length==0){
                                test.systeminfomode=1000;
                                if(gamedata.GameMode==1)test.systeminfostr="Please fill nickname";
                                else test.systeminfostr="請填寫暱稱";
                            }
                            else if(gamedata.LogInNickName.IndexOf("GM")>=0 || gamedata.LogInNickName.IndexOf("gm")>=0
                                 || gamedata.LogInNickName.IndexOf("Gm")>=0 || gamedata.LogInNickName.IndexOf("gM")>=0
                                 || gamedata.LogInNickName.IndexOf(" ")>=0){
                                test.systeminfomode=1000;
                                if(gamedata.GameMode==1)test.systeminfostr="Nickname can not have blank or GM words";
                                else test.systeminfostr="暱稱不可有空白或GM字樣";
                            }
                            else if(loginstep==2){
                                //判斷丈量都有填寫,可以直接進入建立帳號頁面
                                if(addaccountop==0){
                                    if(gamedata.LogInAccountEdit.Length>0){
                                        addaccounturl="";
                                        addaccounturl+=""+menus[1].labelstr[10];
                                        addaccounturl+="&";
                                        addaccounturl+=""+menus[1].labelstr[11];
                                        string encodehttpopstr=Uri.EscapeDataString(StringCode.encodebase64str(addaccounturl));
                                        encodehttpopstr+="&";
                                        encodehttpopstr+=""+Uri.EscapeDataString(menus[1].labelstr[12]);
                                        encodehttpopstr+="&";
                                        encodehttpopstr+=""+Uri.EscapeDataString(menus[1].labelstr[13]);
                                        addaccounturl=""+encodehttpopstr;
                                        addaccountop=1;
                                    }
                                }
                            }
                        }
                    }
                    // Back to the login form: loginstep 2 becomes 1 and the closetypes are swapped
                    // back.
                    if(menus[i].pushbtnid==12 
                    && loginstep<10 && test.systeminfomode==0){
						//回登入頁
                        if(loginstep==2)loginstep=1;
                        if(menus[0]!=null){
                            menus[0].closetype=1;
                            menus[i].closetype=2;
                        }
                    }
                }
                // Clearing the press makes each click handled exactly once.
                menus[i].pushbtnid=0;
            }

        }
        // The info window is drawn after the menus. While it is open OnGUI stops here, which
        // pauses the login state machine until it closes.
        test.ShowInfoWindow();
        if(test.systeminfomode!=0)return;
        if(loginstep==0)loginstep=1;
        if(loginstep==0){
            if(GUI.Button(new Rect((gamedata.standardResolutionX-128)/2,500,128,48),"帳密登入")){
                loginstep=1;
            }
            else if(GUI.Button(new Rect((gamedata.standardResolutionX-128)/2,550,128,48),"手機登入")){
                if(gamedata.mobileid!=null && gamedata.mobileid!=""){
                    loginstep=20;
                    if(test.initstep>1)test.initstep=1;
                }
                Debug.Log("機碼:"+gamedata.mobileid);
            }
        }
        else if(loginstep!=0){
            //取得現有字體顏色與字體底色
            Color oldcontentcolor=GUI.contentColor;
            Color oldcolor=GUI.color;
            GUIStyle alertstyle = null;
            // A registration result of 100 or more ends the registration step: exactly 100 returns
            // to the login form, and any larger value stays on registration. Resetting to 0 makes
            // the result count once.
            if(loginstep==2 || loginstep==30){
                //判斷執行註冊動作完成
                if(gamedata.LogInStatus2>=100){
                    //註冊完成,回登入
                    if(gamedata.LogInStatus2==100)loginstep=1;
                    else loginstep=2;
                    gamedata.LogInStatus2=0;
                }
            }
            // In sending states a connection is allowed. If offline with the socket initialized
            // and initstep 0, a connect is requested; initstep is clamped back to 1 so the send
            // block fires once the link is up.
            if(loginstep>=10){
                test.canconnect=1;
                if(checkoffline>0){
                    //開始送出帳號密碼
                    if(test.clientsocketinit==1 && test.initstep==0){
                        gamedata.DebugMsg="開始登入("+test.CheckOffline()+") ip:"+Network.player.ipAddress;
                        //刷新成0
                        test.updatecount=0;
                        test.pushconnect=1;              
                        //將initstep前往連線
                        if(test.initstep>1)test.initstep=1;
                    }       
                }
                else if(gamedata.LogInStatus==2){
                    if(loginstep==10){
                        //被拒絕再輸入
                        gamedata.LogInStatus=0;
                        loginstep=1;
                    }
                    else if((gametime.nowgametime-loginsendagaintime)>3 && test.CheckOffline()==0){
                        //由於慢太久沒結果,重送
                        test.initstep=1;
                        loginsendagaintime=gametime.nowgametime;
                        Debug.Log("send again!!");
                    }
                }
            }
        }
        
        // Runs only on the frame initstep is 1 and the socket is online. Setting initstep to 2
        // keeps the next frame from sending again.
        if(test.initstep==1 && test.CheckOffline()==0){//step=1跟待會儲存在gamedata.LogInAccountID裡面會重覆
            test.initstep=2;
            test.debugstep=1;

            //開始送出GameStart
            test.initstep=2;
            test.debugstep=1;
            // 142 bytes is the largest layout used below, the device-id packet; the
            // account-creation packet sends only its first 84 bytes.
            byte[] senddatabyte=new byte[142];
            //送出登入資訊,不刪除前端登入的部份
            if(loginstep==30){
                if(gamedata.LogInAccountEdit.Length>0){
                    string account=""+gamedata.LogInAccountEdit;
                    string pass=""+gamedata.LogInPasswordEdit;
                    byte[] bytes=System.Text.Encoding.Default.GetBytes(account);
                    gamedata.DebugMsg=" "+account+" Length:"+bytes.Length+" "+System.Text.Encoding.Default.ToString();
                    Debug.Log(gamedata.DebugMsg);
                    byte[] bytes2=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytes);
                    test.debugstep=4;
                    byte[] bytesp=System.Text.Encoding.Default.GetBytes(pass);
                    byte[] bytes2p=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytesp);
                    test.debugstep=5;
                    //account
                    for(i=0;i<32;i++){
                        senddatabyte[i]=0;
                        if(i<bytes2.Length)senddatabyte[i]=bytes2[i];
                    }
                    //password
                    for(i=0;i<16;i++){
                        senddatabyte[32+i]=0;
                        if(i<bytes2p.Length)senddatabyte[32+i]=bytes2p[i];
                    }
                    //add nickname
                    byte[] bytesnick=System.Text.Encoding.Default.GetBytes(""+gamedata.LogInNickName);
                    byte[] bytes2nick=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytesnick);
                    for(i=0;i<16;i++){
                        senddatabyte[48+i]=0;
                        if(i<bytes2nick.Length)senddatabyte[48+i]=bytes2nick[i];
                    }
					
					//emailorphonenum
					byte[] bytesemail2=System.Text.Encoding.Default.GetBytes(""+menus[1].labelstr[13]);
					byte[] bytes2email2=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytesemail2);			
                    for(i=0;i<16;i++){
                        senddatabyte[68+i]=0;
                        if(i<bytes2email2.Length)senddatabyte[68+i]=bytes2email2[i];
                    }
					Debug.Log("map1gui[1].labelstr[13]:"+menus[1].labelstr[13]);
                    
                    int senddatabytelength=84;
					
					//sendinitial
                    test.clientsocket.WriteInt(senddatabyte, 64, gamedata.NowGameType);                    
                    // The third argument selects the request: 1 here, 4 for the device id, 0 for
                    // account login.
                    test.clientsocket.SendOpData(0, 200, 1, 0,
                        (uint)senddatabytelength, (uint)senddatabytelength, 
                        senddatabyte, 0);
                    Debug.Log("創帳號:"+account+","+gamedata.LogInNickName);
                    // The in-progress message also makes OnGUI return early until the window is
                    // closed.
                    test.systeminfomode=1000;
                    test.systeminfostr="創立帳號中...";
                }
            }
            else if(loginstep==20){
                //送手機機碼
                test.debugstep=2;
                byte[] bytes=System.Text.Encoding.Default.GetBytes(gamedata.mobileid);
                test.debugstep=100+bytes.Length;
                byte[] bytes2=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytes);
                test.debugstep=4;
                test.debugstep=5;
                for(i=0;i<128;i++){
                    senddatabyte[i]=0;
                    if(i<bytes2.Length)senddatabyte[i]=bytes2[i];
                }
                test.clientsocket.WriteInt(senddatabyte, 128, gamedata.NowGameType);                    
                test.debugstep=6;
                test.debugstep=7;
                test.clientsocket.SendOpData(0, 200, 4, 0,
                    (uint)senddatabyte.Length, (uint)senddatabyte.Length, 
                    senddatabyte, 0);
                test.debugstep=8;
				gamedata.LogInMsg="送出機碼!!"+" runstep:"+test.clientsocket.runstep+" jsconnectok:"+test.clientsocket.jsconnectok;
                test.debugstep=9;
                Debug.Log(""+gamedata.LogInMsg);
                test.debugstep=10;
                // Marks the send time for the 3-second resend check.
                loginsendagaintime=gametime.nowgametime;
            }
            //送出登入資訊,刪除前端登入的部份
            else if(loginstep==10){
                //送出登入
                string account=""+gamedata.LogInAccountEdit;
                string pass=""+gamedata.LogInPasswordEdit;
                byte[] senddatabyte2=new byte[36];
                test.debugstep=2;
                byte[] bytes=System.Text.Encoding.Default.GetBytes(account);
                test.debugstep=100+bytes.Length;
                gamedata.DebugMsg=" "+account+" Length:"+bytes.Length+" "+System.Text.Encoding.Default.ToString();
                Debug.Log(gamedata.DebugMsg);
                byte[] bytes2=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytes);
                test.debugstep=4;
                byte[] bytesp=System.Text.Encoding.Default.GetBytes(pass);
                byte[] bytes2p=System.Text.Encoding.Convert(System.Text.Encoding.Default,System.Text.Encoding.GetEncoding("UTF-8"), bytesp);
                test.debugstep=5;
                for(i=0;i<16;i++){
                    senddatabyte2[i]=0;
                    if(i<bytes2.Length)senddatabyte2[i]=bytes2[i];
                }
                test.debugstep=6;
                for(i=0;i<16;i++){
                    senddatabyte2[16+i]=0;
                    if(i<bytes2p.Length)senddatabyte2[16+i]=bytes2p[i];
                }
                test.clientsocket.WriteInt(senddatabyte2, 32, verid);                    
                test.debugstep=7;
                test.clientsocket.SendOpData(0, 200, 0, 1,
                    (uint)senddatabyte2.Length, (uint)senddatabyte2.Length, 
                    senddatabyte2, 0);
                test.debugstep=8;
				gamedata.LogInMsg="送出帳密!!"+" runstep:"+test.clientsocket.runstep+" jsconnectok:"+test.clientsocket.jsconnectok;
                test.debugstep=9;
                Debug.Log(""+gamedata.LogInMsg);
                test.debugstep=10;
                // Marks the send time for the 3-second resend check.
                loginsendagaintime=gametime.nowgametime;
            }
		}
        // Once the server has assigned an account id and the socket is up, the map id is set to 2
        // and the "preload" scene loads; the static login state carries over.
        if(gamedata.LogInAccountID!=0 && test.clientsocketinit==1 && checkoffline==0){
                Debug.Log("LogInAccountID:"+gamedata.LogInAccountID+","+gametime.nowgametime);
                gamedata.mapid=2;
                Application.LoadLevel("preload");
		}

    }
}
