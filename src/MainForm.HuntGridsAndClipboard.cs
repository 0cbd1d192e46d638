/*
 * Event handlers of the main form for the wavelength hunt, the excluded-wavelength box, the
 * spectra search tab, training set selection and clipboard exports of analysis results. Picking a
 * reference value in cboHuntingReferenceValues sets up the minimum-R² slider from that value's
 * hunting results and selects the matching gridModelSpectra row, while a focused click in that
 * grid sets the combo back. Excluded-wavelength text is parsed into ranges, stored on the selected
 * SpectraRangeRow, and then the hunt results are reapplied and the graph is redrawn. Training set
 * selection restarts graphRedrawOnDelay, so many quick changes cause one redraw. The clipboard
 * exports read results at cboAnalysisReferenceValues.SelectedIndex, and a click on a PC chart
 * point stores the PC count that the regression export prefers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceDataLibrary;
using System.Deployment;
using System.Deployment.Application;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using ModelBuilder.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using ModelBuilder.Utils;
using System.ComponentModel;
using Windows7.Multitouch.WinForms;

using Windows7.Multitouch;


namespace ModelBuilder
{
	public partial class MainForm : Form
	{
		private void cboHuntingReferenceValues_SelectedIndexChanged(object sender, EventArgs e)
		{
            // The flag stays set while the slider's range and value are rewritten and is cleared
            // before trkMinimumR2_ValueChanged is called directly at the end, so that call runs
            // once with the final values.
            ignoreSuggestSpectraR2Change = true;
			try
			{
				lblReferenceValueContent.Text = cboHuntingReferenceValues.Text + " Value";
				lblWavelengthCorrelationR2.Text = cboHuntingReferenceValues.Text + " ʎ Correlation R²";

				this.RenderSpectraGraph();
				// Only positive R² values count here. If there are none, Min throws
				// InvalidOperationException and the catch block sets up a disabled slider.
				var lowestR2 = (from o in currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex] where o.R2 > 0.0 select o.R2).Min();
				var highestR2 = (from r in currentModel.huntingResults[cboHuntingReferenceValues.SelectedIndex] select r.R2).Max();
				trkMinimumR2.Minimum = 5;
				// The slider works in whole percent, truncated: a highest R² of 0.876 gives a
				// Maximum of 87.
				trkMinimumR2.Maximum = (int)(highestR2 * 100);
				// -1 means no R² has been stored for this reference value, so the default is used;
				// 0.42 becomes a slider value of 42. A value outside Minimum..Maximum makes
				// TrackBar throw, which also ends up in the catch block.
				if (currentModel.SelectedSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] == -1)
				{
					trkMinimumR2.Value = (int)(currentModel.DefaultSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] * 100);
				}
				else
				{
					trkMinimumR2.Value = (int)(currentModel.SelectedSuggestSpectraR2s[cboHuntingReferenceValues.SelectedIndex] * 100);
				}
				
				// The slider is enabled only when the best R² is above 0.05, which matches the
				// Minimum of 5 percent.
				trkMinimumR2.Enabled = highestR2 > 0.05;

				lblMinimumR2.Enabled = trkMinimumR2.Enabled;
				lblMinimumR2Value.Enabled = trkMinimumR2.Enabled;
				gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;

			}
			catch (Exception)
			{
				System.Diagnostics.Debug.Print("Error cboHuntingReferenceValues_SelectedIndexChanged");
				// The fallback is a 0..1 slider at 0 that is disabled, together with its labels.
				trkMinimumR2.Minimum = 0;
				trkMinimumR2.Maximum = 1;
				trkMinimumR2.Value = 0;
				trkMinimumR2.Enabled = false;

				lblMinimumR2.Enabled = trkMinimumR2.Enabled;
				lblMinimumR2Value.Enabled = trkMinimumR2.Enabled;
				gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;

			}
            ignoreSuggestSpectraR2Change = false;
            trkMinimumR2_ValueChanged(sender, e);
		}

		private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			this.splitter.Invalidate();
			this.splitter.Refresh();
		}

		/// <summary>
		/// Parses text such as "400-350nm, 700" into [[350,400],[700]]: "nm" is removed, commas
		/// separate the items, and a hyphen marks a range. Any item that does not parse, or that
		/// lies outside 290..1200, makes the whole result an empty array. Empty input also gives an
		/// empty array, because the single "" item fails to parse.
		/// </summary>
		private float[][] parseWavelengths(string aData)
		{
			float[][] aResults = new float[0][];
			List<float[]> Values = new List<float[]>();

			string cleanUpData = aData.Replace("nm", "");
			string[] rangeData = cleanUpData.Split(',');

			foreach (string rangeItem in rangeData)
			{
				string[] data = rangeItem.Split('-');
				// An item with more than one hyphen goes to the single-value branch and fails to
				// parse there.
				if (data.Length == 2)
				{
					float aMin, aMax;
					if (!float.TryParse(data[0], out aMin) || aMin > 1200 || aMin < 290)
					{
						aMin = -1;
						return aResults;
					}
					if (!float.TryParse(data[1], out aMax) || aMax > 1200 || aMax < 290)
					{
						aMin = -1;
						return aResults;
					}

					// Ranges are stored lower bound first, so IsWavelengthExcluded can test them
					// as [min, max].
					if (aMin < aMax)
					{
						Values.Add(new[] { aMin, aMax });
					}
					else
					{
						Values.Add(new[] { aMax, aMin });
					}
				}
				else
				{
					float aValue;
					if (!float.TryParse(rangeItem, out aValue) || aValue > 1200 || aValue < 290)
					{
						aValue = -1;
						return aResults;
					}

					Values.Add(new[] { aValue });
				}
			}
			aResults = Values.ToArray();

			return aResults;
		}

		/// <summary>
		/// A one-element entry matches only that exact wavelength. A two-element entry matches
		/// inclusively at both ends. An empty list excludes nothing.
		/// </summary>
		private bool IsWavelengthExcluded(float aWavelength, float[][] aWavelengths)
		{
			bool result = false;

			for (int i = 0; i < aWavelengths.Length; i++)
			{
				if (aWavelengths[i].Length == 1)
				{
					if (aWavelength == aWavelengths[i][0])
					{
						result = true;
						break;
					}
				}
				else
				{
					if ((aWavelength >= aWavelengths[i][0]) && (aWavelength <= aWavelengths[i][1]))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		private void txtExcludedWavelengths_Validating(object sender, CancelEventArgs e)
		{
			if (cboHuntingReferenceValues.SelectedIndex == -1)
			{
				return;
			}
			float[][] aValues = parseWavelengths(txtExcludedWavelengths.Text);

			// Non-blank text that yields no ranges cancels validation, which keeps the focus in
			// the box. Blank text passes and stores an empty list, which clears the exclusions.
			if (txtExcludedWavelengths.Text.Trim().Length > 0)
			{
				e.Cancel = (aValues.Length == 0);
			}
			else
			{
				e.Cancel = false;
			}

			if (!e.Cancel)
			{
				currentModel.SpectraRangeRows[cboHuntingReferenceValues.SelectedIndex].ExcludedWavelengths = aValues;
				float[][] Values = currentModel.SpectraRangeRows[cboHuntingReferenceValues.SelectedIndex].ExcludedWavelengths;

				// Rewrites the box in a standard form: "400-350,700" becomes "350nm - 400nm,
				// 700nm". parseWavelengths reads this form back to the same values, since it
				// removes "nm" and float parsing allows the spaces around each number.
				string aDisplayText = "";
				for (int i = 0; i < Values.Length; i++)
				{
					var item = Values[i];
					if (item.Length == 1)
					{
						aDisplayText += item[0] + "nm";
					}
					else
					{
						aDisplayText += item[0] + "nm - " + item[1] + "nm";
					}
					if (i < Values.Length - 1)
					{
						aDisplayText += ", ";
					}
				}

				txtExcludedWavelengths.Text = aDisplayText;
				// The hunt results for this reference value are recomputed with the new exclusions
				// before the row is reselected and the graph is redrawn.
				ApplyHuntResults(cboHuntingReferenceValues.SelectedIndex);
				gridModelSpectra.Rows[cboHuntingReferenceValues.SelectedIndex].Selected = true;
				RenderSpectraGraph();
			}

		}

		private void hideWavelengthHuntDialogToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The normal tabs are swapped for the search tab, and the menu is disabled while the
			// search runs.
			mnuToolbar.Enabled = false;

			tcModel.TabPages.Remove(tpTrainingSet);
			tcModel.TabPages.Remove(tpReferenceValues);
			tcModel.TabPages.Remove(tpModelSpectra);
			tcModel.TabPages.Remove(tpModelAnalysis);

			pbSearchProgress.Value = 0;
			btnCancelSearch.Enabled = true;
			lblSearchStatus.Text = "Initializing...";
			tcModel.TabPages.Add(tpSearch);

			// Pumping messages here paints the search tab before the background work starts.
			tpSearch.Invalidate(); tpSearch.Refresh(); Application.DoEvents();

			searchSpectraBackgroundWorker = new BackgroundWorker();
			// Only DoWork is wired, so progress and completion are not reported through
			// BackgroundWorker events in this handler.
			searchSpectraBackgroundWorker.DoWork += new DoWorkEventHandler(searchSpectraBackgroundWorker_DoWork);
			searchSpectraBackgroundWorker.RunWorkerAsync();
		}

		private void btnCancelSearch_Click(object sender, EventArgs e)
		{
			// Setting Cancel asks the search to stop. The loop then pumps messages until the flag
			// reads false again, so the form keeps painting while it waits.
			SearchSpectra.Cancel = true;

			while (SearchSpectra.Cancel)
			{
				Application.DoEvents();
			}
			this.Cursor = Cursors.Default;
			lblSearchStatus.Text = "Search for Model Spectra Cancelled!";
			btnCancelSearch.Enabled = false;
			tpSearch.Invalidate(); tpSearch.Refresh(); Application.DoEvents();
			// The one-second pause keeps the cancelled status visible before the tab is removed.
			Thread.Sleep(1000);

			mnuToolbar.Enabled = true;
			tcModel.Enabled = true;
			picSpectraGraph.Enabled = true;
			// Mono throws when a selected tab page is removed while a control on it (this Cancel
			// button) has the focus, so the focus moves to the tab control first.
			tcModel.Focus();
			tcModel.TabPages.Remove(tpSearch);

			tcModel.TabPages.Add(tpTrainingSet);
			tcModel.TabPages.Add(tpReferenceValues);
			tcModel.TabPages.Add(tpModelSpectra);
			tcModel.TabPages.Add(tpDeviceView);
			// About 250 ms of message pumping lets the tab control settle after its pages are
			// rebuilt.
			for (int i = 0; i < 25; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		private void gridModelSpectra_SelectionChanged(object sender, EventArgs e)
		{
			if (!this.Enabled)
			{
				return;
			}
			// Only a grid that has the focus drives the combo.
			// cboHuntingReferenceValues_SelectedIndexChanged selects rows in this grid from code,
			// and without this check the two handlers would feed each other.
			if (gridModelSpectra.Focused)
			{
				picSpectraGraph.Invalidate();
				if (gridModelSpectra.SelectedRows.Count > 0)
				{
					cboHuntingReferenceValues.SelectedIndex = gridModelSpectra.SelectedRows[0].Index;
				}
			}

		}

		private void gridTrainingSet_SelectionChanged(object sender, EventArgs e)
		{
			if (!this.Enabled || gridTrainingSet.deletingRow)
			{
				return;
			}

			this.Cursor = Cursors.WaitCursor;

			// selectedRows is rebuilt from scratch and holds the grid row indexes of the current
			// selection.
			selectedRows.Clear();

			DataGridViewRow row;

			foreach (var rowItem in gridTrainingSet.SelectedRows)
			{
				row = (DataGridViewRow)rowItem;
				selectedRows.Add(row.Index);
			}

			for (int i = 0; i < gridTrainingSet.Rows.Count; i++)
			{
				row = gridTrainingSet.Rows[i];
				if (!row.IsNewRow)
				{
					if (gridTrainingSet.SelectedRows.Count == 0)
					{
						row.DefaultCellStyle.SelectionBackColor = gridTrainingSet.RowsDefaultCellStyle.SelectionBackColor;
					}
					else
					{
						// Selected rows take randomColors at their own row index, so each row
						// keeps the same color across selections. The new-row placeholder always
						// uses Highlight.
						if (row.Selected)
						{
							row.DefaultCellStyle.SelectionBackColor = randomColors[i];
						}
						else
						{
							row.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
						}
					}
				}
				else
				{
					row.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
				}
			}

			if (trainingSetGridChanged || (gridTrainingSet.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect) || (gridTrainingSet.SelectionMode == DataGridViewSelectionMode.RowHeaderSelect))
			{
				// Turning the timer off and on restarts its interval, so a run of selection
				// changes causes a single redraw after the last one.
				graphRedrawOnDelay.Enabled = false; graphRedrawOnDelay.Enabled = true;
			}

			this.Cursor = Cursors.Default;
		}
		

		private void gridTrainingSet_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
		}

		private void gridTrainingSet_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex == EXCLUDE_FROM_TRAINING)
				{
					// The Exclude column toggles a boolean. Rows that end up true are shown in gray.
					gridTrainingSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = !bool.Parse(gridTrainingSet.CurrentCell.EditedFormattedValue.ToString());
					if (bool.Parse(gridTrainingSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
					{
						gridTrainingSet.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
						gridTrainingSet.Update();

					}
					else
					{
						gridTrainingSet.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
						gridTrainingSet.Update();
					}

					// Changes are applied before EndEdit commits the cell edit and the view is
					// repainted. Clicks in any other cell also apply the grid changes.
					ApplyTrainingSetGridChanges();

					gridTrainingSet.EndEdit();
					picSpectraGraph.Invalidate();
					gridTrainingSet.InvalidateCell(e.ColumnIndex, e.RowIndex);
					gridTrainingSet.Refresh();
				}
				else
				{
					ApplyTrainingSetGridChanges();
					picSpectraGraph.Invalidate();
				}
			}
		}

		private void gridReferenceValues_SelectionChanged(object sender, EventArgs e)
		{
		}

		private void tcModel_Validating(object sender, CancelEventArgs e)
		{
		}

		private void graphRedrawOnDelay_Tick(object sender, EventArgs e)
		{
			// The timer fires once per restart because it turns itself off first. The reference
			// value changes are applied before the graph is drawn from them.
			graphRedrawOnDelay.Enabled = false;

            ApplyReferenceValueGridChanges();
			RenderSpectraGraph();
		}

		private void splitter_SizeChanged(object sender, EventArgs e)
		{
		}

		private void mnuReCoContext_Click(object sender, EventArgs e)
		{
			int thisOne = -1;


			// The result for k PCs is at index k - 1, and the last entry flagged IsBest wins. A PC
			// count the user picked on the chart (not -1) overrides it.
			for (int x = 1; x <= results[cboAnalysisReferenceValues.SelectedIndex].Max(result => result.PrincipleComponents); x++)
			{
				if (results[cboAnalysisReferenceValues.SelectedIndex][x - 1].IsBest)
				{
					thisOne = x;
				}
			}
			if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
			{
				thisOne = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
			}


			// The CSV has the intercept line, then a header with one column per PC (for 2 PCs:
			// "Wavelength, Regression Coefficient, PC1, PC2, "), then one row per wavelength. Each
			// row holds the wavelength, its regression coefficient and each PC's coefficient at
			// that wavelength. Lines end in CRLF, and each row has a trailing ", ".
			string regressionExport = "";
			regressionExport += "Intercept Coefficient (B0), " + results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].InterceptCoefficient.ToString() + "\r\n";
			regressionExport += "Wavelength, Regression Coefficient, ";
			for (int i = 0; i < results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].PrincipleComponents; i++)
			{
				regressionExport += "PC" + (i + 1) + ", ";
			}
			regressionExport += "\r\n";


			for (int j = 0; j < results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].Wavelengths.Length; j++)
			{

				regressionExport += results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].Wavelengths[j].ToString() + ", ";
				regressionExport += results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].RegressionCoefficients[j].ToString() + ", ";
				for (int x = 0; x < results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].PrincipleComponentRegressionCoefficients.Count; x++)
				{
					regressionExport += results[cboAnalysisReferenceValues.SelectedIndex][thisOne - 1].PrincipleComponentRegressionCoefficients[x][j].ToString() + ", ";
				}
				regressionExport += "\r\n";
			}

			System.Windows.Forms.Clipboard.SetText(regressionExport);
		}

		/// <summary>
		/// Subtracts element by element in place, changing aTarget. The loop runs over aTarget's
		/// length, so aValuesToSubtract must be at least as long.
		/// </summary>
		private void SubtractOneArrayFromAnother(double[] aTarget, double[] aValuesToSubtract)
		{
			for (int i = 0; i < aTarget.Length; i++)
			{
				aTarget[i] = aTarget[i] - aValuesToSubtract[i];
			}
		}

		private void mnuResetView_Click(object sender, EventArgs e)
		{
			ResetSpectraGraphView();
		}

		private void copyPCsToClipboard_Click(object sender, EventArgs e)
		{
			string PCsString = "";

			{
				PCsString += "Principle Components, R2, CVR2, RMSEC, RMSECV, PRESS, PRESSCV\n";
				// One row per result entry. The first column, ii + 1, is the PC count, and lines
				// end in LF.
				for (var ii = 0; ii < results[cboAnalysisReferenceValues.SelectedIndex].Length; ii++)
				{
					PCsString += (ii + 1) + "," + results[cboAnalysisReferenceValues.SelectedIndex][ii].GoodnessOfFit + "," + results[cboAnalysisReferenceValues.SelectedIndex][ii].CVGoodnessOfFit + "," + results[cboAnalysisReferenceValues.SelectedIndex][ii].RMSEC + "," + results[cboAnalysisReferenceValues.SelectedIndex][ii].RMSECV + "," + results[cboAnalysisReferenceValues.SelectedIndex][ii].PRESS + "," + results[cboAnalysisReferenceValues.SelectedIndex][ii].CVPRESS + "\n";
				}

			}

			System.Windows.Forms.Clipboard.SetText(PCsString);
		}

		private void menuCopyPredicitionErrorToClipboard_Click(object sender, EventArgs e)
		{
			string PredictionErrorString = "";
			PredictionErrorString += "Specimen #, Title, Reference Value, Prediction, Cross Validation Prediction\n";

			// The three PredictionErrorGraph arrays are read at the same index, and specimen IDs
			// and titles come from the first result entry. The row count follows the prediction
			// array's length.
			for (var ii = 0; ii < PredictionErrorGraphPredictionValues.Length; ii++)
			{
				PredictionErrorString += results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[ii] + "," + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[ii] + "," + PredictionErrorGraphReferenceValues[ii] + "," + PredictionErrorGraphPredictionValues[ii] + "," + PredictionErrorGraphCVPredictionValues[ii] + "\n";
			}

			System.Windows.Forms.Clipboard.SetText(PredictionErrorString);
		}

		private void chartPCGraphsCommon_MouseDown(object sender, MouseEventArgs e)
		{
			((Chart)sender).Focus();

			// hitTestLine gives the data point index. hitTestAnything is only used to check that
			// the click landed on a point.
			HitTestResult hitTestLine = ((Chart)sender).HitTest(e.X, e.Y, ChartElementType.DataPoint);
			HitTestResult hitTestAnything = ((Chart)sender).HitTest(e.X, e.Y);
			if (hitTestAnything != null)
			{
				if (hitTestAnything.PointIndex != -1)
				{
					// The X value of a point is its 1-based PC count, so the point at index
					// clickedPCs - 1 is the highlighted one.
					int clickedPCs = (int)((Chart)sender).Series[0].Points[hitTestLine.PointIndex].XValue;
					// Series 0 acts as a column highlight: the clicked point is set to
					// half-transparent Highlight and every other point to alpha 0. The markers of
					// series 1 and 2 grow to size 10 at the clicked point and drop to 5 elsewhere.
					for (int i = 0; i < ((Chart)sender).Series[0].Points.Count(); i++)
					{
						((Chart)sender).Series[1].Points[i].MarkerStyle = MarkerStyle.Circle;
						((Chart)sender).Series[2].Points[i].MarkerStyle = MarkerStyle.Circle;
						if (i == clickedPCs - 1)
						{
							((Chart)sender).Series[1].Points[i].MarkerSize = 10;
							((Chart)sender).Series[2].Points[i].MarkerSize = 10;
							((Chart)sender).Series[0].Points[i].Color = Color.FromArgb(128, SystemColors.Highlight);

						}
						else
						{
							((Chart)sender).Series[0].Points[i].Color = Color.FromArgb(0, SystemColors.Highlight);
							((Chart)sender).Series[1].Points[i].MarkerSize = 5;
							((Chart)sender).Series[2].Points[i].MarkerSize = 5;
						}
					}

					// Stores the chosen PC count for this reference value. mnuReCoContext_Click
					// uses it in place of the IsBest result.
					userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] = clickedPCs;

					this.Cursor = Cursors.WaitCursor;

					this.Cursor = Cursors.Default;
				}
			}
		}
	}
}
