/*
 * Runs Google Play in-app purchases as a per-frame state machine driven by the code in
 * GoogleIABEventListener.initstatus. Start fills the twelve product names and initializes the
 * plugin once, and Update calls RunIAB every frame. RunIAB takes a requested product number from
 * test.domoneyidstr and starts the purchase through Billing_Buy. It then reacts to the query,
 * fail, consume-ready, consume-fail and consume-success codes, and on success passes the number to
 * test.sendbuyitemid. The request fields are shared statics, cleared together on each failure or
 * hand-off.
 */
using UnityEngine;

public class Billing : MonoBehaviour {

	public static string androidrsa = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public static string buycodestr=string.Empty;
	
	public static string moneyidstr=string.Empty;
	/// <summary>
	/// One-based product number: ProductName[moneyid-1] is bought, and 0 means no request. For
	/// example "3" in test.domoneyidstr selects ProductName[2].
	/// </summary>
	public static int moneyid=0;
	/// <summary>
	/// Set to 1 when a consume succeeds; RunIAB acts on it in the same call and clears it.
	/// </summary>
	public static int dobillinok=0;
	public static string[] ProductName=new string[12];
	
	public static float billinmsgshowtime=0;
	
	public static int playsoundid=0;
	
	public static int sendbuyitems=0;
	
	public static string billingdebugstr=string.Empty;
	
	public static bool iabinitok=false;
	
	public static bool checkiabinitok=false;
	
	public static int querys=0;
	
