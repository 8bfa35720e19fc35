/*
 * Drives TrackerManager through a simulated CVRSystem, whose devices are added and connected
 * through SteamVR_Events.DeviceConnected. It checks the objects the manager makes from its prefab,
 * its connection events, its search while too few trackers are connected, and the revision rule
 * that decides whether a tracker's pivot is inverted. GetTracker and Count are static, so Build
 * clears the manager's static container before each new scene. The runtime's events are sent
 * inside SetConnected, so several checks follow a connection with no frame run in between.
 */
using System.Collections.Generic;
using System.Reflection;
using Solvira.Device.Tracker;
using UnityEngine;
using Valve.VR;
using Xunit;
using static SceneFile;
using Version = Solvira.Device.Tracker.TrackerManager.Version;

public class TrackerTests
{
    /// <summary>
    /// A null revision leaves the hardware revision out, so the runtime answers
    /// TrackedProp_UnknownProperty for it.
    /// </summary>
    private static Dictionary<ETrackedDeviceProperty, string> Properties(string serial, string model, string revision)
    {
        Dictionary<ETrackedDeviceProperty, string> properties = new Dictionary<ETrackedDeviceProperty, string>
        {
            [ETrackedDeviceProperty.Prop_SerialNumber_String] = serial,
            [ETrackedDeviceProperty.Prop_RenderModelName_String] = model
        };
        if (revision != null)
        {
            properties[ETrackedDeviceProperty.Prop_HardwareRevision_String] = revision;
        }
        return properties;
    }

