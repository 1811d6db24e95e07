/*
 * Shrinks a label wider than targetSize when resizeMe is set. It keeps the initial x scale so that
 * goInitSize can restore it.
 */
using UnityEngine;

public class TextResize : MonoBehaviour
{
    private UILabel lbl;
    public int targetSize;
    public bool resizeMe;
    public float initSize;

    // Use this for initialization
    void Awake ()
    {
        lbl = GetComponent<UILabel>();
        initSize = lbl.transform.localScale.x;
    }
	
	// Use this for initialization
	void Start ()
    {
        if (resizeMe)
        {
            goResize();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}



    private void goResize()
    {
        var autosize = new Vector2((lbl.relativeSize.x * lbl.transform.localScale.x), (lbl.relativeSize.y * lbl.transform.localScale.y));
        if (autosize.x > targetSize)
        {
            // Uses the width for both axes: relativeSize.x 5 at scale 30 is 150 wide, so with a
            // target of 120 the scale becomes 24 on x and y.
            lbl.transform.localScale = new Vector3(targetSize / lbl.relativeSize.x, targetSize / lbl.relativeSize.x, lbl.transform.localScale.z);
        }
    }


    private void goInitSize()
    {
        lbl.transform.localScale = new Vector3(initSize,initSize,lbl.transform.localScale.z);
    }
}
