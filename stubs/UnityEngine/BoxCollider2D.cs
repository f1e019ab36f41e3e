// Stand-in for the engine's BoxCollider2D (UnityEngine): the UI's touch area; only its enabled flag.
namespace UnityEngine
{
    public class BoxCollider2D : Behaviour
    {
    }
}
