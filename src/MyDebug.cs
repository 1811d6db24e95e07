using UnityEngine;

public class MyDebug : MonoBehaviour
{
    void Update()
    {
        var time = gameObject.transform.Find("Label").gameObject;
        var label = time.GetComponent<UILabel>();
        label.text = "" + Time.deltaTime;
    }
}
