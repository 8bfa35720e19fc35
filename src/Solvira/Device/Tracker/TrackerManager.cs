using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Valve.VR;

namespace Solvira.Device.Tracker
{
    /// <summary>
    /// Keeps one TrackerInfo per OpenVR device index, plus a serial-to-index map. A tracker that
    /// comes back under a new index then reuses its scene object. Entries are kept and marked
    /// disconnected rather than removed.
    /// </summary>
    public class TrackerManager : MonoBehaviour
    {
        [Serializable]
        public class Version
        {
            public int major = 0;
            public int minor = 0;
            public int fix = 0;

            public Version(int major = 0, int minor = 0, int fix = 0)
            {
                this.major = major;
                this.minor = minor;
                this.fix = fix;
            }

            /// <summary>
            /// Expects three integers, "major.minor.fix"; "2.1.0" gives 2.1.0, and parts past the
            /// third are ignored. Null input, fewer than three parts or a non-numeric part logs and
            /// yields 0.0.0.
            /// </summary>
            public static Version Parse(string version)
            {
                try
                {
                    var v = version.Split('.').Select(x => int.Parse(x)).ToList();
                    return new Version(v[0], v[1], v[2]);
                }
                catch (Exception)
                {
                    Debug.Log("Can't parse " + version + " as version number");
                    //default version
                    return new Version();
                }
            }

            /// <summary>
            /// These operators read fields through Compare, so both operands must be non-null.
            /// </summary>
            public static bool operator >(Version v1, Version v2) => (Version.Compare(v1, v2) > 0);
            public static bool operator <(Version v1, Version v2) => (Version.Compare(v1, v2) < 0);
            public static bool operator >=(Version v1, Version v2) => (Version.Compare(v1, v2) >= 0);
            public static bool operator <=(Version v1, Version v2) => (Version.Compare(v1, v2) <= 0);
            public static bool operator ==(Version v1, Version v2) => (Version.Compare(v1, v2) == 0);
            public static bool operator !=(Version v1, Version v2) => (Version.Compare(v1, v2) != 0);

            /// <summary>
            /// Orders by major, then minor, then fix. For example, 2.1.0 against 2.0.9 gives 1
            /// because minor decides before fix is read.
            /// </summary>
            public static int Compare(Version v1, Version v2)
            {
                if (v1.major > v2.major)
                    return 1;
                if (v1.major < v2.major)
                    return -1;
                if (v1.minor > v2.minor)
                    return 1;
                if (v1.minor < v2.minor)
                    return -1;
                if (v1.fix > v2.fix)
                    return 1;
                if (v1.fix < v2.fix)
                    return -1;
                return 0;
            }
        }

        /// /////////////////////////////////////////////////////////////////////////////////////////////////
        //
        // Events
        //
        [Serializable]
        public class UnityEventGameObject : UnityEvent<GameObject>
        {
        }

        public UnityEventGameObject NewTrackerConnected = new UnityEventGameObject();
        public UnityEventGameObject TrackerReconnected = new UnityEventGameObject();
        public UnityEventGameObject TrackerDisconnected = new UnityEventGameObject();

        /// /////////////////////////////////////////////////////////////////////////////////////////////////
        //
        // Struct
        //

        public struct TrackerInfo
        {
            public bool Connected;
            public string SerialNumber;
            public string HardwareRevision;
            public GameObject Representation;
            public SteamVR_TrackedObject TrackedObjectComponent;
        };

        /// <summary>
        /// The singleton instance of the TrackingManager.
        /// </summary>
        public static TrackerManager Instance { get { return _instance; } }

        /// <summary>
        /// The transform under which the trackers will be placed (is needed because the tracker must be child of the SteamVR_PlayArea so its absposition will be correct).
        /// </summary>
        private static Transform TrackerContainer
        {
            // Cached once a play area is found; while none exists, the scene is searched again on
            // every read.
            get
            {
                //Get trackers container automatically, we assume that only one can be found on scene !
                if (_trackerContainer == null)
                {
                    _trackerContainer = FindObjectOfType<SteamVR_PlayArea>()?.transform;
                }
                return _trackerContainer;
            }
        }

        /// <summary>
        /// Logs messages such as tracker detection, connection and disconnection or errors if enabled.
        /// </summary>
        public static bool Verbose { get { return true;  } }

        private static TrackerManager _instance;

