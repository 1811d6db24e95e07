/*
 * Gives its object an OnClick handler that does nothing.
 */
using UnityEngine;

public class PlzClick : MonoBehaviour
{
    void OnClick()
    {
    }
}
