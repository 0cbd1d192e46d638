using System;
using System.Drawing;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A screen element that shows text at a position of the device screen.
    /// </summary>
    [Serializable]
    public abstract class Label : ScreenElement
    {
        public FontType FontSize { get; set; } = FontType.Small;
        public AlignmentType Alignment { get; set; } = AlignmentType.Left;
        /// <summary>
        /// Left (or right edge, when right aligned) and top of the text on the 400 by 240 screen.
        /// </summary>
        public Point Location { get; set; } = new Point(0, 0);
        public bool Hidden { get; set; } = false;
    }
}
