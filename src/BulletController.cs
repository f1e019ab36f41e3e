using UnityEngine;

/// <summary>
/// The visible bullet: flies forward at speed and is removed after dist.
/// </summary>
public class BulletController : MonoBehaviour
{
    public float speed = 100f;
    public float dist = 30f;

    private float moved;

    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position += transform.forward * step;
        moved += step;

        if (moved >= dist)
        {
            Destroy(gameObject);
        }
    }
}
