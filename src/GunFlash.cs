/*
 * ShowFlash turns the child renderers on and sets a deadline showTime ahead, and Update turns them
 * off once Time.time reaches it.
 */
using UnityEngine;

/// <summary>
/// Muzzle flash: its renderers show for showTime after each shot.
/// </summary>
public class GunFlash : MonoBehaviour
{
    public float showTime = 0.05f;

    private Renderer[] renderers;
    private float hideTime;

    void Awake()
    {
        renderers = GetComponentsInChildren<Renderer>();
        SetShow(false);
    }

    void Update()
    {
        // Zero means no flash is pending; another shot before the deadline pushes it later, so
        // rapid fire keeps the flash lit.
        if (hideTime > 0 && Time.time >= hideTime)
        {
            hideTime = 0;
            SetShow(false);
        }
    }

    private void SetShow(bool isShow)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = isShow;
        }
    }

    public void ShowFlash()
    {
        hideTime = Time.time + showTime;
        SetShow(true);
    }
}
