/*
 * Drives a live MainForm through the File menu jobs: saving a filled and designed model and
 * reopening it, resetting with New, loading every older file format, exporting a CSV, and opening
 * a corrupt file. Fill and Design work on form.currentModel directly. Their values reach the grids
 * only through calls such as UpdateUIWithModel and UpdateModelWithUI, made by name through App.
 * Each test starts its own form with App.Start and disposes it. Only temp files and the static
 * fields of CompilerUtils and AssemblyUtils outlive a test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModelBuilder.Data;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;
using Xunit;

namespace ModelBuilder.Tests
{
    /// <summary>
    /// File menu jobs: New, Save / Save As, Open and Export, and the model file rules they rest on.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Transform macro source whose Execute returns a new array the length of its second
        /// argument, holding each of that argument's values times two. The save test expects row
        /// 1's Spectra to equal twice its absorbance spectrum, so that argument receives the
        /// absorbance.
        /// </summary>
        const string Doubling = "using System; namespace Plugin { public class TransformMacro { public float[] Execute(ushort[] w, float[] a, float[] b, float[] c) { float[] r = new float[a.Length]; for (int i = 0; i < r.Length; i++) r[i] = a[i] * 2; return r; } } }";
        /// <summary>
        /// Screen macro source with %MacroName% where the class name goes. Execute ignores
        /// everything but its twelfth argument, k, and returns "Lot" followed by it, so a lot
        /// number of 7 shows as "Lot7".
        /// </summary>
        const string LotMacro = "namespace Plugin { public class %MacroName% { public string Execute(ref float[] p, float[] a, float[] b, int c, string d, float[] e, string f, string g, System.DateTime h, string i, int j, int k, float l, float m, int n, float[] o, float[] q, float[] r, float[] s) { return \"Lot\" + k; } } }";

        /// <summary>
        /// Builds a 306-point ramp that starts at start and rises 0.001 per point. For example,
        /// Spectrum(0.6f) runs 0.600, 0.601 and so on up to 0.905. The same start always gives the
        /// same values, so whole arrays can be compared.
        /// </summary>
        static float[] Spectrum(float start)
        {
            // Used with 306 points, so the export checks can read 306 wavelength columns.
            return Enumerable.Range(0, 306).Select(i => start + i * 0.001f).ToArray();
        }

        /// <summary>
        /// Gives the open model what a user enters: specimens 1 to 3 (3 without reference values,
        /// 2 unnamed), reference values Moisture and Protein, ranges, then shows it in the grids.
        /// </summary>
        static F750ModelFileData Fill(MainForm form)
        {
            // Works on the form's own model, so the grids show it only after the UpdateUIWithModel
            // call below.
            F750ModelFileData m = form.currentModel;
            // The four lists are emptied first so the rows, columns and ranges added here are the
            // only ones, whatever the blank model held.
            m.TrainingSetRows.Clear();
            m.KnownValueRows.Clear();
            m.KnownValueColumns.Clear();
            m.SpectraRangeRows.Clear();
            // Specimen 2's name is empty so later checks see how an unnamed specimen comes back,
            // for example as "Untitled" in the CSV.
            string[] names = { "Min Temp", "", "Max Temp" };
            for (int s = 1; s <= 3; s++)
            {
                TrainingSetRow row = new TrainingSetRow(m) { SpecimenNumber = s, Name = names[s - 1] };
                // Each transform gets its own start, so a mix-up between them fails a compare. For
                // specimen 1 the absorbance starts at 0.6, the first derivative at 0.01 and the
                // second derivative at 0.001.
                row.AbsorbanceSpectra = Spectrum(0.5f + s / 10f);
                row.FirstDerivativeSpectra = Spectrum(0.01f * s);
                row.SecondDerivativeSpectra = Spectrum(0.001f * s);
                // Spectra is the second-derivative array itself, not a copy.
                row.Spectra = row.SecondDerivativeSpectra;
                m.TrainingSetRows.Add(row);
            }
            m.KnownValueColumns.Add(new KnownValueColumn(m, "Moisture"));
            m.KnownValueColumns.Add(new KnownValueColumn(m, "Protein"));
            // Only specimens 1 and 2 get reference rows, which leaves specimen 3 without reference
            // values. Values follow the column order, Moisture then Protein.
            m.KnownValueRows.Add(new KnownValueRow(m, new float[] { 11.5f, 6.25f }, 1));
            m.KnownValueRows.Add(new KnownValueRow(m, new float[] { 15.75f, 14.5f }, 2));
            foreach (KnownValueColumn column in m.KnownValueColumns)
            {
                // One range row per reference column, keyed by that column's ID; the open test
                // checks that the key still matches after loading.
                SpectraRangeRow ranges = new SpectraRangeRow(m, column.ID);
                ranges.SpectraRanges.Add(new SpectraRange(ranges) { Range = "600 - 900 nm" });
                m.SpectraRangeRows.Add(ranges);
            }
            // The form is disabled around the UI update, the same way the open test disables it
            // around LoadFilePath.
            form.Enabled = false;
            App.Call(form, "UpdateUIWithModel");
            form.Enabled = true;
            return m;
        }

        /// <summary>
        /// Adds one element of each kind through the Device View's Add menu and sets them as a user
        /// does in the property grid, and sets a Custom transform as its editor's Save does.
        /// </summary>
        static void Design(MainForm form)
        {
            F750ModelFileData m = form.currentModel;
            // Each handler appends one element after the default template's ten. The added texts
            // end up named StaticText_12 through Macro_15, and the reopened model holds 15
            // elements.
            App.Call(form, "mnuAddRule_Click", null, EventArgs.Empty);
            App.Call(form, "mnuAddStaticText_Click", null, EventArgs.Empty);
            App.Call(form, "mnuAddProgramVariable_Click", null, EventArgs.Empty);
            App.Call(form, "mnuAddRatioIndex_Click", null, EventArgs.Empty);
            App.Call(form, "macroToolStripMenuItem_Click", null, EventArgs.Empty);
            // Single works because the template holds no rule, ratio index or macro. Last picks
            // the added text and variable past any of the template's own.
            ScreenRule rule = m.ScreenElements.OfType<ScreenRule>().Single();
            // Setting Action swaps ActionDetails for a HideScreenElementAction, so the cast on the
            // next line holds only after this assignment.
            rule.Action = ScreenRule.ScreenRuleActionType.HideScreenElement;
            ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide = "StaticText_12";
            // The rule compares the lot number with 20.
            rule.Variable = ProgramVariableLabel.ProgramVariableType.LotNumber;
            rule.Value = "20";
            StaticTextLabel text = m.ScreenElements.OfType<StaticTextLabel>().Last();
            text.Text = "Hello";
            text.Location = new System.Drawing.Point(300, 200);
            ProgramVariableLabel lot = m.ScreenElements.OfType<ProgramVariableLabel>().Last();
            lot.Variable = ProgramVariableLabel.ProgramVariableType.LotNumber;
            lot.Prefix = "Lot ";
            lot.FontSize = FontType.Medium;
            RatioIndexLabel ratio = m.ScreenElements.OfType<RatioIndexLabel>().Single();
            // Reads the spectrum at 600 and 900 nm; the preview check expects the text to begin
            // with "R=0.".
            ratio.Formula = "A[600]/A[900]";
            ratio.Format = "D3";
            ratio.Prefix = "R=";
            ratio.Location = new System.Drawing.Point(200, 100);
            Macro macro = m.ScreenElements.OfType<Macro>().Single();
            macro.Value = LotMacro;
            macro.Save = true;
            macro.Alignment = AlignmentType.Right;
            // Saved with the model; the open test reads back "15.5".
            m.SimulatedEnvironment.Prediction1 = "15.5";
            m.TransformMacro = Doubling;
            // Checked first: the transform's own failure path shows a message box.
            m.TransformMacroEnabled = true;
            // On failure, the assert message carries the compiler output and the last execution
            // error.
            Assert.True((bool)App.Call(form, "CompileModelCode"), CompilerUtils.compilerResponse + AssemblyUtils.LastExecutionError);
            // With the transform already compiled and enabled, the Custom click applies it:
            // CurrentSpectraType becomes Custom and Spectra holds the doubled absorbance.
            App.Call(form, "mnuTransformCustom_Click", null, null);
            Assert.Equal("Custom", m.CurrentSpectraType);
        }

        [Fact]
        public void SaveWritesTheModelFileAndOpenBringsEveryTabBack()
        {
            // Fixed name in the temp folder, overwritten on each run. The format test uses a
            // different name, so the two tests do not clash.
            string path = Path.Combine(Path.GetTempPath(), "DataTests.modelBuilder");
            byte[] plugin;
            using (MainForm form = App.Start())
            {
                Fill(form);
                Design(form);
                // What SaveModel does below its dialogs.
                App.Call(form, "UpdateModelWithUI");
                // UpdateModelWithUI first copies the grids back into the model, so the compile
                // sees what the grids show.
                Assert.True((bool)App.Call(form, "CompileModelCode"));
                // The compiled output left at resultingPE is stored in the model file and compared
                // byte for byte below.
                plugin = File.ReadAllBytes(CompilerUtils.resultingPE);
                string export = Path.GetTempFileName();
                // The unbuilt model's export stops part way, as in SaveModel, and closes its file.
                try { App.Call(form, "Export", form.currentModel, export, "DataTests"); } catch (Exception) { }
                // The write on the next line needs the file unlocked even after Export failed part
                // way.
                Assert.False(FileUtils.IsFileLocked(new FileInfo(export)));
                // Three known bytes replace whatever Export wrote, which fixes the offsets checked
                // after the save.
                File.WriteAllBytes(export, new byte[] { 3, 1, 2 });
                F750ModelFileData.Save(path, form.currentModel, export, plugin);
            }

            byte[] file = File.ReadAllBytes(path);
            // Worked layout for format 6 with these sizes: byte 0 is the format and bytes 1 to 4
            // hold the export length, 3. Bytes 5 to 7 are the export bytes, bytes 8 to 11 hold the
            // plugin length, and the plugin starts at byte 12, with the XML after it.
            Assert.Equal(6, file[0]);
            Assert.Equal(3, BitConverter.ToInt32(file, 1));
            Assert.Equal(plugin.Length, BitConverter.ToInt32(file, 8));
            Assert.Equal(plugin, file.Skip(12).Take(plugin.Length).ToArray());

            // A second form reopens the file, so none of the first form's in-memory state can
            // satisfy the checks.
            using (MainForm form = App.Start())
            {
                // As File > Open does, with the form disabled.
                form.Enabled = false;
                // LoadFilePath loads the file into currentModel, fills the grids and preview, and
                // records the path as the current file name.
                App.Call(form, "LoadFilePath", path);
                form.Enabled = true;
                F750ModelFileData m = form.currentModel;
                Assert.Equal(path, App.Get<string>(form, "currentFileName"));

                Assert.Equal(new[] { 1, 2, 3 }, m.TrainingSetRows.Select(r => r.SpecimenNumber));
                Assert.Equal(new[] { "Min Temp", "", "Max Temp" }, m.TrainingSetRows.Select(r => r.Name));
                // Spectra comes back as twice specimen 1's absorbance (the Custom transform's
                // output), while the absorbance itself comes back unchanged.
                Assert.Equal(Spectrum(0.6f).Select(v => v * 2), m.TrainingSetRows[0].Spectra.Take(306));
                Assert.Equal(Spectrum(0.6f), m.TrainingSetRows[0].AbsorbanceSpectra.Take(306));
                // One grid row more than the specimens, as in the New test, where one specimen
                // gives two grid rows.
                Assert.Equal(4, App.Get<DataGridView>(form, "gridTrainingSet").Rows.Count);

                Assert.Equal(new[] { "Moisture", "Protein" }, m.KnownValueColumns.Select(c => c.Title));
                // Looked up by specimen number, not by position.
                Assert.Equal(new[] { 15.75f, 14.5f }, m.KnownValueRows.Single(r => r.SpecimenNumber == 2).Values.Take(2));
                // Grid row 1, cell 1 is specimen 2's Moisture.
                Assert.Equal("15.75", App.Get<DataGridView>(form, "gridReferenceValues").Rows[1].Cells[1].Value.ToString());

                // The second range row belongs to Protein, so its KnownValueID must equal the
                // reloaded Protein column's ID.
                SpectraRangeRow ranges = m.SpectraRangeRows[1];
                Assert.Equal(m.KnownValueColumns[1].ID, ranges.KnownValueID);
                Assert.Equal("600 - 900 nm", ranges.SpectraRanges.Single().Range);
                Assert.Equal("600 - 900 nm", App.Get<DataGridView>(form, "gridModelSpectra").Rows[1].Cells[0].Value);

                // The template's ten elements plus the five added by Design.
                Assert.Equal(15, m.ScreenElements.Count);
                ScreenRule rule = m.ScreenElements.OfType<ScreenRule>().Single();
                Assert.Equal(ProgramVariableLabel.ProgramVariableType.LotNumber, rule.Variable);
                Assert.Equal("StaticText_12", ((ScreenRule.HideScreenElementAction)rule.ActionDetails).ElementToHide);
                Assert.Equal("15.5", m.SimulatedEnvironment.Prediction1);
                Assert.Equal(FontType.Medium, m.ScreenElements.OfType<ProgramVariableLabel>().Last().FontSize);
                Macro macro = m.ScreenElements.OfType<Macro>().Single();
                Assert.Equal(LotMacro, macro.Value);
                Assert.True(macro.Save);
                Assert.Equal(AlignmentType.Right, macro.Alignment);

                Assert.True(m.TransformMacroEnabled);
                Assert.True(App.Get<ToolStripMenuItem>(form, "mnuTransformCustom").Checked);
                // The preview lays the opened screen out: the rule keeps the text (the lot number,
                // 7, is not above 20), the ratio index, program variable and macro show values.
                Control.ControlCollection labels = App.Get<Control>(form, "picPreview").Controls;
                Assert.Equal("Hello", labels["StaticText_12"].Text);
                // Only the start of the text is fixed, since the ratio's digits depend on the
                // spectrum the preview runs with.
                Assert.StartsWith("R=0.", labels["RatioIndex_14"].Text);
                Assert.Equal(new System.Drawing.Point(200, 100), labels["RatioIndex_14"].Location);
                Assert.Equal("Lot 7", labels["ProgramVariable_13"].Text);
                // The macro joins "Lot" and 7 with no space, unlike the program variable's "Lot "
                // prefix.
                Assert.Equal("Lot7", labels["Macro_15"].Text);
            }
        }

        [Fact]
        public void NewResetsToBlankModel()
        {
            using (MainForm form = App.Start())
            {
                Fill(form);
                Design(form);
                // Sets the private currentFileName by reflection, so the check below can see New
                // clear it.
                typeof(MainForm).GetField("currentFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, "old.modelBuilder");
                App.Call(form, "mnuFileNew_Click", null, EventArgs.Empty);

                F750ModelFileData m = form.currentModel;
                Assert.Equal("", App.Get<string>(form, "currentFileName"));
                // New leaves a single specimen whose first 306 values are all zero.
                Assert.Equal(new float[306], m.TrainingSetRows.Single().Spectra.Take(306));
                // The one specimen plus one extra grid row.
                Assert.Equal(2, App.Get<DataGridView>(form, "gridTrainingSet").Rows.Count);
                Assert.False(App.Get<DataGridView>(form, "gridTrainingSet").ReadOnly);
                Assert.Equal("Reference Value #1", m.KnownValueColumns.Single().Title);
                Assert.Equal(2, App.Get<DataGridView>(form, "gridReferenceValues").Rows.Count);
                // The one default range row.
                Assert.Equal("729 - 975 nm", App.Get<DataGridView>(form, "gridModelSpectra").Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);
                Assert.Equal("SecondDerivative", m.CurrentSpectraType);
                Assert.False(m.TransformMacroEnabled);
                Assert.False(App.Get<ToolStripMenuItem>(form, "mnuTransformCustom").Checked);
                Assert.True(App.Get<ToolStripMenuItem>(form, "mnuTransform2DA").Checked);
                // One combo entry per default template element.
                Assert.Equal(10, App.Get<ToolStripComboBox>(form, "lstScreenElements").Items.Count);
                // Nine texts for the ten elements, matching the nine preview controls that loading
                // the default template gives.
                Assert.Equal(9, AssemblyUtils.Text.Length);
            }
        }

        /// <summary>
        /// Load finds the XML after the model data of every format (2: one-byte length, 3: no plugin
        /// block, 4 to 6: a plugin block, empty when the plugin did not compile), gives rows saved
        /// with Spectra only that spectrum as every transform, and relinks the ranges to the model.
        /// </summary>
        [Fact]
        public void LoadReadsEveryFormatAndFillsMissingTransforms()
        {
            // A model built by hand with only Spectra set, so every load must fill the absorbance
            // and second derivative from it.
            F750ModelFileData model = new F750ModelFileData();
            // The saved name holds a line break, and every format loads it back as "MinTemp".
            model.TrainingSetRows.Add(new TrainingSetRow(model) { Name = "Min\r\nTemp", Spectra = Spectrum(0.5f) });
            SpectraRangeRow hunt = new SpectraRangeRow(model, Guid.NewGuid()) { WavelengthHuntMinimumR2 = 0.75f };
            hunt.SpectraRanges.Add(new SpectraRange(hunt) { Range = "600 - 900 nm" });
            // Two exclusion sets of different lengths, compared element by element after each
            // load.
            hunt.ExcludedWavelengths = new[] { new float[] { 705 }, new float[] { 801, 810 } };
            model.SpectraRangeRows.Add(hunt);
            string path = Path.Combine(Path.GetTempPath(), "DataTestsFormat.modelBuilder");
            string export = Path.GetTempFileName();
            File.WriteAllBytes(export, new byte[] { 3, 1, 2 });
            // Saved with an empty plugin, so the plugin length at byte 8 is 0 and the XML begins
            // at byte 12, which Skip(12) cuts out.
            F750ModelFileData.Save(path, model, export, new byte[0]);
            byte[] xml = File.ReadAllBytes(path).Skip(12).ToArray();

            // Each older header carries the same three export bytes before the XML. Format 2 gives
            // their length in one byte. Format 3 gives it in four bytes and has nothing after
            // them. Format 4 adds a plugin length of 2 and the plugin bytes 9, 9. The fourth file
            // is the format 6 file as saved.
            byte[][] files = {
                new byte[] { 2, 3, 3, 1, 2 }.Concat(xml).ToArray(),
                new byte[] { 3, 3, 0, 0, 0, 3, 1, 2 }.Concat(xml).ToArray(),
                new byte[] { 4, 3, 0, 0, 0, 3, 1, 2, 2, 0, 0, 0, 9, 9 }.Concat(xml).ToArray(),
                File.ReadAllBytes(path) };
            foreach (byte[] file in files)
            {
                File.WriteAllBytes(path, file);
                // Each pass rewrites the same path with the next format and loads it afresh.
                F750ModelFileData loaded = F750ModelFileData.Load(path);
                TrainingSetRow row = loaded.TrainingSetRows.Single();
                Assert.Equal("MinTemp", row.Name);
                Assert.Equal(Spectrum(0.5f), row.Spectra);
                // Assert.Same proves the filled transforms are the Spectra array itself, not
                // copies.
                Assert.Same(row.Spectra, row.AbsorbanceSpectra);
                Assert.Same(row.Spectra, row.SecondDerivativeSpectra);
                SpectraRangeRow ranges = loaded.SpectraRangeRows.Single();
                Assert.Equal("600 - 900 nm", ranges.SpectraRanges.Single().Range);
                Assert.Equal(0.75f, ranges.WavelengthHuntMinimumR2);
                Assert.Equal(new[] { new float[] { 705 }, new float[] { 801, 810 } }, ranges.ExcludedWavelengths);
            }
        }

        /// <summary>
        /// Climbs from the selected item to the grid's root. It then finds the first item with the
        /// label among the root's items and their children, and returns that item's child labels
        /// sorted, so the compares ignore display order. First throws when no item at those two
        /// levels has the label.
        /// </summary>
        static string[] Children(PropertyGrid grid, string label)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            GridItem item = root.GridItems.Cast<GridItem>().SelectMany(g => g.GridItems.Cast<GridItem>().Concat(new[] { g })).First(g => g.Label == label);
            return item.GridItems.Cast<GridItem>().Select(g => g.Label).OrderBy(l => l).ToArray();
        }

        [Fact]
        public void RuleShowsTheDetailsOfTheChosenActionInThePropertyGrid()
        {
            using (MainForm form = App.Start())
            {
                App.Call(form, "mnuAddRule_Click", null, EventArgs.Empty);
                PropertyGrid grid = App.Get<PropertyGrid>(form, "pgScreenElements");
                // Adding a rule selects it with its Action row focused. The default beep action
                // shows BeepDuration and NumberOfBeeps.
                Assert.Equal("Action", grid.SelectedGridItem.Label);
                Assert.Equal(new[] { "BeepDuration", "NumberOfBeeps" }, Children(grid, "ActionDetails"));

                // As the grid's drop-down sets a value (Mono's grid entry).
                object[] args = { ScreenRule.ScreenRuleActionType.HideScreenElement, null };
                // SetValue is found on the grid item's runtime type by reflection, and its bool
                // result must be true.
                Assert.True((bool)grid.SelectedGridItem.GetType().GetMethod("SetValue").Invoke(grid.SelectedGridItem, args));
                Assert.IsType<ScreenRule.HideScreenElementAction>(form.currentModel.ScreenElements.OfType<ScreenRule>().Single().ActionDetails);
                // After the new value, the grid shows the hide action's single property.
                Assert.Equal(new[] { "ElementToHide" }, Children(grid, "ActionDetails"));
            }
        }

        [Fact]
        public void ExportWritesSpecimensNamesReferenceValuesAndSpectra()
        {
            using (MainForm form = App.Start())
            {
                F750ModelFileData m = Fill(form);
                // A second reference row for specimen 1; the export still writes only one line for
                // that specimen.
                m.KnownValueRows.Add(new KnownValueRow(m, new float[] { 12f, 7f }, 1));
                string path = Path.GetTempFileName();
                // What File > Export does once its dialog gives the path.
                App.Call(form, "UpdateModelWithUI");
                // Writes a CSV of the model's specimens, names, reference values and spectra to
                // path.
                App.Call(form, "ExportCSV", m, path, "Export");

                // Lines end in "\r\n", so the split leaves an empty string after the last one.
                string[] lines = File.ReadAllText(path).Split(new[] { "\r\n" }, StringSplitOptions.None);
                // Header, three specimens, and the empty string after the final line break.
                Assert.Equal(5, lines.Length);
                Assert.Equal("", lines[4]);
                // The header's parts keep their leading spaces after the split on ','. Its
                // wavelengths run 285, 288 and on in 3 nm steps, so 306 points end at 285 + 305 ×
                // 3 = 1200.
                Assert.Equal("Specimen, Name, Moisture, Protein, 285, 288", string.Join(",", lines[0].Split(',').Take(6)));
                Assert.EndsWith(", 1197, 1200", lines[0]);
                // A named specimen gets a "#1 - " prefix. Its first values 0.001 and 0.002 are the
                // second-derivative ramp that Spectra holds.
                Assert.StartsWith("1,#1 - Min Temp, 11.5, 6.25, 0.001, 0.002,", lines[1]);
                // The unnamed specimen is written as Untitled, with no number prefix.
                Assert.StartsWith("2,Untitled, 15.75, 14.5, 0.002, 0.003,", lines[2]);
                // Specimen 1's second reference row adds no columns; a specimen without reference
                // values gets them empty, and its spectrum under the wavelengths.
                Assert.StartsWith("3,#3 - Max Temp, , , 0.003, 0.004,", lines[3]);
            }
        }

        [Fact]
        public void OpenOfACorruptFileKeepsTheFormAndItsTabs()
        {
            using (MainForm form = App.Start())
            {
                string path = Path.Combine(Path.GetTempPath(), "DataTestsCorrupt.modelBuilder");
                // Plain text, which is not a model file.
                File.WriteAllText(path, "not a model");
                TabControl tabs = App.Get<TabControl>(form, "tcModel");
                string[] before = tabs.TabPages.Cast<TabPage>().Select(t => t.Name).ToArray();
                // Answering gives the open dialog the path and OK, runs the handler, and returns
                // the message texts shown.
                var messages = App.Answering(App.Get<FileDialog>(form, "openModelDialog"), path, DialogResult.OK,
                    () => App.Call(form, "mnuFileOpen_Click", null, EventArgs.Empty));
                Assert.Equal(new[] { "Error loading model!" }, messages);
                Assert.True(form.Enabled);
                Assert.Equal(before, tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
                // Four tabs, so the equality check above compares a real set of pages.
                Assert.Equal(4, before.Length);
            }
        }
    }
}
