// Stand-in for the SteamVR plug-in (not the plug-in itself): its events, components and haptics.
using UnityEngine;
using UnityEngine.Events;

namespace Valve.VR
{
    public static class SteamVR_Events
    {
        public class Event<T0, T1>
        {
            private UnityAction<T0, T1> _listeners;

            public void Listen(UnityAction<T0, T1> action) => _listeners += action;

            public void Remove(UnityAction<T0, T1> action) => _listeners -= action;

            public void Send(T0 arg0, T1 arg1) => _listeners?.Invoke(arg0, arg1);
        }

        /// <summary>
        /// Sent with the device index and whether it is now connected.
        /// </summary>
        public static Event<int, bool> DeviceConnected = new Event<int, bool>();
    }

    public class SteamVR_TrackedObject : MonoBehaviour
    {
        public int index;

        public void SetDeviceIndex(int index)
        {
            this.index = index;
        }
    }

    public class SteamVR_PlayArea : MonoBehaviour
    {
    }

    public enum SteamVR_Input_Sources
    {
        LeftHand,
        RightHand
    }

    public class SteamVR_Action_Vibration
    {
        /// <summary>
        /// The controller is a device this machine lacks; the pulse is logged.
        /// </summary>
        public void Execute(float secondsFromNow, float durationSeconds, float frequency, float amplitude, SteamVR_Input_Sources inputSource)
        {
            Debug.Log("Haptic pulse on " + inputSource + ": in " + secondsFromNow + " s for " + durationSeconds + " s at " + frequency + " Hz, amplitude " + amplitude);
        }
    }
}