	public static void Billing_Buy()
	{
		// moneyid is one-based, so pn indexes ProductName from 0.
		int pn=moneyid-1;
		if(iabinitok==false)
		{
			test.billinmsg="purchase no init";
			test.domoneyidstr=string.Empty;
			moneyidstr=string.Empty;
			moneyid=0;
			dobillinok=0;
			return;
		}
		
		// A purchase starts only from status 10 or 0, and status 11 then marks it pending. Under
		// any other positive code nothing happens and the request stays set.
		if(GoogleIABEventListener.initstatus==10 || GoogleIABEventListener.initstatus==0)
		{
			GoogleIAB.purchaseProduct(ProductName[pn]);
			GoogleIABEventListener.showmsg="initstatus:"+GoogleIABEventListener.initstatus+",buy:"+ProductName[pn];
			GoogleIABEventListener.initstatus=11;
		}
		else if(GoogleIABEventListener.initstatus<=0)
		{
			test.billinmsg="purchase no init2";
			test.domoneyidstr=string.Empty;
			moneyidstr=string.Empty;
			moneyid=0;
			dobillinok=0;
		}
		
	}
	
	
	public static void RunIAB()
	{
		int i=0;
		int pn=-1;
		if(moneyid>0)
		{
			pn=moneyid-1;
		}
		// A new request is accepted only while none is in progress, since moneyidstr stays set
		// until a failure or hand-off clears it. If TryParse fails, moneyid becomes 0.
		if(test.domoneyidstr.Length!=0 && moneyidstr.Length==0)
		{
			moneyidstr=test.domoneyidstr;
			int.TryParse(moneyidstr,out moneyid);
			test.domoneyidstr=string.Empty;
			
			Billing_Buy();
		}
		
		if(GoogleIABEventListener.initstatus==201) // querying
		{
			GoogleIABEventListener.initstatus=10;
			// The first product whose name appears inside queryname wins. Setting 110 lets the
			// consume branch below run in this same call, with pn already set.
			for(i=0;i<12;i++)
			{
				if(GoogleIABEventListener.queryname.IndexOf(ProductName[i])>=0)
				{
					pn=i;
					moneyid=pn+1;
					test.domoneyidstr=string.Empty+moneyid;
					GoogleIABEventListener.initstatus=110;
					GoogleIABEventListener.showmsg=string.Empty+ProductName[pn];
					GoogleIAB.consumeProduct(GoogleIABEventListener.queryname);
					break;
				}
			}
			GoogleIABEventListener.queryname=string.Empty;
		}
		
		if(GoogleIABEventListener.initstatus==101) // fail
		{
			// With a known product, queryname is set to that product and an inventory query is
			// requested for just that name. After either branch, every request field is reset so a
			// new purchase can be taken.
			if(pn>=0)
			{
				test.billinmsg="purchase fail"+GoogleIABEventListener.showmsg;
				GoogleIABEventListener.queryname=ProductName[pn];
				
				string[] names = new string[1] { GoogleIABEventListener.queryname };
				GoogleIAB.queryInventory(names);
			}
			else
			{
				test.billinmsg="2purchase fail:"+moneyid+","+test.domoneyidstr+","+GoogleIABEventListener.showmsg;
			}
			
			billinmsgshowtime=20;
			GoogleIABEventListener.initstatus=10;
			test.domoneyidstr=string.Empty;
			moneyidstr=string.Empty;
			moneyid=0;
			dobillinok=0;
		}
		else if(GoogleIABEventListener.initstatus==110) // can consume
		{
			GoogleIABEventListener.initstatus=112;
			// showmsg is copied before it is overwritten, so the success branch can recover the
			// product from it when pn is unknown. Status 112 marks the consume as requested.
			buycodestr=string.Empty+GoogleIABEventListener.showmsg;
			if(pn>=0)
			{
				GoogleIABEventListener.showmsg="buy:"+ProductName[pn];
				GoogleIAB.consumeProduct(ProductName[pn]);
			}
			else
			{
				test.billinmsg="no productpos,cannot consume";
				billinmsgshowtime=20;
			
				GoogleIABEventListener.initstatus=10;
				test.domoneyidstr=string.Empty;
				moneyidstr=string.Empty;
				moneyid=0;
				dobillinok=0;
			}
		}
		else if(GoogleIABEventListener.initstatus==111) // consume fail
		{
			GoogleIABEventListener.initstatus=10;
			
			if(pn>=0)
			{
				test.billinmsg="consume fail";
			}
			else
			{
				test.billinmsg="2consume fail:"+moneyid+","+test.domoneyidstr+","+GoogleIABEventListener.showmsg;
			}
			billinmsgshowtime=10;
			test.domoneyidstr=string.Empty;
			moneyidstr=string.Empty;
			moneyid=0;
			dobillinok=0;
		}
		else if(GoogleIABEventListener.initstatus==120) // consume success
		{
			dobillinok=1;
			GoogleIABEventListener.initstatus=10;
			
			// When no request number is held (pn below 0), the product is recovered by searching
			// buycodestr for each name in turn; the first match wins.
			if(pn<0)
			{
				for(i=0;i<12;i++)
				{
					if(buycodestr.IndexOf(ProductName[i])>=0)
					{
						pn=i;
						moneyid=pn+1;
						test.domoneyidstr=string.Empty+moneyid;
						GoogleIABEventListener.showmsg=string.Empty+ProductName[pn];
						break;
					}
				}
			}
			// Debug text: buycodestr, moneyid, pn and test.domoneyidstr joined by commas.
			GoogleIABEventListener.showmsg=string.Empty+buycodestr+","+moneyid+","+pn+","+test.domoneyidstr;
		}
		if(dobillinok==1)
		{
			playsoundid=17;
			dobillinok=0;
			// Delivery is handed to test.sendbuyitemid only when it holds 0; otherwise the request
			// fields keep their values. Sound 17 is requested either way.
			if(moneyid>0 && test.sendbuyitemid==0)
			{
				test.sendbuyitemid=moneyid;
				sendbuyitems=1;
				test.domoneyidstr=string.Empty;
				moneyidstr=string.Empty;
				moneyid=0;
				dobillinok=0;
				
				Debug.Log("server儲值");
			}
		}
		
	}
	
