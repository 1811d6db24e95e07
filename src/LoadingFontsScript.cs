/*
 * Points each reference font at a replacement chosen by the current language, so labels using the
 * reference fonts follow a language change. Refresh runs on Awake and from
 * BaseTextManager.SetLanguage.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingFontsScript : MonoBehaviour
{
	public static LoadingFontsScript I;

	public List<UIFont> listFontRef;
	public List<FontReplace> listFontReplacement;

	// Use this for initialization
	public LoadingFontsScript(){ I = this; }

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	private void Awake()
	{
		Refresh();
	}


	public void Refresh(){
		//En anglais default
		for (int j = 0; j < listFontReplacement.Count; j++) {
			// The last entry is the fallback and is applied without checking its code. It is
			// reached only when no earlier entry matched, because a match breaks out: with entries
			// fr, ja and a last one, ja uses entry 1 and de uses the last.
			if (j == listFontReplacement.Count - 1) {
				// Only the first min(reference, replacement) fonts change; extra reference fonts
				// keep their current replacement.
				int nbMax = listFontRef.Count;
				if(nbMax > listFontReplacement[j].listFont.Count){
					nbMax = listFontReplacement [j].listFont.Count;
				}
				for(int i=0;i < nbMax;i++){
					if (i < listFontReplacement [j].listFont.Count) {
						listFontRef [i].replacement = listFontReplacement [j].listFont [i];
					}
				}
			} else {
				if (listFontReplacement [j].lng == BaseTextManager.GetLang ()) {
					int nbMax = listFontRef.Count;
					if(nbMax > listFontReplacement[j].listFont.Count){
						nbMax = listFontReplacement [j].listFont.Count;
					}
					for(int i=0;i < nbMax;i++){
						if (i < listFontReplacement [j].listFont.Count) {
							listFontRef [i].replacement = listFontReplacement [j].listFont [i];
						}
					}
					break;
				}
			}
		}
	}


}
