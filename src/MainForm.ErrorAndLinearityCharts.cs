using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Utils;

namespace ModelBuilder
{
    /// <summary>
    /// The main form that the user sees and interacts with.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Charting
        /// <summary>
        /// Generates and populates the prediction error graph using the given data.
        /// </summary>
        /// <param name="aPredictionValues"></param>
        /// <param name="aCVPredictionValues"></param>
        /// <param name="aReferenceValues"></param>
        private void SetupPredictionErrorGraph(float[] aPredictionValues, float[] aCVPredictionValues, float[] aReferenceValues)
        {
            PredictionErrorGraphPredictionValues = aPredictionValues;
            PredictionErrorGraphCVPredictionValues = aCVPredictionValues;
            PredictionErrorGraphReferenceValues = aReferenceValues;

            //add series and areas to chart
            chartPredictionError.Series.Clear();
            chartPredictionError.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartPredictionError.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartPredictionError.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartPredictionError.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            Series PredictionPointSeries = new Series("Full Training Set Prediction");
            Series CVPredictionPointSeries = new Series("Cross Validation Predicton");
            Series PerfectPredictionSeries = new Series("Perfect Prediction");
            Series ReferenceValueSeries = new Series("Reference Value");

            //add axises and titles to the chart
            chartPredictionError.Titles.Clear();
            chartPredictionError.ChartAreas[0].AxisX.Title = "Reference Values";
            chartPredictionError.ChartAreas[0].AxisY.Title = "Predicted Values";

            //set up series
            ReferenceValueSeries.IsVisibleInLegend = true;
            PerfectPredictionSeries.IsVisibleInLegend = true;

            //setup prediction series
            PredictionPointSeries.ChartType = SeriesChartType.Point;
            // Partly transparent markers keep overlapping full-set and CV points visible.
            PredictionPointSeries.Color = Color.FromArgb(196, Color.Blue);
            PredictionPointSeries.MarkerStyle = MarkerStyle.Circle;

            chartPredictionError.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            // "##.##" shows at most two decimals and forces no digits, so 0.5 is labelled ".5".
            chartPredictionError.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartPredictionError.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartPredictionError.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            //setup CV series
            CVPredictionPointSeries.ChartType = SeriesChartType.Point;
            CVPredictionPointSeries.MarkerStyle = MarkerStyle.Circle;
            CVPredictionPointSeries.Color = Color.FromArgb(196, Color.Red);

            //setup perfect prediction series
            PerfectPredictionSeries.ChartType = SeriesChartType.Line;
            PerfectPredictionSeries.Color = Color.Gray;

            //setup reference value series
            ReferenceValueSeries.ChartType = SeriesChartType.Point;
            ReferenceValueSeries.MarkerStyle = MarkerStyle.Circle;
            ReferenceValueSeries.Color = Color.FromArgb(128, Color.Black);

            // The loop is driven by the prediction array's length, so the CV and reference arrays
            // must be at least as long or indexing throws. Element i of all three arrays must
            // belong to the same sample.
            for (int i = 0; i < aPredictionValues.Length; i++)
            {
                //add prediction and reference points to series' containing each model preciction
                PredictionPointSeries.Points.AddXY(aReferenceValues[i], aPredictionValues[i]);
                CVPredictionPointSeries.Points.AddXY(aReferenceValues[i], aCVPredictionValues[i]);
                // These points lie on y = x and mark each sample's reference value.
                ReferenceValueSeries.Points.AddXY(aReferenceValues[i], aReferenceValues[i]);
            }

            //find the best PC for the given analysis
            int selectedPC = -1;
            for (int j = 1; j <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents); j++)
            {
                if (results[cboAnalysisReferenceValues.SelectedIndex][j - 1].IsBest)
                {
                    selectedPC = j;
                }
            }
            //check user override
            if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
            {
                selectedPC = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
            }