	void Start () 
	{
		// Indexes 4 to 11 repeat the first name; DrawOnGUI's test buttons use indexes 5 to 11.
		androidrsa="YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		int i=0;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money30000";
		i++;
		ProductName[i]="super8type0money50000";
		i++;
		ProductName[i]="super8type0money100000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;
		ProductName[i]="super8type0money10000";
		i++;		
		
		
		// The static flag persists, so init runs only once even if another instance starts.
		// billingdebugstr records the flag and GoogleIAB.initstep before and after the call.
		if(iabinitok==false)
		{
			billingdebugstr="iabinitok:"+iabinitok+",initstep:"+GoogleIAB.initstep;
			iabinitok=GoogleIAB.init(androidrsa);
			billingdebugstr="2iabinitok:"+iabinitok+",initstep:"+GoogleIAB.initstep;
		}
		billingdebugstr="3iabinitok:"+iabinitok+",initstep:"+GoogleIAB.initstep+",showmsg:"+GoogleIABEventListener.showmsg;
	}
	
	void Update () 
	{
		RunIAB();
	}
	
	public static void DrawOnGUI()
	{
		// Buttons are stacked in 40-pixel rows; th starts at -40 so the first row lands at y 0.
		// Messages show in a label at x 500.
		int th=-40;
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Initialize IAB" ) )
		{
			string key="your public key from the Android developer portal here";
			key=androidrsa;
			GoogleIAB.init( key );
		}
		
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Query Inventory" ) )
		{
			string[] skus = new string[7] { string.Empty+ProductName[5],string.Empty+ProductName[6],string.Empty+ProductName[7],string.Empty+ProductName[8],string.Empty+ProductName[9],string.Empty+ProductName[10],string.Empty+ProductName[11] };
			GoogleIAB.queryInventory( skus );
		}
		
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Are subscriptions supported?" ) )
		{
			Debug.Log( "subscriptions supported: " + GoogleIAB.areSubscriptionsSupported() );
			GoogleIABEventListener.showmsg="subscriptions supported: " + GoogleIAB.areSubscriptionsSupported();
		}
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Purchase Test Product:"+ProductName[11] ) )
			GoogleIAB.purchaseProduct(string.Empty+ProductName[11]);
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Consume Test Purchase:"+ProductName[11] ) )
			GoogleIAB.consumeProduct(string.Empty+ProductName[11]);
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Test Unavailable Item:no" ) )
			GoogleIAB.purchaseProduct( "android.test.item_unavailable" );
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Purchase Real Product:"+ProductName[11] ) )
			GoogleIAB.purchaseProduct(string.Empty+ProductName[11], "payload that gets stored and returned" );
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Purchase Real Subscription:"+ProductName[11] ) )
			GoogleIAB.purchaseProduct(string.Empty+ProductName[11], "subscription payload" );
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Consume Real Purchase:"+ProductName[11] ) )
			GoogleIAB.consumeProduct(string.Empty+ProductName[11] );

		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Enable High Details Logs" ) )
			GoogleIAB.enableLogging( true );
			
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Consume Multiple Purchases" ) )
		{
			string[] skus = new string[6] { ProductName[6],ProductName[7],ProductName[8],ProductName[9],ProductName[10],ProductName[11] };
			GoogleIAB.consumeProducts( skus );
		}
		
		th+=40;
		if( GUI.Button( new Rect( 0f, th, 500, 40 ), "Clear Msg" ) )
		{
			// Consumes the seven test products at indexes 5 to 11 before clearing the shown
			// message.
			GoogleIAB.consumeProduct( ProductName[5] );
			GoogleIAB.consumeProduct( ProductName[6] );
			GoogleIAB.consumeProduct( ProductName[7] );
			GoogleIAB.consumeProduct( ProductName[8] );
			GoogleIAB.consumeProduct( ProductName[9] );
			GoogleIAB.consumeProduct( ProductName[10] );
			GoogleIAB.consumeProduct( ProductName[11] );
			GoogleIABEventListener.showmsg=string.Empty;
		}
		
		GUI.skin.label.fontSize=20;
		GUI.Label(new Rect(500, 0, 500, 500),string.Empty+GoogleIABEventListener.showmsg);
		GUI.contentColor=Color.white;
	}
}
