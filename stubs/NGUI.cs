// Stand-in for the NGUI 2.x UI library: a plain version written for this project, with only the members the game calls (no rendering).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public Texture mainTexture;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
    public bool multiLine = true;
    public int maxLineCount;
    public int lineHeight;
    public int lineWidth;
    public bool shrinkToFit;
    public bool supportEncoding = true;

    // Text size in units of the label's scale (NGUI 2.x: the widget's size is transform.localScale):
    // x = characters of the longest line, y = number of lines, both at least 1 (so callers can divide).
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = (text ?? "").Split('\n');
            int width = 1;
            foreach (string line in lines) width = Mathf.Max(width, line.Length);
            return new Vector2(width, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

// Lays out its active children left to right at (i * cellWidth, 0, 0) each frame (stands in for Reposition).
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Update()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(i * cellWidth, 0f, 0f);
            i++;
        }
    }
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 768;
}

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer)
    {
        return Object.FindObjectOfType(typeof(Camera)) as Camera;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
