// Stand-in for the engine's ForceMode (UnityEngine): how AddForce changes a Rigidbody's velocity.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2,
    }
}
