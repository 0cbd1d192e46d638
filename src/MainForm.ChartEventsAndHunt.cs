/*
 * Chart interaction and wavelength-hunt handlers for the main form. They share the form's results
 * (indexed by reference value, then component entry), userSelectedPCs, currentModel and
 * chartPixel. cboGraph_SelectedIndexChanged rebuilds the per-component error arrays and shows one
 * analysis chart. The hover handlers label the point under the mouse, and the regression handler
 * also sets chartPixel and repaints the spectra graph. ApplyHuntResults turns per-pixel R² hunt
 * results into spectral ranges above the threshold set by trkMinimumR2, then syncs the spectra
 * grid. Cancel sets NIPALSUtils.Cancel and pumps messages until that flag is cleared again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing.Imaging;
using System.Security;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Utils;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        //This is done to fix the chart zooming when mouse wheel is scrolled. 
        private void chart_MouseWheel(object sender, MouseEventArgs e)
        {
            // The cast is outside the try, so a sender that is not a Chart still throws. Inside
            // the try, any exception (for example a chart with no chart areas) is swallowed, and
            // the view stays as it was.
            Chart chart = (Chart)sender;
            try
            {
                // zoom only when mouse wheel is scrolled up
                if (e.Delta > 0) //scrolling up

                {
                    // val1 and val2 are there initial values
                    double val1 = chart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                    // val1 to val4 are the currently visible ranges of X and Y, read before
                    // zooming so the new span can be derived from them.
                    double val2 = chart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                    double val3 = chart.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                    double val4 = chart.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

                    // Centre the new view on the value under the cursor, with half the current span.
                    // Each wheel-up step adds another zoom level to the view history.
                    double axisXMin = chart.ChartAreas[0].AxisX.PixelPositionToValue(e.Location.X) - (val2 - val1) / 4;
                    // Worked example: with X visible from 100 to 200 and the cursor at X = 150,
                    // the quarter span is 25, so the new view is 125 to 175.
                    double axisXMax = chart.ChartAreas[0].AxisX.PixelPositionToValue(e.Location.X) + (val2 - val1) / 4;
                    double axisYMin = chart.ChartAreas[0].AxisY.PixelPositionToValue(e.Location.Y) - (val4 - val3) / 4;
                    double axisYMax = chart.ChartAreas[0].AxisY.PixelPositionToValue(e.Location.Y) + (val4 - val3) / 4;

                    chart.ChartAreas[0].AxisX.ScaleView.Zoom(axisXMin, axisXMax);
                    // X and Y are zoomed separately with the same rule, so each axis keeps its own
                    // aspect.
                    chart.ChartAreas[0].AxisY.ScaleView.Zoom(axisYMin, axisYMax);
                }
            }
            catch (Exception)
            {
                //don't do anything
            }
        }

        /// <summary>
        /// Redraws the analysis area for the chosen graph. Every chart and component control is
        /// hidden first, then only the controls that graph needs are shown again.
        /// </summary>
        private void cboGraph_SelectedIndexChanged(object sender, EventArgs e)
        {
            //It was not enough to just invalidate the image, we need to hide the chart also.
            picSpectraGraph.Invalidate();
            chartRegressionCoefficients.Visible = false;
            chartRMSE.Visible = false;
            chartPredictionError.Visible = false;
            chartExplainedVariance.Visible = false;
            chartModelLinearity.Visible = false;
            chartRPD.Visible = false;
            chartScores.Visible = false;
            chartWavelengthInfluence.Visible = false;
            lblPCs.Visible = false;
            lstPC1.Visible = false;
            lstPC2.Visible = false;
            chkDrawPrincipleComponents.Visible = false;
            lstPrincipleComponents.Visible = false;
            lstPrincipleComponentsLabel.Visible = false;

            // The reference-value index selects which results list and which userSelectedPCs entry
            // are used. RMSEC, RMSECV, CVPRESS and PRESS are form fields rebuilt on every call.
            int selectedConstituent = cboAnalysisReferenceValues.SelectedIndex;
            RMSEC = new float[results[selectedConstituent].Count()];
            RMSECV = new float[results[selectedConstituent].Count()];
            CVPRESS = new float[results[selectedConstituent].Count()];
            PRESS = new float[results[selectedConstituent].Count()];
            int selectedPC = -1;
            // Entry pcs - 1 is read as the model with pcs components. This relies on results being
            // ordered by component count, with as many entries as the largest PrincipleComponents
            // value. If several entries are flagged IsBest, the last one wins. Example: five
            // entries with the third flagged gives selectedPC = 3 and reads results[..][2].
            for (int pcs = 1; pcs <= results[selectedConstituent].Max(x => x.PrincipleComponents); pcs++)
            {
                if (results[selectedConstituent][pcs - 1].IsBest)
                {
                    selectedPC = pcs;
                }

                RMSEC[pcs - 1] = (float)results[selectedConstituent][pcs - 1].RMSEC;
                RMSECV[pcs - 1] = (float)results[selectedConstituent][pcs - 1].RMSECV;
                CVPRESS[pcs - 1] = (float)results[selectedConstituent][pcs - 1].CVPRESS;
                PRESS[pcs - 1] = (float)results[selectedConstituent][pcs - 1].PRESS;
            }

            //This isn't the first time the user visits this graph and the constituent, so use their previously selected PCs.
            if (userSelectedPCs[selectedConstituent] != -1)
            {
                selectedPC = userSelectedPCs[selectedConstituent];
            }
            // A stored count of 0 is raised to 1, so selectedPC - 1 below still indexes the first
            // results entry.
            if (selectedPC == 0)
            {
                selectedPC = 1;
            }

            if (cboAnalysisGraph.SelectedIndex == 0) //Exlained Variance.
            {
                chartExplainedVariance.Visible = true;
                SetupExplainedVarianceGraph(RMSEC, RMSECV, CVPRESS, PRESS, selectedPC);
            }
            else if (cboAnalysisGraph.SelectedIndex == 1) //Root Mean Square Error.
            {
                chartRMSE.Visible = true;
                SetupRootMeanSquareErrorGraph(RMSEC, RMSECV, selectedPC, CVPRESS, PRESS);
            }
            else if (cboAnalysisGraph.SelectedIndex == 2) //Model Linearity.
            {
                chartModelLinearity.Visible = true;
                SetupModelLinearityGraph(RMSEC, RMSECV, selectedPC, CVPRESS, PRESS);
            }
            else if (cboAnalysisGraph.SelectedIndex == 3) //Prediction Error.
            {
                chartPredictionError.Visible = true;

                // Uses the entry at selectedPC - 1 for the predicted, cross-validated predicted
                // and reference values.
                SetupPredictionErrorGraph(results[selectedConstituent][selectedPC - 1].PredictedValues, results[selectedConstituent][selectedPC - 1].CVPredictedValues, results[selectedConstituent][selectedPC - 1].ReferenceValues);

                // Moves the component list to the zero-based position of the user's count, or of
                // the best count when the user has not chosen one.
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                {
                    lstPrincipleComponents.SelectedIndex = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] - 1;
                }
                else
                {
                    lstPrincipleComponents.SelectedIndex = selectedPC - 1;
                }

                lstPrincipleComponents.Visible = true;
                lstPrincipleComponentsLabel.Visible = true;
            }
            else if (cboAnalysisGraph.SelectedIndex == 4) //Regression Coefficients
            {
                chartRegressionCoefficients.Visible = true;
                // The coefficients are passed as an array next to the wavelengths and the
                // per-component coefficients of the same entry.
                SetupRegressionCoefficientsGraph(results[selectedConstituent][selectedPC - 1].Wavelengths, results[selectedConstituent][selectedPC - 1].RegressionCoefficients.ToArray(), results[selectedConstituent][selectedPC - 1].PrincipleComponentRegressionCoefficients);

                chkDrawPrincipleComponents.Visible = true;

                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                {
                    lstPrincipleComponents.SelectedIndex = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] - 1;
                }
                else
                {
                    lstPrincipleComponents.SelectedIndex = selectedPC - 1;
                }

                lstPrincipleComponents.Visible = true;
                lstPrincipleComponentsLabel.Visible = true;
            }
            else if (cboAnalysisGraph.SelectedIndex == 5) //RPD
            {
                chartRPD.Visible = true;
                SetupRPDGraph(RMSEC, RMSECV, selectedPC, CVPRESS, PRESS);
            }
            else if (cboAnalysisGraph.SelectedIndex == 6) //X/Y Scores
            {
                chartScores.Visible = true;

                // Refresh paints these controls at once, before SetupScoresGraph runs, instead of
                // waiting for the next paint message.
                lblPCs.Visible = true;
                lstPC1.Visible = true;
                lstPC2.Visible = true;
                lblPCs.Refresh();
                lstPC1.Refresh();
                lstPC2.Refresh();

                SetupScoresGraph(RMSEC, RMSECV, selectedPC, CVPRESS, PRESS);
            }
            else if (cboAnalysisGraph.SelectedIndex == 7) //Wavelength Weighting
            {
                chartWavelengthInfluence.Visible = true;
                SetupWavelengthInfluenceGraph(results[selectedConstituent][selectedPC - 1].Wavelengths, results[selectedConstituent][selectedPC - 1].RegressionCoefficientWeights);
            }
        }

        private void cboReferenceValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The follow-up call is skipped when nothing is selected, because
            // cboGraph_SelectedIndexChanged indexes results with SelectedIndex, and -1 would be
            // out of range.
            UpdateCharts(cboAnalysisReferenceValues.SelectedIndex);
            // The PC list follows the chosen reference value.
            if (cboAnalysisReferenceValues.SelectedIndex != -1) cboGraph_SelectedIndexChanged(sender, e);
        }

        private void chart_MouseLeave(object sender, EventArgs e)
        {
            Chart chart = (Chart)sender;
            // Returns focus to the parent when the mouse leaves, so the chart stops receiving
            // wheel input.
            if (chart.Focused) chart.Parent.Focus();
        }

        private void chart_MouseEnter(object sender, EventArgs e)
        {
            Chart chart = (Chart)sender;
            // Windows Forms sends MouseWheel to the focused control, so the chart takes focus on
            // enter to let chart_MouseWheel zoom it.
            if (!chart.Focused) chart.Focus();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The build tab goes when the build stops; Mono throws if this button still has the
            // focus then, so the focus moves to the tab control.
            tcModel.Focus();
            // Sets the shared cancel flag and pumps messages until the flag is reset to false. The
            // wait only ends when the running build clears it.
            NIPALSUtils.Cancel = true;
            while (NIPALSUtils.Cancel)
            {
                Application.DoEvents();
            }

            Cursor = Cursors.Default;
            lblBuildStatus.Text = "Model Build Cancelled!";
            btnCancel.Enabled = false;
            // The repaint, message pump and 250 ms pause run before the menu, tabs and spectra
            // graph are re-enabled and the build tab is removed.
            tpBuild.Invalidate(); //Important to fix a few things here and here.
            tpBuild.Refresh();
            Application.DoEvents();
            Thread.Sleep(250);
            mnuToolbar.Enabled = true;
            tcModel.Enabled = true;
            picSpectraGraph.Enabled = true;
            tcModel.TabPages.Remove(tpBuild);
        }

        /// <summary>
        /// Two hit tests are made: hitTest only reports data points and gives the index to
        /// highlight, while result is the general hit used for the guard.
        /// </summary>
        private void chartPredictionError_MouseMove(object sender, MouseEventArgs e)
        {
            HitTestResult hitTest = chartPredictionError.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult result = chartPredictionError.HitTest(e.X, e.Y);

            // Highlighting only happens over a real point of a series other than "Perfect
            // Prediction"; anything else resets every point.
            if ((result != null) && result.PointIndex != -1 && (result.Series != null) && (hitTest.Series != null) && (!result.Series.Name.Equals("Perfect Prediction") && !hitTest.Series.Name.Equals("Perfect Prediction")))
            {
                chartPredictionError.Series[1].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                chartPredictionError.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                chartPredictionError.Series[2].SmartLabelStyle.IsMarkerOverlappingAllowed = false;

                // Series 1 sets the loop count, and series 2 and 3 are indexed with the same i, so
                // all three are expected to hold one point per specimen.
                for (int i = 0; i < chartPredictionError.Series[1].Points.Count(); i++)
                {
                    if (i == hitTest.PointIndex)
                    {
                        chartPredictionError.Series[1].Points[i].MarkerSize = 10;
                        chartPredictionError.Series[1].Points[i].MarkerStyle = MarkerStyle.Circle;
                        chartPredictionError.Series[2].Points[i].MarkerSize = 10;
                        chartPredictionError.Series[2].Points[i].MarkerStyle = MarkerStyle.Circle;
                        chartPredictionError.Series[3].Points[i].MarkerSize = 10;
                        chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.Circle;

                        string label = "";
                        // Point i maps to specimen i of the results entry for the current
                        // reference value and the component chosen in lstPrincipleComponents.
                        int specimenID = results[cboAnalysisReferenceValues.SelectedIndex][lstPrincipleComponents.SelectedIndex].SpecimenIDs[i];
                        string specimenTitle = results[cboAnalysisReferenceValues.SelectedIndex][lstPrincipleComponents.SelectedIndex].SpecimenTitles[i];

                        // The title is shown when the result's row has a non-blank name.
                        if (specimenTitle.Trim().Length > 0)
                        {
                            // Example: ID 12 with title " Sample A " gives "#12 (Sample A) "; a
                            // blank title gives "#12".
                            label = "#" + specimenID.ToString() + " (" + specimenTitle.Trim() + ") ";
                        }
                        else
                        {
                            label = "#" + specimenID.ToString();
                        }


                        // The value is shown with two decimals, as in "#12 = 3.14", in a 14 pt
                        // bold font coloured like the point it labels.
                        chartPredictionError.Series[1].Points[i].Label = label + " = " + chartPredictionError.Series[1].Points[i].YValues[0].ToString("F2");
                        chartPredictionError.Series[1].Points[i].Font = new Font(chartPredictionError.Series[1].Points[i].Font.FontFamily, 14, FontStyle.Bold);
                        chartPredictionError.Series[1].Points[i].LabelForeColor = chartPredictionError.Series[1].Points[i].Color;

                        chartPredictionError.Series[2].Points[i].Label = label + " = " + chartPredictionError.Series[2].Points[i].YValues[0].ToString("F2");
                        chartPredictionError.Series[2].Points[i].Font = new Font(chartPredictionError.Series[2].Points[i].Font.FontFamily, 14, FontStyle.Bold);
                        chartPredictionError.Series[2].Points[i].LabelForeColor = chartPredictionError.Series[2].Points[i].Color;

                        chartPredictionError.Series[3].Points[i].Label = label + " = " + chartPredictionError.Series[3].Points[i].YValues[0].ToString("F2");
                        chartPredictionError.Series[3].Points[i].Font = new Font(chartPredictionError.Series[3].Points[i].Font.FontFamily, 14, FontStyle.Bold);
                        chartPredictionError.Series[3].Points[i].LabelForeColor = chartPredictionError.Series[3].Points[i].Color;
                    }
                    else
                    {
                        // Points that are not hovered go back to size 5 with no label, and series
                        // 3 also loses its marker entirely.
                        chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.None;
                        chartPredictionError.Series[1].Points[i].MarkerSize = 5;
                        chartPredictionError.Series[2].Points[i].MarkerSize = 5;
                        chartPredictionError.Series[3].Points[i].MarkerSize = 5;
                        chartPredictionError.Series[1].Points[i].Label = "";
                        chartPredictionError.Series[2].Points[i].Label = "";
                        chartPredictionError.Series[3].Points[i].Label = "";
                    }
                }
            }
            else
            {
                for (int i = 0; i < chartPredictionError.Series[1].Points.Count(); i++)
                {
                    chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.None;
                    chartPredictionError.Series[1].Points[i].MarkerSize = 5;
                    chartPredictionError.Series[2].Points[i].MarkerSize = 5;
                    chartPredictionError.Series[3].Points[i].MarkerSize = 5;
                    chartPredictionError.Series[1].Points[i].Label = "";
                    chartPredictionError.Series[2].Points[i].Label = "";
                    chartPredictionError.Series[3].Points[i].Label = "";
                }
            }
        }

        private void chartPredictionError_MouseLeave(object sender, EventArgs e)
        {
            // Series 1, 2 and 3 go back to their resting markers and lose their labels.
            for (int i = 0; i < chartPredictionError.Series[1].Points.Count(); i++)
            {
                // These are the same resting values MouseMove applies, so leaving the chart looks
                // the same as hovering empty space.
                chartPredictionError.Series[3].Points[i].MarkerStyle = MarkerStyle.None;
                chartPredictionError.Series[1].Points[i].MarkerSize = 5;
                chartPredictionError.Series[2].Points[i].MarkerSize = 5;
                chartPredictionError.Series[3].Points[i].MarkerSize = 5;
                chartPredictionError.Series[1].Points[i].Label = "";
                chartPredictionError.Series[2].Points[i].Label = "";
                chartPredictionError.Series[3].Points[i].Label = "";
            }
        }

        private void chartRegressionCoefficients_MouseLeave(object sender, EventArgs e)
        {
            // Clears every coefficient label and sets the markers back to size 5.
            for (int i = 0; i < chartRegressionCoefficients.Series[0].Points.Count(); i++)
            {
                chartRegressionCoefficients.Series[0].Points[i].MarkerSize = 5;
                chartRegressionCoefficients.Series[0].Points[i].Label = "";
            }

            // -1 is the value MouseMove uses when no point is hovered. The spectra graph is
            // invalidated so it repaints with that value.
            chartPixel = -1;
            picSpectraGraph.Invalidate();
        }

        private void chartRegressionCoefficients_MouseMove(object sender, MouseEventArgs e)
        {
            HitTestResult hitTest = chartRegressionCoefficients.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult result = chartRegressionCoefficients.HitTest(e.X, e.Y);

            // Reset on every move, so it stays -1 unless a point is actually hovered below.
            chartPixel = -1;

            // Unlike the prediction chart, no series name is excluded here; the hit only has to be
            // a point and not empty space.
            if ((result != null) && result.PointIndex != -1 && result.ChartElementType != ChartElementType.Nothing)
            {
                chartRegressionCoefficients.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;

                // Builds the component count for every reference value: the user's choice where
                // one was made, otherwise the last entry flagged IsBest. Only the current
                // reference value's count is used below.
                int[] selectedPCs = new int[cboAnalysisReferenceValues.Items.Count];

                for (int consts = 0; consts < cboAnalysisReferenceValues.Items.Count; consts++)
                {
                    if (userSelectedPCs[consts] != -1)
                    {
                        selectedPCs[consts] = userSelectedPCs[consts];
                    }
                    else
                    {
                        for (int pcs = 1; pcs <= results[consts].Max(x => x.PrincipleComponents); pcs++)
                        {
                            if (results[consts][pcs - 1].IsBest)
                            {
                                // Stored as a component count, as user choices are. The line
                                // below subtracts one before indexing results.
                                selectedPCs[consts] = pcs;
                            }
                        }
                    }
                }

                for (int i = 0; i < chartRegressionCoefficients.Series[0].Points.Count(); i++)
                {
                    //By defaut, hit testing to the left or right of the marker selects the closest point!!!! WTH!!!
                    //This code fixes this to required behavior.
                    if (i == hitTest.PointIndex)
                    {
                        int pcIndex = selectedPCs[cboAnalysisReferenceValues.SelectedIndex] - 1;
                        // The index is kept at 0 or above, so a model of one component uses the
                        // first results entry.
                        if (pcIndex < 0) pcIndex = 0;
                        // The point's X value is used as an index into the entry's Wavelengths,
                        // giving a label such as "0.53 @ 1450 nm".
                        chartRegressionCoefficients.Series[0].Points[i].Label = chartRegressionCoefficients.Series[0].Points[i].YValues[0].ToString("F2") + " @ " + results[cboAnalysisReferenceValues.SelectedIndex][pcIndex].Wavelengths[(int)chartRegressionCoefficients.Series[0].Points[i].XValue] + " nm";
                        // chartPixel is one less than the wavelength's position in
                        // ModelWavelengths. Example: found at position 10 gives 9; a wavelength
                        // that is not found gives -2.
                        chartPixel = Array.IndexOf(currentModel.ModelWavelengths, results[cboAnalysisReferenceValues.SelectedIndex][pcIndex].Wavelengths[(int)chartRegressionCoefficients.Series[0].Points[i].XValue]) - 1;
                        chartRegressionCoefficients.Series[0].Points[i].Font = new Font(chartRegressionCoefficients.Series[0].Points[i].Font.FontFamily, 11, FontStyle.Bold);
                        chartRegressionCoefficients.Series[0].Points[i].LabelForeColor = Color.Black;

                        picSpectraGraph.Invalidate();
                    }
                    else
                    {
                        chartRegressionCoefficients.Series[0].Points[i].Label = "";
                    }
                }
            }
            else
            {
                for (int i = 0; i < chartRegressionCoefficients.Series[0].Points.Count(); i++)
                {
                    chartRegressionCoefficients.Series[0].Points[i].Label = "";
                }
            }
        }

        private void ShowWavelengthHuntDialog()
        {
            // PerformLayout and DoEvents apply the new layout and process pending paint messages
            // straight away.
            splitWavelengthHunt.Visible = true;
            pnlWavelengthHunt.Visible = true;
            this.PerformLayout();
            Application.DoEvents();
        }

        private void HideWavelengthHuntDialog()
        {
            splitWavelengthHunt.Visible = false;
            pnlWavelengthHunt.Visible = false;
            this.PerformLayout();
            Application.DoEvents();
        }

        /// <summary>
        /// Rebuilds the spectral ranges of one reference value row from its hunt results. Nothing
        /// changes when no hunt has been run.
        /// </summary>
        private void ApplyHuntResults(int aReferenceValue)
        {
            if (currentModel.huntingResults == null)
            {
                //Hunting has not been done, don't do anything.
            }
            else
            {
                if (trkMinimumR2.Enabled == true)
                {
                    double[] r2Values = new double[currentModel.huntingResults[aReferenceValue].Count];
                    // Excluded pixels get an R² of -1, so they never pass a threshold of -1 or
                    // above and break any run they fall inside.
                    float[][] excluded = currentModel.SpectraRangeRows[aReferenceValue].ExcludedWavelengths;
                    for (int r = 0; r < r2Values.Length; r++)
                    {
                        SearchSpectra.WavelengthHuntResults result = currentModel.huntingResults[aReferenceValue][r];
                        if (IsWavelengthExcluded(result.Pixel, excluded))
                        {
                            r2Values[r] = -1;
                            Debug.Print("Excluded: " + result.Pixel);
                        }
                        else
                        {
                            r2Values[r] = result.R2;
                        }
                    }

                    float minR2 = currentModel.SpectraRangeRows[aReferenceValue].WavelengthHuntMinimumR2;

                    List<Data.SpectraRange> srs = new List<Data.SpectraRange>();

                    // The last entry never starts a run. When an entry passes the threshold, r
                    // walks back to the nearest entry at or below it (or to 0), and that entry's
                    // pixel becomes the first pixel. Example with threshold 0.5 and R² values 0.2,
                    // 0.8, 0.9, 0.3, 0.7, 0.1: at r = 1 it walks back to entry 0.
                    for (int r = 0; r < r2Values.Length - 1; r++)
                    {
                        if (r2Values[r] > minR2)
                        {
                            Data.SpectraRange newSR = new Data.SpectraRange(currentModel.SpectraRangeRows[aReferenceValue]);
                            while (r > 0 && r2Values[r] > minR2)
                            {
                                r--;
                            }

                            // Pixel is cast to int and looked up in ModelWavelengths. A pixel that
                            // is not found gives -1, which the bounds check below rejects.
                            newSR.FirstPixel = Array.IndexOf(currentModel.ModelWavelengths, (int)currentModel.huntingResults[aReferenceValue][r].Pixel);

                            r++;
                            // Walks forward to the first entry at or below the threshold, or to
                            // the last entry. In the example this stops at entry 3, giving the
                            // range entry 0 to entry 3. The for loop then resumes at entry 4 and
                            // yields entry 3 to entry 5.
                            while (r < r2Values.Length - 1 && r2Values[r] > minR2)
                            {
                                r++;
                            }
                            newSR.LastPixel = Array.IndexOf(currentModel.ModelWavelengths, (int)currentModel.huntingResults[aReferenceValue][r].Pixel);

                            // A range is kept only if both ends fall strictly inside these limits,
                            // so a range touching the outer pixels is dropped rather than clipped.
                            if (newSR.FirstPixel > 39 && newSR.LastPixel < 272) //disallow ranges outside of this area
                            {
                                srs.Add(newSR);
                            }
                        }
                    }

                    //If there are two contiguous models, merge them.
                    var mergedRanges = new List<Data.SpectraRange>();
                    for (int r = 0; r < srs.Count; r++)
                    {
                        // When a range ends exactly where the next begins, the next one inherits
                        // this start and this one is dropped. Chains collapse, so the example's
                        // two ranges become entry 0 to entry 5. Ranges that merely overlap are
                        // kept apart.
                        if (r < srs.Count - 1 && srs[r].LastPixel == srs[r + 1].FirstPixel)
                        {
                            srs[r + 1].FirstPixel = srs[r].FirstPixel;
                        }
                        else
                        {
                            mergedRanges.Add(srs[r]);
                        }
                    }

                    currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges = mergedRanges;
                }
                else
                {
                    // With the slider disabled, hunt results are ignored and the row loses all its
                    // ranges.
                    currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges.Clear();
                }

                if (currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges.Count == 0)
                {
                    // A row is never left without ranges: one range built from the row itself is
                    // added when none remain.
                    currentModel.SpectraRangeRows[aReferenceValue].SpectraRanges.Add(new Data.SpectraRange(currentModel.SpectraRangeRows[aReferenceValue]));
                }

                SyncModelSpectraGridWithModel();
                gridModelSpectra.ClearSelection();
            }
        }

        private void panel2_Resize(object sender, EventArgs e)
        {
            // When the hunt panel is dragged narrower than 263 pixels, it is restored to 263,
            // hidden, and the spectra graph is redrawn without it.
            if (pnlWavelengthHunt.Width < 263)
            {
                pnlWavelengthHunt.Width = 263;
                HideWavelengthHuntDialog();
                RenderSpectraGraph();
            }
        }

        private void trkMinimumR2_ValueChanged(object sender, EventArgs e)
        {
            // Changes are ignored while the slider is hidden, while ignoreSuggestSpectraR2Change
            // is set, or when no reference value is chosen.
            if (!trkMinimumR2.Visible)
            {
                return;
            }
            if (ignoreSuggestSpectraR2Change)
            {
                return;
            }
            if (cboHuntingReferenceValues.SelectedIndex == -1)
            {
                return; //No reference value.
            }
            // The slider works in hundredths: a value of 75 gives 0.75, and 70 shows as "0.7"
            // under the "0.##" format.
            float newR2 = (float)trkMinimumR2.Value / 100F;
            currentModel.SelectedSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] = newR2;
            // The threshold is stored on the row because ApplyHuntResults reads
            // WavelengthHuntMinimumR2 from there.
            currentModel.SpectraRangeRows[cboHuntingReferenceValues.SelectedIndex].WavelengthHuntMinimumR2 = newR2;
            lblMinimumR2Value.Text = newR2.ToString("0.##");

            ApplyHuntResults(cboHuntingReferenceValues.SelectedIndex);
            // The hunting combo index is also used as the grid row index, so the matching spectra
            // row is selected after the ranges are rebuilt.
            gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;
            RenderSpectraGraph();
        }


    }
}
