// Stand-in for the engine's MeshRenderer (UnityEngine): a Renderer of a static mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
