/*
 * Drives a redemption-code dialog and its server requests. Start builds the dialog once, and
 * SetMoneyToolStyle switches it between creating a code (style 0) and typing one in (any other
 * style). A confirm press in OnGUI sets setmoneygold to 3 or 4. Update sends the matching encoded
 * request through wwwobj and moves the state to 13 or 14. decodewww parses the reply, shows the
 * outcome through test.systeminfo fields, updates gamedata.LogInAccountMoney and returns the state
 * to 0. Update also recreates wwwobj and resends the last URL when a rerun is reported, at most
 * once every 3 seconds.
 */
using UnityEngine;

public class MoneyTool : MonoBehaviour {
	static public string wwwip = "http://www.casino-host.example";
	static public Texture2D[] moneytoolpic = new Texture2D[100];
	static public GameMenuObj[] gamemenuobj = new GameMenuObj[10];
	/// <summary>
	/// Request state: 0 idle, 3 or 4 waiting to send a create or redeem request, 13 or 14 sent and
	/// awaiting the reply.
	/// </summary>
	static public int setmoneygold = 0;
	static public WWWObj wwwobj = new WWWObj();
	static public float rerunurltime = 0f,lastrecvtime = 0f;
	static public int moneytoolstyle = 0;
	/// <summary>
	/// Amount asked for per created code; it is also deducted from the local balance when the
	/// create reply arrives.
	/// </summary>
	static public int redemptioncodemoney = 1000;
	void Awake () {
		Debug.Log("MoneyTool Awake");
		redemptioncodemoney = 1000;
		// Run before any request is encoded or a reply decoded.
		StringCode.initcharrndtable();
	}

