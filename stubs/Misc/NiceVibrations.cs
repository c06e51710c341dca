// Stand-in for Nice Vibrations (More Mountains), not the real library: only what src/ calls. The phone is the engine stand-in's Handheld.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Failure, LightImpact }

    public static class MMVibrationManager
    {
        /// <summary>A haptic of the given kind: on the Android stand-in, one vibration.</summary>
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("MMVibrationManager.Haptic " + type);
            Handheld.Vibrate();
        }
        public static void Vibrate() { Handheld.Vibrate(); }
        public static void iOSInitializeHaptics() { Debug.Log("MMVibrationManager.iOSInitializeHaptics"); }
        public static void iOSReleaseHaptics() { Debug.Log("MMVibrationManager.iOSReleaseHaptics"); }
    }
}
