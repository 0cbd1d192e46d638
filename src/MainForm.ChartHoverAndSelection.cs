/*
 * Event handlers tie the principal-component charts, the prediction-error chart and the
 * training-set grid together. The two PC chart handlers first work out which component count to
 * highlight: the last entry flagged IsBest in results for the reference value picked in
 * cboAnalysisReferenceValues, unless userSelectedPCs holds a user choice for it. Hover then adds
 * value labels to the pointed-at point, and leaving the chart restores the resting look. The
 * grid's context menu clears or inverts the selected rows. A click on a prediction-error point
 * selects the grid rows of that specimen. Both paths repaint picSpectraGraph so it shows the new
 * selection.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Linq;
using ModelBuilder.Controls;
using ModelBuilder.Data;
using DeviceDataLibrary;
using FastColoredTextBoxNS;
using Windows7.Multitouch.WinForms;
using Windows7.Multitouch.Manipulation;

#endregion

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Common event handler to show PC Graph details when moving the mouse over.
        /// </summary>
        private void chartPCGraphsCommon_MouseMove(object sender, MouseEventArgs e)
        {
            // Two hit tests are made. The general one decides whether the cursor is over something
            // with a point index at all, while the DataPoint-only one supplies the index of the
            // point to label.
            HitTestResult hitTestLine = ((Chart)sender).HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult hitTestAnything = ((Chart)sender).HitTest(e.X, e.Y);

            //Find best
            int indexBest = -1;
            // The loop reads entries 0 through Max-1, so the result list for this reference value
            // needs at least as many entries as its largest PrincipleComponents. If several
            // entries are flagged, the last one wins. For example, with a maximum of 5 and only
            // entry 2 flagged, indexBest becomes 3. If none is flagged it stays -1, which no
            // 0-based point index can equal after the -1 below.
            for (int i = 1; i <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents); i++)
            {
                if (results[cboAnalysisReferenceValues.SelectedIndex][i - 1].IsBest) indexBest = i;
            }
            // A value other than -1 in userSelectedPCs is a 1-based count chosen by the user, and
            // it replaces the computed best.
            if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
            {
                indexBest = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
            }

            //Expand if moving over
            if (hitTestAnything != null && hitTestAnything.PointIndex != -1 && hitTestAnything.ChartElementType != ChartElementType.Nothing)
            {
                //Line charts (show everything and do not repel)
                ((Chart)sender).Series[0].SmartLabelStyle.IsMarkerOverlappingAllowed = true;
                ((Chart)sender).Series[1].SmartLabelStyle.IsMarkerOverlappingAllowed = false;
                ((Chart)sender).Series[2].SmartLabelStyle.IsMarkerOverlappingAllowed = false;

                // The loop is bounded by Series[2] but indexes Series[0] and Series[1] with the
                // same i, so all three series must hold at least as many points. The best check
                // comes before the hover check. Hovering the best point therefore keeps its
                // size-10 markers and series-colored labels, instead of the size-5 markers and
                // point-colored labels used for any other hovered point.
                for (int i = 0; i < ((Chart)sender).Series[2].Points.Count(); i++)
                {
                    // indexBest is 1-based while point indexes are 0-based. The best or
                    // user-chosen count keeps its enlarged marker and labels while hovering.
                    if (i == indexBest - 1)
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[1].Points[i].Label = ((Chart)sender).Series[1].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[1].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[1].Points[i].LabelForeColor = ((Chart)sender).Series[1].Color;
                        ((Chart)sender).Series[2].Points[i].Label = ((Chart)sender).Series[2].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[2].Points[i].Font = new Font(((Chart)sender).Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[2].Points[i].LabelForeColor = ((Chart)sender).Series[2].Color;
                        ((Chart)sender).Series[0].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[0].Points[i].LabelForeColor = Color.Black;
                    }
                    else if (i == hitTestLine.PointIndex)
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[1].Points[i].Label = ((Chart)sender).Series[1].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[1].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[1].Points[i].LabelForeColor = ((Chart)sender).Series[1].Points[i].Color;
                        ((Chart)sender).Series[2].Points[i].Label = ((Chart)sender).Series[2].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[2].Points[i].Font = new Font(((Chart)sender).Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[2].Points[i].LabelForeColor = ((Chart)sender).Series[2].Points[i].Color;
                        ((Chart)sender).Series[0].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 14, FontStyle.Bold);
                        ((Chart)sender).Series[0].Points[i].LabelForeColor = Color.Black;
                    }
                    else
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[1].Points[i].Label = "";
                        ((Chart)sender).Series[2].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Label = "";
                    }
                }
            }
            else
            {
                //Line charts (show everything and do not repel)
                for (int i = 0; i < ((Chart)sender).Series[2].Points.Count(); i++)
                {
                    // Off any point, every point except the best reverts to size-5 markers with no
                    // labels. This leaves the same picture as MouseLeave, except that Series[0]
                    // labels are also cleared here.
                    if (i == indexBest - 1)
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[1].Points[i].Label = ((Chart)sender).Series[1].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[1].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[1].Points[i].LabelForeColor = ((Chart)sender).Series[1].Color;
                        ((Chart)sender).Series[2].Points[i].Label = ((Chart)sender).Series[2].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[2].Points[i].Font = new Font(((Chart)sender).Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[2].Points[i].LabelForeColor = ((Chart)sender).Series[2].Color;
                        ((Chart)sender).Series[0].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[0].Points[i].LabelForeColor = Color.Black;
                    }
                    else
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[1].Points[i].Label = "";
                        ((Chart)sender).Series[2].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Label = "";
                    }
                }
            }
        }

        /// <summary>
        /// Common method to change size back to normal on graph mouse exit.
        /// </summary>
        private void chartPCGraphsCommon_MouseLeave(object sender, EventArgs e)
        {
            // Max throws on an empty result list, and an out-of-range SelectedIndex or series
            // index throws as well. The catch discards any such exception and leaves the chart as
            // it was.
            try
            {
                //Find best
                int indexBest = -1;
                // Same best-count search as in MouseMove. The two handlers must agree, or leaving
                // the chart would highlight a different point than hovering showed.
                for (int i = 1; i <= results[cboAnalysisReferenceValues.SelectedIndex].Max(x => x.PrincipleComponents); i++)
                {
                    if (results[cboAnalysisReferenceValues.SelectedIndex][i - 1].IsBest) indexBest = i;
                }
                if (userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex] != -1)
                {
                    indexBest = userSelectedPCs[cboAnalysisReferenceValues.SelectedIndex];
                }

                //Line charts (show everything and do not repel)
                for (int i = 0; i < ((Chart)sender).Series[2].Points.Count(); i++)
                {
                    // In this reset, the non-best points lose their Series[1] and Series[2] labels
                    // and markers shrink to 5. Series[0] labels are not touched.
                    if (i == indexBest - 1)
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 10;
                        ((Chart)sender).Series[1].Points[i].Label = ((Chart)sender).Series[1].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[1].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[1].Points[i].LabelForeColor = ((Chart)sender).Series[1].Color;
                        ((Chart)sender).Series[2].Points[i].Label = ((Chart)sender).Series[2].Points[i].YValues[0].ToString("F2");
                        ((Chart)sender).Series[2].Points[i].Font = new Font(((Chart)sender).Series[2].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[2].Points[i].LabelForeColor = ((Chart)sender).Series[2].Color;
                        ((Chart)sender).Series[0].Points[i].Label = "";
                        ((Chart)sender).Series[0].Points[i].Font = new Font(((Chart)sender).Series[1].Points[i].Font.FontFamily, 8, FontStyle.Bold);
                        ((Chart)sender).Series[0].Points[i].LabelForeColor = Color.Black;
                    }
                    else
                    {
                        ((Chart)sender).Series[1].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[2].Points[i].MarkerSize = 5;
                        ((Chart)sender).Series[1].Points[i].Label = "";
                        ((Chart)sender).Series[2].Points[i].Label = "";
                    }
                }
            }
            catch (Exception)
            {
                //Fails if no pc's present.
            }
        }

        /// <summary>
        /// Event handler to clear selected rows of training set.
        /// </summary>
        private void mnuClearSelection_Click(object sender, EventArgs e)
        {
            // Only the grid selection is cleared. The selectedRows list filled by clicks on the
            // prediction-error chart is left as it is.
            gridTrainingSet.ClearSelection();
            picSpectraGraph.Invalidate();
        }

        /// <summary>
        /// Event handler to invert selected rows of training set.
        /// </summary>
        private void mnuInvertSelection_Click(object sender, EventArgs e)
        {
            // The indexes are copied first because ClearSelection empties SelectedRows, which
            // would leave nothing to invert.
            List<int> rowIndexes = new List<int>();
            foreach (DataGridViewRow row in gridTrainingSet.SelectedRows)
            {
                rowIndexes.Add(row.Index);
            }
            gridTrainingSet.ClearSelection();
            for (int i = 0; i < gridTrainingSet.Rows.Count; i++)
            {
                // The placeholder new row is skipped so it never ends up selected. For example,
                // with rows 0 to 4 plus the new row and rows 1 and 3 selected, the result is rows
                // 0, 2 and 4.
                if (!gridTrainingSet.Rows[i].IsNewRow)
                {
                    gridTrainingSet.Rows[i].Selected = !rowIndexes.Contains(i);
                }
            }
            // The spectra graph is repainted because it draws the selected rows.
            picSpectraGraph.Invalidate();
        }

        /// <summary>
        /// Both items appear only when at least one row is selected. With nothing selected,
        /// inverting would select every row.
        /// </summary>
        private void graphMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            mnuClearSelection.Visible = gridTrainingSet.SelectedRows.Count > 0;
            mnuInvertSelection.Visible = gridTrainingSet.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Clicking a point selects every training-set row whose SpecimenNumber equals that point's
        /// specimen ID. Holding Ctrl alone adds the rows to the current selection.
        /// </summary>
        private void chartPredictionError_MouseClick(object sender, MouseEventArgs e)
        {
            HitTestResult hitTestLine = chartPredictionError.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            HitTestResult hitTestAnything = chartPredictionError.HitTest(e.X, e.Y);

            // Only a hit on a data point proceeds: hitTestLine gives the index, so it must have
            // found a point, not just the general hit (a label, or nothing with index 0).
            if (hitTestAnything != null && hitTestAnything.PointIndex != -1 && hitTestLine.ChartElementType != ChartElementType.Nothing)
            {
                //Clear selection?
                if (Control.ModifierKeys != Keys.Control)
                {
                    // The grid selection and selectedRows are cleared together. Ctrl combined with
                    // another modifier does not equal Keys.Control, so it also clears.
                    gridTrainingSet.ClearSelection();
                    selectedRows.Clear();
                }

                //Loop through and find rows corresponding to IDs.
                bool firstSelected = false;
                // The chart's point index is mapped through SpecimenIDs of the first result entry
                // for this reference value, so the chart's points are expected to follow that
                // list's order. For example, clicking point 4 looks up SpecimenIDs[4]. If that ID
                // is 17, every row with SpecimenNumber 17 is selected.
                int specID = results[cboAnalysisReferenceValues.SelectedIndex][0].SpecimenIDs[hitTestLine.PointIndex];
                for (int i = 0; i < currentModel.TrainingSetRows.Count; i++)
                {
                    if (currentModel.TrainingSetRows[i].SpecimenNumber == specID)
                    {
                        selectedRows.Add(i);
                        // Full-row mode is set before each row is selected, so setting Selected on
                        // the row highlights the whole row.
                        gridTrainingSet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        gridTrainingSet.Rows[i].Selected = true;
                        if (!firstSelected)
                        {
                            firstSelected = true;
                            // Only the first matching row is scrolled into view, so later matches
                            // do not keep moving the grid.
                            gridTrainingSet.FirstDisplayedScrollingRowIndex = gridTrainingSet.Rows[i].Index;
                        }
                    }
                }
                // Refresh repaints the spectra graph immediately, rather than only marking it for
                // a later paint as Invalidate does in the menu handlers.
                picSpectraGraph.Refresh();

            }
        }

    }
}
