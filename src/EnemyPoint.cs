/*
 * Marks a spawn point that reports whether any collider overlaps a trigger sphere above it.
 */
using UnityEngine;

public class EnemyPoint : MonoBehaviour
{
    public bool IsCollision { get; private set; }

    float radius = 2f;

    Transform transform;
    bool _isCollision;

	void Awake ()
    {
        transform = GetComponent<Transform>();

        gameObject.layer = LayerMask.NameToLayer("EnemyPoint");

        SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
        sphereCollider.isTrigger = true;
        // The centre is raised by the radius, so the sphere rests on the point.
        sphereCollider.center = new Vector3(0,radius,0);
        sphereCollider.radius = radius;

        // A kinematic Rigidbody lets the trigger receive events while the point stays put.
        Rigidbody rbody = gameObject.AddComponent<Rigidbody>();
        rbody.useGravity = false;
        rbody.isKinematic = true;

        IsCollision = _isCollision;
	}

    void OnTriggerEnter(Collider col)
    {
        _isCollision = true;
    }
    void OnTriggerStay(Collider col)
    {
        _isCollision = true;
    }

    /// <summary>
    /// OnTriggerStay sets the flag again on the next physics step while any collider remains.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        _isCollision = false;
    }

    void Update()
    {
        // Published once per frame, so readers see the state as of the last Update.
        IsCollision = _isCollision;
    }
}
