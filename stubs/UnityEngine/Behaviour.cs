// Stand-in for the engine's Behaviour (UnityEngine): a component that can be enabled; gets the lifecycle messages.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && owner.activeInHierarchy; }
        }
    }
}
