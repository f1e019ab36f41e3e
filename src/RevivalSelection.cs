using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The revival choice shown when the player dies with revivals left. The stage is paused while
/// it is open.
/// </summary>
public class RevivalSelection : LobbyMono
{
    public UILabel lbCount;

    public void ShowRevivalSelection()
    {
        CustomMathf.SetTimeScale(0f);
    }

    public override void Close(Stack<LobbyMono> popupMono)
    {
        popupMono.Pop();
        gameObject.SetActive(false);
        CustomMathf.SetTimeScale(1f);
    }

    /// <summary>
    /// Revival buttons: type 0, 1 (minigun form) or 2, as PlayerCharacter.Revival takes them.
    /// </summary>
    public void ClickRevival(int type)
    {
        Close(IngameUIMgr.Instance.popupMono);
        SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.Revival(type);
    }

    public void ClickGiveUp()
    {
        Close(IngameUIMgr.Instance.popupMono);
        SingletonMonoBehaviour<IngameMgr>.Instance.ShowResult();
    }
}
