using System;
using UnityEngine;

/// <summary>
/// As a [Serializable] class its public instance fields can be stored by Unity's serializer; the
/// static fields are shared by every instance and carry no per-menu data.
/// </summary>
[Serializable]
public class GameMenuObj : object
{
    /// <summary>
    /// Ten picture-font renderers indexed by labelpicfont; a label whose labelpicfont is 0 or more
    /// and whose slot here is non-null is drawn through that renderer's show method instead of as
    /// text, so labelpicfont must stay below 10.
    /// </summary>
    public NumberPic[] shownumberpic;

    /// <summary>
    /// Shared by all menus: game time of the last accepted mode-4 press in CheckButton2; styled
    /// single-press and repeat buttons report nothing while less than 0.5 seconds have passed since
    /// it.
    /// </summary>
    [NonSerialized]
    public static float specbtnpushtime;

    /// <summary>
    /// Shared timestamp of the last pointer sample used for mouse-driven vertical scrolling in
    /// Show; 0 means no sample has been taken, and it is reset to 0 whenever CheckTouchPos reports
    /// no press.
    /// </summary>
    [NonSerialized]
    public static float checkscrollmousetime;

    /// <summary>
    /// Number of base picture slots, set to 30 by the static constructor; sizes baserect and
    /// basepic.
    /// </summary>
    [NonSerialized]
    public static int GameMenuObj_MaxBasePics;

    /// <summary>
    /// Number of button slots, set to 500 by the static constructor; sizes every per-button array,
    /// with btnpic holding three entries per button.
    /// </summary>
    [NonSerialized]
    public static int GameMenuObj_MaxBtns;

    /// <summary>
    /// Number of label slots, set to 500 by the static constructor; sizes every per-label array and
    /// bounds the label loops in Show.
    /// </summary>
    [NonSerialized]
    public static int GameMenuObj_MaxLabels;

    /// <summary>
    /// Background rectangles; the one at showbasepicpos supplies the origin that every button and
    /// label rect is offset by, and baserect[0] is also the area used for the outside-tap test and
    /// for drag hit areas.
    /// </summary>
    public Rect[] baserect;

    /// <summary>
    /// Background pictures parallel to baserect; a null entry at showbasepicpos means no background
    /// is drawn, but buttons and labels are still placed relative to its rect.
    /// </summary>
    public Texture2D[] basepic;

    /// <summary>
    /// Index into baserect/basepic of the background to draw; it must be below
    /// GameMenuObj_MaxBasePics because Show indexes both arrays with it unchecked.
    /// </summary>
    public int showbasepicpos;

    /// <summary>
    /// Button rectangles relative to the base origin, default (8, 8, 64, 24); a width of 0 turns
    /// off hit testing for that button.
    /// </summary>
    public Rect[] btnrect;

    /// <summary>
    /// Optional second hot area per button, relative to the base origin, tested with
    /// CheckMobileTouch2 when checkbtnrect2 for that button is above 0.
    /// </summary>
    public Rect[] btnrect2;

    public Rect[] btnrect3;

    /// <summary>
    /// Per-button game time of the last press, which drives the short grow-and-shrink pulse in
    /// CheckButton2; 0 means no pulse is running.
    /// </summary>
    public float[] btnrect3time;

    /// <summary>
    /// Per-button tint, default white; when it differs from defcolor it goes to GUI.contentColor
    /// for buttons with text, or to GUI.color (tinting the picture) for buttons without text.
    /// </summary>
    public Color[] btncolor;

    /// <summary>
    /// Three textures per button at index i*3: normal (+0), hover (+1) and active (+2); a missing
    /// hover picture falls back to the normal one, and a missing active picture falls back to
    /// hover.
    /// </summary>
    public Texture2D[] btnpic;

    /// <summary>
    /// Button captions, default empty; a slot with an empty caption and no normal picture is
    /// skipped entirely by Show.
    /// </summary>
    public string[] btnstr;

    /// <summary>
    /// Setting 1 makes a button draw-only: its picture and centered caption are drawn, with no hit
    /// test.
    /// </summary>
    public int[] dontcheckbtn;

    /// <summary>
    /// Per-button press mode read by CheckButton2: 0 or 2 gives a single-press GUI.Button, 4 draws
    /// the button by hand and tests it with CheckMobileTouch4, and any other value uses
    /// GUI.RepeatButton throttled to one report per 0.2 seconds.
    /// </summary>
    public int[] checkbtnmode;

    /// <summary>
    /// Second-area mode: 1 makes a hit in btnrect2 set pushbtnid2 and clear pushbtnid; 2 makes
    /// btnrect2 set pushbtnid while hit and clear it again when no longer hit.
    /// </summary>
    public int[] checkbtnrect2;

    /// <summary>
    /// Nonzero marks a button as able to start a drag and to receive one through CheckBtnDrag.
    /// </summary>
    public int[] candragbtn;

    /// <summary>
    /// Label rectangles relative to the base origin, default (0, 0, 64, 24).
    /// </summary>
    public Rect[] labelrect;

    /// <summary>
    /// Label texts; for editable labels (labelmode not 0) Show overwrites the entry each pass with
    /// the value returned by the text control, so it doubles as the input buffer.
    /// </summary>
    public string[] labelstr;

    /// <summary>
    /// Label colors, applied to both GUI.color and GUI.contentColor while that label is drawn.
    /// </summary>
    public Color[] labelcolor;

    /// <summary>
    /// Label alignment: 1 is middle-center, 2 is right-aligned (upper-right in the fixed loop,
    /// middle-right in the scroll and tail loops for plain labels), 0 leaves the skin's alignment
    /// as it is.
    /// </summary>
    public int[] labelcenter;

    /// <summary>
    /// Label kind: 0 is static text; a negative value is a password field with maximum length
    /// -labelmode; 1 to 9999999 is a single-line field with that maximum length; 10000000 or more
    /// is a text area whose maximum length is labelmode % 10000000, so 10000200 gives a text area
    /// of at most 200 characters.
    /// </summary>
    public int[] labelmode;

    /// <summary>
    /// Per-label font size, default 16, applied to the label skin and, for editable labels, the
    /// text field skin, and used as the glyph height for picture fonts.
    /// </summary>
    public int[] labelfontsize;

    /// <summary>
    /// Label drawing style: 0 or more picks a shownumberpic renderer; -2 draws with MakeStroke2, -3
    /// bold MakeStroke, -4 bold MakeStroke2, and other values, including the default -1, use
    /// MakeStroke.
    /// </summary>
    public int[] labelpicfont;

    /// <summary>
    /// Font pushed into the skin's label, button and text field styles on each Show; it is taken
    /// from gamedata.labelfont the first time Show finds it null.
    /// </summary>
    public Font labelfont;

    /// <summary>
    /// Scroll view offset used when menutype is 1; x is driven by drag, snap and inertia, and y by
    /// vertical drags.
    /// </summary>
    public Vector2 scrollPosition;

    /// <summary>
    /// Shared last pointer position for mouse vertical scrolling; (-1, -1) means no sample.
    /// </summary>
    [NonSerialized]
    public static Vector2 oldscrollmouse;

    /// <summary>
    /// Visible window of the scroll region relative to the base origin; it is the view rect of the
    /// scroll view and the window used to cull items above or below it.
    /// </summary>
    public Rect labarviewrect;

    /// <summary>
    /// Full content area of the scroll region relative to the base origin; its height minus
    /// labarviewrect's height is the largest vertical scroll allowed.
    /// </summary>
    public Rect labarallrect;

    /// <summary>
    /// Focus band for horizontal scrolling relative to the base origin; a nonzero width turns on
    /// horizontal drag, snap and fling and pads the content rect by 50 on each side, and with
    /// labarscalesize 1 it also enlarges buttons near its center.
    /// </summary>
    public Rect labarscalerect;

    /// <summary>
    /// Setting 1 (the default) lets labarscalerect scale buttons by their distance from its center.
    /// </summary>
    public int labarscalesize;

    /// <summary>
    /// First button and label index drawn inside the scroll region; lower indices are drawn as
    /// fixed items, and for menutype 0 Show overwrites it with the Max counts so that everything is
    /// fixed.
    /// </summary>
    public int labarbegindatapos;

    /// <summary>
    /// Number of items in the scroll region, default 10; Show clamps it to GameMenuObj_MaxLabels.
    /// </summary>
    public int labarbegindatas;

    /// <summary>
    /// Shared blank texture loaded once from Resources under the current language folder and set as
    /// every background state of the text field style.
    /// </summary>
    [NonSerialized]
    public static Texture2D emptypic;

    /// <summary>
    /// Setting 1 turns off button hit tests (buttons with pictures are still drawn), mouse input in
    /// the touch helpers, editable fields in the fixed label loop, and the outside-tap check.
    /// </summary>
    public int alldontcheckbtn;

    /// <summary>
    /// Nonzero hides the scroll region and every item from labarbegindatapos upward when menutype
    /// is 1, since both are drawn only inside that block.
    /// </summary>
    public int dontshowlabar;

    /// <summary>
    /// 0 draws every button and label as a fixed item; 1 adds the scroll region.
    /// </summary>
    public int menutype;

    /// <summary>
    /// Set to 1 for one Show pass when a release outside baserect[0] happened more than 0.2 seconds
    /// earlier and no button was pressed since; requires checkoutrect 1.
    /// </summary>
    public int pushoutmenu;

    [NonSerialized]
    public static float pushstarttime;

    [NonSerialized]
    public static float pushendtime;

    [NonSerialized]
    public static Vector2 pushstartpos;

    [NonSerialized]
    public static Vector2 pushendpos;

    /// <summary>
    /// Game time of the last release or touch outside baserect[0]; 0 when none is pending.
    /// </summary>
    public float pusheoutmenutime;

    /// <summary>
    /// Cleared at each outside-tap check, and set to 1 only when pushemptytime has been set more
    /// than 0.2 seconds earlier.
    /// </summary>
    public int pushempty;

    /// <summary>
    /// Pending time for pushempty; Show only ever resets it to 0.
    /// </summary>
    public float pushemptytime;

    /// <summary>
    /// 1-based index of the first button pressed; 0 means none, and once it is set later presses
    /// are ignored, and Show stops drawing the menu unless closetype is 1, until the caller clears
    /// it.
    /// </summary>
    public int pushbtnid;

    /// <summary>
    /// 1-based index of the last button whose second area fired in checkbtnrect2 mode 1.
    /// </summary>
    public int pushbtnid2;

    /// <summary>
    /// 1-based index of a styled button that the pointer moved over while pressed, with the
    /// movement in movebtnretpos; only set while it and pushbtnid are 0, so the caller must clear
    /// it.
    /// </summary>
    public int pushmovebtnid;

    /// <summary>
    /// 1-based index of the button under the pointer when a double tap completed.
    /// </summary>
    public int pushdoublebtnid;

    /// <summary>
    /// Absolute game time after which Show stops drawing; 0 means no limit.
    /// </summary>
    public float closetime;

    /// <summary>
    /// Game time when the menu first drew after being hidden; the outside-tap check waits 0.3
    /// seconds from it, and it returns to 0 whenever the menu is hidden or has slid off-screen.
    /// </summary>
    public float showtime;

    /// <summary>
    /// 2 hides the menu; 1 keeps it drawing after a press and is required for mode-4 buttons to
    /// report presses.
    /// </summary>
    public int closetype;

    /// <summary>
    /// Outline color passed to the stroke drawers; any color other than opaque black also makes
    /// editable text bold.
    /// </summary>
    public Color sidecolor;

    /// <summary>
    /// Content color reset to white on every Show and restored before each item.
    /// </summary>
    public Color defcontentcolor;

    /// <summary>
    /// GUI tint reset to white on every Show and restored before each item; btncolor entries equal
    /// to it mean no tint.
    /// </summary>
    public Color defcolor;

    /// <summary>
    /// Current horizontal animation offset copied from menuoffsetobjx; every element is shifted by
    /// it in addition to the base picture's corner.
    /// </summary>
    public int offsetx;

    /// <summary>
    /// Current vertical animation offset copied from menuoffsetobjy.
    /// </summary>
    public int offsety;

    /// <summary>
    /// Base picture scale in percent, from menuscaleobj; 0 means unscaled, and only the base
    /// picture is scaled.
    /// </summary>
    public int scalevalue;

    /// <summary>
    /// Horizontal offset animation; Show calls Update on it only while its alltime is nonzero and
    /// copies nowoffset into offsetx on every pass.
    /// </summary>
    public moveoffseobj menuoffsetobjx;

    /// <summary>
    /// Vertical offset animation, handled like menuoffsetobjx.
    /// </summary>
    public moveoffseobj menuoffsetobjy;

    /// <summary>
    /// Scale animation, handled like menuoffsetobjx, feeding scalevalue.
    /// </summary>
    public moveoffseobj menuscaleobj;

    public int debugmode;

    /// <summary>
    /// Setting 1 turns on the outside-tap detection that sets pushoutmenu.
    /// </summary>
    public int checkoutrect;

    /// <summary>
    /// Seconds a button must be held before it counts as dragged, default 0.3.
    /// </summary>
    public float dragchecktime;

    /// <summary>
    /// Game time when the current drag hold began.
    /// </summary>
    public float nowdragbtnidtime;

    /// <summary>
    /// 1-based index of the button being held for a drag; 0 when none.
    /// </summary>
    public int nowdragbtnid;

    /// <summary>
    /// Source of the last drag that passed over a drag target; cleared at the start of Show while a
    /// drag is active, so after a release it keeps its value until a new drag starts.
    /// </summary>
    public int nowdragsrcbtnid;

    /// <summary>
    /// Target button of that drag; cleared together with nowdragsrcbtnid.
    /// </summary>
    public int nowdragdesbtnid;

    /// <summary>
    /// Game time of the last repeat-button report; repeats less than 0.2 seconds after it are
    /// dropped.
    /// </summary>
    public float lastpushbtntime;

    /// <summary>
    /// 1 while the pointer is held after its first frame, 0 once released; kept by
    /// CheckTouchScroll.
    /// </summary>
    public int touchmode;

    /// <summary>
    /// Game time of the latest frame with the pointer held; zeroed when a touch ends as a tap.
    /// </summary>
    public float touchmodezerotime;

    /// <summary>
    /// Game time of the last tap release, used to time double taps; 0 when none.
    /// </summary>
    public float touchmodezerotime2;

    /// <summary>
    /// Double-tap state: 0 none, 1 a second press began within 0.5 seconds and 20 units of the last
    /// tap, 2 that press was released in time; Show consumes 2 when it sets pushdoublebtnid.
    /// </summary>
    public int nowdoubleclick;

    /// <summary>
    /// Last pointer position in scaled coordinates, as stored by CheckTouchScroll.
    /// </summary>
    public Vector2 touchpos;

    /// <summary>
    /// Position where the current or last press began; a release within 20 units of it on both axes
    /// counts as a tap.
    /// </summary>
    public Vector2 touchposbegin;

    /// <summary>
    /// scrollPosition at the moment the press began, so that a held drag can place the scroll
    /// directly from the finger's total movement.
    /// </summary>
    public Vector2 touchbeginscrollpos;

    /// <summary>
    /// Game time the press began; also divides the accumulated movement when the press ends, and is
    /// then reset to 0.
    /// </summary>
    public float touchbegintime;

