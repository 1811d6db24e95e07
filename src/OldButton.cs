/*
 * Lays out a button's single-line label inside the button's collider and draws a shadow copy of
 * it. Init runs once: it finds the Label child, forces it to one unwrapped line, clones it as
 * "Label Shadow" behind it and applies the colours. Each frame, Update rescales the label when its
 * text has changed and centres it in the collider area. It also recentres the collider and places
 * the shadow 4 units down and left with the same text and scale. Pressing swaps the label and
 * shadow colours.
 */
using UnityEngine;

public class OldButton : MonoBehaviour
{
    public bool debug;
    public Color lbl_color = SuckLess.Color(0xFFF9EED7u);
    public Color shadow_color = SuckLess.Color(0xFF2B4B5Au);
    public Vector3 margin = new Vector3(30, 5, 15);
    public Vector3 align = new Vector3(0, 0, 0);

    public BoxCollider collider;
    public Vector3 previous_size = Vector3.zero;
    UILabel lbl, lbl_shadow;

    bool isAlreadyInit = false;

    public string text { get { return lbl.text; } set { lbl.text = lbl_shadow.text = value; } }

    void Start()
    {
        Init();
    }

    void Init()
    {
        if (isAlreadyInit) return;

        if (lbl == null) lbl = gameObject.Get<UILabel>("Label");

        collider = gameObject.Get<BoxCollider>();

        if (lbl != null) {
            lbl.multiLine = false;
            lbl.maxLineCount = 1;
            lbl.lineHeight = lbl.lineWidth = 0;
            lbl.shrinkToFit = false;
            lbl.supportEncoding = false;

            // The clone is made after the settings above, so the shadow inherits them. The
            // original's depth is then set one above the clone's so the label draws on top.
            var no = GameObject.Instantiate(lbl.gameObject);
            no.transform.parent = lbl.transform.parent;
            no.name = "Label Shadow";
            lbl_shadow = no.Get<UILabel>();

            DispatchColors();

            lbl.depth = 1 + lbl_shadow.depth;
        }

        isAlreadyInit = true;
    }

    public void DispatchColors()
    {
        // DispatchColors may run before Start, so it calls Init itself while lbl is unset.
        if (lbl == null) Init();
        lbl.color = lbl_color;
        lbl_shadow.color = shadow_color;
    }

    void Update()
    {
        var labelSize = Vector3.zero;
        Vector3 area;
        Vector3 offset;

        var thisSize = Vector3.zero;

        if (lbl != null) {
            FindTextSize();
            labelSize = Vector2.Scale(lbl.relativeSize, lbl.transform.localScale);
        }

        thisSize = gameObject.ColliderSize();

        previous_size = thisSize;
        if (lbl != null) {
            area = new Vector2(thisSize.x, thisSize.y);
            // The offset is half the leftover space. A 200x60 area with a 120x40 label gives
            // offset (40,10), which is placed at (40,-10,-200) plus align.
            offset = 0.5f * (area - labelSize);
            lbl.transform.localPosition = align + new Vector3(offset.x, -offset.y, -200);
        }
        collider.center = 0.5f * collider.size.InvY();

        if (lbl_shadow != null) {
            lbl_shadow.text = lbl.text;
            lbl_shadow.transform.localScale = lbl.transform.localScale;
            lbl_shadow.transform.localPosition = lbl.transform.localPosition - new Vector3(4, 4, 0);
        }
    }

    string prev_txt;

    void FindTextSize()
    {
        var label = gameObject.Get<UILabel>("Label");
        if (label == null) return;
        // Rescaling runs only when the text differs from the last text measured, so a steady label
        // skips this work each frame.
        if (prev_txt == label.text) return;
        prev_txt = label.text;

        var parent = label.transform.parent;
        var flMargin = margin;
        flMargin.Scale(transform.localScale);
        label.transform.parent = null;
        var rObjSize = gameObject.ColliderSize() - 2 * flMargin;
        label.transform.parent = parent;
        Vector2 size = Vector2.Scale(rObjSize, label.relativeSize.Inverse());
        // size holds the fitting factor for each axis. The larger factor is capped at 1.1 times
        // the smaller, so factors (5,2) become (2.2,2) and the label is stretched out of
        // proportion by at most 10%.
        float iTargetW = Mathf.Min(size.x, size.y);
        float iTargetH = Mathf.Max(size.x, size.y);
        float iRat = iTargetH / iTargetW;
        iRat = Mathf.Min(iRat, 1.1f);
        iTargetH = iRat * iTargetW;
        if (size.x < size.y) {
            size.y = iTargetH;
            size.x = iTargetW;
        } else {
            size.x = iTargetH;
            size.y = iTargetW;
        }
        var sc = transform.localScale.Inv();
        label.transform.localScale = Vector3.Scale(sc, new Vector3(size.x, size.y, label.transform.localScale.z));
    }

    void OnPress(bool press)
    {
        if (collider == null || collider.isTrigger) return;

        if (lbl == null) return;
        lbl.color = press ? shadow_color : lbl_color;
        lbl_shadow.color = !press ? shadow_color : lbl_color;
    }
}
