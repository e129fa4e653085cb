/*
 * Provides a keyboard layout editor for an array of GameMenuObj menus. DoUpdate reads key releases
 * to pick a menu and one of its buttons or base pictures, then moves or resizes that item's
 * rectangle. DoOnGUI prints the current selection and its rectangle values. Both methods share
 * editmenupos, editbtnpos and movelen, so DoUpdate belongs in a per-frame update and DoOnGUI in an
 * OnGUI callback. Nothing can be edited until SetEditGameMenuObj supplies the array.
 */
using UnityEngine;

[System.Serializable]
public class EditGameMenuObj
{
	public GameMenuObj[] editgamemenu;
	public int editmenupos;
	/// <summary>
	/// Non-negative values select a button by index. Negative values select base picture
	/// -editbtnpos - 1, so -1 is base picture 0 and -3 is base picture 2.
	/// </summary>
	public int editbtnpos;
	/// <summary>
	/// Pixel step used by every move or resize key; End never takes it below 1.
	/// </summary>
	public int movelen;
	public int showoffsetx;
	public int showoffsety;

	public EditGameMenuObj()
	{
		// Starts on base picture 0 with a one-pixel step.
		editbtnpos = -1;
		movelen = 1;
	}

	/// <summary>
	/// Stores the array reference itself, so edits change the caller's rectangles, and resets the
	/// selection to the first menu and base picture 0.
	/// </summary>
	public virtual  void  SetEditGameMenuObj ( GameMenuObj[]  seteditgamemenu  )
	{
		editgamemenu = seteditgamemenu;
		editmenupos = 0;
		editbtnpos = -1;
	}

	public virtual  void  DoUpdate (  )
	{
		int  k = 0;
		// Divide toggles between the two ranges, landing on button 0 or base picture 0.
		if ( Input.GetKeyUp(KeyCode.KeypadDivide) )
		{
			if (editbtnpos >= 0)
				editbtnpos = -1;
			else
				editbtnpos = 0;
		}
		// Plus steps away from zero in whichever range is active, which moves to the next item in
		// either list. The last button and the last base picture are the upper limits.
		if ( Input.GetKeyUp(KeyCode.KeypadPlus) )
		{
			if (editbtnpos >= 0)
			{
				if (editbtnpos < GameMenuObj.GameMenuObj_MaxBtns - 1)
					editbtnpos = editbtnpos + 1;
			}
			else
			{
				if (editbtnpos > -GameMenuObj.GameMenuObj_MaxBasePics)
					editbtnpos = editbtnpos - 1;
			}
		}
		if ( Input.GetKeyUp(KeyCode.KeypadMinus) )
		{
			if( editbtnpos >= 0 )
			{
				// Minus steps toward the start of the active range and stops at button 0 or base
				// picture 0 (-1), so it never crosses into the other range.
				if( editbtnpos > 0 )
					editbtnpos = editbtnpos - 1;
			}
			else
			{
				if( editbtnpos < -1 )
					editbtnpos = editbtnpos + 1;
			}
		}
		if ( Input.GetKeyUp(KeyCode.Home) )
		{
			movelen = movelen + 1;
		}
		if(  Input.GetKeyUp(KeyCode.End) && movelen > 1 )
		{
			movelen = movelen - 1;
		}
		// PageUp and PageDown wrap around the menu list in both directions, once it is set.
		if( Input.GetKeyUp(KeyCode.PageUp) && editgamemenu != null )
		{
			editmenupos = editmenupos + 1;
			if (editmenupos >= editgamemenu.Length)
				editmenupos = 0;
		}
		if( Input.GetKeyUp(KeyCode.PageDown) && editgamemenu != null )
		{
			editmenupos = editmenupos - 1;
			if (editmenupos < 0)
				editmenupos = editgamemenu.Length - 1;
		}
		// Edits apply only when a non-null menu exists at editmenupos. GetKeyUp is true once per
		// key release, so each press changes the rectangle by movelen exactly once.
		if ( ( editgamemenu != null ) &&  ( editgamemenu.Length > editmenupos ) &&  ( editgamemenu[editmenupos] != null )  )
		{
			if( editbtnpos < 0 )
			{
				k = -editbtnpos - 1;
				if ( editgamemenu[editmenupos].basepic[k] != null )
				{
					if( Input.GetKeyUp(KeyCode.LeftArrow) )
						editgamemenu[editmenupos].baserect[k].x = editgamemenu[editmenupos].baserect[k].x - movelen;
					if( Input.GetKeyUp(KeyCode.RightArrow) )
						editgamemenu[editmenupos].baserect[k].x = editgamemenu[editmenupos].baserect[k].x + movelen;
					// Up lowers y, which moves the rectangle up because GUI coordinates grow
					// downward; w and s likewise shrink and grow the height.
					if( Input.GetKeyUp(KeyCode.UpArrow) )
						editgamemenu[editmenupos].baserect[k].y = editgamemenu[editmenupos].baserect[k].y - movelen;
					if( Input.GetKeyUp(KeyCode.DownArrow) )
						editgamemenu[editmenupos].baserect[k].y = editgamemenu[editmenupos].baserect[k].y + movelen;
					if( Input.GetKeyUp("a") )
						editgamemenu[editmenupos].baserect[k].width = editgamemenu[editmenupos].baserect[k].width - movelen;
					if( Input.GetKeyUp("d") )
						editgamemenu[editmenupos].baserect[k].width = editgamemenu[editmenupos].baserect[k].width + movelen;
					if( Input.GetKeyUp("w") )
						editgamemenu[editmenupos].baserect[k].height = editgamemenu[editmenupos].baserect[k].height - movelen;
					if( Input.GetKeyUp("s") )
						editgamemenu[editmenupos].baserect[k].height = editgamemenu[editmenupos].baserect[k].height + movelen;
				}
			}
			else
			if( editgamemenu[editmenupos].btnpic[editbtnpos] != null )
			{
				// Button rectangles use the same key map as base pictures.
				if( Input.GetKeyUp(KeyCode.LeftArrow) )
					editgamemenu[editmenupos].btnrect[editbtnpos].x = editgamemenu[editmenupos].btnrect[editbtnpos].x - movelen;
				if( Input.GetKeyUp(KeyCode.RightArrow) )
					editgamemenu[editmenupos].btnrect[editbtnpos].x = editgamemenu[editmenupos].btnrect[editbtnpos].x + movelen;
				if( Input.GetKeyUp(KeyCode.UpArrow) )
					editgamemenu[editmenupos].btnrect[editbtnpos].y = editgamemenu[editmenupos].btnrect[editbtnpos].y - movelen;
				if( Input.GetKeyUp(KeyCode.DownArrow) )
					editgamemenu[editmenupos].btnrect[editbtnpos].y = editgamemenu[editmenupos].btnrect[editbtnpos].y + movelen;
				if( Input.GetKeyUp("a") )
					editgamemenu[editmenupos].btnrect[editbtnpos].width = editgamemenu[editmenupos].btnrect[editbtnpos].width - movelen;
				if( Input.GetKeyUp("d") )
					editgamemenu[editmenupos].btnrect[editbtnpos].width = editgamemenu[editmenupos].btnrect[editbtnpos].width + movelen;
				if( Input.GetKeyUp("w") )
					editgamemenu[editmenupos].btnrect[editbtnpos].height = editgamemenu[editmenupos].btnrect[editbtnpos].height - movelen;
				if( Input.GetKeyUp("s") )
					editgamemenu[editmenupos].btnrect[editbtnpos].height = editgamemenu[editmenupos].btnrect[editbtnpos].height + movelen;
			}
		}
	}

