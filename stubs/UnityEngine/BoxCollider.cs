// Stand-in for the engine's BoxCollider (UnityEngine): a box at transform.position + center, kept axis-aligned.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center;
            min = c - size * 0.5f;
            max = c + size * 0.5f;
        }
    }
}
