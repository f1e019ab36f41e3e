// Stand-in for the engine's Animation (UnityEngine): the legacy player; Play only marks it playing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying;

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }
}
