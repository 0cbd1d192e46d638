// Stand-in for the Windows 7 Multitouch interop library's manipulation processor. It turns the
// touch points it is fed into ManipulationDelta events (centre of the points, change of their
// spread) and a ManipulationCompleted event when the last point goes up.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Windows7.Multitouch.Manipulation
{
    [Flags]
    public enum ProcessorManipulations
    {
        TranslateX = 1,
        TranslateY = 2,
        Scale = 4
    }

    public class ManipulationProcessor
    {
        readonly ProcessorManipulations manipulations;
        readonly Dictionary<uint, PointF> points = new Dictionary<uint, PointF>();
        float lastSpread;
        float cumulativeExpansion;

        public ManipulationProcessor(ProcessorManipulations supportedManipulations)
        {
            manipulations = supportedManipulations;
        }

        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Radius in pixels for one-finger rotation; kept, not used (no rotation here).
        /// </summary>
        public float PivotRadius { get; set; }

        public void ProcessDown(uint manipulatorId, PointF location)
        {
            points[manipulatorId] = location;
            lastSpread = Spread(Centre());
        }

        public void ProcessMove(uint manipulatorId, PointF location)
        {
            PointF old;
            if (!points.TryGetValue(manipulatorId, out old) || old == location)
                return;
            points[manipulatorId] = location;
            PointF centre = Centre();
            float spread = Spread(centre);
            float expansion = (manipulations & ProcessorManipulations.Scale) != 0 ? spread - lastSpread : 0;
            lastSpread = spread;
            cumulativeExpansion += expansion;
            ManipulationDelta?.Invoke(this, new ManipulationDeltaEventArgs(centre, expansion, cumulativeExpansion));
        }

        public void ProcessUp(uint manipulatorId, PointF location)
        {
            ProcessMove(manipulatorId, location);
            if (!points.Remove(manipulatorId))
                return;
            lastSpread = Spread(Centre());
            if (points.Count == 0)
            {
                cumulativeExpansion = 0;
                ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs());
            }
        }

        PointF Centre()
        {
            float x = 0, y = 0;
            foreach (PointF p in points.Values)
            {
                x += p.X;
                y += p.Y;
            }
            return points.Count == 0 ? PointF.Empty : new PointF(x / points.Count, y / points.Count);
        }

        /// <summary>
        /// Twice the mean distance of the points from their centre: for two points, the distance
        /// between them; 0 for one point.
        /// </summary>
        float Spread(PointF centre)
        {
            if (points.Count < 2)
                return 0;
            double sum = 0;
            foreach (PointF p in points.Values)
                sum += Math.Sqrt((p.X - centre.X) * (p.X - centre.X) + (p.Y - centre.Y) * (p.Y - centre.Y));
            return (float)(2 * sum / points.Count);
        }
    }

    public class ManipulationDeltaEventArgs : EventArgs
    {
        internal ManipulationDeltaEventArgs(PointF location, float expansionDelta, float cumulativeExpansion)
        {
            Location = location;
            ExpansionDelta = expansionDelta;
            CumulativeExpansion = cumulativeExpansion;
        }

        /// <summary>
        /// Centre of the touch points.
        /// </summary>
        public PointF Location { get; private set; }

        /// <summary>
        /// Change of the points' spread since the last event, in pixels.
        /// </summary>
        public float ExpansionDelta { get; private set; }

        /// <summary>
        /// Change of spread since the manipulation began.
        /// </summary>
        public float CumulativeExpansion { get; private set; }
    }

    public class ManipulationCompletedEventArgs : EventArgs
    {
    }
}
