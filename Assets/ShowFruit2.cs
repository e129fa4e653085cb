/*
 * Runs a single-row reel round against an AI result. DoOnGUI draws the texture for aianspos at
 * startpos, and the two check methods compare the reels' anspos values with aianspos and
 * playerchoosepos. Winning reels get showlightbox 1, and DoUpdate swaps them between states 1 and
 * 2 every 0.3 s once GetStops has stamped allstoptime. DoOnGUI pulses and frames reels in state 1
 * using scalevalue, which DoStart fills.
 */
using UnityEngine;

//显示水果的类(2代)
public class ShowFruit2
{
    public UnityEngine.Vector2 startpos = new UnityEngine.Vector2(40, 100);
    public Texture2D[] drawtexture;//显示的绘图资源集合
    public ShowFruitObj[] showfruitobj;//当前有的水果绘图对象


    public int[] scalevalue = new int[20];
    public float allstoptime;
    public float scaletime;
    /// <summary>
    /// Both checks and DoOnGUI need this below drawtexture.Length; otherwise the checks return -1
    /// and no AI texture is drawn.
    /// </summary>
    public int aianspos;//ai的结果
    /// <summary>
    /// Index of the reel the player picked; CheckLineAns scores only that reel.
    /// </summary>
    public int playerchoosepos;//玩家的选择结果
    public void DoStart()
    {
        int i;
        //创建数组存储每次缩放间隔的比例
        for (i = 0; i < 10; i++)
        {
            // Same pulse table as ShowFruit: 100 down to 82, then 80 up to 98.
            scalevalue[i] = 100 - i * 2;
        }
        for (i = 0; i < 10; i++)
        {
            scalevalue[10 + i] = 80 + i * 2;
        }

        allstoptime = 0;
    }

        //检查是否都已经停止
    public int GetStops()
    {
        // Counts parked reels and stamps allstoptime the first time the whole array is stopped; a
        // null slot keeps it from ever stamping.
        int i = 0;
        int stops = 0;
        if (showfruitobj != null)
        {
            for (i = 0; i < showfruitobj.Length; i++)
            {
                if (showfruitobj[i] != null && showfruitobj[i].startmovetime == 0)
                {
                    stops++;
                }
            }
            if (allstoptime == 0 && stops == showfruitobj.Length)
            {
                allstoptime = gametime.nowgametime;
            }
        }
        return stops;
    }

    public void DoUpdate()
    {
        int i = 0;
        if (showfruitobj != null)
        {
            // Every 0.3 s after the stop, lit reels swap between states 1 and 2 and the stamp
            // moves forward. Unlike ShowFruit, movespeed is left as it is.
            if (allstoptime != 0 && (gametime.nowgametime - allstoptime) > 0.3f)
            {
                for (i = 0; i < showfruitobj.Length; i++)
                {
                    if (showfruitobj[i] != null)
                    {
                        if (showfruitobj[i].showlightbox > 0)
                        {
                            showfruitobj[i].showlightbox = 1+ (2 - showfruitobj[i].showlightbox);
                        }
                    }
                }
                allstoptime = gametime.nowgametime;
            }
            for (i = 0; i < showfruitobj.Length; i++)
            {
                if (showfruitobj[i] != null)
                {
                    showfruitobj[i].DoUpdate();
                }
            }
        }
    }
    //检查不特殊游戏特殊组合
    public int CheckSpecLineAns() {
        // Scans every run of three neighbouring reels; a run with one shared result lights all
        // reels and returns that result. The loop keeps going, so the last matching run decides:
        // results 2,2,2,5,5,5 return 5. An array of fewer than three reels never matches.
        int i = 0;
        int j = 0;
        int bingo = -1;
        if (showfruitobj != null  && aianspos< drawtexture.Length)
        {
            for (i = 0; i < showfruitobj.Length-2; i++)
            {
                if (showfruitobj[i] != null && showfruitobj[i].anspos == showfruitobj[i+1].anspos && showfruitobj[i + 2].anspos == showfruitobj[i + 1].anspos)
                {
                    for (j = 0; j < showfruitobj.Length; j++)
                    {
                        showfruitobj[j].showlightbox = 1;
                    }
                    bingo = showfruitobj[i].anspos;
                }
            }
        }

        return bingo;
    }


