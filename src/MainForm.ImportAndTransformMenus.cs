/*
 * Holds the main form's menu and toolbar handlers for importing reference values and training
 * sets, starting a background spectra search, applying a compiled custom transform macro to the
 * training set, and redrawing the spectra graph when wavelength bounds or grid rows change.
 * Reference value import checks the CSV's shape itself before passing the file name to
 * currentModel, then refreshes the grid from the model. The custom transform path pulls UI state
 * into the model, lets the user edit the macro, compiles it, and test-runs it on a synthetic
 * 306-point spectrum. Only after that succeeds does it transform every training row; on failure it
 * can fall back to second derivative through mnuTransformSpectra_Click. Long operations disable
 * the form, and the row-removal handler checks Enabled, so grid changes made during them are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ModelBuilder.Data;
using DeviceDataLibrary;
using Microsoft.Win32;
using ModelBuilder.Utils;
using System.IO;
using Windows7.Multitouch.WinForms;
using System.CodeDom.Compiler;
using ModelBuilder.Controls;
using System.Linq;
using Windows7.Multitouch;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Dialogs;

namespace ModelBuilder
{
    public partial class MainForm : Form
	{

        #region Menu Items

        private void mnuImportReferenceValue_Click(object sender, EventArgs e)
        {
            // Nothing is read unless the user confirms the file dialog.
            if (importReferenceValuesDialog.ShowDialog() == DialogResult.OK)
            {
                // Keeps offering Retry while the file is locked; Cancel leaves the handler without
                // reading or changing anything.
                while (FileUtils.IsFileLocked(new FileInfo(importReferenceValuesDialog.FileName)))
                {
                    if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing reference values", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // The whole file is read into memory, one string per line, and every check below
                // works on these lines.
                string[] ReferenceValuesAsString = File.ReadAllLines(importReferenceValuesDialog.FileName);

                // validate CSV file...
                // flags for what validated
                bool firstLineIsTitle = false;
                // notValid starts false and is set by each check in turn; firstLineIsTitle only
                // matters once the file passes.
                bool notValid = false;

                // see if file is too small...
                if (ReferenceValuesAsString.Count() < 2)
                {
                    // Fewer than two lines is rejected outright, even a single all-numeric row.
                    notValid = true;
                }
                else
                {
                    // see if all rows are all same length
                    List<int> ColCounts = new List<int>();
                    foreach (string row in ReferenceValuesAsString)
                    {
                        // A row's column count is its number of commas plus one.
                        ColCounts.Add(row.Split(',').Length);
                    }

                    // Distinct leaves exactly one value only when every row has the same column
                    // count, e.g. counts 3,3,3 pass while 3,3,2 give two distinct values and fail.
                    notValid = ColCounts.Distinct().Count() != 1;

                    if (!notValid)
                    {
                        // look for header
                        string[] cols = new string[0];
                        float value;
                        int colCount = 0;
                        cols = ReferenceValuesAsString[0].Split(',');
                        foreach (var col in cols)
                        {
                            // Any cell in the first line that does not parse as a float marks that
                            // line as a header, e.g. "Specimen #, Dry Matter, TSS" fails on all
                            // three cells.
                            if (!float.TryParse(col, out value))
                            {
                                colCount++;
                            }
                        }
                        firstLineIsTitle = colCount > 0;

                        int rowCount = 0;
                        int badRows = 0;
                        foreach (string row in ReferenceValuesAsString)
                        {
                            // The header row is skipped so it is not counted as a bad row.
                            if (rowCount == 0 && firstLineIsTitle)
                            {
                            }
                            else
                            {
                                cols = row.Split(',');
                                foreach (var col in cols)
                                {
                                    // The break ensures a row with several non-numeric cells adds
                                    // only one to badRows.
                                    if (!float.TryParse(col, out value)) {
                                        badRows++;
                                        break;
                                    }
                                }
                            }

                            rowCount++;
                        }

                        // if all rows are not numeric, it's not a valid CSV file.
                        if (ReferenceValuesAsString.Count() - badRows == (firstLineIsTitle ? 1 : 0))
                        {
                            notValid = true;
                        }
                    }
                }



                if (notValid)
                {
                    MessageBox.Show("The reference values file does not appear to be valid.  Values must be stored in CSV format.  For example...\n\nSpecimen #, Dry Matter, TSS\n1, 3.1, 5.6\n2, 3.5, 5.8\n3, 3.6, 5.9\n4, 3.9, 6.3\n\nThese files can be viewed using MS Excel but must be saved as CSV files.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Yes overwrites the existing values; No passes false so the model keeps what
                    // it already has.
                    bool OverwriteExisting = MessageBox.Show("Would you like to overwrite the existing reference values?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    // The model reads the file itself, using the header flag found above; the grid
                    // is then rebuilt from the model before its tab is shown.
                    currentModel.ImportReferenceValues(importReferenceValuesDialog.FileName, OverwriteExisting, firstLineIsTitle);
                    SyncReferenceValuesGridWithModel();
                    tcModel.SelectedTab = tpReferenceValues;   // select reference values tab
                }
            }
        }

        private void mnuSuggestSpectra_Click(object sender, EventArgs e)
        {
            // Only the search tab stays visible while the search runs, and the toolbar is locked
            // out.
            mnuToolbar.Enabled = false;

            // hide all non-needed UI
            tcModel.TabPages.Remove(tpTrainingSet);
            tcModel.TabPages.Remove(tpReferenceValues);
            tcModel.TabPages.Remove(tpModelSpectra);
            tcModel.TabPages.Remove(tpModelAnalysis);
            tcModel.TabPages.Remove(tpDeviceView);

            // Progress is reset and Cancel enabled before the worker starts.
            pbSearchProgress.Value = 0;
            btnCancelSearch.Enabled = true;

            lblSearchStatus.Text = "Initializing...";


            tcModel.TabPages.Add(tpSearch);
            // Refresh and DoEvents make the search tab paint before the background work begins.
            tpSearch.Invalidate();
            tpSearch.Refresh();
            Application.DoEvents();


            // A new worker is made on each click, so its DoWork handler is attached exactly once
            // per worker.
            searchSpectraBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.searchSpectraBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.searchSpectraBackgroundWorker_DoWork);

            searchSpectraBackgroundWorker.RunWorkerAsync();
        }

        private void mnuLoadDefaultTemplate_Click(object sender, EventArgs e)
        {
            LoadDefaultScreen();
        }

		#endregion
        #region Transform / Spectra Mode Menu Items


        // Check: transform menu items...
        private void mnuTransformCustom_Click(object sender, EventArgs e)
        {
            // Every exit from this method puts Enabled and the wait cursor back.
            this.Enabled = false;
            UseWaitCursor = true;

            // With null event args the editor is skipped and the macro already in the model is
            // compiled and applied as it stands.
            if (e != null)
            {
                // Pulls current UI settings into the model before the macro is read from it.
                UpdateModelWithUI();

                // its possible macro could be blank
                if (currentModel.TransformMacro == "(empty)")
                {
                    // The "(empty)" placeholder is replaced by the template file from the
                    // application's base directory.
                    currentModel.TransformMacro = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BlankTransformTemplate.cs.txt"));
                }

                // load transform macro into window...
                Dialog dlg = new Dialog("Transform Macro", currentModel.TransformMacro, true);
                dlg.ShowIcon = false;
                dlg.ShowInTaskbar = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.fctb.Text = currentModel.TransformMacro;
                dlg.ShowDialog();

                // Closing the editor without saving disables the macro and returns before anything
                // is compiled or transformed.
                if (dlg.saveChanges)
                {
                    currentModel.TransformMacro = dlg.fctb.Text;
                }
                else
                {
                    // exit without saving...
                    UseWaitCursor = false;
                    this.Enabled = true;
                    currentModel.TransformMacroEnabled = false;
                    return;
                }
            }
            // An empty macro simply disables the transform, with no compile and no message.
            if (currentModel.TransformMacro == "")
            {
                currentModel.TransformMacroEnabled = false;
            }
            else
            {
                bool success = false;
                try
                {
                    currentModel.TransformMacroEnabled = true;
                    // The macro must both compile and run on a test spectrum before it is treated
                    // as usable.
                    success = CompileModelCode();
                    if (success)
                    {
                        ushort[] wavelengths = new ushort[306];
                        for (int i = 0; i < wavelengths.Length; i++)
                        {
                            // Wavelengths run from 285 in steps of 3: i = 0 gives 285, i = 305
                            // gives 1200, 306 points in all.
                            wavelengths[i] = (ushort)(285 + (i * 3));
                        }

                        float[] testSpectra = new float[306];
                        for (int i = 0; i < 306; i++)
                        {
                            // The test spectrum is 0 to 305 and is passed as all three inputs.
                            testSpectra[i] = (float)i;
                        }

                        success = AssemblyUtils.ExceuteTransform(CompilerUtils.resultingDLL, wavelengths, testSpectra, testSpectra, testSpectra);
                    }
                }
                catch
                {
                    // Any exception from compiling or the test run counts as failure.
                    success = false;
                }
                currentModel.TransformMacroEnabled = success;

                // if code compiled and ran successfully then the spectra needs to be transformed...
                if (success)
                {
                    foreach (var row in currentModel.TrainingSetRows)
                    {
                        // Each row's spectra are copied before the macro gets them, and a missing
                        // spectrum is replaced by 306 zeros, since a new float array already holds
                        // zeros.
                        float[] ABS = null;
                        float[] _1da = null;
                        float[] _2da = null;

                        if (row.AbsorbanceSpectra == null)
                        {
                            ABS = new float[306];
                            ABS.Initialize();
                        }
                        else
                        {
                            ABS = (float[])row.AbsorbanceSpectra.Clone();
                        }
                        if (row.FirstDerivativeSpectra == null)
                        {
                            _1da = new float[306];
                            _1da.Initialize();
                        }
                        else
                        {
                            _1da = (float[])row.FirstDerivativeSpectra.Clone();
                        }
                        if (row.SecondDerivativeSpectra == null)
                        {
                            _2da = new float[306];
                            _2da.Initialize();
                        }
                        else
                        {
                            _2da = (float[])row.SecondDerivativeSpectra.Clone();
                        }
                        ushort[] wavelengths = new ushort[306];
                        for (int i = 0; i < wavelengths.Length; i++)
                        {
                            wavelengths[i] = (ushort)(285 + 3 * i);
                        }

                        // On success the output is read from AssemblyUtils.TransformResults; a row
                        // that fails gets 306 zeros and the loop carries on with the next row.
                        if (AssemblyUtils.ExceuteTransform(CompilerUtils.resultingDLL, wavelengths, ABS, _1da, _2da))
                        {
                            row.Spectra = AssemblyUtils.TransformResults;
                        }
                        else
                        {
                            // unable to transform
                            row.Spectra = new float[306];
                        }
                    }

                    // The spectra type is stored as the enum's name string.
                    currentModel.CurrentSpectraType = F750ModelFileData.SpectraTransform.Custom.ToString();

                    // The grid stays read-only while the custom transform is active, and the
                    // transform menu items are kept so that only one is checked.
                    gridTrainingSet.ReadOnly = true;
                    mnuTransformCustom.Checked = true;
                    mnuTransform1DA.Checked = false;
                    mnuTransform2DA.Checked = false;
                    mnuTransformABS.Checked = false;
                    UpdateUIWithModel();

                    RenderSpectraGraph();
                }
                else
                {
                    // If the custom transform was the active one, the code falls back to second
                    // derivative by calling the spectra handler directly with null args.
                    gridTrainingSet.ReadOnly = false;
                    if (mnuTransformCustom.Checked)
                    {
                        // macro is selected, but code didn't compile...
                        currentModel.TransformMacroEnabled = false;

                        mnuTransformCustom.Checked = false;
                        mnuTransform1DA.Checked = false;
                        MessageBox.Show("Invalid custom transform.  The Transform Macro must compile successfully before it can be applied.  The current transform will now be changed to Second Derivative since this custom transform is not usable.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        mnuTransform2DA.Checked = true;
                        mnuTransformABS.Checked = false;
                        mnuTransformSpectra_Click(mnuTransform2DA, null);
                    }
                    else
                    {
                        MessageBox.Show("Invalid custom transform.  The Transform Macro must compile successfully before it can be applied.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            UseWaitCursor = false;
            this.Enabled = true;
        }

        private void mnuImportTrainingSet_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.UseWaitCursor = true;

            // Raw is the default, so when no built-in transform is checked, for example with the
            // custom transform, the training set is imported as raw.
            ExportDataUtils.ExportType exportType = ExportDataUtils.ExportType.Raw;

            if (mnuTransformABS.Checked)
            {
                exportType = ExportDataUtils.ExportType.Raw;
            }
            else if (mnuTransform1DA.Checked)
            {
                exportType = ExportDataUtils.ExportType.FirstDeriv;
            }
            else if (mnuTransform2DA.Checked)
            {
                exportType = ExportDataUtils.ExportType.SecondDeriv_GainAdj;
            }

            // The import uses the type matching the checked transform, and the graph is redrawn
            // afterwards.
            ImportMeasurementsAndTrainingSets(exportType);


            RenderSpectraGraph();
            picSpectraGraph.Invalidate();
            this.Enabled = true;
            this.UseWaitCursor = false;
        }

        #endregion
        #region Toolbar Items

        private void lstStartWavelength_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a change made by the user through the focused control re-renders the graph.
            // Setting the index from code does not trigger a redraw. Mono never focuses a menu's
            // combo box; there the user's pick shows as the item being selected.
            if (lstStartWavelength.Focused || lstStartWavelength.Selected)
            {
                RenderSpectraGraph();
                picSpectraGraph.Invalidate();
            }
        }

        private void lstEndWavelength_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The same rule as the start wavelength list: only a user's change redraws the graph.
            if (lstEndWavelength.Focused || lstEndWavelength.Selected)
            {
                RenderSpectraGraph();
                picSpectraGraph.Invalidate();
            }
        }

		#endregion

        private void gridTrainingSet_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Changes are skipped while the form is disabled, for example during an import or
            // transform, and while the grid is deleting a row itself. Mono's grid takes out and
            // re-adds its new-row when its window or parent changes, which changes no row.
            if (Enabled && !gridTrainingSet.deletingRow && e.RowIndex < gridTrainingSet.Rows.Count)
            {
                // The grid's changes are applied to the model before redrawing, so the graph
                // reflects the removed row.
                ApplyTrainingSetGridChanges();
                RenderSpectraGraph();
                picSpectraGraph.Invalidate();
            }
        }


        private int DropDownWidth(ToolStripComboBox myCombo)
        {
            // Returns the widest item text measured in the combo's font plus 10 pixels; an empty
            // list gives 10.
            int maxWidth = 0;
            int temp = 0;
            foreach (var obj in myCombo.Items)
            {
                temp = TextRenderer.MeasureText(obj.ToString(), myCombo.Font).Width;
                if (temp > maxWidth)
                {
                    maxWidth = temp;
                }
            }
            return maxWidth + 10;
        }

        private void mnuFileImportTrainingset_Click(object sender, EventArgs e)
        {

        }

        private void mnuFileImportReferenceValues_Click(object sender, EventArgs e)
        {

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The designer's components are disposed only on explicit disposal, not from a
			// finalizer; the base class is disposed in both cases.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

    }
}
