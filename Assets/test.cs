/*
 * Client-side networking and overlay UI for a slot and fruit-machine game, kept almost entirely in
 * static state so any script can read or set it. Once canconnect is nonzero, Update registers the
 * opNNN reply handlers with the shared UnitySocket a single time, starts the connection, sends the
 * op 50 greeting when the handshake step is reached, and restarts the socket on request while
 * CheckOffline reports a disconnect. Each handler parses one reply into gamedata or the static
 * answer objects, and other code polls those values. The static Send helpers write requests.
 * ShowInfoWindow builds the GameMenuObj panels on first use, handles their button presses and
 * draws a modal message box; it calls IMGUI functions, which Unity only accepts during OnGUI.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Text;
using System;

[System.Serializable]
public class test : MonoBehaviour {

  /// <summary>
  /// Set to 1 by op4211 when a double-bet reply carries no payload.
  /// </summary>
  static public int doublebetwaitmoney = 0;

  //--------------連線變數----------------------
  static public int clientsocketinit = 0;    
  /// <summary>
  /// Counts the Update calls that get past the canconnect gate.
  /// </summary>
  static public int updatecount = 0;
  /// <summary>
  /// Shared by every instance and by the static helpers. Start creates it when null, and each
  /// static sender checks it for null before sending.
  /// </summary>
  static public UnitySocket clientsocket = null;
  static public int oldupdatecount = 0;
  /// <summary>
  /// 0 means the op 50 greeting has not yet gone out on the current connection. A reconnect resets
  /// it to 0, and after 10 seconds of connection CheckOffline reports code 3 while it is still 0.
  /// </summary>
  static public int initstep = 0;
  static public int debugstep = 0;


  //--------------連線變數----------------------


  static public FruitAns recvfruitans = new FruitAns();
  /// <summary>
  /// SendFruitBet2 sets aianspos to -1 and op4211 writes it last, so any other value marks a
  /// finished second-stage result.
  /// </summary>
  static public FruitAns2 recvfruitans2 = new FruitAns2();

  static public float exitgametime = 0;
  /// <summary>
  /// While this is 0, Update only pumps the socket and does nothing else.
  /// </summary>
  static public int canconnect = 0;
  /// <summary>
  /// Asks for a reconnect. The request is honoured only while CheckOffline reports offline or the
  /// socket has not begun, and no sooner than 10 seconds after relogintime. The flag is cleared
  /// when the reconnect runs.
  /// </summary>
  static public int pushconnect = 0;
  /// <summary>
  /// Set to 1 by op200 when op0 is 1001.
  /// </summary>
  static public int canjointable = 0;
  /// <summary>
  /// Game time of the last socket start. It spaces reconnect attempts at least 10 seconds apart.
  /// </summary>
  static public float relogintime = 0;
  /// <summary>
  /// Any nonzero value shows the modal box in ShowInfoWindow and disables all menu buttons. Callers
  /// in this class set it to 1000, and closing the box sets it back to 0.
  /// </summary>
  static public int systeminfomode = 0;
  /// <summary>
  /// 0 means the message box stays until dismissed. Any other value is the game time after which it
  /// closes by itself.
  /// </summary>
  static public float systeminfoclosetime = 0;
  static public int systeminfopushbtnmode = 0;
  /// <summary>
  /// Whole-second game time at which the current ticker message started. 0 means the next message
  /// is started on the next pass.
  /// </summary>
  static public int showhorsetexttime = 0;
  /// <summary>
  /// Index of the next horsetext entry to show. It wraps at horsetexts.
  /// </summary>
  static public int horsetextpos = 0;
  /// <summary>
  /// Recipient chosen from the online-player list. It is read when the gift confirmation is sent.
  /// </summary>
  static public PlayerIndex SendGiftPlayer = null;
  /// <summary>
  /// While nonzero, the gift dialog cannot be opened. The confirm step sets it only for the
  /// duration of the send and then clears it.
  /// </summary>
  static public int SendGiftMoney = 0;
  static public PlayerIndex TalkPlayer = null;
  /// <summary>
  /// Set to 1 by op4212 after a gift result updates the balance.
  /// </summary>
  static public int moneychange = 0;

  /// <summary>
  /// Lobby names indexed by lobbypos 0 to 2. The ticker greeting appends one of them.
  /// </summary>
  static public string[] lobbyname = new string[3];

  /// <summary>
  /// Talk packets from op50, stored by their talkid.
  /// </summary>
  static public UnityScript.Lang.Array alltalkdataarray = new UnityScript.Lang.Array();

  /// <summary>
  /// Body text of the modal box. Closing the box empties it.
  /// </summary>
  static public string systeminfostr = string.Empty;
  static public string systeminfoheadstr = "訊息";
  static public string systeminfoinputstr = string.Empty;
  /// <summary>
  /// Scroll animator for the ticker. Its nowoffset is added to the x of ticker label slot 10 each
  /// pass.
  /// </summary>
  static public moveoffseobj horsetextobj = new moveoffseobj();

  /// <summary>
  /// Ticker lines. Slot 0 is the greeting and is rebuilt on every cycle. The other slots come from
  /// AllSuper8GameData records whose datapos is below 10.
  /// </summary>
  static public string[] horsetext = new string[10];
  /// <summary>
  /// Number of leading entries cycled through: the greeting plus the consecutive non-null entries
  /// after it.
  /// </summary>
  static public int horsetexts = 3;
  /// <summary>
  /// Panels in use: 0 online players, 1 gift dialog, 2 ticker, 3 chat, 4 buy. The remaining slots
  /// stay null.
  /// </summary>
  static public GameMenuObj[] gamemenuobj = new GameMenuObj[10];

  /// <summary>
  /// Game time of the last half-second player-list tick.
  /// </summary>
  static public float renewplayerindextime = 0;
  /// <summary>
  /// Incremented on every half-second tick. Its parity makes unread-chat rows blink yellow.
  /// </summary>
  static public int renewplayerindextalkmsgcount = 0;
  /// <summary>
  /// Number of rows highlighted in the last list rebuild.
  /// </summary>
  static public int findnoshowtalk = 0;
  /// <summary>
  /// Row-ordered player list. A row index decoded from a button press looks the player up here.
  /// </summary>
  static public UnityScript.Lang.Array AllShowIndex = new UnityScript.Lang.Array();
  /// <summary>
  /// Minimum gift amount. It is checked both when the dialog opens and again on confirm.
  /// </summary>
  static public int MinSendGiftMoney = 5000;


  static public string LuckySuper8Base64 = "YOUR_LICENSE_PUBLIC_KEY_BASE64";


  /// <summary>
  /// Game time at which a jackpot slot last named this account's character.
  /// </summary>
  static public float recvjptime = 0;

  /// <summary>
  /// Game time at which the "unstable network" notice was first shown. While it is nonzero, Update
  /// does not raise the notice again.
  /// </summary>
  static public float offlinetime = 0;
  /// <summary>
  /// When nonzero, the next Update with a running socket sends one op 4214 purchase for this id and
  /// then clears it.
  /// </summary>
  static public int sendbuyitemid =0 ;
  

  /// <summary>
  /// Billing result text. It is shown in the message box once no other box is open, and showing it
  /// also clears domoneyidstr.
  /// </summary>
  static public string billinmsg = string.Empty;
  /// <summary>
  /// A nonempty value locks the buy buttons until the billing message has been shown.
  /// </summary>
  static public string domoneyidstr = string.Empty;
  static public string[] billininfo = new string[8];


	//------------------------op

	public virtual int op2057(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
	{
    // op1 gives the number of records. Each Super8GameData.recvdata call returns the bytes it
    // consumed, so the records are read back to back. For example, op1=3, 20-byte records and
    // datasize=40: records 0 and 1 are read, readoffsize reaches 40 and the loop stops, yet
    // AllSuper8GameDatas is still set to 3.
    Debug.Log("op2057 op0:"+op0+","+op1+","+datasize);
    int i;
    int n = (int)op1;
    int offsize = 0;
    // The array is created on the first reply, sized by that reply's op1, and again when a later
    // reply carries more records.
    if(gamedata.AllSuper8GameData== null || gamedata.AllSuper8GameData.Length < n)
    {
      gamedata.AllSuper8GameData = new Super8GameData[n];
      for(i=0;i<n;i++)
      {
         gamedata.AllSuper8GameData[i] = new Super8GameData();
      }
    }

    int readoffsize =0;
    int oldreadoffsize =0;

    for(i=offsize;i<n;i++)
    {
       oldreadoffsize = readoffsize;
       // oldreadoffsize is the offset where this record begins.
       readoffsize += gamedata.AllSuper8GameData[i].recvdata(recvbyte,oldreadoffsize);
       if(readoffsize >= datasize)break;
    }

    // The count comes from op1, not from the number of records actually parsed. ShowInfoWindow
    // builds its panels only once this is above 0.
    gamedata.AllSuper8GameDatas = (int)op1;
    Debug.Log("op2057 op0:"+gamedata.recvhorsemsg);
		//需要在客戶端填寫接收函數
		return 0;
	}

  public virtual int op2058(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    // Same layout and sizing as op2057, except each record is parsed with recvdata2.
    Debug.Log("op2058 op0:"+op0+","+op1+","+datasize);
    int i;
    int n = (int)op1;
    int offsize = 0;
    if(gamedata.AllSuper8GameData== null || gamedata.AllSuper8GameData.Length < n)
    {
      gamedata.AllSuper8GameData = new Super8GameData[n];
      for(i=0;i<n;i++)
      {
         gamedata.AllSuper8GameData[i] = new Super8GameData();
      }
    }

    int readoffsize =0;
    int oldreadoffsize =0;

    for(i=offsize;i<n;i++)
    {
       oldreadoffsize = readoffsize;
       readoffsize += gamedata.AllSuper8GameData[i].recvdata2(recvbyte,oldreadoffsize);
       if(readoffsize >= datasize)break;
    }

    gamedata.AllSuper8GameDatas = (int)op1;
    Debug.Log("op2058 op0:"+gamedata.recvhorsemsg);
    //需要在客戶端填寫接收函數
    return 0;
  }

  public virtual int op2059(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    // Fruit-machine state reply. op0 carries the account balance.
    Debug.Log("op2059 op0:"+op0+","+op1+","+datasize);

    int i=0;
    int readsize=0;


    readsize+=gamedata.NowFruitGame.recvdata(recvbyte,0,(int)datasize);
    readsize+=gamedata.NowFruitGame.recvdata(recvbyte,0,(int)datasize);
    Debug.Log("op2059 end readsize:"+readsize);

    gamedata.LogInAccountMoney = (int)op0;

    // The displayed jackpot subtracts a base for each tier. The base starts at 1000 and is
    // multiplied by jpaddmul after each tier. With jpaddmul 10 the bases are 1000, 10000, 100000
    // and 1000000, so jpvalue[1]=25000 shows 15000, while a value below its base is shown
    // unchanged.
    int _jpvalueStd = 1000;
    for(i=0;i<4;i++)
    {
      if(gamedata.NowFruitGame.jpvalue[i] >= _jpvalueStd)gamedata.showjpvalue[i] = gamedata.NowFruitGame.jpvalue[i] - _jpvalueStd;
      else gamedata.showjpvalue[i] = gamedata.NowFruitGame.jpvalue[i];

      _jpvalueStd *= gamedata.NowFruitGame.jpaddmul;
      // A character id here is the account id times ACCOUNTCHARIDS. A match means this player
      // holds that jackpot slot.
      if(gamedata.NowFruitGame.jpcharid[i] == gamedata.LogInAccountID*gamedata.ACCOUNTCHARIDS)
      recvjptime = gametime.nowgametime;
    }
    // A nonzero showjpvaluetime starts the 5-second jackpot increment in ShowInfoWindow.
    gamedata.showjpvaluetime = gametime.nowgametime;

    return 0;
  }
  public virtual int op2060(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    // Same jackpot display logic as op2059, applied to the 5x3 slot game state.
    Debug.Log("op2060 op0:"+op0+","+op1+","+datasize);

    int i=0;
    int readsize=0;


    readsize+=gamedata.NowSlot5x3Game.recvdata(recvbyte,0);
    Debug.Log("op2060 end readsize:"+readsize);

    gamedata.LogInAccountMoney = (int)op0;

    int _jpvalueStd = 1000;
    for(i=0;i<4;i++)
    {
      if(gamedata.NowSlot5x3Game.jpvalue[i] >= _jpvalueStd)gamedata.showjpvalue[i] = gamedata.NowSlot5x3Game.jpvalue[i] - _jpvalueStd;
      else gamedata.showjpvalue[i] = gamedata.NowSlot5x3Game.jpvalue[i];

      _jpvalueStd *= gamedata.NowSlot5x3Game.jpaddmul;
      if(gamedata.NowSlot5x3Game.jpcharid[i] == gamedata.LogInAccountID*gamedata.ACCOUNTCHARIDS)
      recvjptime = gametime.nowgametime;
    }
    gamedata.showjpvaluetime = gametime.nowgametime;

    return 0;
  }
//------------
	public virtual int op2056(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
	{
    // The whole payload is decoded as UTF-8 into recvhorsemsg. The ticker in ShowInfoWindow shows
    // it ahead of the regular lines and then empties it.
    Debug.Log("op2056op0:"+op0+","+op1+","+datasize);
    int i;

    gamedata.recvhorsemsg = Encoding.UTF8.GetString(recvbyte,0,(int)datasize);

    Debug.Log("op2056op0:"+gamedata.recvhorsemsg);
    return 0;
  }  
	public virtual int op2(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
	{
    // Registered for op 2 so that this op has a handler; it reads nothing.
    return 0;
  }



  public virtual int op50(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    // Game data is re-initialised before the talk packet is parsed.
    gamedata.InitGameData();

    OpTalk opport = new OpTalk();
    opport.recvoptalk(recvbyte,(int)packsize);
    // Only packets with a positive talkid are stored and answered.
    if((int)opport.talkid > 0)
    {
      alltalkdataarray[(int)opport.talkid] = opport;

      // The first data block starts with two ints; the text begins at byte 8.
      int i = opport.ReadInt((byte[])opport.opdata[0],0);
      int j = opport.ReadInt((byte[])opport.opdata[0],4);
      byte[] talkbyte = (byte[])opport.opdata[0];

      string say =opport.ByteToString((byte[])opport.opdata[0],8,talkbyte.Length-8);
      

      say = "送你離開!";
      // The reply goes out as op 49 with op0=1 and op1=2. The payload is the fixed text in the
      // platform default encoding, and its length is used for both size fields.
      byte[] outputBytes = System.Text.Encoding.Default.GetBytes(say);
      string Str = System.Text.Encoding.Default.GetString(outputBytes);



      unitysocket.SendOpData(0, 49, 1, 2, (uint)outputBytes.Length, (uint)outputBytes.Length, outputBytes,0);
    }

    return 0;


  }
  public virtual int op200(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    // Dispatch on op0: 1 is success, values below 1000 are failures, 1001 enables table joining,
    // and 10000 to 19999 sets the account type. An op0 of 2^31 or more becomes negative when cast
    // to int and so falls into the failure branch.
    if(op0 == 1)
    {
      // On success op1 is the balance. The payload holds an 8-byte account id at offset 0, a
      // 64-byte UTF-8 nickname at 8 and the table id int at 136.
      gamedata.LogInStatus = 1;
      gamedata.LogInAccountMoney = (int)op1;

      gamedata.LogInAccountID = clientsocket.ReadLong(recvbyte,0);
      gamedata.LogInNickName = gamedata.GetFixString(Encoding.UTF8.GetString(recvbyte,8,64));
      gamedata.tableid = clientsocket.ReadInt(recvbyte,136);

      // The channel int at offset 140 ends at byte 144, so it is read only when the payload is
      // that long. Otherwise SelfChannelID keeps its previous value.
      if(datasize >= 144)
      {
        gamedata.SelfChannelID = clientsocket.ReadInt(recvbyte,140);
        Debug.Log("SelfChannelID:"+gamedata.SelfChannelID);
      }


      Debug.Log("登入成功 tableid:" + gamedata.tableid+ "," + gamedata.SelfChannelID+",LogInNickName:"+gamedata.LogInNickName);
      gamedata.LogInMsg = "200:"+gamedata.LogInNickName+"login success,請按[start]";

      // Tables are numbered from 1. With Super8OneLobbyTables=20, table 21 gives lobbypos 1 and
      // table 20 gives lobbypos 0.
      if(gamedata.tableid > 0)
      gamedata.lobbypos = (gamedata.tableid - 1) / gamedata.Super8OneLobbyTables;
    }
    else if((int)op0 < 1000)
    {
      // A failure clears the account id and keeps the raw code in LogInStatus2. Codes 100, 102 and
      // 103 come from account creation, and code 100 also puts LogInStatus back to 0.
      gamedata.LogInStatus = 2;
      gamedata.LogInAccountID = 0 ;
      gamedata.LogInStatus2 = (int)op0;
      gamedata.LogInMsg = gamedata.LogInAccountEdit+"login fail,relogin!" ;//login fail,relogin!

      if(gamedata.LogInStatus2 == 100)
      {
        gamedata.LogInMsg = gamedata.LogInAccountEdit+"create fail!";
        systeminfomode = 1000;
        systeminfostr = "建立成功";
        gamedata.LogInStatus = 0;
      }
      else if(gamedata.LogInStatus2 == 102)
      {
        gamedata.LogInMsg = gamedata.LogInAccountEdit+"create fail!";
        systeminfomode = 1000;
        systeminfostr = "暱稱重複,請輸入其他暱稱";
      }
      else if(gamedata.LogInStatus2 == 103)
      {
        gamedata.LogInMsg = gamedata.LogInAccountEdit+"create fail!";
        systeminfomode = 1000;
        systeminfostr = "建立失敗,請輸入其他帳號";
      }
      else
      {
        systeminfomode = 1000;
        systeminfostr = "登入失敗,請確認帳密是否正確或稍後再登入";
      }

    }
    else if(op0 == 1001)canjointable = 1;
    else if(op0/10000==1)
    {
      // Example: op0=10105 gives account type 105. Code elsewhere treats type/100 == 1 as the GM
      // variant, with a smaller font, id suffixes and a "(GM)" chat tag.
      gamedata.LogInAccountType = (int)(op0%10000);
    }

    Debug.Log("op200:"+gamedata.LogInMsg+",op0:"+op0+",op1:"+op1);
    return 0;
  }
//------
  //----------
  public virtual int op202(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    return 0;
  }
  //--------
	public virtual int op203(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
	{

    // BitConverter reads in host byte order: a double at offset 0, a float at 8 and an Int16 at
    // 12, 14 bytes in all. The values are only logged.
    double value0 = BitConverter.ToDouble(recvbyte , 0);
    float value1 = BitConverter.ToSingle(recvbyte , 8);
    Int16 value2 = BitConverter.ToInt16(recvbyte , 12);

    Debug.Log("value0:"+value0+" value1:"+value1+" value2:"+value2);
		return 0;
	}

  public virtual void Start()
  {
    // The socket is static, so later instances reuse the one that already exists.
    if(clientsocket == null)
    {
		Debug.Log("test new");
      clientsocket = new UnitySocket();  
		Debug.Log("test new");
    }

    int t = CheckOffline();
    Debug.Log("test start:"+t);
    // GameMode 1 selects the English strings in the menus built below.
    gamedata.GameMode = 1;
  }

  public virtual void OnGUI()
  {
  }


  /// <summary>
  /// Returns 0 when online, otherwise a code. Later checks overwrite earlier ones, so the last
  /// match wins: a runstep of 0 always gives 7. A null socket gives 10, a stopped socket gives 1,
  /// and codes 2 to 6 are possible only once begintime is set and more than 10 seconds have passed
  /// since it.
  /// </summary>
  static public int CheckOffline()
  {
      bool bTrue = true;
      int offlinetime = 0;
      int offlinetime2 = 0;
      // Seconds are truncated to whole numbers before the differences are taken.
      int nowtime = (int)gametime.nowgametime; 
      if(clientsocket == null)return 10;
      if(clientsocket.begintime > 0)
      {
        offlinetime = (int)(nowtime - clientsocket.begintime);
        offlinetime2 = (int)(nowtime - clientsocket.renewtime);
      }

      int offline = 0;

      //-----------
      if(clientsocket.running == false)offline = 1;
      if(clientsocket.begintime > 0 && offlinetime > 10)
      {
          // Code 2: the socket has sat at step 81 for more than 10 seconds without a renew, or its
          // step is above 1000.
          if((clientsocket.runstep == 81 && offlinetime2 > 10) || clientsocket.runstep > 1000)offline = 2;

          if(initstep == 0)offline = 3;
          // Example: begintime 100, renewtime 80, now 115 gives offlinetime2 = 35 > 30, so the
          // code is 4. renewtime is then moved to 115, which means code 4 cannot repeat within the
          // next 30 seconds unless renewtime changes. This call therefore has a side effect.
          if(offlinetime2 > 30)
          {
            Debug.Log("offline nowtime:"+nowtime+" renewtime:"+clientsocket.renewtime);
            clientsocket.renewtime = gametime.nowgametime;
            offline = 4;
          }

          if(clientsocket.closed == bTrue)offline = 5;
          if(clientsocket.client != null)if(clientsocket.client.Connected == false)offline = 6;
      }
      if(clientsocket.runstep == 0)offline = 7;
      //-----------

      return offline;

  }

  public virtual void Update()
  {

      bool bTrue = true;

      // The socket is pumped every frame, even before canconnect allows anything else.
      if(clientsocket != null)clientsocket.Update();

      if(canconnect == 0)return;

      if(clientsocketinit == 0)
      {

        // runstep is stepped through -1, -2 and -3 during setup. None of these is 0, so
        // CheckOffline never reports them as code 7.
        clientsocket.runstep = -1 ;
        clientsocket.AddOpFunction(2,op2);
        


        clientsocket.AddOpFunction(50,op50);
        clientsocket.AddOpFunction(200,op200);
        clientsocket.AddOpFunction(202,op202);
        clientsocket.AddOpFunction(203,op203);
        // Ops 1003, 4201, 4220 and 2080 are served by static handlers on other classes; the rest
        // go to this instance's methods.
        clientsocket.AddOpFunction(1003 , gamedata.op1003);

        clientsocket.AddOpFunction(4200 , op4200);
        clientsocket.AddOpFunction(4210 , op4210);
        clientsocket.AddOpFunction(4211 , op4211);
        clientsocket.AddOpFunction(4212 , op4212);

        clientsocket.AddOpFunction(4201 , slot5x3.op4201);
        clientsocket.AddOpFunction(4220 , slot5x3.op4220);

        clientsocket.AddOpFunction(2056 , op2056);
        clientsocket.AddOpFunction(2057 , op2057);
        clientsocket.AddOpFunction(2058 , op2058);

        clientsocket.AddOpFunction(2059 , op2059);
        clientsocket.AddOpFunction(2060 , op2060);

        clientsocket.AddOpFunction(2080 , MapFightData.op2080);

        //--------------
        clientsocket.runstep = -2;
        clientsocket.ip = "203.0.113.10";
        clientsocket.ip = "127.0.0.1";
        // Only the last plain ip assignment counts. The GAME_SERVER_HOST environment variable
        // replaces it when set, and the port is 5004.
        clientsocket.ip = "game.server.example";
        clientsocket.port = 5004;
        clientsocket.ip = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? clientsocket.ip;

        clientsocket.runstep = -3;
        //--------------
        Debug.Log("clientsocket.Start");
        clientsocket.Start();
        // Stamping relogintime now makes any reconnect wait at least 10 seconds after this first
        // start.
        relogintime = gametime.nowgametime;
        clientsocketinit = 1;

        
      }



      // The disconnect notice applies only to a connection that has begun. It shows on-screen
      // debug text on maps up to 1, and a single modal notice on later maps once logged in.
      int off = CheckOffline();
      if(off > 0 && clientsocket.begintime > 0)
      {
        if(gamedata.mapid <= 1)
        {
              if(gamedata.LogInAccountID == 0 && clientsocketinit == 1)
              {
                  gamedata.DebugMsg = "無法連線...";
              }
              else if(gamedata.LogInAccountID != 0 && clientsocketinit == 1)
              {
                  gamedata.DebugMsg = "登入畫面斷線"+off+" "+clientsocket.runstep;
              }
        }

        if(gamedata.mapid > 1 && gamedata.LogInAccountID != 0)
        {

            if(offlinetime == 0)
            {
              offlinetime = gametime.nowgametime;
              systeminfomode = 1000;
              systeminfostr = "網路不穩定,請重新登入";
            }
        }
      }



      // Reconnection covers both a lost link and a socket that never began. Stop is called before
      // Start, and initstep is reset so that the op 50 greeting goes out again.
      if(off > 0 || clientsocket.begintime == 0)
      {
        if(pushconnect == 1)
        {
          if(gametime.nowgametime - relogintime > 10)
          {
            relogintime = gametime.nowgametime;

            Debug.Log("relogin");
            pushconnect = 0;
            
            initstep = 0;

            Debug.Log("clientsocket.Start");
            clientsocket.Stop();
            clientsocket.Start();
            gamedata.LogInMsg = "開始連線2...";
          }
        }


      }

      if(clientsocket.running == bTrue)
      {
          // A runstep of 26 or more counts as a completed handshake. op 50 with op0 5000 is sent
          // once per connection.
          if(initstep == 0 && clientsocket.runstep >= 26)
          {
            Debug.Log("連線完成...");
            gamedata.LogInMsg = "連線完成...";            
            clientsocket.SendOpData(0, 50 , 5000, 0, 0, 0 , null,0);

            initstep = 1;

          }
      }


      if(clientsocket.running == true)
      {
        // A pending purchase is sent with a decimal timestamp whose digits read as a four-digit
        // year followed by two digits each for month, day, hour, minute and second. For example,
        // hour 9, minute 5 and second 2 add 90502.
        if(sendbuyitemid > 0)
        {
            string outputString = string.Empty;

            long nowtime3=0;
            long a= 0;
            long b= 0;
            long c= 0;
            a= System.DateTime.Now.Year;
            // a is a long, and the 10^10 literal is itself a long, so year times 10^10 does not
            // overflow int.
            a = a * 10000000000;
            b = System.DateTime.Now.Month;
            b = b * 100000000;
            c = System.DateTime.Now.Day;
            c = c * 1000000;
            
            nowtime3 = a+b+c;
            nowtime3+= System.DateTime.Now.Hour * 10000 + System.DateTime.Now.Minute * 100 + System.DateTime.Now.Second;
            
            outputString = outputString + nowtime3;

            byte[] outputBytes = System.Text.Encoding.Default.GetBytes(outputString);
            byte[] outputBytes2 = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.GetEncoding("UTF-8"),outputBytes);



            // op0 carries the item id and the payload is the timestamp text. Clearing
            // sendbuyitemid afterwards makes it a single send.
            clientsocket.SendOpData(0 , 4214 , (uint)sendbuyitemid ,  0 ,  (uint)outputBytes2.Length , (uint)outputBytes2.Length , outputBytes2 , 0);
          
            sendbuyitemid = 0;
        }
      }


    	updatecount++;
  }



  /// <summary>
  /// Channel 1 joins through op 4200 and channel 2 or higher through op 4201. A channel of 0 or
  /// below sends nothing.
  /// </summary>
  static public void AddLobbyTable()
  {
    if(clientsocket != null)
    {
      Debug.Log("AddLobbyTable gamedata.lobbypos:"+gamedata.lobbypos+",gamedata.tableid:"+gamedata.tableid+",SelfChannelID:"+gamedata.SelfChannelID);
      if(gamedata.SelfChannelID == 1)
      clientsocket.SendOpData(0, 4200 , (uint)gamedata.tableid , 0, 0, 0 , null,0);
      else if(gamedata.SelfChannelID >= 2)
      clientsocket.SendOpData(0, 4201 , (uint)gamedata.tableid , 0, 0, 0 , null,0);
    }


  }
  static public void ExitLobbyTable()
  {
    if(clientsocket != null)
    {
      // The table id is negated and then cast to uint in two's complement, so table 5 is sent as
      // 4294967291. op4200 casts op0 back to int and treats a negative value as a leave.
      int tmp = -gamedata.tableid;
      Debug.Log("離開機台:"+tmp);
      if(gamedata.SelfChannelID == 1)
      clientsocket.SendOpData(0, 4200 , (uint)tmp , 0, 0, 0 , null,0);
      else if(gamedata.SelfChannelID >= 2)
      clientsocket.SendOpData(0, 4201 , (uint)tmp , 0, 0, 0 , null,0);

    }
  }
  static public void SendNeedLobbyTableCharID()
  {
    if(clientsocket != null)
    {
      Debug.Log("SendNeedLobbyTableCharID lobbypos:"+gamedata.lobbypos);
      if(gamedata.lobbypos >= 0)
      {
        if(gamedata.SelfChannelID == 1)
        clientsocket.SendOpData(0, 4200 , (uint)(gamedata.lobbypos * gamedata.Super8OneLobbyTables) , 2, 0, 0 , null,0);
        else if(gamedata.SelfChannelID >= 2)
        clientsocket.SendOpData(0, 4201 , (uint)(gamedata.lobbypos * gamedata.Slot5x3OneLobbyTables) , 2, 0, 0 , null,0);
      }
    }
  }

  static public void SendFruitBet(int betvalue)
  {
    // Clearing ansid before the send stops a poller from taking the previous result. op0 is the
    // machine and op1 the bet.
    recvfruitans.ansid = 0;
    if(clientsocket != null)
    {
      Debug.Log("SendFruitBet");
      clientsocket.SendOpData(0, 4210 , (uint)gamedata.machineid , (uint)betvalue, 0, 0 , null,0);
    }
  }
  static public void SendFruitBet2(int doublebetwinmoney ,int playerchoosepos)
  {
    // -1 marks the second-stage answer as pending. op0 is the chosen position and op1 the amount.
    recvfruitans2.aianspos = -1;

    if(clientsocket != null)
    {
      Debug.Log("SendFruitBet2");
      clientsocket.SendOpData(0, 4211 , (uint)playerchoosepos , (uint)doublebetwinmoney, 0, 0 , null,0);
    }
  }



  public virtual int op4200(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1,uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
     if(clientsocket != null)
     {
      int i;
      int n;
      int readsize=0;
      int oldreadsize = 0;
      int lobbypos = 0;
      Super8Data tmpsuper8data = null;
      int exitop0 = (int)op0;
      int self = 0;

      // Two reply formats exist. op1 == 2 is a packed character-id list for one lobby page. Any
      // other op1 is a series of full Super8Data records.
      Debug.Log("4200 op0:"+op0+",op1:"+op1+",datasize:"+datasize+",gamedata.lobbypos:"+gamedata.lobbypos);

      //op1=2 op0=lobbypos
      //op1=1 all recv
      if(op1 == 2)
      {
          lobbypos = (int)op0;
          // One 4-byte character id per table. Example: lobbypos 2, 20 tables per lobby and
          // datasize 80 give n = 20, filling indexes 40 to 59 with ids 41 to 60.
          n = (int)(datasize/4);
          for(i=0;i<n;i++)
          {
            tmpsuper8data = gamedata.AllSuper8Data[lobbypos * gamedata.Super8OneLobbyTables + i];
            if(tmpsuper8data == null)
            {
              tmpsuper8data = new Super8Data();
              gamedata.AllSuper8Data[lobbypos * gamedata.Super8OneLobbyTables + i] = tmpsuper8data;
            }

            tmpsuper8data.id = lobbypos * gamedata.Super8OneLobbyTables + i+1;
            tmpsuper8data.charid = clientsocket.ReadInt(recvbyte,i*4);

            // recvsuper8data holds the received page plus 1, so 0 can mean nothing has been
            // received.
            gamedata.recvsuper8data = lobbypos+1;
            if(gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS == tmpsuper8data.charid)
            {
              Debug.Log("self super8data.id:"+tmpsuper8data.id+",super8data.charid:"+tmpsuper8data.charid);
              self = 1;
            }

          }
      }
      else
      {
          while(readsize < datasize)
          {
            tmpsuper8data = new Super8Data();
            // recvdata returns the bytes consumed. A result of 0 or below ends the loop, so a
            // record that does not parse cannot cause endless looping.
            oldreadsize = tmpsuper8data.recvdata(recvbyte,readsize);
            if(oldreadsize <= 0)break;
            readsize+=oldreadsize;

            // Ids start at 1. With 20 tables per lobby, id 45 gives lobbypos 2 and tableid 5,
            // stored at index 44, which is id−1.
            lobbypos = (tmpsuper8data.id-1) / gamedata.Super8OneLobbyTables;
            int tableid = (tmpsuper8data.id-1)%gamedata.Super8OneLobbyTables+1;




            if(tableid >0)
            {
              Debug.Log("recv full lobbypos:"+lobbypos+",tableid:"+tableid+",charid:"+tmpsuper8data.charid+",exitop0:"+exitop0);
              gamedata.AllSuper8Data[lobbypos * gamedata.Super8OneLobbyTables + tableid-1] = tmpsuper8data;
              if(op1 == 1)gamedata.recvsuper8data = lobbypos+1;
              else gamedata.recvsuper8data = gamedata.lobbypos+1;
            }

            if(gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS == tmpsuper8data.charid)self = 1;
          }

          // A leave (negative op0, as sent by ExitLobbyTable) is confirmed when this character
          // appears in none of the records; the local table and machine are then cleared.
          if(exitop0 < 0 && self == 0)
          {
            gamedata.tableid = 0;
            gamedata.machineid = 0;
            Debug.Log("4200 tableid = 0");
          }
      }



      System.GC.Collect();
     }
    return 0;
  }

  public virtual int op4210(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1, uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {




    if(clientsocket != null)
    {      
      int i;


      // Payload layout: the int aipos at offset 0, nine result ints at 4 to 36, and winmul at 40,
      // 44 bytes in all. op1 is the new balance.
      int aipos = clientsocket.ReadInt(recvbyte,0);

      for(i=0;i<9;i++)
      {
        recvfruitans.ans[i] = clientsocket.ReadInt(recvbyte,4 + i * 4);
        Debug.Log("收到水果盤結果 i:" + i +"," + recvfruitans.ans[i]);
      }
      recvfruitans.winmul = clientsocket.ReadInt(recvbyte,40);
      // ansid is written after the other fields, so a poller that sees it nonzero finds the whole
      // result already filled in.
      recvfruitans.ansid = aipos;
      gamedata.LogInAccountMoney = (int)op1;
      Debug.Log("收到水果盤結果 ansid:" + aipos +",winmul:" + recvfruitans.winmul );
    }

    return 0;

  }

  public virtual int op4211(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1, uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {

    if(clientsocket != null)
    {      
      int i;

      // With a payload, this reads aipos, three position ints at 4 to 12 and winmul at 16, then
      // sets aianspos last. With an empty payload only the balance changes and doublebetwaitmoney
      // is raised.
      if(datasize > 0)
      {
        int aipos = clientsocket.ReadInt(recvbyte,0);

        for(i=0;i<3;i++)
        {
          recvfruitans2.anspos[i] = clientsocket.ReadInt(recvbyte,4 + i * 4);
          Debug.Log("收到水果盤結果2 i:" + i +"," + recvfruitans2.anspos[i]);
        }
        recvfruitans2.winmul = clientsocket.ReadInt(recvbyte,16);
        recvfruitans2.aianspos = aipos;

        gamedata.LogInAccountMoney = (int)op1;
        Debug.Log("收到水果盤結果2 aianspos:" + aipos +",winmul:" + recvfruitans2.winmul );
      }
      else
      {
        doublebetwaitmoney = 1;

        gamedata.LogInAccountMoney = (int)op1;
      }
    }    
    return 0;
  }

  public virtual int op4212(uint safecode0 ,uint safecode1 ,uint op0 ,uint op1, uint packsize ,uint datasize ,byte[] recvbyte ,UnitySocket unitysocket)
  {
    if(clientsocket != null)
    {  
      Debug.Log("op4212 op1:"+op1+",datasize:"+datasize);
      int i;
      // An op1 of 1 is ignored. Any other value carries UTF-16 little-endian text
      // (Encoding.Unicode) to show, with op0 as the new balance.
      if(op1 != 1)
      {
        systeminfostr = Encoding.Unicode.GetString(recvbyte,0,(int)datasize);

        systeminfomode = 1000;
        // Zero cancels the 3-second auto-close set when the gift was sent, so the result stays
        // until the player dismisses it.
        systeminfoclosetime = 0;
        gamedata.LogInAccountMoney = (int)op0;
        moneychange = 1;
      }

    }
    return 0;
  }





  static public void ReNewOnlinePlayers()
  {
    int i;
    // Rows are 50 px tall and start at y 50. Row r uses the three slots labarbegindatapos + r*3 +
    // 0..2, and the picture index of a button slot is slot*3.
    int offx = 10;
    int offy = 50;//y_start

    int btnwidth = 50;
    int btnwidth2 = 80;

    int sizex = 280;

    int playerstart = 0;
    int j=0;

    int fontsize = 24;

    

    findnoshowtalk = 0;
    PlayerIndex p = null;

    // Account types 100 to 199 get a 16 px font and names suffixed with the character id.
    if(gamedata.LogInAccountType/100 == 1)fontsize = 16;


    // First pass: the player's own entry is placed at row 0 with a single 160-wide button, so it
    // always tops the list.
    for(i=0;i<gamedata.AllOnlinePlayerList[0].ShowPlayerIndex.Length;i++)
    {
      if(gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i] != null)
      {
        p = gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i] as PlayerIndex;

        if(p.charid == gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS)
        {
          AllShowIndex[playerstart] = gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i];

          gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(0*3+0))*3+0] = null;
          gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(0*3+1))*3+0] = null;

          gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(0*3+0))*3+0] = gamedata.gamedatabtnpic[26];
          gamemenuobj[0].btnrect[gamemenuobj[0].labarbegindatapos+(0*3+0)] = new Rect(offx+120, offy+(0*btnwidth), 160 , btnwidth);

          gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(0*3+1)] = ""+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername;//暱稱
          if(gamedata.LogInAccountType/100 == 1)
          {
            gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername = gamedata.GetFixString(gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername);
            // j is still 0 here, so this writes the same row-0 label slot as the line above.
            gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(j*3+1)] = ""+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername+"-"+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].charid;
          }
          gamemenuobj[0].labelrect[gamemenuobj[0].labarbegindatapos+(0*3+1)] = new Rect(offx, offy+(0*btnwidth)+10, 120 , btnwidth);
          gamemenuobj[0].labelfontsize[gamemenuobj[0].labarbegindatapos+(0*3+1)] = fontsize;

          playerstart++;

          break;
        }
      }
    }



    // Second pass over every entry. A non-null entry is written into AllShowIndex at playerstart
    // before the self check. The self entry then continues without advancing playerstart, so the
    // next player overwrites that position.
    for(i=0;i<gamedata.AllOnlinePlayerList[0].ShowPlayerIndex.Length;i++)
    {
      if(gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i] != null)
      {
     
        AllShowIndex[playerstart] = gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i];
        p = AllShowIndex[playerstart] as PlayerIndex;

        if(p.charid == gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS)
        {
          continue;
        }

        gamemenuobj[0].labelrect[gamemenuobj[0].labarbegindatapos+(playerstart*3+0)] = new Rect(offx, offy+(playerstart*btnwidth)+10, 40 , btnwidth);
        gamemenuobj[0].labelfontsize[gamemenuobj[0].labarbegindatapos+(playerstart*3+0)] = fontsize;

        gamemenuobj[0].labelcolor[gamemenuobj[0].labarbegindatapos+(playerstart*3+0)] = Color.white;


        gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = ""+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername;
        
		if (gamedata.LogInAccountType / 100 == 1)
		{

		  
		  
            gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername = gamedata.GetFixString(gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername);
            Debug.Log("ReNewOnlinePlayers:"+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername+"-"+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].charid);
            gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = ""+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].playername+"-"+gamedata.AllOnlinePlayerList[0].ShowPlayerIndex[i].charid;
        }

        gamemenuobj[0].labelrect[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = new Rect(offx, offy+(playerstart*btnwidth)+10, 120 , btnwidth);
        gamemenuobj[0].labelfontsize[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = fontsize;
        gamemenuobj[0].labelcolor[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = Color.white;
        // On odd tick counts, rows with unread messages from someone other than the current chat
        // partner turn yellow, and findnoshowtalk counts them. This makes the highlight blink
        // every half second.
        if(renewplayerindextalkmsgcount%2 == 1 && p.recvtalkmsg > 0 && gamedata.SendTalkCharID != p.charid)
        {
          gamemenuobj[0].labelcolor[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = Color.yellow;
          findnoshowtalk++;
        }         


        // Slot +0 is the chat button and slot +1 the gift button, matching btnpos 0 and 1 in the
        // press decoding in ShowInfoWindow.
        gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(playerstart*3+0))*3+0] = gamedata.gamedatabtnpic[21];
        gamemenuobj[0].btnrect[gamemenuobj[0].labarbegindatapos+(playerstart*3+0)] = new Rect(offx+120, offy+(playerstart*btnwidth), btnwidth2 , btnwidth);


        gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(playerstart*3+1))*3+0] =  gamedata.gamedatabtnpic[22];
        gamemenuobj[0].btnrect[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = new Rect(offx+200, offy+(playerstart*btnwidth), btnwidth2 , btnwidth);

        playerstart++;
      }
      else
      {
        // A null entry clears the row at the current playerstart without advancing it, so the next
        // real player is drawn into that row.
        gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(playerstart*3+0)] = "";
        gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(playerstart*3+1)] = "";
        gamemenuobj[0].labelstr[gamemenuobj[0].labarbegindatapos+(playerstart*3+2)] = "";
        gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(playerstart*3+0))*3+0] = null;
        gamemenuobj[0].btnpic[(gamemenuobj[0].labarbegindatapos+(playerstart*3+1))*3+0] = null;
      }

    }


    // Three slots per row, and the scroll content height is 50 px per row.
    gamemenuobj[0].labarbegindatas = playerstart*3;
    gamemenuobj[0].labarallrect = new Rect(gamemenuobj[0].labarallrect.x,gamemenuobj[0].labarallrect.y, sizex , btnwidth * playerstart);
    
  }

  //gamemenuobj[3]
  static public void ReNewNowTalkMenu()
  {
    // Clears all MaxTalkMsgs rows of panel 3, then writes one 40 px label per message from the
    // current room.
    int i;
    int j;

    int offx = 10;
    int offy = 60;

    int btnwidth = 40;

    int sizex = 350;
    int sizex2 = 20;
    

    int playerstart = 0;


    int fontsize = 24;

    if(gamedata.LogInAccountType/100 == 1)fontsize = 16;



    // NowTalkMsgRoomPos must be a valid room index. The callers in ShowInfoWindow check it against
    // Count, or make sure it is 0 or above, before calling.
    TalkMsgRoom ntmsgr = gamedata.AllTalkMsgRoom[gamedata.NowTalkMsgRoomPos] as TalkMsgRoom;
    Debug.Log("NowTalkMsgRoom:"+ntmsgr);
    
    for(i=0;i<gamedata.MaxTalkMsgs;i++)
    {
      for(j=0;j<3;j++)
      { 
      gamemenuobj[3].labelstr[gamemenuobj[3].labarbegindatapos+(i*3+j)] = string.Empty;
      }
    }

    for(i=0;i<ntmsgr.talkmsgarray.Count;i++)
    {
      TalkMsg tmpmsg = ntmsgr.talkmsgarray[i] as TalkMsg;
      Debug.Log("pos:"+(gamemenuobj[3].labarbegindatapos+(i*3+0))+","+tmpmsg.talkmsg);
      gamemenuobj[3].labelstr[gamemenuobj[3].labarbegindatapos+(i*3+0)] = tmpmsg.talkmsg;

      gamemenuobj[3].labelrect[gamemenuobj[3].labarbegindatapos+(i*3+0)] = new Rect(sizex2, offy+(i*btnwidth), sizex*2 , btnwidth);
      gamemenuobj[3].labelfontsize[gamemenuobj[3].labarbegindatapos+(i*3+0)] = fontsize;

      // Ends as the message count, and stays 0 for an empty room.
      playerstart = ntmsgr.talkmsgarray.Count;
    }


    gamemenuobj[3].labarbegindatas = playerstart*3;
    gamemenuobj[3].labarallrect = new Rect(gamemenuobj[3].labarallrect.x,gamemenuobj[3].labarallrect.y, 564 , btnwidth * playerstart);

    Debug.Log("TalkPlayer:"+TalkPlayer+",recvtalkmsg:"+TalkPlayer.recvtalkmsg);
    // A set unread flag is cleared and the view scrolls to the bottom: y = labarallrect.y + 40 ×
    // message count.
    if(TalkPlayer != null)
    if(TalkPlayer.recvtalkmsg > 0)
    {
      TalkPlayer.recvtalkmsg = 0;

      Debug.Log("gamemenuobj[3].scrollPosition:"+gamemenuobj[3].scrollPosition);

      gamemenuobj[3].scrollPosition = new Vector2(gamemenuobj[3].scrollPosition.x,gamemenuobj[3].labarallrect.y+(btnwidth * playerstart));



    }

    Debug.Log("ReNewNowTalkMenu");


  }




  //------
  static public void ShowInfoWindow()
  {
    int i;
    int j;
    // A pending outbound ticker message is sent once as op 2056 in UTF-8 and then cleared.
    if(gamedata.sendhorsemsg.Length > 0)
    {
        byte[] outputBytes = System.Text.Encoding.Default.GetBytes(gamedata.sendhorsemsg);
        byte[] outputBytes2 = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.GetEncoding("UTF-8"),outputBytes);
        clientsocket.SendOpData(0 , 2056 , 0 ,  0 ,  (uint)outputBytes2.Length , (uint)outputBytes2.Length , outputBytes2, 0);

        gamedata.sendhorsemsg = string.Empty;
    }



    // Room 0, with charid 0, is the all-channel room and is created first so that room lookups
    // always have it.
    if(gamedata.AllTalkMsgRoom.Count == 0)
    {
      TalkMsgRoom tmpmsgroom = new TalkMsgRoom();
      tmpmsgroom.charid = 0;
      gamedata.AllTalkMsgRoom.Add(tmpmsgroom);
    }


    // Every 5 seconds, jpaddvalue is added to each of the four fruit jackpot values. The timer
    // starts once op2059 or op2060 has set showjpvaluetime.
    if(gamedata.showjpvaluetime != 0)
    {
      if((gametime.nowgametime - gamedata.showjpvaluetime >= 5))
      {
        gamedata.showjpvaluetime = gametime.nowgametime;
        for(i=0;i<4;i++)
        {
          gamedata.NowFruitGame.jpvalue[i]+=gamedata.NowFruitGame.jpaddvalue;
        }
      }

    }


    // A LastRecvTalkCharID of 0 or above marks a chat arrival. The open chat panel is redrawn only
    // when it shows that sender's room, and the marker is then reset to -1, so each arrival causes
    // at most one refresh.
    if(gamedata.LastRecvTalkCharID >= 0)
    {
      Debug.Log("NowTalkMsgRoomPos:"+gamedata.NowTalkMsgRoomPos+","+gamedata.AllTalkMsgRoom.Count+",self:"+gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS);
      if(gamedata.NowTalkMsgRoomPos < gamedata.AllTalkMsgRoom.Count)
      {
        TalkMsgRoom tmpmsgroom = gamedata.AllTalkMsgRoom[gamedata.NowTalkMsgRoomPos] as TalkMsgRoom;
        Debug.Log("charid:"+tmpmsgroom.charid+",LastRecvTalkCharID:"+gamedata.LastRecvTalkCharID);
        if(tmpmsgroom.charid == gamedata.LastRecvTalkCharID)
        {
          if(gamemenuobj[3].closetype == 1)
          ReNewNowTalkMenu();
        }
      }
      gamedata.LastRecvTalkCharID = -1;
    }


    



    // No panel is built or shown until op2057 or op2058 has reported at least one record.
    if(gamedata.AllSuper8GameDatas > 0)
    {
      // The null checks for slots 0 to 4 run on every iteration but create each panel only once;
      // the block after them handles slot i.
      for(i = 0;i<gamemenuobj.Length;i++)
      {
        // Online-player side panel, 320×480, at the right edge. Player rows start at slot 10.
        // closetype 1 means open and 2 closed throughout this class.
        if(gamemenuobj[0] == null)
        {
          gamemenuobj[0] = new GameMenuObj();

          int scp_dis_x = 10;
          int scp_dis_y = 50;

 

          //----------------
          gamemenuobj[0].baserect[0] = new Rect(gamedata.standardResolutionX-320,70, 320 , 480);//x y min max

          gamemenuobj[0].labelrect[0] = new Rect(0+10 , 13, gamemenuobj[0].baserect[0].width-20 , 33);
          gamemenuobj[0].labelfontsize[0] = 26;
          gamemenuobj[0].labelcenter[0] = 1;
          gamemenuobj[0].labelcolor[0] = gamedata.GetColor(255,255,255,255);
          gamemenuobj[0].labelstr[0] = "線上玩家";

          gamemenuobj[0].btnpic[0] = gamedata.gamedatapic[(int)DEFTEXTUREID.SIDEBG];
          gamemenuobj[0].btnrect[0] = new Rect(0, 0, gamemenuobj[0].baserect[0].width , gamemenuobj[0].baserect[0].height);
          
          gamemenuobj[0].dontcheckbtn[0] = 1;
          gamemenuobj[0].btncolor[0] = gamedata.GetColor(255,255,255,255);
          if(gamedata.GameMode == 1)gamemenuobj[0].labelstr[0] = "Online player";

          gamemenuobj[0].btnpic[3] = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
          gamemenuobj[0].btnrect[1] = new Rect(gamemenuobj[0].baserect[0].width-45, 5 , 50 , 50);


          gamemenuobj[0].menutype = 1;


          gamemenuobj[0].labarviewrect = new Rect(scp_dis_x,scp_dis_y,gamemenuobj[0].baserect[0].width-(scp_dis_x*2) , gamemenuobj[0].baserect[0].height-80);
          gamemenuobj[0].labarallrect = new Rect(scp_dis_x,scp_dis_y,gamemenuobj[0].labarviewrect.width-36 , 0);
          gamemenuobj[0].labarbegindatapos = 10;
          gamemenuobj[0].labarbegindatas = 0;
          gamemenuobj[0].closetype = 2;
        }

        if(gamemenuobj[1] == null)
        {
          // Gift dialog. Label 2 holds the amount text that is parsed on confirm, and label 3
          // holds the confirmation prompt used as the first of two presses.
          gamemenuobj[1] = new GameMenuObj();

          //
          gamemenuobj[1].baserect[0] = new Rect((gamedata.standardResolutionX-400)/2 -10,100 , 400 , 300);//x y min max
          gamemenuobj[1].labelrect[0] = new Rect(0+10 , 10, gamemenuobj[1].baserect[0].width-20 , 45);
          gamemenuobj[1].labelfontsize[0] = 30;
          gamemenuobj[1].labelcenter[0] = 1;
          gamemenuobj[1].labelcolor[0] = gamedata.GetColor(255,255,255,255);
          gamemenuobj[1].labelstr[0] = "送禮";


          gamemenuobj[1].labelrect[1] = new Rect(0+10 , 60, gamemenuobj[1].baserect[0].width-20 , 60);
          gamemenuobj[1].labelfontsize[1] = 22;
          gamemenuobj[1].labelcenter[1] = 1;
          gamemenuobj[1].labelcolor[1] = gamedata.GetColor(255,255,255,255);
          gamemenuobj[1].labelstr[1] = "送禮給你的好友!(因防止洗幣,送禮金額不可低於5000)";

          gamemenuobj[1].btnpic[0] = gamedata.gamedatapic[(int)DEFTEXTUREID.MSGBG];
          gamemenuobj[1].btnrect[0] = new Rect(0, 0, gamemenuobj[1].baserect[0].width , gamemenuobj[1].baserect[0].height);
          gamemenuobj[1].dontcheckbtn[0] = 1;
          gamemenuobj[1].btncolor[0] = gamedata.GetColor(255,255,255,255);


          gamemenuobj[1].btnpic[6] = gamedata.gamedatapic[(int)DEFTEXTUREID.WHITE];
          gamemenuobj[1].btnrect[2] = new Rect(0+10, 130 , gamemenuobj[1].baserect[0].width-20 , 40);
          gamemenuobj[1].dontcheckbtn[2] = 1;
          gamemenuobj[1].btncolor[2] = gamedata.GetColor(255,255,255,255);
          gamemenuobj[1].labelrect[2] = new Rect(0,0 , gamemenuobj[1].baserect[0].width , gamemenuobj[1].baserect[0].height);
          gamemenuobj[1].labelfontsize[2] = 22;
          gamemenuobj[1].labelcenter[2] = 1;
          gamemenuobj[1].labelcolor[2] = gamedata.GetColor(0,0,0,255);
          gamemenuobj[1].labelstr[2] = string.Empty;
          gamemenuobj[1].labelmode[2] = 8;

          gamemenuobj[1].btnpic[3] = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
          gamemenuobj[1].btnrect[1] = new Rect(gamemenuobj[1].baserect[0].width-60, 5 , 50 , 50);

          gamemenuobj[1].btnpic[9] = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
          gamemenuobj[1].btnrect[3] = new Rect((gamemenuobj[1].baserect[0].width-136)/2, 235 , 100 , 50);


          gamemenuobj[1].labelrect[3] = new Rect(0+10 , 180, gamemenuobj[1].baserect[0].width-20 , 30);
          gamemenuobj[1].labelfontsize[3] = 22;
          gamemenuobj[1].labelcenter[3] = 1;
          gamemenuobj[1].labelcolor[3] = gamedata.GetColor(255,0,0,255);

          gamemenuobj[1].closetype = 2;
        }


        if(gamemenuobj[2] == null)
        {
          // Full-screen ticker panel with scrolling label slot 10. It starts open (closetype 1),
          // and its geometry is reset on each map change below.
          gamemenuobj[2] = new GameMenuObj();

          gamemenuobj[2].baserect[0] = new Rect(0, 0, gamedata.standardResolutionX , gamedata.standardResolutionY);
          gamemenuobj[2].labarviewrect = new Rect(414 , 20, 590 , 40);
          gamemenuobj[2].labarallrect = new Rect(414 , 20, 590 , 40);
          gamemenuobj[2].menutype = 1;
          gamemenuobj[2].labarbegindatapos = 10;
          gamemenuobj[2].labarbegindatas = 1;

          gamemenuobj[2].labelrect[10] = new Rect(414 , 20, 590 , 40);
          gamemenuobj[2].labarviewrect = gamemenuobj[2].labelrect[10];
          gamemenuobj[2].labarallrect = gamemenuobj[2].labelrect[10];
          gamemenuobj[2].labelfontsize[10] = 30;
          gamemenuobj[2].labelcenter[10] = 1;
          gamemenuobj[2].labelcolor[10] = Color.white;

          gamemenuobj[2].btnrect[0] = new Rect(200, 0, 620 , 30);
          gamemenuobj[2].dontcheckbtn[0] = 1;
          gamemenuobj[2].btncolor[0] = gamedata.GetColor(50,50,50,200);
          gamemenuobj[2].closetype = 1;

          horsetext[0] = "wellcome";
          // Fills ticker lines from records with a positive id, nonempty text and datapos below
          // 10.
          for(j=0;j<gamedata.AllSuper8GameDatas;j++)
          {
            if(gamedata.AllSuper8GameData[j].id > 0 && gamedata.AllSuper8GameData[j].datastr.Length > 0 && gamedata.AllSuper8GameData[j].datapos < 10)
            {
              horsetext[gamedata.AllSuper8GameData[j].datapos] = ""+gamedata.AllSuper8GameData[j].datastr;
              Debug.Log("horsetext datapos:"+gamedata.AllSuper8GameData[j].datapos+","+horsetext[gamedata.AllSuper8GameData[j].datapos]);
            }
          }

          // Counting stops at the first null entry. With texts at datapos 1, 2 and 4, horsetexts
          // is 3 and the text at 4 is never cycled to.
          horsetexts = 1;
          for(j=1;j<horsetext.Length;j++)
          {
            if(horsetext[j] != null)horsetexts++;
            else
            {
              Debug.Log("horsetext null i:"+j);
              break;
            }
          }
          horsetextpos = 0;
        }

        if(gamemenuobj[3] == null)
        {
          // Chat panel. Label 1 is the input line, button slot 2 sends, and the message rows start
          // at slot 10.
          gamemenuobj[3] = new GameMenuObj();

          //
          gamemenuobj[3].baserect[0] = new Rect(50,70 , 620 , 480);//x y min max
          int labarbeginy = 40;
          gamemenuobj[3].labelrect[0] = new Rect(0+15 , 15, gamemenuobj[3].baserect[0].width-30 , 42);
          gamemenuobj[3].labelfontsize[0] = 26;
          gamemenuobj[3].labelcenter[0] = 1;
          gamemenuobj[3].labelcolor[0] = gamedata.GetColor(255,255,255,255);
          gamemenuobj[3].labelstr[0] = "聊天";

          gamemenuobj[3].btnpic[0] = gamedata.gamedatapic[(int)DEFTEXTUREID.SIDE];
          gamemenuobj[3].btnrect[0] = new Rect(0, 0, gamemenuobj[3].baserect[0].width , gamemenuobj[3].baserect[0].height);
          gamemenuobj[3].dontcheckbtn[0] = 1;
          gamemenuobj[3].btncolor[0] = gamedata.GetColor(255,255,255,255);

          gamemenuobj[3].btnpic[3] = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
          gamemenuobj[3].btnrect[1] = new Rect(gamemenuobj[3].baserect[0].width-80, 5 , 60 , 60);

          gamemenuobj[3].labelrect[1] = new Rect(20 , 428, gamemenuobj[3].baserect[0].width-100-24 , 42);
          gamemenuobj[3].labelfontsize[1] = 26;
          gamemenuobj[3].labelcenter[1] = 0;
          gamemenuobj[3].labelcolor[1] = gamedata.GetColor(255,255,255,255);

					gamemenuobj[3].labelmode[1] = 40;

          gamemenuobj[3].btnpic[6] = gamedata.gamedatabtnpic[25];
          gamemenuobj[3].btnrect[2] = new Rect(gamemenuobj[3].baserect[0].width-100-10, 415 , 100 , 60);


          gamemenuobj[3].menutype = 1;


          gamemenuobj[3].labarviewrect = new Rect(20,60,620-40 , 350);
          gamemenuobj[3].labarallrect = new Rect(20,60,620-40-16 , 0);
          gamemenuobj[3].labarbegindatapos = 10;
          gamemenuobj[3].labarbegindatas = 0;
          gamemenuobj[3].closetype = 2;




        }

        {
        if(gamemenuobj[4] == null)
        {
          // Buy panel, 600×600, centred. Four buy buttons sit in slots 2 to 5 at y 94, 218, 346
          // and 464, with labels sharing the button rects.
          gamemenuobj[4] = new GameMenuObj();
          gamemenuobj[4].baserect[0] = new Rect((gamedata.standardResolutionX-600)/2,(gamedata.standardResolutionY-600)/2 , 600 , 600);
          gamemenuobj[4].basepic[0] = gamedata.gamedatapic[(int)DEFTEXTUREID.EFFECT0];
          gamemenuobj[4].labelrect[0] = new Rect(0, 18 , gamemenuobj[4].baserect[0].width , 42);
          gamemenuobj[4].labelfontsize[0] = 26;
          gamemenuobj[4].labelcenter[0] = 1;
          gamemenuobj[4].labelcolor[0] = gamedata.GetColor(255,255,0,255);
          gamemenuobj[4].labelstr[0] = "儲值";
          if(gamedata.GameMode == 1)gamemenuobj[4].labelstr[0] = "Buy";

          gamemenuobj[4].btnpic[3] = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
          gamemenuobj[4].btnrect[1] = new Rect(gamemenuobj[4].baserect[0].width-60, 5 , 60 , 60);

          gamemenuobj[4].closetype = 2;


          int buyi=2;
          
          gamemenuobj[4].btnpic[buyi*3+0] = gamedata.gamedatabtnpic[28];
          gamemenuobj[4].btnrect[buyi] = new Rect(gamemenuobj[4].baserect[0].width/2-255 , 94 , 512 , 68);
          buyi++;
          gamemenuobj[4].btnpic[buyi*3+0] = gamedata.gamedatabtnpic[28];
          gamemenuobj[4].btnrect[buyi] = new Rect(gamemenuobj[4].baserect[0].width/2-255 , 218 , 512 , 68);
          buyi++;
          gamemenuobj[4].btnpic[buyi*3+0] = gamedata.gamedatabtnpic[28];
          gamemenuobj[4].btnrect[buyi] = new Rect(gamemenuobj[4].baserect[0].width/2-255 , 346 , 512 , 68);
          buyi++;
          gamemenuobj[4].btnpic[buyi*3+0] = gamedata.gamedatabtnpic[28];
          gamemenuobj[4].btnrect[buyi] = new Rect(gamemenuobj[4].baserect[0].width/2-255 , 464 , 512 , 68);
          buyi++;


          for(buyi = 2;buyi <= 5;buyi++)
          {
              gamemenuobj[4].labelrect[buyi] = gamemenuobj[4].btnrect[buyi];
              gamemenuobj[4].labelfontsize[buyi] = 36;
              gamemenuobj[4].labelcenter[buyi] = 1;
              gamemenuobj[4].labelcolor[buyi] = gamedata.GetColor(255,255,0,255);
              gamemenuobj[4].labelstr[buyi] = "儲值";   
              if(gamedata.GameMode == 1)gamemenuobj[4].labelstr[buyi] = "Buy";                         
          }



        }

        


        }




        if(gamemenuobj[i] != null)
        {
          // While the money tool or the message box is up, every button of the panel is disabled.
          if(gamedata.moneytoolstatus == 1 || systeminfomode != 0)
          gamemenuobj[i].alldontcheckbtn = 1;
          else gamemenuobj[i].alldontcheckbtn = 0;


          if(i == 0)
          {
            // Every 0.5 seconds the blink counter advances and recvplayerdata is set, which feeds
            // the list-rebuild test below.
            if(gametime.nowgametime  - renewplayerindextime > 0.5f)
            {
              renewplayerindextime = gametime.nowgametime;
              renewplayerindextalkmsgcount++;
              gamedata.recvplayerdata = 1;
            }

            if(gamedata.recvplayerdata > 0)
            if((gametime.nowgametime - gamedata.recvplayerdata) > 1)
            {
              gamedata.recvplayerdata = 0;
              ReNewOnlinePlayers();
            }



          }

          if(i == 2)
          {

            if(gamedata.LogInAccountID > 0)
            {

              // A map change reconfigures the ticker. Map ids below 2 close it, map 2 shows a top
              // bar without background and with a layout chosen by GameMode, and map 3 and above
              // show a 30 px bar with a white background.
              if(gamedata.mapid != gamedata.oldmapid)
              {
                gamedata.oldmapid = gamedata.mapid;
                showhorsetexttime = 0;

                if(gamedata.mapid < 2)
                  gamemenuobj[2].closetype = 2;
                else if(gamedata.mapid < 3)
                {
                  gamemenuobj[2].closetype = 1;

                  if(gamedata.GameMode == 1)
                  {
                    gamemenuobj[2].labarviewrect = new Rect(414 , 20, 590 , 40);
                    gamemenuobj[2].labarallrect = new Rect(414 , 20, 590 , 40);
                    gamemenuobj[2].labelrect[10] = new Rect(414+horsetextobj.nowoffset , 18, 1590 , 40);
                  }
                  else
                  {
                    gamemenuobj[2].labarviewrect = new Rect(195 , 5, 745 , 55);
                    gamemenuobj[2].labarallrect = new Rect(195 , 5, 745 , 55);
                    gamemenuobj[2].labelrect[10] = new Rect(195+horsetextobj.nowoffset , 5, 745 , 55);
                  }

                  gamemenuobj[2].labelfontsize[10] = 30;
                  gamemenuobj[2].btnpic[0] = null;
                
                }
                else
                {
                  gamemenuobj[2].labarviewrect = new Rect(200 , 0, 620 , 30);
                  gamemenuobj[2].labarallrect = new Rect(200 , 0, 620 , 30);
                  gamemenuobj[2].labelrect[10] = new Rect(200+horsetextobj.nowoffset , 0, 1620 , 30);
                  gamemenuobj[2].labelfontsize[10] = 22;
                  gamemenuobj[2].btnpic[0] = gamedata.gamedatapic[(int)DEFTEXTUREID.WHITE];
                }
                Debug.Log("changemap :"+gamemenuobj[2].labarviewrect+",gamemenuobj[2].labelrect[10]:"+gamemenuobj[2].labelrect[10]);
              }



              


              // Each message scrolls for 25 seconds. The next one starts once 26 seconds have
              // passed since the last start, or when showhorsetexttime has been reset to 0.
              float showhorsetext = 25;
              if(gametime.nowgametime - showhorsetexttime > showhorsetext + 1 || showhorsetexttime == 0)
              {
                showhorsetexttime = (int)gametime.nowgametime;

                string tmptalk = string.Empty;
                tmptalk = tmptalk + horsetext[0];

                string sayinfo = string.Empty;
                sayinfo = sayinfo + "歡迎光臨旺旺水果盤";
                if(gamedata.GameMode == 1)sayinfo = "Wellocom to the money warship";

                
                // The greeting in slot 0 is rebuilt with the lobby name for lobbypos 0 to 2. Any
                // other lobbypos gets the bare greeting.
                if(gamedata.lobbypos ==0)
                tmptalk = sayinfo+" "+lobbyname[0];
                else if(gamedata.lobbypos ==1)
                tmptalk = sayinfo+" "+lobbyname[1];
                else if(gamedata.lobbypos ==2)
                tmptalk = sayinfo+" "+lobbyname[2];
                else tmptalk = sayinfo;

                horsetext[0] = tmptalk;




                horsetextobj.nowoffset = 0;
                // A server ticker message is shown once, ahead of the cycle. Otherwise the next
                // horsetext entry is shown and the position wraps at horsetexts.
                if(gamedata.recvhorsemsg.Length > 0)
                {
                  gamemenuobj[2].labelstr[10] = gamedata.recvhorsemsg;
                  gamedata.recvhorsemsg = string.Empty;
                }
                else
                {


                  Debug.Log("horsetextpos:"+horsetextpos);
                  gamemenuobj[2].labelstr[10] = horsetext[horsetextpos];


                  horsetextpos++;
                  if(horsetextpos >= horsetexts)horsetextpos = 0;

                }



                // The text scrolls from screen width to −2 × screen width over the 25-second
                // duration.
                horsetextobj.Start((int)gamedata.standardResolutionX,(int)(-gamedata.standardResolutionX*2),showhorsetext);



              }

              if(horsetextobj.alltime != 0)
              {
                horsetextobj.Update();

                // After the duration, the start time is reset so that the next pass starts a new
                // message. Until then, label 10 follows the animator's offset.
                if(gametime.nowgametime - showhorsetexttime > showhorsetext)
                {
                  showhorsetexttime = 0;
                }
                else
                {
                  if(gamedata.mapid < 3)
                  {
                    if(gamedata.GameMode == 1)
                      gamemenuobj[2].labelrect[10] = new Rect(414+horsetextobj.nowoffset , 18, 1590 , 40);
                    else
                      gamemenuobj[2].labelrect[10] = new Rect(195+horsetextobj.nowoffset , 5, 745 , 55);
                  }
                  else
                  {
                    gamemenuobj[2].labelrect[10] = new Rect(200+horsetextobj.nowoffset , 0, 1620 , 30);
                  }
                }
                
              }
              if(horsetextobj.alltime == 0)
              showhorsetexttime = 0;



            }
          }






          // Show draws the panel and reports a pressed button in pushbtnid. The press is handled
          // below and pushbtnid is then reset to 0.
          gamemenuobj[i].Show(0);


          if(gamemenuobj[i].pushbtnid != 0)
          {
            Debug.Log("push i:"+i+",gamemenuobj[i].pushbtnid:"+gamemenuobj[i].pushbtnid);
            if(i == 0)
            {
              if(gamemenuobj[i].pushbtnid == 2)gamemenuobj[i].closetype = 2;

              if(gamemenuobj[i].pushbtnid >= (11))
              {
                // Player rows: (pushbtnid−11)/3 is the row and the remainder is the button.
                // Example: 17 gives row 2 and button 0 (chat), while 18 gives row 2 and button 1
                // (gift).
                int playerpos = (gamemenuobj[i].pushbtnid-11)/3;
                int btnpos = (gamemenuobj[i].pushbtnid-11)%3;
                Debug.Log("playerpos:"+playerpos+",btnpos:"+btnpos+","+AllShowIndex[playerpos]);
                if(AllShowIndex[playerpos] != null)
                {
                  if(btnpos == 1 && SendGiftMoney == 0)
                  {
                      // The gift dialog opens only when no gift is in progress and the balance
                      // reaches the minimum. The amount is prefilled with the minimum and the
                      // confirmation prompt is cleared.
                      if(gamedata.LogInAccountMoney >= MinSendGiftMoney)
                      {
                        {
                          SendGiftPlayer = AllShowIndex[playerpos] as PlayerIndex;

                          SendGiftMoney = 0;

                          gamemenuobj[1].closetype = 1;

                          if(gamedata.GameMode == 0)
                            gamemenuobj[1].labelstr[1] = "送禮給 " +SendGiftPlayer.playername + " (因防止洗幣,送禮金額不可低於"+MinSendGiftMoney+")";
                          else
                            gamemenuobj[1].labelstr[1] = "Gift to "+ SendGiftPlayer.playername;
                          

                          gamemenuobj[1].labelstr[2] = ""+MinSendGiftMoney;
                          gamemenuobj[1].labelstr[3] = string.Empty;
                        }
                      }
                      else
                      {
                        if(gamedata.GameMode == 0)
                        systeminfostr = "遊戲幣數不足"+MinSendGiftMoney+"分無法送禮";
                        else systeminfostr = "Gifts must not be less than "+MinSendGiftMoney;

                        systeminfomode = 1000;
                      }
                  }
                  if(btnpos == 0)
                  {
                    TalkPlayer =AllShowIndex[playerpos] as PlayerIndex;

                    gamedata.SendTalkCharID = TalkPlayer.charid;
                    gamedata.SendTalkCharName = ""+TalkPlayer.playername;

                    // Choosing one's own row selects the all-channel room, id 0. A missing room is
                    // created and then looked up again.
                    if(TalkPlayer.charid == gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS)
                    {
                      gamedata.SendTalkCharID = 0;
                        
                      if(gamedata.GameMode == 0)
                        gamedata.SendTalkCharName = "全頻聊天";
                      else
                        gamedata.SendTalkCharName = "Full channel chat";
                    }

                    gamedata.NowTalkMsgRoomPos = gamedata.GetTalkMsgRoomPos(gamedata.SendTalkCharID);
                    if(gamedata.NowTalkMsgRoomPos < 0)
                    {
                      TalkMsgRoom thistalkmsgr = null;
                      if(thistalkmsgr == null)thistalkmsgr = new TalkMsgRoom();
                      thistalkmsgr.charid = gamedata.SendTalkCharID;
                      thistalkmsgr.name = gamedata.SendTalkCharName;
                      gamedata.AllTalkMsgRoom.Add(thistalkmsgr);
                      
                      gamedata.NowTalkMsgRoomPos = gamedata.GetTalkMsgRoomPos(gamedata.SendTalkCharID);
                    }

                    if(gamedata.NowTalkMsgRoomPos >= 0)
                    {
                      if(gamedata.GameMode == 0)
                        gamemenuobj[3].labelstr[0] = "聊天-"+gamedata.SendTalkCharName;
                      else
                        gamemenuobj[3].labelstr[0] = "Chat-"+gamedata.SendTalkCharName;
                      gamemenuobj[3].closetype = 1;
                    
                        // The flag is raised so that ReNewNowTalkMenu scrolls to the bottom, then
                        // lowered again.
                        TalkPlayer.recvtalkmsg = 1;
                        ReNewNowTalkMenu();
                      TalkPlayer.recvtalkmsg = 0;
                    }




                  }


                  
                  
                  

                }



              }

              

            }




            if(i == 1)
            {
              if(gamemenuobj[i].pushbtnid == 2)gamemenuobj[i].closetype = 2;
              if(gamemenuobj[i].pushbtnid == 4)
              {
                int tmpmoney = 0;
                // Text that fails to parse leaves 0, which is below the minimum and so is
                // rejected. Every rejection clears label 3, so confirmation starts over.
                int.TryParse(gamemenuobj[1].labelstr[2],out tmpmoney);
                if(tmpmoney < MinSendGiftMoney)
                {
                  gamemenuobj[1].labelstr[3] = string.Empty;
                  

                  if(gamedata.GameMode == 0)
                  systeminfostr = "遊戲幣不足"+MinSendGiftMoney+"分無法送禮";
                  else systeminfostr = "Gifts must not be less than "+MinSendGiftMoney;
                  


                  systeminfomode = 1000;
                }
                else
                if(gamedata.LogInAccountMoney < tmpmoney)
                {
                  gamemenuobj[1].labelstr[3] = string.Empty;
                  
                  if(gamedata.GameMode == 0)
                  systeminfostr = "遊戲幣不足無法送禮";
                  else systeminfostr = "Money is not enough to give gifts";
                  
                  
                  systeminfomode = 1000;
                }
                else
                if(gamemenuobj[1].labelstr[3].Length == 0)
                {
                  

                  if(gamedata.GameMode == 0)
                  gamemenuobj[1].labelstr[3] = "確定要送禮?";
                  else gamemenuobj[1].labelstr[3] = "Are you sure you want to give gifts?";
                }
                else
                {
                  gamemenuobj[i].closetype = 2;
                  SendGiftMoney = tmpmoney;
                  
                  if(gamedata.GameMode == 0)
                  systeminfostr = "處理中..." ;
                  else systeminfostr = "Processing...";
                  
                  
                  systeminfomode = 1000;
                  // The box auto-closes after 3 seconds. op 4212 carries the recipient's character
                  // id as op0 and the amount as op1.
                  systeminfoclosetime = gametime.nowgametime+3;
                  clientsocket.SendOpData(0, 4212 , (uint)SendGiftPlayer.charid , (uint)SendGiftMoney, 0, 0 , null,0);
                  SendGiftMoney = 0;



                }
              }
            }

            


            if(i == 3)
            {
              if(gamemenuobj[i].pushbtnid == 2)
              {
                gamemenuobj[i].closetype = 2;
                // A target of -1 fails the SendTalkCharID >= 0 test in the send branch, which
                // blocks sending.
                gamedata.SendTalkCharID = -1;
              }
              if(gamemenuobj[i].pushbtnid == 3)
              {
                // Account types 100 to 199 get a "(GM)" tag and skip the slash check. Other
                // senders are refused when the text contains / or \. Text is sent in UTF-8 as op
                // 1003, with op0 the own character and op1 the target, where 0 means all. The
                // input is cleared only for types 0 to 99.
                if(gamemenuobj[3].labelstr[1].Length > 0 && gamedata.SendTalkCharID >= 0)
                {
                  int r_string = 1;
                  //暱稱轉碼
                  gamedata.LogInNickName = gamedata.GetFixString(gamedata.LogInNickName);


                  string talkstr = string.Empty;
                  if(gamedata.GameMode == 0)
                    talkstr = ""+gamedata.LogInNickName+"說:" +gamemenuobj[3].labelstr[1];
                  else
                    talkstr = ""+gamedata.LogInNickName+":" +gamemenuobj[3].labelstr[1];
                  if(gamedata.LogInAccountType/100 == 1)
                  {
                    if(gamedata.GameMode == 0)
                      talkstr = ""+gamedata.LogInNickName+"(GM)說:" +gamemenuobj[3].labelstr[1];
                    else
                      talkstr = ""+gamedata.LogInNickName+"(GM):" +gamemenuobj[3].labelstr[1];
                  }
                  else if(gamemenuobj[3].labelstr[1].IndexOf("/") >= 0 || gamemenuobj[3].labelstr[1].IndexOf("\\") >= 0)
                  {
                    r_string = 0;
                    if(gamedata.GameMode == 0)
                    systeminfostr = "不可輸入 / 或 \\ 符號";
                    else systeminfostr = "Do not enter the / or the \\ sign";
                    systeminfomode = 1000;
                    systeminfoclosetime = gametime.nowgametime+3;
                  }

                  if(r_string > 0)
                  {
                    Debug.Log("talkstr:"+talkstr.Length+","+talkstr);
                    byte[] outputBytes = System.Text.Encoding.UTF8.GetBytes(talkstr);

                    clientsocket.SendOpData(0, 1003 , (uint)(gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS) , (uint)gamedata.SendTalkCharID, (uint)outputBytes.Length, (uint)outputBytes.Length , outputBytes, 0);
                    

                    if(gamedata.LogInAccountType/100 == 0)
                    gamemenuobj[3].labelstr[1] = string.Empty;
                  }
                }

              }
            }


            if(i == 4)
            {

              if(gamemenuobj[i].pushbtnid == 2)
              {
                gamemenuobj[i].closetype = 2;
              }
              // Buttons 3 to 6 map to item ids "1" to "4". Presses are ignored while a previous
              // purchase still holds domoneyidstr.
              if(gamemenuobj[i].pushbtnid >= 3 && gamemenuobj[i].pushbtnid <= 6)
              { 

                if(sendbuyitemid == 0 && domoneyidstr.Length == 0)
                {
                  //---
                  billinmsg = string.Empty;
                  domoneyidstr = string.Empty+(gamemenuobj[i].pushbtnid-3+1);

                  Debug.Log("domoneyidstr:" + domoneyidstr);
                  sendbuyitemid = 0;

                }


              }
            }


            gamemenuobj[i].pushbtnid = 0;

          }

        }

      }



    }

    // A billing result is shown only when no other box is open, and showing it unlocks the buy
    // buttons.
    if(systeminfomode == 0)
    {
        if(billinmsg.Length > 0)
        {
          systeminfostr = string.Empty+billinmsg;
          systeminfomode = 1000;
          Debug.Log("domoneyidstr:"+domoneyidstr+",billinmsg:"+billinmsg);

          billinmsg = string.Empty;
          domoneyidstr = string.Empty;
        }
    }
    if(systeminfomode != 0)
    {
        
      if(systeminfostr != string.Empty)
      {

        GUI.contentColor = Color.white;
        GUI.color = Color.white;
        GUI.skin.label.fontSize = 26;


        // GUI.skin.button is one shared style. Its backgrounds are swapped for NULLTEXTURE while
        // the box is drawn and restored afterwards. The OK button uses that same default style, so
        // it draws with the swapped backgrounds too.
        GUIStyle btnstyle = GUI.skin.button;
        Texture2D[] old_pic = new Texture2D[3];
        old_pic[0] = btnstyle.normal.background;
        old_pic[1] = btnstyle.hover.background;
        old_pic[2] = btnstyle.active.background;
        btnstyle.normal.background = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
        btnstyle.hover.background = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];
        btnstyle.active.background = gamedata.gamedatapic[(int)DEFTEXTUREID.NULLTEXTURE];

        // The box is 400×300 and centred. For example, with standardResolutionX 1024 the box
        // starts at x 312.
        int wflowoff_x = (int ) ((gamedata.standardResolutionX - 400)/2);
        int wflowoff_y = (int ) ((gamedata.standardResolutionY - 300)/2+0);

        GUI.DrawTexture(new Rect(wflowoff_x , wflowoff_y , 400 , 300), gamedata.gamedatapic[(int)DEFTEXTUREID.MSGBG]);

        gamedata.MakeStroke(new Rect(wflowoff_x + 160, wflowoff_y + 10 , 400 , 40), string.Empty+systeminfoheadstr, Color.white , gamedata.GetColor(255,255,255,255), 1);
	      gamedata.MakeStroke(new Rect(wflowoff_x + 20 , wflowoff_y + 60, 360 , 160), string.Empty+systeminfostr, Color.black , gamedata.GetColor(255,255,255,255), 1);
        //close
        if(GUI.Button (new Rect (wflowoff_x+350 , wflowoff_y+0 , 60 , 60) , string.Empty , btnstyle ) || (systeminfoclosetime > 0 && gametime.nowgametime > systeminfoclosetime))
        {
            Debug.Log("x systeminfomode:"+systeminfomode);
            systeminfomode = 0;              
            systeminfostr = "?";
            systeminfostr = string.Empty;
            systeminfoclosetime = 0;
        }
        if(GUI.Button (new Rect (wflowoff_x+131 , wflowoff_y+236 , 156 , 51) , string.Empty))
        {
            Debug.Log("確定");
            systeminfomode = 0;              
            systeminfostr = "?";
            systeminfostr = string.Empty;
            systeminfoclosetime = 0;
        }
        btnstyle.normal.background = old_pic[0];
        btnstyle.hover.background = old_pic[1];
        btnstyle.active.background = old_pic[2];
		  



      }
      
    }

  }
}
