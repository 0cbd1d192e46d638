/*
 * Handles MainForm events for the analysis charts, the device screen elements and training-set
 * import. Mouse moves over the scores chart and the wavelength-influence chart label only the
 * hovered point. They read specimen data and wavelengths from the results entry picked by
 * cboAnalysisReferenceValues, with the PC count taken from userSelectedPCs or, failing that, from
 * the IsBest flag. The screen-element handlers change currentModel.ScreenElements, rebuild
 * lstScreenElements from it and redraw the preview. The import and transform handlers save grid
 * edits into currentModel with UpdateModelWithUI before changing it, then load the result back
 * with UpdateUIWithModel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ModelBuilder.Data;
using ModelBuilder.Utils;
using ModelBuilder.DeviceView;
using ModelBuilder.Controls;
using ModelBuilder.Dialogs;
using System.IO;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        #region Scores Graph

        /// <summary>
        /// Labels the hovered point of the first series with its specimen and coordinates and
        /// clears every other label, so at most one point is labelled at a time. Two hit tests run:
        /// the data-point test picks which point gets the label, and the general test decides
        /// whether to react at all.
        /// </summary>
        private void chartScores_MouseMove(object sender, MouseEventArgs e)
        {

            var hitTestLine = chartScores.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            var hitTestAnything = chartScores.HitTest(e.X, e.Y);
            // Over a series whose name lacks the scores prefix, the handler returns without
            // touching any label, so a label set earlier stays visible.
            if (hitTestAnything.Series != null)
                if (!hitTestAnything.Series.Name.StartsWith("Specimen Scores for Principle Components"))
                    return;

            // A label needs both tests to have found a series and the general test to have found a
            // point. Anywhere else, such as empty plot area, the else branch clears all labels.
            if (hitTestAnything != null && hitTestAnything.PointIndex != -1 && hitTestAnything.Series != null && hitTestLine.Series != null && hitTestAnything.Series.Name.Length>0)
            {
                chartScores.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                // Point index i also indexes SpecimenIDs and SpecimenTitles of the first results
                // entry, so the series must list points in the same order as those arrays.
                for (int i = 0; i < chartScores.Series[0].Points.Count(); i++)
                {
                    if (i == hitTestLine.PointIndex)
                    {
                        string title = "";
                        // The label shows "#number (name)" when the row has a non-blank name, and
                        // just "#number" otherwise. The results list the built rows in point order;
                        // excluded training rows are not among them.
                        if (results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[i].Trim().Length > 0)
                        {
                            title = "#" + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[i].ToString() + " (" +
                                    results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[i].Trim() + ") ";
                        }
                        else
                            title = "#" + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[i].ToString();

                        string ycoordinate = "";
                        string xcoordinate = "";

                        // Both coordinates use scientific notation with two decimals; for example
                        // 0.01234 becomes 1.23e-02 and 250 becomes 2.50e+02.
                        if (chartScores.Series[0].Points[i].YValues[0] < 0.0001 && chartScores.Series[0].Points[i].YValues[0] > 0)
                            ycoordinate = chartScores.Series[0].Points[i].YValues[0].ToString("#0.00e+00");
                        else
                            ycoordinate = chartScores.Series[0].Points[i].YValues[0].ToString("#0.00e+00");

                        if (chartScores.Series[0].Points[i].YValues[0] < 0.0001 && chartScores.Series[0].Points[i].YValues[0] > 0)
                            xcoordinate = chartScores.Series[0].Points[i].XValue.ToString("#0.00e+00");
                        else
                            xcoordinate = chartScores.Series[0].Points[i].XValue.ToString("#0.00e+00");

                        // The label puts the Y value first and the X value second, joined by " x
                        // ", on the line below the specimen title.
                        chartScores.Series[0].Points[i].Label = "Specimen " + title + "\n" + ycoordinate +
                                                                " x " + xcoordinate;

                        // These smart-label settings let the label sit outside the plot area and
                        // move any distance from its marker, so it is not hidden near the chart's
                        // edges.
                        chartScores.Series[0].SmartLabelStyle.AllowOutsidePlotArea = LabelOutsidePlotAreaStyle.Yes;
                        chartScores.Series[0].SmartLabelStyle.IsOverlappedHidden = false;
                        chartScores.Series[0].SmartLabelStyle.CalloutBackColor = Color.White;
                        chartScores.Series[0].SmartLabelStyle.CalloutStyle = LabelCalloutStyle.None;
                        chartScores.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                        chartScores.Series[0].SmartLabelStyle.MaxMovingDistance = int.MaxValue;
                        // The hovered point gets a new 12pt bold font in its current font family,
                        // drawn in red.
                        chartScores.Series[0].Points[i].Font = new Font(chartScores.Series[0].Points[i].Font.FontFamily, 12f, FontStyle.Bold);
                        chartScores.Series[0].Points[i].LabelForeColor = Color.Red;
                    }
                    else
                    {
                        chartScores.Series[0].Points[i].Label = "";
                    }
                }
            }
            else
            {
                for (int i = 0; i < chartScores.Series[0].Points.Count(); i++)
                {
                    chartScores.Series[0].Points[i].Label = "";
                }
            }
        }

        #endregion

        #region LST Principle Components

        /// <summary>
        /// Rebuilds the scores graph when a principal-component list changes. The Focused check
        /// limits this to changes the user makes in that box, and updatingScoresPlot skips it while
        /// the plot is being built.
        /// </summary>
        private void lstPC1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((ComboBox)sender).Focused && !updatingScoresPlot)
            {

                int pcToUse = 0;
                // A user-chosen count other than -1 takes priority. Otherwise the loop takes the
                // last entry flagged IsBest, so a flag at entry index 2 gives pcToUse 3, and the
                // value stays 0 when no entry is flagged.
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                    pcToUse = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];

                if (pcToUse == 0)
                {
                    for (int i = 1;
                         i <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents);
                         i++)
                    {
                        if (results[cboAnalysisReferenceValues.SelectedIndex][i - 1].IsBest)
                        {
                            pcToUse = i;
                        }
                    }
                }

                // The two axes must show different components. When they match, PC2 moves to the
                // next item, or PC1 to the previous one if PC2 is already last; with 4 items and
                // both at index 3, PC1 becomes 2.
                if (lstPC1.SelectedIndex == lstPC2.SelectedIndex)
                {
                    if (lstPC2.SelectedIndex == lstPC2.Items.Count - 1)
                        lstPC1.SelectedIndex -= 1;
                    else
                        lstPC2.SelectedIndex += 1;
                }

                // RMSEC, RMSECV, CVPRESS and PRESS are form fields passed through unchanged; only
                // pcToUse is worked out here.
                SetupScoresGraph(RMSEC, RMSECV, pcToUse, CVPRESS, PRESS);
            }
        }

        #endregion

        #region Reference Values Grid

        /// <summary>
        /// Ctrl+X acts as cut: the grid's clipboard content is copied first, then each selected
        /// cell is set to an empty string.
        /// </summary>
        private void gridReferenceValues_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X)
            {
                // The copy has to come before the loop, since GetClipboardContent reads the cell
                // values that the loop then blanks.
                Clipboard.SetDataObject(gridReferenceValues.GetClipboardContent());
                for (int i = 0; i < gridReferenceValues.SelectedCells.Count; i++)
                {
                    gridReferenceValues[gridReferenceValues.SelectedCells[i].ColumnIndex, gridReferenceValues.SelectedCells[i].RowIndex].Value = "";
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (gridReferenceValues.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect)
                {
                    int intCol = gridReferenceValues.CurrentCell.ColumnIndex;
                }
            }
        }
        #endregion

        #region Copy Scores Data
        /// <summary>
        /// Copies the scores plot as CSV text: a header line, then one line per point with the
        /// quoted specimen number and title from the first results entry of the selected reference
        /// value, followed by the point's X and Y. Point index i indexes both the chart and the
        /// results arrays, so they must match in order and length.
        /// </summary>
        private void mnuCopyScoresData_Click(object sender, EventArgs e)
        {
            string s = "";
            s += "Specimen #, Title, X, Y\r\n";
            for (int i = 0; i < chartScores.Series[0].Points.Count; i++)
            {
                // Each quoted field starts with a space after its opening quote. Specimen 7 titled
                // A at X 1.5, Y 2.25 gives the line " 7"," A",1.5,2.25, with the numbers in
                // default double formatting.
                s += "\" " + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[i] + "\",\" " + results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenTitles[i] + "\"," + chartScores.Series[0].Points[i].XValue + "," + chartScores.Series[0].Points[i].YValues[0] + "\r\n";
            }
            Clipboard.SetText(s);
        }
        #endregion

        #region Events

        #region LoadEvents

        private void picSpectraGraph_Load(object sender, EventArgs e)
        {

        }

        #endregion

        #region Toggle Controls

        /// <summary>
        /// Redraws by calling the graph selector's handler directly, passing this checkbox as the
        /// sender.
        /// </summary>
        private void chkDrawPrincipleComponents_CheckedChanged(object sender, EventArgs e)
        {
            cboGraph_SelectedIndexChanged(sender, e);
        }

        #endregion

        #region listbox euivalents


        /// <summary>
        /// Keeps an item selected. A cleared selection is reset to the first item and the handler
        /// returns, and that assignment raises this event again with index 0.
        /// </summary>
        private void lstPrincipleComponents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstPrincipleComponents.SelectedIndex == -1)
            {
                lstPrincipleComponents.SelectedIndex = 0;
                return;
            }
            if (lstPrincipleComponents.Visible)
            {
                // The list index is zero-based, while userSelectedPCs holds a one-based PC count,
                // so index 2 stores 3. The graphs are redrawn only when the stored value actually
                // changes.
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != lstPrincipleComponents.SelectedIndex + 1)
                {
                    this.Cursor = Cursors.WaitCursor;
                    userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] = lstPrincipleComponents.SelectedIndex + 1;
                    cboGraph_SelectedIndexChanged(sender, e);
                    this.Cursor = Cursors.Default;
                }
                // Focus goes back to the list after any redraw, and also when nothing changed.
                lstPrincipleComponents.Focus();
            }
        }
        #endregion

   

        /// <summary>
        /// Undoes the hover state: every point returns to marker size 5 with no label, and
        /// chartPixel goes back to -1 before picSpectraGraph repaints. This is the same value the
        /// hover handler leaves when no point is hit.
        /// </summary>
        private void chartWavelengthInfluence_MouseLeave(object sender, EventArgs e)
        {
            for (int i = 0; i < chartWavelengthInfluence.Series[0].Points.Count(); i++)
            {
                chartWavelengthInfluence.Series[0].Points[i].MarkerSize = 5;
                chartWavelengthInfluence.Series[0].Points[i].Label = "";
            }
            chartPixel = -1;
            picSpectraGraph.Invalidate();
        }

        /// <summary>
        /// Labels the hovered coefficient point with its value as a percentage and its wavelength.
        /// It stores in chartPixel that wavelength's position in currentModel.ModelWavelengths
        /// minus one, then repaints picSpectraGraph. chartPixel is reset to -1 first, so it stays
        /// -1 when no point is hit.
        /// </summary>
        private void chartWavelengthInfluence_MouseMove(object sender, MouseEventArgs e)
        {

            var hitTestLine = chartWavelengthInfluence.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            var hitTestAnything = chartWavelengthInfluence.HitTest(e.X, e.Y);
            chartPixel = -1;

            // Unlike the scores chart, there is no series-name filter: any hit with a point index
            // and a real element type counts.
            if (hitTestAnything != null && hitTestAnything.PointIndex != -1 && hitTestAnything.ChartElementType!=ChartElementType.Nothing)
            {
                chartWavelengthInfluence.Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                // A PC count is worked out for every reference value, though only the selected one
                // is read below. It is the user's choice if set, else the last entry flagged
                // IsBest, else 0.
                int[] pcToUse = new int[cboAnalysisReferenceValues.Items.Count];
                for (int b = 0; b < cboAnalysisReferenceValues.Items.Count; b++)
                {
                    if (userSelectedPCs[b] != -1)
                        pcToUse[b] = userSelectedPCs[b];
                    else
                    {
                        for (int i = 1;
                             i <= results[b].Max(x => x.PrincipleComponents);
                             i++)
                        {
                            if (results[b][i - 1].IsBest)
                            {
                                pcToUse[b] = i;
                            }
                        }
                    }
                }

                for (int i = 0; i < chartWavelengthInfluence.Series[0].Points.Count(); i++)
                {
                    if (i == hitTestLine.PointIndex)
                    {

                        // pcToUse holds a one-based count, whether the user chose it or it was
                        // taken from IsBest, and entry count - 1 holds that model. A count of 0
                        // (nothing flagged) is clamped to the first entry. For example, a best PC
                        // found at i = 3 stores 3 and gives index 2.
                        int index = pcToUse[cboAnalysisReferenceValues.SelectedIndex] - 1;
                        if (index < 0)
                            index = 0;

                        // XValue is cast to int and used as an index into that model's
                        // Wavelengths, so X values must be whole indexes inside the array. A value
                        // of 37.5 at X = 12 reads "37.50% @ " followed by Wavelengths[12] and "
                        // nm".
                        chartWavelengthInfluence.Series[0].Points[i].Label = chartWavelengthInfluence.Series[0].Points[i].YValues[0].ToString("F2") + "% @ " +
                                                                               results[cboAnalysisReferenceValues.SelectedIndex][index].Wavelengths[
                                                                                   (int)
                                                                                       chartWavelengthInfluence.Series[0].Points[
                                                                                           i].XValue] + " nm";
                        
                        // IndexOf returns -1 when the wavelength is absent from ModelWavelengths,
                        // which makes chartPixel -2 after the subtraction. A wavelength found at
                        // position 10 gives chartPixel 9.
                        int xpixel = Array.IndexOf(currentModel.ModelWavelengths,
                                                   results[cboAnalysisReferenceValues.SelectedIndex][index].Wavelengths[
                                                       (int)
                                                           chartWavelengthInfluence.Series[0].Points[i].XValue]);
                        chartPixel = xpixel-1;

                        // The hovered point is drawn in 11pt bold black, unlike the scores chart's
                        // 12pt red.
                        chartWavelengthInfluence.Series[0].Points[i].Font = new Font(chartWavelengthInfluence.Series[0].Points[i].Font.FontFamily, 11f, FontStyle.Bold);
                        chartWavelengthInfluence.Series[0].Points[i].LabelForeColor = Color.Black;

                        picSpectraGraph.Invalidate();
                    }
                    else
                    {
                        chartWavelengthInfluence.Series[0].Points[i].Label = "";
                    }
                }
            }
            else
            {
                for (int i = 0; i < chartWavelengthInfluence.Series[0].Points.Count(); i++)
                {
                    chartWavelengthInfluence.Series[0].Points[i].Label = "";
                }
            }
        }

        /// <summary>
        /// Copies one model's regression coefficient weights to the clipboard as two-column CSV
        /// text, with one wavelength per line. The loop first finds the last IsBest entry, and a
        /// user choice in userSelectedPCs then overrides it, so the order of these two steps sets
        /// which one wins.
        /// </summary>
        private void mnuWavelengthInfluenceContext_Click(object sender, EventArgs e)
        {
            int pcToUse = -1;
            for (int i = 1;
                 i <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents);
                 i++)
            {
                if (results[cboAnalysisReferenceValues.SelectedIndex][i - 1].IsBest)
                {
                    pcToUse = i;
                }
            }

            if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                pcToUse = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];

            string s = "";
            s += "Wavelength, Regression Coefficient Weights";
            s += "\r\n";
            // pcToUse is a one-based count, so entry pcToUse - 1 holds its model. Wavelengths and
            // RegressionCoefficientWeights are read at the same index i, so the weights array must
            // be at least as long as the wavelengths.
            for (int i = 0; i < results[cboAnalysisReferenceValues.SelectedIndex][pcToUse - 1].Wavelengths.Length; i++)
            {
                s = s + results[cboAnalysisReferenceValues.SelectedIndex][pcToUse - 1].Wavelengths[i].ToString() +
                    ", ";
                s = s + results[cboAnalysisReferenceValues.SelectedIndex][pcToUse - 1].RegressionCoefficientWeights[i];
                s += "\r\n";
            }
            Clipboard.SetText(s);
        }


        #endregion

        #region Properties

        #region utility functions
        
        /// <summary>
        /// Keeps lstScreenElements in step with the property grid. A changed Name replaces the text
        /// of the selected list item in place, without rebuilding the list.
        /// </summary>
        private void pgScreenElements_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if(e.ChangedItem.Label=="Name")
            {
                lstScreenElements.Items[lstScreenElements.SelectedIndex] = e.ChangedItem.Value;
            }
            // Mono's grid keeps the old children of a rule's ActionDetails when its Action changes.
            if (e.ChangedItem.Label == "Action") pgScreenElements.Refresh();
            // The preview is redrawn for every property change, whichever property it was.
            ReDrawPreview();
        }



        #region Add Display Elements
        /// <summary>
        /// Appends a new static text element named after the list's next position, e.g.
        /// StaticText_4 when three items are listed. Because names come from the count and not from
        /// existing names, removing one item and then adding another can repeat a name.
        /// </summary>
        private void mnuAddStaticText_Click(object sender, EventArgs e)
        {
            var newStaticText = new StaticTextLabel();
            newStaticText.Name = "StaticText_" + (lstScreenElements.Items.Count + 1);
            currentModel.ScreenElements.Add(newStaticText);
            RefreshScreenElementsList();

            // The rebuilt list follows ScreenElements order, with the appended element last, so
            // selecting the last item selects the new element and shows it in the property grid.
            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Same add-and-select steps as the static text handler, with names such as RatioIndex_2.
        /// </summary>
        private void mnuAddRatioIndex_Click(object sender, EventArgs e)
        {
            var newRatioIndex = new RatioIndexLabel();
            newRatioIndex.Name = "RatioIndex_" + (lstScreenElements.Items.Count + 1);

            currentModel.ScreenElements.Add(newRatioIndex);
            RefreshScreenElementsList();

            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Same add-and-select steps, with names such as ProgramVariable_5.
        /// </summary>
        private void mnuAddProgramVariable_Click(object sender, EventArgs e)
        {
            var newProgramVariable = new ProgramVariableLabel();
            newProgramVariable.Name = "ProgramVariable_" + (lstScreenElements.Items.Count + 1);
            currentModel.ScreenElements.Add(newProgramVariable);
            RefreshScreenElementsList();

            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();

        }

        /// <summary>
        /// Same add-and-select steps, with names such as Rule_3.
        /// </summary>
        private void mnuAddRule_Click(object sender, EventArgs e)
        {
            var newRule = new ScreenRule();
            newRule.Name = "Rule_" + (lstScreenElements.Items.Count + 1);
            currentModel.ScreenElements.Add(newRule);
            RefreshScreenElementsList();

            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }

        /// <summary>
        /// Same add-and-select steps for a Macro element, with names such as Macro_6.
        /// </summary>
        private void macroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var newScreenElement = new Macro();
            newScreenElement.Name = "Macro_" + (lstScreenElements.Items.Count + 1);
            currentModel.ScreenElements.Add(newScreenElement);
            RefreshScreenElementsList();

            lstScreenElements.SelectedIndex = lstScreenElements.Items.Count - 1;
            ReDrawPreview();
        }
        
        #endregion


        /// <summary>
        /// Rebuilds the list from currentModel.ScreenElements in order, so list index i matches
        /// ScreenElements[i]; the rename and remove handlers rely on this.
        /// </summary>
        private void RefreshScreenElementsList()
        {
            lstScreenElements.Items.Clear();
            foreach(var element in currentModel.ScreenElements)
            {
                // The exact type is compared, so only a SimulatedEnvironment itself is shown under
                // the fixed caption. Every other element shows its Name.
                if(element.GetType() == typeof(SimulatedEnvironment))
                {
                    lstScreenElements.Items.Add("Simulated Device State");
                }
                else
                lstScreenElements.Items.Add(element.Name);
            }

            // Clear leaves nothing selected, so the first item is selected whenever the list isn't
            // empty. Callers may then select a different item.
            if(lstScreenElements.SelectedIndex == -1 && lstScreenElements.Items.Count > 0)
            lstScreenElements.SelectedIndex = 0;

        }

        /// <summary>
        /// Removes the element at the selected index, so an item must be selected. Afterwards the
        /// item above is selected, or the new first item when index 0 was removed. When the list is
        /// empty, the remove menu is disabled and the property grid is cleared. Removing index 3 of
        /// 5 selects index 2.
        /// </summary>
        private void mnuRemoveScreenElement_Click(object sender, EventArgs e)
        {
            int val = lstScreenElements.SelectedIndex;
             currentModel.ScreenElements.RemoveAt(val);
             RefreshScreenElementsList();

            if(val > 0)
            lstScreenElements.SelectedIndex = val - 1;
            else if(lstScreenElements.Items.Count > 0)
                lstScreenElements.SelectedIndex = 0;
            else
            {
                mnuRemoveScreenElement.Enabled = false;
                pgScreenElements.SelectedObject = null;
            }

             ReDrawPreview();
        }

        #endregion

        private void mnuDefaultTemplate_Click(object sender, EventArgs e)
        {
            LoadDefaultScreen();
        }

        private void pgScreenElements_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// CurrentMacro changes only when exactly a Macro is selected. It keeps its last value when
        /// another element type, or nothing, is selected.
        /// </summary>
        private void pgScreenElements_SelectedObjectsChanged(object sender, EventArgs e)
        {
            if (pgScreenElements.SelectedObject != null && pgScreenElements.SelectedObject.GetType() == typeof(Macro))
            {
                CurrentMacro = (Macro)pgScreenElements.SelectedObject;
            }
        }

        #region Unused Controls

        private void button1_Click_1(object sender, EventArgs e)
        {
        }

        private void mnuABS_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region Import Measurements

        /// <summary>
        /// Imports training-set and measurement files into currentModel after asking how to merge
        /// them with rows already in the grid. The steps run in order: pick files, wait out a file
        /// lock, save grid edits into the model, ask about overwriting and numbering, read the
        /// transform from the menu, choose the import path by extension and version byte, then
        /// refresh the UI. aType reaches only ImportTrainingSetV2.
        /// </summary>
        private void ImportMeasurementsAndTrainingSets(DeviceDataLibrary.ExportDataUtils.ExportType aType)
        {
            importTrainingSetDialog.Filter = "F750 Training Set and Measurements (*.f750dat; *.f750ts) | *.f750dat;*.f750ts";
            if (importTrainingSetDialog.ShowDialog() == DialogResult.OK)
            {
                // The lock check uses FileName, the first selected file. Retry repeats the check,
                // and Cancel ends the import before the form is disabled.
                while(FileUtils.IsFileLocked(new FileInfo(importTrainingSetDialog.FileName)))
                {
                    if(MessageBox.Show("The specified file is currently locked by another app or process.","Error importing",MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                    {
                        return;
                    }

                }

                this.Enabled = false;
                this.UseWaitCursor = true;
                // The finally below enables the form again however the import ends, also when a
                // file cannot be read.
                try
                {

                // isMultiDat is true only for the .f750dat extension and is passed on to
                // ImportTrainingSetV2.
                bool isMultiDat = false;
                if (Path.GetExtension(importTrainingSetDialog.FileName).Equals(".f750dat", StringComparison.InvariantCultureIgnoreCase))
                {
                    isMultiDat = true;
                }
                // A second lock check runs just before reading. Its Cancel path re-enables the
                // form itself, and the finally block then does the same again.
                while (FileUtils.IsFileLocked(new FileInfo(importTrainingSetDialog.FileName)))
                {
                    if (MessageBox.Show("The specified file is currently locked by another app or process.", "Error importing training set", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                    {
                        this.Enabled = true;
                        this.UseWaitCursor = false;
                        return;
                    }

                }

                //regardless of the upcoming outcome, we need to update the current model with the grid data in case they decide to cancel
                UpdateModelWithUI();

                bool overwriteTrainingSet = false;
                bool excludeEmptyRecords = false;
                bool incrementSpecimenNumsAutomatically = false;
                int maxSpecNo = 0;
                // The overwrite and numbering questions are asked only when the grid has more than
                // one row. With fewer rows the import neither overwrites nor renumbers.
                if (gridTrainingSet.Rows.Count > 1)
                {
                    overwriteTrainingSet = MessageBox.Show("Would you like to overwrite the existing training set?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    if (!overwriteTrainingSet)
                    {
                        incrementSpecimenNumsAutomatically = MessageBox.Show("Would you like to increment specimen numbers automatically?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                        if (incrementSpecimenNumsAutomatically)
                        {
                            // maxSpecNo becomes the largest specimen number in the grid; cells
                            // that are null, not strings, or not integers are skipped by the empty
                            // catch. Rows holding 3, 8 and "x" give 8. The value stays 0 when the
                            // user overwrites or declines renumbering.
                            foreach (DataGridViewRow row in gridTrainingSet.Rows)
                            {
                                try
                                {
                                if (int.Parse((string) row.Cells[SPECIMEN_NO].Value) > maxSpecNo)
                                    maxSpecNo = int.Parse((string) row.Cells[SPECIMEN_NO].Value);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }                  
                    }
                }


                // The transform code follows the menu check marks: 0 for ABS, 1 for 1DA and 2 for
                // 2DA. It stays 0 when none of them is checked.
                int transformSpectraType = 0;
                if (this.mnuTransformABS.Checked)
                {
                    transformSpectraType = 0;
                }
                else if (this.mnuTransform1DA.Checked)
                {
                    transformSpectraType = 1;
                }
                else if (this.mnuTransform2DA.Checked)
                {
                    transformSpectraType = 2;
                }

                // The first byte of a .f750ts file is read as its major version; files below 3 use
                // the older import path, which can prompt to exclude empty records, while version
                // 3 and above always exclude them. Like the .f750dat check, this extension
                // comparison ignores case, so an upper-case ".F750TS" is checked the same way.
                if (Path.GetExtension(importTrainingSetDialog.FileName).Equals(".f750ts", StringComparison.InvariantCultureIgnoreCase) )
                {
                    //have to support older version... need to check contents of first byte
                    var datFile = File.OpenRead(importTrainingSetDialog.FileName);
                    // ReadByte returns -1 for an empty file, which also counts as below 3 and
                    // sends the file down the older path.
                    var majorVersion = datFile.ReadByte();
                    datFile.Close();
                    if (majorVersion < 3)
                    {
                        //check for empty lines
                        int emptySpectraCount = currentModel.GetEmptyTrainingSetRowCount(importTrainingSetDialog.FileName);
                        // The user is asked only when empty rows exist; otherwise
                        // excludeEmptyRecords stays false.
                        if (emptySpectraCount > 0)
                        {
                            excludeEmptyRecords = MessageBox.Show(emptySpectraCount + " empty records were found in this training set.  Would you like to exclude these empty records?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                        }
                        // The older path reads only FileName, while the newer calls receive all of
                        // FileNames.
                        currentModel.ImportTrainingSet(importTrainingSetDialog.FileName, overwriteTrainingSet, excludeEmptyRecords, transformSpectraType, maxSpecNo);
                    }
                    else
                    {
                        excludeEmptyRecords = true;
                        currentModel.ImportTrainingSetV2(aType, isMultiDat, importTrainingSetDialog.FileNames, overwriteTrainingSet, excludeEmptyRecords,
                                         transformSpectraType, maxSpecNo);
                    }
                }
                else
                {
                    // Files that are not .f750ts go straight to the newer import, with
                    // excludeEmptyRecords left false.
                    currentModel.ImportTrainingSetV2(aType, isMultiDat, importTrainingSetDialog.FileNames, overwriteTrainingSet, excludeEmptyRecords,
                                     transformSpectraType, maxSpecNo);
                }


                // Imported rows reach the grids only through UpdateUIWithModel, so it must run
                // after the import. The training set tab is then shown.
                UpdateUIWithModel();
                tcModel.SelectedTab = tpTrainingSet;
                }
                finally
                {
                    this.Enabled = true;
                    this.UseWaitCursor = false;
                }
            }
        }
        #endregion

        #region Spectra Transforms
        /// <summary>
        /// Sets every training row's working Spectra to its stored absorbance, first-derivative or
        /// second-derivative spectra, following the clicked item, and records the choice in
        /// CurrentSpectraType. The check marks are set first because the loop reads them rather
        /// than the sender. Any other sender leaves the marks as they are, and the loop applies
        /// whichever one is checked.
        /// </summary>
        private void mnuTransformSpectra_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.UseWaitCursor = true;
            if (sender == mnuTransformABS)
            {
                mnuTransform2DA.Checked = false;
                mnuTransform1DA.Checked = false;
                mnuTransformCustom.Checked = false;
                mnuTransformABS.Checked = true;
            }
            else if (sender == mnuTransform1DA)
            {
                mnuTransform2DA.Checked = false;
                mnuTransformABS.Checked = false;
                mnuTransformCustom.Checked = false;
                mnuTransform1DA.Checked = true;
            }
            else if (sender == mnuTransform2DA)
            {
                mnuTransform1DA.Checked = false;
                mnuTransformABS.Checked = false;
                mnuTransformCustom.Checked = false;
                mnuTransform2DA.Checked = true;
            }

            if (currentModel != null)
            {
                // Grid edits are saved into the model before the rows change. UpdateUIWithModel
                // then shows the swapped spectra and RenderSpectraGraph redraws the plot.
                UpdateModelWithUI();
                foreach (TrainingSetRow row in currentModel.TrainingSetRows)
                {
                    if (mnuTransformABS.Checked)
                    {
                        row.Spectra = row.AbsorbanceSpectra;
                        // CurrentSpectraType is set inside the loop, so with no training rows it
                        // keeps its earlier value.
                        currentModel.CurrentSpectraType = F750ModelFileData.SpectraTransform.Absorbance.ToString();
                    }
                    else if (mnuTransform1DA.Checked)
                    {
                        row.Spectra = row.FirstDerivativeSpectra;
                        currentModel.CurrentSpectraType = F750ModelFileData.SpectraTransform.FirstDerivative.ToString();

                    }
                    else if (mnuTransform2DA.Checked)
                    {
                        row.Spectra = row.SecondDerivativeSpectra;
                        currentModel.CurrentSpectraType = F750ModelFileData.SpectraTransform.SecondDerivative.ToString();

                    }
                }
                UpdateUIWithModel();
                RenderSpectraGraph();
            }
            // The training grid is made editable and the form re-enabled whether or not a model is
            // loaded.
            gridTrainingSet.ReadOnly = false;
            this.Enabled = true;
            this.UseWaitCursor = false;
        }
        #endregion

      
        #endregion
    }
}
