/*
 * Draws the spectra of a model's training-set rows as curves into five bitmap layers of the same
 * size and merges the layers into the control's BackgroundImage, which MultitouchCanvas then shows
 * panned and zoomed. InitImages must run first because it creates the layers. UpdateSpectra and
 * UpdateSelection then draw their own layers, and UpdateImage composites every layer into a fresh
 * bitmap. UpdateSpectra keeps the last model it was given, so a mouse-wheel zoom can redraw the
 * spectra at the new Zoom and rebuild the image.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ModelBuilder.Data;

namespace ModelBuilder.Controls {
    public class SpectraGraph : MultitouchCanvas {
        /// <summary>
        /// Per-row curve colours for selected spectra, indexed by row position. The array is filled
        /// once in the constructor and passed to UpdateSpectra on mouse-wheel redraws.
        /// </summary>
        Color[] randomColors = new Color[0];

        private Bitmap selectionLayer = null;
        private Bitmap spectraSelectionLayer = null;
        private Bitmap spectraLayer = null;
        private Bitmap wavelengthSegmentsLayer = null;
        private Bitmap backgroundLayer = null;

        /// <summary>
        /// Model from the most recent UpdateSpectra call. It stays null until that first call, and
        /// while it is null the mouse-wheel handler does nothing.
        /// </summary>
        F750ModelFileData lastModel = null;

        private System.ComponentModel.IContainer components = null;

        public SpectraGraph() {
            InitializeComponent();
            SetRandomColors();

            MouseWheel += new MouseEventHandler(SpectraGraph_MouseWheel);
        }

        private void SetRandomColors() {
            // Each entry starts as Color.Empty, whose brightness is 0, so the while loop keeps
            // drawing random RGB values until one has an HSL brightness of at least 0.5.
            randomColors = new Color[65535];
            Random rand = new Random();
            for (int i = 0; i < randomColors.Length; i++) 
                while (randomColors[i].GetBrightness() < .5)
                    randomColors[i] = Color.FromArgb(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255));
        }


        /// <summary>
        /// The base constructor registers its own wheel handler before this one, so Zoom and the
        /// pan offset have already changed when this runs. The spectra are redrawn at that zoom
        /// with no spectra selected, and then the composite is rebuilt at the control's current
        /// size.
        /// </summary>
        void SpectraGraph_MouseWheel(object sender, MouseEventArgs e) {
            if (lastModel == null)
                return;
            UpdateSpectra(lastModel, new Guid[] { }, randomColors);
            UpdateImage(Width, Height);
        }

        /// <summary>
        /// Creates every layer and a blank BackgroundImage at the given size and resets the pan to
        /// the origin. The Update methods draw into these layers, so this must be called before
        /// them. Assigning a non-null BackgroundImage also enables the control through the base
        /// setter.
        /// </summary>
        public void InitImages(int aWidth, int aHeight) {
            backgroundLayer = new Bitmap(aWidth, aHeight);
            wavelengthSegmentsLayer = new Bitmap(aWidth, aHeight);
            spectraLayer = new Bitmap(aWidth, aHeight);
            spectraSelectionLayer = new Bitmap(aWidth, aHeight);
            selectionLayer = new Bitmap(aWidth, aHeight);
            currentX = 0;
            currentY = 0;
            BackgroundImage = new Bitmap(aWidth, aHeight);
        }

        /// <summary>
        /// Composites the layers bottom to top in the order listed, each scaled to aWidth ×
        /// aHeight, so later layers cover earlier ones wherever they are opaque.
        /// </summary>
        public void UpdateImage(int aWidth, int aHeight) {
            Bitmap backingImage = new Bitmap(aWidth, aHeight);
            Graphics g = Graphics.FromImage(backingImage);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(backgroundLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(wavelengthSegmentsLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(spectraLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(spectraSelectionLayer, 0, 0, aWidth, aHeight);
            g.DrawImage(selectionLayer, 0, 0, aWidth, aHeight);
            g.Flush();
            g.Dispose();
            
            Control currentControl = this;
            Rectangle rect = currentControl.RectangleToScreen(currentControl.ClientRectangle);
            while(currentControl!=null) {
                rect = Rectangle.Intersect(rect, currentControl.RectangleToScreen(currentControl.ClientRectangle));
                currentControl = currentControl.Parent;
            }
            rect = this.RectangleToClient(rect);
            // The new image is assigned before the old one is disposed, so the control never holds
            // a disposed image.
            Image oldImage = BackgroundImage;
            BackgroundImage = backingImage;
            if (oldImage != null) oldImage.Dispose();
        }

        /// <summary>
        /// Only clears the layer to transparent, so this layer adds nothing to the composite.
        /// </summary>
        public void UpdateBackground() {
            Graphics g = Graphics.FromImage(backgroundLayer);
            g.Clear(Color.Transparent);
            g.Dispose();
        }

        /// <summary>
        /// Like UpdateBackground, this leaves its layer fully transparent.
        /// </summary>
        public void UpdateWavelengthSegments() {
            Graphics g = Graphics.FromImage(wavelengthSegmentsLayer);
            g.Clear(Color.Transparent);
            g.Dispose();
        }
        /// <summary>
        /// Redraws the spectra layer, shifted by the pan offset times Zoom, with one curve per
        /// included row. A row whose ID is in aSelectedSpectra takes its colour from aRandomColors
        /// at the same row index and is drawn fully opaque with a 3-pixel pen. aRandomColors
        /// therefore needs an entry at every selected row's index; if drawing one row fails, the
        /// error is logged and that row is skipped.
        /// </summary>
        public void UpdateSpectra(F750ModelFileData aModel, Guid[] aSelectedSpectra, Color[] aRandomColors) {
            lastModel = aModel;
            Graphics g = Graphics.FromImage(spectraLayer);
            g.Clear(Color.Transparent);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.TranslateTransform(currentX * (float)Zoom, currentY * (float)Zoom);
            // Clear ignores the transform and fills the whole layer, so the spectra layer ends up
            // opaque slate gray behind the curves.
            g.Clear(Color.SlateGray);

            // Horizontal scale is the zoomed layer width divided by 306. Example: a width of 613
            // at Zoom 1 gives about 2.003.
            float layerScaleFactorX = (float)(spectraLayer.Width * Zoom)/(float)306;

            List<float> xAxisLabels = new List<float>();

            List<float> xAxisTickLocations = new List<float>();

            var wave2 = aModel.ModelWavelengths[aModel.ModelWavelengths.Length-1];
            var wave1 = aModel.ModelWavelengths[0];
            var diff = wave2 - wave1;

            // The tick step, in scale units, shrinks as Zoom grows: it is 13 at Zoom 1 and 24 at
            // Zoom 0.25.
            int incrementBy = 30;
            // The steps for Zoom above 10 are never reached because Zoom stops at 8.8.
            if (Zoom > 20) incrementBy = 1;
            else if(Zoom>10) incrementBy = 2;
            else if(Zoom>5) incrementBy = 3;
            else if(Zoom>2) incrementBy = 6;
            else if(Zoom>=1) incrementBy = 13;
            else if(Zoom>.5) incrementBy = 16;
            else incrementBy = 24;


            // Collects the tick positions i × scale that fall inside the zoomed width. In the
            // example above, i runs 0, 13, …, 299, because 312 × 2.003 is past 613, so the last
            // position is about 599.
            for (float i = 0; i < (float)(spectraLayer.Width * Zoom); i += incrementBy) {

                float drawX = i * layerScaleFactorX;

                if (drawX < (float)(spectraLayer.Width * Zoom)) {
                    xAxisLabels.Add(i * layerScaleFactorX);
                }
            }
            var tickWidth = layerScaleFactorX * (float)incrementBy;

            // This is one tick past the last position and is the width the curves are spread over:
            // about 625 in the example, so it can be wider than the layer. xAxisLabels always
            // holds at least the entry for 0 when the zoomed width is positive.
            var lastPoint = xAxisLabels[xAxisLabels.Count - 1] + tickWidth;
            Color lineColor = Color.FromArgb(255, Color.White);
            Color specificLineColor = Color.Empty;

            // Whenever any spectrum is selected, unselected curves are drawn fainter, at alpha 32
            // instead of 64.
            int unselectedAlpha = aSelectedSpectra.Length > 0 ? 32 : 64;

            int curAlpha = 0;
            int specificLineThickness = 3;
            int lineThickness = 1;

            PointF[] points;
            
            // Min and max are taken over all included rows, so every curve shares one vertical
            // scale. This call sits outside the per-row try, so an exception here ends
            // UpdateSpectra before any curve is drawn.
            float[] minmax = getPointsMinMax(aModel);
            float min = minmax[0];
            float max = minmax[1];

            for (int j = 0; j < aModel.TrainingSetRows.Count(); j++) {
                TrainingSetRow row = aModel.TrainingSetRows[j];
                try {
                    // Equal min and max would make the vertical scale divide by zero, so in that
                    // case no curve is drawn.
                    if (min != max) {
                        if (aSelectedSpectra.Contains(row.ID)) {
                            lineThickness = specificLineThickness;
                            specificLineColor = aRandomColors[j];
                            curAlpha = 255;
                        }
                        else {
                            specificLineColor = lineColor;
                            curAlpha = unselectedAlpha;
                            lineThickness = 1;
                        }

                        // Excluded rows still pass through the selection branch but are not drawn,
                        // which matches their absence from the min/max.
                        if (!row.Exclude) {
                            points = getPointsFromValues(lastPoint, min, max, (float)(spectraLayer.Height * Zoom), aModel.TrainingSetRows[j].Spectra);
                            Pen pen = new Pen(Color.FromArgb(curAlpha, specificLineColor), lineThickness);
                            pen.EndCap = LineCap.RoundAnchor;
                            pen.StartCap = LineCap.RoundAnchor;
                            pen.LineJoin = LineJoin.Round;
                            // A tension of 0 makes DrawCurve join the points with straight
                            // segments.
                            g.DrawCurve(pen, points, 0f);
                            pen.Dispose();
                        }
                    }
                } catch (Exception ex) {
                    Debug.Print("Error: " + ex.ToString());
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Only rows not marked Exclude contribute values. If no row contributes, Min throws
        /// InvalidOperationException on the empty list.
        /// </summary>
        private float[] getPointsMinMax(F750ModelFileData aModel) {
            float[] minmax = new float[2];
            List<float> aValues = new List<float>();
            for (int i = 0; i < aModel.TrainingSetRows.Count(); i++) {
                if (!aModel.TrainingSetRows[i].Exclude)
                    aValues.AddRange(aModel.TrainingSetRows[i].Spectra);
            }
            minmax[0] = aValues.Min();
            minmax[1] = aValues.Max();
            return minmax;
        }

        /// <summary>
        /// Spreads the n values evenly across aWidth starting at 0, so the last point lands at
        /// aWidth × (n−1)/n. Vertically, min maps to aHeight and max to aHeight × bottomRatio,
        /// which leaves the top quarter empty. Example: aHeight 333, min 0 and max 1 give yRatio
        /// 249.75, so a value of 1 sits at y 83.25 and a value of 0.5 at y 208.125.
        /// </summary>
        private PointF[] getPointsFromValues(float aWidth, float min, float max, float aHeight, float[] aValues) {
            PointF[] points = new PointF[aValues.Length];

            float bottomRatio = .25f;
            float xInterval = aWidth/aValues.Length;
            float yRatio = aHeight * (1f-bottomRatio) / (max - min);

            // The baseline is where zero falls when min lies on the bottom edge; values rise from it.
            float bottom = aHeight + (min * yRatio);

            for (int i = 0; i < aValues.Length; i++) {
                points[i].X = i * (xInterval);
                points[i].Y = bottom - (aValues[i] * yRatio);
            }
            return points;
        }

        public void UpdateSpectraSelection() {
        }
        /// <summary>
        /// Fills each range of each SpectraRangeRow as a half-transparent rectangle from FirstPixel
        /// to LastPixel, using the same horizontal scale as the spectra ticks, over the full zoomed
        /// height. Example: FirstPixel 10 and LastPixel 20 at width 613 and Zoom 1 give x ≈ 20.0
        /// and width ≈ 20.0.
        /// </summary>
        public void UpdateSelection(F750ModelFileData aModel) {
            Graphics g = Graphics.FromImage(selectionLayer);
            g.Clear(Color.Transparent);
            float layerScaleFactorX = (float)(selectionLayer.Width * Zoom) / (float)306;
            Color color = Color.FromArgb(128, SystemColors.Highlight);

            foreach (SpectraRangeRow rangeRow in aModel.SpectraRangeRows) {
                foreach (SpectraRange range in rangeRow.SpectraRanges) {
                    using (SolidBrush brush = new SolidBrush(color))
                        g.FillRectangle(brush, ((float)range.FirstPixel * layerScaleFactorX), 0,
                                ((float)range.LastPixel - (float)range.FirstPixel) * layerScaleFactorX, (float)selectionLayer.Height * (float)Zoom);
                }
            }
            g.Dispose();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. 613 × 333 is only the initial control size; the layer bitmaps get their
        /// size from InitImages.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            //
            // SpectraGraph
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SpectraGraph";
            this.Size = new System.Drawing.Size(613, 333);
            this.ResumeLayout(false);
        }
    }
}
