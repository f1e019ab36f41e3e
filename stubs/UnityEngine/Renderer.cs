// Stand-in for the engine's Renderer (UnityEngine): whether it draws, and its materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        Material instance;

        /// <summary>
        /// This renderer's own copy of sharedMaterial, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    instance.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
                    sharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                instance = value;
                sharedMaterial = value;
            }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
            set { material = value.Length > 0 ? value[0] : null; }
        }
    }
}
