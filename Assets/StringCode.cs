/*
 * Static helpers that encode and check strings sent as messages. encodestr embeds a nine-digit
 * send counter and a four-digit checksum into the text, turns the zeros in those fields into
 * random lowercase letters, substitutes each character through charrndtable and swaps adjacent
 * pairs. decodestr undoes these steps in reverse order and returns the text only when the
 * recomputed checksum matches. A trailing "str=" section is split off first and appended back
 * outside all character steps. encodebase64str and decodebase64str form a separate pair that
 * prefixes Base64 text with two four-digit sums and pair-swaps the result.
 */
using System;
using UnityEngine;

[Serializable]
public class StringCode
{
	/// <summary>
	/// This is the substitution table: the character with value v (from 0 to 37, see getcharvalue)
	/// is written as entry 2v or 2v+1. Some odd slots are left '\0', which getrndchar treats as
	/// empty and replaces with the even entry.
	/// </summary>
	[NonSerialized]
	public static char[] charrndtable;

	/// <summary>
	/// Maps each value v back to its character, acting as the inverse of getcharvalue: digits for 0
	/// to 9, lowercase letters for 10 to 35, '=' for 36 and '&amp;' for 37.
	/// </summary>
	[NonSerialized]
	public static char[] chartable;

	/// <summary>
	/// Holds the results of the last decodestr: [0] is the checksum recomputed from the text, and
	/// [1] is the checksum parsed from it.
	/// </summary>
	[NonSerialized]
	public static int[] decodesafecode;

	[NonSerialized]
	public static int encodesafecode;

	/// <summary>
	/// Holds the counter recovered by the last matching decodestr; it is left unchanged on a
	/// mismatch.
	/// </summary>
	[NonSerialized]
	public static int decodesendid;

	/// <summary>
	/// A run counter that turns initcharrndtable into a one-time setup.
	/// </summary>
	[NonSerialized]
	public static int initcharrndtables;

	[NonSerialized]
	public static int lastsendcount;

	static StringCode()
	{
		charrndtable = new char[80];
		chartable = new char[40];
		decodesafecode = new int[2];
	}

