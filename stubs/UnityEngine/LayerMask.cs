// Stand-in for the engine's LayerMask (UnityEngine): the project's layer table and masks.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "EnemyPoint";
            names[9] = "Plane";
            names[10] = "Player";
            names[11] = "Enemy";
        }

        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask layerMask;
            layerMask.mask = intVal;
            return layerMask;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] != null && names[i] == layerName) return i;
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 && names[layer] != null ? names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0) result |= 1 << layer;
            }
            return result;
        }
    }
}
