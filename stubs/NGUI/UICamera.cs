// Stand-in for NGUI's UICamera: the camera of the scene's UI; eventHandler is the one in the scene.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static UICamera eventHandler { get; private set; }

    void Awake()
    {
        eventHandler = this;
    }
}
