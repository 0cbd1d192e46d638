/*
 * Builds three charts from the per-component model results: a ratio of reference-value spread to
 * standard error, a scatter of specimen scores on two chosen components, and the percent of PRESS
 * explained by each component count. Each method clears its chart's series, fills new series from
 * the arrays or from results, fixes the axis ranges and then marks the selected component. In the
 * ratio and variance charts the mark is a translucent band series, plus larger markers with value
 * labels on the two line series. All three read results through
 * cboAnalysisReferenceValues.SelectedIndex and treat the selected component number as 1-based. The
 * scores chart also keeps lastSelectedPCForScoresGraph so that it can be redrawn without a
 * component number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using ModelBuilder.Utils;
using System.Security.Cryptography;
using System.Security.Principal;

using Series = System.Windows.Forms.DataVisualization.Charting.Series;
using ChartArea = System.Windows.Forms.DataVisualization.Charting.ChartArea;
using TextAnnotation = System.Windows.Forms.DataVisualization.Charting.TextAnnotation;
using Legend = System.Windows.Forms.DataVisualization.Charting.Legend;
using LineAnnotation = System.Windows.Forms.DataVisualization.Charting.LineAnnotation;
using LegendCellType = System.Windows.Forms.DataVisualization.Charting.LegendCellType;
using TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation;
using LegendItem = System.Windows.Forms.DataVisualization.Charting.LegendItem;
using Title = System.Windows.Forms.DataVisualization.Charting.Title;
using DataPoint = System.Windows.Forms.DataVisualization.Charting.DataPoint;
using Axis = System.Windows.Forms.DataVisualization.Charting.Axis;
using ChartElementPosition = System.Windows.Forms.DataVisualization.Charting.ElementPosition;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        #region Private Methods

        /// <summary>
        /// Draws the ratio chart with one point per component, and the count of components is taken
        /// from aRMSEC_PCs.Length. For every index below that length, results for the current
        /// reference value must hold an entry.
        /// </summary>
        private void SetupRPDGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS)
        {
            // Series are rebuilt on every call, so earlier points and per-point styles are dropped
            // first.
            chartRPD.Series.Clear();

            chartRPD.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartRPD.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

            chartRPD.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartRPD.ChartAreas[0].AxisY.MinorGrid.Enabled = false;

            chartRPD.Legends[0].HeaderSeparator = System.Windows.Forms.DataVisualization.Charting.LegendSeparatorStyle.DoubleLine;

            System.Windows.Forms.DataVisualization.Charting.Series userSelection = new System.Windows.Forms.DataVisualization.Charting.Series("User Selection");
            System.Windows.Forms.DataVisualization.Charting.Series prediction = new System.Windows.Forms.DataVisualization.Charting.Series("Prediction");
            System.Windows.Forms.DataVisualization.Charting.Series crossValidation = new System.Windows.Forms.DataVisualization.Charting.Series("Cross Validation");

            prediction.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            prediction.Color = Color.FromArgb(196, System.Drawing.Color.Blue);

            crossValidation.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            crossValidation.Color = Color.FromArgb(196, System.Drawing.Color.Red);

            chartRPD.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartRPD.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";

            chartRPD.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartRPD.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            // The numerator is one value for the whole chart: the standard deviation of the
            // reference values stored with the selected component's result.
            float standardDev = MathUtils.StandardDeviation(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues.ToArray());

            float maxYValue = 0.0f;

            for (int index = 0; index < aRMSEC_PCs.Length; ++index)
            {
                // Each error is clamped into 0.001..0.999 before the division, which keeps it from
                // being zero and keeps the ratio from falling below the deviation itself. With a
                // deviation of 2.0, an error of 0.5 gives 4.0, an error of 1.5 is cut to 0.999 and
                // gives about 2.002, and an error of 0 becomes 0.001 and gives 2000.
                prediction.Points.AddXY(index + 1, standardDev / Math.Max(Math.Min((double)results[cboAnalysisReferenceValues.SelectedIndex][index].StandardError, 0.999), 0.001));
                // One point is added per pass, so Points[index] is the point just added. maxYValue
                // keeps the highest value over both line series.
                if (prediction.Points[index].YValues[0] > maxYValue)
                {
                    maxYValue = (float)prediction.Points[index].YValues[0];
                }

                crossValidation.Points.AddXY(index + 1, standardDev / Math.Max(Math.Min((double)results[cboAnalysisReferenceValues.SelectedIndex][index].CVStandardError, 0.999), 0.001));
                if (crossValidation.Points[index].YValues[0] > maxYValue)
                {
                    maxYValue = (float)crossValidation.Points[index].YValues[0];
                }
            }

            // The band series gets one bar per component at 10% above the highest value. All bars
            // except the selected one are made transparent further down, which leaves a single
            // highlighted column.
            for (int index = 0; index < aRMSEC_PCs.Length; ++index)
            {
                userSelection.Points.AddXY(index + 1, maxYValue * 1.1);
            }

            // Components sit at x = 1..n, so a half-unit margin on each side keeps the end points
            // and their bands off the edge. With 5 components the axis runs from 0.5 to 5.5.
            chartRPD.ChartAreas[0].AxisX.Minimum = 0.5;
            chartRPD.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 0.5;
            chartRPD.ChartAreas[0].AxisX.IntervalOffset = 0.5;

            chartRPD.ChartAreas[0].AxisY.Minimum = 0;
            // The y maximum equals the band height, so the highlighted band reaches the top of the
            // plot.
            chartRPD.ChartAreas[0].AxisY.Maximum = maxYValue * 1.1;

            chartRPD.ChartAreas[0].AxisX.Title = "Principle Components";
            chartRPD.ChartAreas[0].AxisY.Title = "Error/Deviation Ratio";

            // The order of adding sets the indexes used below: Series[0] is the band, Series[1] is
            // prediction and Series[2] is cross validation.
            chartRPD.Series.Add(userSelection);
            chartRPD.Series.Add(prediction);
            chartRPD.Series.Add(crossValidation);

            // This is the colour of the whole series. The per-point colours set in the loop below
            // override it.
            chartRPD.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);

            for (int index = 0; index < aRMSEC_PCs.Length; ++index)
            {
                chartRPD.Series[1].Points[index].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chartRPD.Series[2].Points[index].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;

                // aSelectedPC counts from 1 and index from 0, so component 3 matches index 2.
                if (index == (aSelectedPC - 1))
                {
                    chartRPD.Series[1].Points[index].MarkerSize = 10;
                    chartRPD.Series[2].Points[index].MarkerSize = 10;
                    chartRPD.Series[0].Points[index].Color = Color.FromArgb(128, SystemColors.Highlight);
                    // Only the selected component gets value labels, written with two decimals in
                    // the colour of their own line.
                    chartRPD.Series[1].Points[index].Label = chartRPD.Series[1].Points[index].YValues[0].ToString("F2");
                    chartRPD.Series[1].Points[index].Font = new Font(chartRPD.Series[1].Points[index].Font.FontFamily, 8, FontStyle.Bold);
                    chartRPD.Series[1].Points[index].LabelForeColor = chartRPD.Series[1].Color;
                    chartRPD.Series[2].Points[index].Label = chartRPD.Series[2].Points[index].YValues[0].ToString("F2");
                    chartRPD.Series[2].Points[index].Font = new Font(chartRPD.Series[2].Points[index].Font.FontFamily, 8, FontStyle.Bold);
                    chartRPD.Series[2].Points[index].LabelForeColor = chartRPD.Series[2].Color;
                    chartRPD.Series[0].Points[index].LabelForeColor = Color.Black;
                }
                else
                {
                    // An alpha of 0 hides the band bar for every component that is not selected.
                    chartRPD.Series[0].Points[index].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartRPD.Series[1].Points[index].MarkerSize = 5;
                    chartRPD.Series[2].Points[index].MarkerSize = 5;
                }
            }
        }

        /// <summary>
        /// Redraws the scores chart for the component number stored by the last full call.
        /// </summary>
        private void SetupScoresGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, float[] aCVPRESS, float[] aPRESS)
        {
            SetupScoresGraph(aRMSEC_PCs, aRMSECV_PCs, lastSelectedPCForScoresGraph, aCVPRESS, aPRESS);
        }

        /// <summary>
        /// Rebuilds the component pickers and the scatter of specimen scores for the model with
        /// aSelectedPC components. Marker size comes from each specimen's scaled relative
        /// cross-validation error, and marker colour comes from its scaled reference value.
        /// </summary>
        private void SetupScoresGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS)
        {
            // updatingScoresPlot stays true while the pickers and series are rebuilt and is set
            // back to false at the end of the method.
            lastSelectedPCForScoresGraph = aSelectedPC;
            updatingScoresPlot = true;
            chartScores.Titles.Clear();
            chartScores.Series.Clear();

            chartScores.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartScores.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

            chartScores.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartScores.ChartAreas[0].AxisY.MinorGrid.Enabled = false;

            chartScores.Annotations.Clear();

            // The current picks are read before the lists are cleared. -1 means nothing is picked,
            // so PC1 falls back to the first item and PC2 to the second item when there is one.
            int lastPCIndex1 = lstPC1.SelectedIndex;
            int lastPCIndex2 = lstPC2.SelectedIndex;

            if (lastPCIndex1 == -1) lastPCIndex1 = 0;
            if (lastPCIndex2 == -1) lastPCIndex2 = lstPC2.Items.Count > 1 ? 1 : 0;

            // When both picks point at the first component, they are split into components 1 and 2
            // so that a component is not plotted against itself.
            if (lastPCIndex2 == 0 && lastPCIndex1 == 0)
            {
                lastPCIndex1 = 0;
                lastPCIndex2 = 1;
            }

            lstPC1.Items.Clear();
            lstPC2.Items.Clear();

            // The pickers offer only the components 1..aSelectedPC, shown as 1-based numbers.
            for (int lIndex = 0; lIndex < aSelectedPC; ++lIndex)
            {
                lstPC1.Items.Add(lIndex + 1);
                lstPC2.Items.Add(lIndex + 1);
            }

            // A remembered pick that is past the end of the shorter list falls back to the first
            // item. For example, picks 0 and 3 with aSelectedPC = 2 become 0 and 0.
            lstPC1.SelectedIndex = lastPCIndex1 >= lstPC1.Items.Count ? 0 : lastPCIndex1;
            lstPC2.SelectedIndex = lastPCIndex2 >= lstPC2.Items.Count ? 0 : lastPCIndex2;

            System.Windows.Forms.DataVisualization.Charting.Series scores = new System.Windows.Forms.DataVisualization.Charting.Series("Specimen Scores for Principle Components " + (lstPC1.SelectedIndex + 1) + " and " + (lstPC2.SelectedIndex + 1) + " (color denotes reference value, size of marker denotes error)");
            System.Windows.Forms.DataVisualization.Charting.Series standardSpectralFixed = new System.Windows.Forms.DataVisualization.Charting.Series("");
            System.Windows.Forms.DataVisualization.Charting.Series targetSpectralFixed = new System.Windows.Forms.DataVisualization.Charting.Series("");
            
            standardSpectralFixed.IsVisibleInLegend = false;
            targetSpectralFixed.IsVisibleInLegend = false;

            scores.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            scores.Color = Color.FromArgb(196, System.Drawing.Color.Blue);

            standardSpectralFixed.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            standardSpectralFixed.Color = Color.FromArgb(196, System.Drawing.Color.Black);

            targetSpectralFixed.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            targetSpectralFixed.Color = Color.FromArgb(196, System.Drawing.Color.Black);

            chartScores.ChartAreas[0].AxisY.ScaleView.Zoomable = true;

            List<double> pc1Scores = new List<double>(),
                pc2Scores = new List<double>(),
                absErr = new List<double>(),
                refVals = new List<double>();

            // The relative absolute error of each specimen is |reference - CV predicted| /
            // reference. A reference of 10 with a prediction of 8 gives 0.2. A reference of 0
            // gives infinity or NaN, and the checks below turn the result of that into 0.
            for (int sIndex = 0; sIndex < (results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues.Length); ++sIndex)
            {
                absErr.Add(Math.Abs((results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues[sIndex] -
                    results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].CVPredictedValues[sIndex]) /
                        results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues[sIndex]));
                refVals.Add(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues[sIndex]);
            }

            for (int sIndex = 0; sIndex < (results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues.Length); ++sIndex)
            {
                // The list indexes are 0-based component numbers, and they select the score
                // columns for each specimen row.
                pc1Scores.Add(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].Scores[sIndex, lstPC1.SelectedIndex]);
                pc2Scores.Add(results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].Scores[sIndex, lstPC2.SelectedIndex]);
            }


            for (int sIndex = 0; sIndex < (results[cboAnalysisReferenceValues.SelectedIndex][aSelectedPC - 1].ReferenceValues.Length); ++sIndex)                
            {
                // Min-max scaling puts the error into 0..1. With errors 0.1, 0.2 and 0.5, the
                // value 0.2 maps to (0.2-0.1)/0.4 = 0.25. If all errors are equal, 0/0 gives NaN,
                // which is reset to 0.
                double errPercent = (absErr[sIndex] - absErr.Min()) / (absErr.Max() - absErr.Min());
                if (double.IsInfinity(errPercent) || double.IsNaN(errPercent) || double.IsPositiveInfinity(errPercent) || double.IsNegativeInfinity(errPercent))
                    errPercent = 0;

                // The trackbar is a percentage, and specimens whose scaled error is above it are
                // left off the plot. A value of 100 keeps every specimen.
                if (errPercent <= trkMaxError.Value / 100.0)
                {
                        scores.Points.AddXY(pc1Scores[sIndex], pc2Scores[sIndex]);
                        // The marker size is 80 times the scaled error, never below 3. A scaled
                        // error of 0.25 gives 20, and 0.02 gives 1.6, which is raised to 3.
                        scores.Points[scores.Points.Count - 1].MarkerSize = (int)Math.Max(3, 80 * errPercent);
                        // The same variable is reused for the reference value scaled the same way.
                        // This fraction, not the error, picks the marker colour.
                        errPercent = (refVals[sIndex] - refVals.Min()) / (refVals.Max() - refVals.Min());
                        if (double.IsInfinity(errPercent) || double.IsNaN(errPercent) || double.IsPositiveInfinity(errPercent) || double.IsNegativeInfinity(errPercent))
                            errPercent = 0;

                        System.Drawing.Color s = getColorForBrightness3((float)errPercent);
                        // Only the RGB of the chosen colour is kept, with a fixed alpha of 200.
                        scores.Points[scores.Points.Count - 1].MarkerColor = Color.FromArgb(200, (int)s.R, (int)s.G, (int)s.B);
                } 
            }

            // The axis range comes from every specimen's scores, including those filtered out by
            // the trackbar. Moving the trackbar therefore does not rescale the plot.
            double minPC1 = MathUtils.Min(pc1Scores.ToArray());
            double maxPC1 = MathUtils.Max(pc1Scores.ToArray());
            double minPC2 = MathUtils.Min(pc2Scores.ToArray());
            double maxPC2 = MathUtils.Max(pc2Scores.ToArray());

            chartScores.ChartAreas[0].AxisX.Minimum = minPC1;
            chartScores.ChartAreas[0].AxisX.Maximum = maxPC1;
            chartScores.ChartAreas[0].AxisY.Minimum = minPC2;
            chartScores.ChartAreas[0].AxisY.Maximum = maxPC2;
            chartScores.ChartAreas[0].AxisY.LabelStyle.Format = "G4";

            chartScores.ChartAreas[0].AxisX.LabelStyle.Format = "G4";

            chartScores.Series.Add(scores);

            updatingScoresPlot = false;
        }

        /// <summary>
        /// Plots, for each number of components, how much of the first PRESS value has been
        /// removed, for both the cross-validation and the prediction PRESS arrays. aCVPRESS and
        /// aPRESS must be at least as long as aRMSEC_PCs.
        /// </summary>
        private void SetupExplainedVarianceGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, float[] aCVPRESS, float[] aPRESS, int aSelectedPC)
        {
            chartExplainedVariance.Series.Clear();

            chartExplainedVariance.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartExplainedVariance.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

            chartExplainedVariance.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartExplainedVariance.ChartAreas[0].AxisY.MinorGrid.Enabled = false;

            chartExplainedVariance.ChartAreas[0].AxisX2.MajorGrid.Enabled = false;
            chartExplainedVariance.ChartAreas[0].AxisX2.MinorGrid.Enabled = false;

            chartExplainedVariance.ChartAreas[0].AxisY2.MajorGrid.Enabled = false;
            chartExplainedVariance.ChartAreas[0].AxisY2.MinorGrid.Enabled = false;

            chartExplainedVariance.Legends[0].HeaderSeparator = System.Windows.Forms.DataVisualization.Charting.LegendSeparatorStyle.DoubleLine;
            System.Windows.Forms.DataVisualization.Charting.Series crossValidation = new System.Windows.Forms.DataVisualization.Charting.Series("CV Variance Explained");
            System.Windows.Forms.DataVisualization.Charting.Series prediction = new System.Windows.Forms.DataVisualization.Charting.Series("Variance Explained");
            System.Windows.Forms.DataVisualization.Charting.Series userSelection = new System.Windows.Forms.DataVisualization.Charting.Series("User Selection");

            crossValidation.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            crossValidation.Color = Color.FromArgb(196, System.Drawing.Color.Red);

            prediction.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            prediction.Color = Color.FromArgb(196, System.Drawing.Color.Blue);

            chartExplainedVariance.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartExplainedVariance.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";

            chartExplainedVariance.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartExplainedVariance.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";
            // The secondary y axis is hidden but still used: the band series is drawn against it.
            chartExplainedVariance.ChartAreas[0].AxisY2.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.False;

            List<float> predPerVarExp = new List<float>();
            List<float> cvPerVarExp = new List<float>();

            for (int sIndex = 0; sIndex < aRMSEC_PCs.Length; ++sIndex)
            {
                // The percentage is (PRESS[0] - PRESS[i]) / PRESS[0] * 100, clamped to -100..100.
                // PRESS[0] = 50 and PRESS[i] = 20 give 60. The first entry is always 0, and a
                // PRESS above the first one gives a negative value.
                cvPerVarExp.Add(Math.Max(-100f, Math.Min(100f, (aCVPRESS[0] - aCVPRESS[sIndex]) / aCVPRESS[0] * 100f)));
                predPerVarExp.Add(Math.Max(-100f, Math.Min(100f, (aPRESS[0] - aPRESS[sIndex]) / aPRESS[0] * 100f)));
            }

            for (int sIndex = 0; sIndex < aRMSEC_PCs.Length; ++sIndex)
            {
                crossValidation.Points.AddXY(sIndex + 1, cvPerVarExp[sIndex]);
                prediction.Points.AddXY(sIndex + 1, predPerVarExp[sIndex]);
                // Band bars have a height of 100 on the secondary axis, which runs from 0 to 100.
                // They fill the plot height even though the primary axis spans -100..100.
                userSelection.Points.AddXY(sIndex + 1, 100);
            }

            chartExplainedVariance.ChartAreas[0].AxisX.Minimum = 0.5;
            chartExplainedVariance.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 0.5;
            chartExplainedVariance.ChartAreas[0].AxisX.IntervalOffset = 0.5;

            chartExplainedVariance.ChartAreas[0].AxisY.Minimum = -100;
            chartExplainedVariance.ChartAreas[0].AxisY.Maximum = 100;

            chartExplainedVariance.ChartAreas[0].AxisX.Title = "Principle Components";
            chartExplainedVariance.ChartAreas[0].AxisY.Title = "Variance Explained";

            chartExplainedVariance.ChartAreas[0].AxisY2.Minimum = 0;
            chartExplainedVariance.ChartAreas[0].AxisY2.Maximum = 100;

            userSelection.YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;

            // In this chart Series[1] is cross validation and Series[2] is prediction, the reverse
            // of the ratio chart.
            chartExplainedVariance.Series.Add(userSelection);
            chartExplainedVariance.Series.Add(crossValidation);
            chartExplainedVariance.Series.Add(prediction);

            chartExplainedVariance.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);

            for (int index = 0; index < aRMSEC_PCs.Length; ++index)
            {
                chartExplainedVariance.Series[1].Points[index].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chartExplainedVariance.Series[2].Points[index].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;

                // As in the ratio chart, the selected component keeps its band and gets larger
                // markers with two-decimal labels, while the other components get transparent
                // bands and small markers.
                if (index == (aSelectedPC - 1))
                {
                    chartExplainedVariance.Series[1].Points[index].MarkerSize = 10;
                    chartExplainedVariance.Series[2].Points[index].MarkerSize = 10;
                    chartExplainedVariance.Series[0].Points[index].Color = Color.FromArgb(128, SystemColors.Highlight);
                    chartExplainedVariance.Series[1].Points[index].Label = chartExplainedVariance.Series[1].Points[index].YValues[0].ToString("F2");
                    chartExplainedVariance.Series[1].Points[index].Font = new Font(chartExplainedVariance.Series[1].Points[index].Font.FontFamily, 8, FontStyle.Bold);
                    chartExplainedVariance.Series[1].Points[index].LabelForeColor = chartExplainedVariance.Series[1].Color;
                    chartExplainedVariance.Series[2].Points[index].Label = chartExplainedVariance.Series[2].Points[index].YValues[0].ToString("F2");
                    chartExplainedVariance.Series[2].Points[index].Font = new Font(chartExplainedVariance.Series[2].Points[index].Font.FontFamily, 8, FontStyle.Bold);
                    chartExplainedVariance.Series[2].Points[index].LabelForeColor = chartExplainedVariance.Series[2].Color;

                }
                else
                {
                    chartExplainedVariance.Series[0].Points[index].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartExplainedVariance.Series[1].Points[index].MarkerSize = 5;
                    chartExplainedVariance.Series[2].Points[index].MarkerSize = 5;
                }
            }
        }

        #endregion
    }
}