    /// <summary>
    /// Time of the last inertia step; steps run only when more than 0.025 seconds have passed.
    /// </summary>
    public float notouchmovetime;

    /// <summary>
    /// Last time one frame moved more than 20 units; nonzero at release selects the fling snap
    /// path.
    /// </summary>
    public float touchmovefasttime;

    /// <summary>
    /// Accumulated horizontal movement used as scroll velocity for fling and inertia; only x is
    /// used for motion.
    /// </summary>
    public Vector2 touchmove;

    /// <summary>
    /// The skin's Label style, fetched on each Show; its alignment is changed per item and restored
    /// from oldalignment.
    /// </summary>
    public GUIStyle labelStyle;

    /// <summary>
    /// Boxed TextAnchor of labelStyle taken once per Show, cast back to restore alignment after
    /// centered or right-aligned items.
    /// </summary>
    public object oldalignment;

    /// <summary>
    /// 1 between a MouseDown and a MouseUp event seen by Show, so the touch helpers treat the mouse
    /// as held even when Input.GetMouseButton does not.
    /// </summary>
    public int pushmousedown;

    /// <summary>
    /// 1 on the Show pass where pushmousedown changed.
    /// </summary>
    public int pushmousechange;

    /// <summary>
    /// Movement returned by CheckTouchScroll on the pass that set pushmovebtnid.
    /// </summary>
    public Vector2 movebtnretpos;

    /// <summary>
    /// Snap positions for the horizontal scroll; the searches assume ascending x, and the fling
    /// path reads entries 0 and 1, so at least two are needed; null turns snapping off.
    /// </summary>
    public Vector2[] autoscrollmovepos;

    /// <summary>
    /// Index of the snap position being moved to, or -1 when none.
    /// </summary>
    public int autoscrollmovepos2;

    /// <summary>
    /// Text describing the last fling computation.
    /// </summary>
    public string debugstr;

    /// <summary>
    /// Sizes every array from the static Max counts and fills defaults; fields not set here, such
    /// as labelmode and checkbtnmode, start at 0 from array creation.
    /// </summary>
    public GameMenuObj() : base()
    {
        // All ten picture-font slots start null, so labels fall back to stroked text until a
        // renderer is assigned.
        this.shownumberpic = new NumberPic[10];
        this.baserect = new Rect[GameMenuObj.GameMenuObj_MaxBasePics];
        this.basepic = new Texture2D[GameMenuObj.GameMenuObj_MaxBasePics];
        this.btnrect = new Rect[GameMenuObj.GameMenuObj_MaxBtns];
        this.btnrect2 = new Rect[GameMenuObj.GameMenuObj_MaxBtns];
        this.btnrect3 = new Rect[GameMenuObj.GameMenuObj_MaxBtns];
        this.btnrect3time = new float[GameMenuObj.GameMenuObj_MaxBtns];
        this.btncolor = new Color[GameMenuObj.GameMenuObj_MaxBtns];
        // Three texture slots per button, reached as i*3+0, +1 and +2.
        this.btnpic = new Texture2D[GameMenuObj.GameMenuObj_MaxBtns * 3];
        this.btnstr = new string[GameMenuObj.GameMenuObj_MaxBtns];
        this.dontcheckbtn = new int[GameMenuObj.GameMenuObj_MaxBtns];
        this.checkbtnmode = new int[GameMenuObj.GameMenuObj_MaxBtns];
        this.checkbtnrect2 = new int[GameMenuObj.GameMenuObj_MaxBtns];
        this.candragbtn = new int[GameMenuObj.GameMenuObj_MaxBtns];
        this.labelrect = new Rect[GameMenuObj.GameMenuObj_MaxLabels];
        this.labelstr = new string[GameMenuObj.GameMenuObj_MaxLabels];
        this.labelcolor = new Color[GameMenuObj.GameMenuObj_MaxLabels];
        this.labelcenter = new int[GameMenuObj.GameMenuObj_MaxLabels];
        this.labelmode = new int[GameMenuObj.GameMenuObj_MaxLabels];
        this.labelfontsize = new int[GameMenuObj.GameMenuObj_MaxLabels];
        this.labelpicfont = new int[GameMenuObj.GameMenuObj_MaxLabels];
        this.scrollPosition = Vector2.zero;
        this.labarviewrect = new Rect(0, 0, 0, 0);
        this.labarallrect = new Rect(0, 0, 0, 0);
        this.labarscalerect = new Rect(0, 0, 0, 0);
        // Scale-by-focus on, scroll region starting at index 1 and ten items long.
        this.labarscalesize = 1;
        this.labarbegindatapos = 1;
        this.labarbegindatas = 10;
        // Opaque black through GetColor's 0 to 255 scale, which makes stroked text use a black
        // outline and leaves editable text not bold.
        this.sidecolor = this.GetColor(0, 0, 0, 255);
        this.menuoffsetobjx = new moveoffseobj();
        this.menuoffsetobjy = new moveoffseobj();
        this.menuscaleobj = new moveoffseobj();
        this.dragchecktime = 0.3f;
        // Repeat-button presses within 0.2 seconds of creation are dropped, since lastpushbtntime
        // starts at the current time.
        this.lastpushbtntime = gametime.nowgametime;
        this.touchpos = new Vector2(0, 0);
        this.touchposbegin = new Vector2(0, 0);
        this.touchbeginscrollpos = new Vector2(0, 0);
        this.touchmove = new Vector2(0, 0);
        this.movebtnretpos = new Vector2(0, 0);
        this.debugstr = string.Empty;
        int i;
        int j;
        this.pushoutmenu = 0;
        this.pushempty = 0;
        this.pusheoutmenutime = 0;
        this.pushemptytime = 0;
        this.pushbtnid = 0;
        for (i = 0; (i < GameMenuObj.GameMenuObj_MaxBasePics); i++)
        {
            this.baserect[i] = new Rect(0, 0, 0, 0);
            this.basepic[i] = null;
        }
        for (i = 0; (i < GameMenuObj.GameMenuObj_MaxBtns); i++)
        {
            // Default button rect is 64 by 24 at (8, 8), so a slot given only a caption is already
            // hit-testable.
            this.btnrect[i] = new Rect(8, 8, 64, 24);
            this.btncolor[i] = gamedata.GetColor(255, 255, 255, 255);
            for (j = 0; (j < 3); j++)
            {
                this.btnpic[((i * 3) + j)] = null;
            }
            this.btnstr[i] = string.Empty;
            this.dontcheckbtn[i] = 0;
        }
        for (i = 0; (i < GameMenuObj.GameMenuObj_MaxLabels); i++)
        {
            this.labelrect[i] = new Rect(0, 0, 64, 24);
            this.labelstr[i] = string.Empty;
            this.labelcolor[i] = Color.white;
            this.labelcenter[i] = 0;
            this.labelfontsize[i] = 16;
            // -1 routes labels to the default MakeStroke drawing path.
            this.labelpicfont[i] = -1;
        }
        return;
    }

    /// <summary>
    /// Runs before the first instance is made, so the instance constructor sees 30 base pictures,
    /// 500 buttons and 500 labels.
    /// </summary>
    static GameMenuObj()
    {
        // Starting at the current time makes styled buttons ignore presses in the first 0.5
        // seconds after the class is first used.
        GameMenuObj.specbtnpushtime = gametime.nowgametime;
        GameMenuObj.GameMenuObj_MaxBasePics = 30;
        GameMenuObj.GameMenuObj_MaxBtns = 500;
        GameMenuObj.GameMenuObj_MaxLabels = 500;
        // (-1, -1) marks that no mouse scroll sample exists yet.
        GameMenuObj.oldscrollmouse = new Vector2(-1, -1);
        GameMenuObj.pushstartpos = new Vector2(0, 0);
        GameMenuObj.pushendpos = new Vector2(0, 0);
        return;
    }

    /// <summary>
    /// Starts the scale animation from init to end over all seconds; when all is 0, scalevalue is
    /// taken from menuscaleobj.nowoffset at once instead of waiting for the next Show.
    /// </summary>
    public virtual void doscaleoffset(int init, int end, float all)
    {
        this.menuscaleobj.Start(init, end, all);
        if (all == 0)
        {
            this.scalevalue = this.menuscaleobj.nowoffset;
        }
        return;
    }

    /// <summary>
    /// Starts the horizontal offset animation; with all at 0 the offset is applied at once, as
    /// doscaleoffset does for scale.
    /// </summary>
    public virtual void domoveoffsetx(int init, int end, float all)
    {
        this.menuoffsetobjx.Start(init, end, all);
        if (all == 0)
        {
            this.offsetx = this.menuoffsetobjx.nowoffset;
        }
        return;
    }

    /// <summary>
    /// Starts the vertical offset animation; with all at 0 the offset is applied at once.
    /// </summary>
    public virtual void domoveoffsety(int init, int end, float all)
    {
        this.menuoffsetobjy.Start(init, end, all);
        if (all == 0)
        {
            this.offsety = this.menuoffsetobjy.nowoffset;
        }
        return;
    }

    /// <summary>
    /// Pointer x in the scaled coordinate space, taken from gamedata.
    /// </summary>
    public virtual float GetScaleMouseX()
    {
        return gamedata.GetScaleMouseX();
    }

    /// <summary>
    /// Pointer y in the scaled coordinate space, taken from gamedata.
    /// </summary>
    public virtual float GetScaleMouseY()
    {
        return gamedata.GetScaleMouseY();
    }

    /// <summary>
    /// Converts 0 to 255 channel values to Unity's 0 to 1 range, for example (255, 128, 0, 255)
    /// becomes about (1, 0.502, 0, 1).
    /// </summary>
    public virtual Color GetColor(float r, float g, float b, float a)
    {
        return new Color(r / 255, g / 255, b / 255, a / 255);
    }

    /// <summary>
    /// Returns 0 here, so the CheckMobileTouch terms in Show add no hits; a subclass override
    /// becomes an extra hit source for every button.
    /// </summary>
    public virtual int CheckMobileTouch(Rect checkrect)
    {
        return 0;
    }

    /// <summary>
    /// Tests the cached touchpos, not live input, so it reflects the last CheckTouchScroll call; it
    /// hits only while the pointer is held or a double tap has completed (nowdoubleclick 2), with a
    /// half-open rect: for (10, 10, 50, 20), x 10 to 59 and y 10 to 29 hit.
    /// </summary>
    public virtual int CheckTouchInRect(Rect checkrect)
    {
        int ret;
        int checkx;
        int checky;
        ret = 0;
        checkx = (int)this.touchpos.x;
        checky = (int)this.touchpos.y;
        if (((this.touchmode > 0) || (this.nowdoubleclick == 2)) && ((((checkx >= checkrect.left) && (checkx < (checkrect.left + checkrect.width))) && (checky >= checkrect.top)) && (checky < (checkrect.top + checkrect.height))))
        {
            ret = 1;
        }
        return ret;
    }

    /// <summary>
    /// Advances the pointer state machine once per call and returns the negated movement since the
    /// previous call. It has three branches: mouse held (or pushmousedown), active touches, and no
    /// press, which handles release and double-tap timing. The first frame of a press only records
    /// positions and returns (0, 0); for example touchpos (100, 50) followed by a pointer at (130,
    /// 50) returns (-30, 0). Show calls it once per pass, before any button loop, because
    /// CheckTouchInRect and the scroll code read the state it leaves behind.
    /// </summary>
    public virtual Vector2 CheckTouchScroll()
    {
        var a = 0;
        var retpos = new Vector2(-1, -1);
        var movepos = new Vector2(0, 0);
        // The mouse branch is skipped when alldontcheckbtn is 1, but touches are still processed
        // below.
        if ((this.alldontcheckbtn == 0) && (Input.GetMouseButton(0) || (this.pushmousedown == 1)))
        {
            retpos.x = GetScaleX(Input.mousePosition.x);
            retpos.y = GetScaleY(Input.mousePosition.y);
            // First frame of a press: store the position and start a new press.
            if (this.touchmode == 0)
            {
                this.touchpos.x = retpos.x;
                this.touchpos.y = retpos.y;
                // touchposbegin still holds the previous press start here, so this tests for a
                // second press within 0.5 seconds of the last tap release and within 20 units of
                // where the last press began.
                if (((this.touchmodezerotime2 != 0) && ((gametime.nowgametime - this.touchmodezerotime2) < 0.5f)) && ((Mathf.Abs((this.touchposbegin.x - this.touchpos.x)) < 20) && (Mathf.Abs((this.touchposbegin.y - this.touchpos.y)) < 20)))
                {
                    this.nowdoubleclick = 1;
                    Debug.Log("nowdoubleclick:" + this.nowdoubleclick + ",touchmodezerotime2:" + this.touchmodezerotime2);
                }
                // Any other new press drops the stored tap time, so taps far apart in time or
                // space never pair up.
                if (this.nowdoubleclick != 1)
                {
                    this.touchmodezerotime2 = 0;
                    this.nowdoubleclick = 0;
                }
                // Updated only after the double-tap test, because that test needs the old start
                // point.
                this.touchposbegin.x = retpos.x;
                this.touchposbegin.y = retpos.y;
                this.touchmode = 1;
            }
            else
            {
                // Later held frames: the movement is the difference from the previous stored
                // position.
                var oldtouchpos = new Vector2(this.touchpos.x, this.touchpos.y);
                movepos.x = retpos.x - this.touchpos.x;
                movepos.y = retpos.y - this.touchpos.y;
                this.touchpos.x = retpos.x;
                this.touchpos.y = retpos.y;
                // A jump of more than 20 units in one frame on either axis marks the drag as fast,
                // which later picks the fling path in Show.
                if ((Mathf.Abs((oldtouchpos.x - this.touchpos.x)) > 20) || (Mathf.Abs((oldtouchpos.y - this.touchpos.y)) > 20))
                {
                    this.touchmovefasttime = gametime.nowgametime;
                }
                this.touchmodezerotime = gametime.nowgametime;
            }
        }
        else if (Input.touchCount > 0)
        {
            // Every touch is processed in turn, so after the first touch sets touchmode to 1,
            // later touches in the same frame go through the movement branch and the last touch
            // decides touchpos.
            for (a = 0; (a < Input.touchCount); a++)
            {
                var touch = Input.touches[a];
                retpos.x = GetScaleX(touch.position.x);
                retpos.y = GetScaleY(touch.position.y);
                if (this.touchmode == 0)
                {
                    this.touchpos.x = retpos.x;
                    this.touchpos.y = retpos.y;
                    if (((this.touchmodezerotime2 != 0) && ((gametime.nowgametime - this.touchmodezerotime2) < 0.5f)) && ((Mathf.Abs((this.touchposbegin.x - this.touchpos.x)) < 20) && (Mathf.Abs((this.touchposbegin.y - this.touchpos.y)) < 20)))
                    {
                        this.nowdoubleclick = 1;
                    }
                    // In the touch path the previous tap time is cleared on every new press, after
                    // the double-tap test has used it.
                    this.touchmodezerotime2 = 0;
                    if (this.nowdoubleclick != 1)
                    {
                        this.nowdoubleclick = 0;
                    }
                    this.touchposbegin.x = retpos.x;
                    this.touchposbegin.y = retpos.y;
                    this.touchmode = 1;
                }
                else
                {
                    movepos.x = retpos.x - this.touchpos.x;
                    movepos.y = retpos.y - this.touchpos.y;
                    this.touchpos.x = retpos.x;
                    this.touchpos.y = retpos.y;
                    this.touchmodezerotime = gametime.nowgametime;
                }
                // A touch ending within 20 units of its start is a tap: its release time becomes
                // the reference for the next double-tap test.
                if (((touch.phase == TouchPhase.Ended) && ((Mathf.Abs((this.touchposbegin.x - this.touchpos.x)) < 20) && (Mathf.Abs((this.touchposbegin.y - this.touchpos.y)) < 20))))
                {
                    this.touchmodezerotime = 0;
                    this.touchmodezerotime2 = gametime.nowgametime;
                }
            }
        }
        else
        {
            // No press this frame: the release counts as a tap if the pointer stayed within 20
            // units of the start on both axes.
            if ((Mathf.Abs((this.touchposbegin.x - this.touchpos.x)) < 20) && (Mathf.Abs((this.touchposbegin.y - this.touchpos.y)) < 20))
            {
                this.touchmodezerotime = 0;
                // Only the first released frame records the tap time, because touchmode is set to
                // 0 at the end of this branch.
                if (this.nowdoubleclick == 0)
                {
                    if (this.touchmode == 1)
                    {
                        this.touchmodezerotime2 = gametime.nowgametime;
                    }
                }
                else if (this.nowdoubleclick == 1)
                {
                    // A second tap released within 0.5 seconds of the first completes the double
                    // tap; a later release cancels it.
                    if (this.touchmodezerotime2 > 0)
                    {
                        if ((gametime.nowgametime - this.touchmodezerotime2) < 0.5f)
                        {
                            this.nowdoubleclick = 2;
                            Debug.Log("nowdoubleclick:" + this.nowdoubleclick + ",touchmodezerotime2:" + this.touchmodezerotime2);
                        }
                        else
                        {
                            this.touchmodezerotime2 = 0;
                            this.nowdoubleclick = 0;
                            Debug.Log("nowdoubleclick:" + this.nowdoubleclick + ",touchmodezerotime2:" + this.touchmodezerotime2);
                        }
                    }
                }
                else if ((gametime.nowgametime - this.touchmodezerotime2) > 0.5f)
                {
                    Debug.Log("nowdoubleclick:" + this.nowdoubleclick + ",touchmodezerotime2:" + this.touchmodezerotime2);
                    this.touchmodezerotime2 = 0;
                    this.nowdoubleclick = 0;
                }
                if (this.touchmode == 1)
                {
                    Debug.Log("放開:1,touchmodezerotime:" + this.touchmodezerotime + ",touchmodezerotime2:" + this.touchmodezerotime2);
                }
            }
            else
            {
                // A release after real movement cancels any double tap in progress.
                this.touchmodezerotime2 = 0;
                this.nowdoubleclick = 0;
                if (this.touchmode == 1)
                {
                    Debug.Log("放開:2,touchmodezerotime:" + this.touchmodezerotime + ",touchmodezerotime2:" + this.touchmodezerotime2);
                }
            }
            this.touchmode = 0;
        }
        // Negated so that Show can add it straight to scrollPosition: a pointer moving right by 30
        // scrolls the content position by -30.
        movepos.x = -movepos.x;
        movepos.y = -movepos.y;
        return movepos;
    }

