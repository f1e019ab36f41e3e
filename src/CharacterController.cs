/*
 * Abstract base that caches its Transform and Rigidbody in Awake. RequireComponent makes Unity
 * keep a Rigidbody and CapsuleCollider on the object.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public abstract class CharacterController : MonoBehaviour
{
    protected new Rigidbody rigidbody;
    public new Transform transform { get; private set; }

    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody = GetComponent<Rigidbody>();
    }

    protected virtual void Start()
    {

    }
}
