using System;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A label showing a value computed from the absorbance spectrum, A[nm] being the absorbance at nm.
    /// </summary>
    [Serializable]
    public class RatioIndexLabel : Label
    {
        public string Formula { get; set; } = "";
        public string Format { get; set; } = "";
        public string Prefix { get; set; } = "";
        public string Suffix { get; set; } = "";
    }
}
