// Stand-in for the engine's RuntimeAnimatorController (UnityEngine): an animator state machine asset, kept only by name.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
