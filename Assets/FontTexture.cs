/*
 * Draws text with bitmap glyphs loaded as resources. ShowFontTexture converts the string to Big5
 * bytes, has CreateFontTexture render each character's glyph into one of two cached textures,
 * draws it, and advances x. Codes below 128 use half width and font32texture; all others use full
 * width and font64texture.
 */
using System;
using System.Text;
using UnityEngine;

[System.Serializable]
public class FontTexture
{
	public int fontsize = 64;
	public Texture2D font64texture;
	public Texture2D font32texture;
	
	public virtual  Texture2D  CreateFontTexture ( ushort  fontid ,   Texture2D  fonttexture  )
	{
		int  k = 0;
		int  j = 0;
		int  fontxsize = fontsize;
		if(fontid<128)
			fontxsize = fontsize/2;
		// The path is big5font{size}/{code}_{size}. The data holds one bit per pixel, row by row,
		// so a full 64-pixel glyph needs 128 uints and a half-width glyph 64.
		TextAsset  fontasset = (TextAsset)Resources.Load((("big5font" + fontsize) + "/" + fontid) + "_"+fontsize, typeof(TextAsset))  ;
		if( fontasset != null && fontasset.bytes.Length >= fontsize )
		{
			byte[]  fontdata = fontasset.bytes;
			uint[]  fontdata2 = new uint[fontxsize * fontsize / 8/4];
			k = 0;
			while (k < fontxsize * fontsize / 8/4)
			{
				fontdata2[k] = BitConverter.ToUInt32(fontdata,k*4)  ;
				k++;
			}
			if( fonttexture == null )
				fonttexture = new Texture2D(fontxsize,fontsize,TextureFormat.ARGB32, false)  ;
			int  bitpos = 0;
			k = 0;
			while (k < fontxsize)
			{
				j = 0;
				while (j < fontsize)
				{
					bitpos = j * fontxsize + k;
					// Data row j goes to texture row fontsize - j - 1 because texture rows count
					// up from the bottom. Set bits become opaque white and clear bits fully
					// transparent.
					if( ((int)(fontdata2[bitpos>>5]) & (1 << (bitpos % 32))) != 0 )
						fonttexture.SetPixel(k, (fontsize - j) - 1, new Color(1f,1f,1f,1f))  ;
					else
						fonttexture.SetPixel(k, (fontsize - j) - 1, new Color(0f,0f,0f,0f))  ;
					j++;
				}
				k++;
			}
			fonttexture.Apply()  ;
			fonttexture.filterMode = FilterMode.Point  ;
			return  fonttexture  ;
		}
		else
			return null  ;
	}

	public virtual  void  ShowFontTexture ( string  showmsg ,   int  x ,   int  y  )
	{
		int  j = 0;
		byte[]  msgbytes = System.Text.Encoding.Default.GetBytes(showmsg)  ;
		byte[]  big5bytes = Encoding.Convert(Encoding.Default, Encoding.GetEncoding("Big5"), msgbytes)  ;
		int  fontxpos = 0;
		int fontxsize = fontsize;
		j = 0;
		while (j < big5bytes.Length)
		{
			if( big5bytes[j] < 128 )
			{
				fontxsize = fontsize/2;
				font32texture = CreateFontTexture((ushort)(big5bytes[j]),font32texture)  ;
                GUI.Label(new Rect(x + fontxpos, y, fontxsize, fontsize), font32texture);
			}
			else
			{
				fontxsize = fontsize;
				// Two-byte characters combine as second byte * 256 + first byte, and the extra j++
				// skips the second byte.
				font64texture = CreateFontTexture( (ushort)(big5bytes[j + 1] * 256 + big5bytes[j]) ,font64texture)  ;
                GUI.Label(new Rect(x + fontxpos, y, fontxsize, fontsize), font64texture);
				j++;
			}
			fontxpos += fontxsize;
			j++;
		}
	}

}
