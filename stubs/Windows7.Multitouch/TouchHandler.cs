// Stand-in for the Windows 7 Multitouch interop library's touch handler, which is not to be had
// here. There is no touch screen: the handler never raises its events, so mouse and wheel input
// remain the ways in.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Windows7.Multitouch
{
    /// <summary>
    /// Touch events of one control.
    /// </summary>
    public class TouchHandler
    {
        internal TouchHandler()
        {
        }

#pragma warning disable 67 // no touch input: never raised
        public event EventHandler<TouchEventArgs> TouchDown;
        public event EventHandler<TouchEventArgs> TouchUp;
        public event EventHandler<TouchEventArgs> TouchMove;
#pragma warning restore 67
    }

    public class TouchEventArgs : EventArgs
    {
        public TouchEventArgs(int id, Point location)
        {
            Id = id;
            Location = location;
        }

        /// <summary>
        /// Identifies one finger for as long as it touches.
        /// </summary>
        public int Id { get; private set; }

        public Point Location { get; private set; }
    }
}

namespace Windows7.Multitouch.WinForms
{
    public static class Factory
    {
        /// <summary>
        /// Creates the touch handler of a control.
        /// </summary>
        public static T CreateHandler<T>(Control control) where T : TouchHandler
        {
            return (T)new TouchHandler();
        }
    }
}
