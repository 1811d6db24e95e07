using UnityEngine;

public class Tween<T> : MonoBehaviour
{
    /// <summary>
    /// No clamping: StdAnim's easeOutBack curve goes past 1.
    /// </summary>
    public static Vector3 LinearV3(float t, Vector3 from, Vector3 to)
    {
        return from + (to - from) * t;
    }
}