	public virtual  void  DoOnGUI (  )
	{
		int  k = 0;
		// When the current menu exists, the selected item's rectangle is shown. Otherwise a single
		// line reports no init for a null array, or shows the index when it is past the end or the
		// entry is null.
		if ( ( editgamemenu != null ) && ( editgamemenu.Length > editmenupos ) && ( editgamemenu[editmenupos] != null )  )
		{
			// Output is two 36-pixel rows, with the keys that change each value shown in
			// parentheses.
			if( editbtnpos < 0 )
			{
				k = -editbtnpos - 1;
                GUI.Label(new Rect(showoffsetx, 0 + showoffsety, gamedata.standardResolutionX, 36), "menupos(pgup,pgdn):" + editmenupos + ",basepos(/,+,-):" + k + ",x(lr):" + editgamemenu[editmenupos].baserect[k].x + ",y(ud):" + editgamemenu[editmenupos].baserect[k].y + ",w(ad):" + editgamemenu[editmenupos].baserect[k].width + ",h(ws):" + editgamemenu[editmenupos].baserect[k].height);
                GUI.Label(new Rect(showoffsetx, 36 + showoffsety, gamedata.standardResolutionX, 36), "movelen(home,end):" + movelen + ",pic:" + editgamemenu[editmenupos].basepic[k]);
			}
			else
			{
                GUI.Label(new Rect(showoffsetx, 0 + showoffsety, gamedata.standardResolutionX, 36), "menupos(pgup,pgdn):" + editmenupos + ",btnpos(/,+,-):" + editbtnpos + ",x(lr):" + editgamemenu[editmenupos].btnrect[editbtnpos].x + ",y(ud):" + editgamemenu[editmenupos].btnrect[editbtnpos].y + ",w(ad):" + editgamemenu[editmenupos].btnrect[editbtnpos].width + ",h(ws):" + editgamemenu[editmenupos].btnrect[editbtnpos].height);
                GUI.Label(new Rect(showoffsetx, 36 + showoffsety, gamedata.standardResolutionX, 36), "movelen(home,end):" + movelen + ",pic:" + editgamemenu[editmenupos].btnpic[editbtnpos * 3 + 0]);
			}
		}
		else
		if( editgamemenu == null )
            GUI.Label(new Rect(0, 0, gamedata.standardResolutionX, 36), "no init");
        else
            GUI.Label(new Rect(0, 0, gamedata.standardResolutionX, 36), "empty mmenu,menupos:" + editmenupos);

	}
	

}
