// Stand-in for the engine's GeometryUtility (UnityEngine): a perspective camera's frustum planes.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        /// <summary>
        /// Left, right, bottom, top, near and far planes in world space, normals pointing into the view.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 pos = t.position;
            Quaternion rot = t.rotation;
            Vector3 forward = rot * Vector3.forward;
            Vector3 up = rot * Vector3.up;
            Vector3 right = rot * Vector3.right;
            float tanV = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float tanH = tanV * camera.aspect;

            return new Plane[]
            {
                new Plane(forward * tanH + right, pos),
                new Plane(forward * tanH - right, pos),
                new Plane(forward * tanV + up, pos),
                new Plane(forward * tanV - up, pos),
                new Plane(forward, pos + forward * camera.nearClipPlane),
                new Plane(-forward, pos + forward * camera.farClipPlane),
            };
        }
    }
}
