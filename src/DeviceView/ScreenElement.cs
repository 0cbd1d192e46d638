using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// An element of the device's result screen, edited in the property grid of the Device View tab.
    /// </summary>
    [Serializable]
    public abstract class ScreenElement
    {
        public string Name { get; set; } = "";
    }
}
