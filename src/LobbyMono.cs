using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A popup panel that can be stacked and closed.
/// </summary>
public abstract class LobbyMono : MonoBehaviour
{
    public abstract void Close(Stack<LobbyMono> popupMono);
}
