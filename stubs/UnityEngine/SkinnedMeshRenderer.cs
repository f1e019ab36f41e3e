// Stand-in for the engine's SkinnedMeshRenderer (UnityEngine): a Renderer of a skinned mesh.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