	/// <summary>
	/// Fills both tables on the first call and does nothing on later calls. The tables are all zero
	/// until then, so the substitution helpers need this to run first. It clears every slot before
	/// assigning, so any unassigned entry stays '\0'.
	/// </summary>
	public static void initcharrndtable()
	{
		if ((initcharrndtables > 0))
		{
			
		}
		else
		{
			initcharrndtables++;
			int num = default(int);
			num = 0;
			while ((num < 80))
			{
				charrndtable[num] = "\0"[0];
				if ((num < 40))
				{
					chartable[num] = "\0"[0];
				}
				
				num++;
			}
			
			decodesafecode[0] = 0;
			decodesafecode[1] = 0;
			chartable[0] = "0"[0];
			chartable[1] = "1"[0];
			chartable[2] = "2"[0];
			chartable[3] = "3"[0];
			chartable[4] = "4"[0];
			chartable[5] = "5"[0];
			chartable[6] = "6"[0];
			chartable[7] = "7"[0];
			chartable[8] = "8"[0];
			chartable[9] = "9"[0];
			chartable[10] = "a"[0];
			chartable[11] = "b"[0];
			chartable[12] = "c"[0];
			chartable[13] = "d"[0];
			chartable[14] = "e"[0];
			chartable[15] = "f"[0];
			chartable[16] = "g"[0];
			chartable[17] = "h"[0];
			chartable[18] = "i"[0];
			chartable[19] = "j"[0];
			chartable[20] = "k"[0];
			chartable[21] = "l"[0];
			chartable[22] = "m"[0];
			chartable[23] = "n"[0];
			chartable[24] = "o"[0];
			chartable[25] = "p"[0];
			chartable[26] = "q"[0];
			chartable[27] = "r"[0];
			chartable[28] = "s"[0];
			chartable[29] = "t"[0];
			chartable[30] = "u"[0];
			chartable[31] = "v"[0];
			chartable[32] = "w"[0];
			chartable[33] = "x"[0];
			chartable[34] = "y"[0];
			chartable[35] = "z"[0];
			chartable[36] = "="[0];
			chartable[37] = "&"[0];
			charrndtable[0] = "L"[0];
			charrndtable[1] = "Z"[0];
			charrndtable[2] = "K"[0];
			charrndtable[3] = "N"[0];
			charrndtable[4] = "J"[0];
			charrndtable[5] = "O"[0];
			charrndtable[6] = "I"[0];
			charrndtable[7] = "P"[0];
			charrndtable[8] = "H"[0];
			charrndtable[9] = "Q"[0];
			charrndtable[10] = "G"[0];
			charrndtable[11] = "R"[0];
			charrndtable[12] = "F"[0];
			charrndtable[13] = "S"[0];
			charrndtable[14] = "E"[0];
			charrndtable[15] = "T"[0];
			charrndtable[16] = "D"[0];
			charrndtable[17] = "U"[0];
			charrndtable[18] = "C"[0];
			charrndtable[19] = "V"[0];
			charrndtable[20] = "z"[0];
			charrndtable[21] = "z"[0];
			charrndtable[22] = "y"[0];
			charrndtable[23] = "y"[0];
			charrndtable[24] = "x"[0];
			charrndtable[25] = "x"[0];
			charrndtable[26] = "w"[0];
			charrndtable[27] = "w"[0];
			charrndtable[28] = "0"[0];
			charrndtable[29] = "v"[0];
			charrndtable[30] = "1"[0];
			charrndtable[31] = "u"[0];
			charrndtable[32] = "2"[0];
			charrndtable[33] = "t"[0];
			charrndtable[34] = "3"[0];
			charrndtable[35] = "s"[0];
			charrndtable[36] = "4"[0];
			charrndtable[0x25] = "r"[0];
			charrndtable[38] = "5"[0];
			charrndtable[0x27] = "q"[0];
			charrndtable[40] = "6"[0];
			charrndtable[41] = "p"[0];
			charrndtable[42] = "7"[0];
			charrndtable[43] = "o"[0];
			charrndtable[44] = "8"[0];
			charrndtable[0x2D] = "n"[0];
			charrndtable[46] = "9"[0];
			charrndtable[47] = "m"[0];
			charrndtable[48] = "l"[0];
			charrndtable[0x32] = "k"[0];
			charrndtable[0x34] = "j"[0];
			charrndtable[0x36] = "i"[0];
			charrndtable[0x38] = "h"[0];
			charrndtable[58] = "g"[0];
			charrndtable[60] = "f"[0];
			charrndtable[0x3E] = "e"[0];
			charrndtable[0x40] = "d"[0];
			charrndtable[0x42] = "c"[0];
			charrndtable[0x44] = "b"[0];
			charrndtable[0x46] = "a"[0];
			charrndtable[0x48] = "B"[0];
			charrndtable[0x49] = "B"[0];
			charrndtable[0x4A] = "A"[0];
			charrndtable[0x4B] = "A"[0];
		}
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so adding 1 makes endnumber
	/// itself reachable; the int result is then widened to float.
	/// </summary>
	public virtual float RandomRange(int beginnumber, int endnumber)
	{
		return UnityEngine.Random.Range(beginnumber, (endnumber + 1));
	}

	/// <summary>
	/// Reverses set0torndaz over the span by turning every lowercase letter into '0'. The span is
	/// processed only when beginpos + checklen fits in the string; otherwise the text comes back
	/// unchanged.
	/// </summary>
	public static string setrndazto0(string checkstr, int beginpos, int checklen)
	{
		char[] array = checkstr.ToCharArray();
		int num = default(int);
		num = 0;
		if ((checkstr.Length >= (beginpos + checklen)))
		{
			num = beginpos;
			while ((num < (beginpos + checklen)))
			{
				if ((((short)array[num]) >= "a"[0]) && (((short)array[num]) <= "z"[0]))
				{
					array[num] = "0"[0];
				}
				
				num++;
			}
		}
		
		return new string(array);
	}

	/// <summary>
	/// Replaces each '0' in the span with a random letter from 'a' to 'y' (codes 97 to 121, since
	/// the bound 122 is excluded), so that setrndazto0 can restore the digit field.
	/// </summary>
	public static string set0torndaz(string checkstr, int beginpos, int checklen)
	{
		char[] array = checkstr.ToCharArray();
		int num = default(int);
		num = beginpos;
		while ((num < (beginpos + checklen)))
		{
			if ((((short)array[num]) == "0"[0]))
			{
				array[num] = (char)((char)UnityEngine.Random.Range(97, 122));
			}
			
			num++;
		}
		
		return new string(array);
	}

	/// <summary>
	/// Passes each character in the span through getrndchar; resettocharrndtable reverses this
	/// step.
	/// </summary>
	public static string settocharrndtable(string checkstr, int beginpos, int checklen)
	{
		char[] array = checkstr.ToCharArray();
		int num = default(int);
		num = beginpos;
		while ((num < (beginpos + checklen)))
		{
			array[num] = getrndchar((char)((char)array[num]));
			num++;
		}
		
		return new string(array);
	}

	/// <summary>
	/// Looks each character up in charrndtable and, at the first nonzero match at index i, writes
	/// chartable[i / 2], because value v owns slots 2v and 2v+1. Characters not found are kept as
	/// they are.
	/// </summary>
	public static string resettocharrndtable(string checkstr, int beginpos, int checklen)
	{
		char[] array = checkstr.ToCharArray();
		int num = default(int);
		int num2 = default(int);
		num = beginpos;
		while ((num < (beginpos + checklen)))
		{
			num2 = 0;
			while ((num2 < 80))
			{
				if (((((short)charrndtable[num2]) != 0) && (((short)charrndtable[num2]) == ((short)array[num]))))
				{
					array[num] = (char)((char)chartable[(num2 / 2)]);
					break;
				}
				
				num2++;
			}
			
			num++;
		}
		
		return new string(array);
	}

	/// <summary>
	/// Swaps each adjacent pair in the span, so "abcde" becomes "badce". An odd last character
	/// stays put, which means applying the method twice restores the input.
	/// </summary>
	public static string changecharpos(string checkstr, int beginpos, int checklen)
	{
		char[] array = checkstr.ToCharArray();
		int num = default(int);
		char c = default(char);
		num = beginpos;
		while ((num < (beginpos + checklen)))
		{
			c = (char)((char)array[num]);
			if (((num + 1) < (beginpos + checklen)))
			{
				array[num] = ((char)array[(num + 1)]);
				array[(num + 1)] = (char)c;
			}
			
			num += 2;
		}
		
		return new string(array);
	}

	/// <summary>
	/// Returns a character's index in chartable: 'c' (99) gives 99 - 97 + 10 = 12, '7' gives 7, '='
	/// gives 36 and '&amp;' gives 37. Any other character returns its own code, so 'A' gives 65,
	/// which getrndchar treats as outside the table because it is above 37.
	/// </summary>
	public static int getcharvalue(char c)
	{
		int num = c;
		if ((num >= 97) && (num < 123))
		{
			num -= 97;
			num += 10;
		}
		else if ((num >= 48) && (num < 58))
		{
			num -= 48;
		}
		else if ((num == "="[0]))
		{
			num = 36;
		}
		else if ((num == "&"[0]))
		{
			num = 0x25;
		}
		
		return num;
	}

	/// <summary>
	/// Random.Range(0, 99) yields 0 to 98, so 0 to 49 picks the even slot and 50 to 98 picks the
	/// odd one, a 50 to 49 split. Characters with a value above 37 are returned unchanged, and an
	/// empty odd slot falls back to the even slot.
	/// </summary>
	public static char getrndchar(char c)
	{
		int num = default(int);
		num = UnityEngine.Random.Range(0, 99);
		if ((num < 50))
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		
		int num2 = getcharvalue(c);
		int result = default(int);
		if ((num2 > 37))
		{
			result = (int)c;
		}
		else if (((num == 0) || (((short)charrndtable[((num2 * 2) + 1)]) == 0)))
		{
			result = ((short)charrndtable[((num2 * 2) + 0)]);
		}
		else
		{
			result = ((short)charrndtable[((num2 * 2) + 1)]);
		}
		
		return (char)((char)result);
	}

	/// <summary>
	/// Returns 1 for ASCII letters and digits and 0 otherwise; decodestr uses it to strip leading
	/// characters that are neither.
	/// </summary>
	public static int isenornumchar(int checkchar)
	{
		int result = default(int);
		result = 0;
		if (((checkchar >= 97) && (checkchar < 123)))
		{
			result = 1;
		}
		else if (((checkchar >= 65) && (checkchar < 91)))
		{
			result = 1;
		}
		else if (((checkchar >= 48) && (checkchar < 58)))
		{
			result = 1;
		}
		
		return result;
	}

	/// <summary>
	/// Reverses encodestr. A null or empty input returns "error:no parser", and a checksum mismatch
	/// returns an empty string.
	/// </summary>
	public static string decodestr(string sendstr)
	{
		int num = default(int);
		int num2 = default(int);
		string result = default(string);
		if (((sendstr == (string)null) || (sendstr.Length == 0)))
		{
			result = "error:no parser";
		}
		else
		{
			int num3 = sendstr[0];
			Debug.Log((object)(((((((("decodestr charvalue:" + num3) + ",sendstr:") + sendstr) + ",0:") + sendstr[0]) + ",1:") + sendstr[1])));
			num = 0;
			num2 = 0;
			// Counts leading characters that are not ASCII letters or digits in num2, so they can
			// be cut off before decoding.
			while ((num < sendstr.Length))
			{
				num3 = sendstr[num];
				if ((isenornumchar(num3) == 0))
				{
					num2++;
					num++;
					continue;
				}
				
				break;
			}
			
			if ((num2 > 0))
			{
				sendstr = sendstr.Substring(num2, (sendstr.Length - num2));
			}
			
			string text = string.Empty;
			string text2 = default(string);
			byte[] bytes = default(byte[]);
			byte[] array = default(byte[]);
			string str = default(string);
			// The "str=" tail is split off so the character steps below leave it alone; it is then
			// appended, marker included, to the returned text.
			int num4 = sendstr.IndexOf("str=");
			if ((num4 >= 0))
			{
				text = sendstr.Substring(num4, (sendstr.Length - num4));
				sendstr = sendstr.Substring(0, num4);
				text2 = text.Substring(4, (text.Length - 4));
				bytes = System.Text.Encoding.UTF8.GetBytes(text2);
				array = System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding("UTF-8"), System.Text.Encoding.Default, bytes);
				str = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
			}
			
			// The undo steps run in the reverse order of encodestr: first the pair swap, then the
			// table substitution, then the random letters in the counter and checksum fields turn
			// back into '0'.
			string text3 = changecharpos(sendstr, 0, sendstr.Length);
			if ((text3 != (string)null))
			{
				Debug.Log((object)("step5str:" + text3));
				text3 = resettocharrndtable(text3, 0, text3.Length);
				text3 = setrndazto0(text3, 1, 5);
				text3 = setrndazto0(text3, 8, 4);
				text3 = setrndazto0(text3, 13, 4);
				// After undoing, index 0, indices 6 to 7, index 12 and everything from 17 on are
				// the original text. Indices 1 to 5 and 8 to 11 hold the nine-digit counter, and
				// 13 to 16 hold the checksum. arg rebuilds the exact string that encodestr
				// computed its checksum over.
				string str2 = (string.Empty + text3.Substring(1, 5)) + text3.Substring(8, 4);
				string text4 = string.Empty + text3.Substring(13, 4);
				string str3 = ((((string.Empty + text3.Substring(0, 1)) + text3.Substring(6, 2)) + text3.Substring(12, 1)) + text3.Substring(17, (text3.Length - 17))) + text;
				string arg = (string.Empty + text3.Substring(0, 13)) + text3.Substring(17, (text3.Length - 17));
				Debug.Log((object)(((((((("id0str:" + str2) + ",id1str:") + text4) + ",realstr:") + str3) + ",step1str:") + arg)));
				int num5 = 0;
				int num6 = 1;
				num = 0;
				// This is the same checksum as encodestr. For values 3, 2, 5, the sum is 10, and
				// the product over even indices goes 3 then 15, giving 15 * 100 + 10 = 1510.
				while ((num < arg.Length))
				{
					num3 = getcharvalue(arg[num]);
					num5 += num3;
					if (((num3 > 0) && (num % 2) == 0))
					{
						num6 *= num3;
						if ((num6 % 100) > 0)
						{
							num6 %= 100;
						}
						else if (((num6 / 100) > 0))
						{
							num6 /= 100;
						}
						
					}
					
					num++;
				}
				
				num5 %= 100;
				num6 %= 100;
				num5 += (num6 * 100);
				num5 %= 10000;
				int num7 = 0;
				// TryParse leaves 0 on failure, so an unreadable checksum field only matches a
				// computed checksum of 0.
				int.TryParse(text4, out num7);
				Debug.Log((object)(((("safecode:" + num7) + ",step1strsafecode:") + num5)));
				decodesafecode[0] = num5;
				decodesafecode[1] = num7;
				// Only a matching checksum sets decodesendid and returns the text.
				if ((num5 == num7))
				{
					decodesendid = 0;
					int.TryParse(str2, out decodesendid);
					result = str3;
				}
				else
				{
					result = string.Empty;
				}
			}
			else
			{
				result = string.Empty;
			}
		}
		
		return result;
	}