        [UnityEngine.Tooltip("The tracker prefab which will be instantiated when a new tracker is connected(containing for example the model of the tracker).")]
        [SerializeField]
        private GameObject _trackerPrefab;
        private static Transform _trackerContainer;

        public int trackersRequired;

        /// <summary>
        /// Keyed by OpenVR device index, or by a free key for a kept entry whose index another
        /// tracker took. The values are structs, so any change must be written back into the
        /// dictionary.
        /// </summary>
        private Dictionary<uint, TrackerInfo> _trackers = new Dictionary<uint, TrackerInfo>();
        /// <summary>
        /// Each serial points at the key its TrackerInfo is stored under; the two maps are always
        /// updated together.
        /// </summary>
        private Dictionary<string, uint> _serialNumberToIndex = new Dictionary<string, uint>();
        private float _timeSinceLastSearch = 0f;

        protected void Awake()
        {
            _instance = this;
            if (_trackerPrefab == null)
            {
                Debug.LogError("Can't start trackers detection\nTracker prefab not set !");
            }

            _trackers = new Dictionary<uint, TrackerInfo>();
            _serialNumberToIndex = new Dictionary<string, uint>();

            // Registered in Awake, so connection events raised before Start already reach
            // OnDeviceConnected.
            SteamVR_Events.DeviceConnected.Listen(OnDeviceConnected);
        }

        private void OnDestroy()
        {
            SteamVR_Events.DeviceConnected.Remove(OnDeviceConnected);
        }

        private void Start()
        {
            if (TrackerContainer == null)
            {
                Debug.LogWarning("Can't find the CameraRig\nTrackers will be created under the scene's root.");
            }
            SearchForTrackers();
        }

        private void Update()
        {
            //ensure trackers have true parent
            if (TrackerContainer)
            {
                // Every frame, each Tracker is re-parented according to the connected tracker at
                // its index. Its local pose is then reset so it sits exactly on that parent.
                foreach (Tracker tracker in GetRecursiveComponentsInChildren<Tracker>(TrackerContainer))
                {
                    // An index at or past the connected count gets null and is treated as
                    // disconnected, so GetTrackerInfo never logs its range error here.
                    var trackerInfo = tracker.index >= GetTrackersCount() ? null : GetTrackerInfo(tracker.index);
                    if (trackerInfo != null && trackerInfo.Value.Connected)
                    {
                        //Connected trackers are placed under the tracker's view, giving the object the illusion of staying still in the vitual realm
                        tracker.transform.SetParent(trackerInfo.Value.Representation.transform);
                        tracker.gameObject.SetActive(true);
                    }
                    else
                    {
                        //Disconnected ones are placed under the SteamVR_PlayArea (see TrackerContainer for details)
                        tracker.transform.SetParent(TrackerContainer);
                        tracker.gameObject.SetActive(false);
                    }
                    tracker.transform.localPosition = Vector3.zero;
                    tracker.transform.localRotation = Quaternion.identity;
                }
            }

            //Search for new trackers is less than trackersRequired are connected
            if (trackersRequired > Count)
            {
                // Polls about once per second, and only while fewer than trackersRequired are
                // connected. SearchForTrackers resets the timer.
                _timeSinceLastSearch += Time.deltaTime;
                if (_timeSinceLastSearch > 1.0f)
                {
                    SearchForTrackers();
                }
            }
        }

        /// <summary>
        /// Zero while no instance has run Awake.
        /// </summary>
        public static int Count => Instance?.GetTrackersCount() ?? 0;

        /// <summary>
        /// Get the connected tracker at index containing the model of the tracker as first child.
        /// </summary>
        /// <param name="index">Index of the tracker.</param>
        /// <returns>The tracker's model under a FOV compensation transform</returns>
        public static Transform GetTracker(uint index)
        {
            if (index >= Count)
                return null;
            return Instance?.GetTracker(index);
        }

        /// <summary>
        /// Get the number of connected trackers.
        /// </summary>
        /// <param name="showDisconnected">Should disconnected tracker be included ?</param>
        /// <returns>The number of tracker connected if showDisconnected is false and the number of trackers since the application is running if showDisconnected is true.</returns>
        internal int GetTrackersCount(bool showDisconnected = false)
        {
            // Disconnected entries are never removed, so this counts every tracker seen since
            // start.
            if (showDisconnected)
            {
                return _trackers.Count;
            }
            else
            {
                return _trackers.Values.ToList().FindAll(x => x.Connected).Count;
            }
        }

