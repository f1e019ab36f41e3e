using UnityEngine;

/// <summary>
/// Writes one text to every UILabel on this object and its children.
/// </summary>
public class UILabelGroupControl : MonoBehaviour
{
    string groupText = string.Empty;

    public string text
    {
        get { return groupText; }
        set
        {
            groupText = value;

            UILabel[] labels = GetComponentsInChildren<UILabel>();
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].text = value;
            }
        }
    }
}
