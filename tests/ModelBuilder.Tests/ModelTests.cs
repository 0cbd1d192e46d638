/*
 * Tests of the model side of the program: Fill builds a repeatable training set whose absorbance
 * near index Peak is linear in one reference value, and the tests check the wavelength hunt, the
 * NIPALS fit, the cross-validation subsets and the MainForm flows for typed ranges, Find
 * Correlation and Build. Private members are reached by name through App helpers and reflection.
 * Static ProgressChanged handlers are cleared before each model or form is set up and again in
 * Dispose. Form tests fill the model and refresh the grids with the form disabled, then call
 * PumpUntil to run the message loop until background work ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CenterSpace.NMath.Core;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using Xunit;

namespace ModelBuilder.Tests
{
    /// <summary>
    /// Model spectra ranges, Find Correlation and Build.
    /// </summary>
    public class ModelTests : IDisposable
    {
        // 849 nm: the training set's absorbance there rises with the reference value.
        const int Peak = 188;

        /// <summary>
        /// Fills the model with 8 specimens x 3 temperature rows whose absorbance around 849 nm
        /// is linear in the reference value; elsewhere only temperature and noise vary.
        /// </summary>
        static void Fill(F750ModelFileData aModel)
        {
            // The fixed seed gives the same reference values and noise on every run, so thresholds
            // such as R² > 0.95 hold the same way each time.
            Random random = new Random(7);
            // Clearing first makes a refill of a form's current model replace its rows instead of
            // adding to them.
            aModel.TrainingSetRows.Clear();
            aModel.KnownValueRows.Clear();
            for (int s = 1; s <= 8; s++)
            {
                // Each specimen's reference value lies in [5, 15).
                float y = 5 + 10 * (float)random.NextDouble();
                // One known value row per specimen, carrying one value and specimen number s.
                aModel.KnownValueRows.Add(new KnownValueRow(aModel, new[] { y }, s));
                // The three rows of a specimen share y; t only lifts the whole spectrum by 0.002
                // per step.
                for (int t = 0; t < 3; t++)
                {
                    TrainingSetRow row = new TrainingSetRow(aModel) { SpecimenNumber = s, Name = "T" + t };
                    // Sized to ModelWavelengths so Peak and every index refer to the model's
                    // wavelength grid.
                    row.Spectra = new float[aModel.ModelWavelengths.Length];
                    // Baseline 0.3 + 0.0005·i, a Gaussian of width 4 around Peak scaled by 0.01·y,
                    // and noise below 0.0005; for y = 10 and t = 0 the value at Peak is about 0.3
                    // + 0.094 + 0.1 = 0.494, and 8 indices away the Gaussian adds only about
                    // 0.0018.
                    for (int i = 0; i < row.Spectra.Length; i++)
                        row.Spectra[i] = (float)(0.3 + 0.0005 * i + 0.002 * t + 0.01 * y * Math.Exp(-Math.Pow((i - Peak) / 4.0, 2)) + 0.0005 * random.NextDouble());
                    aModel.TrainingSetRows.Add(row);
                }
            }
        }

        /// <summary>
        /// Each MainForm adds handlers to these static events that stay after it is disposed, and a
        /// disposed form's handler throws; the program itself has one form. Run before and after
        /// each test.
        /// </summary>
        public void Dispose()
        {
            // xUnit builds a new instance for each test and disposes it after the test.
            DetachProgress();
        }

        static void DetachProgress()
        {
            // Setting an event's backing field to null drops every handler at once.
            typeof(SearchSpectra).GetField("ProgressChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // NIPALSUtils is looked up by its full name in MainForm's assembly.
            typeof(MainForm).Assembly.GetType("ModelBuilder.Utils.NIPALSUtils").GetField("ProgressChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// A model of the filled rows with one reference value, Moisture, for the hunt alone.
        /// </summary>
        static F750ModelFileData HuntModel()
        {
            // Cleared before the hunt so it reports progress to no handler left by an earlier
            // form.
            DetachProgress();
            F750ModelFileData model = new F750ModelFileData();
            // The column must exist before Fill adds rows with one value each.
            model.KnownValueColumns.Add(new KnownValueColumn(model, "Moisture"));
            Fill(model);
            return model;
        }

        static MainForm StartWithData()
        {
            // Detaching before App.Start leaves the new form's handlers as the only ones.
            DetachProgress();
            MainForm form = App.Start();
            // As an import does: the grids follow the model while the form is disabled.
            form.Enabled = false;
            // Fills the form's own model; UpdateUIWithModel then copies it into the grids.
            Fill(form.currentModel);
            App.Call(form, "UpdateUIWithModel");
            form.Enabled = true;
            return form;
        }

        /// <summary>
        /// Runs queued window messages so that completion callbacks of background work can run;
        /// fails the test after 120 seconds.
        /// </summary>
        static void PumpUntil(Func<bool> aDone)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!aDone())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 120, "timed out");
                Application.DoEvents();
            }
        }

        static string[] Tabs(MainForm aForm)
        {
            // Tab page names in display order.
            return App.Get<TabControl>(aForm, "tcModel").TabPages.Cast<TabPage>().Select(p => p.Name).ToArray();
        }

        /// <summary>
        /// The tabs expected while neither the search tab nor the analysis tab is shown.
        /// </summary>
        static readonly string[] EditTabs = { "tpTrainingSet", "tpReferenceValues", "tpModelSpectra", "tpDeviceView" };

        [Fact]
        public void TypedRangeAndSpectraWindowReachModelAndGraph()
        {
            using (MainForm form = StartWithData())
            {
                DataGridView grid = App.Get<DataGridView>(form, "gridModelSpectra");
                // Typed text; ApplyModelSpectraGridChanges parses it into first and last indices
                // in ModelWavelengths.
                grid.Rows[0].Cells[0].Value = "750 - 900 nm";
                form.ApplyModelSpectraGridChanges();
                SpectraRange range = form.currentModel.SpectraRangeRows[0].SpectraRanges.Single();
                // IndexOf gives -1 for a missing wavelength, so this also requires 750 nm to be on
                // the grid.
                Assert.Equal(Array.IndexOf(form.currentModel.ModelWavelengths, 750f), range.FirstPixel);
                Assert.Equal(Array.IndexOf(form.currentModel.ModelWavelengths, 900f), range.LastPixel);

                // The graph's scale covers only the spectra window: a high value at 300 nm counts
                // once the window starts there.
                form.currentModel.TrainingSetRows[0].Spectra[5] = 9;
                // Index 1 of the returned pair is the maximum; Fill's values stay below about
                // 0.61, so the 9 at index 5 is outside the default window.
                Assert.True(((float[])App.Call(form, "getPointsMinMax"))[1] < 1);
                // Starting the window at 300 nm brings index 5 into the scale.
                App.Get<ToolStripComboBox>(form, "lstStartWavelength").Text = "300";
                Assert.Equal(9, ((float[])App.Call(form, "getPointsMinMax"))[1]);
            }
        }

        [Fact]
        public void WavelengthHuntFindsTheCorrelatedWavelengths()
        {
            F750ModelFileData model = HuntModel();

            // Single: one result list per reference value, and this model has one.
            List<SearchSpectra.WavelengthHuntResults> hunt = SearchSpectra.WavelengthHunt(model).Single();

            // One result per model wavelength, in order, with Pixel holding the wavelength in nm.
            Assert.Equal(model.ModelWavelengths, hunt.Select(h => h.Pixel).ToArray());
            SearchSpectra.WavelengthHuntResults best = hunt.OrderByDescending(h => h.R2).First();
            // Peak index 188 is 849 nm; the range allows the hunt's best to fall on a neighbouring
            // wavelength.
            Assert.InRange(best.Pixel, 840, 858);
            Assert.True(best.R2 > 0.95);
            // More than 60 nm from the peak only temperature and noise vary, so the fit is poor.
            Assert.All(hunt.Where(h => Math.Abs(h.Pixel - 849) > 60), h => Assert.True(h.R2 < 0.5));
        }

        [Fact]
        public void HuntNamesAnIncludedSpecimenAndReportsTheFullAndLeftOutFits()
        {
            F750ModelFileData model = HuntModel();
            int rows = model.TrainingSetRows.Count;
            // A single column: absorbance at Peak alone.
            DoubleMatrix x = new DoubleMatrix(rows, 1);
            DoubleVector y = new DoubleVector(rows);
            for (int i = 0; i < rows; i++)
            {
                x[i, 0] = model.TrainingSetRows[i].Spectra[Peak];
                // Each row's reference value is found through its specimen number.
                y[i] = model.KnownValueRows.First(k => k.SpecimenNumber == model.TrainingSetRows[i].SpecimenNumber).Values[0];
            }

            // The hunt's model at one wavelength: predictions use the coefficients it reports,
            // each row's cross-validated prediction misses by that row's left-out error, and the
            // fit error is the residual itself.
            object fit = typeof(MainForm).Assembly.GetType("ModelBuilder.Utils.WindowHuntingUtils").GetMethod("ExecuteNIPALS").Invoke(null, new object[] { x, y, 1, 1 });
            float[] predicted = App.Get<float[]>(fit, "PredictedValues");
            float[] cvPredicted = App.Get<float[]>(fit, "CVPredictedValues");
            double b = App.Get<DoubleVector>(fit, "RegressionCoefficients")[0], intercept = App.Get<double>(fit, "InterceptCoefficient");
            for (int i = 0; i < rows; i++)
            {
                // Compared to three decimal places.
                Assert.Equal(x[i, 0] * b + intercept, predicted[i], 3);
                Assert.Equal(App.Get<float[]>(fit, "IndividualRMSECV")[i], Math.Abs(y[i] - cvPredicted[i]), 3);
                Assert.Equal(Math.Abs(y[i] - predicted[i]), App.Get<float[]>(fit, "IndividualRMSEC")[i], 3);
            }

            // With specimens 1 to 4 excluded, each wavelength names one of the specimens left in.
            model.TrainingSetRows.Take(12).ToList().ForEach(r => r.Exclude = true);
            // The first 12 rows are specimens 1 to 4, three rows each.
            Assert.All(SearchSpectra.WavelengthHunt(model).Single(), h => Assert.InRange(h.worstSpecimen, 5, 8));
        }

        [Fact]
        public void SubsetsLeaveEachSpecimenOutWhole()
        {
            // Row specimen numbers; rows sharing a number form one subset, ordered by first
            // appearance: 4 gives rows 0, 2, 5; 9 gives 1, 4; 2 gives 3.
            Subset[] subsets = new TrainingSetCrossValidationSubsetGenerator(new[] { 4, 9, 4, 2, 9, 4 }).GetTestingSubsets(null, null);
            Assert.Equal(new[] { new[] { 0, 2, 5 }, new[] { 1, 4 }, new[] { 3 } }, subsets.Select(s => s.Indices).ToArray());
        }

        [Fact]
        public void ExecuteNIPALSPredictsALinearRelation()
        {
            DetachProgress();
            F750ModelFileData model = new F750ModelFileData();
            Fill(model);
            // Thirty columns, from Peak − 15 to Peak + 14, around the correlated band.
            int rows = model.TrainingSetRows.Count, cols = 30;
            DoubleMatrix x = new DoubleMatrix(rows, cols);
            DoubleVector y = new DoubleVector(rows);
            for (int i = 0; i < rows; i++)
            {
                TrainingSetRow row = model.TrainingSetRows[i];
                y[i] = model.KnownValueRows.First(k => k.SpecimenNumber == row.SpecimenNumber).Values[0];
                for (int j = 0; j < cols; j++)
                    x[i, j] = row.Spectra[Peak - 15 + j];
            }

            Type nipals = typeof(MainForm).Assembly.GetType("ModelBuilder.Utils.NIPALSUtils");
            // Both static fields get one-element arrays before the call.
            nipals.GetField("fixedNiplsSpectraMatrix").SetValue(null, new DoubleMatrix[1]);
            nipals.GetField("fixedNiplsReferenceValuesVector").SetValue(null, new DoubleVector[1]);
            // Giving the parameter types selects this exact overload.
            MethodInfo execute = nipals.GetMethod("ExecuteNIPALS", new[] { typeof(string), typeof(int), typeof(int[]), typeof(string[]), typeof(DoubleMatrix), typeof(DoubleVector), typeof(int), typeof(int) });
            // The returned array is copied to object[] so its elements can be read by reflection.
            object[] results = ((Array)execute.Invoke(null, new object[] { "Moisture", 0,
                model.TrainingSetRows.Select(r => r.SpecimenNumber).ToArray(), model.TrainingSetRows.Select(r => r.Name).ToArray(), x, y, 1, 12 })).Cast<object>().ToArray();

            // The call yields eleven results, exactly one flagged IsBest.
            Assert.Equal(11, results.Length);
            object best = results.Single(r => App.Get<bool>(r, "IsBest"));
            Assert.True(App.Get<double>(best, "RMSEC") < 0.05);
            Assert.True(App.Get<double>(best, "RMSECV") < 0.05);
            Assert.True(App.Get<double>(best, "CVGoodnessOfFit") > 0.9);
            // Cross-validation statistics come from the left-out predictions alone.
            Assert.True(App.Get<double>(best, "CVPRESS") < 0.0025);
            Assert.True(App.Get<float>(best, "CVStandardError") < 0.05);
            float[] predicted = App.Get<float[]>(best, "PredictedValues");
            // Each row's prediction is within 0.05 of a reference value between 5 and 15.
            for (int i = 0; i < rows; i++)
                Assert.InRange(predicted[i] - y[i], -0.05, 0.05);
        }

        [Fact]
        public void FindCorrelationCancelsThenHuntsAndSliderAppliesRanges()
        {
            using (MainForm form = StartWithData())
            {
                // Available, not Visible, since Visible also depends on the menu being shown.
                Assert.True(App.Get<ToolStripMenuItem>(form, "mnuSuggestSpectra").Available);
                App.Call(form, "mnuSuggestSpectra_Click", null, EventArgs.Empty);
                ProgressBar progress = App.Get<ProgressBar>(form, "pbSearchProgress");
                // Waiting for progress makes the cancel hit a search that is running.
                PumpUntil(() => progress.Value > 0);
                // The search tab goes while its Cancel button holds the focus.
                App.Get<Button>(form, "btnCancelSearch").Focus();
                // After the cancel the tabs return to the edit set and no results are kept.
                App.Call(form, "btnCancelSearch_Click", null, EventArgs.Empty);
                Assert.Equal(EditTabs, Tabs(form));
                Assert.Null(form.currentModel.huntingResults);

                App.Call(form, "mnuSuggestSpectra_Click", null, EventArgs.Empty);
                Control hunt = App.Get<Control>(form, "pnlWavelengthHunt");
                // The search is done once the hunt panel shows and the toolbar is enabled again.
                PumpUntil(() => hunt.Visible && App.Get<MenuStrip>(form, "mnuToolbar").Enabled);
                Assert.Equal(EditTabs, Tabs(form));
                Assert.Equal(100, progress.Value);
                Assert.Equal(form.currentModel.ModelWavelengths.Length, form.currentModel.huntingResults[0].Count);
                // The suggested minimum R² is applied: label, slider and model agree.
                TrackBar slider = App.Get<TrackBar>(form, "trkMinimumR2");
                // The label shows R² with at most two decimals, for example 85 gives 0.85.
                Assert.Equal((slider.Value / 100f).ToString("0.##"), App.Get<Label>(form, "lblMinimumR2Value").Text);
                Assert.Equal(slider.Value / 100f, form.currentModel.SpectraRangeRows[0].WavelengthHuntMinimumR2);

                // Setting Value raises the slider's change handler, which recomputes the ranges
                // before the next line.
                slider.Value = 90;
                SpectraRange range = form.currentModel.SpectraRangeRows[0].SpectraRanges.Single();
                // At 0.90 only wavelengths close to the peak qualify, so the single range
                // straddles Peak by at most 10 indices each side.
                Assert.InRange(range.FirstPixel, Peak - 10, Peak - 1);
                Assert.InRange(range.LastPixel, Peak + 1, Peak + 10);
            }
        }

        [Fact]
        public void AHuntAfterAModelSpectraRowClickAppliesItsRanges()
        {
            using (MainForm form = StartWithData())
            {
                // A second reference value with the same values.
                F750ModelFileData m = form.currentModel;
                // The copied values make the second reference value correlate at the same peak.
                m.KnownValueColumns.Add(new KnownValueColumn(m, "Second"));
                m.KnownValueRows.ForEach(r => r.Values.Add(r.Values[0]));
                form.Enabled = false;
                App.Call(form, "UpdateUIWithModel");
                form.Enabled = true;

                // The second row is clicked before any hunt.
                App.Get<TabControl>(form, "tcModel").SelectedTab = App.Get<TabPage>(form, "tpModelSpectra");
                DataGridView grid = App.Get<DataGridView>(form, "gridModelSpectra");
                // Focusing and pumping lets the grid's focus events run before the row is
                // selected.
                grid.Focus();
                Application.DoEvents();
                grid.Rows[1].Selected = true;

                App.Call(form, "mnuSuggestSpectra_Click", null, EventArgs.Empty);
                PumpUntil(() => App.Get<Control>(form, "pnlWavelengthHunt").Visible && App.Get<MenuStrip>(form, "mnuToolbar").Enabled);
                // The second row may get more than one range; the one around Peak is checked.
                SpectraRange range = m.SpectraRangeRows[1].SpectraRanges.Single(r => r.FirstPixel < Peak && r.LastPixel > Peak);
                Assert.InRange(range.FirstPixel, Peak - 10, Peak - 1);
                Assert.InRange(range.LastPixel, Peak + 1, Peak + 10);
            }
        }

        [Fact]
        public void BuildRunsNIPALSPerReferenceValueAndOpensModelAnalysis()
        {
            using (MainForm form = StartWithData())
            {
                // The build's own steps first, so a fault fails here and not in a message box.
                App.Call(form, "UpdateModelWithUI");
                // BuildModel returns one array of results per reference value.
                Array built = (Array)App.Call(form, "BuildModel");
                // At least one result of the first reference value fits with cross-validated R²
                // above 0.5.
                Assert.Contains(((Array)built.GetValue(0)).Cast<object>(), r => App.Get<double>(r, "CVGoodnessOfFit") > 0.5);

                // Build is clicked while the Model Spectra grid holds the focus.
                TabControl tabs = App.Get<TabControl>(form, "tcModel");
                tabs.SelectedTab = App.Get<TabPage>(form, "tpModelSpectra");
                App.Get<DataGridView>(form, "gridModelSpectra").Focus();
                Application.DoEvents();
                // A model with a good fit is built without the 'appears invalid' warning.
                List<string> messages = App.Answering(null, null, DialogResult.OK, () =>
                {
                    App.Call(form, "mnuBuild_Click", null, EventArgs.Empty);
                    // Five tabs means the analysis tab has been added.
                    PumpUntil(() => tabs.TabPages.Count == 5 && App.Get<MenuStrip>(form, "mnuToolbar").Enabled);
                });
                // No message box was shown during the build.
                Assert.Empty(messages);

                Assert.Equal(EditTabs.Concat(new[] { "tpModelAnalysis" }), Tabs(form));
                Assert.Equal("tpModelAnalysis", tabs.SelectedTab.Name);
                Assert.Equal(100, App.Get<ProgressBar>(form, "buildProgress").Value);
                // The stored results hold one array per reference value; the first one's best
                // result is read.
                object best = ((Array)App.Get<Array>(form, "results").GetValue(0)).Cast<object>().Single(r => App.Get<bool>(r, "IsBest"));
                Assert.True(App.Get<double>(best, "RMSECV") < 0.5);
                Assert.Equal(24, form.currentModel.TrainingSetRows.Count);
                // The grid's new-row placeholder is not counted.
                Assert.Equal(24, App.Get<DataGridView>(form, "gridTrainingSet").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            }
        }
    }
}