	/// <summary>
	/// sendstr needs at least three characters before any "str=" marker, because characters 0 to 2
	/// frame the counter. sendcount is written as nine digits and split 5 and 4 around characters 1
	/// and 2.
	/// </summary>
	public static string encodestr(string sendstr, int sendcount)
	{
		int num = default(int);
		string text = string.Empty;
		int num2 = sendstr.IndexOf("str=");
		lastsendcount = sendcount;
		if ((lastsendcount > 0))
		{
			Debug.Log((object)(((("!!!!lastsendcount:" + lastsendcount) + ",") + sendstr)));
		}
		
		// The tail after "str=" is converted from Encoding.Default to UTF-8 and then kept outside
		// every later step.
		if ((num2 >= 0))
		{
			text = sendstr.Substring(num2, (sendstr.Length - num2));
			sendstr = sendstr.Substring(0, num2);
			string text2 = text.Substring(4, (text.Length - 4));
			byte[] bytes = System.Text.Encoding.Default.GetBytes(text2);
			byte[] array = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.GetEncoding("UTF-8"), bytes);
			string text3 = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
			text = "str=" + text3;
		}
		
		int value = sendcount;
		string text4 = string.Empty + value;
		text4 = string.Format("{0:000000000}", value);
		// This interleaves the counter into the text: sendstr "abcd" with sendcount 42 gives
		// "a00000bc0042d".
		string text5 = (((((string.Empty + sendstr[0]) + text4.Substring(0, 5)) + sendstr[1]) + sendstr[2]) + text4.Substring(5, 4)) + sendstr.Substring(3, (sendstr.Length - 3));
		int num3 = 0;
		int num4 = 1;
		num = 0;
		int num5 = default(int);
		// The sum takes every character value, while the product takes nonzero values at even
		// indices only. A product whose last two digits are zero is divided by 100 instead, so 25
		// * 4 = 100 becomes 1 and the product never sticks at 0.
		while ((num < text5.Length))
		{
			num5 = getcharvalue(text5[num]);
			num3 += num5;
			if (((num5 > 0) && (num % 2) == 0))
			{
				num4 *= num5;
				if ((num4 % 100) > 0)
				{
					num4 %= 100;
				}
				else if (((num4 / 100) > 0))
				{
					num4 /= 100;
				}
				
			}
			
			num++;
		}
		
