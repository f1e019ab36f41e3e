using UnityEngine;

/// <summary>
/// An item dropped by a dead enemy; the player picks it up by touching its trigger.
/// </summary>
public class DropItem : MonoBehaviour
{
    private ShopItemInfo info;
    private bool isAcquired;

    public void SetData(ShopItemInfo info)
    {
        this.info = info;
    }

    void OnTriggerEnter(Collider other)
    {
        // Several colliders of the player may enter in one step; the item is taken once.
        if (isAcquired)
        {
            return;
        }

        PlayerCharacter player = other.GetComponentInParent<PlayerCharacter>();
        if (player == null)
        {
            return;
        }

        // The minigun form keeps no health or heat of its own, so the item goes to the player.
        if (player is AlternativeCharacter)
        {
            player = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter;
        }

        isAcquired = true;
        player.ItemAcquisition(info);
        Destroy(gameObject);
    }
}
