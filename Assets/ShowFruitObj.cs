/*
 * Animates and draws one vertical reel strip. offsety is a pixel scroll position over
 * showposlist.Length symbols, each showsize.y tall, and anspos is the symbol the reel must stop
 * on. While startmovetime is nonzero, DoUpdate runs a fast spin, a forward pass that overshoots
 * anspos, a step back, a smaller overshoot and a last step back that snaps to anspos and sets
 * startmovetime to 0. getbeginlistpos turns offsety into the top symbol index, and DoOnGUI draws
 * that symbol and its neighbour clipped to the reel rect.
 */
using UnityEngine;

//显示水果的单个显示类
public class ShowFruitObj {
    public Vector2 startpos = new Vector2(40, 430);
    public Vector2 showsize = new Vector2(100, 100);
    public Texture2D[] drawtexture;

    /// <summary>
    /// Only its length is used, as the number of symbols on the strip; DoStart defaults it to
    /// seven.
    /// </summary>
    public int[] showposlist;
    public int offsety;
    public int startoffsety;//显示开始的位移值
    /// <summary>
    /// Start of the current motion phase in game time; 0 means the reel is parked.
    /// </summary>
    public float startmovetime;
    public float movespeed = 8;
    /// <summary>
    /// Motion phase: 0 is the fast spin, odd phases move forward toward anspos, even phases move
    /// back.
    /// </summary>
    public int movestep;
    public int anspos;
    /// <summary>
    /// Highlight state: 0 off, 1 lit, 2 lit but in its blink-off half; a new spin clears it.
    /// </summary>
    public int showlightbox;

    public void DoStart() {
        int i = 0;
        if (showposlist == null) {
            showposlist = new int[7];
            for (i = 0; i < showposlist.Length; i++) {
                showposlist[i] = i;
            }
        }
        movestep = 0;
    }

    public void DoUpdate() {
        float passtime = (gametime.nowgametime - startmovetime);
        if (startmovetime != 0) {
            // Speeds in pixels per second: 16 symbol heights during the spin, 8 in phase 1 and 4
            // from phase 2 on. The values taken from movespeed are overwritten, so movespeed only
            // changes the spin length and the logging.
            float addmovey = showsize.y*16;
            float [] movesteps = new float[2];
            movesteps[0] = movespeed;
            movesteps[1] = movesteps[0] / 2.0f;
            movesteps[0] = 8;
            movesteps[1] = 4;
            if (movestep > 0) {
                if (movestep == 1) {
                    addmovey = showsize.y* movesteps[0];
                }else {
                    addmovey = showsize.y * movesteps[1];
                }
            }
            offsety = startoffsety + (int)((passtime) * addmovey);
            int listbeginpos0 = getbeginlistpos();
            int everypos0 = offsety % (int)(showsize.y);
            if (movestep > 0) {
                int basestepx=0;
                // A forward phase ends once anspos is the top symbol and the strip has moved past
                // its edge by more than height/basestepx. Phase 1 uses 4 (25 px on a 100 px reel)
                // and phase 3 uses 12 (8 px).
                if (movestep % 2 == 1) {
                    if (listbeginpos0 == anspos) {//返回上边
                        basestepx = (int)(movesteps[1] + (movestep / 2) * movesteps[0]);
                        if (everypos0 > ((int)(showsize.y / basestepx))) {
                            // Rebases on the wrapped offset and restarts the phase clock, so the
                            // next phase measures its travel from here.
                            offsety = offsety % (int)(showsize.y * showposlist.Length);
                            startoffsety = offsety;
                            startmovetime = gametime.nowgametime;
                            movestep++;
                            if (movespeed != 8) {
                                Debug.Log("1movestep++:" + movestep + "," + gametime.nowgametime);
                            }
                        }
                    }
                }
                else if (movestep % 2 == 0) {//向下
                    // A backward phase ends after moving more than height/basestepx: 25 px in
                    // phase 2 and 8 px in phase 4.
                    offsety = startoffsety - (int)((passtime) * addmovey);
                    basestepx = (int)(movesteps[1] + (movestep / 2 - 1)* movesteps[0]);
                    if ((int)((passtime) * addmovey) > ((int)(showsize.y / basestepx))) {
                        // From phase 4 on, the reel snaps so anspos sits exactly at the top and
                        // parks; phase 2 moves on to phase 3 instead.
                        if (movestep >= movesteps[1]) {//停掉位置
                            startoffsety = anspos * (int)(showsize.y);
                            startmovetime = 0;
                            movestep = 0;
                            offsety = startoffsety;
                            if (movespeed != 8)
                            {
                                Debug.Log("end:" + movestep + "," + gametime.nowgametime);
                            }
                        }else
                        {
                            offsety = offsety % (int)(showsize.y * showposlist.Length);
                            startoffsety = offsety;
                            startmovetime = gametime.nowgametime;
                            movestep++;
                            if (movespeed != 8)
                            {
                                Debug.Log("2movestep++:" + movestep + "," + gametime.nowgametime);
                            }
                        }
                    }
                }
            }
            // Wraps into one strip length: with 100 px and 7 symbols, 730 becomes 30.
            offsety = offsety % (int)(showsize.y * showposlist.Length);
            // Phase 0 spins for 1 s, or is cut short at the first update when movespeed differs
            // from 8, then enters phase 1 from the current offset.
            if (movestep == 0 && startmovetime != 0) {
                showlightbox = 0;
                int checkstop = 0;
                if (passtime > 1.0f) {
                    checkstop = 1;
                }
                if (movespeed != 8) {
                    checkstop = 1;
                }
                if (checkstop > 0) {
                    startoffsety = offsety;
                    startmovetime = gametime.nowgametime;
                    movestep = 1;
                    if (movespeed != 8)
                    {
                        Debug.Log("start:" + movestep + "," + gametime.nowgametime);
                    }
                }
            }
        }
    }

