// Stand-in for the engine's Projector (UnityEngine): a projected decal; only its enabled flag.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
    }
}
