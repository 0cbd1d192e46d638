/*
 * Base user control that shows BackgroundImage panned by currentX/currentY and scaled by Zoom. It
 * supports mouse-drag panning, mouse-wheel zoom and, on Windows 7 or later, touch pinch zoom
 * through a TouchHandler feeding a ManipulationProcessor. The Zoom setter clamps the value, shifts
 * the pan so the point at cursorPos stays put, and starts refreshTimer, whose tick invalidates the
 * control. OnPaint renders off screen: ManuallyPaint draws the scaled image into bufferImage and
 * copies it onto graphicsB, Paint handlers draw on top, and graphicsB is then copied to the
 * screen.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;


using System.Drawing;
using System.Drawing.Drawing2D;

using System.ComponentModel;

using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;

namespace ModelBuilder {
    public class MultitouchCanvas : UserControl {
        /// <summary>
        /// Indices passed to GetDeviceCaps to read the screen's horizontal and vertical logical
        /// DPI.
        /// </summary>
        private const Int32 LOGPIXELSX = 88;
        private const Int32 LOGPIXELSY = 90;

        private readonly TouchHandler _touchHandler;
        private System.Windows.Forms.Timer refreshTimer;

        private IContainer components;//needed by functionality in the constructor
        private readonly Windows7.Multitouch.Manipulation.ManipulationProcessor _processor;

        /// <summary>
        /// True only while a manipulation delta is being handled; mouse moves that arrive in that
        /// window are ignored.
        /// </summary>
        private bool processingMultiTouch = false; //will read in mouse messages or multi-touch events

        private PointF pinchCenter = PointF.Empty;

        /// <summary>
        /// Zoom anchor for the current pinch. It is captured on the gesture's first expansion and
        /// reset to empty when the manipulation completes.
        /// </summary>
        private Point multiTouchPoint = Point.Empty;

        /// <summary>
        /// Pan offset in unzoomed image units, multiplied by Zoom on screen. For example, currentX
        /// −50 at Zoom 2 shifts the image 100 pixels left.
        /// </summary>
        public float currentX = 0;
        public float currentY = 0;

        public Boolean PanMode = true;

        /// <summary>
        /// Pan offset at mouse down, truncated to int. Each drag move adds the total drag distance
        /// to this value rather than accumulating move by move.
        /// </summary>
        private int mouseDownCurrentX = 0;
        private int mouseDownCurrentY = 0;

        /// <summary>
        /// Set by a pinch zoom so that the next mouse-up leaves cursorPos alone and mouse moves
        /// only record their location. The next mouse-up clears it.
        /// </summary>
        public bool wasMultiTouch = false;

        private Point firstPoint = Point.Empty;
        private Point secondPoint = Point.Empty;

        /// <summary>
        /// Client-coordinate point that stays fixed when Zoom changes. Mouse moves, mouse-ups and
        /// pinch gestures set it; the wheel handler does not.
        /// </summary>
        private Point cursorPos = new Point();

        private double zoomFactor = 1.0;
    
        /// <summary>
        /// bufferImage is the control-sized render of the zoomed image. graphicsB is the off-screen
        /// frame that also receives the Paint handlers' drawing and is then copied to the screen.
        /// </summary>
        private Bitmap bufferImage = null;
        private Bitmap graphicsB = null;

        private Font rulerFont = new Font("Segoe UI", 18, FontStyle.Bold);
        private Brush rulerBrush = new SolidBrush(Color.FromArgb(200, Color.White));
        private Pen rulerPen = new Pen(Color.FromArgb(200, Color.White), 3f);
        private Pen rulerPen2 = new Pen(Color.FromArgb(200, Color.White), 6f);

        public Boolean showPixels = true;
        public int DPIWidth = 100;

        private Graphics bufferGraphics = null;

        public int NavigationWindowOffset = 0;

        public string scaleUOM = "mm";          // Unit of Measurement for Scale
        public double scaleText = 10;

        private double lastLastZoomFactor = 0;
        private double oldZoom = 0;

        public bool SnapToGrid = true;
        public bool ShowGrid = true;

        private bool skip = false; //skip the first time an update when mouse moves

        public bool IgnoreMouse = false; //ignore mouse events for specific purposes.  Re-enabled when light is turned off

        private Point lastMovePoint = Point.Empty;

        /// <summary>
        /// If creating the touch handler or processor throws, the message box is shown and touch
        /// handling stays unset. Mouse panning and wheel zoom keep working either way.
        /// </summary>
        public MultitouchCanvas() {
            InitializeComponent();
               
            MouseWheel += new MouseEventHandler(Control_MouseWheel);

            try {
                // Touch is wired only from version 6.1 (Windows 7) on, 10.0 included.
                if (Environment.OSVersion.Version >= new Version(6, 1)) {
                    _touchHandler = Factory.CreateHandler<TouchHandler>(this);
                    _processor = new Windows7.Multitouch.Manipulation.ManipulationProcessor(
                        Windows7.Multitouch.Manipulation.ProcessorManipulations.TranslateX
                        | Windows7.Multitouch.Manipulation.ProcessorManipulations.TranslateY
                        | Windows7.Multitouch.Manipulation.ProcessorManipulations.Scale);

                    // Each raw touch is forwarded to the processor by its id.
                    // ProcessManipulationDelta acts only on expansion, so translation deltas have
                    // no effect.
                    _touchHandler.TouchDown += (s, e) => _processor.ProcessDown((uint)e.Id, e.Location);
                    _touchHandler.TouchUp += (s, e) => _processor.ProcessUp((uint)e.Id, e.Location);
                    _touchHandler.TouchMove += (s, e) => _processor.ProcessMove((uint)e.Id, e.Location);
                    _processor.ManipulationDelta += ProcessManipulationDelta;
                    _processor.PivotRadius = 2; //set initial pivot radius to 2.
                    _processor.ManipulationCompleted += _processor_ManipulationCompleted;
                }
            } catch {
                System.Windows.Forms.MessageBox.Show("Error loading multitouch DLL.  Pinch-to-Zoom, etc. will not function.");
            }
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        static extern Int32 GetDeviceCaps(IntPtr hdc, Int32 nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern Int32 ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetCursorPos(int X, int Y);

        /// <summary>
        /// 120 logical DPI corresponds to 125% text scaling.
        /// </summary>
        public static bool IsLargeSystemFont() {
            return SystemDpi().X >= 120;
        }

        /// <summary>
        /// Reads both DPI values from a device context for the whole screen, obtained with a zero
        /// window handle, and releases that context before returning.
        /// </summary>
        public static Point SystemDpi() {
            Point dpi = new Point();
            IntPtr hdcScreen = GetDC(IntPtr.Zero);
            dpi.X = GetDeviceCaps(hdcScreen, LOGPIXELSX);
            dpi.Y = GetDeviceCaps(hdcScreen, LOGPIXELSY);
            ReleaseDC(IntPtr.Zero, hdcScreen);
            return dpi;
        }

        /// <summary>
        /// Clearing the anchor lets the next pinch capture a fresh one.
        /// </summary>
        private void _processor_ManipulationCompleted(object sender, Windows7.Multitouch.Manipulation.ManipulationCompletedEventArgs e) {
            multiTouchPoint = Point.Empty;
            lastMovePoint = Point.Empty;
        }

        /// <summary>
        /// Subtracts the pan offset scaled by Zoom, truncating each product to int. Example: (100,
        /// 40) with currentX 20 and currentY 5 at Zoom 2 gives (60, 30).
        /// </summary>
        public Point getScreenPointWithOffset(PointF aPoint) {
            var aPointAfterOffset = new Point((int)aPoint.X, (int)aPoint.Y);
            aPointAfterOffset.Offset((int)(currentX * Zoom) * -1, (int)(currentY * Zoom) * -1);
            return aPointAfterOffset;
        }
        /// <summary>
        /// Divides by Zoom only and does not remove the pan offset, so it undoes scaling but not
        /// panning.
        /// </summary>
        public PointF getImagePos(PointF aScreenPos) {
            return new PointF((float)(aScreenPos.X * (1 / Zoom)), (float)(aScreenPos.Y * (1 / Zoom)));
        }

        /// <summary>
        /// Each expansion delta changes Zoom by one percent per unit: at Zoom 2, a delta of 5 gives
        /// 2.1 and a delta of −5 gives 1.9. The anchor is fixed at the first delta of a gesture.
        /// </summary>
        void ProcessManipulationDelta(object sender, Windows7.Multitouch.Manipulation.ManipulationDeltaEventArgs e) {
            processingMultiTouch = true;
            // Size change only
            if (e.ExpansionDelta != 0) {
                if (multiTouchPoint == Point.Empty) {
                    multiTouchPoint = new Point((int)(e.Location.X + e.CumulativeExpansion), (int)(e.Location.Y + e.CumulativeExpansion));
                    // Scaled by the screen DPI over 96: at 144 DPI the factor is 1.5.
                    multiTouchPoint = new Point((int)(multiTouchPoint.X * (SystemDpi().X / 96f)), (int)(multiTouchPoint.Y * (SystemDpi().Y / 96f)));
                    // Copying the anchor into cursorPos makes the Zoom setter keep that point in
                    // place.
                    cursorPos = multiTouchPoint;
                }
                 
                wasMultiTouch = true;
                if (e.ExpansionDelta >= 0) {
                    Zoom = Zoom + (Zoom * .1 * (e.ExpansionDelta / 10.0));
                }
                else {
                    Zoom = Zoom - (Zoom * .1 * ((e.ExpansionDelta * -1) / 10.0));
                }
            }
            processingMultiTouch = false;
        }

        /// <summary>
        /// A non-null image enables the control. Null disposes the current image and disables the
        /// control, which stops mouse panning.
        /// </summary>
        public override Image BackgroundImage {
            get {
                return base.BackgroundImage;
            }
            set {
                if (value != null) {
                    base.BackgroundImage = value;
                    Enabled = true;
                }
                else {
                    if (base.BackgroundImage != null)
                        base.BackgroundImage.Dispose();

                    base.BackgroundImage = null;
                    Enabled = false;
                }
            }
        }

        /// <summary>
        /// Starts a drag by storing the pan offset and the press point, which MouseMove measures
        /// from.
        /// </summary>
        private void Control_MouseDown(object sender, MouseEventArgs e) {
            if (IgnoreMouse)
                return;
            processingMultiTouch = false;
            mouseDownCurrentX = (int)currentX;
            mouseDownCurrentY = (int)currentY;
            firstPoint = e.Location;
            secondPoint = Point.Empty;
            Invalidate();
            if (Enabled == false)
                return;
        }

        private void Control_MouseUp(object sender, MouseEventArgs e) {
            // Only a focused control records the release point as the zoom anchor. After a pinch,
            // the release just clears wasMultiTouch.
            if (IgnoreMouse || !Focused)
                return;
            if (wasMultiTouch == false) {
                cursorPos = e.Location;
                secondPoint = e.Location;
            }
            wasMultiTouch = false;
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            //Do nothing here to keep it from trying to paint its background
        }

        /// <summary>
        /// Draws each frame off screen: ManuallyPaint puts the zoomed image into graphicsB, Paint
        /// handlers draw over it, and graphicsB is copied to the screen in one call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            Rectangle clientRectangle;
            Graphics canvasGraphics;
            if (e.ClipRectangle.Width == 0)
                return;

            if (BackgroundImage == null) {
                e.Graphics.ResetClip();
                e.Graphics.Clear(Color.SlateGray);
                // bufferImage is cleared as well so that it holds no stale image.
                if (bufferImage != null) {
                    bufferGraphics = Graphics.FromImage(bufferImage);
                    bufferGraphics.ResetClip();
                    bufferGraphics.Clear(Color.SlateGray);
                    bufferGraphics.Dispose();
                }
                    
            } else {
                //This section avoids blinking by drawing sequentiall

                //First build a canvas in bitmap to make double buffered
                //Then when finished paint back onto screen to reduce blinking
                clientRectangle = new Rectangle(0, 0, e.ClipRectangle.Width + e.ClipRectangle.Left, e.ClipRectangle.Height + e.ClipRectangle.Top);

                // bufferImage is reallocated only when the control's size changes.
                if (bufferImage == null || bufferImage.Width != this.Width || bufferImage.Height != this.Height) {
                    if (bufferImage != null)
                        bufferImage.Dispose();
                    bufferImage = new Bitmap(this.Width, this.Height);
                }

                // graphicsB spans from the origin to the clip's far corner, so its size follows
                // the clip rather than the control.
                if (graphicsB == null || clientRectangle.Width != graphicsB.Width || clientRectangle.Height != graphicsB.Height) {
                    if (graphicsB != null)
                        graphicsB.Dispose();

                    graphicsB = new Bitmap(clientRectangle.Width, clientRectangle.Height, e.Graphics);
                }
                try {
                    //Paint bitmap

                    canvasGraphics = Graphics.FromImage(graphicsB);

                    ManuallyPaint(canvasGraphics);
                    try {
                        base.OnPaint(new PaintEventArgs(canvasGraphics, e.ClipRectangle));
                    } catch (Exception ee) {
                        // A failing Paint handler clears BackgroundImage, which disposes the image
                        // and disables the control, so later paints take the slate-gray path.
                        BackgroundImage = null;
                        Console.WriteLine(ee.ToString());
                    }
                    canvasGraphics.Flush();
                    canvasGraphics.Dispose();
                    //paint bitmap to Graphics
                    e.Graphics.DrawImageUnscaled(graphicsB, 0, 0);
                } catch (Exception oops) {
                    Console.WriteLine(oops.ToString());
                }
            }
        }

        /// <summary>
        /// Relies on OnPaint having already allocated bufferImage. The image is placed at the pan
        /// offset times zoomFactor and scaled by zoomFactor. For example, a 613 × 333 image at zoom
        /// 2 with currentX −100 lands at x −200 with size 1226 × 666.
        /// </summary>
        public void ManuallyPaint(Graphics aGraphics) {
            bufferGraphics = Graphics.FromImage(bufferImage);

            int offsetX = (int)(currentX * zoomFactor);
            int offsetY = (int)(currentY * zoomFactor);

            int w = (int)(BackgroundImage.Width * zoomFactor);
            int h = (int)(BackgroundImage.Height * zoomFactor);
            
            var destRect = new Rectangle(offsetX, offsetY, w, h); //upper left corner location +    //right corner location
            var srcRect = new Rectangle(0, 0, BackgroundImage.Width, BackgroundImage.Height);

            bufferGraphics.Clear(Color.SlateGray);

            // NearestNeighbor keeps each source pixel a sharp block when zoomed in.
            if (showPixels) {
                bufferGraphics.CompositingQuality = CompositingQuality.AssumeLinear;
                bufferGraphics.SmoothingMode = SmoothingMode.None;
                bufferGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                bufferGraphics.PixelOffsetMode = PixelOffsetMode.Half;
                bufferGraphics.DrawImage(BackgroundImage, destRect, srcRect, GraphicsUnit.Pixel);
            } else {
                bufferGraphics.SmoothingMode = SmoothingMode.Default;
                bufferGraphics.InterpolationMode = InterpolationMode.Default;
                bufferGraphics.PixelOffsetMode = PixelOffsetMode.Default;
                bufferGraphics.PixelOffsetMode = PixelOffsetMode.Half;
                bufferGraphics.DrawImage(BackgroundImage, destRect, srcRect, GraphicsUnit.Pixel);
            }
                      

            bufferGraphics.CompositingQuality = CompositingQuality.Default;

            // bufferImage is control-sized, so any part that extends beyond graphicsB is clipped.
            aGraphics.DrawImage(bufferImage, 0, 0);
            bufferGraphics.Dispose();
        }
        
        /// <summary>
        /// This class calls it only from the Zoom setter. It starts refreshTimer, so the repaint
        /// comes from the timer's tick.
        /// </summary>
        private void Control_Resize(object sender, EventArgs e) {
                    //This section keeps the image from jumping back and forth when you zoom in/out at minimum or maximum zoom while resizing
                try {
                    if (zoomFactor != lastLastZoomFactor) lastLastZoomFactor = zoomFactor;
                } catch {
                }
            refreshTimer.Enabled = true;
        }
        public double Zoom {
            get {
                return zoomFactor;
            }
            set {
                this.oldZoom = zoomFactor;
                // Clamped to the range 0.25–8.8, so a request of 10 stores 8.8.
                zoomFactor = Math.Max(Math.Min(value, 8.8), 0.25);
                Debug.Print("zoom: " + zoomFactor.ToString());
                // Shifts the pan so the image point under cursorPos stays under it. Example: with
                // cursorPos.X 300 and zoom going from 1 to 2, currentX changes by 300/2 − 300/1 =
                // −150, and the point remains at screen x 300.
                currentX += ((cursorPos.X / (float)zoomFactor) - (cursorPos.X / (float)oldZoom));
                currentY += ((cursorPos.Y / (float)zoomFactor) - (cursorPos.Y / (float)oldZoom));
               
                // A repaint is scheduled only when an image is set and the zoom actually changed;
                // the pan shift above is applied either way.
                if (BackgroundImage != null) if (zoomFactor != oldZoom) Control_Resize(null, null);
            }
        }

        private void Control_MouseMove(object sender, MouseEventArgs e) {
            if (IgnoreMouse || !Focused) {
                return;
            }
            // During a pinch, moves only record their position and do not pan.
            if (wasMultiTouch) {
                Debug.WriteLine("firstPoint: " + e.Location + " mousedown: " + e.Button);
                lastMovePoint = e.Location;
                return;
            }
            cursorPos = e.Location;
            if (IgnoreMouse)
                return;
            if (processingMultiTouch)
                return;
            if (Enabled == false)
                return;
            if (BackgroundImage == null)
                return;
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle) {
                if (PanMode && skip == false) {
                    // Dividing the drag distance by zoomFactor converts screen pixels to image
                    // units, and the result is truncated to int. Dragging 50 pixels at Zoom 2
                    // moves the pan by 25.
                    currentX = (int)(mouseDownCurrentX + ((e.X - firstPoint.X) / zoomFactor));
                    currentY = (int)(mouseDownCurrentY + ((e.Y - firstPoint.Y) / zoomFactor));
                    this.Invalidate();
                }
                else {
                    skip = false;
                }
            }
        }

        /// <summary>
        /// Only the sign of Delta counts: each event multiplies Zoom by 1.45 or 0.55. So zooming up
        /// then down from 1 gives 0.7975, not 1.
        /// </summary>
        private void Control_MouseWheel(object sender, MouseEventArgs e) {
            if (e.Delta > 0) {
                Zoom = Zoom + (Zoom * 0.45);
            }
            else {
                Zoom = Zoom - (Zoom * 0.45);
            }
            
        }

        /// <summary>
        /// The timer is created disabled; Control_Resize starts it.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // refreshTimer
            //
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            //
            // Control
            //
            this.DoubleBuffered = true;
            this.Name = "ScanCanvas";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Control_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Control_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Control_MouseUp);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// One-shot tick that disables the timer after invalidating. The first start uses the
        /// timer's default interval; after this tick the interval is 1 ms.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e) {
                if (this.DoubleBuffered) this.DoubleBuffered = true;//forces reassignment of bitmap sizes without scroll bars on first image load
                refreshTimer.Interval = 1;
                refreshTimer.Enabled = false;
                this.Invalidate();
        }
    }
}