    public int getbeginlistpos() {
        // Top symbol index: offsety 350 with 100 px symbols gives 3, and 750 gives 7, which wraps
        // to 0 for seven symbols.
        int listbeginpos = Mathf.Abs(offsety / (int)showsize.y);
        if (listbeginpos >= showposlist.Length) {
            listbeginpos = listbeginpos % showposlist.Length;
        }
        return listbeginpos;
    }

    /// <summary>
    /// scalevalue is a percentage: 90 on a 100 px reel gives addshowx -10, so the symbol is drawn
    /// 90 px wide from x = 5, centred.
    /// </summary>
    public void DoOnGUI(int scalevalue = 100) {
        int i = 0;
        if (showposlist != null && drawtexture != null) {
            Rect grouprect = new Rect(startpos.x, startpos.y, showsize.x, showsize.y);
            // The group clips drawing to the reel rect, so only the parts of the symbols inside it
            // show.
            GUI.BeginGroup(grouprect);
            int listbeginpos = getbeginlistpos();

            int everypos = offsety % (int)(showsize.y);

            float addshowx = showsize.x * scalevalue / 100.0f-showsize.x;
            float addshowy = showsize.y* scalevalue / 100.0f - showsize.y;
            // Draws the top symbol and one neighbour; when the strip rests on a symbol boundary
            // (everypos 0), the neighbour falls outside the group.
            for (i = 0; i < 2; i++) {
                int nowpos = listbeginpos + i;
                // A negative offset counts indices backwards with wraparound and stops after the
                // first symbol when aligned.
                if (offsety < 0) {
                    nowpos = (listbeginpos - i + showposlist.Length) % showposlist.Length;
                    if (drawtexture[nowpos] != null) {
                        if (scalevalue != 100)
                        {
                            GUI.DrawTexture(new Rect(-addshowx/2.0f, -addshowy / 2.0f + everypos + (i) * showsize.y, showsize.x+ addshowx, showsize.y+ addshowy), drawtexture[nowpos]);
                        }
                        else
                        {
                            GUI.DrawTexture(new Rect(0, 0 + everypos + (i) * showsize.y, showsize.x, showsize.y), drawtexture[nowpos]);
                        }
                        if (everypos == 0) { break; }
                    }
                }
                else {
                    // nowpos indexes drawtexture directly, so drawtexture needs at least
                    // showposlist.Length entries.
                    nowpos = listbeginpos + i;
                    nowpos = nowpos % showposlist.Length;
                    if (nowpos < 0) {
                        nowpos = showposlist.Length - 1;
                    }
                    if (drawtexture[nowpos] != null)
                    {
                        if (scalevalue != 100)
                        {
                            GUI.DrawTexture(new Rect(-addshowx / 2.0f, -addshowy / 2.0f + everypos + (i) * showsize.y, showsize.x + addshowx, showsize.y + addshowy), drawtexture[nowpos]);
                        }
                        else
                        {
                            GUI.DrawTexture(new Rect(0, 0 + everypos - (i) * showsize.y, showsize.x, showsize.y), drawtexture[nowpos]);
                        }
                    }
                }
            }
            GUI.EndGroup();
        }
    }
}