    //检查不特殊游戏的单条线组合
    public int CheckLineAns()
    {
        // Wins only when the reel at playerchoosepos shows a result of at least aianspos. With
        // aianspos 3, picking reel 2 showing 5 lights it and returns 5, while showing 2 returns
        // -1.
        int i = 0;
        int bingo = -1;
        if (showfruitobj != null && aianspos < drawtexture.Length)
        {
            for (i = 0; i < showfruitobj.Length; i++)
            {
                if (showfruitobj[i] != null && showfruitobj[i].anspos >= aianspos&& playerchoosepos==i)
                {
                    showfruitobj[i].showlightbox = 1;
                    bingo = showfruitobj[i].anspos;
                }
            }
        }
        return bingo;
    }

    public void DoOnGUI()
    {
        int i = 0;
        if (showfruitobj != null)
        {
            // The AI result texture is drawn at startpos, at the size of reel 0.
            if (aianspos < drawtexture.Length && showfruitobj[0] != null)
            {
                GUI.DrawTexture(new Rect(startpos.x, startpos.y, showfruitobj[0].showsize.x, showfruitobj[0].showsize.y), drawtexture[aianspos]);
            }

            for (i = 0; i < showfruitobj.Length; i++)
            {
                if (showfruitobj[i] != null)
                {
                }
            }
            // Same pulse and frame drawing as ShowFruit.DoOnGUI, but with no mode check and no
            // winning lines.
            int showgroup = 0;
            for (i = 0; i < showfruitobj.Length; i++)
            {
                if (showfruitobj[i] != null)
                {
                    if (showfruitobj[i].showlightbox == 1)
                    {
                        showgroup = 1;
                        break;
                    }
                }
            }

            if (showgroup == 0)
            {
                scaletime = 0;
            }
            else
            {
                if (scaletime == 0)
                {
                    scaletime = gametime.nowgametime;
                }
            }
            // The pulse index moves every 0.02 s over the 20 scalevalue entries.
            int scaleindex = (int)((gametime.nowgametime - scaletime) * 100.0f);

            scaleindex = scaleindex % (scalevalue.Length * 2);
            scaleindex = scaleindex / 2;

            for (i = 0; i < showfruitobj.Length; i++)
            {
                if (showfruitobj[i] != null)
                {
                    if (gamedata.gamedatapic[2] != null)
                    {
                        int showboxadd = 12;
                        GUI.DrawTexture(new Rect(showfruitobj[i].startpos.x - showboxadd + 2, showfruitobj[i].startpos.y - showboxadd + 2, showfruitobj[i].showsize.x + showboxadd * 2, showfruitobj[i].showsize.y + showboxadd * 2), gamedata.gamedatapic[2]);
                    }
                    if (showgroup == 1)
                    {
                        if (showfruitobj[i].showlightbox == 1)
                        {
                            showfruitobj[i].DoOnGUI(scalevalue[scaleindex]);
                        }
                        else
                        {
                            showfruitobj[i].DoOnGUI(100);
                        }
                    }
                    else
                    {
                        showfruitobj[i].DoOnGUI(100);
                    }
                    // The highlight frame over lit reels is drawn after the reel, so it lies on
                    // top.
                    if (showfruitobj[i].showlightbox == 1 && gamedata.gamedatapic[3] != null)
                    {
                        int showboxadd = 12;
                        GUI.DrawTexture(new Rect(showfruitobj[i].startpos.x - showboxadd + 2, showfruitobj[i].startpos.y - showboxadd + 2, showfruitobj[i].showsize.x + showboxadd * 2, showfruitobj[i].showsize.y + showboxadd * 2), gamedata.gamedatapic[3]);
                    }
                }
            }
        }
    }
}
