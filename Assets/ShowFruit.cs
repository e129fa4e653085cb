/*
 * Drives a nine-reel slot board. It builds eight three-reel index triples over showfruitobj,
 * scores each triple or the whole board against the reels' anspos results, and marks winning reels
 * through their showlightbox flag. Once GetStops sees every reel stopped it stamps allstoptime,
 * and DoUpdate then swaps lit reels between states 1 and 2 every 0.3 s so they blink. DoOnGUI
 * reads the same flags to pulse-scale and frame lit reels and, in mode 0, to draw lines across
 * winning triples. DoStart fills lineboxpos and scalevalue, which the other methods read.
 */
using UnityEngine;

//显示水果的类
public class ShowFruit {
    public UnityEngine.Vector2 startpos = new UnityEngine.Vector2(40, 100);
    public Texture2D[] drawtexture;//显示的绘图资源集合
    public ShowFruitObj[] showfruitobj;//当前有的水果绘图对象
    public int[] lineboxpos;//水果组合对应的绘图位置
    /// <summary>
    /// Game time at which all reels were seen stopped, 0 until GetStops first sees that; DoUpdate
    /// moves it forward on each blink so the 0.3 s interval repeats, and only DoStart clears it
    /// back to 0.
    /// </summary>
    public float allstoptime;
    public int gamemode = 1;//游戏类型 1:水果 2:幸运
    /// <summary>
    /// Twenty pulse percentages for lit reels, filled by DoStart.
    /// </summary>
    public int[] scalevalue = new int[20];
    /// <summary>
    /// Game time when the current pulse began; 0 while no reel is in state 1.
    /// </summary>
    public float scaletime;
    public void DoStart() {
        int i;
        // The triples are built once, and only for a board of exactly nine reels; with any other
        // count lineboxpos stays null and neither check scores anything.
        if (lineboxpos == null && showfruitobj != null && showfruitobj.Length == 9) {
            // Triple n occupies entries 3n to 3n+2. Triple 0 is the one whose line DoOnGUI draws
            // with its upward branch.
            lineboxpos = new int[3 * 8];
            i = 0;
            lineboxpos[i * 3 + 0] = 6;
            lineboxpos[i * 3 + 1] = 4;
            lineboxpos[i * 3 + 2] = 2;
            i++;
            lineboxpos[i * 3 + 0] = 6;
            lineboxpos[i * 3 + 1] = 7;
            lineboxpos[i * 3 + 2] = 8;
            i++;
            lineboxpos[i * 3 + 0] = 3;
            lineboxpos[i * 3 + 1] = 4;
            lineboxpos[i * 3 + 2] = 5;
            i++;
            lineboxpos[i * 3 + 0] = 0;
            lineboxpos[i * 3 + 1] = 1;
            lineboxpos[i * 3 + 2] = 2;
            i++;

            lineboxpos[i * 3 + 0] = 0;
            lineboxpos[i * 3 + 1] = 4;
            lineboxpos[i * 3 + 2] = 8;
            i++;
            lineboxpos[i * 3 + 0] = 0;
            lineboxpos[i * 3 + 1] = 3;
            lineboxpos[i * 3 + 2] = 6;
            i++;
            lineboxpos[i * 3 + 0] = 1;
            lineboxpos[i * 3 + 1] = 4;
            lineboxpos[i * 3 + 2] = 7;
            i++;

            lineboxpos[i * 3 + 0] = 2;
            lineboxpos[i * 3 + 1] = 5;
            lineboxpos[i * 3 + 2] = 8;
            i++;

        }

        //创建数组存储每次缩放间隔的比例
        for (i = 0; i < 10; i++) {
            scalevalue[i] = 100 - i * 2;
        }
        for (i = 0; i < 10; i++) {
            scalevalue[10+i] = 80 + i * 2;
        }

        // Clears the all-stopped stamp so blinking waits for a fresh stop.
        allstoptime = 0;
    }
    //检查是否特殊组合
    public int CheckSpecAns() {
        // Whole-board check, tried in order: 10 when all nine results differ, 11+v when all nine
        // equal v, 20 when every result is 7 or 8, 21 when every result is below 4, else -1. The
        // first match wins, so nine 2s return 13 rather than 21, and nine 7s return 18 rather than
        // 20.
        int i = 0, j = 0;
        int k = 0;
        int tominpos = 10;
        // Modes 0 and 2 have no board-wide combinations.
        if (gamemode == 0) {
            return -1;
        }
        if (gamemode == 2)
        {
            return -1;
        }

        if (lineboxpos != null) {
            // tominpos keeps its starting 10 only if no reel shares its result with another, and
            // any duplicate sets it to -1. When the duplicate is the first reel compared, k is
            // still 0, so the outer loop stops as well.
            for (i = 0; i < 9; i++) {
                k = 0;
                for (j = 0; j < 9; j++) {
                    if (i != j) {
                        if (showfruitobj[i].anspos != showfruitobj[j].anspos) {
                            k += 1;
                        }else
                        {
                            tominpos = -1;
                            break;
                        }
                    }
                }
                if (k == 0) {
                    tominpos = -1;
                    break;
                }
            }
            if (tominpos < 0) {
                // Tries each value 0-8 in turn; tominpos stays at 11+i only when every reel holds
                // i.
                for (i = 0; i < 9; i++)
                {
                    tominpos = 11 + i;
                    for (j = 0; j < 9; j++) {
                        if (showfruitobj[j].anspos != i) {
                            tominpos = -1;
                            break;
                        }
                    }
                    if (tominpos >= 0) {
                        break;
                    }
                }
                }
            if (tominpos < 0) {
                // Any mix of 7s and 8s across all nine reels gives 20.
                tominpos = 20;
                for (i = 0; i < 9; i++) {
                    if (showfruitobj[i].anspos != 7 && showfruitobj[i].anspos != 8) {
                        tominpos = -1;
                        break;
                    }
                }
            }
            if (tominpos < 0) {
                // Results all in the range 0 to 3 give 21.
                tominpos = 21;
                for (i = 0; i < 9; i++) {
                    if (showfruitobj[i].anspos >= 4) {
                        tominpos = -1;
                        break;
                    }
                }
            }
            // A match lights every reel, so the whole board blinks and pulses.
            if (tominpos >= 0) {
                for (i = 0; i < 9; i++) {
                    showfruitobj[i].showlightbox = 1;
                }
            }
        }
        return tominpos;
    }
    //检查满足的组合
    public int CheckLineAns(int linepos) {
        // Scores triple linepos by comparing neighbours left to right: first with middle, then
        // middle with third. The loop stops at the first pair that fails, so a run must start at
        // the triple's first reel. Returns run length*100 plus the first reel's result, for
        // example 4,4,4 gives 304, or -1 when the triple does not win.
        int i = 0;
        int checki = -1;
        if (lineboxpos != null) {
            int anscount = 0;
            int tominpos=0;
            for (i = 0; i < 2; i++) {
                // In mode 1 with at least nine textures, any two results of 7 or more pair up even
                // when unequal, and tominpos counts the mixed pairs. For example, 7,8,7 passes
                // both pairs with tominpos 2, and the result is 309.
                if (drawtexture.Length >= 9 && gamemode == 1 && showfruitobj[lineboxpos[linepos * 3 + i]].anspos >= 7 && showfruitobj[lineboxpos[linepos * 3 + i + 1]].anspos >= 7) {
                    anscount += 1;
                    if (showfruitobj[lineboxpos[linepos * 3 + i]].anspos != showfruitobj[lineboxpos[linepos * 3 + i + 1]].anspos)
                    {
                        tominpos += 1;
                    }
                    Debug.Log("linepos:"+ linepos + ",i:"+i + ",i+1:"+(i+1) +",findany7:"+ tominpos);
                }
                else if (showfruitobj[lineboxpos[linepos * 3 + i]].anspos == showfruitobj[lineboxpos[linepos * 3 + i + 1]].anspos) {
                    anscount += 1;
                }
                else { break; }
            }
            // One or two matching pairs become a run of 2 or 3 reels. With no pair at all, mode 0
            // still counts a first result of 0 as a run of 1.
            if (anscount > 0) {
                anscount += 1;
            }
            else if (gamemode == 0 && showfruitobj[lineboxpos[linepos * 3]].anspos == 0)
            {
                anscount += 1;
            }
            // Runs of three always win, and in mode 0 a first result of 0 wins at any length:
            // 0,0,5 gives 200 and 0,5,0 gives 100.
            if (anscount >= 3 || (showfruitobj[lineboxpos[linepos * 3]].anspos == 0 && gamemode == 0)) {
                checki = anscount *100 + showfruitobj[lineboxpos[linepos * 3]].anspos;
                if (gamemode == 1&& tominpos > 0)
                {
                    checki = anscount * 100 + 9;//全部7或者8
                }
                // Lights the reels that match the first reel's result, or all three when the run
                // mixed high values; in mode 0, 0,0,5 lights only the first two.
                for (i = 0; i < 3; i++) {
                    if (showfruitobj[lineboxpos[linepos * 3 + i]].anspos == showfruitobj[lineboxpos[linepos * 3]].anspos || tominpos > 0) {
                        showfruitobj[lineboxpos[linepos * 3 + i]].showlightbox = 1;
                    }
                }
            }
        }
        return checki;
    }
    //检查是否都已经停止
    public int GetStops() {
        // Counts reels whose startmovetime is 0, which ShowFruitObj.DoUpdate sets when a reel
        // parks. The first call that finds the full array stopped stamps allstoptime; a null slot
        // is never counted, so an array with a null entry never stamps it.
        int i = 0;
        int stops = 0;
        if (showfruitobj != null) {
            for (i = 0; i < showfruitobj.Length; i++) {
                if (showfruitobj[i] != null && showfruitobj[i].startmovetime == 0) {
                    stops++;
                }
            }
            if (allstoptime == 0 && stops == showfruitobj.Length) {
                allstoptime = gametime.nowgametime;
            }
        }
        return stops;
    }
    /// <summary>
    /// Counts DoUpdate calls made while a reel array is set.
    /// </summary>
    public int updatecount;
    /// <summary>
    /// Per-frame step: refresh the all-stopped stamp, blink lit reels, then advance every reel's
    /// motion.
    /// </summary>
    public void DoUpdate() {
        int i = 0;
        if (showfruitobj != null) {
            // Called here so allstoptime is stamped before the blink test below.
            int stops = GetStops();
            if (UnityEngine.Input.GetKeyUp("a")) {
            }
            
            // Every 0.3 s after the stop, 1+(2-v) turns state 1 into 2 and 2 back into 1. DoOnGUI
            // highlights only state 1, so lit reels blink.
            if (allstoptime != 0 && (gametime.nowgametime - allstoptime) > 0.3f) {
                for (i = 0; i < showfruitobj.Length; i++) {
                    if (showfruitobj[i] != null) {
                        if (showfruitobj[i].showlightbox > 0)
                        {
                            showfruitobj[i].showlightbox = 1 + (2 - showfruitobj[i].showlightbox);
                        }
                    }
                }
                allstoptime = gametime.nowgametime;
                // Puts every reel back at movespeed 8, the value at which ShowFruitObj.DoUpdate
                // keeps its full 1-second spin and writes no debug logs.
                for (i=0;i< showfruitobj.Length; i++)
                {
                    showfruitobj[i].movespeed = 8;
                }
            }
            for (i = 0; i < showfruitobj.Length; i++) {
                if (showfruitobj[i] != null) {
                    showfruitobj[i].DoUpdate();
                }
            }
            updatecount++;
        }
    }
    /// <summary>
    /// Draws each reel inside a background frame, pulses the reels in state 1 and lays a highlight
    /// frame over them, then in mode 0 draws lines across winning triples.
    /// </summary>
    public void DoOnGUI() {
        int i = 0;
        if (showfruitobj != null) {
            int showgroup = 0;
            // Pulsing starts only from mode 1; in mode 0 showgroup stays 0, so reels always draw
            // at 100%.
            if (gamemode >= 1) {
                for (i = 0; i < showfruitobj.Length; i++) {
                    if (showfruitobj[i] != null) {
                        if (showfruitobj[i].showlightbox == 1) {
                            showgroup = 1;
                            break;
                        }
                    }
                }
            }
            // scaletime restarts whenever no reel is in state 1, so each blink phase begins its
            // pulse at scalevalue[0].
            if (showgroup == 0) {
                scaletime = 0;
            }else {
                if (scaletime == 0) {
                    scaletime = gametime.nowgametime;
                }
            }
            // The index moves every 0.02 s through the 20 entries, one cycle per 0.4 s. For
            // example, 0.27 s after scaletime gives 27 % 40 = 27, then 27 / 2 = 13, which is scale
            // 86.
            int scaleindex = (int)((gametime.nowgametime - scaletime) * 100.0f);

            scaleindex = scaleindex %  (scalevalue.Length*2);
            scaleindex = scaleindex / 2;
            for (i = 0; i < showfruitobj.Length; i++) {
                if (showfruitobj[i] != null) {
                    if (gamedata.gamedatapic[2] != null) {
                        // The frame is 24 px larger than the reel and shifted 10 px up and left of
                        // it: a 100 px reel at (40,430) gets the rect (30,420,124,124).
                        int showboxadd = 12;
                        GUI.DrawTexture(new Rect(showfruitobj[i].startpos.x - showboxadd+2, showfruitobj[i].startpos.y - showboxadd+2, showfruitobj[i].showsize.x + showboxadd * 2, showfruitobj[i].showsize.y + showboxadd * 2), gamedata.gamedatapic[2]);
                    }
                    if (showgroup == 1 && gamemode >= 1) {
                        if (showfruitobj[i].showlightbox == 1) {
                            showfruitobj[i].DoOnGUI(scalevalue[scaleindex]);
                        }else
                        {
                            showfruitobj[i].DoOnGUI(100);
                        }
                    }
                    else {
                        showfruitobj[i].DoOnGUI(100);
                    }
                    // The highlight frame is drawn after the reel, so it lies on top.
                    if (showfruitobj[i].showlightbox == 1 && gamedata.gamedatapic[3] != null) {
                        int showboxadd = 12;
                        GUI.DrawTexture(new Rect(showfruitobj[i].startpos.x - showboxadd + 2, showfruitobj[i].startpos.y - showboxadd + 2, showfruitobj[i].showsize.x + showboxadd * 2, showfruitobj[i].showsize.y + showboxadd * 2), gamedata.gamedatapic[3]);
                    }
                }
            }
            if (gamemode == 0) {
                int drawline = 0;
                // A triple gets a line when its first reel is lit with result 0, which wins on its
                // own in mode 0, or when all three of its reels are lit.
                for (i = 0; i < lineboxpos.Length / 3; i++) {
                    if ((showfruitobj[lineboxpos[i * 3]].anspos == 0 && showfruitobj[lineboxpos[i * 3]].showlightbox == 1) || (showfruitobj[lineboxpos[i * 3]].showlightbox == 1 && showfruitobj[lineboxpos[i * 3+1]].showlightbox==1 && showfruitobj[lineboxpos[i * 3+2]].showlightbox == 1)) {
                        Vector2 pos0;
                        Vector2 pos1;
                        // The line runs at mid-height from the first reel's left edge to the third
                        // reel's right edge.
                        if (showfruitobj[lineboxpos[i * 3]].startpos.y == showfruitobj[lineboxpos[i * 3 + 2]].startpos.y) {//横着连线
                            drawline = 1;
                            pos0 = new Vector2(showfruitobj[lineboxpos[i * 3]].startpos.x, showfruitobj[lineboxpos[i * 3]].startpos.y + showfruitobj[lineboxpos[i * 3]].showsize.y / 2.0f);
                            pos1 = new Vector2(showfruitobj[lineboxpos[i * 3 + 2]].startpos.x + showfruitobj[lineboxpos[i * 3 + 2]].showsize.x, showfruitobj[lineboxpos[i * 3 + 2]].startpos.y + showfruitobj[lineboxpos[i * 3 + 2]].showsize.y / 2.0f);
                        }else if (showfruitobj[lineboxpos[i * 3]].startpos.x == showfruitobj[lineboxpos[i * 3 + 2]].startpos.x) {//竖着连线
                            // The line runs from the top centre of the first reel to the bottom
                            // centre of the third.
                            drawline = 2;
                            pos0 = new Vector2(showfruitobj[lineboxpos[i * 3]].startpos.x + showfruitobj[lineboxpos[i * 3]].showsize.x/2.0f, showfruitobj[lineboxpos[i * 3]].startpos.y);
                            pos1 = new Vector2(showfruitobj[lineboxpos[i * 3 + 2]].startpos.x + showfruitobj[lineboxpos[i * 3 + 2]].showsize.x / 2.0f, showfruitobj[lineboxpos[i * 3 + 2]].startpos.y + showfruitobj[lineboxpos[i * 3 + 2]].showsize.y);
                        }
                        else if(i==0) {//向上连线
                            // For triple 0 the line runs from the third reel's top-right corner to
                            // the first reel's bottom-left corner.
                            drawline = 3;
                            pos1 = new Vector2(showfruitobj[lineboxpos[i * 3]].startpos.x, showfruitobj[lineboxpos[i * 3]].startpos.y + showfruitobj[lineboxpos[i * 3]].showsize.y);
                            pos0 = new Vector2(showfruitobj[lineboxpos[i * 3 + 2]].startpos.x + showfruitobj[lineboxpos[i * 3 + 2]].showsize.x, showfruitobj[lineboxpos[i * 3 + 2]].startpos.y);
                        }else {//向下连线
                            // For the other diagonal the line runs from the first reel's top-left
                            // corner to the third reel's bottom-right corner.
                            drawline = 4;
                            pos0 = new Vector2(showfruitobj[lineboxpos[i * 3]].startpos.x, showfruitobj[lineboxpos[i * 3]].startpos.y);
                            pos1 = new Vector2(showfruitobj[lineboxpos[i * 3 + 2]].startpos.x + showfruitobj[lineboxpos[i * 3 + 2]].showsize.x, showfruitobj[lineboxpos[i * 3 + 2]].startpos.y + showfruitobj[lineboxpos[i * 3 + 2]].showsize.y);
                        }

                        // A wide green stroke is drawn first, then a thin white one over it.
                        DrawLine.DoDrawLine(pos0, pos1, Color.green, 9);
                        DrawLine.DoDrawLine(pos0, pos1, Color.white, 2);
                    }
                }
            }
        }
    }
}