    /// <summary>
    /// Returns the current scaled pointer position without changing any state, or (-1, -1) when
    /// nothing is pressed; with several touches the last one wins, and Show treats a negative x as
    /// no press.
    /// </summary>
    public virtual Vector2 CheckTouchPos()
    {
        var a = 0;
        var retpos = new Vector2(-1, -1);
        if ((this.alldontcheckbtn == 0) && (Input.GetMouseButton(0) || (this.pushmousedown == 1)))
        {
            retpos.x = GetScaleX(Input.mousePosition.x);
            retpos.y = GetScaleY(Input.mousePosition.y);
        }
        else if (Input.touchCount > 0)
        {
            for (a = 0; (a < Input.touchCount); a++)
            {
                var touch = Input.touches[a];
                retpos.x = GetScaleX(touch.position.x);
                retpos.y = GetScaleY(touch.position.y);
            }
        }
        return retpos;
    }

    /// <summary>
    /// Hit test for a completed mouse click (the release frame) or a touch that began this frame,
    /// inside the half-open rect; returns 1 on the first hit and 0 otherwise.
    /// </summary>
    public virtual int CheckMobileTouch2(Rect checkrect)
    {
        var a = 0;
        var checkx = 0;
        var checky = 0;
        if ((this.alldontcheckbtn == 0) && Input.GetMouseButtonUp(0))
        {
            checkx = (int)GetScaleX(Input.mousePosition.x);
            checky = (int)GetScaleY(Input.mousePosition.y);
            if ((((checkx >= checkrect.left) && (checkx < (checkrect.left + checkrect.width))) && (checky >= checkrect.top)) && (checky < (checkrect.top + checkrect.height)))
            {
                return 1;
            }
        }
        if (Input.touchCount > 0)
        {
            for (a = 0; (a < Input.touchCount); a++)
            {
                var touch = Input.touches[a];
                if (touch.phase == TouchPhase.Began)
                {
                    var touchx = 0f;
                    var touchy = 0f;
                    touchx = GetScaleX(touch.position.x);
                    touchy = GetScaleY(touch.position.y);
                    if ((((touchx >= checkrect.left) && (touchx < (checkrect.left + checkrect.width))) && (touchy >= checkrect.top)) && (touchy < (checkrect.top + checkrect.height)))
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Like CheckMobileTouch2 but for the mouse it hits on every frame the button is held or
    /// pushmousedown is set, not just on release; Show uses it to tell whether the scroll view is
    /// being pressed.
    /// </summary>
    public virtual int CheckMobileTouch3(Rect checkrect)
    {
        var a = 0;
        var checkx = 0;
        var checky = 0;
        if (this.alldontcheckbtn == 0)
        {
            if (Input.GetMouseButton(0) || (this.pushmousedown == 1))
            {
                checkx = (int)GetScaleX(Input.mousePosition.x);
                checky = (int)GetScaleY(Input.mousePosition.y);
                if ((((checkx >= checkrect.left) && (checkx < (checkrect.left + checkrect.width))) && (checky >= checkrect.top)) && (checky < (checkrect.top + checkrect.height)))
                {
                    return 1;
                }
            }
        }
        if (Input.touchCount > 0)
        {
            for (a = 0; (a < Input.touchCount); a++)
            {
                var touch = Input.touches[a];
                if (touch.phase == TouchPhase.Began)
                {
                    var touchx = 0f;
                    var touchy = 0f;
                    touchx = GetScaleX(touch.position.x);
                    touchy = GetScaleY(touch.position.y);
                    if ((((touchx >= checkrect.left) && (touchx < (checkrect.left + checkrect.width))) && (touchy >= checkrect.top)) && (touchy < (checkrect.top + checkrect.height)))
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Hit test driven by pushmousedown, not by Input mouse state, and not blocked by
    /// alldontcheckbtn; touches still count only in the frame they begin.
    /// </summary>
    public virtual int CheckMobileTouch4(Rect checkrect)
    {
        var a = 0;
        var checkx = 0;
        var checky = 0;
        if ((this.pushmousedown > 0))
        {
            checkx = (int)GetScaleX(Input.mousePosition.x);
            checky = (int)GetScaleY(Input.mousePosition.y);
            if ((((checkx >= checkrect.left) && (checkx < (checkrect.left + checkrect.width))) && (checky >= checkrect.top)) && (checky < (checkrect.top + checkrect.height)))
            {
                return 1;
            }
        }
        if (Input.touchCount > 0)
        {
            for (a = 0; (a < Input.touchCount); a++)
            {
                var touch = Input.touches[a];
                if (touch.phase == TouchPhase.Began)
                {
                    var touchx = 0f;
                    var touchy = 0f;
                    touchx = GetScaleX(touch.position.x);
                    touchy = GetScaleY(touch.position.y);
                    if ((((touchx >= checkrect.left) && (touchx < (checkrect.left + checkrect.width))) && (touchy >= checkrect.top)) && (touchy < (checkrect.top + checkrect.height)))
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Tracks a hold-and-drag between buttons and always returns 0. With btnid 0 or less it is the
    /// end-of-pass step: it clears nowdragbtnid on a mouse release or any ended touch, and once the
    /// hold passes dragchecktime draws the held button's picture centered on the pointer. With
    /// btnid above 0 it is called per draggable button: a press inside starts the hold if no drag
    /// is active, and after the hold a pointer over a button with candragbtn set records it as the
    /// target.
    /// </summary>
    public virtual int CheckBtnDrag(int btnid)
    {
        var a = 0;
        var touch = new Touch();
        var dragrect = new Rect();
        var checkx = (int)GetScaleX(Input.mousePosition.x);
        var checky = (int)GetScaleY(Input.mousePosition.y);
        var touchx = (float)0;
        var touchy = (float)0;
        // Only touch 0 is read here, for placing the dragged picture.
        if (Input.touchCount > 0)
        {
            touch = Input.touches[0];
            touchx = touch.position.x;
            touchy = touch.position.y;
        }
        if (btnid <= 0)
        {
            if (((this.alldontcheckbtn == 0) && Input.GetMouseButtonUp(0)))
            {
                this.nowdragbtnid = 0;
            }
            if (Input.touchCount > 0)
            {
                for (a = 0; (a < Input.touchCount); a++)
                {
                    touch = Input.touches[a];
                    if (touch.phase == TouchPhase.Ended)
                    {
                        this.nowdragbtnid = 0;
                    }
                }
            }
            if ((this.nowdragbtnid > 0) && ((gametime.nowgametime - this.nowdragbtnidtime) > this.dragchecktime))
            {
                Texture2D btnpic = null;
                // The normal picture is assigned last, so it wins over the hover picture when both
                // exist.
                if (this.btnpic[((this.nowdragbtnid - 1) * 3) + 1] != null)
                {
                    btnpic = this.btnpic[((this.nowdragbtnid - 1) * 3) + 1];
                }
                if (this.btnpic[((this.nowdragbtnid - 1) * 3) + 0] != null)
                {
                    btnpic = this.btnpic[((this.nowdragbtnid - 1) * 3) + 0];
                }
                // Buttons with neither a normal nor a hover picture are dragged invisibly.
                if (btnpic != null)
                {
                    if (((this.alldontcheckbtn == 0) && Input.GetMouseButtonDown(0)))
                    {
                        dragrect = new Rect(checkx - (btnrect[nowdragbtnid - 1].width / 2), checky - (btnrect[nowdragbtnid - 1].height / 2), btnrect[nowdragbtnid - 1].width, btnrect[nowdragbtnid - 1].height);
                    }
                    else if (Input.touchCount > 0)
                    {
                        dragrect = new Rect(touchx - (btnrect[nowdragbtnid - 1].width / 2), touchy - (btnrect[nowdragbtnid - 1].height / 2), btnrect[nowdragbtnid - 1].width, btnrect[nowdragbtnid - 1].height);
                    }
                    else
                    {
                        dragrect = new Rect(checkx - (btnrect[nowdragbtnid - 1].width / 2), checky - (btnrect[nowdragbtnid - 1].height / 2), btnrect[nowdragbtnid - 1].width, btnrect[nowdragbtnid - 1].height);
                    }
                    GUI.DrawTexture(dragrect, btnpic);
                }
            }
            return 0;
        }
        else
        {
            // The hit area is btnrect shifted by baserect[0]'s corner; animated offsets and scroll
            // position are not added.
            dragrect = new Rect(this.baserect[0].left + this.btnrect[btnid - 1].left, this.baserect[0].top + this.btnrect[btnid - 1].top, this.btnrect[btnid - 1].width, this.btnrect[btnid - 1].height);
            // A new hold starts only on the mouse-down frame inside the button and only when no
            // drag is already active.
            if (((((((this.alldontcheckbtn == 0) && Input.GetMouseButtonDown(0)) && (checkx >= dragrect.left)) && (checkx < (dragrect.left + dragrect.width))) 
            && (checky >= dragrect.top)) && (checky < (dragrect.top + dragrect.height))) && (this.nowdragbtnid == 0))
            {
                this.nowdragbtnid = btnid;
                this.nowdragbtnidtime = gametime.nowgametime;
                Debug.Log("2 nowdragbtnid:" + this.nowdragbtnid + "," + gametime.nowgametime);
            }
            // The target is recorded only after the hold time, while the pointer is over a button
            // with candragbtn set; the source can be that same button.
            if (((((((this.nowdragbtnid > 0) && ((gametime.nowgametime - this.nowdragbtnidtime) > this.dragchecktime)) && (checkx >= dragrect.left)) && (checkx < (dragrect.left + dragrect.width))) 
            && (checky >= dragrect.top)) && (checky < (dragrect.top + dragrect.height))) && (this.candragbtn[btnid - 1] > 0))
            {
                this.nowdragsrcbtnid = this.nowdragbtnid;
                this.nowdragdesbtnid = btnid;
                // Releasing over a target ends the drag but leaves nowdragsrcbtnid and
                // nowdragdesbtnid set for the caller.
                if (((this.alldontcheckbtn == 0) && Input.GetMouseButtonUp(0)))
                {
                    this.nowdragbtnid = 0;
                    Debug.Log("3 btnid:" + btnid + ",nowdragbtnid:" + this.nowdragbtnid + ",nowdragdesbtnid:" + this.nowdragdesbtnid + ",mx:" + checkx + ",my:" + checky + "," + gametime.nowgametime);
                }
            }
            if (Input.touchCount > 0)
            {
                for (a = 0; (a < Input.touchCount); a++)
                {
                    touch = Input.touches[a];
                    touchx = GetScaleX(touch.position.x);
                    touchy = GetScaleY(touch.position.y);
                    // Touch version of the hold start: only a touch beginning inside the button
                    // and only when no drag is active.
                    if (((touch.phase == TouchPhase.Began) && (touchx >= dragrect.left) && (touchx < (dragrect.left + dragrect.width)) && (touchy >= dragrect.top) && (touchy < (dragrect.top + dragrect.height)) && (this.nowdragbtnid == 0)))
                    {
                        this.nowdragbtnid = btnid;
                        this.nowdragbtnidtime = gametime.nowgametime;
                    }
                    if (((((this.nowdragbtnid > 0) && ((gametime.nowgametime - this.nowdragbtnidtime) > this.dragchecktime)) && (checkx >= dragrect.left)) && (checkx < (dragrect.left + dragrect.width))) && ((checky >= dragrect.top) && (checky < (dragrect.top + dragrect.height))) && (this.candragbtn[btnid - 1] > 0))
                    {
                        this.nowdragsrcbtnid = this.nowdragbtnid;
                        this.nowdragdesbtnid = btnid;
                        // A touch ending while the target conditions hold ends the drag and leaves
                        // the source and target recorded.
                        if ((touch.phase == TouchPhase.Ended))
                        {
                            this.nowdragbtnid = 0;
                        }
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Hit-tests button btnpos and returns true once per accepted press; rect is used for pointer
    /// tests and drawrect for drawing, which differ only in the scroll region. Mode 4 draws the
    /// picture and caption by hand and accepts a CheckMobileTouch4 hit only when closetype is 1 and
    /// 0.5 seconds have passed since the last such press. Other modes use GUI.Button or
    /// GUI.RepeatButton, and an accepted press stores its time in btnrect3time so that later passes
    /// animate a pulse.
    /// </summary>
    public virtual bool CheckButton2(int btnpos, Rect rect, GUIStyle style, Rect drawrect)
    {
        if (this.alldontcheckbtn == 1)
        {
            return false;
        }
        if (this.checkbtnmode[btnpos] == 4)
        {
            GUI.DrawTexture(drawrect, style.normal.background);
            this.labelStyle.alignment = TextAnchor.MiddleCenter;
            GUI.Label(drawrect, this.btnstr[btnpos], this.labelStyle);
            this.labelStyle.alignment = (TextAnchor)this.oldalignment;
            // A mode-4 press updates the shared specbtnpushtime, which blocks styled presses on
            // every menu for the next 0.5 seconds.
            if (((this.CheckMobileTouch4(rect) > 0) && ((gametime.nowgametime - GameMenuObj.specbtnpushtime) > 0.5f)) && ((this.closetype == 1) && (this.alldontcheckbtn == 0)))
            {
                GameMenuObj.specbtnpushtime = gametime.nowgametime;
                Debug.Log("specbtnpushtime:" + GameMenuObj.specbtnpushtime);
                return true;
            }
            return false;
        }
        else
        {
            // Pulse animation: m rises 0 to 4 over 0.2 seconds (t 0.1 gives 2), falls to -4 by
            // 0.3, climbs to 2 by 0.4 and to 4 just before 0.5, after which the pulse stops and
            // the time is cleared.
            if (this.btnrect3time[btnpos] != 0)
            {
                float t;
                int m;
                float scalevalue;
                t = gametime.nowgametime - this.btnrect3time[btnpos];
                m = 0;
                // Pulse size scales with button width over 150, never below 1: a 300-wide button
                // doubles m, so m 4 becomes 8.
                scalevalue = drawrect.width;
                scalevalue /= 150;
                if (scalevalue < 1)
                {
                    scalevalue = 1;
                }
                if (t < 0.2f)
                {
                    m = (int)(t * 20);
                }
                else if (t < 0.3f)
                {
                    m = (int)(4 - ((t - 0.2f) * 80));
                }
                else if (t < 0.4f)
                {
                    m = (int)(-4 + ((t - 0.3f) * 60));
                }
                else if (t < 0.5f)
                {
                    m = (int)(2 + ((t - 0.4f) * 20));
                }
                else
                {
                    this.btnrect3time[btnpos] = 0;
                    m = 0;
                }
                m = (int)(m * scalevalue);
                // Grows the rect by m around its center, for example m 8 moves x and y back by 4
                // and adds 8 to width and height; the hit rect is replaced by this drawn rect
                // while the pulse runs.
                drawrect = new Rect(drawrect.x - (m / 2), drawrect.y - (m / 2), drawrect.width + m, drawrect.height + m);
                rect = drawrect;
            }
            if ((((this.checkbtnmode[btnpos] == 0) || (this.checkbtnmode[btnpos] == 2)) || (this.checkbtnmode[btnpos] == 4)))
            {
                // Without a style the skin's default button is used and the press is reported at
                // once, with no 0.5-second block.
                if (style == null)
                {
                    Debug.Log("GUI.Button3");
                    if (GUI.Button(rect, this.btnstr[btnpos]))
                    {
                        this.btnrect3time[btnpos] = gametime.nowgametime;
                        Debug.Log("style==null:");
                        return true;
                    }
                }
                else
                {
                    var btnret = GUI.Button(drawrect, this.btnstr[btnpos], style);
                    if (btnret)
                    {
                        Debug.Log("btnret:" + btnret + "," + (gametime.nowgametime - GameMenuObj.specbtnpushtime));
                    }
                    // Styled presses within 0.5 seconds of the last mode-4 press are dropped.
                    if ((btnret && ((gametime.nowgametime - GameMenuObj.specbtnpushtime) > 0.5f)))
                    {
                        Debug.Log("3btnpos:" + btnpos);
                        this.btnrect3time[btnpos] = gametime.nowgametime;
                        return true;
                    }
                }
            }
            else
            {
                // Repeat mode: RepeatButton reports every pass while held, and the lastpushbtntime
                // check passes at most one report per 0.2 seconds, so holding for one second gives
                // about five presses.
                if (style == null)
                {
                    if (GUI.RepeatButton(rect, this.btnstr[btnpos]) && ((gametime.nowgametime - GameMenuObj.specbtnpushtime) > 0.5f))
                    {
                        this.btnrect3time[btnpos] = gametime.nowgametime;
                        if ((gametime.nowgametime - this.lastpushbtntime) > 0.2f)
                        {
                            this.lastpushbtntime = gametime.nowgametime;
                            Debug.Log("2style==null:");
                            return true;
                        }
                    }
                }
                else
                {
                    if (GUI.RepeatButton(rect, this.btnstr[btnpos], style) && ((gametime.nowgametime - GameMenuObj.specbtnpushtime) > 0.5f))
                    {
                        this.btnrect3time[btnpos] = gametime.nowgametime;
                        if ((gametime.nowgametime - this.lastpushbtntime) > 0.2f)
                        {
                            this.lastpushbtntime = gametime.nowgametime;
                            Debug.Log("lastpushbtntime push");
                            return true;
                        }
                    }
                }
            }
            // Pointer down on the button within 0.5 seconds of a mode-4 press restarts its pulse
            // without reporting a press.
            if ((this.CheckMobileTouch4(rect) > 0) && ((gametime.nowgametime - GameMenuObj.specbtnpushtime) < 0.5f))
            {
                this.btnrect3time[btnpos] = gametime.nowgametime;
            }
            return false;
        }
    }

    /// <summary>
    /// Uses the same rect for both hit testing and drawing.
    /// </summary>
    public virtual bool CheckButton(int btnpos, Rect rect, GUIStyle style)
    {
        return this.CheckButton2(btnpos, rect, style, rect);
    }

    /// <summary>
    /// Draws and hit-tests the whole menu for one GUI event, so it must run from OnGUI, where
    /// Unity's GUI calls and Event.current are valid. A nonzero closetimein sets the absolute game
    /// time at which the menu stops drawing. The order matters: animations update first, the base
    /// picture sets the origin, CheckTouchScroll runs once before any button is checked, fixed
    /// items draw before the scroll region, and CheckBtnDrag(0) runs last on every call, even when
    /// the menu is hidden. Changes to GUI.skin made here are shared by all later GUI drawing that
    /// uses the same skin.
    /// </summary>
    public virtual void Show(float closetimein)
    {
        int i;
        int j;
        if (closetimein != 0)
        {
            this.closetime = closetimein;
        }
        if ((gamedata.labelfont != null) && (this.labelfont == null))
        {
            this.labelfont = gamedata.labelfont;
        }
        // The menu draws unless closetype is 2, or a button has been pressed and closetype is not
        // 1, or closetime has passed.
        if ((this.closetype != 2) && ((this.pushbtnid == 0) || (this.closetype == 1)) && ((this.closetime == 0) || (gametime.nowgametime < this.closetime)))
        {
            // Drag results from an earlier drag are cleared as soon as a new drag is active.
            if (this.nowdragbtnid != 0)
            {
                this.nowdragsrcbtnid = 0;
                this.nowdragdesbtnid = 0;
            }
            // Animations advance only while their alltime is nonzero, but their current offset is
            // copied on every pass.
            if (this.menuscaleobj.alltime != 0)
            {
                this.menuscaleobj.Update();
            }
            this.scalevalue = this.menuscaleobj.nowoffset;
            if (this.menuoffsetobjx.alltime != 0)
            {
                this.menuoffsetobjx.Update();
            }
            this.offsetx = this.menuoffsetobjx.nowoffset;
            if (this.menuoffsetobjy.alltime != 0)
            {
                this.menuoffsetobjy.Update();
            }
            this.offsety = this.menuoffsetobjy.nowoffset;
            if (this.labelfont != null)
            {
                GUI.skin.textField.font = this.labelfont;
                GUI.skin.button.font = this.labelfont;
                GUI.skin.label.font = this.labelfont;
            }
            // Colors are reset to white each pass, so any tint left by the previous pass does not
            // carry over.
            this.defcolor = Color.white;
            this.defcontentcolor = Color.white;
            GUI.contentColor = this.defcontentcolor;
            GUI.color = this.defcolor;
            GUI.skin.label.normal.textColor = this.defcontentcolor;
            GUI.skin.textField.normal.textColor = this.defcontentcolor;
            GUI.skin.textArea.normal.textColor = this.defcontentcolor;
            // Loaded once for all menus; every text field background state is then set to it.
            if (GameMenuObj.emptypic == null)
            {
                GameMenuObj.emptypic = (Texture2D)Resources.Load("language" + preload.languagetype + "/empty", typeof(Texture2D));
            }
            GUI.skin.textField.normal.background = GameMenuObj.emptypic;
            GUI.skin.textField.active.background = GameMenuObj.emptypic;
            GUI.skin.textField.focused.background = GameMenuObj.emptypic;
            GUI.skin.textField.hover.background = GameMenuObj.emptypic;
            GUI.skin.textField.onNormal.background = GameMenuObj.emptypic;
            GUI.skin.textField.onActive.background = GameMenuObj.emptypic;
            GUI.skin.textField.onFocused.background = GameMenuObj.emptypic;
            GUI.skin.textField.onHover.background = GameMenuObj.emptypic;
            // Saved so each label can start from the skin's original size.
            var oldfontsize = GUI.skin.label.fontSize;
            GUIStyle buttonStyle_bg = null;
            var offsetx = 0;
            var offsety = 0;
            // These locals shadow the offsetx/offsety fields: the locals are the base picture's
            // corner and the fields the animated offsets, and every item position adds both.
            offsetx = (int)this.baserect[this.showbasepicpos].left;
            offsety = (int)this.baserect[this.showbasepicpos].top;
            var drawrect = new Rect(0, 0, 0, 0);
            // When the menu has slid fully off the left or top edge and is not animating, nothing
            // is drawn and showtime resets; for a 300-wide base, an offsetx of -300 gives -300 +
            // 300 = 0, which counts as off-screen.
            if ((this.menuoffsetobjx.alltime == 0) && ((this.offsetx + this.baserect[this.showbasepicpos].width) <= 0))
            {
                this.showtime = 0;
                return;
            }
            if ((this.menuoffsetobjy.alltime == 0) && ((this.offsety + this.baserect[this.showbasepicpos].height) <= 0))
            {
                this.showtime = 0;
                return;
            }
            if (this.showtime == 0)
            {
                this.showtime = gametime.nowgametime;
            }
            if (this.basepic[this.showbasepicpos] != null)
            {
                // Scales the base picture about its center: a 200 by 100 rect at (0, 0) with
                // scalevalue 50 becomes 100 by 50 at (50, 25).
                if (this.scalevalue != 0)
                {
                    var oldcx = (int)(this.baserect[this.showbasepicpos].x + (this.baserect[this.showbasepicpos].width / 2));
                    var oldcy = (int)(this.baserect[this.showbasepicpos].y + (this.baserect[this.showbasepicpos].height / 2));
                    var newwidth = (int)((this.baserect[this.showbasepicpos].width * this.scalevalue) / 100);
                    var newheight = (int)((this.baserect[this.showbasepicpos].height * this.scalevalue) / 100);
                    drawrect = new Rect((oldcx - (newwidth / 2)), (oldcy - (newheight / 2)), newwidth, newheight);
                }
                else
                {
                    drawrect = this.baserect[this.showbasepicpos];
                }
                drawrect.x = drawrect.x + this.offsetx;
                drawrect.y = drawrect.y + this.offsety;
                GUI.DrawTexture(drawrect, this.basepic[this.showbasepicpos]);
            }
            // Comparing touchmode before and after shows the pass where a press began or ended.
            var oldtouchmode = this.touchmode;
            var touchoffset2 = this.CheckTouchScroll();
            if (this.touchmode != oldtouchmode)
            {
                // At press start the scroll position and time are saved for the direct-drag and
                // fling computations.
                if (this.touchmode == 1)
                {
                    this.touchbeginscrollpos.x = this.scrollPosition.x;
                    this.touchbeginscrollpos.y = this.scrollPosition.y;
                    this.touchbegintime = gametime.nowgametime;
                    Debug.Log("剛按下 touchbegintime:" + this.touchbegintime);
                }
                else
                {
                    Debug.Log("剛放開 retpos.x:" + touchoffset2.x + ",touchmovefasttime:" + this.touchmovefasttime);
                }
            }
            // Only MouseDown and MouseUp events change the flag; other event types leave it as it
            // was.
            var oldpushmouse = this.pushmousedown;
            if (Event.current.type == EventType.MouseDown)
            {
                this.pushmousedown = 1;
            }
            else if (Event.current.type == EventType.MouseUp)
            {
                this.pushmousedown = 0;
            }
            this.pushmousechange = 0;
            if (oldpushmouse != this.pushmousedown)
            {
                this.pushmousechange = 1;
            }
            // For menutype 0 every button is drawn here as a fixed item.
            if (this.menutype == 0)
            {
                this.labarbegindatapos = GameMenuObj.GameMenuObj_MaxBtns;
            }
            // A copy of the skin's button style, so per-button backgrounds do not change the
            // shared skin.
            buttonStyle_bg = new GUIStyle(GUI.skin.button);
            this.labelStyle = GUI.skin.GetStyle("Label");
            var textfieldStyle = GUI.skin.GetStyle("TextField");
            this.oldalignment = this.labelStyle.alignment;
            var checklabelpicfont = -1;
            var npos = new Vector2(0, 0);
            var checkfontsizefor1 = 0;
            float pw = 0;
            float ph = 0;
            // Fixed buttons: every slot below labarbegindatapos, positioned at btnrect plus the
            // base corner plus the animated offset.
            for (i = 0; (i < this.labarbegindatapos); i++)
            {
                drawrect = this.btnrect[i];
                drawrect.x = drawrect.x + offsetx;
                drawrect.y = drawrect.y + offsety;
                drawrect.x = drawrect.x + this.offsetx;
                drawrect.y = drawrect.y + this.offsety;
                GUI.color = this.defcolor;
                GUI.contentColor = this.defcontentcolor;
                GUI.skin.label.normal.textColor = this.defcontentcolor;
                GUI.skin.textField.normal.textColor = this.defcontentcolor;
                GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                // Empty slots, with no normal picture and no caption, are skipped.
                if (((this.btnpic[i * 3] != null) || (this.btnstr[i] != string.Empty)))
                {
                    buttonStyle_bg.normal.background = this.btnpic[i * 3];
                    if (((this.btnpic[(i * 3) + 0] != null) || (this.btnpic[(i * 3) + 1] != null)) 
                    || (this.btnpic[(i * 3) + 2] != null))
                    {
                        if (this.btnpic[(i * 3) + 1] == null)
                        {
                            buttonStyle_bg.hover.background = buttonStyle_bg.normal.background;
                            buttonStyle_bg.active.background = buttonStyle_bg.normal.background;
                        }
                        else
                        {
                            buttonStyle_bg.hover.background = this.btnpic[(i * 3) + 1];
                            if (this.btnpic[(i * 3) + 2] != null)
                            {
                                buttonStyle_bg.active.background = this.btnpic[(i * 3) + 2];
                            }
                            else
                            {
                                buttonStyle_bg.active.background = this.btnpic[(i * 3) + 1];
                            }
                        }
                    }
                    // A tint applies to the caption when there is text, otherwise to the whole
                    // picture.
                    if (this.btncolor[i] != this.defcolor)
                    {
                        if (this.btnstr[i] != string.Empty)
                        {
                            GUI.contentColor = this.btncolor[i];
                            GUI.color = this.defcolor;
                            GUI.skin.label.normal.textColor = this.defcontentcolor;
                            GUI.skin.textField.normal.textColor = this.defcontentcolor;
                            GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                        }
                        else
                        {
                            GUI.contentColor = this.defcontentcolor;
                            GUI.color = this.btncolor[i];
                            GUI.skin.label.normal.textColor = this.defcontentcolor;
                            GUI.skin.textField.normal.textColor = this.defcontentcolor;
                            GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                        }
                    }
                    else
                    {
                        GUI.contentColor = this.defcontentcolor;
                        GUI.color = this.defcolor;
                        GUI.skin.label.normal.textColor = this.defcontentcolor;
                        GUI.skin.textField.normal.textColor = this.defcontentcolor;
                        GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                    }
                    // Without a normal picture the button goes through the skin's default button
                    // look; draw-only buttons of this kind are not drawn at all.
                    if (buttonStyle_bg.normal.background == null)
                    {
                        if ((this.dontcheckbtn[i] == 1) || (this.alldontcheckbtn == 1))
                        {
                        }
                        else if (this.btnrect[i].width != 0)
                        {
                            if (this.CheckButton(i, drawrect, null) || this.CheckMobileTouch(drawrect) > 0)
                            {
                                // The first pressed index is kept; later presses in the same pass
                                // or later passes are ignored until the caller resets pushbtnid.
                                if (this.pushbtnid == 0)
                                {
                                    this.pushbtnid = i + 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Draw-only buttons still show their picture with a centered caption.
                        if ((this.dontcheckbtn[i] == 1) || (this.alldontcheckbtn == 1))
                        {
                            GUI.DrawTexture(drawrect, buttonStyle_bg.normal.background);
                            this.labelStyle.alignment = TextAnchor.MiddleCenter;
                            GUI.Label(drawrect, this.btnstr[i], this.labelStyle);
                            this.labelStyle.alignment = (TextAnchor)this.oldalignment;
                        }
                        else
                        {
                            if ((this.btnrect[i].width != 0) && (this.CheckButton(i, drawrect, buttonStyle_bg) || this.CheckMobileTouch(this.btnrect[i]) > 0))
                            {
                                if (this.pushbtnid == 0)
                                {
                                    this.pushbtnid = i + 1;
                                }
                            }
                            else
                            {
                                // A completed double tap over this button reports it and consumes
                                // the double tap so that only one button gets it.
                                if (this.pushbtnid == 0 && this.pushmovebtnid == 0 && this.CheckTouchInRect(drawrect) > 0 && this.nowdoubleclick == 2)
                                {
                                    this.pushdoublebtnid = i + 1;
                                    this.nowdoubleclick = 0;
                                    Debug.Log("pushdoublebtnid:" + this.pushdoublebtnid);
                                }
                                // A pointer moving while held over this button reports it as moved
                                // over, with the movement taken from this pass's CheckTouchScroll
                                // result.
                                if (this.pushbtnid == 0 && this.pushmovebtnid == 0 && this.CheckTouchInRect(drawrect) > 0)
                                {
                                    if (touchoffset2.x != 0.0f || touchoffset2.y != 0.0f)
                                    {
                                        this.movebtnretpos = touchoffset2;
                                        this.pushmovebtnid = i + 1;
                                    }
                                }
                            }
                        }
                        if ((this.checkbtnrect2[i] > 0))
                        {
                            // Mode 2 checks the second area only while no button is pressed, or
                            // when this button is the one pressed, so it can clear its own press.
                            if (((this.checkbtnrect2[i] == 1) || ((this.checkbtnrect2[i] == 2) && (this.pushbtnid == 0))))
                            {
                                drawrect = this.btnrect2[i];
                                drawrect.x = drawrect.x + offsetx;
                                drawrect.y = drawrect.y + offsety;
                                drawrect.x = drawrect.x + this.offsetx;
                                drawrect.y = drawrect.y + this.offsety;
                                if ((this.CheckMobileTouch2(drawrect) > 0))
                                {
                                    if ((this.checkbtnrect2[i] == 1))
                                    {
                                        this.pushbtnid2 = i + 1;
                                        this.pushbtnid = 0;
                                    }
                                    else if ((this.checkbtnrect2[i] == 2))
                                    {
                                        this.pushbtnid = i + 1;
                                    }
                                }
                                else if (((this.checkbtnrect2[i] == 2) && (this.pushbtnid == (i + 1))))
                                {
                                    this.pushbtnid = 0;
                                }
                            }
                        }
                    }
                    // Each draggable button gets its own drag check in drawing order.
                    if ((this.candragbtn[i] > 0))
                    {
                        this.CheckBtnDrag(i + 1);
                    }
                }
            }
            // For menutype 0 every label is drawn here as a fixed item.
            if (this.menutype == 0)
            {
                this.labarbegindatapos = GameMenuObj.GameMenuObj_MaxLabels;
            }
            for (i = 0; (i < this.labarbegindatapos); i++)
            {
                GUI.color = this.defcolor;
                GUI.contentColor = this.defcontentcolor;
                GUI.skin.label.normal.textColor = this.defcontentcolor;
                GUI.skin.textField.normal.textColor = this.defcontentcolor;
                GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                GUI.skin.label.fontSize = oldfontsize;
                // A label is drawn if it has text or is editable.
                if (((this.labelstr[i] != string.Empty) || (this.labelmode[i] != 0)))
                {
                    drawrect = this.labelrect[i];
                    drawrect.x = drawrect.x + offsetx;
                    drawrect.y = drawrect.y + offsety;
                    drawrect.x = drawrect.x + this.offsetx;
                    drawrect.y = drawrect.y + this.offsety;
                    GUI.contentColor = this.labelcolor[i];
                    GUI.color = this.labelcolor[i];
                    GUI.skin.label.normal.textColor = this.defcontentcolor;
                    GUI.skin.textField.normal.textColor = this.defcontentcolor;
                    GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                    if (this.labelcenter[i] == 1)
                    {
                        this.labelStyle.alignment = TextAnchor.MiddleCenter;
                    }
                    if (this.labelcenter[i] == 2)
                    {
                        this.labelStyle.alignment = TextAnchor.UpperRight;
                    }
                    if (this.labelmode[i] != 0)
                    {
                        if (this.labelcenter[i] == 1)
                        {
                            textfieldStyle.alignment = TextAnchor.MiddleCenter;
                        }
                        if (this.labelcenter[i] == 2)
                        {
                            textfieldStyle.alignment = TextAnchor.UpperRight;
                        }
                    }
                    GUI.skin.label.fontSize = this.labelfontsize[i];
                    GUI.skin.label.fontStyle = FontStyle.Normal;
                    checklabelpicfont = -1;
                    // Picture-font path: glyphs are resized to the font size for this call and
                    // restored afterwards. For example picw 20, pich 40 and size 16 give 8 by 16
                    // glyphs, so "123" is 24 wide and is centered in a 100-wide rect at x + 38.
                    if ((this.labelpicfont[i] >= 0) && this.shownumberpic[this.labelpicfont[i]] != null)
                    {
                        pw = this.shownumberpic[this.labelpicfont[i]].picw;
                        ph = this.shownumberpic[this.labelpicfont[i]].pich;
                        this.shownumberpic[this.labelpicfont[i]].pich = this.labelfontsize[i];
                        this.shownumberpic[this.labelpicfont[i]].picw = (int)((this.labelfontsize[i] * pw) / ph);
                        npos = new Vector2(drawrect.x, drawrect.y);
                        checkfontsizefor1 = this.labelstr[i].Length * this.shownumberpic[this.labelpicfont[i]].picw;
                        if (((this.labelcenter[i] == 1) && checkfontsizefor1 < drawrect.width))
                        {
                            npos.x = drawrect.x + (drawrect.width - checkfontsizefor1) / 2;
                        }
                        if (((this.labelcenter[i] == 2) && (checkfontsizefor1 < drawrect.width)))
                        {
                            npos.x = drawrect.x + drawrect.width - checkfontsizefor1;
                        }
                        // A negative return from show sends the label on to the text drawing path
                        // below.
                        checklabelpicfont = this.shownumberpic[this.labelpicfont[i]]
                        .show(npos, this.labelstr[i]);
                        this.shownumberpic[this.labelpicfont[i]].picw = (int)pw;
                        this.shownumberpic[this.labelpicfont[i]].pich = (int)ph;
                    }
                    if (checklabelpicfont < 0)
                    {
                        if (this.labelmode[i] != 0)
                        {
                            GUI.skin.textField.normal.textColor = this.labelcolor[i];
                            if (this.sidecolor != gamedata.GetColor(0, 0, 0, 255))
                            {
                                GUI.skin.textField.fontStyle = FontStyle.Bold;
                            }
                        }
                        // Editable fields here are active only while input is enabled; with
                        // alldontcheckbtn 1 their text is drawn as a plain label.
                        if (this.alldontcheckbtn == 0 && this.labelmode[i] < 0)
                        {
                            GUI.skin.textField.fontSize = this.labelfontsize[i];
                            // The password field masks with '*' and caps length at -labelmode, so
                            // -8 allows 8 characters.
                            this.labelstr[i] = GUI.PasswordField(drawrect, this.labelstr[i], "*"[0], -this.labelmode[i]);
                        }
                        else if (this.alldontcheckbtn == 0 && this.labelmode[i] > 0)
                        {
                            GUI.skin.textField.fontSize = this.labelfontsize[i];
                            if (this.labelmode[i] >= 10000000)
                            {
                                // Values of 10000000 or more select a text area, with the
                                // remainder as the length limit.
                                this.labelstr[i] = GUI.TextArea(drawrect, this.labelstr[i], this.labelmode[i] % 10000000);
                            }
                            else
                            {
                                this.labelstr[i] = GUI.TextField(drawrect, this.labelstr[i], this.labelmode[i]);
                            }
                        }
                        else if (this.labelpicfont[i] == -2)
                        {
                            gamedata.MakeStroke2(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 1);
                        }
                        else if (this.labelpicfont[i] == -3)
                        {
                            GUI.skin.label.fontStyle = FontStyle.Bold;
                            gamedata.MakeStroke(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 1);
                        }
                        else if (this.labelpicfont[i] == -4)
                        {
                            GUI.skin.label.fontStyle = FontStyle.Bold;
                            gamedata.MakeStroke2(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 1);
                        }
                        else
                        {
                            gamedata.MakeStroke(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 1);
                        }
                    }
                    // Alignment is restored only for labels that changed it.
                    if ((this.labelcenter[i] > 0))
                    {
                        this.labelStyle.alignment = (TextAnchor)this.oldalignment;
                        textfieldStyle.alignment = (TextAnchor)this.oldalignment;
                    }
                }
            }
            GUI.color = this.defcolor;
            // The scroll region and all items at or after labarbegindatapos are drawn only for
            // menutype 1 with the region shown.
            if (((this.menutype == 1) && (this.dontshowlabar == 0)))
            {
                // With horizontal snapping on, the content rect is padded by 50 on each side so
                // the scroll can move past either end and spring back.
                var checkback = 50;
                var thistouchrect = new Rect((offsetx + this.labarviewrect.left) + this.offsetx, (offsety + this.labarviewrect.top) + this.offsety, this.labarviewrect.width, this.labarviewrect.height);
                if (this.labarscalerect.width == 0)
                {
                    checkback = 0;
                }
                Rect scrollrect = new Rect((offsetx + this.labarallrect.left + this.offsetx) - checkback, 
                offsety + this.labarallrect.top + this.offsety, 
                this.labarallrect.width + (checkback * 2), 
                this.labarallrect.height);
                // Items inside the view use the same screen-based rects as outside; the content
                // rect starts at the same offset position.
                this.scrollPosition = GUI.BeginScrollView(thistouchrect, this.scrollPosition, scrollrect);
                Rect labarscalerect_main = new Rect(offsetx + this.labarallrect.left + this.offsetx, 
                offsety + this.labarallrect.top + this.offsety, 
                this.labarallrect.width, 
                this.labarallrect.height);
                // Horizontal drag, snap and fling run only when a focus band is set and input is
                // enabled.
                if (this.labarscalerect.width != 0 && this.alldontcheckbtn == 0)
                {
                    // While held, the scroll follows the finger directly: with 200 saved at press
                    // start and the finger moved from 300 to 250, scrollPosition.x becomes 250;
                    // touchmove collects twice each frame's offset as fling velocity.
                    if (this.touchmode == 1)
                    {
                        this.scrollPosition.x = this.touchbeginscrollpos.x - (this.touchpos.x - this.touchposbegin.x);
                        this.touchmove.x = this.touchmove.x + (touchoffset2.x * 2);
                        this.autoscrollmovepos2 = -1;
                        if (this.autoscrollmovepos != null)
                        {
                            // While dragging, the scroll cannot pass 50 beyond the last snap
                            // position, and reaching that limit drops the collected velocity.
                            if ((this.scrollPosition.x > (this.autoscrollmovepos[this.autoscrollmovepos.Length - 1].x + 50)))
                            {
                                this.scrollPosition.x = this.autoscrollmovepos[this.autoscrollmovepos.Length - 1].x + 50;
                                this.touchmove.x = 0;
                                this.touchmove.y = 0;
                            }
                            this.autoscrollmovepos2 = -1;
                        }
                    }
                    else
                    {
                        // After a slow release (no fast move, or less than 50 collected), the
                        // scroll snaps to the nearest position: with snaps 0, 200, 400 and scroll
                        // 260 it lands on 200.
                        if ((this.touchmovefasttime == 0 || Mathf.Abs(this.touchmove.x) < 50) && (this.autoscrollmovepos2 < 0) && (touchoffset2.x != 0 || this.touchmove.x != 0))
                        {
                            if (this.autoscrollmovepos != null)
                            {
                                this.autoscrollmovepos2 = -1;
                                var checkdesdis = 9999f;
                                for (j = 0; j < this.autoscrollmovepos.Length; j++)
                                {
                                    var desx = Mathf.Abs(this.autoscrollmovepos[j].x - this.scrollPosition.x);
                                    // Strictly-less comparison keeps the earlier snap on a tie.
                                    if (!(desx >= checkdesdis))
                                    {
                                        checkdesdis = desx;
                                        this.autoscrollmovepos2 = j;
                                    }
                                }
                                if (this.autoscrollmovepos2 >= 0)
                                {
                                    this.scrollPosition.x = this.autoscrollmovepos[this.autoscrollmovepos2].x;
                                    this.touchmove.x = 0;
                                    this.touchmove.y = 0;
                                    this.autoscrollmovepos2 = -1;
                                }
                            }
                        }
                        else if (this.touchmovefasttime != 0)
                        {
                            var fastduringtime = gametime.nowgametime - this.touchmovefasttime;
                            var duringtime = gametime.nowgametime - this.touchbegintime;
                            var pushdis_max = 0.4f;
                            // A press held longer than 0.6 seconds shortens the fling window from
                            // 0.4 to 0.2 seconds and allows no extra step.
                            if (duringtime > 0.6f)
                            {
                                pushdis_max = 0.2f;
                            }
                            if (this.autoscrollmovepos != null)
                            {
                                // Extra steps are the movement over 1.5 spacings, capped at 1:
                                // touchmove 400 with spacing 200 gives 400 / 300 = 1, so one snap
                                // is skipped.
                                var movecount = (int)(Mathf.Abs(this.touchmove.x) / (Mathf.Abs(this.autoscrollmovepos[1].x - this.autoscrollmovepos[0].x) * 1.5f));
                                this.debugstr = "movex:" + Mathf.Abs(this.touchmove.x) + ",movelen:" + Mathf.Abs((this.autoscrollmovepos[1].x - this.autoscrollmovepos[0].x)) + ",movecount:" + movecount;
                                if (movecount < 0)
                                {
                                    movecount = -movecount;
                                }
                                if (movecount > 1)
                                {
                                    movecount = 1;
                                }
                                if (this.autoscrollmovepos2 >= 0)
                                {
                                    movecount = 0;
                                }
                                if (duringtime > 0.6f)
                                {
                                    movecount = 0;
                                }
                                this.autoscrollmovepos2 = -1;
                                // Positive movement scrolls forward: the target is the first snap
                                // at or past the current scroll plus the extra step; with snaps 0,
                                // 200, 400, scroll 130 and one step, it is index 2.
                                if (this.touchmove.x > 0)
                                {
                                    this.autoscrollmovepos2 = -1;
                                    for (j = 0; j < this.autoscrollmovepos.Length; j++)
                                    {
                                        if (!(this.autoscrollmovepos[j].x < this.scrollPosition.x))
                                        {
                                            this.autoscrollmovepos2 = j + movecount;
                                            break;
                                        }
                                    }
                                    if (this.autoscrollmovepos2 < 0)
                                    {
                                        this.autoscrollmovepos2 = this.autoscrollmovepos.Length - 1;
                                    }
                                    if (this.autoscrollmovepos2 >= this.autoscrollmovepos.Length)
                                    {
                                        this.autoscrollmovepos2 = this.autoscrollmovepos.Length - 1;
                                    }
                                    Debug.Log("1scrollPosition.x:" + this.scrollPosition.x + "," + this.autoscrollmovepos[this.autoscrollmovepos2].x + ",autoscrollmovepos2:" + this.autoscrollmovepos2 + ",touchmove.x:" + this.touchmove.x);
                                }
                                else
                                {
                                    // Negative movement scrolls back: the target is the last snap
                                    // at or before the current scroll minus the extra step, and
                                    // never below index 0.
                                    this.autoscrollmovepos2 = -1;
                                    for (j = this.autoscrollmovepos.Length - 1; j >= 0; j--)
                                    {
                                        if (!(this.autoscrollmovepos[j].x > this.scrollPosition.x))
                                        {
                                            this.autoscrollmovepos2 = j - movecount;
                                            break;
                                        }
                                    }
                                    if (this.autoscrollmovepos2 < 0)
                                    {
                                        this.autoscrollmovepos2 = 0;
                                    }
                                    Debug.Log("2scrollPosition.x:" + this.scrollPosition.x + "," + this.autoscrollmovepos[this.autoscrollmovepos2].x + ",autoscrollmovepos2:" + this.autoscrollmovepos2 + ",touchmove.x:" + this.touchmove.x);
                                }
                            }
                            // With no target and a fling older than its window, the velocity is
                            // dropped.
                            if ((fastduringtime > pushdis_max) && (this.autoscrollmovepos2 < 0))
                            {
                                this.touchmove.x = 0;
                                this.touchmove.y = 0;
                            }
                            Debug.Log("fastduringtime:" + fastduringtime + ",touchbegintime:" + this.touchbegintime + ",duringtime:" + (gametime.nowgametime - this.touchbegintime));
                            // Cleared so a fling is handled on one pass only.
                            this.touchmovefasttime = 0;
                        }
                        // A nonzero frame offset while not in the pressed state moves the scroll
                        // by 75% of it and restarts the velocity from 72% of it.
                        if ((touchoffset2.x != 0))
                        {
                            this.scrollPosition.x = this.scrollPosition.x + (touchoffset2.x * 0.75f);
                            this.touchmove.x = 0;
                            this.touchmove.x = this.touchmove.x + (touchoffset2.x * 0.72f);
                        }
                        else
                        {
                            // On the first pass after release, the velocity is divided by a
                            // quarter of the press time: 100 collected over a 0.5-second press
                            // becomes 100 / 0.125 = 800.
                            if ((this.touchbegintime > 0))
                            {
                                var movepx = gametime.nowgametime - this.touchbegintime;
                                this.touchbegintime = 0;
                                if (movepx > 0)
                                {
                                    this.touchmove.x = this.touchmove.x / (movepx / 4);
                                }
                                else
                                {
                                    this.touchmove.x = 0;
                                }
                            }
                            // When the view is not pressed, an overshoot past either end of the
                            // content is pulled back by 5% each pass; an overshoot of 40 moves
                            // back by 2.
                            if (this.CheckMobileTouch3(thistouchrect) == 0)
                            {
                                if ((this.scrollPosition.x + scrollrect.x < labarscalerect_main.x))
                                {
                                    this.touchmove.x = 0;
                                    this.scrollPosition.x = this.scrollPosition.x + 
                                    ((labarscalerect_main.x - (this.scrollPosition.x + scrollrect.x)) * 0.05f);
                                }
                                else if ((this.scrollPosition.x + scrollrect.x + thistouchrect.width > labarscalerect_main.xMax))
                                {
                                    this.touchmove.x = 0;
                                    this.scrollPosition.x = this.scrollPosition.x + 
                                    ((labarscalerect_main.xMax - (this.scrollPosition.x + scrollrect.x + thistouchrect.width)) * 0.05f);
                                }
                            }
                            var checkpushdouble = 0;
                            // Inertia runs in steps more than 0.025 seconds apart: each step
                            // decays the velocity by 0.9 and adds it to the scroll, and with
                            // snapping on only while it exceeds 20.
                            if ((gametime.nowgametime - this.notouchmovetime) > 0.025f)
                            {
                                var touchmovedis = 20;
                                this.notouchmovetime = gametime.nowgametime;
                                if (Mathf.Abs(this.touchmove.x) > 0.0001f)
                                {
                                    if ((this.autoscrollmovepos == null) || (Mathf.Abs(this.touchmove.x) > touchmovedis))
                                    {
                                        this.touchmove.x = this.touchmove.x * 0.9f;
                                        this.scrollPosition.x = this.scrollPosition.x + this.touchmove.x;
                                        checkpushdouble = 1;
                                    }
                                }
                                else if (this.autoscrollmovepos2 < 0)
                                {
                                    this.touchmove.x = 0;
                                }
                                // Moving to a snap target: with no velocity it jumps straight
                                // there, otherwise it steps 20 per tick (when inertia did not
                                // move) until the target is reached or passed, then lands exactly
                                // on it.
                                if (((this.autoscrollmovepos != null) && (this.autoscrollmovepos2 >= 0)))
                                {
                                    if (this.touchmove.x == 0)
                                    {
                                        this.scrollPosition.x = this.autoscrollmovepos[this.autoscrollmovepos2].x;
                                        this.autoscrollmovepos2 = -1;
                                    }
                                    else if (this.touchmove.x > 0)
                                    {
                                        if ((this.scrollPosition.x >= this.autoscrollmovepos[this.autoscrollmovepos2].x))
                                        {
                                            this.touchmove.x = 0;
                                            this.scrollPosition.x = this.autoscrollmovepos[this.autoscrollmovepos2].x;
                                            Debug.Log("1到達scrollPosition.x:" + this.scrollPosition.x + ",autoscrollmovepos2:" + this.autoscrollmovepos2);
                                            this.autoscrollmovepos2 = -1;
                                        }
                                        else if (checkpushdouble == 0)
                                        {
                                            this.scrollPosition.x = this.scrollPosition.x + touchmovedis;
                                        }
                                    }
                                    else if (this.touchmove.x < 0)
                                    {
                                        if ((this.scrollPosition.x <= this.autoscrollmovepos[this.autoscrollmovepos2].x))
                                        {
                                            this.touchmove.x = 0;
                                            this.scrollPosition.x = this.autoscrollmovepos[this.autoscrollmovepos2].x;
                                            this.autoscrollmovepos2 = -1;
                                        }
                                        else if (checkpushdouble == 0)
                                        {
                                            this.scrollPosition.x = this.scrollPosition.x - touchmovedis;
                                        }
                                    }
                                }
                            }
                        }
                        // Vertical movement from this pass is added unchanged.
                        this.scrollPosition.y = this.scrollPosition.y + touchoffset2.y;
                    }
                }
                // Touch vertical scrolling moves by twice touch 0's delta, clamped to 0 through
                // content height minus view height; content 800 and view 300 allow 0 to 500, and
                // content no taller than the view keeps it at 0.
                if ((Input.touchCount > 0))
                {
                    var touch1 = Input.touches[0];
                    if (touch1.phase == TouchPhase.Moved)
                    {
                        var touchy = this.scrollPosition.y;
                        touchy = touchy + (touch1.deltaPosition.y * 2);
                        if ((touchy < 0))
                        {
                            touchy = 0;
                        }
                        if ((this.labarallrect.height > this.labarviewrect.height))
                        {
                            if ((touchy > (this.labarallrect.height - this.labarviewrect.height)))
                            {
                                touchy = this.labarallrect.height - this.labarviewrect.height;
                            }
                        }
                        else
                        {
                            touchy = 0;
                        }
                        this.scrollPosition.y = touchy;
                    }
                }
                else
                {
                    // Mouse vertical scrolling samples the pointer more than 0.05 seconds apart
                    // and applies twice the change, but only on passes where CheckMobileTouch2
                    // reports the view rect.
                    var touch = this.CheckTouchPos();
                    if (!(touch.x < 0))
                    {
                        var thistouchrect2 = new Rect((offsetx + this.labarviewrect.left) + this.offsetx, (offsety + this.labarviewrect.top) + this.offsety, this.labarviewrect.width, this.labarviewrect.height);
                        if (GameMenuObj.checkscrollmousetime == 0)
                        {
                            GameMenuObj.oldscrollmouse = touch;
                            GameMenuObj.checkscrollmousetime = gametime.nowgametime;
                        }
                        else if ((this.CheckMobileTouch2(thistouchrect2) > 0 && (gametime.nowgametime - GameMenuObj.checkscrollmousetime) > 0.05f))
                        {
                            var sy2 = this.scrollPosition.y;
                            var changey = touch.y - GameMenuObj.oldscrollmouse.y;
                            sy2 += changey * 2;
                            if (changey != 0)
                            {
                                Debug.Log("changey:" + changey + ",sy2:" + sy2 + "," + this.labarallrect.height + "," + this.labarviewrect.height + "," + this.btnpic[0]);
                            }
                            GameMenuObj.oldscrollmouse = touch;
                            GameMenuObj.checkscrollmousetime = gametime.nowgametime;
                            if (sy2 < 0)
                            {
                                sy2 = 0;
                            }
                            if (this.labarallrect.height > this.labarviewrect.height)
                            {
                                if (sy2 > (this.labarallrect.height - this.labarviewrect.height))
                                {
                                    sy2 = this.labarallrect.height - this.labarviewrect.height;
                                }
                            }
                            else
                            {
                                sy2 = 0;
                            }
                            this.scrollPosition.y = sy2;
                        }
                    }
                    else
                    {
                        // No press: the sample is dropped so the next press starts fresh.
                        GameMenuObj.checkscrollmousetime = 0;
                        GameMenuObj.oldscrollmouse = new Vector2(-1, -1);
                    }
                }
                if ((this.labarbegindatas > GameMenuObj.GameMenuObj_MaxLabels))
                {
                    this.labarbegindatas = GameMenuObj.GameMenuObj_MaxLabels;
                }
                // End of the scrolled button range, capped at the button count.
                var btnend = this.labarbegindatapos + this.labarbegindatas;
                if ((btnend > GameMenuObj.GameMenuObj_MaxBtns))
                {
                    btnend = GameMenuObj.GameMenuObj_MaxBtns;
                }
                buttonStyle_bg = new GUIStyle(GUI.skin.button);
                buttonStyle_bg.fontSize = 12;
                var labarscalerect = new Rect(0, 0, 0, 0);
                var labarscaletime = 0f;
                var scalemove = 1f;
                var btnwidth = 0;
                var btnheight = 0;
                // Per-item offsets for the scrolled range, each set to zero before use and added
                // to label positions.
                var touchdesx = new Vector2[this.labarbegindatas];
                for (i = this.labarbegindatapos; (i < btnend); i++)
                {
                    GUI.color = this.defcolor;
                    GUI.contentColor = this.defcontentcolor;
                    GUI.skin.label.normal.textColor = this.defcontentcolor;
                    GUI.skin.textField.normal.textColor = this.defcontentcolor;
                    GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                    if (((this.btnpic[i * 3] != null) || (this.btnstr[i] != string.Empty)))
                    {
                        drawrect = new Rect((offsetx + this.btnrect[i].left) + this.offsetx, (offsety + this.btnrect[i].top) + this.offsety, this.btnrect[i].width, this.btnrect[i].height);
                        // Scroll-relative rect used for pointer tests, since the drawing calls
                        // inside the scroll view are offset by scrollPosition and pointer
                        // positions are not.
                        Rect tempscrollpos = new Rect((offsetx + this.btnrect[i].left) + this.offsetx - this.scrollPosition.x, (offsety + this.btnrect[i].top) + this.offsety - this.scrollPosition.y, this.btnrect[i].width, this.btnrect[i].height);
                        touchdesx[i - this.labarbegindatapos] = new Vector2(0, 0);
                        // Focus scaling: the band moves with scrollPosition.x, and items grow
                        // toward its center, 1.2 times at the center and 0.8 times at half the
                        // band width or more away, so a 100-wide button is 120 wide at the center;
                        // x is kept centered.
                        if ((this.labarscalerect.width > 0) && (this.labarscalerect.height > 0) && (this.labarscalesize == 1))
                        {
                            labarscalerect = new Rect((offsetx + this.labarscalerect.left) + this.offsetx + this.scrollPosition.x, 
                            (offsety + this.labarscalerect.top) + this.offsety, 
                            this.labarscalerect.width, 
                            this.labarscalerect.height);
                            labarscaletime = Mathf.Abs((labarscalerect.x + (labarscalerect.width / 2)) - drawrect.x - (drawrect.width / 2));
                            labarscaletime = 1 - (labarscaletime / (labarscalerect.width / 2));
                            if (labarscaletime > 1)
                            {
                                labarscaletime = 1;
                            }
                            if (labarscaletime < 0)
                            {
                                labarscaletime = 0;
                            }
                            scalemove = 1 + (labarscaletime / 2);
                            btnwidth = (int)((drawrect.width * scalemove) * 0.8f);
                            btnheight = (int)((drawrect.height * scalemove) * 0.8f);
                            drawrect = new Rect(
                                drawrect.x - ((btnwidth - drawrect.width) / 2), 
                                ((drawrect.y + (drawrect.height / 2)) - ((btnheight - drawrect.height) / 2)), 
                                btnwidth, 
                                btnheight);
                        }
                        // Items fully above or below the visible window after scrolling are
                        // skipped, with no drawing or hit test.
                        if ((drawrect.yMax - this.scrollPosition.y) < thistouchrect.yMin)
                        {
                            continue;
                        }
                        if ((drawrect.yMin - this.scrollPosition.y) > thistouchrect.yMax)
                        {
                            continue;
                        }
                        buttonStyle_bg.normal.background = this.btnpic[i * 3];
                        if (((this.btnpic[(i * 3) + 0] != null) || (this.btnpic[(i * 3) + 1] != null)) 
                        || (this.btnpic[(i * 3) + 2] != null))
                        {
                            if (this.btnpic[(i * 3) + 1] == null)
                            {
                                buttonStyle_bg.hover.background = buttonStyle_bg.normal.background;
                                buttonStyle_bg.active.background = buttonStyle_bg.normal.background;
                            }
                            else
                            {
                                buttonStyle_bg.hover.background = this.btnpic[(i * 3) + 1];
                                if ((this.btnpic[(i * 3) + 2] != null))
                                {
                                    buttonStyle_bg.active.background = this.btnpic[(i * 3) + 2];
                                }
                                else
                                {
                                    buttonStyle_bg.active.background = this.btnpic[(i * 3) + 1];
                                }
                            }
                        }
                        if ((this.btncolor[i] != this.defcolor))
                        {
                            if ((this.btnstr[i] != string.Empty))
                            {
                                GUI.contentColor = this.btncolor[i];
                                GUI.skin.label.normal.textColor = this.defcontentcolor;
                                GUI.skin.textField.normal.textColor = this.defcontentcolor;
                                GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                            }
                            else
                            {
                                GUI.color = this.btncolor[i];
                            }
                        }
                        else
                        {
                            if (GUI.color != this.defcolor)
                            {
                                GUI.color = this.defcolor;
                            }
                        }
                        if ((buttonStyle_bg.normal.background == null))
                        {
                            if ((this.dontcheckbtn[i] == 1) || (this.alldontcheckbtn == 1))
                            {
                            }
                            else if ((this.btnrect[i].width != 0))
                            {
                                if (((this.CheckButton(i, drawrect, null)) || (this.CheckMobileTouch(drawrect) > 0)))
                                {
                                    if ((this.pushbtnid == 0))
                                    {
                                        this.pushbtnid = i + 1;
                                        Debug.Log("pushbtnid:" + this.pushbtnid + " btnstr[i]:" + this.btnstr[i]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ((this.dontcheckbtn[i] == 1) || (this.alldontcheckbtn == 1))
                            {
                                GUI.DrawTexture(drawrect, buttonStyle_bg.normal.background);
                                this.labelStyle.alignment = TextAnchor.MiddleCenter;
                                GUI.Label(drawrect, this.btnstr[i], this.labelStyle);
                                this.labelStyle.alignment = (TextAnchor)this.oldalignment;
                            }
                            else
                            {
                                // Styled scrolled buttons draw at drawrect but test the pointer
                                // against the scroll-relative rect.
                                if ((this.btnrect[i].width != 0) && ((this.CheckButton2(i, tempscrollpos, buttonStyle_bg, drawrect)) || this.CheckMobileTouch(tempscrollpos) > 0))
                                {
                                    if ((this.pushbtnid == 0))
                                    {
                                        this.pushbtnid = i + 1;
                                        Debug.Log("1pushbtnid = " + this.pushbtnid);
                                    }
                                }
                                else
                                {
                                    if ((this.pushbtnid == 0 && this.pushmovebtnid == 0 && this.CheckTouchInRect(tempscrollpos) > 0 && this.nowdoubleclick == 2))
                                    {
                                        this.pushdoublebtnid = i + 1;
                                        this.nowdoubleclick = 0;
                                        Debug.Log("2pushdoublebtnid:" + this.pushdoublebtnid);
                                    }
                                    if ((this.pushbtnid == 0 && this.pushmovebtnid == 0 && this.CheckTouchInRect(tempscrollpos) > 0))
                                    {
                                        if ((touchoffset2.x != 0 || touchoffset2.y != 0))
                                        {
                                            this.movebtnretpos = touchoffset2;
                                            this.pushmovebtnid = i + 1;
                                        }
                                    }
                                }
                            }
                            if ((this.checkbtnrect2[i] > 0))
                            {
                                if (((this.checkbtnrect2[i] == 1) || ((this.checkbtnrect2[i] == 2) && (this.pushbtnid == 0))))
                                {
                                    drawrect = new Rect((offsetx + this.btnrect2[i].left) + this.offsetx, (offsety + this.btnrect2[i].top) + this.offsety, this.btnrect2[i].width, this.btnrect2[i].height);
                                    // The second area is also tested scroll-relative.
                                    tempscrollpos = new Rect((offsetx + this.btnrect2[i].left) + this.offsetx - this.scrollPosition.x, (offsety + this.btnrect2[i].top) + this.offsety - this.scrollPosition.y, this.btnrect2[i].width, this.btnrect2[i].height);
                                    if ((this.CheckMobileTouch2(tempscrollpos) > 0))
                                    {
                                        if ((this.checkbtnrect2[i] == 1))
                                        {
                                            this.pushbtnid2 = i + 1;
                                            this.pushbtnid = 0;
                                        }
                                        else if ((this.checkbtnrect2[i] == 2))
                                        {
                                            this.pushbtnid = i + 1;
                                        }
                                    }
                                    else if (((this.checkbtnrect2[i] == 2) && (this.pushbtnid == (i + 1))))
                                    {
                                        this.pushbtnid = 0;
                                    }
                                }
                            }
                        }
                        if ((this.candragbtn[i] > 0))
                        {
                            this.CheckBtnDrag(i + 1);
                        }
                    }
                }
                // Labels in the scrolled range, capped at the label count.
                var labelend = this.labarbegindatapos + this.labarbegindatas;
                if (labelend > GameMenuObj.GameMenuObj_MaxLabels)
                {
                    labelend = GameMenuObj.GameMenuObj_MaxLabels;
                }
                for (i = this.labarbegindatapos; (i < labelend); i++)
                {
                    GUI.color = this.defcolor;
                    GUI.contentColor = this.defcontentcolor;
                    GUI.skin.label.normal.textColor = this.defcontentcolor;
                    GUI.skin.textField.normal.textColor = this.defcontentcolor;
                    GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                    GUI.skin.label.fontSize = oldfontsize;
                    if (((this.labelstr[i] != string.Empty) || (this.labelmode[i] != 0)))
                    {
                        drawrect = new Rect((offsetx + this.labelrect[i].left) + this.offsetx, 
                        (offsety + this.labelrect[i].top) + this.offsety, 
                        this.labelrect[i].width, this.labelrect[i].height);
                        if ((this.labarscalerect.width > 0) && (this.labarscalesize == 1))
                        {
                            drawrect = new Rect(drawrect.x + touchdesx[i - this.labarbegindatapos].x, drawrect.y + touchdesx[i - this.labarbegindatapos].y, this.labelrect[i].width, this.labelrect[i].height);
                        }
                        // Labels outside the visible window are skipped, as buttons are.
                        if ((drawrect.yMax - this.scrollPosition.y) < thistouchrect.yMin)
                        {
                            continue;
                        }
                        if ((drawrect.yMin - this.scrollPosition.y) > thistouchrect.yMax)
                        {
                            continue;
                        }
                        GUI.contentColor = this.labelcolor[i];
                        GUI.color = this.labelcolor[i];
                        GUI.skin.label.normal.textColor = this.defcontentcolor;
                        GUI.skin.textField.normal.textColor = this.defcontentcolor;
                        GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                        if (this.labelcenter[i] == 1)
                        {
                            this.labelStyle.alignment = TextAnchor.MiddleCenter;
                        }
                        if (this.labelcenter[i] == 2)
                        {
                            this.labelStyle.alignment = TextAnchor.MiddleRight;
                        }
                        if (this.labelmode[i] != 0)
                        {
                            if (this.labelcenter[i] == 1)
                            {
                                textfieldStyle.alignment = TextAnchor.MiddleCenter;
                            }
                            if (this.labelcenter[i] == 2)
                            {
                                textfieldStyle.alignment = TextAnchor.UpperRight;
                            }
                        }
                        GUI.skin.label.fontSize = this.labelfontsize[i];
                        GUI.skin.label.fontStyle = FontStyle.Normal;
                        checklabelpicfont = -1;
                        if (((this.labelpicfont[i] >= 0) && this.shownumberpic[this.labelpicfont[i]] != null))
                        {
                            pw = this.shownumberpic[this.labelpicfont[i]].picw;
                            ph = this.shownumberpic[this.labelpicfont[i]].pich;
                            this.shownumberpic[this.labelpicfont[i]].pich = this.labelfontsize[i];
                            this.shownumberpic[this.labelpicfont[i]].picw = (int)((this.labelfontsize[i] * pw) / ph);
                            npos = new Vector2(drawrect.x, drawrect.y);
                            checkfontsizefor1 = this.labelstr[i].Length * this.shownumberpic[this.labelpicfont[i]].picw;
                            if ((this.labelcenter[i] == 1) && (checkfontsizefor1 < drawrect.width))
                            {
                                npos.x = drawrect.x + (drawrect.width - checkfontsizefor1) / 2;
                            }
                            if ((this.labelcenter[i] == 2) && (checkfontsizefor1 < drawrect.width))
                            {
                                npos.x = drawrect.x + drawrect.width - checkfontsizefor1;
                            }
                            checklabelpicfont = this.shownumberpic[this.labelpicfont[i]].show(npos, this.labelstr[i]);
                            this.shownumberpic[this.labelpicfont[i]].picw = (int)pw;
                            this.shownumberpic[this.labelpicfont[i]].pich = (int)ph;
                        }
                        if ((checklabelpicfont < 0))
                        {
                            if ((this.labelmode[i] != 0))
                            {
                                GUI.skin.textField.normal.textColor = this.labelcolor[i];
                                if ((this.sidecolor != gamedata.GetColor(0, 0, 0, 255)))
                                {
                                    GUI.skin.textField.fontStyle = FontStyle.Bold;
                                }
                            }
                            // In the scrolled and tail ranges editable fields are active whatever
                            // alldontcheckbtn is.
                            if ((this.labelmode[i] < 0))
                            {
                                GUI.skin.textField.fontSize = this.labelfontsize[i];
                                this.labelstr[i] =
                                GUI.PasswordField(drawrect, this.labelstr[i], "*"[0], -this.labelmode[i]);
                            }
                            else if ((this.labelmode[i] > 0))
                            {
                                GUI.skin.textField.fontSize = this.labelfontsize[i];
                                if ((this.labelmode[i] >= 10000000))
                                {
                                    this.labelstr[i] = GUI.TextArea(drawrect, this.labelstr[i], this.labelmode[i] % 10000000);
                                }
                                else
                                {
                                    this.labelstr[i] = GUI.TextField(drawrect, this.labelstr[i], this.labelmode[i]);
                                }
                            }
                            else if ((this.labelpicfont[i] == -2))
                            {
                                gamedata.MakeStroke2(drawrect, this.labelstr[i], this.labelcolor[i], 
                                this.sidecolor, 
                                1);
                            }
                            else if ((this.labelpicfont[i] == -3))
                            {
                                GUI.skin.label.fontStyle = FontStyle.Bold;
                                gamedata.MakeStroke(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 
                                1);
                            }
                            else if ((this.labelpicfont[i] == -4))
                            {
                                GUI.skin.label.fontStyle = FontStyle.Bold;
                                gamedata.MakeStroke2(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 
                                1);
                            }
                            else
                            {
                                gamedata.MakeStroke(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 
                                1);
                            }
                        }
                        if ((this.labelcenter[i] > 0))
                        {
                            this.labelStyle.alignment = (TextAnchor)this.oldalignment;
                            textfieldStyle.alignment = (TextAnchor)this.oldalignment;
                        }
                    }
                }
                GUI.color = this.defcolor;
                // Everything after this point draws outside the scroll view.
                GUI.EndScrollView();
                buttonStyle_bg = new GUIStyle(GUI.skin.button);
                buttonStyle_bg.fontSize = 12;
                // Tail buttons after the scrolled range are fixed items again, drawn like the
                // first loop.
                for (i = this.labarbegindatapos + this.labarbegindatas; (i < GameMenuObj.GameMenuObj_MaxBtns); i++)
                {
                    GUI.color = this.defcolor;
                    GUI.contentColor = this.defcontentcolor;
                    GUI.skin.label.normal.textColor = this.defcontentcolor;
                    GUI.skin.textField.normal.textColor = this.defcontentcolor;
                    GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                    if (((this.btnpic[i * 3] != null) || (this.btnstr[i] != string.Empty)))
                    {
                        drawrect = this.btnrect[i];
                        drawrect.x = drawrect.x + offsetx;
                        drawrect.y = drawrect.y + offsety;
                        drawrect.x = drawrect.x + this.offsetx;
                        drawrect.y = drawrect.y + this.offsety;
                        buttonStyle_bg.normal.background = this.btnpic[i * 3];
                        if (((this.btnpic[(i * 3) + 0] != null) || (this.btnpic[(i * 3) + 1] != null)) 
                        || (this.btnpic[(i * 3) + 2] != null))
                        {
                            if (this.btnpic[(i * 3) + 1] == null)
                            {
                                buttonStyle_bg.hover.background = buttonStyle_bg.normal.background;
                                buttonStyle_bg.active.background = buttonStyle_bg.normal.background;
                            }
                            else
                            {
                                buttonStyle_bg.hover.background = this.btnpic[(i * 3) + 1];
                                if ((this.btnpic[(i * 3) + 2] != null))
                                {
                                    buttonStyle_bg.active.background = this.btnpic[(i * 3) + 2];
                                }
                                else
                                {
                                    buttonStyle_bg.active.background = this.btnpic[(i * 3) + 1];
                                }
                            }
                        }
                        if ((this.btncolor[i] != this.defcolor))
                        {
                            if ((this.btnstr[i] != string.Empty))
                            {
                                GUI.contentColor = this.btncolor[i];
                                GUI.skin.label.normal.textColor = this.defcontentcolor;
                                GUI.skin.textField.normal.textColor = this.defcontentcolor;
                                GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                            }
                            else
                            {
                                GUI.color = this.btncolor[i];
                            }
                        }
                        else
                        {
                            if (GUI.color != this.defcolor)
                            {
                                GUI.color = this.defcolor;
                            }
                        }
                        if ((buttonStyle_bg.normal.background == null))
                        {
                            if ((this.dontcheckbtn[i] == 1) || (this.alldontcheckbtn == 1))
                            {
                            }
                            else if ((this.btnrect[i].width != 0))
                            {
                                if (((this.CheckButton(i, drawrect, null)) || this.CheckMobileTouch(drawrect) > 0))
                                {
                                    if ((this.pushbtnid == 0))
                                    {
                                        this.pushbtnid = i + 1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ((this.dontcheckbtn[i] == 1) || (this.alldontcheckbtn == 1))
                            {
                                GUI.DrawTexture(drawrect, buttonStyle_bg.normal.background);
                                this.labelStyle.alignment = TextAnchor.MiddleCenter;
                                GUI.Label(drawrect, this.btnstr[i], this.labelStyle);
                                this.labelStyle.alignment = (TextAnchor)this.oldalignment;
                            }
                            else
                            {
                                if ((this.btnrect[i].width != 0) && ((this.CheckButton(i, drawrect, buttonStyle_bg)) || this.CheckMobileTouch(drawrect) > 0))
                                {
                                    if ((this.pushbtnid == 0))
                                    {
                                        this.pushbtnid = i + 1;
                                    }
                                }
                                else
                                {
                                    if ((this.pushbtnid == 0 && this.pushmovebtnid == 0 && this.CheckTouchInRect(drawrect) > 0 && this.nowdoubleclick == 2))
                                    {
                                        this.pushdoublebtnid = i + 1;
                                        this.nowdoubleclick = 0;
                                        Debug.Log("3pushdoublebtnid:" + this.pushdoublebtnid);
                                    }
                                    if ((this.pushbtnid == 0 && this.pushmovebtnid == 0 && this.CheckTouchInRect(drawrect) > 0))
                                    {
                                        if ((touchoffset2.x != 0 || touchoffset2.y != 0))
                                        {
                                            this.movebtnretpos = touchoffset2;
                                            this.pushmovebtnid = i + 1;
                                            Debug.Log("3pushmovebtnid:" + this.pushmovebtnid);
                                        }
                                    }
                                }
                            }
                            if ((this.checkbtnrect2[i] > 0))
                            {
                                if (((this.checkbtnrect2[i] == 1) || ((this.checkbtnrect2[i] == 2) && (this.pushbtnid == 0))))
                                {
                                    drawrect = this.btnrect2[i];
                                    drawrect.x = drawrect.x + offsetx;
                                    drawrect.y = drawrect.y + offsety;
                                    drawrect.x = drawrect.x + this.offsetx;
                                    drawrect.y = drawrect.y + this.offsety;
                                    if ((this.CheckMobileTouch2(drawrect) > 0))
                                    {
                                        if ((this.checkbtnrect2[i] == 1))
                                        {
                                            this.pushbtnid2 = i + 1;
                                            this.pushbtnid = 0;
                                        }
                                        else if ((this.checkbtnrect2[i] == 2))
                                        {
                                            this.pushbtnid = i + 1;
                                        }
                                    }
                                    else if (((this.checkbtnrect2[i] == 2) && (this.pushbtnid == (i + 1))))
                                    {
                                        this.pushbtnid = 0;
                                    }
                                }
                            }
                        }
                        if ((this.candragbtn[i] > 0))
                        {
                            this.CheckBtnDrag(i + 1);
                        }
                    }
                }
                // Tail labels after the scrolled range are fixed items again.
                var j3 = this.labarbegindatapos + this.labarbegindatas;
                for (i = j3; (i < GameMenuObj.GameMenuObj_MaxLabels); i++)
                {
                    GUI.color = this.defcolor;
                    GUI.contentColor = this.defcontentcolor;
                    GUI.skin.label.fontSize = oldfontsize;
                    GUI.skin.label.normal.textColor = this.defcontentcolor;
                    GUI.skin.textField.normal.textColor = this.defcontentcolor;
                    GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                    if (((this.labelstr[i] != string.Empty) || (this.labelmode[i] != 0)))
                    {
                        GUI.contentColor = this.labelcolor[i];
                        GUI.color = this.labelcolor[i];
                        GUI.skin.label.normal.textColor = this.defcontentcolor;
                        GUI.skin.textField.normal.textColor = this.defcontentcolor;
                        GUI.skin.textArea.normal.textColor = this.defcontentcolor;
                        if ((this.labelcenter[i] == 1))
                        {
                            this.labelStyle.alignment = TextAnchor.MiddleCenter;
                        }
                        if ((this.labelcenter[i] == 2))
                        {
                            this.labelStyle.alignment = TextAnchor.MiddleRight;
                        }
                        if ((this.labelmode[i] != 0))
                        {
                            if ((this.labelcenter[i] == 1))
                            {
                                textfieldStyle.alignment = TextAnchor.MiddleCenter;
                            }
                            if ((this.labelcenter[i] == 2))
                            {
                                textfieldStyle.alignment = TextAnchor.UpperRight;
                            }
                        }
                        GUI.skin.label.fontSize = this.labelfontsize[i];
                        GUI.skin.label.fontStyle = FontStyle.Normal;
                        drawrect = new Rect(
                            (offsetx + this.labelrect[i].left) + this.offsetx, 
                            (offsety + this.labelrect[i].top) + this.offsety, 
                            this.labelrect[i].width, this.labelrect[i].height);
                        checklabelpicfont = -1;
                        if ((this.labelpicfont[i] >= 0) && this.shownumberpic[this.labelpicfont[i]] != null)
                        {
                            pw = this.shownumberpic[this.labelpicfont[i]].picw;
                            ph = this.shownumberpic[this.labelpicfont[i]].pich;
                            this.shownumberpic[this.labelpicfont[i]].pich = this.labelfontsize[i];
                            this.shownumberpic[this.labelpicfont[i]].picw = (int)((this.labelfontsize[i] * pw) / ph);
                            npos = new Vector2(drawrect.x, drawrect.y);
                            checkfontsizefor1 = this.labelstr[i].Length * this.shownumberpic[this.labelpicfont[i]].picw;
                            if ((this.labelcenter[i] == 1) && (checkfontsizefor1 < drawrect.width))
                            {
                                npos.x = drawrect.x + (drawrect.width - checkfontsizefor1) / 2;
                            }
                            if ((this.labelcenter[i] == 2) && (checkfontsizefor1 < drawrect.width))
                            {
                                npos.x = drawrect.x + drawrect.width - checkfontsizefor1;
                            }
                            checklabelpicfont = this.shownumberpic[this.labelpicfont[i]].show(npos, this.labelstr[i]);
                            this.shownumberpic[this.labelpicfont[i]].picw = (int)pw;
                            this.shownumberpic[this.labelpicfont[i]].pich = (int)ph;
                        }
                        if ((checklabelpicfont < 0))
                        {
                            if ((this.labelmode[i] != 0))
                            {
                                GUI.skin.textField.normal.textColor = this.labelcolor[i];
                                if ((this.sidecolor != gamedata.GetColor(0, 0, 0, 255)))
                                {
                                    GUI.skin.textField.fontStyle = FontStyle.Bold;
                                }
                            }
                            if ((this.labelmode[i] < 0))
                            {
                                GUI.skin.textField.fontSize = this.labelfontsize[i];
                                this.labelstr[i] = GUI.PasswordField(drawrect, this.labelstr[i], 
                                "*"[0], 
                                -this.labelmode[i]);
                            }
                            else if ((this.labelmode[i] > 0))
                            {
                                GUI.skin.textField.fontSize = this.labelfontsize[i];
                                if ((this.labelmode[i] >= 10000000))
                                {
                                    this.labelstr[i] = GUI.TextArea(drawrect, this.labelstr[i], this.labelmode[i] % 10000000);
                                }
                                else
                                {
                                    this.labelstr[i] = GUI.TextField(drawrect, this.labelstr[i], this.labelmode[i]);
                                }
                            }
                            else if ((this.labelpicfont[i] == -2))
                            {
                                gamedata.MakeStroke2(drawrect, this.labelstr[i], this.labelcolor[i], 
                                this.sidecolor, 
                                1);
                            }
                            else if ((this.labelpicfont[i] == -3))
                            {
                                GUI.skin.label.fontStyle = FontStyle.Bold;
                                gamedata.MakeStroke(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 
                                1);
                            }
                            else if ((this.labelpicfont[i] == -4))
                            {
                                GUI.skin.label.fontStyle = FontStyle.Bold;
                                gamedata.MakeStroke2(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 
                                1);
                            }
                            else
                            {
                                gamedata.MakeStroke(drawrect, this.labelstr[i], this.labelcolor[i], this.sidecolor, 
                                1);
                            }
                        }
                        if ((this.labelcenter[i] > 0))
                        {
                            this.labelStyle.alignment = (TextAnchor)this.oldalignment;
                            textfieldStyle.alignment = (TextAnchor)this.oldalignment;
                        }
                    }
                }
                GUI.color = this.defcolor;
                GUI.skin.label.fontSize = oldfontsize;
            }
            // A pressed button cancels any pending outside-tap detection.
            if ((this.pushbtnid != 0))
            {
                this.pushempty = 0;
                this.pusheoutmenutime = 0;
                this.pushemptytime = 0;
                this.pushoutmenu = 0;
            }
            else if ((this.alldontcheckbtn == 0 && this.checkoutrect == 1 && this.showtime != 0 && ((gametime.nowgametime - this.showtime) > 0.3f)))
            {
                // A release or touch inside baserect[0] (without offsets) counts as inside the
                // menu.
                this.pushempty = this.CheckMobileTouch2(this.baserect[0]);
                if ((this.alldontcheckbtn == 0))
                {
                    if ((Input.GetMouseButtonUp(0) || (Input.touchCount > 0)))
                    {
                        // Any release or touch marks an outside tap unless it landed inside, so a
                        // later inside tap cancels a pending one.
                        this.pusheoutmenutime = gametime.nowgametime;
                        if ((this.pushempty > 0))
                        {
                            this.pusheoutmenutime = 0;
                        }
                    }
                }
                this.pushempty = 0;
                this.pushoutmenu = 0;
                if ((this.pushemptytime != 0) && ((gametime.nowgametime - this.pushemptytime) > 0.2f))
                {
                    this.pushempty = 1;
                    this.pushemptytime = 0;
                    this.pushoutmenu = 0;
                }
                // An outside tap is reported 0.2 seconds after it happened, as a one-pass
                // pushoutmenu flag.
                if ((this.pusheoutmenutime != 0) && ((gametime.nowgametime - this.pusheoutmenutime) > 0.2f))
                {
                    this.pushoutmenu = 1;
                    this.pusheoutmenutime = 0;
                }
            }
            else
            {
                this.pushemptytime = 0;
                this.pusheoutmenutime = 0;
            }
        }
        else
        {
            // Hidden: showtime resets so the 0.3-second wait starts again when the menu returns.
            this.showtime = 0;
        }
        // Runs on every pass so that a drag ends and its picture is drawn even when the menu is
        // hidden.
        this.CheckBtnDrag(0);
        return;
    }

    /// <summary>
    /// Converts a raw screen x to the scaled space through gamedata.
    /// </summary>
    public static float GetScaleX(float scrx)
    {
        return gamedata.GetScaleX(scrx);
    }

    /// <summary>
    /// Converts a raw screen y to the scaled space through gamedata.
    /// </summary>
    public static float GetScaleY(float scry)
    {
        return gamedata.GetScaleY(scry);
    }

    /// <summary>
    /// Records one press from start to release in shared static fields, for all menus. The first
    /// call that sees a mouse-down or began-touch stores the start, and a later release or ended
    /// touch stores the end. A release at exactly the start position resets both, so
    /// checkpushmovelen only reports real moves. Once both ends are stored nothing more is recorded
    /// until resetcheckpush runs.
    /// </summary>
    public static void checkpushpos()
    {
        var a = 0;
        var checkmousex = (int)GameMenuObj.GetScaleX(Input.mousePosition.x);
        var checkmousey = (int)GameMenuObj.GetScaleY(Input.mousePosition.y);
        var touch = new Touch();
        var touchx = (float)0;
        var touchy = (float)0;
        if ((GameMenuObj.pushstarttime == 0))
        {
            if (Input.GetMouseButtonDown(0))
            {
                GameMenuObj.pushstartpos = new Vector2(checkmousex, checkmousey);
                GameMenuObj.pushstarttime = gametime.nowgametime;
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    for (a = 0; (a < Input.touchCount); a++)
                    {
                        touch = Input.touches[a];
                        if (((touch.phase == TouchPhase.Began)))
                        {
                            touchx = GameMenuObj.GetScaleX(touch.position.x);
                            touchy = GameMenuObj.GetScaleY(touch.position.y);
                            GameMenuObj.pushstartpos = new Vector2(touchx, touchy);
                            GameMenuObj.pushstarttime = gametime.nowgametime;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            if ((GameMenuObj.pushendtime == 0))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    GameMenuObj.pushendpos = new Vector2(checkmousex, checkmousey);
                    GameMenuObj.pushendtime = gametime.nowgametime;
                }
                else
                {
                    if (Input.touchCount > 0)
                    {
                        for (a = 0; (a < Input.touchCount); a++)
                        {
                            touch = Input.touches[a];
                            if (touch.phase == TouchPhase.Ended)
                            {
                                touchx = GameMenuObj.GetScaleX(touch.position.x);
                                touchy = GameMenuObj.GetScaleY(touch.position.y);
                                GameMenuObj.pushendpos = new Vector2(touchx, touchy);
                                GameMenuObj.pushendtime = gametime.nowgametime;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // A release at exactly the press point is treated as no move and cleared at once.
        if (GameMenuObj.pushstarttime != 0)
        {
            if (GameMenuObj.pushendtime != 0)
            {
                Debug.Log("pushendpos.x:" + GameMenuObj.pushendpos.x + ",pushendpos.y:" + GameMenuObj.pushendpos.y + "," + gametime.nowgametime);
                if (((GameMenuObj.pushstartpos.x == GameMenuObj.pushendpos.x) && (GameMenuObj.pushstartpos.y == GameMenuObj.pushendpos.y)))
                {
                    GameMenuObj.resetcheckpush();
                }
            }
        }
        return;
    }

    /// <summary>
    /// Returns end minus start of the recorded press, or (0, 0) while incomplete: start (100, 200)
    /// and end (160, 190) give (60, -10).
    /// </summary>
    public static Vector2 checkpushmovelen()
    {
        var ret = new Vector2(0, 0);
        if ((GameMenuObj.pushstarttime != 0))
        {
            if ((GameMenuObj.pushendtime != 0))
            {
                ret = new Vector2(GameMenuObj.pushendpos.x - 
                GameMenuObj.pushstartpos.x, 
                GameMenuObj.pushendpos.y - GameMenuObj.pushstartpos.y);
            }
        }
        return ret;
    }

    /// <summary>
    /// Clears the shared press record so checkpushpos can record a new press.
    /// </summary>
    public static void resetcheckpush()
    {
        GameMenuObj.pushstartpos = new Vector2(0, 0);
        GameMenuObj.pushendpos = new Vector2(0, 0);
        GameMenuObj.pushstarttime = 0;
        GameMenuObj.pushendtime = 0;
        return;
    }

    /// <summary>
    /// Half-open point-in-rect test returning 1 or 0: with rect (0, 0, 10, 10), (9, 9) gives 1 and
    /// (10, 5) gives 0.
    /// </summary>
    public static int checkrect(int x, int y, Rect checkrect)
    {
        if (!((((x >= checkrect.left) && (x < (checkrect.left + checkrect.width))) && (y >= checkrect.top)) 
        && (y < (checkrect.top + checkrect.height))))
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Does nothing here; as a virtual method a subclass can override it.
    /// </summary>
    public virtual void Main()
    {
        return;
    }
}
