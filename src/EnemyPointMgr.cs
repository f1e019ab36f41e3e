/*
 * Places spawn points in a ring around the ground area the main camera sees. Create makes one
 * instance under the main camera. Its Awake finds where the frustum edges hit the ground layer,
 * pushes those corners outward, and spaces EnemyPoint objects along the edges between them.
 * GetRandomPoint then picks among points with no overlapping collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyPointMgr : MonoBehaviour
{
    static EnemyPointMgr instance;

    /// <summary>
    /// Spacing in world units between points on each edge.
    /// </summary>
    float interval = 10;
    List<EnemyPoint> enemyPoints = new List<EnemyPoint>();

    Vector3[] points = new Vector3[4];
    /// <summary>
    /// Distance each ground corner is pushed outward along the flattened diagonal.
    /// </summary>
    float pointOffset = 10;

    public static EnemyPointMgr Create()
    {
        if (instance == null)
        {
            GameObject enemyPointMgr = new GameObject("EnemyPointMgr");
            Transform mainCamaraTransform = Camera.main.transform;
            // Parented before AddComponent, whose Awake builds the points at once, so the points
            // follow the camera afterwards.
            enemyPointMgr.transform.parent = mainCamaraTransform;
            instance = enemyPointMgr.AddComponent<EnemyPointMgr>();

        }
        return instance;
    }

    void Awake ()
    {
        SetFrustumPoint();
	}

    void CreateEnemyPoint()
    {
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 startPoint = points[i];
            Vector3 endPoint = points[(i + 1) % 4];
            // This equals edge length divided by interval, truncated. A 35-unit edge gives 3
            // points at 0, 1/3 and 2/3 of the way. The end is left to the next edge, and an edge
            // shorter than 10 gets none.
            int createCount = (int)(1 / (interval / (startPoint - endPoint).magnitude));
            float percentage = createCount == 0 ? 0 : 1f / createCount;
            for (int j = 0; j < createCount; j++)
            {
                EnemyPoint enemyPoint = new GameObject("EnmeyPoint" + (j + 1)).AddComponent<EnemyPoint>();
                enemyPoint.transform.parent = transform;
                enemyPoint.transform.position = Vector3.Lerp(startPoint, endPoint, percentage * j);
                enemyPoints.Add(enemyPoint);
            }
        }
    }

    void SetFrustumPoint()
    {
        Vector3[] min = new Vector3[4];
        Vector3[] max = new Vector3[4];

        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        // Unity returns left, right, bottom, top, near, far. Swapping 1 and 2 gives left, bottom,
        // right, top, so planes i and i+1 are neighbours and corner i is left-bottom,
        // bottom-right, right-top, then top-left.
        Plane plane = planes[1];
        planes[1] = planes[2];
        planes[2] = plane;

        for (int i = 0; i < 4; i++)
        {
            min[i] = Plane3Intersect(planes[4], planes[i], planes[(i + 1) % 4]);
            max[i] = Plane3Intersect(planes[5], planes[i], planes[(i + 1) % 4]);
        }

        for (int i = 0; i < 4; i++)
        {
            RaycastHit hit;
            // Casts from each near-plane corner along the frustum edge to the "Plane" layer. A
            // miss leaves that corner at its previous value, which is the zero vector on first
            // use.
            if (Physics.Raycast(min[i], (max[i] - min[i]).normalized, out hit, 99999f, LayerMask.GetMask("Plane")))
            {
                points[i] = hit.point;
            }
        }

        Vector3 upVec = points[2] - points[3];
        Vector3 LtoR = points[0] - points[3];
        // Each corner then moves outward by pointOffset along its diagonal: 0 away from 2, 2 away
        // from 0, 1 away from 3, 3 away from 1.
        Vector3 fovXNormal = points[2] - points[0];
        fovXNormal.y = 0;
        fovXNormal.Normalize();
        Vector3 fovYNormal = points[3] - points[1];
        fovYNormal.y = 0;
        fovYNormal.Normalize();

        points[0] += -fovXNormal * pointOffset;
        points[1] += -fovYNormal * pointOffset;
        points[2] += fovXNormal * pointOffset;
        points[3] += fovYNormal * pointOffset;

        // sin(90° − θ) is cos θ, so length is the projection of LtoR onto upVec; a 20-unit LtoR at
        // 60° gives 10. Corners 0 and 1 are then pushed apart along upVec by that length.
        float length = LtoR.magnitude * Mathf.Sin((90f - Vector3.Angle(upVec.normalized, LtoR.normalized)) * Mathf.Deg2Rad);
        points[0] += -upVec.normalized * length;
        points[1] += upVec.normalized * length;

        CreateEnemyPoint();
    }

    Vector3 Plane3Intersect(Plane p1, Plane p2, Plane p3)
    {
        // Solves n·x + d = 0 for all three planes. Parallel planes make the denominator zero.
        return (-p1.distance * Vector3.Cross(p2.normal, p3.normal) +
                    -p2.distance * Vector3.Cross(p3.normal, p1.normal) +
                    -p3.distance * Vector3.Cross(p1.normal, p2.normal)) /
                    (Vector3.Dot(p1.normal, Vector3.Cross(p2.normal, p3.normal)));
    }

    #region Get Position
    public Vector3[] GetPoints()
    {
        List<Vector3> points = new List<Vector3>();

        for (int i = 0; i < enemyPoints.Count; i++)
        {
            // Keeps only points with nothing overlapping their sphere as of the last frame.
            if (!enemyPoints[i].IsCollision)
            {
                points.Add(enemyPoints[i].transform.position);
            }
        }

        return points.ToArray();
    }

    public Vector3 GetRandomPoint()
    {
        Vector3[] pointArray = GetPoints();

        // When every point is occupied, any point will do.
        if (pointArray.Length == 0) pointArray = enemyPoints.ConvertAll(point => point.transform.position).ToArray();
        // Random.Range with ints excludes the upper bound. If the manager has no points at all,
        // the array is empty and indexing throws.
        return pointArray[Random.Range(0, pointArray.Length)];
    }
    #endregion
}
