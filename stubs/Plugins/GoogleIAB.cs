// Stand-in for the Google Play in-app billing plug-in that Billing calls: GoogleIAB (the calls
// into the store) and GoogleIABEventListener (which receives the store's answers, one per frame
// after the call as the plug-in's callbacks arrive, and leaves them in the static fields Billing
// polls: initstatus, queryname, showmsg). No store is reached and nothing is paid: init succeeds,
// every purchase is answered as failed (initstatus 101). Only a test that sets
// GoogleIAB.testPurchaseSucceeds gets purchases answered as paid (110), after which consuming
// the product answers 120.
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
	public static int initstep;
	public static bool testPurchaseSucceeds;
	static bool logging;
	static List<string> owned = new List<string>();

	static void answer(int status, string queryname, string showmsg)
	{
		if (logging)
			Debug.Log("GoogleIAB answer:" + status + "," + queryname + "," + showmsg);
		GoogleIABEventListener.answers.Enqueue(new object[] { status, queryname, showmsg });
	}

	public static bool init(string publicKey)
	{
		initstep = 1;
		GoogleIABEventListener.Listen();
		initstep = 2;
		answer(10, null, "billing supported");
		return true;
	}

	public static void queryInventory(string[] skus)
	{
		List<string> found = new List<string>();
		foreach (string sku in skus)
			if (owned.Contains(sku))
				found.Add(sku);
		answer(201, string.Join(",", found.ToArray()), "query:" + found.Count);
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, string.Empty);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (testPurchaseSucceeds)
		{
			owned.Add(sku);
			answer(110, null, sku);
		}
		else
			answer(101, null, ":" + sku + " not paid");
	}

	public static void consumeProduct(string sku)
	{
		if (owned.Remove(sku))
			answer(120, null, sku);
		else
			answer(111, null, ":" + sku + " not owned");
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
			consumeProduct(sku);
	}

	public static bool areSubscriptionsSupported()
	{
		return false;
	}

	public static void enableLogging(bool shouldEnable)
	{
		logging = shouldEnable;
	}
}

public class GoogleIABEventListener : MonoBehaviour
{
	public static int initstatus;
	public static string queryname = string.Empty;
	public static string showmsg = string.Empty;
	internal static Queue<object[]> answers = new Queue<object[]>();
	static GoogleIABEventListener listener;

	// The plug-in answers through a listener object that lives across scenes.
	internal static void Listen()
	{
		if (listener == null)
		{
			GameObject o = new GameObject("GoogleIABEventListener");
			listener = (GoogleIABEventListener)o.AddComponent(typeof(GoogleIABEventListener));
			DontDestroyOnLoad(o);
		}
	}

	public void Update()
	{
		if (answers.Count == 0)
			return;
		object[] a = answers.Dequeue();
		initstatus = (int)a[0];
		if (a[1] != null)
			queryname = (string)a[1];
		showmsg = (string)a[2];
	}
}
