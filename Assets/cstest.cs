/*
 * Creates an unconnected TcpClient on start, logs its Connected flag every frame, and closes it on
 * destroy.
 */
using System.Net.Sockets;
using UnityEngine;

public class cstest : MonoBehaviour
{
	public TcpClient client;
	void Start(){
		this.client=new TcpClient();
		Debug.Log(this.client.Connected);
	}
	void Update(){
		Debug.Log("tcpclient:"+this.client.Connected);
	}
	void OnDestroy(){
		if(this.client!=null)this.client.Close();
	}
}
