using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A label showing the text that the macro's code returns.
    /// </summary>
    [Serializable]
    public class Macro : Label
    {
        /// <summary>
        /// The macro's C# code, class Plugin.%MacroName% with Execute; null when there is none yet.
        /// </summary>
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string Value { get; set; } = null;
        /// <summary>
        /// Keeps the macro's result with the measurement on the device.
        /// </summary>
        public bool Save { get; set; } = false;
    }
}
