/*
 * Wraps one Unity WWW download, with a URL queue and result fields that the caller polls. runwww
 * starts a download when idle and otherwise only appends the URL to wwwurllist. The caller then
 * polls checkwwwfinish, which copies the text, bytes and asset bundle into the fields and marks
 * the object idle. checkrerunwww reports whether the current URL failed, and getcanrunwwwlisturl
 * hands out the next queued URL to pass back to runwww. A positive runwwwbyte selects the
 * byte-result path, and a value of 8 or more also reads a texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class WWWObj
{
	public WWW answww;
	public int usewww=0;
	/// <summary>
	/// 1 while a download is in flight and 0 when idle; this gates both runwww and the queue.
	/// </summary>
	public int nowwww=0;
	public string initstepstr=string.Empty;
	public byte[]wwwretbytearray;
	public int runwwwbyte=0;
	public string errorstr=string.Empty;
	public string wwwretstr=string.Empty;
	public string runwwwurl=string.Empty;
	public string status=string.Empty;
	public Texture2D loadtexture=null;
	public string debugstr=string.Empty;
	public List<string> wwwurllist=new List<string>();
	public int rerunwwwbyte=0;
	public string rerunwwwurl=string.Empty;
	public AssetBundle wwwassetbundle=null;
	public float runwwwtime=0;
	public int initok(){
		
		return 1;
	}
	public void Start(){
		// Sets the marker and usewww only on the first call with an empty initstepstr.
		if(this.initstepstr.Length==0){
			this.initstepstr="usewwwclass";
			this.usewww=1;
		}
	}
	public IEnumerator runwww(string urlstr){
		Debug.Log("WWWObj runwww nowwww:"+this.nowwww+",urlstr:"+urlstr);
		this.status="start runwww";
		// Results and the URLs are set only when idle, so queuing a URL does not wipe the output
		// or the URL of the running download.
		if(this.nowwww==0){
			this.rerunwwwurl=string.Empty;
			this.rerunwwwbyte=0;
			this.runwwwurl=string.Empty+urlstr;
			this.errorstr=string.Empty;
			this.wwwretstr=string.Empty;
			this.wwwretbytearray=null;
			this.wwwassetbundle=null;
		}
		if(this.nowwww==0){
			// Recorded so that checkrerunwww can tell that a download was started.
			this.runwwwtime=Time.realtimeSinceStartup;
			this.wwwassetbundle=null;
			this.nowwww=1;
			Debug.Log("runwww :"+urlstr);
			this.answww=new WWW(urlstr);
			Debug.Log("runwww :"+urlstr+","+this.answww);
			this.debugstr="newWWW:"+urlstr;
			this.status="www nowwww:"+this.nowwww+",answww:"+this.answww;
			// When run with StartCoroutine, this waits until the WWW finishes or fails.
			yield return this.answww;
		} else {
			Debug.Log("add:"+urlstr);
			this.wwwurllist.Add(urlstr);
		}
		yield return null;
	}
	public int checkrerunwww(){
		// Returns 1 once a started download has recorded an error for a non-empty URL. Nothing is
		// cleared here, so it keeps returning 1 until those fields are reset.
		if(this.runwwwtime!=0 && this.errorstr.Length>0 && this.runwwwurl.Length>0){
			Debug.Log("checkrerunwww:"+this.errorstr+","+this.runwwwurl);
			return 1;
		}
		return 0;
	}
	public string checkwwwfinish(){
		// Byte path: on success it copies the results, drops answww, marks the object idle and
		// returns an empty string, so the caller reads the fields. On error it only records the
		// message, and nowwww stays 1.
		if(this.runwwwbyte>0){
			if(this.answww!=null){
				if(this.answww.isDone==true && string.IsNullOrEmpty(this.answww.error)==true){
					Debug.Log("answww.isDone:"+this.answww.isDone+",bytes:"+this.answww.bytes+",assetBundle:"+
					          this.answww.assetBundle+",text:"+this.answww.text);
					this.wwwretbytearray=this.answww.bytes;
					this.wwwassetbundle=this.answww.assetBundle;
					this.status="1 www isDone:"+this.answww.isDone;
					this.wwwretstr=string.Empty+this.answww.text;
					Debug.Log("answww.isDone:"+this.answww.isDone+","+this.wwwretbytearray+","+this.wwwretstr+","+this.wwwassetbundle);
					this.debugstr="d:"+this.answww.isDone+",b:"+this.answww.bytes+",a:"+this.answww.assetBundle+",t:"+this.answww.text;
					if(this.wwwretbytearray!=null){
						Debug.Log("wwwretbytearray len:"+this.wwwretbytearray.Length+","+this.answww.assetBundle);
					}
					if(this.runwwwbyte>=8){
						this.loadtexture=this.answww.texture;
					}
					this.answww=null;
					this.nowwww=0;
				} else if(string.IsNullOrEmpty(this.answww.error)==false){
					this.debugstr=string.Empty+this.answww.error;
					this.errorstr=string.Empty+this.answww.error;
				}
			}
			return string.Empty;
		}
		// Text path: an error is also copied into status.
		if(this.answww!=null){
			if(string.IsNullOrEmpty(this.answww.error)==false){
				this.debugstr=string.Empty+this.answww.error;
				this.errorstr=string.Empty+this.answww.error;
				this.status=string.Empty+this.errorstr;
			}
			if(this.answww.isDone==true && string.IsNullOrEmpty(this.answww.error)==true){
				Debug.Log("wwwerr:"+this.answww.error);
				this.debugstr="4wwwisdone:"+this.answww.text+",err:"+this.answww.error;
				// For graph.facebook.com URLs with redirect=false, it builds a follow-up URL from
				// the response text and its length and stores it in rerunwwwurl. It marks the
				// object idle but keeps answww and returns an empty string.
				if(this.runwwwurl.IndexOf("graph.facebook.com")>=0){
					if(this.runwwwurl.IndexOf("redirect=false")>=0){
						this.debugstr="1rerunurl:"+this.answww.text+","+this.answww.text.Length;
						this.wwwretstr=string.Empty+this.answww.text;
						this.wwwretbytearray=this.answww.bytes;
						this.wwwassetbundle=this.answww.assetBundle;
						this.wwwretstr="https://www.tools-host.example/fruittool/echo.php?len="+this.answww.text.Length+"&"+this.answww.text;
						this.rerunwwwurl=string.Empty+this.wwwretstr;
						this.nowwww=0;
					}
				} else {
					this.status="www isDone:"+this.answww.isDone;
					Debug.Log("answww.isDone:"+this.answww.isDone);
					this.wwwretstr=string.Empty+this.answww.text;
					this.wwwretbytearray=this.answww.bytes;
					this.wwwassetbundle=this.answww.assetBundle;
					this.debugstr="3wwwisDone:"+this.wwwretstr;
					this.answww=null;
					this.nowwww=0;
					// Other URLs return the text directly, after clearing answww and nowwww.
					return this.wwwretstr;
				}
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Takes the oldest queued URL, but only when idle. It returns an empty string when no URL can
	/// be taken.
	/// </summary>
	public string getcanrunwwwlisturl(){
		string ret=string.Empty;
		if(this.nowwww==0 && this.wwwurllist.Count>0){
			ret=string.Empty+this.wwwurllist[0];
			this.wwwurllist.RemoveAt(0);
		}
		return ret;
	}
}
