/*
 * Plays a light haptic impact only while vibrate is set. The static instance points to the most
 * recently awoken controller. iOS haptics are set up in Awake and released in OnDestroy.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Fishtail.PlayTheBall.Vibration
{
    public class VibrationController : MonoBehaviour
    {
        public static VibrationController instance { get; private set; }
        public bool vibrate { get; set; }

        private void Awake()
        {
            instance = this;
            MMVibrationManager.iOSInitializeHaptics();
        }

        private void OnDestroy()
        {
            MMVibrationManager.iOSReleaseHaptics();
        }

        public void Impact()
        {
            if (!vibrate)
                return;
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }
    }
}