    /// <summary>
    /// A TrackerManager with its prefab and, when asked, a play area holding a Tracker that follows
    /// the first tracker.
    /// </summary>
    private static TrackerManager Build(Host host, CVRSystem runtime, out Tracker tracker, bool playArea = true)
    {
        // A new scene: the container cached by the last one is gone.
        typeof(TrackerManager).GetField("_trackerContainer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        OpenVR.System = runtime;

        // The prefab sits under its own inactive object, outside the root that host.Run activates.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        TrackerManager manager = Add<TrackerManager>(host.Root, "TrackerManager");
        Set(manager, "_trackerPrefab", Make(prefabs, "TrackerPrefab"));
        // The Tracker is a child of the play area; the first test shows it being moved under the
        // first tracker's representation.
        tracker = playArea ? Add<Tracker>(Add<SteamVR_PlayArea>(host.Root, "PlayArea").gameObject, "Tracker") : null;
        return manager;
    }

    [Fact]
    public void TrackerGetsAnObjectThatFollowsItThroughReconnection()
    {
        using Host host = new Host();
        CVRSystem runtime = new CVRSystem();
        // Starts disconnected, so the manager learns of the tracker only through SetConnected.
        runtime.AddDevice(3, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-1", "generic_tracker", "product rev 2.1.0"));
        TrackerManager manager = Build(host, runtime, out Tracker tracker);
        Transform playArea = tracker.transform.parent;
        List<string> events = new List<string>();
        manager.NewTrackerConnected.AddListener(o => events.Add("new " + o.name));
        manager.TrackerDisconnected.AddListener(o => events.Add("disconnected " + o.name));
        manager.TrackerReconnected.AddListener(o => events.Add("reconnected " + o.name));
        host.Run();

        runtime.SetConnected(3, true);
        host.Run();
        // GetTracker returns the representation. It sits under a pivot inside TrackerPrefab_LHR-1,
        // which is placed under the play area.
        Transform representation = TrackerManager.GetTracker(0);
        Transform pivot = representation.parent;
        Assert.Equal("TrackerPrefab_LHR-1", pivot.parent.name);
        Assert.Same(playArea, pivot.parent.parent);
        // With revision 2.1.0 the pivot is turned half a turn about Z: quaternion z is 1 and w is
        // 0.
        Assert.Equal(1, pivot.localRotation.z, 5);
        Assert.Equal(0, pivot.localRotation.w, 5);
        Assert.Same(representation, tracker.transform.parent);
        Assert.True(tracker.gameObject.activeInHierarchy);

        // On disconnect the representation is hidden, and the Tracker goes back to the play area,
        // inactive.
        runtime.SetConnected(3, false);
        host.Run();
        Assert.False(representation.gameObject.activeSelf);
        Assert.Same(playArea, tracker.transform.parent);
        Assert.False(tracker.gameObject.activeSelf);

        // The same serial at a new index counts as the same tracker: the same representation
        // returns, and its SteamVR_TrackedObject now uses index 5.
        runtime.AddDevice(5, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-1", "generic_tracker", "product rev 2.1.0"));
        runtime.SetConnected(5, true);
        host.Run();
        Assert.Same(representation, TrackerManager.GetTracker(0));
        Assert.Equal(5, manager.GetTrackerInfo(0).Value.TrackedObjectComponent.index);
        Assert.True(tracker.gameObject.activeInHierarchy);
        // No CameraRig message is logged, because a play area exists.
        Assert.Equal(new[] { "new invertedTrackerTransform", "disconnected invertedTrackerTransform", "reconnected invertedTrackerTransform" }, events);
        Assert.DoesNotContain("CameraRig", host.Log);
    }

    [Fact]
    public void AnotherTrackerAtAFreedIndexIsRegisteredAndTheFirstStillReconnects()
    {
        using Host host = new Host();
        CVRSystem runtime = new CVRSystem();
        runtime.AddDevice(3, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-A", "generic_tracker", "rev 1.0.0"));
        TrackerManager manager = Build(host, runtime, out _);
        List<string> events = new List<string>();
        manager.NewTrackerConnected.AddListener(o => events.Add("new " + o.name));
        manager.TrackerReconnected.AddListener(o => events.Add("reconnected " + o.name));
        host.Run();
        // Both calls are handled at once, inside SetConnected, with no host.Run.
        runtime.SetConnected(3, true);
        runtime.SetConnected(3, false);

        // Index 3 is reused by serial LHR-B, which is registered as new. LHR-A then returns at
        // index 5 and is reported as reconnected, so there are 2 trackers.
        runtime.AddDevice(3, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-B", "generic_tracker", "rev 1.0.0"));
        runtime.SetConnected(3, true);
        runtime.AddDevice(5, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-A", "generic_tracker", "rev 1.0.0"));
        runtime.SetConnected(5, true);
        // With revision 1.0.0 the events carry TrackerPrefab_ plus the serial, where revision
        // 2.1.0 gave invertedTrackerTransform.
        Assert.Equal(new[] { "new TrackerPrefab_LHR-A", "new TrackerPrefab_LHR-B", "reconnected TrackerPrefab_LHR-A" }, events);
        Assert.Equal(2, TrackerManager.Count);
    }

    [Fact]
    public void UnloadedManagerNoLongerHearsConnections()
    {
        using Host host = new Host();
        CVRSystem runtime = new CVRSystem();
        runtime.AddDevice(3, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-5", "generic_tracker", "rev 2.1.0"));
        Build(host, runtime, out _);
        host.Run();

        // After Engine.Unload, a connection no longer reaches the manager, so nothing about it is
        // logged.
        Engine.Unload();
        runtime.SetConnected(3, true);
        Assert.DoesNotContain("Tracker connected", host.Log);
    }

    /// <summary>
    /// "rev 2" has fewer than three numbers, which parse to new Version() as the last test shows,
    /// so it is not inverted. 2.0.9 is below 2.1.0. A missing revision gives an inverted pivot.
    /// </summary>
    [Theory]
    [InlineData("product rev 2.0.9", false)]
    [InlineData("rev 2", false)]
    [InlineData(null, true)]
    public void InvertedPivotFromRevision210OrWithTheFallbackRevision(string revision, bool inverted)
    {
        using Host host = new Host();
        CVRSystem runtime = new CVRSystem();
        // A Controller-class device whose model is vive_tracker is still taken as a tracker.
        runtime.AddDevice(0, ETrackedDeviceClass.Controller, false, Properties("LHR-2", "vive_tracker", revision));
        Build(host, runtime, out _);
        host.Run();

        runtime.SetConnected(0, true);
        Assert.Equal(inverted, TrackerManager.GetTracker(0).name == "invertedTrackerTransform");
    }

    [Fact]
    public void SearchesEverySecondWhileFewerThanRequiredAreConnected()
    {
        using Host host = new Host();
        CVRSystem runtime = new CVRSystem();
        // A connected controller of another model exists from the start and is not counted.
        runtime.AddDevice(1, ETrackedDeviceClass.Controller, true, Properties("CTRL-1", "vr_controller", "rev 1.0.0"));
        TrackerManager manager = Build(host, runtime, out _);
        // One tracker is required and none is connected, so the manager keeps searching.
        manager.trackersRequired = 1;
        host.Run(1, 0.5f);

        // Connected without an event reaching the manager.
        runtime.AddDevice(4, ETrackedDeviceClass.GenericTracker, true, Properties("LHR-3", "generic_tracker", "rev 2.1.0"));
        // With half-second frames the tracker is found on the third frame, 1.5 s in, and not on
        // the second.
        host.Run(1, 0.5f);
        Assert.Equal(0, TrackerManager.Count);
        host.Run(1, 0.5f);
        Assert.Equal(1, TrackerManager.Count);
    }

    [Fact]
    public void WithoutAPlayAreaTrackersGoToTheSceneRoot()
    {
        using Host host = new Host();
        CVRSystem runtime = new CVRSystem();
        runtime.AddDevice(2, ETrackedDeviceClass.GenericTracker, false, Properties("LHR-4", "generic_tracker", "rev 2.1.0"));
        Build(host, runtime, out _, playArea: false);
        host.Run();

        // Without a play area the manager logs that it cannot find the CameraRig, and the prefab
        // copy has no parent: the chain runs representation, pivot, copy, then null.
        runtime.SetConnected(2, true);
        Assert.Contains("Can't find the CameraRig", host.Log);
        Assert.Null(TrackerManager.GetTracker(0).parent.parent.parent);
    }

    [Fact]
    public void RevisionVersionsParseAndCompare()
    {
        Assert.True(Version.Parse("2.1.0.7") == new Version(2, 1, 0));
        Assert.True(Version.Parse("2.1") == new Version());
        // Versions compare part by part from the first, so 1.9.9 is below 2.0.0.
        Assert.True(new Version(2, 1, 0) > new Version(2, 0, 9));
        Assert.True(new Version(1, 9, 9) < new Version(2, 0, 0));
    }
}