        /// <summary>
        /// Get the connected tracker at index containing the model of the tracker as first child.
        /// </summary>
        /// <param name="index">Index of the tracker.</param>
        /// <param name="showDisconnected">Should disconnected tracker be included ?</param>
        /// <returns>The tracker's model under a FOV compensation transform</returns>
        internal Transform GetTracker(uint index, bool showDisconnected = false)
        {
            // index is a position among the stored values in enumeration order, not an OpenVR
            // device index.
            if (index < 0 || index >= GetTrackersCount(showDisconnected))
            {
                Debug.LogError("Can't get tracker\nIndex out of range !");
                return null;
            }
            else
            {
                if (showDisconnected)
                {
                    return _trackers.Values.ToList()[(int)index].Representation?.transform;
                }
                else
                {
                    return _trackers.Values.ToList().FindAll(x => x.Connected)[(int)index].Representation?.transform;
                }
            }
        }

        /// <summary>
        /// Get informations about the connected tracker at index containing the model of the tracker as first child.
        /// </summary>
        /// <param name="index">Index of the tracker.</param>
        /// <returns>Informations about the tracker (serial number, connection status, etc)</returns>
        public TrackerInfo? GetTrackerInfo(uint index, bool showDisconnected = false)
        {
            // Indexed the same way as GetTracker. The result is a copy of the struct, so editing
            // it leaves the stored entry unchanged.
            if (index < 0 || index >= GetTrackersCount(showDisconnected))
            {
                Debug.LogError("Can't get tracker\nIndex out of range !");
                return null;
            }
            else
            {
                if (showDisconnected)
                {
                    return _trackers.Values.ToList()[(int)index];
                }
                else
                {
                    return _trackers.Values.ToList().FindAll(x => x.Connected)[(int)index];
                }
            }
        }

        /// <summary>
        /// Includes the root's own components and walks depth-first; Union drops a component
        /// reached twice.
        /// </summary>
        private T[] GetRecursiveComponentsInChildren<T>(Transform transform)
        {
            var components = transform.GetComponents<T>().ToList();
            foreach (Transform child in transform)
                components = components.Union(GetRecursiveComponentsInChildren<T>(child)).ToList();
            return components.ToArray();
        }

