/*
 * Tests the model-analysis side of MainForm without running a real build. Result fills a
 * NIPALSResults object for each reference value and component count with chosen numbers. Build
 * stores a 2 × 4 grid of these in the form's private results field and calls the build worker's
 * completion handler. Each test starts its own form, makes one Build call, then drives private
 * chart, list and menu handlers by reflection. It checks chart points, labels, selection state,
 * spectra-graph pixels or clipboard text against figures worked out from the same results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CenterSpace.NMath.Core;
using ModelBuilder.Data;
using Xunit;

namespace ModelBuilder.Tests
{
    /// <summary>
    /// Model Analysis: the program is handed build results as the Build menu and its worker
    /// hand them over, then its charts, hover, clicks, PC lists and copy menus are used.
    /// </summary>
    public class AnalysisTests
    {
        /// <summary>
        /// k runs from 1 to PCs for each reference value, and Specimens fixes the rows, scores and
        /// reference values of every result.
        /// </summary>
        const int PCs = 4, Specimens = 5;
        static readonly float[] Wavelengths = { 900, 903, 906 };

        /// <summary>
        /// A build's results for reference value r and k components: specimen s has reference 10 + 2s,
        /// a relative CV error of 0.05 (s + 1) (the last specimen's is the largest) and scores s + c/10 + k/100.
        /// </summary>
        static object Result(int r, int k)
        {
            // The result type is nested and reached by name in the program's assembly; it is
            // created with its default constructor, and its fields are written by reflection
            // below.
            Type type = typeof(MainForm).Assembly.GetType("ModelBuilder.Utils.NIPALSUtils+NIPALSResults");
            object result = Activator.CreateInstance(type);
            // For specimens 0..4 this gives reference values 10, 12, 14, 16, 18.
            float[] reference = Enumerable.Range(0, Specimens).Select(s => 10f + 2 * s).ToArray();
            DoubleMatrix scores = new DoubleMatrix(Specimens, k);
            // Scores depend on k so a chart can be traced to the count it came from; for k = 2,
            // specimen 1 has scores 1.12 and 1.22.
            for (int s = 0; s < Specimens; s++)
                for (int c = 0; c < k; c++)
                    scores[s, c] = s + c / 10.0 + k / 100.0;
            // Most values depend on r and k, so both can be read back from any chart. IsBest is
            // true only for k = 2. For example, with r = 1 and k = 3, RMSEC is 1.333 and CVPRESS
            // is 9.333. The first regression coefficient weight for r = 0 and k = 2 is 0.2.
            var fields = new Dictionary<string, object>
            {
                { "PrincipleComponents", k }, { "IsBest", k == 2 },
                { "RMSEC", 1.0 / k + r }, { "RMSECV", 2.0 / k + r }, { "PRESS", 8.0 / k + r }, { "CVPRESS", 16.0 / k + k + r },
                { "GoodnessOfFit", 0.2 * k }, { "CVGoodnessOfFit", 0.1 * k + 0.05 * r },
                { "StandardError", 0.5f / k }, { "CVStandardError", 0.6f / k },
                { "ReferenceValues", reference },
                { "PredictedValues", reference.Select(v => v + 0.1f * k + r).ToArray() },
                { "CVPredictedValues", reference.Select((v, s) => v * (1 + 0.05f * (s + 1))).ToArray() },
                { "SpecimenIDs", Enumerable.Range(101, Specimens).ToArray() },
                { "SpecimenTitles", Enumerable.Range(1, Specimens).Select(s => "S" + s).ToArray() },
                { "Scores", scores }, { "Wavelengths", Wavelengths },
                { "RegressionCoefficients", new DoubleVector(new double[] { k, -k, 2 * k + r }) },
                { "PrincipleComponentRegressionCoefficients", Enumerable.Range(1, k).Select(c => new double[] { c, c, c }).ToList() },
                { "RegressionCoefficientWeights", new double[] { 0.1 * k + r, 0.2, 0.3 } },
            };
            // Keys must match the result type's public field names exactly, or GetField returns
            // null and SetValue throws.
            foreach (var field in fields)
                type.GetField(field.Key).SetValue(result, field.Value);
            return result;
        }

        /// <summary>
        /// What Build does for two reference values, then its worker's completion with the given results.
        /// </summary>
        static void Build(MainForm form)
        {
            // Only the build tab is left in tcModel before the results arrive.
            App.Get<TabControl>(form, "tcModel").TabPages.Clear();
            App.Get<TabControl>(form, "tcModel").TabPages.Add(App.Get<TabPage>(form, "tpBuild"));
            Type type = typeof(MainForm).Assembly.GetType("ModelBuilder.Utils.NIPALSUtils+NIPALSResults");
            // The outer array is indexed by reference value and holds NIPALSResults[] arrays, so
            // Results reads element [r][k - 1].
            Array results = Array.CreateInstance(type.MakeArrayType(), 2);
            for (int r = 0; r < 2; r++)
            {
                Array perPC = Array.CreateInstance(type, PCs);
                for (int k = 1; k <= PCs; k++)
                    perPC.SetValue(Result(r, k), k - 1);
                results.SetValue(perPC, r);
            }
            Set(form, "results", results);
            // Neither reference value has a chosen count yet. The tests then expect the IsBest
            // result, with k = 2, behind the specimen charts.
            Set(form, "userSelectedPCs", new[] { -1, -1 });
            // The two names line up with results[0] and results[1]; index 1 selects the Protein
            // results.
            App.Get<ComboBox>(form, "cboAnalysisReferenceValues").Items.AddRange(new object[] { "Moisture", "Protein" });
            form.currentModel.TrainingSetRows.Clear();
            for (int s = 0; s < Specimens; s++)
                form.currentModel.TrainingSetRows.Add(new TrainingSetRow(form.currentModel) { SpecimenNumber = 101 + s, Name = "S" + (s + 1), Spectra = new float[form.currentModel.ModelWavelengths.Length] });
            // The completion arguments carry result true, no error and not cancelled.
            App.Call(form, "buildWorker_RunWorkerCompleted", null, new System.ComponentModel.RunWorkerCompletedEventArgs(true, null, false));
        }

        static void Set(object o, string name, object value)
        {
            // Only fields declared on the object's own type are found; inherited private fields
            // are not searched.
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        /// <summary>The result the form holds for reference value r and k components.</summary>
        static object Results(MainForm form, int r, int k)
        {
            // k counts from 1, so the component count maps to array index k - 1.
            return ((Array)((Array)App.Get<object>(form, "results")).GetValue(r)).GetValue(k - 1);
        }

        static void AssertPoints(Series series, IEnumerable<double> xs, IEnumerable<double> ys)
        {
            // Expected X values are compared with each point's XValue, and expected Y values with
            // its first Y value.
            AssertNear(xs, series.Points.Select(p => p.XValue));
            AssertNear(ys, series.Points.Select(p => p.YValues[0]));
        }

        static void AssertNear(IEnumerable<double> expected, IEnumerable<double> actual)
        {
            Assert.Equal(expected.Count(), actual.Count());
            // Pairs are compared in order, and each difference must be zero to four decimal
            // places.
            Assert.All(expected.Zip(actual, (e, a) => e - a), d => Assert.Equal(0, d, 4));
        }

        static MouseEventArgs At(Chart chart, DataPoint point)
        {
            // Data values are mapped through the first chart area's axes to pixels, so a handler
            // given these coordinates finds that point.
            int x = (int)Math.Round(chart.ChartAreas[0].AxisX.ValueToPixelPosition(point.XValue));
            int y = (int)Math.Round(chart.ChartAreas[0].AxisY.ValueToPixelPosition(point.YValues[0]));
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        [Fact]
        public void ChoosingAReferenceValueFillsEveryChartFromItsResults()
        {
            using (MainForm form = App.Start())
            {
                Build(form);
                // Choosing index 1 makes every chart draw from results[1], so r = 1 in all figures
                // of this test.
                App.Get<ComboBox>(form, "cboAnalysisReferenceValues").SelectedIndex = 1;

                double[] pcs = Enumerable.Range(1, PCs).Select(k => (double)k).ToArray();
                object[] byPC = pcs.Select(k => Results(form, 1, (int)k)).ToArray();
                Func<string, double[]> each = name => byPC.Select(o => Convert.ToDouble(App.Get<object>(o, name))).ToArray();
                SeriesCollection rmse = App.Get<Chart>(form, "chartRMSE").Series;
                // The values pass through float on the way to the chart, so the expected doubles
                // are cut to float first.
                AssertPoints(rmse[1], pcs, each("RMSEC").Select(v => (double)(float)v));
                AssertPoints(rmse[2], pcs, each("RMSECV").Select(v => (double)(float)v));

                SeriesCollection variance = App.Get<Chart>(form, "chartExplainedVariance").Series;
                double[] cvPress = each("CVPRESS"), press = each("PRESS");
                // This is CVPRESS's percentage drop from the one-component value, kept within
                // ±100. With r = 1, CVPRESS is 18 for k = 1 and 11 for k = 2, giving 38.9%.
                AssertPoints(variance[1], pcs, cvPress.Select(v => Math.Max(-100, Math.Min(100, (cvPress[0] - v) / cvPress[0] * 100))));
                // PRESS gets no clamp. With r = 1 it falls from 9 to 3 at k = 4, a 66.7% drop.
                AssertPoints(variance[2], pcs, press.Select(v => (press[0] - v) / press[0] * 100));

                SeriesCollection linearity = App.Get<Chart>(form, "chartModelLinearity").Series;
                // The fit is clamped into 0.01..0.99; these values, 0.2 to 0.8, all lie inside
                // that range.
                AssertPoints(linearity[1], pcs, each("GoodnessOfFit").Select(v => Math.Max(Math.Min(v, 0.99), 0.01)));
                AssertPoints(linearity[2], pcs, each("CVGoodnessOfFit"));

                // The ratio is one deviation over each count's standard error.
                SeriesCollection rpd = App.Get<Chart>(form, "chartRPD").Series;
                // Each calibration ratio times its standard error of 0.5 / k must give the same
                // deviation for every count.
                double[] deviation = rpd[1].Points.Select((p, i) => p.YValues[0] * (float)each("StandardError")[i]).ToArray();
                Assert.All(deviation, d => Assert.Equal(deviation[0], d, 4));
                // At k = 3 the cross-validation ratio uses the CV standard error 0.6 / 3 = 0.2.
                Assert.Equal(deviation[0] / (0.6f / 3), rpd[2].Points[2].YValues[0], 4);

                // The best count (2) chooses the result behind the specimen charts.
                object best = byPC[1];
                double[] reference = ((float[])App.Get<object>(best, "ReferenceValues")).Select(v => (double)v).ToArray();
                SeriesCollection error = App.Get<Chart>(form, "chartPredictionError").Series;
                AssertPoints(error[1], reference, ((float[])App.Get<object>(best, "PredictedValues")).Select(v => (double)v));
                AssertPoints(error[2], reference, ((float[])App.Get<object>(best, "CVPredictedValues")).Select(v => (double)v));
                // The fourth series is the identity line, with reference plotted against itself.
                AssertPoints(error[3], reference, reference);

                DoubleMatrix scores = (DoubleMatrix)App.Get<object>(best, "Scores");
                // The scores chart plots component 1 against component 2, which are score columns
                // 0 and 1.
                AssertPoints(App.Get<Chart>(form, "chartScores").Series[0], Enumerable.Range(0, Specimens).Select(s => scores[s, 0]), Enumerable.Range(0, Specimens).Select(s => scores[s, 1]));

                // The X values of both coefficient charts are wavelength indexes, not wavelengths.
                double[] indexes = { 0, 1, 2 };
                AssertPoints(App.Get<Chart>(form, "chartRegressionCoefficients").Series[0], indexes, ((DoubleVector)App.Get<object>(best, "RegressionCoefficients")).ToArray());
                AssertPoints(App.Get<Chart>(form, "chartWavelengthInfluence").Series[0], indexes, (double[])App.Get<object>(best, "RegressionCoefficientWeights"));
            }
        }

        [Fact]
        public void HoveringAPointLabelsThatPoint()
        {
            using (MainForm form = App.Start())
            {
                Build(form);
                Chart rmse = App.Get<Chart>(form, "chartRMSE");
                // Point 2 of the calibration series is k = 3 of reference value 0. Its label is
                // RMSEC 1/3 in F2 format.
                App.Call(form, "chartPCGraphsCommon_MouseMove", rmse, At(rmse, rmse.Series[1].Points[2]));
                // The best count (2) keeps its label beside the hovered one.
                Assert.Equal(new[] { "", (1.0 / 2).ToString("F2"), (1.0 / 3).ToString("F2"), "" }, rmse.Series[1].Points.Select(p => p.Label).ToArray());
                // The cross-validation series is labelled at the same count, with 2/3 shown as
                // 0.67.
                Assert.Equal((2.0 / 3).ToString("F2"), rmse.Series[2].Points[2].Label);

                // The specimen with the largest error is plotted and labelled with its own row.
                Chart scores = App.Get<Chart>(form, "chartScores");
                // Point 4 is specimen 105. Its CV prediction error of 0.05 × 5 = 25% is the
                // largest.
                App.Call(form, "chartScores_MouseMove", scores, At(scores, scores.Series[0].Points[4]));
                Assert.StartsWith("Specimen #105 (S5)", scores.Series[0].Points[4].Label);
                // Only the hovered specimen is labelled; its neighbour's label stays empty.
                Assert.Equal("", scores.Series[0].Points[3].Label);

                // A training row excluded from the build has no point, and the labels stay with their specimens.
                form.currentModel.TrainingSetRows.Insert(0, new TrainingSetRow(form.currentModel) { SpecimenNumber = 100, Name = "S0", Exclude = true });
                App.Call(form, "chartScores_MouseMove", scores, At(scores, scores.Series[0].Points[4]));
                Assert.StartsWith("Specimen #105 (S5)", scores.Series[0].Points[4].Label);
            }
        }

        /// <summary>
        /// Paints the spectra graph and tells whether the given wavelength column is highlighted
        /// (blue over the grey background).
        /// </summary>
        static bool Marked(MainForm form, int column)
        {
            using (Bitmap bitmap = App.PaintSpectraGraph(form))
            {
                // This samples the graph's middle row at the centre of the given column, scaled by
                // the drawn width over 306.
                Color pixel = bitmap.GetPixel((int)((column + 0.5f) * App.Get<float>(form, "spectraGraphDrawnWidth") / 306), bitmap.Height / 2);
                // A grey background has equal channels; blue beating red by more than 30 counts as
                // highlighted.
                return pixel.B - pixel.R > 30;
            }
        }

        [Fact]
        public void HoveringAWavelengthMarksItOnTheSpectraGraphOfTheAnalysisTabOnly()
        {
            using (MainForm form = App.Start())
            {
                // Build empties the list before it adds the reference values.
                App.Get<ComboBox>(form, "cboAnalysisReferenceValues").Items.Clear();
                Build(form);
                // Index 7 is chosen before the influence chart's point at wavelength index 1 is
                // hovered.
                App.Get<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 7;
                Chart influence = App.Get<Chart>(form, "chartWavelengthInfluence");
                App.Call(form, "chartWavelengthInfluence_MouseMove", influence, At(influence, influence.Series[0].Points[1]));
                // The marker sits one column right of chartPixel.
                int column = App.Get<int>(form, "chartPixel") + 1;
                // A positive column shows that the hover set chartPixel.
                Assert.True(column > 0);
                Assert.True(Marked(form, column));
                // Three columns to the right is left unmarked, so the marker covers a narrow band.
                Assert.False(Marked(form, column + 3));

                App.Get<TabControl>(form, "tcModel").SelectedTab = App.Get<TabPage>(form, "tpDeviceView");
                // With the device view tab selected, the same column is painted unmarked.
                Assert.False(Marked(form, column));
            }
        }

        [Fact]
        public void ClickingAPointOrChoosingAPcCountChangesTheChosenModel()
        {
            using (MainForm form = App.Start())
            {
                Build(form);
                Chart rmse = App.Get<Chart>(form, "chartRMSE");
                // MouseDown on point 2 chooses k = 3 for reference value 0 only; the other entry
                // stays -1.
                App.Call(form, "chartPCGraphsCommon_MouseDown", rmse, At(rmse, rmse.Series[1].Points[2]));
                Assert.Equal(new[] { 3, -1 }, App.Get<int[]>(form, "userSelectedPCs"));
                // Only the chosen count's point in series 0 is drawn, at alpha 128; the others are
                // fully transparent.
                Assert.Equal(new[] { 0, 0, 128, 0 }, rmse.Series[0].Points.Select(p => (int)p.Color.A).ToArray());

                // The prediction error chart and its PC list follow the clicked count, and the list changes it.
                App.Get<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 3;
                ComboBox list = App.Get<ComboBox>(form, "lstPrincipleComponents");
                Series predicted = App.Get<Chart>(form, "chartPredictionError").Series[1];
                // The list index is the count minus one, so index 2 is k = 3.
                Assert.Equal(2, list.SelectedIndex);
                // Specimen 0's prediction for r = 0 and k = 3 is 10 + 0.3 = 10.3.
                Assert.Equal(((float[])App.Get<object>(Results(form, 0, 3), "PredictedValues"))[0], predicted.Points[0].YValues[0], 4);
                list.SelectedIndex = 0;
                Assert.Equal(new[] { 1, -1 }, App.Get<int[]>(form, "userSelectedPCs"));
                predicted = App.Get<Chart>(form, "chartPredictionError").Series[1];
                // After the list picks index 0, the prediction for k = 1 is 10.1.
                Assert.Equal(((float[])App.Get<object>(Results(form, 0, 1), "PredictedValues"))[0], predicted.Points[0].YValues[0], 4);

                // Another reference value: the list shows its count (the best, 2), and choosing one changes it.
                App.Get<ComboBox>(form, "cboAnalysisReferenceValues").SelectedIndex = 1;
                // With no count chosen for reference value 1, the list shows the best count, 2, at
                // index 1.
                Assert.Equal(1, list.SelectedIndex);
                list.SelectedIndex = 0;
                Assert.Equal(new[] { 1, 1 }, App.Get<int[]>(form, "userSelectedPCs"));

                // The scores chart's PC lists choose the components drawn.
                Set(form, "userSelectedPCs", new[] { -1, 3 });
                App.Get<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 6;
                ComboBox pc2 = App.Get<ComboBox>(form, "lstPC2");
                // The list gets focus before its index changes, as it has when a user picks from
                // it.
                pc2.Focus();
                pc2.SelectedIndex = 2;
                DoubleMatrix scores = (DoubleMatrix)App.Get<object>(Results(form, 1, 3), "Scores");
                // The chart now plots component 1 against component 3, which are score columns 0
                // and 2.
                AssertPoints(App.Get<Chart>(form, "chartScores").Series[0], Enumerable.Range(0, Specimens).Select(s => scores[s, 0]), Enumerable.Range(0, Specimens).Select(s => scores[s, 2]));
            }
        }

        [Fact]
        public void ClickingThePredictionErrorChartSelectsOnlyAClickedPointsSpecimen()
        {
            using (MainForm form = App.Start())
            {
                Build(form);
                form.Enabled = false;
                // The form is disabled while UpdateUIWithModel runs and is enabled again before
                // the clicks.
                App.Call(form, "UpdateUIWithModel");
                form.Enabled = true;
                App.Get<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 3;
                Chart error = App.Get<Chart>(form, "chartPredictionError");
                DataGridView grid = App.Get<DataGridView>(form, "gridTrainingSet");
                // Point 3 of the predictions is specimen 104, which is grid row 3.
                App.Call(form, "chartPredictionError_MouseClick", error, At(error, error.Series[1].Points[3]));
                Assert.Equal(new[] { 3 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray());

                // A click on the chart's blank edge, on no point, selects no specimen.
                App.Call(form, "chartPredictionError_MouseClick", error, new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Assert.Equal(new[] { 3 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray());
            }
        }

        [Fact]
        public void CopyScoresPairsEachSpecimenWithItsOwnScores()
        {
            using (MainForm form = App.Start())
            {
                Build(form);
                App.Call(form, "mnuCopyScoresData_Click", null, EventArgs.Empty);
                // The scores text is split on CRLF, and empty pieces are dropped.
                string[] lines = Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                DoubleMatrix scores = (DoubleMatrix)App.Get<object>(Results(form, 0, 2), "Scores");
                // The first line is a header, followed by one line per specimen.
                Assert.Equal(Specimens + 1, lines.Length);
                for (int s = 0; s < Specimens; s++)
                    Assert.Equal("\" " + (101 + s) + "\",\" S" + (s + 1) + "\"," + scores[s, 0] + "," + scores[s, 1], lines[s + 1]);
            }
        }

        [Fact]
        public void CopyMenusPutTheChartsDataOnTheClipboard()
        {
            using (MainForm form = App.Start())
            {
                Build(form);
                Func<string, string[]> copy = handler =>
                {
                    App.Call(form, handler, null, EventArgs.Empty);
                    // Lines may end in CRLF or LF alone; both split the same way.
                    return Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                };
                object best = Results(form, 0, 2);

                string[] pcs = copy("copyPCsToClipboard_Click");
                Assert.Equal(PCs + 1, pcs.Length);
                AssertNear(new[] { 2, 0.4, 0.2, 0.5, 1.0, 4.0, 10.0 }, pcs[2].Split(',').Select(double.Parse));

                App.Get<ComboBox>(form, "cboAnalysisGraph").SelectedIndex = 3;
                string[] errors = copy("menuCopyPredicitionErrorToClipboard_Click");
                // Specimen 102 has reference 12, prediction 12 + 0.2 = 12.2, and CV prediction 12
                // × 1.1 = 13.2, both formatted from the floats.
                Assert.Equal("102,S2,12," + ((float[])App.Get<object>(best, "PredictedValues"))[1] + "," + ((float[])App.Get<object>(best, "CVPredictedValues"))[1], errors[2]);

                string[] coefficients = copy("mnuReCoContext_Click");
                Assert.StartsWith("Intercept Coefficient (B0), ", coefficients[0]);
                // The first wavelength line holds coefficient 2, which is k at index 0, then each
                // component's coefficient, 1 and 2.
                Assert.Equal("900, 2, 1, 2, ", coefficients[2]);

                string[] weights = copy("mnuWavelengthInfluenceContext_Click");
                // The weights for r = 0 and k = 2 are 0.2, 0.2 and 0.3, each paired with its
                // wavelength.
                Assert.Equal(new[] { "Wavelength, Regression Coefficient Weights", "900, 0.2", "903, 0.2", "906, 0.3" }, weights);
            }
        }
    }
}
