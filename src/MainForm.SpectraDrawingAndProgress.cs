/*
 * Draws the spectra graph for the model form, relays progress from the background search and build
 * to the UI thread, and restores the working tabs when a build completes. DrawSpectraGraph runs on
 * the UI thread. It lays out tick positions from the picture box zoom and fills the background. It
 * then paints highlight bands that depend on the selected tab, draws wavelength labels over colour
 * gradients, and draws the training set spectra as curves coloured by selection or reference
 * value. The drawn width is kept in spectraGraphDrawnWidth for hit-testing. The progress handlers
 * marshal status text and bar values through Invoke, and buildWorker_RunWorkerCompleted rebuilds
 * the tab order that the drawing code reads through tcModel.SelectedIndex. Defining DEBUG here
 * keeps every Debug.Print call in this file compiled in, whatever the build configuration.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Threading;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {

        #region Variables

        //Custom object for exporting spectral intensity and reference values.
        private class ExportV3SpectraData
        {
            /// <summary>
            /// A new instance starts with an empty array rather than null, so Spectra.Length can be
            /// read at once.
            /// </summary>
            public float ReferenceValue = 0f;
            public float[] Spectra = new float[0];
        };
        public static int EXCLUDE_FROM_TRAINING = 0;
        public static int SPECIMEN_NO = 1;
        public static int SPECTRA_NAME = 2;
        // Width the spectra were last drawn across (horizontalLength in DrawSpectraGraph); a
        // Ctrl+click hit-tests the curves laid out on the same width.
        private float spectraGraphDrawnWidth = 0;
        #endregion Variables

        #region Delegates

        //Render the spectra graph
        private void DrawSpectraGraph(Graphics g, PaintEventArgs e, bool useCM = false)
        {
            // Invoke runs the whole drawing delegate on the UI thread and blocks the caller until
            // it finishes. Called from the UI thread, it runs inline.
            this.Invoke(
                (MethodInvoker)delegate
                {
                    // The zoomed size of the background image. Every horizontal and vertical
                    // measure below scales from these two values.
                    float pixelWidth = picSpectraGraph.BackgroundImage.Width * (float)picSpectraGraph.Zoom;
                    float pixelHeight = picSpectraGraph.BackgroundImage.Height * (float)picSpectraGraph.Zoom;
                    // pixelMultiplier is how many spectrum columns one tick spans, so deeper zoom
                    // gives finer ticks. For example, Zoom 25 gives 1, Zoom 1.5 gives 13, Zoom 0.4
                    // gives 24.
                    float pixelMultiplier = 30;
                    if (picSpectraGraph.Zoom > 20) pixelMultiplier = 1;
                    else if (picSpectraGraph.Zoom > 10) pixelMultiplier = 2;
                    else if (picSpectraGraph.Zoom > 5) pixelMultiplier = 3;
                    else if (picSpectraGraph.Zoom > 2) pixelMultiplier = 6;
                    else if (picSpectraGraph.Zoom >= 1) pixelMultiplier = 13;
                    else if (picSpectraGraph.Zoom > .5) pixelMultiplier = 16;
                    else pixelMultiplier = 24;


                    // The graph is laid out as 306 columns. With a 612-pixel-wide image at zoom 1,
                    // one column is 2 pixels wide, and with a multiplier of 13 a tick is 26 pixels
                    // wide.
                    float horizontalMoveDistance = pixelWidth / 306; //Width of a single pixel.
                    float ticSize = horizontalMoveDistance * pixelMultiplier;

                    // horizontalMoveWindow collects each tick's x offset, and its last entry sets
                    // the drawn width below.
                    List<float> horizontalMoveWindow = new List<float>();
                    List<float> horizontalMoveWindowConversions = new List<float>();

                    //Move across horizontal frame for drawing spectra.
                    for (double pos = 0; pos < pixelWidth; pos = pos + pixelMultiplier)
                    {
                        //Calculate and store move positions.
                        float moveDistance = (float)pos * horizontalMoveDistance;
                        // pos advances in columns while the bound is in pixels, so only offsets
                        // left of pixelWidth are kept. With the 612/2/13 example, pos runs 0, 13,
                        // …, 299, and the last kept offset is 598.
                        if (moveDistance < pixelWidth)
                        {
                            //Add move distance to list.
                            horizontalMoveWindow.Add(((float)pos * horizontalMoveDistance));

                            //Spectra starting index.
                            int index = (int)(Math.Min(Math.Round(currentModel.ModelWavelengths.Length * (moveDistance / pixelWidth)), 304));
                            // The caps of 304 and 305 keep the two lookups inside a 306-entry
                            // wavelength table. A lookup that still falls outside is caught below.
                            int lastIndex = (int)(Math.Round(currentModel.ModelWavelengths.Length * (((float)(pos + pixelMultiplier) * horizontalMoveDistance) / pixelWidth)));
                            int newIndex = Math.Min(lastIndex, 305);

                            //Font rendering info.
                            Font drawFont = new System.Drawing.Font("Segoe UI", 8);
                            // This lookup indexes by the column position itself, clamped to the
                            // last wavelength.
                            float beginWaveLength = currentModel.ModelWavelengths[Math.Min(currentModel.ModelWavelengths.Length - 1, (int)pos)];

                            float endWaveLength = 0;
                            // At one column per tick, the tick is labelled with that column's
                            // wavelength. Otherwise it is labelled with the midpoint between this
                            // tick's and the next tick's wavelengths.
                            if (pixelMultiplier == 1)
                            {
                                endWaveLength = currentModel.ModelWavelengths[index];
                            }
                            else
                            {
                                try
                                {
                                    endWaveLength = currentModel.ModelWavelengths[index] + (currentModel.ModelWavelengths[newIndex] - currentModel.ModelWavelengths[index]) / 2f;
                                }
                                catch (Exception err)
                                {
                                    // A failed lookup is printed and leaves the label wavelength
                                    // at 0.
                                    Debug.Print(err.ToString()); //Sometimes index out of range errors.
                                }
                            }
                            horizontalMoveWindowConversions.Add(endWaveLength);



                        }
                    }
                    // Drawn width is the last tick offset plus one tick: 598 + 26 = 624 in the
                    // running example. If the image has zero width the list is empty, and this
                    // index throws out of the delegate.
                    float horizontalLength = horizontalMoveWindow[horizontalMoveWindow.Count - 1] + ticSize;
                    spectraGraphDrawnWidth = horizontalLength;
                    // Width of one column across the drawn width: 624 / 306 ≈ 2.04, a little wider
                    // than horizontalMoveDistance. Curves, ticks and bands all use this value, so
                    // they stay aligned with spectraGraphDrawnWidth.
                    float spectraPixelSize = horizontalLength / 306; //amount of pixels to be stretched across the image.

                    //Fill background color to gray color
                    g.FillRectangle(new SolidBrush(Color.FromArgb(255, 64, 64, 64)), 0, 0, horizontalLength, pixelHeight);

                    //Check if we need to highlight any kind of chart percentile to match indicator.
                    if (tcModel.SelectedTab == tpModelAnalysis)
                    {
                        // Only analysis graph choices 4 and 7 mark a column. chartPixel of -1
                        // means no column is marked, and the band sits one column to the right of
                        // chartPixel.
                        if (cboAnalysisGraph.SelectedIndex == 4 || cboAnalysisGraph.SelectedIndex == 7)
                        {
                            if (chartPixel != -1)
                            {
                                Color highlight = Color.FromArgb(128, SystemColors.Highlight);
                                g.FillRectangle(new SolidBrush(highlight), (chartPixel * spectraPixelSize) + spectraPixelSize, 0, spectraPixelSize, pixelHeight);
                            }
                        }
                    }

                    //Stretch Highlight to wavelength hunt areas
                    if (tcModel.SelectedTab == tpModelSpectra)
                    {
                        Color ColorAnalysisGreen = Color.FromArgb(128, Color.ForestGreen);

                        if (tcModel.SelectedTab == tpModelSpectra)
                        {
                            if (pnlWavelengthHunt.Visible)
                            {
                                // Hunting results are indexed by the selected hunting reference
                                // value. Each list holds one entry per hunted wavelength, with its
                                // R2.
                                if (currentModel.huntingResults != null)
                                {
                                    if (currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex].Count > 0)
                                    {
                                        float[] moveFrame = new float[currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex].Count];
                                        float[] moveFrameConversion = new float[currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex].Count];

                                        // maxR2 starts at 0, so it only rises above 0 when some R2
                                        // is positive. minR2 starts above any R2 and takes the
                                        // lowest, so the colour scale runs from it to maxR2.
                                        double maxR2 = 0;
                                        double minR2 = double.MaxValue;
                                        //Get min and max values.
                                        for (int i = 0; i < moveFrame.Length; i++)
                                        {
                                            if (currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].R2 > maxR2)
                                            {
                                                maxR2 = currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].R2;
                                            }
                                            if (currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].R2 < minR2)
                                            {
                                                minR2 = currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].R2;
                                            }
                                        }

                                        //Stretch the current selected analytes to the spectra highlight box.
                                        for (int i = 0; i < moveFrame.Length; i++)
                                        {
                                            // Pixel is matched by exact value against
                                            // ModelWavelengths. A miss gives -1, which puts the
                                            // band one column left of the graph's origin.
                                            int startPos = Array.IndexOf(currentModel.ModelWavelengths, currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].Pixel);
                                            int endPos = startPos + 1;
                                            // Opacity follows the raw R2, clamped to 0..255: R2
                                            // 0.6 gives alpha 153, and any R2 at or below 0 gives
                                            // a fully transparent band.
                                            int alpha = (int)Math.Max(0, Math.Min(255, (255 * (currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].R2))));

                                            Color brightness = Color.FromArgb(alpha, ColorAnalysisGreen);
                                            // When minR2 equals maxR2 (every R2 the same, and not
                                            // below 0) the division is 0/0 and gives NaN, which the
                                            // clamp on the next line does not remove because
                                            // Math.Max and Math.Min return NaN.
                                            float normalizedR2 = (float)(((currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex][i].R2) - minR2) / (maxR2 - minR2));

                                            // Hue comes from R2 rescaled between the lowest and
                                            // highest values, clamped to 0.01..1. With min 0.2 and
                                            // max 0.8, an R2 of 0.5 maps to 0.5. Opacity still
                                            // comes from the raw R2.
                                            brightness = Color.FromArgb(alpha, getColorForBrightness(Math.Max(Math.Min(normalizedR2, 1f), 0.01f)));

                                            // Each hunting band is exactly one column wide.
                                            g.FillRectangle(new SolidBrush(brightness), startPos * spectraPixelSize, 0, (endPos - startPos) * spectraPixelSize, pixelHeight);
                                        }

                                    }
                                }
                            }
                        }

                        //Test against highlighted cells
                        Color highlight = Color.FromArgb(128, SystemColors.Highlight);

                        // Each selected model spectra cell maps, by row and column, to a spectra
                        // range whose pixel span is highlighted. The column bound is checked only
                        // against the first row's range count, so a shorter row throws, and the
                        // catch prints the error.
                        foreach (DataGridViewCell cell in gridModelSpectra.SelectedCells)
                        {
                            try
                            {
                                if (cell.Value != null)
                                {
                                    if (cell.RowIndex < currentModel.SpectraRangeRows.Count())
                                    {
                                        if (currentModel.SpectraRangeRows[0].SpectraRanges.Count() > cell.ColumnIndex)
                                        {
                                            //Get pixel information.
                                            float firstPixel = currentModel.SpectraRangeRows[cell.RowIndex].SpectraRanges[cell.ColumnIndex].FirstPixel;
                                            // FirstPixel 10 and LastPixel 20 with a 2-pixel column
                                            // give a band at x 20 that is 20 pixels wide.
                                            float lastPixel = currentModel.SpectraRangeRows[cell.RowIndex].SpectraRanges[cell.ColumnIndex].LastPixel;

                                            //Draw selection
                                            g.FillRectangle(new SolidBrush(highlight), firstPixel * spectraPixelSize, 0, (lastPixel - firstPixel) * spectraPixelSize, pixelHeight);
                                        }
                                    }
                                }
                            } catch(Exception err)
                            {
                                Debug.Print(err.ToString());
                            }
                        }
                    }



                    Color rowColor = Color.FromArgb(255, Color.White);
                    int alphaValue = 64;
                    int pixelValue = 3;

                    //Load Training set data.
                    PointF[] points;

                    float Min;
                    float Max;

                    //Get min and max values for training points.
                    float[] vals = getPointsMinMax();
                    Min = vals[0];
                    Max = vals[1];

                    int bestAlphaValue = 0;
                    int bestPixelValue = 3;

                    // While training rows are selected, the plain curves are drawn fainter (32
                    // instead of 64). Off the first tab this drops to 10 further down.
                    alphaValue = (gridTrainingSet.SelectedRows.Count > 0) ? 32 : 64;
                    pixelValue = 1;

                    // These quality settings are applied to e.Graphics, while the drawing below
                    // goes through g.
                    e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    DataGridViewSelectedRowCollection selectedTrainingSetRows = this.gridTrainingSet.SelectedRows;
                    List<int> selectedCols = new List<int>();

                    if (tcModel.SelectedTab == tpTrainingSet)
                    {
                        if (selectedTrainingSetRows.Count == 0)
                        {
                            if (this.gridTrainingSet.SelectedColumns.Count > 0)
                            {
                                foreach (DataGridViewColumn col in this.gridTrainingSet.SelectedColumns)
                                {
                                    selectedCols.Add(col.Index);
                                }
                            }
                        }
                    }



                    // currentY is negative when the view is scrolled down, so the labels follow
                    // the visible top. For example, currentY -50 at zoom 2 gives y1 100. Below
                    // zoom 1 the labels are pinned to the top.
                    float y1 = (float)(this.picSpectraGraph.currentY * this.picSpectraGraph.Zoom) * -1;
                    y1 = Math.Max(y1, 0);

                    if (this.picSpectraGraph.Zoom < 1)
                    {
                        y1 = 0;
                    }

                    //Draw ticks on graph.
                    for (double pos = 0; pos < horizontalLength; pos = pos + pixelMultiplier)
                    {
                        float tickX = (float)pos * spectraPixelSize;
                        // The index is the tick's fraction of the image width times the wavelength
                        // count. With 306 wavelengths and a 612-pixel image, x 26.5 gives index
                        // 13.
                        int wavelengthIndex = (int)(Math.Round(currentModel.ModelWavelengths.Length * (tickX / pixelWidth)));
                        if (tickX <= horizontalLength && wavelengthIndex <= 305)
                        {
                            int lastIndex = (int)(Math.Round(currentModel.ModelWavelengths.Length * (((float)(pos + pixelMultiplier) * horizontalMoveDistance) / pixelWidth)));
                            int newIndex = Math.Min(lastIndex, 305);

                            //Font rendering info.
                            Font drawFont = new System.Drawing.Font("Segoe UI", 8);
                            float beginWaveLength = currentModel.ModelWavelengths[Math.Min(currentModel.ModelWavelengths.Length - 1, (int)pos)];
                            float endWaveLength = 0;

                            float waveDistance = 0f;
                           try
                            {
                                // waveDistance is half the wavelength gap to the next tick. If the
                                // lookup fails it stays 0, so the label falls back to the tick's
                                // own wavelength and the gradient becomes a single colour.
                                waveDistance=(currentModel.ModelWavelengths[newIndex] - currentModel.ModelWavelengths[wavelengthIndex]) / 2f;
                            }
                            catch(Exception)
                            {
                                waveDistance = 0f;
                            }

                            if (pixelMultiplier == 1)
                            {
                                endWaveLength = currentModel.ModelWavelengths[wavelengthIndex];
                            }
                            else
                            {
                                endWaveLength = currentModel.ModelWavelengths[wavelengthIndex] + waveDistance;
                                
                            }
                            // Colours are built from the label wavelength, truncated to an
                            // integer.
                            Color myRGBColor = Color.FromArgb(200, ColorUtils.getColorFromWaveLength((int)(endWaveLength)));

                            //Draw tics on screen.
                            string s = "";
                            if (useCM == true)
                            {
                                drawFont.Dispose();
                                drawFont = new System.Drawing.Font("Segoe UI", 8);
                                // Converts nm to wavenumber as 10,000,000 / nm. For example, 500
                                // nm gives 20000 cm-1, and the "#" format rounds to a whole
                                // number.
                                float cm = 10000000f / endWaveLength;
                                s = cm.ToString("#") + "cm-1";
                            }
                            else
                            {
                                s = endWaveLength + "nm";
                            }
                            float length = g.MeasureString(s, drawFont).Width;
                            int distance = (int)(length / horizontalMoveDistance);

                            SizeF clientSize = g.MeasureString(s, drawFont);

                            // The gradient runs from half a tick's wavelength below the label on
                            // the left to half a tick above it on the right, so neighbouring ticks
                            // blend.
                            float endWave = endWaveLength - waveDistance;
                            float startWave = endWaveLength + waveDistance;

                            Color endColor = Color.FromArgb(200, ColorUtils.getColorFromWaveLength(endWave));
                            Color startColor = Color.FromArgb(200, ColorUtils.getColorFromWaveLength(startWave));

                            // The brush rectangle matches the filled rectangle, so the full
                            // gradient spans exactly one tick. Its height is 1.1 times the label's
                            // text height.
                            System.Drawing.Drawing2D.LinearGradientBrush earlyBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new RectangleF((float)pos * spectraPixelSize, y1, ticSize, clientSize.Height * 1.1f), endColor, startColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal); //You need the RectangleF, colors, and a 'mode'.

                            g.FillRectangle(earlyBrush, (float)pos * spectraPixelSize, y1, ticSize, clientSize.Height * 1.1f);
                            earlyBrush.Dispose();


                            float minimumXPos = ((float)pos * spectraPixelSize);
                            float maximumXPos = (((float)pos / pixelMultiplier) + 1f * spectraPixelSize) - minimumXPos;

                            if (minimumXPos > pos * spectraPixelSize)
                            {
                                g.FillRectangle(new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)), minimumXPos - (spectraPixelSize / 2), 0, maximumXPos, pixelHeight);
                            }

                            // Labels are skipped at the coarsest zoom (multiplier 24, zoom 0.5 or
                            // below), where the tick boxes are filled but not labelled.
                            if (pixelMultiplier < 23)
                            {
                                // Labels between 480 and 590 nm are drawn in black, all others in
                                // white. Each label is centred in its tick box.
                                if ((endWaveLength > 480) && (endWaveLength < 590))
                                {
                                    g.DrawString(s, drawFont, Brushes.Black, ((float)pos * spectraPixelSize) + ((ticSize / 2f) - (clientSize.Width / 2)) - 1, y1 + 1);
                                }
                                else
                                {
                                    g.DrawString(s, drawFont, Brushes.White, ((float)pos * spectraPixelSize) + ((ticSize / 2f) - (clientSize.Width / 2)) - 1, y1 + 1);
                                }
                            }
                            // A nearly transparent vertical gridline marks each tick's left edge
                            // from the label down to the bottom.
                            g.DrawLine(new Pen(Color.FromArgb(8, Color.White), 1), (float)pos * spectraPixelSize, y1, (float)pos * spectraPixelSize, pixelHeight);
                            drawFont.Dispose();


                        }

                    }

                    float myMaxVal = 0;
                    float myMinVals = 0;
                    float rangeMyMax = 0;
                    int myColorInd = -1;
                    bool findPeaks = false;
                    Color plainLineColor = Color.FromArgb(255, Color.White);
                    // On any tab but the first, curves can be coloured by a reference value. The
                    // checks run in order: visible hunting panel first, then a reference grid
                    // column past the first, then the model spectra tab's current row. These rely
                    // on the tab order the build completion sets.
                    if (tcModel.SelectedIndex != 0)
                    {
                        alphaValue = 10;
                        List<float> values = new List<float>();
                        if (pnlWavelengthHunt.Visible) //Model Spectra
                        {
                            findPeaks = true;
                            myColorInd =cboHuntingReferenceValues.SelectedIndex;
                        }
                        else if (tcModel.SelectedIndex == 1 && gridReferenceValues.CurrentCell != null && gridReferenceValues.CurrentCell.ColumnIndex > 0) // Reference Values:
                        {
                            // The first column of the reference grid is the specimen number, so
                            // reference values start at column 1, which is value index 0.
                            myColorInd = gridReferenceValues.CurrentCell.ColumnIndex - 1;
                        }
                        else if (tcModel.SelectedIndex == 2) // Model Spectra
                        {
                            findPeaks = true;
                            if (gridModelSpectra.CurrentCell == null)
                            {
                                myColorInd = -1;
                            }
                            else
                            {
                                myColorInd = gridModelSpectra.CurrentCell.RowIndex;
                            }
                        }

                        if (myColorInd > -1)
                        {
                            // Gathers every non-NaN value of the chosen reference for specimens in
                            // the training set. A specimen number that matches several known rows
                            // adds each match.
                            for (int i = 0; i < currentModel.TrainingSetRows.Count(); i++)
                            {
                                float val=0.0f;
                                for (int j = 0; j < currentModel.KnownValueRows.Count(); j++)
                                {
                                    if (currentModel.KnownValueRows[j].SpecimenNumber == currentModel.TrainingSetRows[i].SpecimenNumber)
                                    {
                                        val = currentModel.KnownValueRows[j].Values[myColorInd];

                                        if (float.IsNaN(val) == false)
                                        {
                                            values.Add(currentModel.KnownValueRows[j].Values[myColorInd]);
                                        }
                                    }
                                }
                            }
                            if (values.Count == 0)
                            {
                                rangeMyMax = 0;
                                myMinVals = 0;
                            }
                            else
                            {
                                // Scale bounds for colouring. For example, values 2..10 give a
                                // minimum of 2 and a range of 8. No values gives a range of 0,
                                // which colours every curve white.
                                myMinVals = Math.Abs(values.Min());
                                myMaxVal = Math.Abs(values.Max());
                                rangeMyMax = myMaxVal - myMinVals;
                            }
                        }
                    }


                    // The training set curves are drawn after the highlights and ticks, so they
                    // lie on top of them.
                    for (int i = 0; i < currentModel.TrainingSetRows.Count(); i++)
                    {
                        TrainingSetRow r = currentModel.TrainingSetRows[i];
                        // Any exception while colouring or drawing a row is printed, and only that
                        // row's curve is skipped.
                        try
                        {
                            

                            // When the spectra have no vertical span, no curves are drawn at all.
                            if (Min != Max) //Don't show data points that don't exist.
                            {
                                // selectedRows holds training set row indices. Selected curves
                                // keep their per-row colour from randomColors and are fully
                                // opaque.
                                if (selectedRows.Contains(i))
                                {
                                    pixelValue = bestPixelValue;
                                    rowColor = randomColors[i];
                                    bestAlphaValue = 255;
                                }

                                else
                                {
                                    //Get learning brightness pixel.
                                    if (myColorInd > -1 && selectedRows.Count == 0)
                                    {
                                        for (int j = 0; j < currentModel.KnownValueRows.Count(); j++)
                                        {
                                            if (currentModel.KnownValueRows[j].SpecimenNumber == r.SpecimenNumber)
                                            {
                                                float val = currentModel.KnownValueRows[j].Values[myColorInd];
                                                // For example, a value of 6 with minimum 2 and range
                                                // 8 gives 0.5. Results at or below 0 are raised to
                                                // 0.001 so the colour scale's bottom still applies.
                                                float normalizedValue = Math.Max((val - myMinVals) / rangeMyMax, 0.001f);

                                                if ((float.IsNaN(rangeMyMax)) || (rangeMyMax == 0))
                                                {
                                                    rowColor = Color.White;
                                                }
                                                else
                                                {
                                                    if (findPeaks)
                                                    {
                                                        // On the hunting panel or the model spectra tab, the
                                                        // second colour scale is used. The reference tab
                                                        // uses the first.
                                                        rowColor = getColorForBrightness2(normalizedValue);
                                                    }
                                                    else
                                                    {
                                                        rowColor = getColorForBrightness(normalizedValue);
                                                    }
                                                }
                                                bestAlphaValue = 96;
                                                pixelValue = 1;

                                                if (tcModel.SelectedTab == tpReferenceValues)
                                                {
                                                    if (gridReferenceValues.SelectedCells.Count == 1)
                                                    {
                                                        // On the reference tab, the specimen of the single
                                                        // selected cell is drawn as an opaque white
                                                        // curve.
                                                        if (gridReferenceValues.CurrentRow.IsNewRow == false)
                                                        {
                                                            int specimenNumber = 0;
                                                            // The specimen number is parsed from the first cell
                                                            // of the selected row. A failed parse matches no
                                                            // curve.
                                                            if (Int32.TryParse(gridReferenceValues.Rows[gridReferenceValues.SelectedCells[0].RowIndex].Cells[0].Value.ToString(), out specimenNumber))
                                                            {
                                                                if (specimenNumber == r.SpecimenNumber)
                                                                {
                                                                    rowColor = Color.White;
                                                                    bestAlphaValue = 255;
                                                                    pixelValue = 15;
                                                                }

                                                            }
                                                        }

                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Unselected curves with no reference colouring are white,
                                        // at the alpha chosen earlier.
                                        rowColor = plainLineColor;
                                        bestAlphaValue = alphaValue;
                                        pixelValue = 1;
                                    }
                                }


                                // Excluded rows are left out of the graph entirely, though their
                                // reference values still count towards the colour range.
                                if (r.Exclude == false)
                                {
                                    // getPointsFromValues maps the spectrum across the drawn width
                                    // and the Min..Max range over the image height. DrawCurve with
                                    // tension 0 joins the points with straight segments.
                                    points = this.getPointsFromValues(horizontalLength, Min, Max, pixelHeight, r.Spectra);

                                    Pen linePen = new Pen(new SolidBrush(Color.FromArgb(bestAlphaValue, rowColor)), 1);

                                    linePen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
                                    linePen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
                                    linePen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                                    g.DrawCurve(linePen, points, 0);
                                }
                            }

                        }
                        catch (Exception err)
                        {
                            Debug.Print("Error: " + err.ToString());
                        }
                    }




                    // Intersects the graph's screen rectangle with each ancestor's client area to
                    // find the part visible on screen, then converts it back to graph coordinates.
                    Control ctrl = this.picSpectraGraph;
                    Rectangle ctrlRect = ctrl.RectangleToScreen(ctrl.ClientRectangle);
                    while (ctrl != null)
                    {
                        ctrlRect = Rectangle.Intersect(ctrlRect, ctrl.RectangleToScreen(ctrl.ClientRectangle));
                        ctrl = ctrl.Parent;
                    }
                    ctrlRect = this.picSpectraGraph.RectangleToClient(ctrlRect);
                    // Flush sends any pending GDI+ drawing to the device before the delegate
                    // returns.
                    g.Flush();
                }
                );
        }

        //Asynchronous progress update for spectra model search.
        protected void spectraSearch_ProgressUpdate(string aStatus, double aProgress)
        {
            this.Invoke(
                (MethodInvoker)delegate
                {
                    if (double.IsNaN(aProgress))
                    {
                        // A NaN progress shows as an empty bar. Otherwise the fraction is scaled
                        // by 100, so 0.42 sets 42. A value outside the bar's Minimum..Maximum
                        // makes ProgressBar.Value throw.
                        aProgress = 0.0f;
                    }
                    pbSearchProgress.Value = (int)(aProgress * 100);
                    lblSearchStatus.Text = aStatus;
                    
                    // Refresh repaints at once rather than waiting for the message loop, which is
                    // tied up inside Invoke while this runs.
                    pbSearchProgress.Invalidate();
                    pbSearchProgress.Refresh();
                    lblBuildStatus.Invalidate();
                    lblBuildStatus.Refresh();
                    // No DoEvents here: a Cancel click pumped inside this Invoke would wait for the
                    // search, which waits for this Invoke to return.
                }
                );
        }

        //Asynchronous progress update for model building
        protected void ppls_ProgressUpdate(string aStatus, double aProgress)
        {
            this.Invoke(
                (MethodInvoker)delegate
                {
                    // CurrentOffset shifts the bar so that successive build stages continue from
                    // where the last stopped. For example, an offset of 200 and a progress of 0.5
                    // set 250.
                    buildProgress.Value = this.CurrentOffset + (int)(aProgress * 100);
                    lblBuildStatus.Text = aStatus;
                    buildProgress.Invalidate();
                    buildProgress.Refresh();
                    lblBuildStatus.Invalidate();
                    lblBuildStatus.Refresh();
                }
                );
        }
        #endregion Delegates



        #region Build


        private void buildWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork hands over whether any PC count has a good fit; a failed build hands over
            // nothing and has already restored the tabs and said why.
            if (e.Error != null || e.Result == null)
                return;
            // Unboxes the flag DoWork returned. A result of another type would throw here.
            bool hasGoodFit = (bool)e.Result;

            this.Invoke(
                (MethodInvoker)delegate
                {
                    lblBuildStatus.Text = "Model Built Successfully!";
                    

                    buildProgress.Invalidate();
                    buildProgress.Refresh();
                    btnCancel.Invalidate();
                    btnCancel.Refresh();
                    lblBuildStatus.Invalidate();
                    lblBuildStatus.Refresh();
                    tpBuild.Invalidate();
                    tpBuild.Refresh();

                    // Pumps messages for about 25 × 50 ms = 1.25 s, so the success text and
                    // refreshed bars are painted and stay visible before the tabs are rebuilt.
                    for (int i = 0; i < 25;i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }


                    //trigger redraw to fix rendering issue
                    if (cboAnalysisReferenceValues.SelectedIndex == 0)
                    {
                        // Setting SelectedIndex to its current value raises no
                        // SelectedIndexChanged, so the handler is called directly with nulls.
                        // Otherwise setting the index triggers it.
                        cboReferenceValues_SelectedIndexChanged(null, null);
                    }
                    else
                    {
                        cboAnalysisReferenceValues.SelectedIndex = 0;
                    }

                    if (cboAnalysisGraph.SelectedIndex == 0)
                    {
                        // As above, for the graph combo: call the handler directly when it is
                        // already 0, or let the index change fire it.
                        cboGraph_SelectedIndexChanged(null, null);
                    }
                    else
                    {
                        cboAnalysisGraph.SelectedIndex = 0;
                    }

                    // The build tab is removed and the other tabs are added back in this fixed
                    // order, which sets their positions. The code elsewhere relies on
                    // SelectedIndex 1 and 2 for the reference and model spectra tabs.
                    tcModel.TabPages.Remove(tpBuild);

                    Application.DoEvents();

                    // Add appends each page, so this sequence fixes their order after the build
                    // tab is gone.
                    tcModel.TabPages.Add(tpTrainingSet);
                    tcModel.TabPages.Add(tpReferenceValues);
                    tcModel.TabPages.Add(tpModelSpectra);
                    tcModel.TabPages.Add(tpDeviceView);
                    tcModel.TabPages.Add(tpModelAnalysis);
                    // Selecting the analysis tab last makes it the visible page once the controls
                    // are enabled again.
                    tcModel.SelectTab(tpModelAnalysis);
                    Application.DoEvents();

                    Application.DoEvents();
                    tcModel.Refresh();
                    Application.DoEvents();


                    Application.DoEvents();

                    // hasGoodFit is decided in DoWork. When it is false, the build still completes
                    // and the tabs are restored, but a warning is shown first.
                    if (!hasGoodFit)
                    {
                        MessageBox.Show("None of the variations of this model have a cross validation prediciton R² (Goodness of Fit) over 0.50.  This indicates the model is not usable.", "This model appears to be invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }

                    
                    //Enable Toolbar
                    btnCancel.Enabled = false;
                    // The controls are enabled only after the tabs are rebuilt and any warning is
                    // dismissed.
                    this.UseWaitCursor = false;
                    mnuToolbar.Enabled = true;
                    tcModel.Enabled = true;
                    picSpectraGraph.Enabled = true;
                });


        }
        #endregion Build
    }
}