        /// <summary>
        /// Called when a device is connected by SteamVR_Event.
        /// </summary>
        /// <param name="steamVRIndex">Device OpenVR index</param>
        /// <param name="connected">Is the device connected ?</param>
        private void OnDeviceConnected(int steamVRIndex, bool connected)
        {
            // Every property query below goes through OpenVR.System.
            if (OpenVR.System == null)
            {
                Debug.LogError("Can't initialized TrackerMaganer !\nOpenVR system not found but needed.");
                return;
            }

            uint openVRIndex = (uint)steamVRIndex;

            if (connected)
            {
                //Device connected
                bool isTracker;
                (isTracker, _) = IsTracker(openVRIndex);
                // Only devices that IsTracker accepts are registered.
                if (isTracker == false)
                {
                    return;
                }

                string serialNumber;
                ETrackedPropertyError error;
                (serialNumber, error) = GetSerialNumber(openVRIndex);
                // The serial number is what recognises a reconnecting tracker, so a device without
                // one is not registered.
                if (error != ETrackedPropertyError.TrackedProp_Success)
                {
                    Debug.LogError("Cannot get informations about connected tracker.\nReason: " + error);
                    return;
                }

                string hardwareRevision;
                ETrackedPropertyError hardwareRevisionError;
                (hardwareRevision, hardwareRevisionError) = GetProperty(openVRIndex, ETrackedDeviceProperty.Prop_HardwareRevision_String);
                // A missing revision falls back to "ultimateTracker_rev1". For a new tracker, that
                // fallback also selects the inverted pivot below.
                if (hardwareRevisionError != ETrackedPropertyError.TrackedProp_Success)
                {
                    Debug.LogWarning("Cannot get hardwareRevision of connected tracker. Set 'ultimateTracker_rev1'. Reason: " + hardwareRevisionError);
                    hardwareRevision = "ultimateTracker_rev1";
                }


                Debug.Log("Tracker connected" + "\n" +
                    "Index:" + steamVRIndex + " (" + serialNumber + "/" + hardwareRevision + ")");

                uint index;
                TrackerInfo t = new TrackerInfo();
                UnityEventGameObject connectionEvent;
                if (_serialNumberToIndex.TryGetValue(serialNumber, out index))
                {
                    //representation has been already instantiated at first connexion
                    t = _trackers[index];
                    t.Representation.SetActive(true);

                    //Removes the old entrys so that the entries can be reset with the new data obtained at a new index during runtime
                    _trackers.Remove(index);
                    _serialNumberToIndex.Remove(serialNumber);

                    connectionEvent = TrackerReconnected;
                }
                else
                {
                    //This is a new tracker
                    if (_trackerPrefab == null)
                    {
                        // Returns before anything is stored, so the serial stays unknown and a
                        // later search or connection event retries it.
                        Debug.LogError("Can't instantiate connected tracker: Tracker prefab not set !");
                        return;
                    }
                    t.SerialNumber = serialNumber;
                    t.HardwareRevision = hardwareRevision;

                    //Create tracker representation
                    t.Representation = Instantiate(_trackerPrefab, TrackerContainer);
                    t.Representation.name = _trackerPrefab.name + "_" + serialNumber;

                    // The tracked-object component sits on the prefab instance itself. It keeps
                    // driving that object even after Representation is swapped for the inner pivot
                    // below.
                    t.TrackedObjectComponent = t.Representation.AddComponent<SteamVR_TrackedObject>();

                    connectionEvent = NewTrackerConnected;

                    Version currentRevVersion = new Version(0, 0, 0);
                    try
                    {
                        // Reads five characters starting one past the end of "rev" and drops
                        // spaces, so "... rev 2.1.0" gives "2.1.0". A string too short for
                        // Substring throws here, which leaves 0.0.0.
                        currentRevVersion = Version.Parse(hardwareRevision.Substring(hardwareRevision.IndexOf("rev") + 4, 5).Replace(" ", ""));
                    }
                    catch (Exception) { }
                    // From revision 2.1.0, or with the fallback revision, an extra pivot flips the
                    // frame 180° about Z. The inner child becomes Representation, so events and
                    // re-parented trackers use the flipped frame.
                    if (currentRevVersion >= new Version(2, 1, 0) || hardwareRevision == "ultimateTracker_rev1")
                    {
                        var pivot = new GameObject("invertedTrackerTransform_Pivot");
                        pivot.transform.SetParent(t.Representation.transform);
                        pivot.transform.localPosition = Vector3.zero;
                        pivot.transform.localEulerAngles = new Vector3(0, 0, 180);
                        pivot.transform.localScale = Vector3.one;

                        var invertedTransform = new GameObject("invertedTrackerTransform");
                        invertedTransform.transform.SetParent(pivot.transform);
                        invertedTransform.transform.localPosition = Vector3.zero;
                        invertedTransform.transform.localRotation = Quaternion.identity;
                        invertedTransform.transform.localScale = Vector3.one;
                        t.Representation = invertedTransform;
                    }
                }

                //Since this function is called when SteamVR detect a new device, OpenVR index may have changed so need to be refreshed
                t.TrackedObjectComponent.SetDeviceIndex(steamVRIndex);
                t.Connected = true;
                // Another tracker's kept entry may still hold this index: it moves to a key that no
                // device uses, so that tracker still finds its object when it comes back.
                if (_trackers.TryGetValue(openVRIndex, out TrackerInfo previous))
                {
                    uint freeKey = uint.MaxValue;
                    while (_trackers.ContainsKey(freeKey))
                        freeKey--;
                    _trackers.Remove(openVRIndex);
                    _trackers.Add(freeKey, previous);
                    _serialNumberToIndex[previous.SerialNumber] = freeKey;
                }
                // Stored under the current index. On reconnect the old key was removed above, so a
                // serial is never stored twice.
                _trackers.Add(openVRIndex, t);
                _serialNumberToIndex.Add(t.SerialNumber, openVRIndex);

                // Listeners receive Representation, which is the inner pivot when one was created.
                connectionEvent.Invoke(t.Representation);
            }
            else
            {
                //Device disconnected
                TrackerInfo t;

                // Indices never registered as trackers are ignored.
                if (_trackers.TryGetValue(openVRIndex, out t))
                {
                    Debug.Log("Tracker disconnected\nIndex:" + openVRIndex);

                    //deactivate tracker representation instead of destroy (see connected part)
                    t.Representation.SetActive(false);

                    // Written back because t is a copy of the stored struct. The entry and its
                    // serial mapping stay for reconnection.
                    t.Connected = false;
                    _trackers[openVRIndex] = t;

                    TrackerDisconnected.Invoke(t.Representation);
                }
            }
        }

