using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModelBuilder.Controls
{
    /// <summary>
    /// Label of the device screen preview: drawn with a transparent background over the preview
    /// bitmap, and dragged with the mouse to move the screen element.
    /// </summary>
    public class TransparentLabel : Label
    {
        /// <summary>
        /// True while the user drags the label.
        /// </summary>
        public bool IsMoving { get; set; }

        public TransparentLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }
}
