/*
 * Writes debug-output log lines and times named events: Start stores an event name with its start
 * ticks in a fixed 256-slot table, and Stop looks the name up, prints the elapsed milliseconds and
 * frees the slot. Timing and the one-argument Record do nothing unless Program.DebugMode is set.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace ModelBuilder.Utils
{
    public static class LogUtils
    {
        /// <summary>
        /// Parallel arrays: a null name marks a free slot, and startTimes[i] belongs to events[i].
        /// </summary>
        private static String[] events = new String[256];
        private static long[] startTimes = new long[256];

        private static int FindFreeEvent()
        {
            for (int i = 0; i < events.Length; ++i)
            {
                if (events[i] == null)
                {
                    return i;
                }
            }

            return -1;
        }

        public static void Record(string aEvent)
        {
            if (Program.DebugMode)
            {
                Debug.Print("<log>1, " + aEvent + "</log>");
            }
        }

        public static void Record(string aEvent, Exception ex)
        {
            // Unlike the one-argument overload, this prints whether or not Program.DebugMode is
            // set.
            Debug.Print("<log>1, " + aEvent + ", " + ex.ToString() + "</log>");
        }

        public static void Start(string aEvent)
        {
            if (Program.DebugMode == false)
            {
                return;
            }

            long lStartTicks = DateTime.Now.Ticks;

            int nEventIndex = FindFreeEvent();
            if (nEventIndex == -1)
            {
                Debug.Print("<log>1, Event not logged.  No space on event stack.</log>");
                return;
            }
            else
            {
                events[nEventIndex] = aEvent;
                startTimes[nEventIndex] = lStartTicks;
            }

        }

        public static void Stop(string aEvent)
        {
            if (Program.DebugMode == false)
            {
                return;
            }

            long lEndTicks = DateTime.Now.Ticks;

            // Array.IndexOf compares names by value and returns the lowest-numbered slot holding
            // that name, so two running events with the same name are stopped in slot order.
            int nEventIndex = Array.IndexOf(events, aEvent);
            if (nEventIndex == -1)
            {
                Debug.Print("<log>1, Event not logged.  Event not found in event stack.</log>");
                return;
            }

            // Ticks are 100 ns each, so dividing by 10000 gives whole milliseconds, for example
            // 25,000,000 ticks gives 2500.
            long lElapsed = (lEndTicks - startTimes[nEventIndex]) / 10000;
            events[nEventIndex] = null;

            Debug.Print("<log>2, " + aEvent + ", " + lElapsed + "</log>");
        }
    }
}
