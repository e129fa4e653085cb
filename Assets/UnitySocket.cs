/*
 * Keeps a TCP connection to a game server and exchanges framed binary messages over it. Start
 * launches a worker thread that connects, sends a text line and a 12-byte scrambled greeting,
 * waits for a 3-byte reply, and then loops reading frames. A frame is a 24-byte header of six
 * little-endian ints followed by packsize payload bytes, both scrambled by DataDeCode. Each
 * complete frame is passed to the handler registered under the header's second int, and outgoing
 * frames go one at a time through SendOpData. Update holds a polling copy of the same receive
 * logic that only runs when useupdatetime is nonzero. The thread and its callers share fields such
 * as running, runstep, recvoffset and closed.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.IO;

[System.Serializable()]
public class UnitySocket 
{

	public UnitySocket()
	{

	}
		

	/// <summary>
	/// Connect target, read by ThreadListener when it calls Connect; changing it affects only the
	/// next Start.
	/// </summary>
	public  string ip="192.168.11.7"; 
	public  int port=5000;
	Thread WorkerThread;
	/// <summary>
	/// Becomes true only after Connect succeeds; writeSocket, writeBSocket and SendOpData return at
	/// once while it is false.
	/// </summary>
	public bool running;


	public  NetworkStream theStream;				// 通訊傳輸資料串流
	public  StreamWriter theWriter;				// 封包寫入處理
	public  BinaryWriter theBWriter;
	public  BinaryReader theBReader;
	/// <summary>
	/// Stays 0 until the server's 3-byte handshake reply has been read, then selects the
	/// frame-reading branch.
	/// </summary>
	public  int jsconnectok=0;
	public  byte[] sendHeadByte;
	public  byte[] peekByte;
	public  bool closed;
	/// <summary>
	/// Progress marker shared by both loops: values of 25 and up let SendOpData write, and 0 or
	/// 10000 and up make the thread's finally block close the socket.
	/// </summary>
	public  int runstep=0;
	/// <summary>
	/// Bytes of the current incoming frame read so far, counting the 24 header bytes first and then
	/// the payload.
	/// </summary>
	public  int recvoffset=0;

	
	/// <summary>
	/// Sequence value written into bytes 0..3 of each outgoing header; it is incremented before
	/// use, so after Start the first frame carries this value plus one.
	/// </summary>
	public  int sendopsafecode0=20120705;

	public	float begintime=0;
	public	float sendkeepconnecttime=0;
	public	int  duringsec;
	public	int updatecount;
	public	float renewtime;

	public System.Net.Sockets.TcpClient client;

	/// <summary>
	/// Mode switch: 0 lets the worker thread do setup and reading, above 0 leaves them to Update
	/// and holds the time of its last pass.
	/// </summary>
	public float useupdatetime;
	public float runthreadlooptime;
	public byte[] sendByte;
	public byte[] recvByte;
	public byte[] recvFlashSocketDataHead;
	public int opcount;
	public uint recvsafecode0;
	public uint recvsafecode1;
	public int recvop0;
	public int recvop1;
	public uint recvpacksize;
	public uint recvdatasize;
	public int sendopcount;
	/// <summary>
	/// Handler table indexed by the second int of a received header.
	/// </summary>
	public UnityScript.Lang.Array opfunction=new UnityScript.Lang.Array();


	public float RandomRange(int beginnumber,int endnumber)
	{
		// Unity's int Range excludes its upper bound, so adding one makes endnumber reachable:
		// RandomRange(1,6) yields 1 through 6.
		return UnityEngine.Random.Range(beginnumber,endnumber+1);
	}
	/// <summary>
	/// Packs local time as the decimal digits YYYYMMDDhhmmssmmm. For example, hour 9, minute 5,
	/// second 7 and ms 42 add 90507042 below the date digits. All fields come from one reading of
	/// DateTime.Now.
	/// </summary>
	public ulong GetNowTime()
	{
		ulong nt;
		ulong nu;
		DateTime now=DateTime.Now;
		nt=0;
		nu=1000000;
		nu=10000000*nu;
		nt = (ulong)now.Year*nu;
		nu=10000;
		nu=10000000*nu;
		nt += (ulong)now.Month*nu;
		nu=100;
		nu=10000000*nu;
		nt += (ulong)now.Day*nu;
		nu=100000;
		nu=100*nu;
		nt += (ulong)now.Hour*nu;
		nu=1000;
		nu=100*nu;
		nt += (ulong)now.Minute*nu;
		nu=10;
		nu=100*nu;
		nt += (ulong)now.Second*nu;
		nt += (ulong)(now.Millisecond);
		

		return nt;
		
	}

	public void AddOpFunction(int addopid,Boo.Lang.ICallable opfun)
	{
		// A later registration under the same id replaces the earlier handler.
		opfunction[addopid]=opfun;
	}
	public void AddOpFunction(int addopid,CompilerGenerated.OpFunction opfun)
	{
		// Wrapping the delegate lets both overloads store the same callable type that recvopfun
		// casts to.
		AddOpFunction(addopid,new CompilerGenerated.OpFunctionCallable(opfun));
	}
	public int recvopfun(UInt32 safecode0,UInt32 safecode1,UInt32 op0,UInt32 op1,UInt32 packsize,UInt32 datasize,byte[] recvbyte)
	{
		Boo.Lang.ICallable bcall;
		// The handler runs on whichever thread read the frame, which is the worker thread in the
		// default mode. It gets the six header values, the payload buffer and this socket. Its
		// result comes back as an int, and -1 means no handler was found.
		if((int)safecode1<opfunction.length)
		{
			bcall = (Boo.Lang.ICallable)opfunction[(int)safecode1];
			if(bcall != null)
			{
				return (int)bcall.Call(new object[] {safecode0,safecode1,op0,op1,packsize,datasize,recvbyte,this});
			}else
			{
				UnityEngine.Debug.Log("no fun:" + safecode1);
			}
		}else
		{
			UnityEngine.Debug.Log("out range fun:" + safecode1);
		}
		return -1;
	}

	public void  Start()
	{
		begintime = gametime.nowgametime;
		sendkeepconnecttime = gametime.nowgametime;
		renewtime = gametime.nowgametime;
		runstep = -10;
		
		// Resets the outgoing sequence so each connection starts from the same number.
		sendopsafecode0 = 20120705;


		runstep = 1;   
		WorkerThread = new Thread(new ThreadStart(ThreadListener));
		
		runstep = 2;
		
		useupdatetime = 0;
		// useupdatetime was just set to 0, so this branch is skipped and the worker thread handles
		// setup and reading itself.
		if(useupdatetime>0)
			useupdatetime = gametime.nowgametime;
		runthreadlooptime = 0;
		// The thread starts last, after every field it reads has been reset.
		WorkerThread.Start();
	}
	public void  Stop()
	{
		// Cleared first, so concurrent senders stop at their running check instead of reaching the
		// writers nulled below.
		running = false;
		if(!(WorkerThread == null))
		{
			WorkerThread.Abort();
			WorkerThread = null;
		}
		theWriter = null;
		theBWriter = null;
		theBReader = null;
		theStream = null;
		jsconnectok = 0;
		closed = false;
		runstep = 0;
		recvoffset=0;
		begintime = 0;
		sendkeepconnecttime = 0;
		duringsec = 0;
		
		updatecount = 0;
		renewtime = 0;
		if((client!=null))
		{
			client.Close();
		}
	}

	public float[] byteArrayToFloatArray(byte[] inputData)
	{
		// inputData.Length must be a multiple of 4, and each float is read in the platform's byte
		// order.
		float[] inputByte = new float[inputData.Length / 4];		// 將傳入的 byte 陣列轉換成 float 陣列

		int count = 0;
		for (int i = 0; i < (inputData.Length); i += 4)
		{
			// 轉換
			inputByte[count] = BitConverter.ToSingle(inputData, i);

			// 計數
			count++;
		}

		// 回傳轉換完的浮點數陣列
		return inputByte;
	}

	// 將 float 陣列轉換成 byte 陣列
	public byte[] FloatArrayTobyteArray(float[] inputData)
	{
		int i = 0;
		int j = 0;
		// Four bytes per float in BitConverter order; the Debug.Log call runs on every conversion.
		byte[] temp=new byte[inputData.Length*4];

		Debug.Log("FloatArrayTobyteArray:"+(inputData.Length*4));
        for (i = 0; i < inputData.Length; i++)
        {
            byte[] byteArray = BitConverter.GetBytes(inputData[i]);
			for(j=0;j<4;j++)
            	temp[i*4+j] = byteArray[j];
        }

        return temp;
    }

    public void WriteFloat(byte[] databyte,int offset,float datavalue)
    {
    	int tempint;
    	tempint = (int)(datavalue*1000000);

        // Writes the float's four bytes in the platform's order, unlike WriteInt, which fixes
        // little-endian.
        byte[] byteArray = BitConverter.GetBytes(datavalue);                    // 將 float 切割變成 byte 陣列

        if (byteArray != null)
        {                                  
            for (int i = 0; i < 4; i++)
            {
                if (byteArray.Length > i)
                    databyte[i+offset] = byteArray[i];   // 將 byte 加入 Byte[] 中
            }
        }
    }
    public void WriteInt(byte[] databyte,int offset,int datavalue)
    {
    	// Little-endian regardless of platform: 123 becomes bytes 123,0,0,0, and 0x01020304
    	// becomes 04,03,02,01.
    	databyte[0+offset]=(byte)(datavalue&255);
    	databyte[1+offset]=(byte)((datavalue>>8)&255);
    	databyte[2+offset]=(byte)((datavalue>>16)&255);
    	databyte[3+offset]=(byte)((datavalue>>24)&255);
    }
    public float ReadFloat(byte[] databyte,int offset)
    {
    	float tempfloat;


    	tempfloat=BitConverter.ToSingle(databyte,offset);
    	return tempfloat;
    }
    public int ReadInt(byte[] databyte,int offset)
    {
    	int tempint;
    	int tempint2;


    	// Inverse of WriteInt. A high byte of 128 or more shifts into the sign bit, so FF FF FF FF
    	// reads as 255+65280+16711680-16777216 = -1.
    	tempint=0;
    	tempint2=databyte[0+offset];
    	tempint+=tempint2;
    	tempint2=databyte[1+offset];
    	tempint+=tempint2<<8;
    	tempint2=databyte[2+offset];
    	tempint+=tempint2<<16;
    	tempint2=databyte[3+offset];
    	tempint+=tempint2<<24;

    	return tempint;
    }
    public short ReadShort(byte[] databyte,int offset)
    {
    	short tempint;


    	// ReadShort and ReadDouble use platform order, while ReadInt and ReadLong assemble
    	// little-endian by hand.
    	tempint=BitConverter.ToInt16(databyte,offset);
    	return tempint;
    }
    public double ReadDouble(byte[] databyte,int offset)
    {
    	double tempint;


    	tempint=BitConverter.ToDouble(databyte,offset);
    	return tempint;
    }
    public long ReadLong(byte[] databyte,int offset)
    {
    	int tempint;
    	long tempint2;


    	tempint=databyte[0+offset];
    	tempint+=databyte[1+offset]<<8;
    	tempint+=databyte[2+offset]<<16;
    	tempint+=databyte[3+offset]<<24;
    	tempint2=databyte[4+offset];
    	tempint2+=databyte[5+offset]<<8;
    	tempint2+=databyte[6+offset]<<16;
    	tempint2+=databyte[7+offset]<<24;
    	// The cast to uint keeps the low half from sign-extending, and the shift by 32 drops any
    	// sign bits in the high half. Bytes 01 00 00 00 02 00 00 00 give (2<<32)+1 = 8589934593.
    	tempint2=(tempint2<<32)+(uint)tempint;
    	return tempint2;
    }
    public void DataDeCode(byte[] data,int datasize)
    {
    	DataDeCode(data,0,datasize);
    }
    public void DataDeCode(byte[] data,int offset,int datasize)
    {
    	int tempint;
    	// Reverses the byte range and inverts each byte as 255-x, so a second call restores the
    	// data. With datasize 0 nothing changes, and an odd size leaves the middle byte as it was.
    	// For example {1,2,3} becomes {252,2,254}.
    	if(datasize>0)
    	{
    		for(int jjj=0;jjj<datasize/2;jjj++)
    		{
    			tempint=data[offset+datasize-1-jjj];
    			data[offset+datasize-1-jjj]=data[offset+jjj];
    			data[offset+jjj]=(byte)tempint;
    			data[offset+datasize-1-jjj]=(byte)(255-data[offset+datasize-1-jjj]);
    			data[offset+jjj]=(byte)(255-data[offset+jjj]);
    		}
    	}
    }

	public int writesocketcount;
	public int writebsocketcount;
	public void writeSocket(string theLine)
	{
		string tmpString;
		if(!running)
			return;
		// StreamWriter encodes the line as text, and Flush pushes it onto the stream right away.
		tmpString=theLine+"\r\n";

		theWriter.Write(tmpString);	// 封包寫入
		theWriter.Flush();				// 清空緩存資料

		writesocketcount++;
	}
	public void writeBSocket(byte[] writedata,int writedatasize)
	{
		if(!running)
			return;
		theBWriter.Write(writedata,0,writedatasize);	// 封包寫入
		theBWriter.Flush();				// 清空緩存資料
		writebsocketcount++;
	}

	public float sendoptime=0;
	public int nowsendop=0;
	public void SendOpData(uint safecode0,uint safecode1, uint op0, uint op1,uint packsize,uint datasize,byte[] sendbyte, int sendoffset)
	{
		uint check0;
		uint check2;
		if(!running)
			return;

		// Frames are dropped silently until the handshake reply sets runstep to 25. This also
		// keeps calls away from sendHeadByte before stream setup allocates it.
		if(runstep<25)
			return;

		// Makes a second sender wait, rechecking every 5 ms, until the current frame is flushed.
		// The check and the set are one step, so two senders can't both pass.
		for(;Interlocked.CompareExchange(ref nowsendop,1,0)>0;)
		{
			Debug.Log("Wait SendOpData sendopcount:"+sendopcount+" nowsafecode1:"+safecode1);
			Thread.Sleep(5);
		}
		try
		{


		// Layout: sequence, safecode1, op0, op1, packsize, datasize. The safecode0 argument is not
		// written; the per-connection sequence takes its place.
		sendopsafecode0++;
		WriteInt(sendHeadByte,0,(int)sendopsafecode0);
		WriteInt(sendHeadByte,4,(int)safecode1);
		WriteInt(sendHeadByte,8,(int)op0);
		WriteInt(sendHeadByte,12,(int)op1);
		WriteInt(sendHeadByte,16,(int)packsize);
		WriteInt(sendHeadByte,20,(int)datasize);




		// Bytes 0..3 are saved before scrambling so the logs below can show that scrambling 4..23
		// left them unchanged.
		check0 = (uint)ReadInt(sendHeadByte, 0);
		check2 = (uint)ReadInt(sendHeadByte, 4);


		if(safecode1==100)
			Debug.Log("100 SendOpData sendopsafecode0:"+sendopsafecode0+" safecode1:"+safecode1+" packsize:"+packsize+" s1:"+check2);
		// Only bytes 4..23 are scrambled, so the sequence goes out unscrambled.
		DataDeCode(sendHeadByte,4,20);
		uint d0;
		uint d2;
		d0 = (uint)ReadInt(sendHeadByte, 0);
		d2 = (uint)ReadInt(sendHeadByte, 4);
		if (check0 != d0)
			Debug.Log("1 maybe error sendopsafecode0:"+sendopsafecode0+" safecode1:"+safecode1+" op0:"+op0+" op1:"+op1+" datasize:"+datasize+" sendheaddata0:"+check0+" sendheaddata1:"+check2+" sendheaddata2:"+d0+" sendheaddata3:"+d2+" sendopcount:"+sendopcount);

 		theBWriter.Write(sendHeadByte,0,6*4);
		d0 = (uint)ReadInt(sendHeadByte, 0);
		d2 = (uint)ReadInt(sendHeadByte, 4);
		if (check0 != d0)
			Debug.Log("2 maybe error sendopsafecode0:"+sendopsafecode0+" safecode1:"+safecode1+" op0:"+op0+" op1:"+op1+" datasize:"+datasize+" sendheaddata0:"+check0+" sendheaddata1:"+check2+" sendheaddata2:"+d0+" sendheaddata3:"+d2+" sendopcount:"+sendopcount);

		Debug.Log("sendopsafecode0:"+sendopsafecode0+" safecode1:"+safecode1+" op0:"+op0+" op1:"+op1+" datasize:"+datasize+" sendheaddata0:"+check0+" sendheaddata1:"+check2+" sendopcount:"+sendopcount);

		// sendbyte must hold packsize bytes from sendoffset; header-only frames pass null with
		// size 0.
		if(packsize>0)
		{
			if(packsize>8192)
				Debug.Log("big:"+packsize+" sendbyte:"+sendbyte.Length);
 			DataDeCode(sendbyte,sendoffset,(int)packsize);
			theBWriter.Write(sendbyte,sendoffset,(int)packsize);

			// Scrambling a second time restores the caller's buffer after it was written.
			DataDeCode(sendbyte,sendoffset,(int)packsize);
			if(safecode1==200)
			{
			}
			if(packsize>8192)
				Debug.Log("big ok:"+packsize+" sendbyte:"+sendbyte.Length);
		}


		// One flush after header and payload sends the frame as a whole.
		theBWriter.Flush();
		sendoptime = gametime.nowgametime;
		sendopcount++;
		}finally
		{
			// A write that throws frees the next sender too.
			nowsendop=0;
		}
	}

	public void Update()
	{
		bool bTrue=true;
		int tempint;
		if((client!=null)&&(running==true))
		{
			// Start leaves useupdatetime at 0, so in that case Update exits here and the worker
			// thread does all the reading.
			if(useupdatetime==0)
				return ;



			Debug.Log("Update()");


			if(useupdatetime>0)
			{

				// Runs at most once every 0.5 seconds of game time.
				if((gametime.nowgametime-useupdatetime)<0.5f)
				{
					return ;
				}
				useupdatetime = gametime.nowgametime;
			}


				
			// Sets up the stream on the first pass, because ThreadListener returns right after
			// connecting in this mode.
			if((useupdatetime>0)&&(theStream==null))
			{
			
				theStream = client.GetStream();

				theWriter = new StreamWriter(theStream);
				theBWriter = new BinaryWriter(theStream);
				theBReader = new BinaryReader(theStream);

				tempint=8388608;
				sendByte = new byte[tempint];
				recvByte = new byte[tempint];
				recvFlashSocketDataHead = new byte[24];

				sendHeadByte = new byte[tempint];
				peekByte = new byte[tempint];

			    int j=0;
			    // Greeting block: bytes 0..6 hold 0..6, byte 7 is 0, and bytes 8..11 hold 123
			    // little-endian, after which all 12 bytes are scrambled together.
			    for(j=0;j<7;j++)
			        sendByte[j]=(byte)(j);
				sendByte[7]=0;

				WriteInt(sendByte,8,123);
				DataDeCode(sendByte,12);
				writeSocket("jsconnect2");
				writeBSocket(sendByte,12);
				runstep=13;

			}

			uint readlen=0;
			recvsafecode0=0;
			recvsafecode1=0;
			recvop0=0;
			recvop1=0;
			recvpacksize=0;
			recvdatasize=0;
			recvoffset=0;
			
			runstep=20;
			if((runstep>=20)&&(running)&&(!closed))
			{
					if((updatecount%10)==0)
					{
					}



					readlen=0;
				if(jsconnectok==0)
				{
					runstep=21;

					if(theStream.DataAvailable==bTrue)
					{
						runstep=22;
						// Reads only what is still missing of the 3-byte reply, so a reply split
						// across reads is joined in recvByte.
						readlen=(uint)theStream.Read(recvByte,recvoffset,(3-recvoffset));
						recvoffset+=(int)readlen;
						Debug.Log("connect ok check:"+recvoffset);
						if(recvoffset==3)
						{
							runstep=23;
							recvByte[3]=0;

							begintime=gametime.nowgametime;

							runstep=24;
							runstep=25;

							// runstep 25 opens SendOpData's gate just before this first
							// header-only frame, which carries id 2.
							SendOpData(0, 2, 0, 0, 0, 0, null,0);
							runstep=26;
						}
						jsconnectok=1;
						recvoffset=0;
					}
				}else
				{
					if((updatecount%1)==0)
					{
						runstep=50;

						if(theStream.DataAvailable==bTrue)
						{
							renewtime = gametime.nowgametime;


							runstep=51;

							if(recvoffset<24)
							{
								runstep=52;
								readlen=(uint)theStream.Read(recvFlashSocketDataHead,recvoffset,(24-recvoffset));
								runstep=53;
								recvoffset+=(int)readlen;
								if(recvoffset==24)
								{
									runstep=54;
									DataDeCode(recvFlashSocketDataHead,24);
									recvsafecode0=(uint)ReadInt(recvFlashSocketDataHead,0);
									recvsafecode1=(uint)ReadInt(recvFlashSocketDataHead,4);
									recvop0=ReadInt(recvFlashSocketDataHead,8);
									recvop1=ReadInt(recvFlashSocketDataHead,12);
									recvpacksize=(uint)ReadInt(recvFlashSocketDataHead,16);
									recvdatasize=(uint)ReadInt(recvFlashSocketDataHead,20);
									// A payload larger than the 8 MiB receive buffer ends the
									// session instead of overrunning the buffer.
									if(recvpacksize>(uint)recvByte.Length)
									{
										Debug.Log("pack size out of range:"+recvpacksize);
										closed=true;
										return;
									}



									readlen=0;

									runstep=55;
								}
							
							
							}
							if(recvoffset>=24)
							{
							
								runstep=60;
								if(recvpacksize>0)
								{
									// Asks only for the remaining payload: with packsize 100 and
									// 30 bytes already read, it reads up to 70 bytes into
									// recvByte[30..].
									readlen=(uint)theStream.Read(recvByte,recvoffset-24,(int)(recvpacksize-(recvoffset-24)));
									recvoffset+=(int)readlen;
								}else
									readlen=0;
								runstep=61;
								if((recvoffset-24)==recvpacksize)
								{
									runstep=62;
									DataDeCode(recvByte,(int)recvpacksize);
									runstep=63;
		
									recvopfun(recvsafecode0,recvsafecode1,(uint)recvop0,(uint)recvop1,recvpacksize,recvdatasize,recvByte);
									runstep=64;
									recvoffset=0;
									opcount++;
									runstep=65;
								}
								runstep=66;
							}
						}else
						{
							runstep=70;
							Thread.Sleep(10);
							runstep=71;
							if(recvoffset>=24)
							{
							}
						}
						runstep=80;
					}

					if(client.Connected)
					{
						if(client.Client.Poll(0, SelectMode.SelectRead))
						{
							runstep=81;

							// Poll reports readable both when data waits and when the peer has
							// shut down; a peek that returns 0 bytes means the second case.
							closed=client.Client.Receive(peekByte,SocketFlags.Peek)==0?true:false;
							runstep=82;
							if(closed==true)
							{
								runstep=9999999;
								Debug.Log("offline!!");
								return;
							}
						}
					}
					
					if(runstep<1000)
					runstep=90;
				}

				{
					if(runstep>=26)
					{
						runstep=100;
						if(!closed)
						{
							runstep=101;
							// Whole seconds since the last periodic frame; 4.9 seconds truncates
							// to 4 and sends nothing.
							duringsec = (int)(gametime.nowgametime-sendkeepconnecttime);
							if(duringsec>=5)
							{
								// runstep is 101 here, so the increment makes it 102 and the check
								// below always passes.
								runstep++;
								sendkeepconnecttime = gametime.nowgametime;
								if(runstep>=28)
								{
									runstep=102;
									SendOpData(0, 2, 0, 0, 0, 0, null,0);
									runstep=103;
								}
							}
						}
					}
					runstep=104;
				}

				updatecount++;
			}
		}
	}


	void ThreadListener ()
	{
		bool bTrue=true;
		int tempint;

		// Connect blocks inside the worker thread, so the Unity main thread is not held up by the
		// connection attempt.
		client = new TcpClient();
		runstep=10;
		try {
				runstep=11;
				UnityEngine.Debug.Log("connect to ip:"+ip+" port:"+port);
				client.Connect(ip, port);
				UnityEngine.Debug.Log("connect to ip:"+ip+" port:"+port+" ok!!");
				runstep=12;
				running=true;
			// In Update mode, stream setup and reading are left to Update.
			if(useupdatetime>0)
			 		return ;



				theStream = client.GetStream();

				theWriter = new StreamWriter(theStream);
				theBWriter = new BinaryWriter(theStream);
				theBReader = new BinaryReader(theStream);

				// Both buffers are 8 MiB, which caps the payload size accepted at 555.
				tempint=8388608;
				sendByte = new byte[tempint];
				recvByte = new byte[tempint];
				recvFlashSocketDataHead = new byte[24];

				sendHeadByte = new byte[tempint];
				peekByte = new byte[tempint];
				int j;
			    for(j=0;j<7;j++)
			        sendByte[j]=(byte)(j);
				sendByte[7]=0;

				WriteInt(sendByte,8,123);
				DataDeCode(sendByte,12);
				writeSocket("jsconnect2");
				writeBSocket(sendByte,12);
				
				runstep=13;
				// 掛點封包
				int count = 0;

				runstep=14;

				if(count==1000)
				{	
					throw(new SocketException(10053));
				}

				uint readlen=0;
				recvsafecode0=0;
				recvsafecode1=0;
				recvop0=0;
				recvop1=0;
				recvpacksize=0;
				recvdatasize=0;
				recvoffset=0;
				
				runstep=20;
				// Runs until Stop clears running or a closed peer, a bad size or an exception sets
				// closed.
				while((running)&&(!closed))
				{
					// Throttle: until 0.05 seconds of game time have passed since the last pass,
					// it sleeps 100 ms and checks again.
					if((gametime.nowgametime-runthreadlooptime)<0.05f)
					{
						Thread.Sleep(100);
						continue;
					}
					runthreadlooptime = gametime.nowgametime;


					if((updatecount%10)==0)
					{
					}
					readlen=0;
					if(jsconnectok==0)
					{
						runstep=21;

						if(theStream.DataAvailable==bTrue)
						{
							runstep=22;
							readlen=(uint)theStream.Read(recvByte,recvoffset,(3-recvoffset));
							recvoffset+=(int)readlen;
							Debug.Log("connect ok check:"+recvoffset);
							if(recvoffset==3)
							{
								runstep=23;
								recvByte[3]=0;

								begintime=gametime.nowgametime;

								runstep=24;
								runstep=25;

								SendOpData(0, 2, 0, 0, 0, 0, null,0);
								runstep=26;
								jsconnectok=1;
								recvoffset=0;
							}
						}else
						{
							// While waiting for the handshake reply, this skips the close check,
							// the periodic frame and updatecount.
							continue;
						}
					}else
					{
						// updatecount%1 is always zero, so only useupdatetime gates this block.
						if(updatecount%1==0)
						if(useupdatetime==0)
						{
							runstep=50;

							if(theStream.DataAvailable==bTrue)
							{
								renewtime = gametime.nowgametime;


								runstep=51;

								if(recvoffset<24)
								{
									runstep=52;
									readlen=(uint)theStream.Read(recvFlashSocketDataHead,recvoffset,(24-recvoffset));
									runstep=53;
									recvoffset+=(int)readlen;
									if(recvoffset==24)
									{
										runstep=54;
										DataDeCode(recvFlashSocketDataHead,24);
										recvsafecode0=(uint)ReadInt(recvFlashSocketDataHead,0);
										recvsafecode1=(uint)ReadInt(recvFlashSocketDataHead,4);
										recvop0=ReadInt(recvFlashSocketDataHead,8);
										recvop1=ReadInt(recvFlashSocketDataHead,12);
										recvpacksize=(uint)ReadInt(recvFlashSocketDataHead,16);
										recvdatasize=(uint)ReadInt(recvFlashSocketDataHead,20);
										if(recvpacksize>(uint)recvByte.Length)
										{
											Debug.Log("pack size out of range:"+recvpacksize);
											closed=true;
											// break leaves the loop, and finally then closes the
											// socket because closed is set.
											break;
										}



										readlen=0;

										runstep=55;
									}
								
								
								}
								if(recvoffset>=24)
								{
								
									runstep=60;
									if(recvpacksize>0)
									{
										readlen=(uint)theStream.Read(recvByte,recvoffset-24,(int)(recvpacksize-(recvoffset-24)));
										recvoffset+=(int)readlen;
									}else
										readlen=0;
									runstep=61;
									if((recvoffset-24)==recvpacksize)
									{
										runstep=62;
										// Skips decoding for header-only frames; recvByte then
										// still holds the previous payload when it is passed to
										// the handler.
										if(recvpacksize>0)
										{
											DataDeCode(recvByte,(int)recvpacksize);
											runstep=63;
										}
			
										// The handler's return value is ignored, and recvoffset is
										// reset only after the handler returns.
										recvopfun(recvsafecode0,recvsafecode1,(uint)recvop0,(uint)recvop1,recvpacksize,recvdatasize,recvByte);
										runstep=64;
										recvoffset=0;
										opcount++;
										runstep=65;
									}
									runstep=66;
								}
							}else
							{
								runstep=70;
								runstep=71;
								if(recvoffset>=24)
								{
								}
							}
							runstep=80;
						}

						if(client.Connected)
						{
							if(client.Client.Poll(0, SelectMode.SelectRead)){
								runstep=81;
								closed=client.Client.Receive(peekByte,SocketFlags.Peek)==0?true:false;
								runstep=82;

								if(closed==true)
								{
									runstep=9999999;
									Debug.Log("offline!!");
									break;
								}
							}
						}

						if(runstep<1000)
						runstep=90;
					}

					{
						// Same periodic header-only frame as in Update, sent every 5 seconds once
						// the handshake has finished.
						if(runstep>=26)
						{
							runstep=100;
							if(!closed)
							{
								runstep=101;
								duringsec = (int)(gametime.nowgametime-sendkeepconnecttime);
								if(duringsec>=5)
								{
									runstep++;
									sendkeepconnecttime = gametime.nowgametime;
									if(runstep>=28)
									{
										runstep=102;
										SendOpData(0, 2, 0, 0, 0, 0, null,0);
										runstep=103;
									}
								}
							}
						}
						runstep=104;
					}

					updatecount++;
					
				}
				return;
		}
		catch (System.InvalidOperationException e) {
					// closed is left unchanged here, so finally closes only if runstep is 0 or
					// 10000 and up.
					UnityEngine.Debug.Log("TCP exception: " + e.Message);


				}
		catch (SocketException err) {
					// Includes a failed Connect; setting closed makes finally close the client.
					UnityEngine.Debug.Log("Socket exception: " + err.Message);
					closed=true;
				
				}
		catch (IOException err) {
					// A connection lost during a read ends as the peer's close does.
					UnityEngine.Debug.Log("IO exception: " + err.Message);
					closed=true;
				}finally
					{
						// Closes only after the peer closed or the connection was lost (closed
						// set) or after Stop set runstep 0.
						if(useupdatetime==0)
							if((closed==true)||
								(runstep==0)||(runstep>=10000))
							{
								if((theStream!=null))
									theStream.Close();
								client.Close();
								Debug.Log("Socket Close");
							}
					}
	}
	public void JoinMjTable(int tableid,int addplayerpos,int gamemode,int racemode,int rulemode,int players,int turns,int thicksec,int basemoney,int taimoney,int hurule,int playrule,int seeflower)
	{
		byte[] tempb;

		// Thirteen little-endian ints make a 52-byte payload, sent as frame 2001 with packsize
		// equal to datasize.
		tempb=new byte[52];
		WriteInt(tempb,0,tableid);
		WriteInt(tempb,4,addplayerpos);
		WriteInt(tempb,8,gamemode);
		WriteInt(tempb,12,racemode);
		WriteInt(tempb,16,rulemode);
		WriteInt(tempb,20,players);
		WriteInt(tempb,24,turns);
		WriteInt(tempb,28,thicksec);
		WriteInt(tempb,32,basemoney);
		WriteInt(tempb,36,taimoney);
		WriteInt(tempb,40,hurule);
		WriteInt(tempb,44,playrule);
		WriteInt(tempb,48,seeflower);
		SendOpData(0, 2001, 0, 0, (uint)tempb.Length, (uint)tempb.Length, tempb,0);
	}
	public void LeaveMjTable()
	{
		// Header-only frame 2002.
		SendOpData(0, 2002, 0, 0, 0, 0, null,0);
	}


	public void JoinAutoMjTable(int charid,int createplayers,int turncount,int thinksec,int basemoney,int taivalue,int hurule,int playrule,int seewordflower,int confirmplayers)
	{
		byte[] tempb;
		// Ten little-endian ints make a 40-byte payload, sent as frame 2003.
		tempb=new byte[40];
		WriteInt(tempb,0,charid);
		WriteInt(tempb,4,createplayers);
		WriteInt(tempb,8,turncount);
		WriteInt(tempb,12,thinksec);
		WriteInt(tempb,16,basemoney);
		WriteInt(tempb,20,taivalue);
		WriteInt(tempb,24,hurule);
		WriteInt(tempb,28,playrule);
		WriteInt(tempb,32,seewordflower);
		WriteInt(tempb,36,confirmplayers);
		SendOpData(0, 2003, 0, 0, (uint)tempb.Length, (uint)tempb.Length, tempb,0);
	}
	public void LeaveAutoMjTable()
	{
		// Header-only frame 2004.
		SendOpData(0, 2004, 0, 0, 0, 0, null,0);
	}
	public void SendMjNextStep(int setstep)
	{
		byte[] tempb;
		// GetBytes gives 4 bytes in platform order, unlike the WriteInt encoding used by the other
		// requests.
		tempb=System.BitConverter.GetBytes(setstep);
		SendOpData(0, 4001, 0, 0, (uint)tempb.Length, (uint)tempb.Length,tempb,0);
	}
}