	// Use this for initialization
	void Start () {
		Debug.Log("MoneyTool Start");
		int i=0,j=0;
		// moneytoolpic is static, so texture loading and dialog layout happen once per process
		// even if Start runs again.
		if(moneytoolpic[0] == null) {
			wwwobj.Start();
			for(i=0; i<100; i++) {
				moneytoolpic[i] = Resources.Load("moneytool/moneytool"+i,typeof(Texture2D)) as Texture2D;
			}
			int sizewidth=400,sizeheight=300,
			xx = (int)(gamedata.standardResolutionX-sizewidth)/2,yy=(int)(gamedata.standardResolutionY-sizeheight)/2;
			gamemenuobj[0] = new GameMenuObj();
			gamemenuobj[0].closetype = 2;
			gamemenuobj[0].baserect[0] = new Rect(0,0,gamedata.standardResolutionX,gamedata.standardResolutionY);
			gamemenuobj[0].btnrect[0] = new Rect(xx,yy,sizewidth,sizeheight);
			gamemenuobj[0].btnpic[0] = moneytoolpic[1];
			gamemenuobj[0].dontcheckbtn[0] = 1;
			gamemenuobj[0].btnrect[1] = new Rect(xx+350-5,yy,60,60);
			gamemenuobj[0].btnpic[3] = moneytoolpic[4];
			gamemenuobj[0].btnrect[2] = new Rect(xx+131,yy+236,156,51);
			gamemenuobj[0].btnpic[6] = moneytoolpic[5];
			gamemenuobj[0].labelrect[3] = new Rect(xx+20,yy+60,360,160);
			gamemenuobj[0].labelfontsize[3] = 26;
			gamemenuobj[0].labelstr[3] = "請在下方輸入兌換碼進行兌換(英文有分大小寫)";
			gamemenuobj[0].labelstr[3] = "確定要轉換1000G為兌換碼?";
			gamemenuobj[0].labelrect[5] = new Rect(xx+15,yy+10,sizewidth-30,40);
			gamemenuobj[0].labelfontsize[5] = 26;
			gamemenuobj[0].labelstr[5] = "兌換";
			gamemenuobj[0].labelcenter[5] = 1;
			
			gamemenuobj[0].btnrect[4] = new Rect(xx+20,yy+60+120,360,40);
			gamemenuobj[0].btnpic[12] = moneytoolpic[6];
			gamemenuobj[0].dontcheckbtn[4] = 1;
			gamemenuobj[0].labelrect[4] = new Rect(xx+20,yy+60+120,360,40);
			gamemenuobj[0].labelfontsize[4] = 26;
			gamemenuobj[0].labelmode[4] = 30;
			SetMoneyToolStyle(0);
		}
	}
	/// <summary>
	/// Style 0 hides the input field and its text mode. Both styles clear labelstr[4], which holds
	/// the typed code that Update sends.
	/// </summary>
	public static void SetMoneyToolStyle(int setstyle) {
		moneytoolstyle = setstyle;
		if(moneytoolstyle == 0) {
			gamemenuobj[0].labelstr[3] = "確定要轉換1000G為兌換碼?";
			gamemenuobj[0].btnpic[12] = null;
			gamemenuobj[0].labelmode[4] = 0;
			gamemenuobj[0].labelstr[4] = string.Empty;
		}else {
			gamemenuobj[0].labelstr[3] = "請在下方輸入兌換碼進行兌換(英文有分大小寫)";
			gamemenuobj[0].labelmode[4] = 30;
			gamemenuobj[0].labelstr[4] = string.Empty;
			gamemenuobj[0].btnpic[12] = moneytoolpic[6];
		}
	}
	void decodewww() {
		int i=0,j;
		if(wwwobj != null) {
			string encodestr = wwwobj.checkwwwfinish();
			if(encodestr.Length > 0) {
				Debug.Log("encodestr:"+encodestr+","+wwwobj.rerunwwwurl.Length);
				// A server-close reply or a 404 error drops any pending request and stops parsing.
				if(encodestr.IndexOf("error:serverclose") >= 0) {
					test.systeminfostr = "伺服器忙碌,請退出程式後重新執行";
					test.systeminfomode = 2000;
					Debug.Log("伺服器忙碌,請退出程式後重新執行");
					if(setmoneygold != 0) {
						setmoneygold = 0;
					}
					return;
				}
			}
			if(wwwobj.errorstr.Length > 0 && wwwobj.errorstr.IndexOf("404") >= 0) {
				test.systeminfostr = "404 error";
				test.systeminfomode = 2000;
				Debug.Log("404 error");
				if(setmoneygold != 0) {
					setmoneygold = 0;
				}
				return;
			}
			// While wwwobj reports a rerun the reply is not parsed; Update handles the resend.
			if(wwwobj.rerunwwwurl.Length > 0) {
			}else if(encodestr != string.Empty) {
				Debug.Log("encodestr:"+encodestr);
				string findstr = "error";
				int ptr = encodestr.IndexOf(findstr);
				int exitptr = encodestr.IndexOf("exit");
				
				lastrecvtime = gametime.nowgametime;
				if(exitptr >= 0) {
				}else if(ptr >= 0) {
					// Replies containing "exit" are ignored. Those containing "error" are only
					// logged, after a leading U+FEFF byte order mark is stripped.
					if(encodestr[0] == 65279) {
						encodestr = encodestr.Substring(1,encodestr.Length-1);
					}
					Debug.Log("encodestr:"+encodestr+","+encodestr.Length+","+(int)encodestr[0]);
				}else {
					// Other replies are decoded and split on '&'; the first field must start with
					// "code", and its value after '=' selects the handler.
					string revencodestr = StringCode.decodestr(encodestr);
					string[] strarray = revencodestr.Split("&"[0]);
					
					if(strarray.Length > 0 && strarray[0].IndexOf("code") == 0) {
						string[] miniarray = strarray[0].Split("="[0]);
						if(miniarray.Length > 0) {
							int type = 0;
							int.TryParse(miniarray[1],out type);
							// 7010 shows the third field as the new code and, if a create request
							// is awaiting its reply (13), deducts redemptioncodemoney locally.
							if(type == 7010) {
								test.systeminfomode = 1000;
								test.systeminfostr = "兌換碼:"+strarray[2];
								test.systeminfoclosetime = 0f;
								if(setmoneygold == 13) {
									gamedata.LogInAccountMoney -= redemptioncodemoney;
									test.moneychange = 1;
								}
							}
							// 7011 replaces the balance with the second field and shows the
							// difference; a balance of 5000 and a reply of 6000 shows 1000.
							if(type == 7011) {
								Debug.Log("7011:"+revencodestr);
								int newmoney = 0;
								int.TryParse(strarray[1],out newmoney);
								int dist = newmoney - (int)gamedata.LogInAccountMoney;
								gamedata.LogInAccountMoney = newmoney;
								test.moneychange = 1;
								test.systeminfomode = 1000;
								test.systeminfostr = "兌換金額:"+dist;
								test.systeminfoclosetime = 0f;
							}
						}
					}
				}
			}
			// Any reply text ends the pending request, so another confirm is accepted.
			if(encodestr.Length > 0 && setmoneygold != 0) {
				setmoneygold = 0;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		decodewww();
		// The replacement WWWObj resends the original URL; the 3-second check limits resend
		// attempts.
		if(wwwobj.checkrerunwww() > 0 && gametime.nowgametime - rerunurltime > 3f) {	//check time
			rerunurltime = gametime.nowgametime;
			test.systeminfomode = 2000;
			test.systeminfostr = "無法連線,請恢復連線並重啟程式";
			wwwobj.nowwww = 0;
			string orginstr = wwwobj.runwwwurl;
			wwwobj = new WWWObj();
			wwwobj.Start();
			wwwobj.nowwww = 0;
			wwwobj.runwwwurl = orginstr;
			StartCoroutine(wwwobj.runwww(wwwobj.runwwwurl));
			Debug.Log("重新呼叫:"+wwwobj.runwwwurl);
		}
		// Requests go out only when logged in, and moving the state to 13 or 14 sends each one
		// once.
		if(setmoneygold != 0 && gamedata.LogInAccountID != 0) {
			int use = 0;
			int reduce = 0;
			string usestr=string.Empty;
			string bindstr=string.Empty;
			if(setmoneygold == 3) {
				use = redemptioncodemoney;
				reduce = 0;
				if(use != 0 || reduce != 0) {
					// The plain string code=7010&account&amount&0 is encoded with StringCode
					// before it goes into the query string.
					usestr = "code=7010&"+gamedata.LogInAccountID+"&"+use+"&"+reduce;
					bindstr = StringCode.encodestr(usestr,0);
					StartCoroutine(wwwobj.runwww(wwwip+"/casino/createredemptioncode.php?"+bindstr));
				}
				setmoneygold = 13;
			}
			if(setmoneygold == 4) {
				// Carries the typed code, which is then cleared from both the dialog and the input
				// buffer.
				usestr = "code=7011&"+gamedata.LogInAccountID+"&str=&"+gamemenuobj[0].labelstr[4];
				bindstr = StringCode.encodestr(usestr,0);
				StartCoroutine(wwwobj.runwww(wwwip+"/casino/doredemptioncode.php?"+bindstr));
				test.systeminfoinputstr = string.Empty;
				gamemenuobj[0].labelstr[4] = string.Empty;
				setmoneygold = 14;
			}
		}
	}
	void OnGUI() {
		gamedata.SetRenderScale();
		int i=0,j=0;
		
		// Counts menus not closed (closetype != 2); gamedata.moneytoolstatus is 1 while any is
		// open.
		int moneytoolchecknum = 0;
		if(gamemenuobj != null) {
			for(i = 0; i < gamemenuobj.Length; i++) {
				if(gamemenuobj[i] != null) {
					gamemenuobj[i].Show(0);
					if(gamemenuobj[i].closetype != 2) {
						moneytoolchecknum++;
					}
					if(gamemenuobj[i].pushbtnid != 0) {
						if(i == 0) {
							// Button 2 closes the dialog; button 3 confirms.
							if(gamemenuobj[i].pushbtnid == 2) {
								gamemenuobj[i].closetype = 2;
								gamedata.moneytoolstatus = 0;
							}
							if(gamemenuobj[i].pushbtnid == 3) {
								// Confirm is ignored while a request is pending or no account is
								// logged in.
								if(setmoneygold == 0 && gamedata.LogInAccountID != 0) {
									gamemenuobj[i].closetype = 2;
									gamedata.moneytoolstatus = 0;
									if(moneytoolstyle == 0) {
										//兌換碼
										test.systeminfomode = 1000;
										test.systeminfostr = "兑換中";
										test.systeminfoclosetime = gametime.nowgametime + 3f;
										setmoneygold = 3;
										Debug.Log("1setmoneygold:"+setmoneygold+","+gamedata.LogInAccountID);
									}else {
										//兌換碼更新
										test.systeminfomode = 1000;
										// A typed code of 5 characters or fewer shows an error and
										// sends nothing.
										if(gamemenuobj[0].labelstr[4].Length > 5) {
											test.systeminfostr = "兑換中";
											test.systeminfoclosetime = gametime.nowgametime + 3f;
											setmoneygold = 4;
										}else {
											test.systeminfostr = "兑換碼錯誤";
											test.systeminfoclosetime = gametime.nowgametime + 3f;
										}
										Debug.Log("1setmoneygold:"+setmoneygold+","+gamedata.LogInAccountID);
									}
								}
							}
						}
						// Clearing the press makes each click handled once.
						gamemenuobj[i].pushbtnid = 0;
					}
				}
			}
			if(moneytoolchecknum == 0) {
				gamedata.moneytoolstatus = 0;
			}else {
				gamedata.moneytoolstatus = 1;
			}
		}
	}
}
