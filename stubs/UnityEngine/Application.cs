// Stand-in for the engine's Application (UnityEngine): scene loading by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static int loadedLevel { get; internal set; }

        // What the scene file of that build index would hold (stand-in only).
        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        // Inside a Step it takes effect at the end of the Step; outside one at once.
        public static void LoadLevel(int index)
        {
            Engine.LoadLevel(index);
        }
    }
}
