/// <summary>
/// Keeps a fixed-size chat log in static fields shared by all callers. Packets with op code 1003
/// are decoded as UTF-8 and passed to RecvTalkMsg, which fills the first empty slot or, when the
/// log is full, shifts older lines out. DrawStart builds the log if it is missing, registers the
/// packet handler when a client socket exists, loads textures and greeting lines once, and switches
/// between a six-row and a one-row view by map and table. The scroll offset is derived from the
/// slot just written.
/// </summary>
[System.Serializable]
public class talkroom : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    public static string[] recvtalkmsg;

    [System.NonSerialized]
    public static int talkroomtype;

    [System.NonSerialized]
    public static UnityEngine.Vector2 scrollPosition = UnityEngine.Vector2.zero;

    [System.NonSerialized]
    public static string sendtalkmsg = string.Empty;

    /// <summary>
    /// Log capacity; reset to 8 whenever the log is rebuilt.
    /// </summary>
    [System.NonSerialized]
    public static int maxrecvtalkmsgs = 8;

    /// <summary>
    /// Rows shown at once; RecvTalkMsg scrolls only after writing a slot at or past this index.
    /// </summary>
    [System.NonSerialized]
    public static int viewrecvtalkmsgs = 6;

    [System.NonSerialized]
    public static UnityEngine.Texture2D[] talkroombasepic = new UnityEngine.Texture2D[10];

    [System.NonSerialized]
    public static UnityEngine.Texture2D[] talkroombtnpic = new UnityEngine.Texture2D[9];

    [System.NonSerialized]
    public static UnityEngine.Texture2D[] talkroombtnpic2 = new UnityEngine.Texture2D[4];

    /// <summary>
    /// An empty string marks a free slot, so passing string.Empty stores nothing but still
    /// recomputes the scroll position from the first free slot, or from the last slot if none is
    /// free.
    /// </summary>
    public static void RecvTalkMsg(string recvmsg) {
        int tempcount = 0;
        int setitemcount = -1;
        if (recvtalkmsg == null || 0 == recvtalkmsg.Length) {
            maxrecvtalkmsgs = 8;
            viewrecvtalkmsgs = 6;
            recvtalkmsg = new string[maxrecvtalkmsgs];
            for (tempcount = 0; tempcount < maxrecvtalkmsgs; tempcount++) {
                recvtalkmsg[tempcount] = string.Empty;
            }
        }
        for (tempcount = 0; tempcount < recvtalkmsg.Length; tempcount++) {
            if (recvtalkmsg[tempcount] == string.Empty) {
                setitemcount = tempcount;
                if (recvmsg != string.Empty) {
                    recvtalkmsg[tempcount] = recvmsg;
                }
                break;
            }
        }
        // No free slot means the log is full. Each entry moves up one place, the oldest line is
        // dropped, and the new line goes in the last slot.
        if (-1 == setitemcount) {
            if (recvmsg != string.Empty) {
                for (tempcount = 0; tempcount < recvtalkmsg.Length - 1; tempcount++) {
                    recvtalkmsg[tempcount] = recvtalkmsg[tempcount + 1];
                }
                recvtalkmsg[recvtalkmsg.Length - 1] = recvmsg;
            }
            setitemcount = recvtalkmsg.Length - 1;
        }
        // Rows are 24 pixels tall. With 6 visible rows, writing slot 7 gives y = 24 * (7 - 6 + 1)
        // = 48, which scrolls down two rows.
        if (setitemcount >= viewrecvtalkmsgs) {
            scrollPosition.y = 24 * (setitemcount - viewrecvtalkmsgs + 1);
        }
    }

    public static int op1003(uint safecode0, uint safecode1, uint op0, uint op1, uint packsize, uint datasize, byte[] recvbyte, UnitySocket unitysocket) {
        UnityEngine.Debug.Log("op1003:" + datasize + " " + recvbyte.Length);
        // Reads no more than the buffer holds. For example, datasize 40 with a 30-byte buffer
        // decodes 30 bytes.
        int msglength = (datasize > (uint)recvbyte.Length) ? recvbyte.Length : (int)datasize;
        string strchatmsg = new System.Text.UTF8Encoding().GetString(recvbyte, 0, msglength);
        RecvTalkMsg(strchatmsg);
        return 0;
    }

    public static void DrawStart() {
        int tempcount = 0;
        // Uses the same lazy set-up as RecvTalkMsg, so the log exists before any message arrives.
        if (recvtalkmsg == null || 0 == recvtalkmsg.Length) {
            maxrecvtalkmsgs = 8;
            viewrecvtalkmsgs = 6;
            recvtalkmsg = new string[maxrecvtalkmsgs];
            for (tempcount = 0; tempcount < maxrecvtalkmsgs; tempcount++) {
                recvtalkmsg[tempcount] = string.Empty;
            }
        }
        if (test.clientsocket != null) {
            test.clientsocket.AddOpFunction(1003, new CompilerGenerated.OpFunction(op1003).Invoke);
        }
        // The first base texture acts as a loaded-once flag. The eight greeting lines fill all
        // eight slots on that first run only.
        if (talkroombasepic[0] == null) {
            talkroom.RecvTalkMsg("財神說:歡迎光臨!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroom.RecvTalkMsg("財神說:祝大家一路發發發!!");
            talkroombasepic[0] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/對話框/背框");
            talkroombasepic[1] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/對話框/底框");
            talkroombtnpic[0] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/對話框/當前");
            talkroombtnpic[1] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/對話框/當前_滑入");
            talkroombtnpic[2] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/對話框/當前_滑入");
            talkroombtnpic[3] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/PLAY/對話框/對話框彈出");
            talkroombasepic[3] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/PLAY/對話框/對話框彈出底");
            talkroombtnpic2[0] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/PLAY/對話框/發話");
            talkroombtnpic2[1] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/PLAY/對話框/發話_滑入");
            talkroombtnpic2[2] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/PLAY/對話框/彈出");
            talkroombtnpic2[3] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("mjmenu/PLAY/對話框/彈出_滑入");
        }
        if (gamedata.mapid == 0) {
            if (talkroomtype == 0) {
                talkroomtype = 1;
            }
        } else if (gamedata.mapid == 2) {
            // Returns to the six-row view only when staying on map 2 with no table selected.
            if (gamedata.mapid == gamedata.oldmapid && gamedata.nowtableid == 0 && talkroomtype != 0) {
                talkroomtype = 0;
                // Six rows are visible again; an empty message adds nothing but recomputes the
                // scroll position for the new view size.
                viewrecvtalkmsgs = 6;
                talkroom.RecvTalkMsg(string.Empty);
            }
        } else if (gamedata.mapid == 3) {
            // On map 3 at a table, the view shrinks to one row. Passing an empty message then
            // re-scrolls to the newest line.
            if (gamedata.mapid == gamedata.oldmapid && gamedata.nowtableid > 0 && talkroomtype == 0) {
                talkroomtype = 1;
                viewrecvtalkmsgs = 1;
                talkroom.RecvTalkMsg(string.Empty);
            }
        }
    }
}
