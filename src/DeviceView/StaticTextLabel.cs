using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A label with fixed text.
    /// </summary>
    [Serializable]
    public class StaticTextLabel : Label
    {
        public string Text { get; set; } = "";
    }
}
