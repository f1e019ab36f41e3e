/*
 * Each frame moves this object to the target's position plus offset, and leaves it where it is
 * while target is null.
 */
using UnityEngine;

// GameObject를 따라다니는 포인트
public class Editor_TargetPoint : MonoBehaviour
{
    public Transform target;        // 따라 다닐 게임 오브젝트
    public Vector3 offset;
 
    private Transform transform;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }                               

                                   
    void Update()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
