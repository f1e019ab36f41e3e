// Stand-in for the engine's Camera (UnityEngine): a perspective view; main is the one tagged MainCamera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>
        /// The first live, enabled camera on an active object tagged "MainCamera"; null if none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
                {
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// x and y are 0..1 across the view, z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanV = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float tanH = tanV * aspect;
            return new Vector3(
                local.x / (local.z * tanH) * 0.5f + 0.5f,
                local.y / (local.z * tanV) * 0.5f + 0.5f,
                local.z);
        }
    }
}
