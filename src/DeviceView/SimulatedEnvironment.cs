using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// The device state that the screen preview simulates.
    /// </summary>
    [Serializable]
    public class SimulatedEnvironment : ScreenElement
    {
        /// <summary>
        /// The simulated first prediction, a number as text.
        /// </summary>
        public string Prediction1 { get; set; } = "12.34";
    }
}
