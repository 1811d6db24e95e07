/*
 * Shows the last frame's duration on the child UILabel named "Label", every frame.
 */
using UnityEngine;

public class MyDebug : MonoBehaviour
{
    void Update()
    {
        var labelObject = gameObject.transform.Find("Label").gameObject;
        var label = labelObject.GetComponent<UILabel>();
        label.text = "" + Time.deltaTime;
    }
}
