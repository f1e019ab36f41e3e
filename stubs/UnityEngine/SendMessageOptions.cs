// Stand-in for the engine's SendMessageOptions (UnityEngine); a missing receiver is never an error here.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
