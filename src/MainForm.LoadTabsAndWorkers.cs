/*
 * Handles the main form's tab switching, startup, the background search and build workers, and the
 * model-analysis charts. At load, the form opens a model file passed in through activation
 * arguments or draws an empty spectra graph. It also reads three colour ramps from bitmaps,
 * removes leftover temp folders and wires up two handlers. The search worker runs the wavelength
 * hunt off the UI thread, then marshals back to swap the search tab for the editing tabs and seed
 * the R2 defaults. The build worker stores its output in the shared results field, which
 * UpdateCharts reads together with userSelectedPCs. UpdateCharts refills the RMSEC, RMSECV,
 * CVPRESS and PRESS fields that the max-error slider handler redraws from.
 */
using System;
using System.Linq;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using ModelBuilder.Controls;
using ModelBuilder.Data;
using System.Deployment.Application;
using ModelBuilder.Utils;
using System.Drawing.Drawing2D;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        #region Tab Page Syncing, Saving

        /// <summary>
        /// Shows the menu for the newly selected tab, then runs any work needed on leaving the
        /// previous tab, tracked in previousTabPage. The tab control stays disabled with a wait
        /// cursor throughout, so a second tab click cannot re-enter this handler while the grids
        /// sync.
        /// </summary>
        private void tcModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            tcModel.Enabled = false;
            this.UseWaitCursor = true;
            // DoEvents lets the disabled tab control and the wait cursor repaint before the slower
            // sync work below runs on the UI thread.
            Application.DoEvents();

            // Display the appropriate menu for the selected tab page.
            mnuTrainingSetMenu.Visible = false;            
            mnuModelSpectra.Visible = false;
            mnuReferenceValueMenu.Visible = false;
            mnuDeviceViewMenu.Visible = false;

            // At most one menu is shown; tabs not listed here leave all four menus hidden.
            if (tcModel.SelectedTab == tpReferenceValues)
            {                
                mnuReferenceValueMenu.Visible = true;
            }
            else if (tcModel.SelectedTab == tpTrainingSet)
            {                
                mnuTrainingSetMenu.Visible = true;                
            }
            else if (tcModel.SelectedTab == tpModelSpectra)
            {                
                mnuModelSpectra.Visible = true;                
            }
            else if (tcModel.SelectedTab == tpDeviceView)
            {                
                mnuDeviceViewMenu.Visible = true;                
            }

            Application.DoEvents();

            picSpectraGraph.Invalidate();
            
            // previousTabPage still holds the tab being left, so edits made on it are applied
            // before it is replaced below.
            if (previousTabPage == tpReferenceValues)
            {
                ApplyReferenceValueGridChanges();
                SyncModelSpectraGridWithModel(); // Always Sync after changeing options since the Model could have been built               
            }
            else if (previousTabPage == tpModelSpectra)
            {                
                HideWavelengthHuntDialog();
            }
            // Must be updated after the leave-handling above; updating it first would make the
            // next switch treat the new tab as the one being left.
            previousTabPage = tcModel.SelectedTab;
            
            tcModel.Enabled = true;
            this.UseWaitCursor = false;
            this.Cursor = Cursors.Default;
            Application.DoEvents();
        }

        /// <summary>
        /// Shows a tooltip with the label and first Y value of the data point under the mouse,
        /// placed 25 pixels right of and above the cursor. MouseMove can fire repeatedly without
        /// real movement, so the last position is cached in prevPosition and an unchanged position
        /// returns early, which keeps the tooltip from being cleared and redrawn.
        /// </summary>
        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.Location;
            if (prevPosition.HasValue && currentPosition == (Point)prevPosition)
                return;

            // Clears the previous tooltip before hit testing, so moving off every point leaves no
            // stale tooltip.
            tooltip.RemoveAll();
            prevPosition = currentPosition;
            var hits = ((Chart)sender).HitTest(currentPosition.X, currentPosition.Y, false, ChartElementType.DataPoint);
           
            foreach (var result in hits)
            {
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    var prop = result.Object as DataPoint;
                    if (prop != null)
                    {
                        var yAxis = result.ChartArea.AxisY.ValueToPixelPosition(prop.YValues[0]);

                        tooltip.Show(prop.AxisLabel + "\r\n" + prop.YValues[0].ToString("#.####"), (Chart)sender, currentPosition.X + 25, currentPosition.Y - 25);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once at startup. When the app is launched with activation data whose first argument
        /// points to an existing .modelbuilder file, that file is loaded. Otherwise the spectra
        /// graph is drawn empty with zoom 1 and no pan offset. Both paths then build the colour
        /// ramps, delete temp folders and attach handlers.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            this.saveModelDialog.Filter = @"F-751 Model Builder Files (*.modelBuilder) | *.modelBuilder";

            if (System.AppDomain.CurrentDomain.SetupInformation.ActivationArguments != null &&
               System.AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData != null)
            {
                // The first argument arrives as a URI string, so it is parsed into a Uri and its
                // LocalPath is used as the file system path.
                string[] args = System.AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData;
                if (args.Length > 0)
                {
                    string path = args[0];
                    Uri fileUrl = new Uri(path);

                    // The extension check ignores case, so "Model.MODELBUILDER" is accepted as
                    // well as "model.modelbuilder".
                    if (System.IO.File.Exists(fileUrl.LocalPath) &&
                        System.IO.Path.GetExtension(fileUrl.LocalPath).ToLower().Equals(".modelbuilder",
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The form is disabled during the load so no input reaches it while the
                        // file is being read.
                        this.Enabled = false;
                        this.Cursor = Cursors.WaitCursor;
                        LoadFilePath(fileUrl.LocalPath);                        
                        this.Cursor = Cursors.Default;
                        this.Enabled = true;
                    }
                }
            }
            else
            {
                RenderSpectraGraph();
                picSpectraGraph.Zoom = 1d;
                picSpectraGraph.currentY = 0;
                picSpectraGraph.currentX = 0;
            }

            // Each ramp is one Color per pixel column, sampled from row 1 of the bitmap. A
            // 256-pixel-wide bitmap gives a 256-entry array indexed left to right, so each bitmap
            // must be at least 2 pixels tall.
            Bitmap b = Properties.Resources.blazeImage;
            blaze = new Color[b.Width];

            for (int i = 0; i < b.Width; i++)
            {
                blaze[i] = b.GetPixel(i, 1);
            }

            Bitmap b2 = Properties.Resources.gradient1;
            blaze2 = new Color[b2.Width];
            for (int i = 0; i < b2.Width; i++)
            {
                blaze2[i] = b2.GetPixel(i, 1);
            }

            Bitmap b3 = Properties.Resources.blaze_proportional;
            blaze3 = new Color[b3.Width];
            for (int i = 0; i < b3.Width; i++)
            {
                blaze3[i] = b3.GetPixel(i, 1);
            }
            
           

            // Removes every "TEMP_*" folder under the application base directory. A folder that
            // cannot be deleted, for example because it is locked, is skipped silently so that
            // startup continues.
            string[] strDirs = System.IO.Directory.GetDirectories(System.AppDomain.CurrentDomain.BaseDirectory, "TEMP_*");

            foreach (string strD in strDirs)
            {
                try
                {
                    System.IO.Directory.Delete(strD, true);
                }
                catch (Exception eX)
                {

                }
            }


            // Attached here rather than earlier, so the slider's redraw only runs once the form
            // has loaded.
            trkMaxError.ValueChanged += new EventHandler(trkMaxError_ValueChanged);

            saveModelDialog.FileOk += new CancelEventHandler(saveModelDialog_FileOk);
        }
        #endregion

        #region Training Set

        /// <summary>
        /// Redraws the scores graph from the RMSEC, RMSECV, CVPRESS and PRESS fields last filled by
        /// UpdateCharts. This call uses the four-argument SetupScoresGraph, without the best-PC
        /// value.
        /// </summary>
        void trkMaxError_ValueChanged(object sender, EventArgs e)
        {
            SetupScoresGraph(RMSEC, RMSECV, CVPRESS, PRESS);
        }

        /// <summary>
        /// Restores the SizeAll cursor on the spectra graph when a key is released.
        /// </summary>
        private void picSpectraGraph_KeyUp(object sender, KeyEventArgs e)
        {
            picSpectraGraph.Cursor = Cursors.SizeAll;
        }
        #endregion

        #region Model Analysis

        /// <summary>
        /// Fills the shared error arrays for one reference value and redraws every analysis chart
        /// for the chosen PC count. Passing -1 means no reference value is selected, and nothing is
        /// redrawn.
        /// </summary>
        private void UpdateCharts(int aReferenceValue)
        {
            if (aReferenceValue == -1) return;

            // The four arrays are sized from the result count, while the loop below runs up to the
            // largest PrincipleComponents value. Results must therefore be ordered by PC count
            // starting at 1: entry i-1 holds the i-PC model, so PC 3 is at index 2.
            RMSEC = new float[results[aReferenceValue].Count()];
            RMSECV = new float[results[aReferenceValue].Count()];
            CVPRESS = new float[results[aReferenceValue].Count()];
            PRESS = new float[results[aReferenceValue].Count()];

            int bestPC = -1;

            // The last result flagged IsBest sets bestPC as a 1-based PC count.
            for (int i = 1; i <= results[aReferenceValue].Max(x => x.PrincipleComponents); i++)
            {
                if (results[aReferenceValue][i - 1].IsBest)
                {
                    bestPC = i;
                }

                RMSEC[i - 1] = (float)results[aReferenceValue][i - 1].RMSEC;
                RMSECV[i - 1] = (float)results[aReferenceValue][i - 1].RMSECV;
                CVPRESS[i - 1] = (float)results[aReferenceValue][i - 1].CVPRESS;
                PRESS[i - 1] = (float)results[aReferenceValue][i - 1].PRESS;
            }

            // A user's PC choice overrides the computed best, and -1 means no choice was made. For
            // example, with IsBest on PC 4 and userSelectedPCs holding 2, the charts use index 1.
            if (userSelectedPCs[aReferenceValue] != -1)
            {
                bestPC = userSelectedPCs[aReferenceValue];
            }

            // A value of 0 is raised to 1 so that bestPC - 1 below indexes the first result.
            if (bestPC == 0)
            {
                bestPC = 1;
            }

            SetupExplainedVarianceGraph(RMSEC, RMSECV, CVPRESS, PRESS, bestPC);

            SetupRootMeanSquareErrorGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);

            SetupModelLinearityGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);
            
            // The per-PC graphs read predictions, coefficients and weights from the single result
            // at index bestPC - 1.
            SetupPredictionErrorGraph(this.results[aReferenceValue][bestPC - 1].PredictedValues, this.results[aReferenceValue][bestPC - 1].CVPredictedValues, this.results[aReferenceValue][bestPC - 1].ReferenceValues);

            SetupRPDGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);

            SetupScoresGraph(RMSEC, RMSECV, bestPC, CVPRESS, PRESS);

            SetupRegressionCoefficientsGraph(this.results[aReferenceValue][bestPC - 1].Wavelengths, this.results[aReferenceValue][bestPC - 1].RegressionCoefficients.ToArray(), this.results[aReferenceValue][bestPC - 1].PrincipleComponentRegressionCoefficients);
            SetupWavelengthInfluenceGraph(this.results[aReferenceValue][bestPC - 1].Wavelengths, this.results[aReferenceValue][bestPC - 1].RegressionCoefficientWeights);
        }

        #endregion

        #region Spectra Search

        /// <summary>
        /// Handles some of the heavy lifting at search time.
        /// </summary>
        private void searchSpectraBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread, so every control access is marshalled to the UI
            // thread with Invoke. The slow wavelength hunt between the two Invoke calls runs off
            // the UI thread.
            this.Invoke((MethodInvoker)delegate
            {
                pbSearchProgress.Value = 0;
                HideWavelengthHuntDialog();
            });

            // New hunting feauture
            currentModel.huntingResults = SearchSpectra.WavelengthHunt(currentModel);           
                
            // Everything below runs on the UI thread after the hunt, so this block blocks the UI
            // until it finishes.
            this.Invoke((MethodInvoker)delegate
            {
                lblSearchStatus.Text = "Search Complete!";
                btnCancelSearch.Enabled = false;
                pbSearchProgress.Invalidate();
                pbSearchProgress.Refresh();
                btnCancelSearch.Invalidate();
                btnCancelSearch.Refresh();
                lblSearchStatus.Invalidate();
                lblSearchStatus.Refresh();
                tpSearch.Invalidate();
                tpSearch.Refresh();

                // 25 passes of DoEvents plus a 50 ms sleep give about 1.25 seconds for "Search
                // Complete!" to paint before the search tab is removed.
                for (int i = 0; i < 25; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                // The search tab is swapped out and the four editing tabs are re-added in a fixed
                // order, then the model spectra tab is selected.
                tcModel.TabPages.Remove(tpSearch);

                tcModel.TabPages.Add(tpTrainingSet);
                tcModel.TabPages.Add(tpReferenceValues);
                tcModel.TabPages.Add(tpModelSpectra);
                tcModel.TabPages.Add(tpDeviceView);                
                gridModelSpectra.ClearSelection();
                tcModel.SelectTab(tpModelSpectra);

                for (int i = 0; i < 25; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                SyncModelSpectraGridWithModel();

                this.cboHuntingReferenceValues.Items.Clear();

                // Sets default R-2 levels for each reference value.
                foreach (var item in currentModel.KnownValueColumns)
                {
                    this.cboHuntingReferenceValues.Items.Add(item.Title);
                }

                // A row click before any hunt leaves the slider disabled; the new results apply all the same.
                trkMinimumR2.Enabled = true;
                // Each reference value's row starts at a minimum R2 of 0.15 before its hunt
                // results are applied. This indexes SpectraRangeRows by reference value position,
                // so there must be at least one row per known value column.
                for (int j = 0; j < currentModel.KnownValueColumns.Count; j++)
                {
                    currentModel.SpectraRangeRows[j].WavelengthHuntMinimumR2 = 0.15f;
                    ApplyHuntResults(j);
                }

                // Both lists are rebuilt in step, with one entry per hunt result set, so an index
                // i refers to the same reference value in each.
                currentModel.DefaultSuggestSpectraR2s.Clear();
                currentModel.SelectedSuggestSpectraR2s.Clear();
                for (int i = 0; i < currentModel.huntingResults.Length; i++)
                {                    
                    // The suggested R2 lies three quarters of the way from the lowest positive R2
                    // to the highest. For example, a minimum of 0.2 and a maximum of 0.6 give a
                    // range of 0.4 and a suggestion of 0.4 * 0.75 + 0.2 = 0.5.
                    double minimum = 0, max = 0, range = 0, suggestedR2 = 0;
                    try
                    {
                        minimum = currentModel.huntingResults[i].Where(o => o.R2 > 0).Min(r => r.R2);
                        max = currentModel.huntingResults[i].Max(r => r.R2);
                        range = max - minimum;
                        suggestedR2 = range * 0.75d + minimum;
                    }
                    catch (Exception ex)
                    {
                        // Min and Max throw when no R2 is positive or the result set is empty, and
                        // that case falls back to a suggestion of 0.
                        minimum = 0;
                        max = 0;
                        range = 0;
                        suggestedR2 = 0;
                    }

                    currentModel.DefaultSuggestSpectraR2s.Add(suggestedR2);
                    // -1 is stored for every reference value here, so no user-chosen R2 exists yet
                    // after a fresh hunt.
                    currentModel.SelectedSuggestSpectraR2s.Add(-1d);
                }

                 
                ShowWavelengthHuntDialog();
                cboHuntingReferenceValues.SelectedIndex = 0;

                // Selecting the first reference value above disables the R2 slider when its hunt
                // found no usable R2, so the user is warned.
                if (!trkMinimumR2.Enabled)
                {
                    MessageBox.Show("ModelBuilder was unable to find a linear correlation between the spectra and your reference values.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                try
                {
                    // The suggestion is scaled to the slider's integer range, so 0.5 becomes 50. A
                    // value outside the slider's limits, or an empty list, throws, and the slider
                    // is then left as it is.
                    trkMinimumR2.Value = (int)(currentModel.DefaultSuggestSpectraR2s[0] * 100.0d);
                }
                catch
                {
                }
                
                // Selecting the first grid row before rendering makes the graph draw that row's
                // range.
                this.gridModelSpectra.Rows[0].Selected = true;
                RenderSpectraGraph();

                for (int i = 0; i < 25; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                // These controls are re-enabled only at the very end, after the tabs, grid and
                // dialog are all in their new state.
                mnuToolbar.Enabled = true;
                tcModel.Enabled = true;
                picSpectraGraph.Enabled = true;
            });

            
        }
        #endregion

        #region Build Model

        /// <summary>
        /// Handles some of the heavy lifting at build time.
        /// </summary>
        private void buildProcessBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread. The progress bar reset is marshalled through Invoke,
                // while BuildModel runs off the UI thread and its output replaces the shared
                // results field.
                this.Invoke((MethodInvoker)delegate
                {
                    buildProgress.Value = 0;
                });

                results = BuildModel();


                // Only the first reference value's results decide whether the build found a good fit.
                int referenceValueIndex = 0;
                float[] RMSEC = new float[results[referenceValueIndex].Count()];
                float[] RMSECV = new float[results[referenceValueIndex].Count()];

                int bestPC = -1;
                bool hasGoodFit = false;
                // hasGoodFit becomes true as soon as any PC count has a cross-validated goodness
                // of fit above 0.5, and stays true after that. For example, values of 0.3, 0.55
                // and 0.4 give true.
                for (int i = 1; i <= results[referenceValueIndex].Max(x => x.PrincipleComponents); i++)
                {
                    if (!hasGoodFit) hasGoodFit = results[referenceValueIndex][i - 1].CVGoodnessOfFit > 0.5;
                    if (results[referenceValueIndex][i - 1].IsBest)
                    {
                        bestPC = i;
                    }

                    RMSEC[i - 1] = (float)results[referenceValueIndex][i - 1].RMSEC;
                    RMSECV[i - 1] = (float)results[referenceValueIndex][i - 1].RMSECV;
                }

                // buildWorker_RunWorkerCompleted shows the results; it warns when no PC count has a
                // good fit.
                e.Result = hasGoodFit;
                
            }
            catch (Exception X)
            {
                // On any build failure, the UI is put back on its thread to the editing layout:
                // the build tab is removed, the four editing tabs are re-added, and an existing
                // analysis tab is removed so that no partial results can be viewed. The error
                // message is then shown, and e.Result is left unset.
                this.Invoke((MethodInvoker)delegate
                {
                    
                    tcModel.TabPages.Remove(tpBuild);
                    System.Windows.Forms.Application.DoEvents();
                    tcModel.TabPages.Add(tpTrainingSet);
                    tcModel.TabPages.Add(tpReferenceValues);
                    tcModel.TabPages.Add(tpModelSpectra);
                    tcModel.TabPages.Add(tpDeviceView);
                    if (tcModel.TabPages.Contains(tpModelAnalysis))
                    {
                        tcModel.TabPages.Remove(tpModelAnalysis);                        
                    }                
                    tcModel.SelectTab(tpTrainingSet);
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Application.DoEvents();
                    tcModel.Refresh();
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Application.DoEvents();

                    btnCancel.Enabled = false;
                    this.UseWaitCursor = false;
                    mnuToolbar.Enabled = true;
                    tcModel.Enabled = true;
                    picSpectraGraph.Enabled = true;
                });
                MessageBox.Show("Fatal error building model.\n\nError: " + X.Message, "Model Builder");
            }
        }
        #endregion
         
        #region Graph UI (PC algorithm graphing, RC, and Wavlength influence graphing)

        /// <summary>
        /// Draws the final regression coefficients as a blue line, plus one line per principal
        /// component when chkDrawPrincipleComponents is checked. Points are plotted at their array
        /// index, and each slot [i, i+1) carries a custom label with that wavelength, so the
        /// spacing stays even whatever the wavelength gaps are. Each PC array must have at least as
        /// many entries as aValues.
        /// </summary>
        private void SetupRegressionCoefficientsGraph(float[] aWavelengths, double[] aValues, List<double[]> aPrincipleComponentReCos)
        {
            chartRegressionCoefficients.Series.Clear();
            chartRegressionCoefficients.Titles.Clear();
            chartRegressionCoefficients.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartRegressionCoefficients.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartRegressionCoefficients.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartRegressionCoefficients.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartRegressionCoefficients.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartRegressionCoefficients.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartRegressionCoefficients.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartRegressionCoefficients.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";


            Series regressionCoefficientSeries = new Series("Regression Coefficients");
            regressionCoefficientSeries.ChartType = SeriesChartType.Line;
            regressionCoefficientSeries.Color = Color.FromArgb(255, Color.Blue);
            regressionCoefficientSeries.MarkerStyle = MarkerStyle.Circle;
            regressionCoefficientSeries.MarkerSize = 3;
            regressionCoefficientSeries.BorderWidth = 3;
            regressionCoefficientSeries.MarkerColor = Color.Blue;

            Series barsSeries = new Series("Bars");
            barsSeries.IsVisibleInLegend = false;
            barsSeries.Color = Color.FromArgb(64, Color.Silver);
            
            chartRegressionCoefficients.Series.Add(regressionCoefficientSeries);           

            List<Series> principleComponentSeries = new List<Series>();
            for (int i = 0; i < aPrincipleComponentReCos.Count; i++)
            {
                float pc = (i + 1);                
                Series pcLine = new Series("PC " + pc);
                pcLine.ChartType = SeriesChartType.Line;
                pcLine.MarkerStyle = MarkerStyle.Circle;
                // Higher PC numbers get lower brightness and less transparency. PC 3 gives 3/12 =
                // 0.25, so a brightness of 0.75 and an alpha of 255 - 24 = 231. PC 12 and above
                // give a brightness of 0 and full opacity, while the 0.01 floor keeps the
                // brightness at most 0.99.
                float colorBrightness = 1.0f - Math.Max(Math.Min(pc / 12.0f, 1.0f), 0.01f);
                pcLine.Color = Color.FromArgb(255 - (int)(32 * colorBrightness), getColorForBrightness3(colorBrightness));
                pcLine.BorderWidth = 2;
                pcLine.MarkerSize = 2;
                principleComponentSeries.Add(pcLine);
                // Points are added to every PC series below, but only series added to the chart
                // here are drawn.
                if (chkDrawPrincipleComponents.Checked) chartRegressionCoefficients.Series.Add(pcLine);
            }

            chartRegressionCoefficients.ChartAreas[0].AxisX.CustomLabels.Clear();
            for (int i = 0; i < aValues.Length; i++)
            {
                for (int pc = 0; pc < principleComponentSeries.Count; pc++)
                {
                    principleComponentSeries[pc].Points.AddXY(i, aPrincipleComponentReCos[pc][i]);
                }

                regressionCoefficientSeries.Points.AddXY(i, aValues[i]);
                barsSeries.Points.AddXY(aWavelengths[i], aValues[i]);
                barsSeries.Points.AddXY(i, aValues[i]);
                chartRegressionCoefficients.ChartAreas[0].AxisX.CustomLabels.Add(i, i + 1, aWavelengths[i].ToString());
            }

            chartRegressionCoefficients.ChartAreas[0].AxisX.Title = "Wavelength";
            chartRegressionCoefficients.ChartAreas[0].AxisY.Title = "Regression Coefficient Value";

            // -1 and the wavelength count leave one empty slot on each side of the index-based
            // points.
            chartRegressionCoefficients.ChartAreas[0].AxisX.Minimum = -1;
            chartRegressionCoefficients.ChartAreas[0].AxisX.Maximum = aWavelengths.Count();
            // The Y range comes only from the final coefficients, so PC lines that go beyond it
            // are drawn outside the visible range.
            chartRegressionCoefficients.ChartAreas[0].AxisY.Minimum = aValues.Min();
            chartRegressionCoefficients.ChartAreas[0].AxisY.Maximum = aValues.Max();
            chartRegressionCoefficients.ChartAreas[0].AxisX.LabelStyle.Enabled = false;
            chartRegressionCoefficients.ChartAreas[0].AxisX.LabelStyle.Format = "#.## nm";
        }

        /// <summary>
        /// Draws one column per wavelength, plotted at its index with a custom wavelength label
        /// rounded to a whole number. Each column is coloured by its value relative to the largest
        /// value, and the Y axis is formatted as a percentage.
        /// </summary>
        private void SetupWavelengthInfluenceGraph(float[] aWavelengths, double[] aValues)
        {
            chartWavelengthInfluence.Series.Clear();
            chartWavelengthInfluence.Titles.Clear();
            chartWavelengthInfluence.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartWavelengthInfluence.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartWavelengthInfluence.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartWavelengthInfluence.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartWavelengthInfluence.Legends[0].Enabled = false;
            chartWavelengthInfluence.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartWavelengthInfluence.ChartAreas[0].AxisY.LabelStyle.Format = "##.##%";
            chartWavelengthInfluence.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartWavelengthInfluence.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";


            Series wavelengthInfOrElevAwesomeness = new Series("Wavelength Influence");
            wavelengthInfOrElevAwesomeness.ChartType = SeriesChartType.Column;
            wavelengthInfOrElevAwesomeness.Color = Color.FromArgb(255, Color.Blue);
            wavelengthInfOrElevAwesomeness.MarkerStyle = MarkerStyle.None;
            wavelengthInfOrElevAwesomeness.MarkerSize = 2;
            wavelengthInfOrElevAwesomeness.BorderWidth = 2;
            wavelengthInfOrElevAwesomeness.MarkerColor = Color.Blue;

            chartWavelengthInfluence.Series.Add(wavelengthInfOrElevAwesomeness);
            chartWavelengthInfluence.ChartAreas[0].AxisX.CustomLabels.Clear();
            for (int i = 0; i < aValues.Length; i++)
            {
                wavelengthInfOrElevAwesomeness.Points.AddXY(i, aValues[i]);
                // The colour input is the value divided by the largest value: with a maximum of
                // 0.8, a value of 0.2 maps to 0.25 and the largest column to 1.0.
                wavelengthInfOrElevAwesomeness.Points[wavelengthInfOrElevAwesomeness.Points.Count() - 1].Color = getColorForBrightness((float)(aValues[i] / aValues.Max()));
                chartWavelengthInfluence.ChartAreas[0].AxisX.CustomLabels.Add(i, i + 1, aWavelengths[i].ToString("##"));
            }

            chartWavelengthInfluence.ChartAreas[0].AxisX.Title = "Wavelength";
            chartWavelengthInfluence.ChartAreas[0].AxisY.Title = "Regression Coefficient * (Spectra Avg / Standard Deviation)";

            chartWavelengthInfluence.ChartAreas[0].AxisX.Minimum = -1;
            chartWavelengthInfluence.ChartAreas[0].AxisX.Maximum = aWavelengths.Count();
            chartWavelengthInfluence.ChartAreas[0].AxisY.Minimum = aValues.Min();
            chartWavelengthInfluence.ChartAreas[0].AxisY.Maximum = aValues.Max();
            chartWavelengthInfluence.ChartAreas[0].AxisX.LabelStyle.Enabled = false;
            chartWavelengthInfluence.ChartAreas[0].AxisX.LabelStyle.Format = "#.## nm";
        }

        #endregion
    }
}
