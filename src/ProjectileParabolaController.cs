using UnityEngine;

/// <summary>
/// Flies its object from startPoint to endPoint along a parabola, then reports the landing and
/// removes itself.
/// </summary>
public class ProjectileParabolaController : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    /// <summary>
    /// Peak height above the straight line between the two points.
    /// </summary>
    public float height = 3f;
    public float flightTime = 1f;

    public System.Action<Vector3> onFinish;

    private float time;

    void Start()
    {
        transform.position = startPoint;
    }

    void Update()
    {
        time += Time.deltaTime;
        float t = Mathf.Clamp01(time / flightTime);

        // 4t(1-t) is 0 at both ends and 1 halfway.
        Vector3 pos = Vector3.Lerp(startPoint, endPoint, t);
        pos.y += height * 4f * t * (1f - t);
        transform.position = pos;

        if (t >= 1f)
        {
            if (onFinish != null)
            {
                onFinish(endPoint);
            }
            Destroy(gameObject);
        }
    }
}
