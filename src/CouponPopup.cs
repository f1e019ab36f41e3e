/*
 * Redeems a typed coupon against the player's stored coupon list. A match closes the popup, adds
 * 20 crystals to lobbyMain and shows a notice, while a miss shows an error notice. Close and
 * OnClicClose both clear the input, pop the popup stack and hide the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponPopup : LobbyMono
{
    public LobbyMain lobbyMain;
    public UIInput inputCoupon;


    public override void Close(Stack<LobbyMono> popupMono)
    {
        OnClicClose();
    }
    public void ClickCouponSubmit()
    {
        string coupon = inputCoupon.value;

        if(GameDataMgr.playerData.couponList.Contains(coupon))
        {
            OnClicClose();
            int count = 20;
            lobbyMain.Crystal += count;
            LobbyPopup.SetAcceptPopup(string.Format("수정 {0}개가 지급 되었습니다.", count)
                , delegate
                {
                    LobbyPopup.Hide();
                });
            // Removing the code makes each listed coupon redeemable once.
            GameDataMgr.playerData.couponList.Remove(coupon);
        }
        else
        {
            LobbyPopup.SetAcceptPopup("존재 하지 않는 쿠폰번호 입니다.\n확인 후 다시 입력해주세요.", delegate
            {
                 LobbyPopup.Hide();
            });
        }
    }

    public void ClickCouponChange()
    {
        inputCoupon.value = inputCoupon.value.ToUpper();
    }
    public void OnClicClose()
    {
        inputCoupon.value = string.Empty;
        lobbyMain.popupMono.Pop();
        gameObject.SetActive(false);

    }
}
