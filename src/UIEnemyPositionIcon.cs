using UnityEngine;

/// <summary>
/// Tracks one enemy against the main camera's view; off screen its arrow points toward the enemy.
/// Removes itself once the enemy is dead or gone.
/// </summary>
public class UIEnemyPositionIcon : MonoBehaviour
{
    public GameObject arrow;

    private NpcCharacter target;

    public bool isEnemyVeiwRect { get; private set; }

    public void SetTarget(NpcCharacter target, string id)
    {
        this.target = target;
        name = id;

        ViewCheck();
    }

    void Update()
    {
        if (target == null || target.isDead)
        {
            Destroy(gameObject);
            return;
        }

        ViewCheck();
    }

    void ViewCheck()
    {
        Vector3 view = Camera.main.WorldToViewportPoint(target.transform.position);
        // In front of the camera and inside the 0..1 viewport on both axes.
        isEnemyVeiwRect = view.z > 0f && view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f;

        if (arrow != null)
        {
            arrow.SetActive(!isEnemyVeiwRect);
            if (!isEnemyVeiwRect)
            {
                // Behind the camera the viewport point is mirrored, so flip it back.
                Vector2 dir = new Vector2(view.x - 0.5f, view.y - 0.5f);
                if (view.z < 0f)
                {
                    dir = -dir;
                }
                arrow.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            }
        }
    }
}
