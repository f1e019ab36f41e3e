// Stand-in for NGUI's UILabel (a text widget): the text it shows and its colour.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
}