		// The sum mod 100 plus the product mod 100 times 100 stays between 0 and 9999, so it
		// always formats as four digits.
		num3 %= 100;
		num4 %= 100;
		num3 += (num4 * 100);
		encodesafecode = num3;
		string text6 = string.Format("{0:0000}", num3);
		// The checksum is inserted at index 13, after the interleaved counter. Zeros in both
		// number fields then become random letters before the substitution and pair swap.
		string text7 = ((string.Empty + text5.Substring(0, 13)) + text6) + text5.Substring(13, (text5.Length - 13));
		text7 = set0torndaz(text7, 1, 5);
		text7 = set0torndaz(text7, 8, 4);
		text7 = set0torndaz(text7, 13, 4);
		text7 = settocharrndtable(text7, 0, text7.Length);
		text7 = changecharpos(text7, 0, text7.Length);
		text7 = text7 + text;
		return text7;
	}

	/// <summary>
	/// Base64-encodes the UTF-8 bytes, then prefixes two four-digit sums: the character codes at
	/// even indices and at odd indices, each taken mod 10000. For example, "QQ==" gives 81 + 61 =
	/// 142 twice, so the prefix is "01420142" before the eight digits go through charrndtable and
	/// the whole string is pair-swapped.
	/// </summary>
	public static string encodebase64str(string decodestr)
	{
		int num = default(int);
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(decodestr);
		string text = Convert.ToBase64String(bytes);
		Debug.Log((object)("encodedText:" + text));
		char[] array = text.ToCharArray();
		int num2 = 0;
		int num3 = 0;
		num = 0;
		int num4 = default(int);
		while ((num < array.Length))
		{
			num4 = ((short)array[num]);
			num2 += num4;
			if (((num + 1) < array.Length))
			{
				num4 = ((short)array[(num + 1)]);
				num3 += num4;
			}
			
			num += 2;
		}
		
		num2 %= 10000;
		num3 %= 10000;
		Debug.Log((object)(((("safecode0:" + num2) + ",safecode1:") + num3)));
		string text2 = ((string.Empty + string.Format("{0:0000}", num2)) + string.Empty) + string.Format("{0:0000}", num3);
		string text3 = settocharrndtable(text2, 0, text2.Length);
		text = (string.Empty + text3) + text;
		array = text.ToCharArray();
		num = 0;
		while ((num < array.Length))
		{
			if (((num + 1) < array.Length))
			{
				char c = (char)((char)array[(num + 1)]);
				array[(num + 1)] = (char)((char)array[num]);
				array[num] = (char)c;
			}
			
			num += 2;
		}
		
		return new string(array);
	}

	/// <summary>
	/// Returns "nodata" for inputs shorter than 9 characters and for a checksum mismatch. array
	/// undoes the pair swap over the whole string, while array2 swaps only the text from index 8.
	/// Because 8 is even, the pairs line up, so array2 equals array from index 8 on.
	/// </summary>
	public static string decodebase64str(string encodestr)
	{
		string result = default(string);
		if ((encodestr.Length < 9))
		{
			result = "nodata";
		}
		else
		{
			int num = default(int);
			int num2 = default(int);
			char[] array = encodestr.ToCharArray();
			int num3 = 0;
			int num4 = array.Length;
			num3 = 0;
			while ((num3 < num4))
			{
				if (((num3 + 1) < num4))
				{
					num2 = ((short)array[(num3 + 1)]);
					array[(num3 + 1)] = (char)((char)array[num3]);
					array[num3] = (char)((char)num2);
				}
				
				num3 += 2;
			}
			
			string text = encodestr.Substring(8, (encodestr.Length - 8));
			char[] array2 = text.ToCharArray();
			int num5 = array2.Length;
			num3 = 0;
			while ((num3 < num5))
			{
				if (((num3 + 1) < num5))
				{
					num2 = ((short)array2[(num3 + 1)]);
					array2[(num3 + 1)] = (char)((char)array2[num3]);
					array2[num3] = (char)((char)num2);
				}
				
				num3 += 2;
			}
			
			string text2 = string.Empty;
			string text3 = string.Empty;
			num3 = 0;
			while ((num3 < 4))
			{
				text2 = text2 + array[num3];
				text3 = text3 + array[(num3 + 4)];
				num3++;
			}
			
			text2 = resettocharrndtable(text2, 0, text2.Length);
			text3 = resettocharrndtable(text3, 0, text3.Length);
			Debug.Log((object)(((((";;;" + text2) + ";;;") + text3) + ";;;")));
			int num6 = 0;
			int num7 = 0;
			// The sums are taken from array index 8 onward, and since 8 is even, the even and odd
			// positions match those used by encodebase64str.
			num3 = 8;
			while ((num3 < num4))
			{
				num = ((short)array[num3]);
				num6 += num;
				if (((num3 + 1) < num4))
				{
					num = ((short)array[(num3 + 1)]);
					num7 += num;
				}
				
				num3 += 2;
			}
			
			num6 %= 10000;
			num7 %= 10000;
			Debug.Log((object)((((";;;" + num6) + ";;;") + num7) + ";;;"));
			// Both sums must equal the decoded prefix digits as four-digit strings before the text
			// is Base64-decoded as UTF-8.
			if (((string.Compare(string.Format("{0:0000}", num6), text2) == 0) && (string.Compare(string.Format("{0:0000}", num7), text3) == 0)))
			{
				text = new string(array2);
				byte[] bytes = Convert.FromBase64String(text);
				string text4 = System.Text.Encoding.UTF8.GetString(bytes);
				result = text4;
			}
			else
			{
				result = "nodata";
			}
		}
		
		return result;
	}
}
