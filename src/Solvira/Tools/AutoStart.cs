/*
 * Reads launch options from the process command line through static properties that derived
 * components query at start and each frame. The argument list is fetched again on every read.
 * Awake only logs the raw arguments and the parsed values.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Solvira.Tools
{
    public class AutoStart : MonoBehaviour
    {
        public static bool arg_gpv3
        {
            get { return Environment.GetCommandLineArgs().ToList().Contains("--gpv3"); }
        }

        public static bool arg_autoStart
        {
            // Needs both the flag and a positive delay, so a missing, unparsable, zero or negative
            // value after --autostart turns auto start off.
            get { return Environment.GetCommandLineArgs().ToList().Contains("--autostart") && arg_autoStartTimer > 0; }
        }

        public static float arg_autoStartTimer
        {
            get
            {
                if (Environment.GetCommandLineArgs().ToList().Contains("--autostart"))
                {
                    int v_autoStartParamIdx = Environment.GetCommandLineArgs().ToList().IndexOf("--autostart");
                    int v_autoStartTime;
                    if (v_autoStartParamIdx >= 0 && v_autoStartParamIdx + 1 < Environment.GetCommandLineArgs().Length)
                    {
                        // The value is read in milliseconds: --autostart 2500 gives 2.5 seconds.
                        if (int.TryParse(Environment.GetCommandLineArgs()[v_autoStartParamIdx + 1], out v_autoStartTime))
                            return ((float)v_autoStartTime) / 1000;
                    }
                }
                return -1;
            }
        }

        void Awake()
        {
            Debug.Log("[AutoStart] args : " + string.Join(", ", Environment.GetCommandLineArgs()));
            Debug.Log("[AutoStart] GPV3 : " + AutoStart.arg_gpv3);
            Debug.Log("[AutoStart] autoStartExercice : " + AutoStart.arg_autoStart);
            Debug.Log("[AutoStart] autoStartTimer : " + AutoStart.arg_autoStartTimer);
        }
    }
}
