using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby screen: its popup stack and the crystals of the player data.
/// </summary>
public class LobbyMain : MonoBehaviour
{
    public CouponPopup couponPopup;

    /// <summary>
    /// Open popups, the top one last opened; a popup pops itself when it closes.
    /// </summary>
    public Stack<LobbyMono> popupMono = new Stack<LobbyMono>();

    public int Crystal
    {
        get { return GameDataMgr.playerData.crystal; }
        set { GameDataMgr.playerData.crystal = value; }
    }

    void Start()
    {
        // Ends the "in-game -> lobby" timing that IngameMgr.LoadLobby started.
        UILoading.EndTiming();
        GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Lobby;
    }

    public void ClickCoupon()
    {
        couponPopup.gameObject.SetActive(true);
        popupMono.Push(couponPopup);
    }
}
