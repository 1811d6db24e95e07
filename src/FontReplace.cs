/*
 * Pairs a language code with the fonts LoadingFontsScript applies for it, by index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FontReplace
{
	public string lng;
	public List<UIFont> listFont;
}
