using UnityEngine;

/// <summary>
/// The message popup with one accept button. The one in the scene is used; without one it is made
/// on first use.
/// </summary>
public class LobbyPopup : MonoBehaviour
{
    public UILabel lbMessage;

    static LobbyPopup instance;

    System.Action onAccept;

    public static void SetAcceptPopup(string message, System.Action onAccept)
    {
        if (instance == null)
        {
            instance = FindObjectOfType<LobbyPopup>();
        }
        if (instance == null)
        {
            GameObject go = new GameObject("LobbyPopup");
            instance = go.AddComponent<LobbyPopup>();
            instance.lbMessage = go.AddComponent<UILabel>();
        }

        instance.lbMessage.text = message;
        instance.onAccept = onAccept;
        instance.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The accept button.
    /// </summary>
    public void ClickAccept()
    {
        if (onAccept != null)
        {
            onAccept();
        }
    }
}
