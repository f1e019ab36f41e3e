// Stand-in for NGUI's UISprite (an image widget): only its alpha.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public float alpha = 1f;
}