            //add perfect prediction series to graph
            PerfectPredictionSeries.Points.AddXY(aReferenceValues.Min(), aReferenceValues.Min());
            PerfectPredictionSeries.Points.AddXY(aReferenceValues.Max(), aReferenceValues.Max());
            // The ideal line is added before the point series so the points draw on top of it.
            chartPredictionError.Series.Add(PerfectPredictionSeries);

            //add the rest of the series to the chart
            chartPredictionError.Series.Add(PredictionPointSeries);
            chartPredictionError.Series.Add(CVPredictionPointSeries);
            chartPredictionError.Series.Add(ReferenceValueSeries);

            //setup the axis values
            //leave a spread on the min and max values on each end of the graph
            chartPredictionError.ChartAreas[0].AxisX.Minimum = aReferenceValues.Min() * 0.9;
            // A zero minimum would leave no margin, so the axis is pushed to -1. The offset of 1
            // keeps labels on whole numbers starting at 0.
            if (chartPredictionError.ChartAreas[0].AxisX.Minimum == 0)
            {
                chartPredictionError.ChartAreas[0].AxisX.Minimum = -1;
                chartPredictionError.ChartAreas[0].AxisX.IntervalOffset = 1;
            }
            chartPredictionError.ChartAreas[0].AxisX.Maximum = aReferenceValues.Max() * 1.1;
            // The Y range covers all three arrays with a 1% margin, e.g. an overall low of 40
            // gives 39.6.
            double minimumY = Math.Min(Math.Min(aPredictionValues.Min(), aCVPredictionValues.Min()), aReferenceValues.Min());
            chartPredictionError.ChartAreas[0].AxisY.Minimum = minimumY - Math.Abs(minimumY) * 0.01;
            chartPredictionError.ChartAreas[0].AxisY.Maximum = Math.Max(Math.Max(aPredictionValues.Max(), aCVPredictionValues.Max()), aReferenceValues.Max()) * 1.01;
        }
        /// <summary>
        /// Draws and populates the Root Mean Square Error graph given a dataset.
        /// </summary>
        /// <param name="aRMSEC_PCs"></param>
        /// <param name="aRMSECV_PCs"></param>
        /// <param name="aSelectedPC"></param>
        /// <param name="aCVPRESS"></param>
        /// <param name="aPRESS"></param>
        private void SetupRootMeanSquareErrorGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS)
        {

            //add series, labels, and axis to chart layout
            chartRMSE.Series.Clear();
            chartRMSE.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartRMSE.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartRMSE.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartRMSE.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartRMSE.Legends[0].HeaderSeparator = LegendSeparatorStyle.DoubleLine;

            //create 3 new series objects, to hold RMSEC, RMSECV, and a user selections point (users are able to override RMSE selected PC)
            Series RMSECSeries = new Series("RMSEC");
            Series RMSECVSeries = new Series("RMSECV");
            Series UserSelectionSeries = new Series("User Selection");

            //setup RMSEC series
            RMSECSeries.ChartType = SeriesChartType.Line;
            RMSECSeries.Color = Color.FromArgb(196, Color.Blue);

            chartRMSE.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartRMSE.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartRMSE.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartRMSE.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            //setup RMSECV series
            RMSECVSeries.ChartType = SeriesChartType.Line;
            RMSECVSeries.Color = Color.FromArgb(196, Color.Red);

            //add points to each line in this area
            for (int i = 0; i < aRMSEC_PCs.Length; i++)
            {
                //add RMSEC and RMSECV points to each series object
                RMSECSeries.Points.AddXY(i + 1, aRMSEC_PCs[i]);
                RMSECVSeries.Points.AddXY(i + 1, aRMSECV_PCs[i]);

                //add points to the user selection line so that the labels show up correctly
                UserSelectionSeries.Points.AddXY(i + 1, Math.Max(aRMSECV_PCs.Max(), aRMSEC_PCs.Max()) * 1.2);
            }

            //set up chart axises
            chartRMSE.ChartAreas[0].AxisX.Minimum = 0;
            // One empty step on each side keeps the first and last components off the plot edge.
            chartRMSE.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length+1;
            chartRMSE.ChartAreas[0].AxisX.IntervalOffset = 1;

            //add a little airspace above and below the lines so we can actually see the data points
            chartRMSE.ChartAreas[0].AxisY.Minimum = Math.Min(aRMSECV_PCs.Min(), aRMSEC_PCs.Min()) * 0.8;
            chartRMSE.ChartAreas[0].AxisY.Maximum = Math.Max(aRMSECV_PCs.Max(), aRMSEC_PCs.Max()) * 1.2;

            chartRMSE.ChartAreas[0].AxisX.Title = "Principle Components";
            chartRMSE.ChartAreas[0].AxisY.Title = "Root Mean Square Error";

            //add series to chart
            chartRMSE.Series.Add(UserSelectionSeries);
            chartRMSE.Series.Add(RMSECSeries);
            chartRMSE.Series.Add(RMSECVSeries);
            chartRMSE.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);

            //setup each point seperatly
            for (int i = 0; i < aRMSEC_PCs.Length; i++)
            {
                //set point style
                chartRMSE.Series[1].Points[i].MarkerStyle = MarkerStyle.Circle;
                chartRMSE.Series[2].Points[i].MarkerStyle = MarkerStyle.Circle;

                //check if this is the selected PC to change the colors
                if (i == aSelectedPC - 1)
                {
                    //enlarge the markers on the selected PC
                    chartRMSE.Series[1].Points[i].MarkerSize = 10;
                    chartRMSE.Series[2].Points[i].MarkerSize = 10;

                    chartRMSE.Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);
                    // The label shows the plotted error to two decimals, e.g. 0.4567 becomes
                    // "0.46".
                    chartRMSE.Series[1].Points[i].Label = chartRMSE.Series[1].Points[i].YValues[0].ToString("F2");
                    chartRMSE.Series[1].Points[i].Font = new Font(chartRMSE.Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartRMSE.Series[1].Points[i].LabelForeColor = chartRMSE.Series[1].Color;
                    chartRMSE.Series[2].Points[i].Label = chartRMSE.Series[2].Points[i].YValues[0].ToString("F2");
                    chartRMSE.Series[2].Points[i].Font = new Font(chartRMSE.Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartRMSE.Series[2].Points[i].LabelForeColor = chartRMSE.Series[2].Color;
                    chartRMSE.Series[0].Points[i].LabelForeColor = Color.Black;
                }
                else
                {
                    // Alpha 0 hides the column at components that are not selected but keeps the
                    // point, so columns stay aligned.
                    chartRMSE.Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartRMSE.Series[1].Points[i].MarkerSize = 5;
                    chartRMSE.Series[2].Points[i].MarkerSize = 5;
                }
            }
        }

        /// <summary>
        /// Draws and populates the Model Linearity graph given a dataset.
        /// </summary>
        private void SetupModelLinearityGraph(float[] aRMSEC_PCs, float[] aRMSECV_PCs, int aSelectedPC, float[] aCVPRESS, float[] aPRESS)
        {

            //add series, labels, and axis to chart layout
            chartModelLinearity.Series.Clear();
            chartModelLinearity.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chartModelLinearity.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chartModelLinearity.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chartModelLinearity.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chartModelLinearity.Legends[0].HeaderSeparator = LegendSeparatorStyle.DoubleLine;

            //create 3 new series objects, to hold a user selections point, prediction R² and cross validation R²
            Series UserSelectionSeries = new Series("User Selection");
            Series PredictionR2Series = new Series("Prediction R²");
            Series PredictionPressRSeries = new Series("Cross Validation R²");

            //setup prediction R² series
            PredictionR2Series.ChartType = SeriesChartType.Line;
            PredictionR2Series.Color = Color.FromArgb(196, Color.Blue);

            //setup cross validation R² series
            PredictionPressRSeries.ChartType = SeriesChartType.Line;
            PredictionPressRSeries.Color = Color.FromArgb(196, Color.Red);
            
            chartModelLinearity.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chartModelLinearity.ChartAreas[0].AxisY.LabelStyle.Format = "##.##";
            chartModelLinearity.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartModelLinearity.ChartAreas[0].AxisX.LabelStyle.Format = "##.##";

            //add points to each line in this area
            for (int i = 0; i < aRMSEC_PCs.Length; i++)
            {
                //add points to the user selection line so that the labels show up correctly
                UserSelectionSeries.Points.AddXY(i + 1, 1);

                //add prediction R² and cross validation R² points to each series object
                PredictionR2Series.Points.AddXY(i+1, Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].GoodnessOfFit, 0.99), 0.01));
                PredictionPressRSeries.Points.AddXY(i+1, Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].CVGoodnessOfFit, 0.99), 0.01));
            }

            //set up chart axises
            chartModelLinearity.ChartAreas[0].AxisX.Minimum = 0.5;
            chartModelLinearity.ChartAreas[0].AxisX.Maximum = aRMSEC_PCs.Length + 0.5;
            chartModelLinearity.ChartAreas[0].AxisX.IntervalOffset = 0.5;

            //fix the Y axis to the range of R²
            chartModelLinearity.ChartAreas[0].AxisY.Minimum = 0;
            chartModelLinearity.ChartAreas[0].AxisY.Maximum = 1;

            chartModelLinearity.ChartAreas[0].AxisX.Title = "Principle Components";
            chartModelLinearity.ChartAreas[0].AxisY.Title = "Model Linearity";

            //add series to chart
            chartModelLinearity.Series.Add(UserSelectionSeries);
            chartModelLinearity.Series.Add(PredictionR2Series);
            chartModelLinearity.Series.Add(PredictionPressRSeries);
            chartModelLinearity.Series[0].Color = Color.FromArgb(128, SystemColors.Highlight);

            //highlight selected PC
            for (int i = 0; i < aRMSEC_PCs.Length; i++)
            {
                //set point style
                chartModelLinearity.Series[1].Points[i].MarkerStyle = MarkerStyle.Circle;
                chartModelLinearity.Series[2].Points[i].MarkerStyle = MarkerStyle.Circle;

                //check if this is the selected PC to change the colors
                if (i == aSelectedPC - 1)
                {
                    //enlarge the markers on the selected PC
                    chartModelLinearity.Series[1].Points[i].MarkerSize = 10;
                    chartModelLinearity.Series[2].Points[i].MarkerSize = 10;

                    chartModelLinearity.Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);
                    // The label repeats the clamp so the text matches the plotted value.
                    chartModelLinearity.Series[1].Points[i].Label = Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].GoodnessOfFit, 0.99), 0.01).ToString("F2");
                    chartModelLinearity.Series[1].Points[i].Font = new Font(chartModelLinearity.Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartModelLinearity.Series[1].Points[i].LabelForeColor = chartModelLinearity.Series[1].Color;
                    chartModelLinearity.Series[2].Points[i].Label = Math.Max(Math.Min(results[cboAnalysisReferenceValues.SelectedIndex][i].CVGoodnessOfFit, 0.99), 0.01).ToString("F2");
                    chartModelLinearity.Series[2].Points[i].Font = new Font(chartModelLinearity.Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                    chartModelLinearity.Series[2].Points[i].LabelForeColor = chartModelLinearity.Series[2].Color;
                    chartModelLinearity.Series[0].Points[i].LabelForeColor = Color.Black;
                }
                else
                {
                    chartModelLinearity.Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
                    chartModelLinearity.Series[1].Points[i].MarkerSize = 5;
                    chartModelLinearity.Series[2].Points[i].MarkerSize = 5;
                }
            }
        }
        #endregion
    }
}
