/*
 * Decodes one fixed-layout table header from a received byte buffer into public fields. The
 * constructor allocates every per-player array with MAXTABLEGAMEPLAYERS entries, except flag,
 * which gets two. recvdata then fills the fields in declaration order, reading each 4-byte value
 * through the overridable ReadInt. With 16 players the record spans 696 bytes from recvoffset, and
 * recvdata logs that end position.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class TableGameHeadData
{
  [NonSerialized]
  public static int ACCOUNTCHARIDS = 10;

  /// <summary>
  /// Sets the length of every per-player array and the size of each array block in recvdata, so
  /// changing it shifts the offset of every later field.
  /// </summary>
  [NonSerialized]
  public static int MAXTABLEGAMEPLAYERS = 16;

  [NonSerialized]
  public static uint MAXCHARID = 4294957295u;

  public int id;

  public int tableareapos;

  public string name;

  public uint basemoney;

  public int taivalue;

  public int racemode;

  public int gamemode;

  public int thinksec;

  public int turncount;

  public string password;

  public uint[] charid;

  public int gameplayers;

  public uint[] playerdatapos;

  public uint[] serverstep;

  public uint lastnpcruntime;

  public int[] fps;

  public uint[] renewtime;

  public uint changetime;

  public uint[] flag;

  public uint[] exdata;

  public int step;

  [NonSerialized]
  public static int NowJoinAutoMjPlayers;

  /// <summary>
  /// The arrays must exist before recvdata runs, because it writes into them by index rather than
  /// allocating them.
  /// </summary>
  public TableGameHeadData()
  {
    name = "no name";
    password = "ooxx";
    charid = new uint[TableGameHeadData.MAXTABLEGAMEPLAYERS];
    playerdatapos = new uint[TableGameHeadData.MAXTABLEGAMEPLAYERS];
    serverstep = new uint[TableGameHeadData.MAXTABLEGAMEPLAYERS];
    fps = new int[TableGameHeadData.MAXTABLEGAMEPLAYERS];
    renewtime = new uint[TableGameHeadData.MAXTABLEGAMEPLAYERS];
    flag = new uint[2];
    exdata = new uint[TableGameHeadData.MAXTABLEGAMEPLAYERS];
  }

  /// <summary>
  /// Every 4-byte field passes through this one method, so a subclass can override it to change how
  /// all of them are decoded.
  /// </summary>
  public virtual int ReadInt(byte[] recvbyte, int offset)
  {
    return test.clientsocket.ReadInt(recvbyte, offset);
  }

  public virtual void recvdata(byte[] recvbyte, int recvoffset)
  {
    // offset is relative to recvoffset and grows by each field's width; for example, after id,
    // tableareapos and name it is 4+4+128=136.
    int index = 0;
    int offset = 0;
    id = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    tableareapos = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    // UTF-16 text in a fixed 128-byte slot, which holds 64 characters; GetString keeps any padding
    // characters in the result.
    name = Encoding.Unicode.GetString(recvbyte, recvoffset + offset, 128);
    offset += 128;
    // The cast keeps the same 32 bits, so a negative int read here becomes a large unsigned value.
    basemoney = (uint)ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    taivalue = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    racemode = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    gamemode = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    thinksec = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    turncount = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    password = Encoding.Unicode.GetString(recvbyte, recvoffset + offset, 128);
    offset += 128;
    // Each array element is read at index*4 within its block, and offset then advances once by the
    // whole block, 16*4=64 bytes.
    for (index = 0; index < TableGameHeadData.MAXTABLEGAMEPLAYERS; index++)
      charid[index] = (uint)ReadInt(recvbyte, recvoffset + offset + index * 4);

    offset += TableGameHeadData.MAXTABLEGAMEPLAYERS * 4;
    gameplayers = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    for (index = 0; index < TableGameHeadData.MAXTABLEGAMEPLAYERS; index++)
      playerdatapos[index] = (uint)ReadInt(recvbyte, recvoffset + offset + index * 4);

    offset += TableGameHeadData.MAXTABLEGAMEPLAYERS * 4;
    for (index = 0; index < TableGameHeadData.MAXTABLEGAMEPLAYERS; index++)
      serverstep[index] = (uint)ReadInt(recvbyte, recvoffset + offset + index * 4);

    offset += TableGameHeadData.MAXTABLEGAMEPLAYERS * 4;
    lastnpcruntime = (uint)ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    for (index = 0; index < TableGameHeadData.MAXTABLEGAMEPLAYERS; index++)
      fps[index] = ReadInt(recvbyte, recvoffset + offset + index * 4);

    offset += TableGameHeadData.MAXTABLEGAMEPLAYERS * 4;
    for (index = 0; index < TableGameHeadData.MAXTABLEGAMEPLAYERS; index++)
      renewtime[index] = (uint)ReadInt(recvbyte, recvoffset + offset + index * 4);

    offset += TableGameHeadData.MAXTABLEGAMEPLAYERS * 4;
    changetime = (uint)ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    flag[0] = (uint)ReadInt(recvbyte, recvoffset + offset);
    flag[1] = (uint)ReadInt(recvbyte, recvoffset + offset + 4);
    offset += 8;
    for (index = 0; index < TableGameHeadData.MAXTABLEGAMEPLAYERS; index++)
      exdata[index] = (uint)ReadInt(recvbyte, recvoffset + offset + index * 4);

    offset += TableGameHeadData.MAXTABLEGAMEPLAYERS * 4;
    step = ReadInt(recvbyte, recvoffset + offset);
    offset += 4;
    UnityEngine.Debug.Log("tablename:" + name);
    // Logs the absolute position just past the header; for example, recvoffset 0 gives 696.
    UnityEngine.Debug.Log("head readoffset:" + (recvoffset + offset));
  }

  /// <summary>
  /// Empty virtual hooks that subclasses can override.
  /// </summary>
  public virtual void Start()
  {
  }

  public virtual void Update()
  {
  }

  public virtual void Main()
  {
  }
}
