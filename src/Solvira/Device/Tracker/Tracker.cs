using UnityEngine;

namespace Solvira.Device.Tracker
{
    /// <summary>
    /// An object that follows a connected tracker; TrackerManager places it under that tracker.
    /// </summary>
    public class Tracker : MonoBehaviour
    {
        /// <summary>
        /// Which connected tracker this object follows, in connection order.
        /// </summary>
        public uint index;
    }
}
