/*
 * Handles the form's file and build commands: new, open, save, save as, CSV and binary export,
 * training set import and the model build, plus screen element selection and graph zoom. Before
 * export, save or build, UpdateModelWithUI pulls grid edits into currentModel. Save and SaveModel
 * compile the plugin, write the binary regression data to a temporary file through Export and
 * ExportV3, and pass both to F750ModelFileData.Save. ExportV3 reads the shared fields results and
 * userSelectedPCs, which mnuBuild_Click resets before starting its background worker. LoadFilePath
 * replaces currentModel, rebuilds its screen element list and tabs, and then refreshes the UI from
 * the model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DeviceDataLibrary;
using Microsoft.CSharp;
using ModelBuilder.Data;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;

namespace ModelBuilder
{
    public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Keeps the remove menu item and the property grid in step with the list. With no
		/// selection (index -1) only the remove item is disabled, and the grid keeps showing the
		/// previous element.
		/// </summary>
		private void lstScreenElements_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lstScreenElements.SelectedIndex == -1)
			{
				mnuRemoveScreenElement.Enabled = false;
			}
			else
			{
				mnuRemoveScreenElement.Enabled = true;

				// The list index is used directly as an index into ScreenElements, so the list
				// must hold the elements in the same order.
				currentlySelectedScreenElement = lstScreenElements.SelectedIndex;

				pgScreenElements.SelectedObject = currentModel.ScreenElements[currentlySelectedScreenElement];
				// The element named "RecordNumberVariable" is still shown in the grid, but the
				// grid is disabled so it cannot be edited.
				if (currentModel.ScreenElements[currentlySelectedScreenElement].Name == "RecordNumberVariable")
				{
					pgScreenElements.Enabled = false;
				}
				else
				{
					pgScreenElements.Enabled = true;
				}
				// These are exact type tests, so a subclass of ScreenRule or SimulatedEnvironment
				// falls through to the collapse branch.
				if (currentModel.ScreenElements[currentlySelectedScreenElement].GetType() == typeof(ModelBuilder.DeviceView.ScreenRule))
				{
					pgScreenElements.ExpandAllGridItems();
					// After expanding, selection moves to the first item under the selected item's
					// parent, so a rule opens on its first property.
					pgScreenElements.SelectedGridItem = pgScreenElements.SelectedGridItem.Parent.GridItems[0];
				}
				else if (currentModel.ScreenElements[currentlySelectedScreenElement].GetType() == typeof(ModelBuilder.DeviceView.SimulatedEnvironment))
				{
					// The simulated environment stays selectable, but the remove item enabled
					// above is turned off again.
					mnuRemoveScreenElement.Enabled = false;
				}
				else
				{
					pgScreenElements.CollapseAllGridItems();
				}
			}
		}
		private void visualLayout_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// If property was changed in the visual layout, the grid must be refreshed

			pgScreenElements.Refresh();

			// The preview is redrawn after the grid so both show the changed value.
			ReDrawPreview();
		}

		#region "Graph Zoom handling"
		/// <summary>
		/// Zooms into model spectra canvas based on zoom factor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void mnuZoomIn_Click(object sender, System.EventArgs e)
		{

			// Multiplies the zoom by 1.45 on each click: 1 becomes 1.45, then 2.1025.
			picSpectraGraph.Zoom += picSpectraGraph.Zoom * 0.45;
		}

		/// <summary>
		/// Zooms out model spectra canvas based on zoom factor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void mnuZoomOut_Click(object sender, System.EventArgs e)
		{
			// Multiplies the zoom by 0.55, so it nears zero but never reaches it. Zoom in then out
			// gives 1 × 1.45 × 0.55 = 0.7975, not 1.
			picSpectraGraph.Zoom -= picSpectraGraph.Zoom * 0.45;
		}
		#endregion

		#region "Export Model"
		/// <summary>
		/// Exports the training set as CSV. The binary regression export is written only when the
		/// model is saved.
		/// </summary>
		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			if (exportModelDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					string sFile = exportModelDialog.FileName;

					// Pending grid edits are copied into currentModel first so the CSV matches
					// what is on screen.
					UpdateModelWithUI();


					// Repeats the lock check until the file is free or the user picks Cancel,
					// which ends the export without writing.
					while (ModelBuilder.Utils.FileUtils.IsFileLocked(new System.IO.FileInfo(exportModelDialog.FileName)))
					{
						if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error exporting model file", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
						{
							return;
						}
					}

					ExportCSV(currentModel, sFile, System.IO.Path.GetFileNameWithoutExtension(sFile));


				}
				catch (Exception ex)
				{
					// Any failure, including one from ExportCSV, shows the same generic message.
					System.Windows.Forms.MessageBox.Show("Error saving model!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Writes a header of "Specimen, Name", each reference value title and each model
		/// wavelength, then one line per training set row. With titles Fat and Protein and
		/// wavelengths 900 and 902, the header is "Specimen, Name, Fat, Protein, 900, 902", and
		/// specimen 5 named A gives "5,#5 - A, 12.3, 4.5, " followed by its spectra.
		/// </summary>
		private void ExportCSV(F750ModelFileData aModel, string aPath, string modelName)
		{
			// File.Create truncates an existing file, so a failure midway leaves a partial CSV.
			using (System.IO.FileStream f = System.IO.File.Create(aPath))
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				sb.Append("Specimen, Name");
				int iV = aModel.KnownValueColumns.Count;
				for (int i = 0; i < iV; i++)
				{
					string title = aModel.KnownValueColumns[i].Title;
					sb.Append(", " + title);
				}
				for (int i = 0; i < aModel.ModelWavelengths.Length; i++)
				{
					sb.Append(", " + aModel.ModelWavelengths[i].ToString());
				}
				sb.Append("\r\n");


				foreach (ModelBuilder.Data.TrainingSetRow tsr in aModel.TrainingSetRows)
				{
					sb.Append(tsr.SpecimenNumber + ",");
					// An unnamed row is written as Untitled. Otherwise the specimen number is
					// repeated inside the name field.
					if (tsr.Name.Length == 0)
					{
						sb.Append("Untitled");
					}
					else
					{
						sb.Append("#" + tsr.SpecimenNumber + " - " + tsr.Name);
					}


					for (int i = 0; i < iV; i++)
					{

						// Values come from the specimen's first reference row, and are left empty
						// when it has none, so the line matches the header.
						string value = "";
						// Each reference value column searches all reference rows again, so the
						// cost grows with rows × columns × reference rows.
						for (int j = 0; j < aModel.KnownValueRows.Count; j++)
						{
							if (aModel.KnownValueRows[j].SpecimenNumber == tsr.SpecimenNumber)
							{
								value = aModel.KnownValueRows[j].Values[i].ToString();
								break;
							}
						}
						sb.Append(", " + value);
					}

					// Every spectrum value in the row is written, with no check against the number
					// of header wavelengths.
					for (int i = 0; i < tsr.Spectra.Length; i++)
					{
						sb.Append(", " + tsr.Spectra[i].ToString());
					}
					sb.Append("\r\n");
				}

				// Encoding.UTF8.GetBytes writes no byte order mark.
				byte[] bufferf = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
				f.Write(bufferf, 0, bufferf.Length);

				f.Flush();
				f.Close();
			}

		}

		/// <summary>
		/// Saves regression data to file for the given model
		/// </summary>
		/// <param name="aModel"></param>
		/// <param name="aPath"></param>
		/// <remarks></remarks>
		private void ExportV3(F750ModelFileData aModel, string aPath, string modelName)
		{
			// Holds the chosen principal component count per analyte, counted from 1. An entry
			// left at 0 means none was chosen.
			int[] principleComponents = new int[aModel.KnownValueColumns.Count];

			// Exceptions here are swallowed, for example when results is null. Affected entries
			// stay 0, and the results[...][0 - 1] lookups below then throw to the caller.
			try
			{
				for (int analyte = 0; analyte < aModel.KnownValueColumns.Count; analyte++)
				{
					// An entry of -1 means the user picked nothing for that analyte. Any other
					// value is used as the component count.
					if (userSelectedPCs != null && userSelectedPCs[analyte] != -1)
					{
						principleComponents[analyte] = userSelectedPCs[analyte];
					}
					else
					{
						// Takes the first result flagged IsBest, assuming results[analyte][pc - 1]
						// holds the fit with pc components. If the third entry is the best, pc is
						// 3.
						for (int pc = 1; pc <= results[analyte].Max(x => x.PrincipleComponents); pc++)
						{
							if (results[analyte][pc - 1].IsBest)
							{

								principleComponents[analyte] = pc;

								break;
							}
						}
					}


				}
			}
			catch
			{
			}

			using (System.IO.FileStream f = System.IO.File.Create(aPath))
			using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(f))
			{
				byte version = 3;

				// The file starts with a version byte of 3.
				bw.Write(version); // Version of IR4 SDK that is required to run model


				string fileName = "";

				// Security issue here if file name is corrupted...
				string validFileNameCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789" + "!@#$%^&*()_+-={}|[]\\:\";'<>? ./~` êçãáâéôõó";
				// Characters outside the list are dropped and the rest is cut to 20 characters.
				// Accented letters in the list take two UTF-8 bytes, so the name is at most 40
				// bytes and fits its one-byte length.
				foreach (char c in modelName)
					if (validFileNameCharacters.IndexOf(c) > -1) fileName += c;

				if (fileName.Length > 20) fileName = fileName.Substring(0, 20);

				byte[] specificName = System.Text.Encoding.UTF8.GetBytes(fileName);

				int numAnalytes = aModel.KnownValueColumns.Count;
				// The name is written as a one-byte length followed by its UTF-8 bytes.
				bw.Write((byte)specificName.Length);
				bw.Write(specificName);


				// Does the information on if the summary statistics exist
				if (results == null)
				{
					// This flag byte tells readers whether summary statistics follow: 0 when
					// results is null, 1 otherwise.
					bw.Write((byte)0);
				}
				else
				{

					bw.Write((byte)1);
				}




				// The analyte count is cast to a byte. mnuBuild_Click refuses more than ten
				// reference values.
				bw.Write((byte)numAnalytes); // # of Analytes


				for (int analyte = 0; analyte < aModel.KnownValueColumns.Count; analyte++)
				{
					string columnNameText = aModel.KnownValueColumns[analyte].Title;




					// Column titles use the same one-byte length prefix as the model name.
					byte[] columnNameBytes = System.Text.Encoding.UTF8.GetBytes(columnNameText);

					bw.Write((byte)(columnNameBytes.Length));
					bw.Write(columnNameBytes);

					// Each analyte writes its intercept as a float, then the wavelength count and
					// the component count as ushorts.
					bw.Write((float)results[analyte][principleComponents[analyte] - 1].InterceptCoefficient);
					bw.Write((ushort)results[analyte][principleComponents[analyte] - 1].Wavelengths.Count());

					bw.Write((ushort)results[analyte][principleComponents[analyte] - 1].PrincipleComponents);

					float[] wavelengths = results[analyte][principleComponents[analyte] - 1].Wavelengths;

					for (int i = 0; i < wavelengths.Count(); i++)
					{

						// Each wavelength is truncated to a ushort, so 902.7 is written as 902.
						bw.Write((ushort)wavelengths[i]);

						// Each wavelength record holds minimum, maximum, coefficient and weight,
						// then one coefficient per component. That is 2 + 16 + 4 × components
						// bytes: 30 bytes for three components.
						bw.Write((float)results[analyte][principleComponents[analyte] - 1].SpectraPixelMinimums[i]);
						bw.Write((float)results[analyte][principleComponents[analyte] - 1].SpectraPixelMaximums[i]);
						bw.Write((float)results[analyte][principleComponents[analyte] - 1].RegressionCoefficients[i]);
						bw.Write((float)results[analyte][principleComponents[analyte] - 1].RegressionCoefficientWeights[i]);

						for (int ii = 0; ii < results[analyte][principleComponents[analyte] - 1].PrincipleComponents; ii++)
						{
							bw.Write((float)results[analyte][principleComponents[analyte] - 1].PrincipleComponentRegressionCoefficients[ii][i]);
						}
					}



					// The row count comes from the stored spectra matrix for this analyte, and the
					// reference, predicted and cross-validated values are indexed by that same
					// count.
					bw.Write((ushort)(NIPALSUtils.fixedNiplsSpectraMatrix[analyte].Rows));

					for (int rowIndex = 0; rowIndex < NIPALSUtils.fixedNiplsSpectraMatrix[analyte].Rows; rowIndex++)
					{
						// These values are written without a cast, so their size follows their
						// declared type.
						bw.Write(results[analyte][principleComponents[analyte] - 1].ReferenceValues[rowIndex]);
						bw.Write(results[analyte][principleComponents[analyte] - 1].PredictedValues[rowIndex]);
						bw.Write(results[analyte][principleComponents[analyte] - 1].CVPredictedValues[rowIndex]);
					}

					// The spectra matrix is written row by row, using only as many columns as
					// there are model wavelengths.
					for (int rowIndex = 0; rowIndex < NIPALSUtils.fixedNiplsSpectraMatrix[analyte].Rows; rowIndex++)
					{
						for (int i = 0; i < wavelengths.Count(); i++)
						{
							bw.Write((float)NIPALSUtils.fixedNiplsSpectraMatrix[analyte][rowIndex, i]);
						}
					}
				}




				bw.Flush();

				f.Flush();
				f.Close();
			}

		}

		/// <summary>
		/// Every save goes through this method, so the saved model always carries the version 3
		/// layout.
		/// </summary>
		private void Export(F750ModelFileData aModel, string aPath, string modelName)
		{
			ExportV3(aModel, aPath, modelName);
		}

		/// <summary>
		/// Signed square root: -9 gives -3, 4 gives 2 and 0 gives 0.
		/// </summary>
		public static float Root(float value)
		{
			int sign = 1;

			if (value < 0)
				sign = -1;

			return (float)Math.Sqrt(Math.Abs(value)) * sign;
		}


		#endregion




		#region "Toolbar handling"


		/// <summary>
		/// A change of wavelength notation only needs the spectra graph redrawn.
		/// </summary>
		private void mnuSetupAdvancedWavelengthNotationValue_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			picSpectraGraph.Refresh();
			picSpectraGraph.Invalidate();
		}



		#region "Build"
		/// <summary>
		/// Commits the grids, then runs every validation. A failed check shows its own message and
		/// may switch tabs, so one click can show several messages. Only when all checks pass is
		/// the UI switched to the build tab and the background build started.
		/// </summary>
		private void mnuBuild_Click(object sender, System.EventArgs e)
		{
			bool bFail = false;

			// So it doesnt bork when cell is left being edited
			if ((this.gridModelSpectra.CurrentCell != null) && this.gridModelSpectra.CurrentCell.IsInEditMode)
			{
				try
				{
					// Errors from detaching the editor are ignored. CancelEdit then drops the
					// value still being typed, so it is not built.
					this.gridModelSpectra.CurrentCell.DetachEditingControl();
				}
				catch (Exception ex)
				{

				}
				this.gridModelSpectra.CancelEdit();
			}

			if ((this.gridTrainingSet.CurrentCell != null) && this.gridTrainingSet.CurrentCell.IsInEditMode)
			{
				try
				{
					this.gridTrainingSet.CurrentCell.DetachEditingControl();
				}
				catch (Exception ex)
				{

				}
				this.gridTrainingSet.CancelEdit();
			}


			if ((this.gridReferenceValues.CurrentCell != null) && this.gridReferenceValues.CurrentCell.IsInEditMode)
			{
				try
				{
					this.gridReferenceValues.CurrentCell.DetachEditingControl();
				}
				catch (Exception ex)
				{

				}
				this.gridReferenceValues.CancelEdit();
			}

			// The model is refreshed from the UI before validation, so the checks see the grids'
			// current contents.
			UpdateModelWithUI();
			SyncModelSpectraGridWithModel();

			// The tab-specific menus are hidden because the tabs are about to be replaced by the
			// build tab.
			mnuModelSpectra.Visible = false;
			mnuReferenceValueMenu.Visible = false;
			mnuTrainingSetMenu.Visible = false;

			// Ten reference values at most, which also keeps the binary export's one-byte analyte
			// count in range.
			if (currentModel.KnownValueColumns.Count > 10)
			{
				MessageBox.Show("This version only allows up to 10 Reference Values for each model.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				bFail = true;
			}

			// Stops at the first duplicated specimen number, so the message appears only once.
			foreach (ModelBuilder.Data.KnownValueRow row in currentModel.KnownValueRows)
			{
				if (currentModel.KnownValueRows.Where(x => x.SpecimenNumber == row.SpecimenNumber).Count() > 1)
				{
					MessageBox.Show("More than one reference value was specified for a single specimen number", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					bFail = true;
					break;
				}
			}

			// Sums the ranges of every range row whose KnownValueID matches the column's ID.
			// Column ID 7 with two range rows of 3 and 2 ranges gives 5.
			int[] rowsPerSpectra = new int[currentModel.KnownValueColumns.Count];
			for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
			{

				foreach (SpectraRangeRow row in currentModel.SpectraRangeRows)
				{
					if (row.KnownValueID == currentModel.KnownValueColumns[i].ID)
					{
						rowsPerSpectra[i] += row.SpectraRanges.Count();

					}
				}
			}

			bool rowsPerSpectraFail = false;
			for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
			{
				if (rowsPerSpectra[i] < 1)
				{
					rowsPerSpectraFail = true;
				}
			}

			if (rowsPerSpectraFail)
			{
				// Index 2 is the model spectra tab in the order LoadFilePath adds the tabs.
				this.tcModel.SelectedIndex = 2;
				MessageBox.Show("At least one Model Spectra Range must exist for each Reference Value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				bFail = true;
			}

			// NO SpectraRange found for each KnownValueColumn (reference value)
			if (currentModel.KnownValueColumns.Count > currentModel.SpectraRangeRows.Select(x => x.KnownValueID).Distinct().Count())
			{
				// This check compares only counts of distinct IDs, so a range row whose ID matches
				// no column can hide a missing one. When both range checks fail, the same message
				// is shown twice.
				this.tcModel.SelectedIndex = 2;
				MessageBox.Show("At least one Model Spectra Range must exist for each Reference Value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				bFail = true;

			}

			// Excluded training rows need no reference value. The loop stops at the first included
			// row that lacks one.
			foreach (ModelBuilder.Data.TrainingSetRow row in currentModel.TrainingSetRows)
			{
				if (!row.Exclude)
				{
					if (currentModel.KnownValueRows.Where(x => x.SpecimenNumber == row.SpecimenNumber).Count() == 0)
					{
						this.tcModel.SelectedIndex = 1;

						MessageBox.Show("There must be at least one Reference Value for each Specimen in the Training Set.\n\n" + "Specimen #" + row.SpecimenNumber + " exists in the Training Set but has no Reference Value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						bFail = true;
						break;
					}
				}
			}

			// Distinct specimen numbers are counted over all training rows, excluded ones
			// included.
			if (currentModel.TrainingSetRows.Select(x => x.SpecimenNumber).Distinct().Count() < 2)
			{
				this.tcModel.SelectedIndex = 1;
				MessageBox.Show("There must be at least two specimen represented in the Training Set.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				bFail = true;
			}

			if (!bFail)
			{
				// The toolbar stays disabled while the worker runs.
				mnuToolbar.Enabled = false;
				this.UseWaitCursor = true;

				this.picSpectraGraph.Enabled = false;
				// Mono throws when a selected tab page is removed while a control on it has the
				// focus, so the focus moves to the tab control first.
				this.tcModel.Focus();
				this.tcModel.TabPages.Clear();

				// DoEvents and Refresh are called repeatedly so the emptied tab control repaints
				// before the build tab is added.
				Application.DoEvents();
				tcModel.Refresh();
				Application.DoEvents();
				Application.DoEvents();


				// The build tab becomes the only page.
				this.tcModel.TabPages.Add(this.tpBuild);
				this.tcModel.SelectTab(this.tcModel.TabPages.IndexOf(this.tpBuild));

				Application.DoEvents();
				Application.DoEvents();
				tcModel.Refresh();
				Application.DoEvents();
				Application.DoEvents();




				userSelectedPCs = new int[currentModel.KnownValueColumns.Count()];
				// Calls a non-public ToolStrip method through reflection, only where the runtime's
				// ToolStrip has it.
				MethodInfo m = typeof(ToolStrip).GetMethod("ClearAllSelections", BindingFlags.NonPublic | BindingFlags.Instance);
				// When the runtime's ToolStrip lacks the method, m is null and the call is
				// skipped.
				if (m != null) m.Invoke(mnuToolbar, null);

				// Titles are added in column order, so a combo index equals the analyte index used
				// by userSelectedPCs and results.
				this.cboAnalysisReferenceValues.Items.Clear();
				for (int i = 0; i < currentModel.KnownValueColumns.Count; i++)
				{
					cboAnalysisReferenceValues.Items.Add(currentModel.KnownValueColumns[i].Title);

				}

				// Every entry starts at -1 so ExportV3 falls back to the IsBest component until
				// the user chooses one.
				userSelectedPCs = new int[currentModel.KnownValueColumns.Count()];
				for (int i = 0; i < userSelectedPCs.Length; i++)
				{
					userSelectedPCs[i] = -1;
				}
				btnCancel.Enabled = true;
				// Each build creates a new worker with its own DoWork and completion handlers.
				buildProcessBackgroundWorker = new BackgroundWorker();
				buildProcessBackgroundWorker.DoWork += new DoWorkEventHandler(buildProcessBackgroundWorker_DoWork);
				buildProcessBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(buildWorker_RunWorkerCompleted);
				buildProcessBackgroundWorker.RunWorkerAsync();
			}

			return;
		}
		#endregion

		#region "Save"
		private void mnuFileSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Disables the form and shows the wait cursor. When the model has no file name yet, asks
		/// for one and waits until that file is unlocked. Each cancel path re-enables the form and
		/// returns false.
		/// </summary>
		private bool Save()
		{
			this.Enabled = false;

			this.UseWaitCursor = true;

			Application.DoEvents();

			// An empty or whitespace-only name means the model has not been saved before.
			if (currentFileName.Trim().Length == 0)
			{
				if (saveModelDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					this.Enabled = true;

					this.UseWaitCursor = false;
					Application.DoEvents();
					return false;
				}

				while (ModelBuilder.Utils.FileUtils.IsFileLocked(new System.IO.FileInfo(saveModelDialog.FileName)))
				{
					if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error saving model", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
					{
						this.Enabled = true;
						this.UseWaitCursor = false;
						Application.DoEvents();
						return false;
					}
				}
				// The file name is stored only after the dialog and the lock check succeed.
				currentFileName = saveModelDialog.FileName;
			}


			// The result is returned so callers such as the update check can stop when saving
			// fails.
			return SaveModel(currentFileName);


		}

		/// <summary>
		/// The parameter hides the field of the same name. Compilation failure is not fatal: an
		/// empty byte array is saved in place of the plugin.
		/// </summary>
		private bool SaveModel(string currentFileName)
		{
			this.Enabled = false;

			this.UseWaitCursor = true;

			Application.DoEvents();

			bool bSaveSuccess = false;

			try
			{
				this.Text = System.IO.Path.GetFileNameWithoutExtension(currentFileName) + " - " + getFormTitle();

				UpdateModelWithUI();
				// This forces the model's code to be compiled (with latest reference source code) prior to checking in the model..  this way, the machine doing the packaging can't be out of step with the "release" version of the code
				string modelDataPath = Path.GetTempFileName();
				byte[] DLLBinaryData = new byte[0];
				if (CompileModelCode())
				{
					// The compiled output is read from the path CompilerUtils.resultingPE.
					DLLBinaryData = File.ReadAllBytes(CompilerUtils.resultingPE);

				}
				else
				{
					MessageBox.Show("The plugin for this model failed to compile properly and will be ignored.");
					DLLBinaryData = new byte[0];
				}



				try
				{
					Export(currentModel, modelDataPath, Path.GetFileNameWithoutExtension(currentFileName));
				}
				catch (Exception ex)
				{
					// A failed export leaves its file partly written, so Save reads an empty one instead.
					modelDataPath = Path.GetTempFileName();
				}

				// Any exception from this point shows the error and returns false. The form is
				// re-enabled on both outcomes.
				F750ModelFileData.Save(currentFileName, currentModel, modelDataPath, DLLBinaryData);

				bSaveSuccess = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error saving model!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

				bSaveSuccess = false;
			}

			this.Enabled = true;

			this.UseWaitCursor = false;

			Application.DoEvents();

			return bSaveSuccess;
		}

		/// <summary>
		/// Always asks for a new name and saves there, even when the model already has one.
		/// </summary>
		private void mnuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			if (saveModelDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			// The filter index, counted from 1, is stored before the lock check, so it stays
			// changed even if the user cancels at the lock prompt.
			Program.OutputDLLVersion = saveModelDialog.FilterIndex;

			while (ModelBuilder.Utils.FileUtils.IsFileLocked(new System.IO.FileInfo(saveModelDialog.FileName)))
			{
				if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error saving model", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
				{
					return;
				}
			}

			currentFileName = saveModelDialog.FileName;

			// The success flag is ignored here; SaveModel has already shown any error.
			SaveModel(currentFileName);
		}
		#endregion


		private void mnuFileNew_Click(object sender, System.EventArgs e)
		{
			LoadBlankModel();
		}



		#region "Open"
		/// <summary>
		/// The form stays disabled while the dialog is open and is re-enabled on every path.
		/// </summary>
		private void mnuFileOpen_Click(object sender, System.EventArgs e)
		{
			this.Enabled = false;

			if (openModelDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				while (ModelBuilder.Utils.FileUtils.IsFileLocked(new System.IO.FileInfo(openModelDialog.FileName)))
				{
					if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error loading model", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
					{
						this.Enabled = true;
						return;
					}
				}
				// A file that does not load gives a message, and the tabs come back as they were.
				TabPage[] tabs = tcModel.TabPages.Cast<TabPage>().ToArray();
				try
				{
					LoadFilePath(openModelDialog.FileName);
				}
				catch (Exception)
				{
					tcModel.TabPages.Clear();
					tcModel.TabPages.AddRange(tabs);
					MessageBox.Show("Error loading model!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			this.Enabled = true;
		}

		/// <summary>
		/// Rejects any path containing characters outside ASCII letters, digits, underscore,
		/// hyphen, space, colon, backslash, folder separator and dot, so accented folder names fail as well.
		/// </summary>
		private void saveModelDialog_FileOk(object sender, CancelEventArgs e)
		{
			// Mono on Linux separates folders with '/'.
			string allowedFileCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_- :\\." + Path.DirectorySeparatorChar;
			bool bOK = true;

			// Every character of the full path is checked. Any character outside the list rejects
			// the name, such as é in a folder name.
			for (int i = 0; i < saveModelDialog.FileName.Length; i++)
			{
				if (!allowedFileCharacters.Contains(saveModelDialog.FileName.Substring(i, 1)))
				{
					bOK = false;
				}
			}

			// Setting Cancel keeps the dialog open so the user can choose another name.
			e.Cancel = !bOK;

			if (e.Cancel)
			{
				MessageBox.Show("File names or File path cannot contain symbols or diacritic characters.", saveModelDialog.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Tabs are cleared before loading, so if Load throws they stay cleared until the caller
		/// restores them.
		/// </summary>
		private void LoadFilePath(string aPath)
		{
			tcModel.TabPages.Clear();

			// Read in
			currentModel = F750ModelFileData.Load(aPath);

			// Screen elements are rebuilt from the typed lists, in order: rules, the simulated
			// environment, labels, variables, ratio indices, then macros. Indexes in lstScreenElements follow
			// this order.
			currentModel.ScreenElements.Clear();

			// Rules come first, so their indexes in the list start at 0.
			currentModel.ScreenElements.AddRange(currentModel.ScreenRules);
			currentModel.ScreenElements.Add(currentModel.SimulatedEnvironment);

			currentModel.ScreenElements.AddRange(currentModel.StaticTextLabels);
			currentModel.ScreenElements.AddRange(currentModel.ProgramVariableLabels);
			currentModel.ScreenElements.AddRange(currentModel.RatioIndices);
			currentModel.ScreenElements.AddRange(currentModel.Macros);

			// A model with no program variable labels gets the default screen.
			if (currentModel.ProgramVariableLabels.Count() == 0)
			{
				LoadDefaultScreen();
			}

			this.Text = System.IO.Path.GetFileNameWithoutExtension(aPath) + " - " + getFormTitle();

			// Tabs are added in a fixed order that the tab indexes 1 and 2 in mnuBuild_Click rely
			// on.
			tcModel.TabPages.Add(this.tpTrainingSet);
			tcModel.TabPages.Add(this.tpReferenceValues);
			tcModel.TabPages.Add(this.tpModelSpectra);
			tcModel.TabPages.Add(this.tpDeviceView);


			gridReferenceValues.ClearSelection();
			gridTrainingSet.ClearSelection();
			gridModelSpectra.ClearSelection();
			// Selected rows from the previous model are dropped before the UI is filled from the
			// new one.
			selectedRows.Clear();
			UpdateUIWithModel();

			// The file name is set only after the model and UI have loaded, so Save writes back to
			// this path.
			currentFileName = aPath;

			// Reset zoom and pan
			picSpectraGraph.Zoom = 1;
			// Zoom returns to 1 and the pan offsets to 0.
			picSpectraGraph.currentY = 0;
			picSpectraGraph.currentX = 0;

			this.tpTrainingSet.Focus();

			RefreshScreenElementsList();
			// CurrentSpectraType is compared with the enum names, and the matching transform is
			// applied through its menu handler with null event args. An unrecognised value leaves
			// the transform menus unchanged.
			if (currentModel.CurrentSpectraType == ModelBuilder.Data.F750ModelFileData.SpectraTransform.Absorbance.ToString())
			{
				this.mnuTransformSpectra_Click(mnuTransformABS, null);
			}
			else if (currentModel.CurrentSpectraType == ModelBuilder.Data.F750ModelFileData.SpectraTransform.FirstDerivative.ToString())
			{
				this.mnuTransformSpectra_Click(mnuTransform1DA, null);
			}
			else if (currentModel.CurrentSpectraType == ModelBuilder.Data.F750ModelFileData.SpectraTransform.SecondDerivative.ToString())
			{
				this.mnuTransformSpectra_Click(mnuTransform2DA, null);
			}
			else if (currentModel.CurrentSpectraType == ModelBuilder.Data.F750ModelFileData.SpectraTransform.Custom.ToString())
			{
				this.mnuTransformCustom_Click(mnuTransformCustom, null);
			}

			// The menu for whichever tab is selected after loading is shown.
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
			RefreshScreenElementsList();
			ReDrawPreview();
		}
		#endregion

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
		/// <summary>
		/// Offers to save only when the model has a file name. If that save fails or is cancelled,
		/// the update is not started. The tabs and toolbar are disabled while the update runs.
		/// </summary>
		private void mnuCheckForUpdates_Click(object sender, System.EventArgs e)
		{
			if (this.currentFileName != "")
			{
				if (MessageBox.Show("Would you like to save changes before continuing?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					if (!Save())
					{
						return;
					}
				}

			}
			this.tcModel.Enabled = false;
			this.mnuToolbar.Enabled = false;

			Application.DoEvents();

			ModelBuilder.Program.InstallUpdateSyncWithInfo();

			Application.DoEvents();

			this.tcModel.Enabled = true;
			this.mnuToolbar.Enabled = true;

		}

		/// <summary>
		/// Opens the release notes next to the executable with the system's default program.
		/// </summary>
		private void mnuReleaseNotes_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Mono's shell execute opens no documents (a text file gives "Access denied"): there the
				// desktop's opener xdg-open is run with the file.
				if (Environment.OSVersion.Platform == PlatformID.Unix)
					System.Diagnostics.Process.Start("xdg-open", "\"" + Path.Combine(Application.StartupPath, "ReleaseNotes.txt") + "\"");
				else
					System.Diagnostics.Process.Start(Application.StartupPath + "\\ReleaseNotes.txt");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error loading Release Notes.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}




		/// <summary>
		/// Imports a training set file and asks whether to overwrite the existing rows, renumber
		/// the new specimens and skip empty records.
		/// </summary>
		private void mnuSetupTrainingSetupImport_Click(object sender, System.EventArgs e)
		{

			if (importTrainingSetDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				while (ModelBuilder.Utils.FileUtils.IsFileLocked(new System.IO.FileInfo(importTrainingSetDialog.FileName)))
				{
					if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing training set", MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
					{
						return;
					}
				}

				bool bOverwriteSpectra = false;
				bool blAutoIncrementSpecimenNumbers = false;
				// Stays 0 when the existing set is overwritten or renumbering is declined.
				int autoIncrementFromSpecimenNumber = 0;
				// The questions are asked only when the grid has more than one row.
				if (this.gridTrainingSet.Rows.Count > 1)
				{
					bOverwriteSpectra = (MessageBox.Show("Would you like to overwrite the existing training set?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);

					if (!bOverwriteSpectra)
					{
						blAutoIncrementSpecimenNumbers = (MessageBox.Show("Would you like to increment specimen numbers automatically?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);
						if (blAutoIncrementSpecimenNumbers)
						{
							// Finds the highest specimen number in the grid. Cells that are empty
							// or not numeric throw and are skipped, so 3, 7 and "x" give 7.
							foreach (DataGridViewRow row in this.gridTrainingSet.Rows)
							{
								try
								{
									if (int.Parse((string)row.Cells[SPECIMEN_NO].Value) > autoIncrementFromSpecimenNumber)
									{
										autoIncrementFromSpecimenNumber = int.Parse((string)row.Cells[SPECIMEN_NO].Value);
									}
								}
								catch (Exception ex)
								{ }
							}
						}
					}
				}

				bool bExcludeEmptyRows = false;
				// Empty records are counted from the file before importing, so the user can decide
				// whether to exclude them.
				int nEmptyRows = currentModel.GetEmptyTrainingSetRowCount(importTrainingSetDialog.FileName);
				if (nEmptyRows > 0)
				{
					bExcludeEmptyRows = (MessageBox.Show(nEmptyRows + " empty records were found in this training set.  Would you like to exclude these empty records?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);
				}

				// 0 is absorbance, 1 first derivative and 2 second derivative. With the custom
				// transform checked, 0 is passed.
				int transformType = 0;
				if (mnuTransformABS.Checked)
				{
					transformType = 0;
				}
				else if (mnuTransform1DA.Checked)
				{
					transformType = 1;
				}
				else if (mnuTransform2DA.Checked)
				{
					transformType = 2;
				}
				// After the import the UI is refilled from the model and the training set tab is
				// shown.
				currentModel.ImportTrainingSet(importTrainingSetDialog.FileName, bOverwriteSpectra, bExcludeEmptyRows, transformType, autoIncrementFromSpecimenNumber);

				UpdateUIWithModel();

				this.tcModel.SelectedTab = this.tpTrainingSet;
			}
		}
		#endregion
	}

}