        /// <summary>
        /// Called frequently to check if there is new trackers.
        /// </summary>
        private void SearchForTrackers()
        {
            _timeSinceLastSearch = 0.0f;
            // Scans OpenVR indices 0 to 15 only.
            for (uint i = 0; i < 16u; i++)
            {
                string serialNumber;
                ETrackedPropertyError error;
                (serialNumber, error) = GetSerialNumber(i);
                if (error != ETrackedPropertyError.TrackedProp_Success)
                    continue;
                bool isTracker;
                (isTracker, _) = IsTracker(i);
                if (isTracker == false)
                    continue;

                // Known serials are skipped, so a disconnected tracker is left to the
                // DeviceConnected event rather than re-added here.
                if (_serialNumberToIndex.ContainsKey(serialNumber) == false)
                {
                    // Passes the real connection state. For an unknown device that is not
                    // connected, the disconnect branch finds no entry and does nothing.
                    OnDeviceConnected((int)i, IsDeviceConnected(i));
                }
            }
        }

        private static bool IsDeviceConnected(uint openVRIndex) => OpenVR.System.IsTrackedDeviceConnected(openVRIndex);

        /// <summary>
        /// Reads into a 64-character buffer, and on any error the string is null. An exception, for
        /// instance when OpenVR.System is null, is reported as TrackedProp_InvalidOperation.
        /// </summary>
        private static (string, ETrackedPropertyError) GetSerialNumber(uint openVRIndex)
        {
            try
            {
                ETrackedPropertyError error = ETrackedPropertyError.TrackedProp_Success;
                StringBuilder sb = new StringBuilder(64);
                OpenVR.System.GetStringTrackedDeviceProperty(openVRIndex, ETrackedDeviceProperty.Prop_SerialNumber_String, sb, 64, ref error);
                return ((error == ETrackedPropertyError.TrackedProp_Success) ? sb.ToString() : null, error);
            }
            catch (Exception) { return (null, ETrackedPropertyError.TrackedProp_InvalidOperation); }

        }

        private static (string, ETrackedPropertyError) GetProperty(uint openVRIndex, ETrackedDeviceProperty property)
        {
            try
            {
                ETrackedPropertyError error = ETrackedPropertyError.TrackedProp_Success;
                StringBuilder sb = new StringBuilder(64);
                OpenVR.System.GetStringTrackedDeviceProperty(openVRIndex, property, sb, 64, ref error);
                return ((error == ETrackedPropertyError.TrackedProp_Success) ? sb.ToString() : null, error);
            }
            catch (Exception) { return (null, ETrackedPropertyError.TrackedProp_InvalidOperation); }

        }

        /// <summary>
        /// Returns null on error; exceptions from OpenVR reach the caller.
        /// </summary>
        private static (string, ETrackedPropertyError) GetRenderModelName(uint openVRIndex)
        {
            ETrackedPropertyError error = ETrackedPropertyError.TrackedProp_Success;
            StringBuilder sb = new StringBuilder(64);
            OpenVR.System.GetStringTrackedDeviceProperty(openVRIndex, ETrackedDeviceProperty.Prop_RenderModelName_String, sb, 64, ref error);
            return ((error == ETrackedPropertyError.TrackedProp_Success) ? sb.ToString() : null, error);
        }

        /// <summary>
        /// Check for the device render model in order to find if it's a tracker or not.
        /// </summary>
        /// <param name="openVRIndex">OpenVR index of the device.</param>
        /// <returns>True if the device is a tracker.</returns>
        private static (bool, ETrackedPropertyError) IsTracker(uint openVRIndex)
        {
            ETrackedDeviceClass deviceClass = OpenVR.System.GetTrackedDeviceClass(openVRIndex);

            string renderModelName;
            ETrackedPropertyError error;
            (renderModelName, error) = GetRenderModelName(openVRIndex);
            if (error != ETrackedPropertyError.TrackedProp_Success)
            {
                return (false, error);
            }
            // Requires both a render model name containing "tracker" (case-sensitive) and a
            // GenericTracker or Controller class. A failed name lookup counts as not a tracker.
            return (renderModelName.Contains("tracker") && (deviceClass == ETrackedDeviceClass.GenericTracker || deviceClass == ETrackedDeviceClass.Controller), ETrackedPropertyError.TrackedProp_Success);
        }
    }
}
