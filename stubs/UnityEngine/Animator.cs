// Stand-in for the engine's Animator (UnityEngine): holds the state machine's parameters; plays no clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, int> ints = new Dictionary<int, int>();
        Dictionary<int, bool> bools = new Dictionary<int, bool>();
        HashSet<int> triggers = new HashSet<int>();

        public int layerCount
        {
            // Always one layer here; Unity reports the layers of the assigned controller.
            get { return 1; }
        }

        /// <summary>
        /// 32-bit FNV-1a of the name, the same in every run.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        /// <summary>
        /// A trigger stays set until it is reset or taken; in Unity, a transition that uses it
        /// clears it.
        /// </summary>
        public void SetTrigger(int id) { triggers.Add(id); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

        public void SetInteger(int id, int value) { ints[id] = value; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public int GetInteger(int id) { int value; ints.TryGetValue(id, out value); return value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public float GetFloat(int id) { float value; floats.TryGetValue(id, out value); return value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public void SetBool(int id, bool value) { bools[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public bool GetBool(int id) { bool value; bools.TryGetValue(id, out value); return value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        /// <summary>
        /// Stand-in only, for the host: true, and cleared, when the trigger is set.
        /// </summary>
        public bool TakeTrigger(string name)
        {
            return triggers.Remove(StringToHash(name));
        }

        /// <summary>
        /// Back to the default state: every parameter cleared.
        /// </summary>
        public void Rebind()
        {
            floats.Clear();
            ints.Clear();
            bools.Clear();
            triggers.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // A default, empty state for any layer; Unity returns the state the layer is in.
            return new AnimatorStateInfo();
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }
}
