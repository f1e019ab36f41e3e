// Stand-in for the engine's QualitySettings and AnisotropicFiltering (UnityEngine): settings only kept.
namespace UnityEngine
{
    public enum AnisotropicFiltering
    {
        Disable,
        Enable,
        ForceEnable
    }

    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
    }
}
