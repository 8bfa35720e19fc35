// Stand-in for the SteamVR runtime (not the runtime itself): a simulated system of tracked devices,
// which the host installs in OpenVR.System, connects and disconnects.
using System.Collections.Generic;
using System.Text;

namespace Valve.VR
{
    public enum ETrackedPropertyError
    {
        TrackedProp_Success,
        TrackedProp_InvalidDevice,
        TrackedProp_UnknownProperty,
        TrackedProp_InvalidOperation
    }

    public enum ETrackedDeviceProperty
    {
        Prop_SerialNumber_String,
        Prop_RenderModelName_String,
        Prop_HardwareRevision_String
    }

    public enum ETrackedDeviceClass
    {
        Invalid,
        Controller,
        GenericTracker
    }

    public static class OpenVR
    {
        /// <summary>
        /// Null while no runtime runs.
        /// </summary>
        public static CVRSystem System { get; set; }
    }

    public class CVRSystem
    {
        private class Device
        {
            public ETrackedDeviceClass Class;
            public bool Connected;
            public Dictionary<ETrackedDeviceProperty, string> Properties;
        }

        private readonly Dictionary<uint, Device> _devices = new Dictionary<uint, Device>();

        /// <summary>
        /// Adds a device at index, connected or not; no event is sent.
        /// </summary>
        public void AddDevice(uint index, ETrackedDeviceClass deviceClass, bool connected, Dictionary<ETrackedDeviceProperty, string> properties)
        {
            _devices[index] = new Device { Class = deviceClass, Connected = connected, Properties = properties };
        }

        /// <summary>
        /// Connects or disconnects the device at index and sends SteamVR_Events.DeviceConnected.
        /// </summary>
        public void SetConnected(uint index, bool connected)
        {
            _devices[index].Connected = connected;
            SteamVR_Events.DeviceConnected.Send((int)index, connected);
        }

        public void GetStringTrackedDeviceProperty(uint unDeviceIndex, ETrackedDeviceProperty prop, StringBuilder pchValue, uint unBufferSize, ref ETrackedPropertyError pError)
        {
            pchValue.Clear();
            if (!_devices.TryGetValue(unDeviceIndex, out Device device))
            {
                pError = ETrackedPropertyError.TrackedProp_InvalidDevice;
            }
            else if (!device.Properties.TryGetValue(prop, out string value))
            {
                pError = ETrackedPropertyError.TrackedProp_UnknownProperty;
            }
            else
            {
                pchValue.Append(value);
                pError = ETrackedPropertyError.TrackedProp_Success;
            }
        }

        public ETrackedDeviceClass GetTrackedDeviceClass(uint unDeviceIndex)
        {
            return _devices.TryGetValue(unDeviceIndex, out Device device) ? device.Class : ETrackedDeviceClass.Invalid;
        }

        public bool IsTrackedDeviceConnected(uint unDeviceIndex)
        {
            return _devices.TryGetValue(unDeviceIndex, out Device device) && device.Connected;
        }
    }
}
