// Stand-in for the engine's AudioClip (UnityEngine): a sound asset, kept only by name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
