/*
 * Builds and maintains the main form's data-entry grids and keeps the reference-value grid in step
 * with currentModel. SetupGrids sets up the training-set grid, the reference-value grid and the
 * model-spectra grid, in that order. The training-set grid has an Exclude check box column,
 * Specimen # and Spectra Name columns, then one column per model wavelength. The reference-value
 * grid is rebuilt from the model's known-value rows and columns. Double-clicking a reference-value
 * header lays a text box over it; Validating rejects duplicate titles, and Validated writes the
 * title into both the grid header and currentModel.KnownValueColumns. Each reference-value cell
 * edit restarts graphRedrawOnDelay, so the redraw waits until typing pauses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Controls;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using Windows7.Multitouch.WinForms;


namespace ModelBuilder {
	public partial class MainForm : Form {
		/// <summary>
		/// Overlay box for renaming a reference-value column header, created once by
		/// SetupReferenceValuesGridEditColumnTextbox and kept hidden between renames. While it is
		/// visible, reference-value cell validation is skipped.
		/// </summary>
		private TextBox referenceValuesColumnHeaderEditBox;
		/// <summary>
		/// Header cell being renamed. It is set on double-click and reset to null once Validated
		/// has stored the title, so a non-null value means a rename is pending.
		/// </summary>
		private DataGridViewCell referenceValuesHeaderCell;
		private Control actcontrol;
		private Point preloc;
		private NIPALSUtils.NIPALSResults[][] results;
		/// <summary>
		/// Deferred graph redraw. gridReferenceValues_CellValidating stops and restarts it on every
		/// cell edit.
		/// </summary>
		Timer graphRedrawOnDelay;
		private Splitter splitter;
		private Panel pnlTabPanel;
		private TabControl tcModel;
		private TabPage tpTrainingSet;
		private CustomDataGridView gridTrainingSet;
		private TabPage tpReferenceValues;
		private CustomDataGridView gridReferenceValues;
		private TabPage tpModelSpectra;
		private CustomDataGridView gridModelSpectra;
		private TabPage tpDeviceView;
		private Panel pnlDeviceViewPropertyGrid;
		private Panel pnlScreenElements;
		private SaveFileDialog saveModelDialog;
		private OpenFileDialog openModelDialog;
		private ToolStripMenuItem mnuBuild;
		private ToolStripMenuItem mnuReleaseNotes;
		private MultitouchCanvas picSpectraGraph;
		private MenuStrip mnuToolbar;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuFileNew;
		private ToolStripSeparator mnuBR0;
		private ToolStripMenuItem mnuFileOpen;
		private ToolStripSeparator mnuFileBR1;
		private ToolStripMenuItem mnuFileSaveAs;
		private ToolStripMenuItem mnuFileSave;
		private ToolStripMenuItem mnuSetup;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem overlaysToolStripMenuItem;
		private ToolStripMenuItem addToolStripMenuItem;
		private ToolStripMenuItem someBigListToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem7;
		private ToolStripMenuItem oneIveAlreadyAddedToolStripMenuItem;
		private ToolStripMenuItem removeToolStripMenuItem;
		private ToolStripMenuItem sugarToolStripMenuItem;
		private ToolStripMenuItem removeToolStripMenuItem1;
		private ToolStripMenuItem wavelengthNotationToolStripMenuItem;
		private ToolStripComboBox mnuSetupAdvancedWavelengthNotationValue;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem mnuAdvanced;
		private ToolStripMenuItem mnuCheckForUpdates;
		private ToolStripSeparator mnuFileBR2;
		private ToolStripMenuItem mnuFileExit;
		private ToolStripMenuItem toolStripMenuItem6;
		private ContextMenuStrip mnuRemoveRow;
		private ToolStripMenuItem mnuRemoveColumn;
		private ContextMenuStrip mnuRemoveColumnPopup;
		private OpenFileDialog importTrainingSetDialog;
		private OpenFileDialog importReferenceValuesDialog;
		private ToolStripMenuItem mnuExport;
		private SaveFileDialog exportModelDialog;
		private TabPage tpModelAnalysis;
		private ComboBox cboAnalysisGraph;
		private Label lblGraph;
		private ComboBox cboAnalysisReferenceValues;
		private Panel panel1;
		private Label lblReferenceValues;
		private Chart chartRMSE;
		private Chart chartPredictionError;
		private Chart chartRegressionCoefficients;
		private TabPage tpBuild;
		private Label lblBuildStatus;
		private Button btnCancel;
		private ProgressBar buildProgress;
		private Panel pnlWavelengthHunt;
		private Label label3;
		private ComboBox cboHuntingReferenceValues;
		private Label lblMinimumR2Value;
		private Label lblMinimumR2;
		private TrackBar trkMinimumR2;
		private Splitter splitWavelengthHunt;
		private Label lblReferenceValueContent;
		private Panel panel4;
		private Label lblWavelengthCorrelationR2;
		private Panel panel3;
		private Label lblExcludedWavelengthsCaption;
		private TextBox txtExcludedWavelengths;
		private TabPage tpSearch;
		private Button btnCancelSearch;
		private ProgressBar pbSearchProgress;
		private Label lblSearchStatus;
		private Timer updateReferenceValuesGridAsync;
		private ContextMenuStrip copyReCoData;
		private ToolStripMenuItem mnuCopyReCoData;
		private ContextMenuStrip graphMenuStrip;
		private ToolStripMenuItem mnuResetView;
		private ContextMenuStrip copyPCData;
		private ToolStripMenuItem copyPCsToClipboard;
		private ContextMenuStrip copyPredictionErrorMenu;
		private ToolStripMenuItem menuCopyPredicitionErrorToClipboard;
		private Chart chartModelLinearity;
		private Chart chartExplainedVariance;
		private ToolStripMenuItem mnuClearSelection;
		private ToolStripMenuItem mnuInvertSelection;
		private Chart chartRPD;
		private Chart chartScores;
		private ComboBox lstPC2;
		private ComboBox lstPC1;
		private Label lblPCs;
		private ContextMenuStrip copyScoresData;
		private ToolStripMenuItem mnuCopyScoresData;
		private CheckBox chkDrawPrincipleComponents;
		private ComboBox lstPrincipleComponents;
		private Label lstPrincipleComponentsLabel;
		private Chart chartWavelengthInfluence;
		private ContextMenuStrip copyWavelengthInfluence;
		private ToolStripMenuItem toolStripMenuItem1;
		private Panel picPreview;
		private Label label1;
		private Label lblUserDefinedText10;
		private Label lblNofM;
		private Label lblUserDefinedText9;
		private Label lblUserDefinedText8;
		private Label lblUserDefinedText7;
		private Label lblUserDefinedText6;
		private Label lblUserDefinedText5;
		private Label lblUserDefinedText4;
		private Label lblUserDefinedText3;
		private Label lblUserDefinedText2;
		private Label lblUserDefinedText1;
		private Label label2;
		private MenuStrip mnuDeviceViewScreenElements;
		private ToolStripComboBox lstScreenElements;
		private ToolStripMenuItem mnuAddScreenElement;
		private ToolStripMenuItem mnuAddStaticText;
		private ToolStripMenuItem mnuAddProgramVariable;
		private ToolStripMenuItem mnuAddRatioIndex;
		private ToolStripMenuItem mnuAddRule;
		private ToolStripMenuItem mnuRemoveScreenElement;
		private ToolStripMenuItem mnuTransformMacro;
		public PropertyGrid pgScreenElements;
		private ErrorProvider errDeviceView;
		private MenuStrip mnuTrainingSetMenu;
		private ToolStripMenuItem mnuImportTrainingSet;
		private ToolStripMenuItem mnuTransformTrainingSet;
		private ToolStripMenuItem mnuTransformABS;
		private ToolStripMenuItem mnuTransform1DA;
		private ToolStripMenuItem mnuTransform2DA;
		private ToolStripMenuItem mnuTransformCustom;
		private MenuStrip mnuReferenceValueMenu;
		private ToolStripMenuItem mnuImportReferenceValue;
		private MenuStrip mnuModelSpectra;
		private ToolStripMenuItem mnuSuggestSpectra;
		private MenuStrip mnuDeviceViewMenu;
		private ToolStripMenuItem toolStripMenuItem4;
		private ToolStripMenuItem mnuLoadDefaultTemplate;
		private ToolStripMenuItem excludedWavelengthsToolStripMenuItem;
		private ToolStripMenuItem startToolStripMenuItem;
		private ToolStripComboBox lstStartWavelength;
		private ToolStripMenuItem endToolStripMenuItem;
		private ToolStripComboBox lstEndWavelength;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem mnuFileImport;
		private ToolStripMenuItem mnuFileImportTrainingset;
		private ToolStripMenuItem mnuFileImportReferenceValues;
		private Label lblMaxError;
		private TrackBar trkMaxError;
		/// <summary>
		/// currentModel must already be set, because SetupTrainingSetGrid sizes its wavelength
		/// columns from currentModel.ModelWavelengths.
		/// </summary>
		private void SetupGrids() {
			SetupTrainingSetGrid();
			SetupReferenceValuesGrid();
			SetupModelSpectraGrid();
		}

		/// <summary>
		/// Gives the reference-value grid fixed header sizes, a Specimen # column, one Reference
		/// Value #1 column and one empty row, then creates the header rename box.
		/// </summary>
		private void SetupReferenceValuesGrid() {
			gridReferenceValues.ColumnHeadersDefaultCellStyle.Font = new Font(gridReferenceValues.Font.Name,
			                                                                  11, FontStyle.Regular);
			gridReferenceValues.RowTemplate.MinimumHeight = 40;
			gridReferenceValues.TopLeftHeaderCell.Value = "";
			gridReferenceValues.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			gridReferenceValues.ColumnHeadersHeight = 45;
			gridReferenceValues.RowHeadersWidth = 30;
			gridReferenceValues.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;

			gridReferenceValues.StaticColumns.Add("Specimen #");
			gridReferenceValues.AutomaticColumnPrefix = "Reference Value";

			DataGridViewColumn CCTemplate = new DataGridViewColumn();
			CCTemplate.CellTemplate = new DataGridViewTextBoxCell();
			CCTemplate.Width = 150;
			CCTemplate.HeaderText = "Specimen #";
			CCTemplate.SortMode = DataGridViewColumnSortMode.NotSortable;
			gridReferenceValues.Columns.Add(CCTemplate);

			DataGridViewColumn CNTemplate = new DataGridViewColumn();
			CNTemplate.CellTemplate = new DataGridViewTextBoxCell();
			CNTemplate.HeaderText = "Reference Value #1";
			CNTemplate.SortMode = DataGridViewColumnSortMode.NotSortable;
			// The column width is measured with gridModelSpectra's cell font, not this grid's, and
			// padded by 100 px; a header measuring 120 px gives a 220 px column.
			var gra = CreateGraphics();
			var size = gra.MeasureString(CNTemplate.HeaderText, gridModelSpectra.DefaultCellStyle.Font);
			gra.Dispose();
			CNTemplate.Width = (int)size.Width + 100;

			gridReferenceValues.Columns.Add(CNTemplate);
			// Starts the grid with a single blank row.
			gridReferenceValues.Rows.Add(new DataGridViewRow());
			gridReferenceValues.CellValidating += gridReferenceValues_CellValidating;

			// The rename box is created last and added to this grid's Controls, so it is
			// positioned in grid coordinates.
			SetupReferenceValuesGridEditColumnTextbox();
		}
		/// <summary>
		/// Discards the grid's columns and rows and rebuilds them from currentModel: one Specimen #
		/// column plus one column per KnownValueColumns entry, and one row per KnownValueRows
		/// entry.
		/// </summary>
		private void SyncReferenceValuesGridWithModel() {
			KnownValueRow krow = null;
			// Number of Reference Values
			var cnt = 1;
			for(var i = 0; i < currentModel.KnownValueRows.Count(); i++) {
				if(currentModel.KnownValueRows[i].Values.Count() > cnt) {
					cnt = currentModel.KnownValueRows[i].Values.Count();
				}
			}

			var rows = new DataGridViewRow[currentModel.KnownValueRows.Count];
			// This single buffer is reused for every row. Each slot is rewritten on each pass, so
			// no value carries over from the previous row.
			var vals = new string[cnt + 1];

			gridReferenceValues.Columns.Clear();

			DataGridViewColumn CCTemplate = new DataGridViewColumn();
			CCTemplate.CellTemplate = new DataGridViewTextBoxCell();
			CCTemplate.CellTemplate.Value = "";
			CCTemplate.Width = 200;
			CCTemplate.HeaderText = "Specimen #";
			gridReferenceValues.Columns.Add(CCTemplate);

			// Each value column is sized like the setup columns: measured header text in
			// gridModelSpectra's font plus 100 px, and not sortable.
			for(var j = 0; j < currentModel.KnownValueColumns.Count; j++) {
				DataGridViewColumn CNTemplate = new DataGridViewColumn();
				CNTemplate.CellTemplate = new DataGridViewTextBoxCell();
				CNTemplate.HeaderText = currentModel.KnownValueColumns[j].Title;
				var gra = CreateGraphics();
				var size = gra.MeasureString(CNTemplate.HeaderText, gridModelSpectra.DefaultCellStyle.Font);
				gra.Dispose();
				CNTemplate.Width = (int)size.Width + 100;
				CNTemplate.SortMode = DataGridViewColumnSortMode.NotSortable;
				gridReferenceValues.Columns.Add(CNTemplate);
			}

			gridReferenceValues.Rows.Clear();

			for(var i = 0; i < rows.Count(); i++) {
				krow = currentModel.KnownValueRows[i];
				rows[i] = new DataGridViewRow();
				rows[i].MinimumHeight = 40;
				rows[i].Resizable = DataGridViewTriState.False;
				// Slot 0 holds the specimen number; slot j holds the row's value j-1.
				vals[0] = krow.SpecimenNumber.ToString();
				for(var j = 1; j < vals.Length; j++) {
					// A row shorter than cnt gets empty strings in its missing slots. A NaN value
					// becomes a null cell, and any other value is shown with two decimals, so
					// 3.14159 shows as "3.14".
					if(j - 1 >= krow.Values.Count) {
						vals[j] = "";
					}
					else if(Single.IsNaN(krow.Values[j - 1])) {
						vals[j] = null;
					}
					else {
						vals[j] = krow.Values[j - 1].ToString("0.00");
					}
				}

				//Random: Different number of reference values for every model etc...
				if (krow.Values.Count < cnt)
				{
				    vals[vals.Length-1] = "";
				}

				// Values past the grid's columns are left out, as .NET's CreateCells does; Mono's throws.
				rows[i].CreateCells(gridReferenceValues, vals.Take(gridReferenceValues.Columns.Count).ToArray());
			}

			// AddRange is called only when the model has at least one row.
			if(rows.Count() > 0) {
				gridReferenceValues.Rows.AddRange(rows);
			}

			// Passing DataGridViewElementStates.None to GetColumnsWidth sums every column, so the
			// grid is widened to all its columns plus the row header and a 20 px margin.
			gridReferenceValues.Width = gridReferenceValues.Columns.GetColumnsWidth(DataGridViewElementStates.None) + gridReferenceValues.RowHeadersWidth + 20;
			gridReferenceValues.FixColumns();
		}

		/// <summary>
		/// Skipped while the form is disabled or while a header rename is in progress, so the
		/// rename box's own validation is not mixed with cell validation.
		/// </summary>
		private void gridReferenceValues_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
			if(!Enabled) {
				return;
			}
			if(referenceValuesColumnHeaderEditBox.Visible) {
				return;
			}
			ValidateNumericCell(sender, e);
			// Switching the timer off and on restarts its countdown, so a burst of edits yields
			// one redraw after the last edit.
			graphRedrawOnDelay.Enabled = false;
			graphRedrawOnDelay.Enabled = true;
			graphRedrawOnDelay.Interval = 100;
		}
		private void gridReferenceValues_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
			// Column 0 (Specimen #) cannot be renamed. The test also rejects index -1, the
			// top-left header.
			if(e.ColumnIndex < 1) {
				return;
			}
			referenceValuesHeaderCell
				= gridReferenceValues.Columns[e.ColumnIndex].HeaderCell;
			// e.RowIndex is -1 for a header double-click, so the rectangle returned here is that
			// of the header cell.
			Rectangle oRectangle
				= gridReferenceValues.GetCellDisplayRectangle(e.ColumnIndex,
																											e.RowIndex, true);
			referenceValuesColumnHeaderEditBox.Width = referenceValuesHeaderCell.Size.Width;
			referenceValuesColumnHeaderEditBox.Height = referenceValuesHeaderCell.Size.Height;
			referenceValuesColumnHeaderEditBox.Left = oRectangle.Left;
			referenceValuesColumnHeaderEditBox.Top = oRectangle.Top;

			// An existing title is copied into the box for editing. For a header with no value,
			// the box keeps whatever text it already has.
			if(referenceValuesHeaderCell.Value != null) {
				referenceValuesColumnHeaderEditBox.Text
					= referenceValuesHeaderCell.Value.ToString();
			}
			// Selection is cleared and the box takes focus, so keystrokes go to the title and not
			// to the grid's cells.
			gridReferenceValues.ClearSelection();
			referenceValuesColumnHeaderEditBox.Show();
			referenceValuesColumnHeaderEditBox.Focus();
		}

		/// <summary>
		/// CausesValidation makes leaving the box raise Validating and then Validated. Return and
		/// Tab are not consumed as text; PreviewKeyDown handles them.
		/// </summary>
		private void SetupReferenceValuesGridEditColumnTextbox() {
			referenceValuesColumnHeaderEditBox = new TextBox();
			referenceValuesColumnHeaderEditBox.Multiline = false;
			referenceValuesColumnHeaderEditBox.CausesValidation = true;
			referenceValuesColumnHeaderEditBox.Validating += referenceValuesColumnHeaderEditBox_Validating;
			referenceValuesColumnHeaderEditBox.Validated += referenceValuesColumnHeaderEditBox_Validated;
			referenceValuesColumnHeaderEditBox.AcceptsReturn = false;
			referenceValuesColumnHeaderEditBox.AcceptsTab = false;
			referenceValuesColumnHeaderEditBox.PreviewKeyDown += referenceValuesColumnHeaderEditBox_PreviewKeyDown;
			referenceValuesColumnHeaderEditBox.KeyDown += referenceValuesColumnHeaderEditBox_KeyDown;
			gridReferenceValues.Controls.Add(referenceValuesColumnHeaderEditBox);
			referenceValuesColumnHeaderEditBox.Hide();
		}
		/// <summary>
		/// When the last Return or Tab validation was rejected, the key is marked handled, so it
		/// does nothing further and the box stays open.
		/// </summary>
		private void referenceValuesColumnHeaderEditBox_KeyDown(object sender, KeyEventArgs e) {
			if (cancelReferenceValuesColumnHeaderEditBoxKeyPress)
				e.Handled = true;
		}

		private void referenceValuesColumnHeaderEditBox_Validating(object sender, CancelEventArgs e) {
			// Mono's form validates every child as it closes, also this box when no title is edited; .NET validates only the focused one.
			if(!referenceValuesColumnHeaderEditBox.Visible) return;
			// Titles are compared without regard to case against every other column, so the
			// current column may keep its own title. With an existing "BRIX" column, a new title
			// of "brix" cancels, and focus stays in the box.
			var newtitle = referenceValuesColumnHeaderEditBox.Text.ToUpper();
			for(var i = 0; i < gridReferenceValues.Columns.Count; i++) {
				if(i != referenceValuesHeaderCell.ColumnIndex) {
					if(gridReferenceValues.Columns[i].HeaderCell.Value.ToString().ToUpper().Equals(newtitle)) {
						e.Cancel = true;
					}
				}
			}
			// Only an accepted title hides the box and hands focus back to the grid.
			if(!e.Cancel) {
				referenceValuesColumnHeaderEditBox.Hide();
				gridReferenceValues.Focus();
			}
		}
		/// <summary>
		/// Return and Tab run the same duplicate check as Validating. The outcome is stored for the
		/// KeyDown handler, which then decides whether to swallow the key.
		/// </summary>
		private void referenceValuesColumnHeaderEditBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab) {
				CancelEventArgs ex = new CancelEventArgs();
				referenceValuesColumnHeaderEditBox_Validating(sender, ex);
				cancelReferenceValuesColumnHeaderEditBoxKeyPress = ex.Cancel;
			}
			// Debug.Print writes only in builds where DEBUG is defined.
			Debug.Print(e.KeyCode.ToString());
		}

		private void referenceValuesColumnHeaderEditBox_Validated(object sender, EventArgs e) {
			// Acts only while a rename is pending; with no header cell stored, it does nothing.
			if(referenceValuesHeaderCell != null) {

				var oldtitle = (string)referenceValuesHeaderCell.Value;
				var newtitle = referenceValuesColumnHeaderEditBox.Text;

				referenceValuesHeaderCell.Value = referenceValuesColumnHeaderEditBox.Text;
				// The new width uses gridModelSpectra's graphics and cell font plus 100 px, the
				// same as in the setup and sync methods.
				var gra = gridModelSpectra.CreateGraphics();
				
				
				var size = gra.MeasureString(referenceValuesHeaderCell.Value.ToString(), gridModelSpectra.DefaultCellStyle.Font);
				gra.Dispose();
				gridReferenceValues.Columns[referenceValuesHeaderCell.ColumnIndex].Width = (int)size.Width + 100;
				referenceValuesColumnHeaderEditBox.Hide();
				referenceValuesColumnHeaderEditBox.Clear();

				// Grid column k maps to KnownValueColumns[k-1], because column 0 is Specimen #.
				// For a header at column 3 while the model holds 2 columns, 2 <= 2, so a new
				// column is appended; otherwise the existing entry's Title is replaced.
				if(currentModel.KnownValueColumns.Count <= (referenceValuesHeaderCell.ColumnIndex - 1)) {
					currentModel.KnownValueColumns.Add(new KnownValueColumn(currentModel,
																															 newtitle));
				}
				else {
					currentModel.KnownValueColumns[referenceValuesHeaderCell.ColumnIndex - 1].Title
						= newtitle;
				}

				// Clearing the cell ends the rename, so a later Validated raised by the box does
				// nothing.
				referenceValuesHeaderCell = null;
			}
		}
		/// <summary>
		/// Builds the training-set grid: Exclude at column 0, Specimen # at column 1, Spectra Name
		/// at column 2, and one column per model wavelength from column 3 on.
		/// </summary>
		private void SetupTrainingSetGrid() {
			gridTrainingSet.ColumnHeadersDefaultCellStyle.Font = new Font(gridTrainingSet.Font.Name,
																						   11, FontStyle.Regular);
			gridTrainingSet.DoubleBuffered(true);
			gridTrainingSet.RowTemplate.MinimumHeight = 40;
			gridTrainingSet.TopLeftHeaderCell.Value = "";
			gridTrainingSet.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			gridTrainingSet.ColumnHeadersHeight = 35;
			gridTrainingSet.RowHeadersWidth = 30;
			gridTrainingSet.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;

			gridTrainingSet.AutomaticallyAddAndRemoveColumns = false;

			// The Exclude column's cells start with an empty string as their value.
			DataGridViewCheckBoxColumn excludeTemplate = new DataGridViewCheckBoxColumn();
			excludeTemplate.CellTemplate = new DataGridViewCheckBoxCell();
			excludeTemplate.CellTemplate.Value = "";
			excludeTemplate.Width = 120;
			excludeTemplate.HeaderText = "Exclude";
			// Mono's check box cell flips itself again after CellClick has flipped it; read-only, CellClick alone flips it.
			excludeTemplate.ReadOnly = true;
			gridTrainingSet.Columns.Add(excludeTemplate);

			DataGridViewColumn CCTemplate = new DataGridViewColumn();
			CCTemplate.CellTemplate = new DataGridViewTextBoxCell();
			CCTemplate.CellTemplate.Value = "";
			CCTemplate.Width = 200;
			CCTemplate.HeaderText = "Specimen #";
			gridTrainingSet.Columns.Add(CCTemplate);

			DataGridViewColumn TNTemplate = new DataGridViewColumn();
			TNTemplate.CellTemplate = new DataGridViewTextBoxCell();
			TNTemplate.CellTemplate.Value = "";
			TNTemplate.Width = 300;
			TNTemplate.HeaderText = "Spectra Name";
			gridTrainingSet.Columns.Add(TNTemplate);

			// Each wavelength column starts its cells at "0", is at least 120 px wide and grows to
			// fit its displayed cells.
			var CNTemplate = new DataGridViewColumn[currentModel.ModelWavelengths.Length + 2];
			// Mono's grid cannot size a DisplayedCells column added beside its new-row, so that row is
			// left out while the columns are added.
			gridTrainingSet.AllowUserToAddRows = false;
			for(var i = 0; i < currentModel.ModelWavelengths.Length; i++) {
				CNTemplate[i] = new DataGridViewColumn();
				CNTemplate[i].CellTemplate = new DataGridViewTextBoxCell();
				CNTemplate[i].CellTemplate.Value = "0";
				CNTemplate[i].Width = 120;
				CNTemplate[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
				CNTemplate[i].MinimumWidth = 120;
				// The header is the wavelength followed by " nm"; a wavelength of 550 gives "550
				// nm".
				CNTemplate[i].HeaderText = currentModel.ModelWavelengths[i] + " nm";
				gridTrainingSet.Columns.Add(CNTemplate[i]);
			}
			// The new-row is turned back on only after all wavelength columns have been added.
			gridTrainingSet.AllowUserToAddRows = true;

			// These settings repeat the earlier ones, except the header height: the later
			// assignment wins, so the header ends at 45 px, not 35.
			gridTrainingSet.TopLeftHeaderCell.Value = "";
			gridTrainingSet.ColumnHeadersHeight = 45;
			gridTrainingSet.RowHeadersWidth = 30;
			gridTrainingSet.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;


			DataGridViewRow row = new DataGridViewRow();
			// The first row gets a freshly generated Guid in its Tag.
			row.Tag = Guid.NewGuid();
			gridTrainingSet.Rows.Add(row);
			// The handler is attached after the starting row has been added.
			gridTrainingSet.CellValidating += new DataGridViewCellValidatingEventHandler(gridTrainingSet_CellValidating);
		}
	}
}
