/*
 * On Awake, picks the title texture and the second logo by device language, then rescales the logo
 * to the new texture. English uses the English textures. French picks the logo by whether the
 * country code is CA. Other languages show the English title and hide the logo.
 */
using System;
using UnityEngine;

public class SwitchTitle : MonoBehaviour
{

	[Header("Title")]
	public Texture logo_en;
	public Texture logo_fr;
	public Texture logo_nl;

	[Header("Dalrevan")]
	public Texture dalrevan_en;
	public Texture dalrevan_frfr;
	public Texture dalrevan_frca;

	[Header("UITextures")]
	public UITexture title;
	public UITexture dalrevanLogo;

    private Vector2 baseScale;
    private float coefScale;

	// Use this for initialization
	void Awake ()
	{
		// Read before the swap: the original texture's width ties the logo's x scale to pixels.
		baseScale = new Vector2(dalrevanLogo.mainTexture.width,dalrevanLogo.mainTexture.height);
        coefScale = 1;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                title.mainTexture = logo_en;
                dalrevanLogo.mainTexture = dalrevan_en;
                coefScale = 1.2f;
			// y becomes the new height in units per original pixel, then coefScale scales all
			// three axes. With a 400x100 original at x scale 200 and a new texture 120 pixels
			// high, y = 120 / (400 / 200) = 60, and 1.2 gives (240, 72, 1.2z).
			dalrevanLogo.transform.localScale = new Vector3(dalrevanLogo.transform.localScale.x,dalrevanLogo.mainTexture.height/(baseScale.x/dalrevanLogo.transform.localScale.x),dalrevanLogo.transform.localScale.z) * coefScale;
                break;
            case SystemLanguage.French:

				title.mainTexture = logo_fr;
				string country = PluginScript.Instance.getCountryCode();
				country = country.ToUpper();
				Debug.Log("country : " + country);
				if(country == "CA"){
					dalrevanLogo.mainTexture    = dalrevan_frca;
					coefScale = 1.2f;
					dalrevanLogo.transform.localScale = new Vector3(dalrevanLogo.transform.localScale.x,dalrevanLogo.mainTexture.height/(baseScale.x/dalrevanLogo.transform.localScale.x),dalrevanLogo.transform.localScale.z) * coefScale;
				}else{
					dalrevanLogo.mainTexture    = dalrevan_frfr;
					coefScale = 1f;
					dalrevanLogo.transform.localScale = new Vector3(dalrevanLogo.transform.localScale.x,dalrevanLogo.mainTexture.height/(baseScale.x/dalrevanLogo.transform.localScale.x),dalrevanLogo.transform.localScale.z) * coefScale;
				}

                break;
            default:
                title.mainTexture = logo_en;
                dalrevanLogo.gameObject.SetActive(false);
			// Applies to the hidden logo with its original texture and coefScale 1.
			dalrevanLogo.transform.localScale = new Vector3(dalrevanLogo.transform.localScale.x,dalrevanLogo.mainTexture.height/(baseScale.x/dalrevanLogo.transform.localScale.x),dalrevanLogo.transform.localScale.z) * coefScale;
                break;
        }
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
