/*
 * On click, opens a web page picked by device language. English gets one page; French gets one
 * page when the country code is CA and another otherwise. Other languages open nothing, and the
 * click is tracked in every case.
 */
using System;
using UnityEngine;

public class DalrevanButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnClick(){
		switch (Application.systemLanguage)
        {
            case SystemLanguage.English: PluginScript.Instance.showWeb("Silver Pages","https://www.silverpages.example/"); break;
            case SystemLanguage.French:
                string country = PluginScript.Instance.getCountryCode();
				country = country.ToUpper();
				if(country == "CA"){PluginScript.Instance.showWeb("Ainés Plus","https://www.ainesplus.example/");}else{PluginScript.Instance.showWeb("Douce Saison","https://www.doucesaison.example/");}
            break;
        }
		PluginScript.Instance.track("Home/ClickDalrevanLogo");
	}
}
