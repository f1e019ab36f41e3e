// Stand-in for the engine's AnimatorStateInfo (UnityEngine): no states are played, so no tags match.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;

        public bool IsTag(string tag)
        {
            return false;
        }
    }
}
