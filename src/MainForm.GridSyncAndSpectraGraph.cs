/*
 * Keeps two grids on the form in step with the current model and draws the spectra graph. The
 * training-set grid is rebuilt from currentModel.TrainingSetRows and flags specimens with no known
 * value. The spectra-range grid first tidies currentModel.SpectraRangeRows against
 * KnownValueColumns, then shows one row per known-value column. Edits to a range cell are
 * rewritten by ValidateModelSpectraRange, then ApplyModelSpectraGridChanges and RenderSpectraGraph
 * are called. On the graph, a Ctrl-click is mapped through the control's pan and zoom, tested
 * against each curve built by getPointsFromValues, and selects the matching training-set grid row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ModelBuilder.Controls;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        #region "Cross Object Talking"

        /// <summary>
        /// Clears gridTrainingSet and rebuilds every row from currentModel.TrainingSetRows, adding
        /// them in one AddRange call. Each row is tagged with its model row's ID. Afterwards, any
        /// row whose specimen number matches no KnownValueRow gets an error text.
        /// </summary>
        public void SyncTrainingSetGridWithModel()
        {
            // The array has one slot per model row, so an empty model gives an empty array and the
            // AddRange below is skipped.
            DataGridViewRow[] rows = new DataGridViewRow[currentModel.TrainingSetRows.Count];
            // A single buffer is reused for every row; the cells past a row's spectrum values are
            // left blank.
            object[] cellValues = new object[309];

            ModelBuilder.Data.TrainingSetRow currentRow = null;

            // Clearing first means a second call replaces the rows rather than appending to them.
            gridTrainingSet.Rows.Clear();

            for (int i = 0; i < rows.Count(); i++)
            {
                // If indexing the model list throws, a new blank TrainingSetRow for currentModel
                // is used instead, so the grid still gets one row per slot.
                try
                {
                    currentRow = currentModel.TrainingSetRows[i];
                }
                catch
                {
                    currentRow = new Data.TrainingSetRow(currentModel);
                }

                rows[i] = new DataGridViewRow();
                rows[i].HeaderCell.Value = "";
                rows[i].MinimumHeight = 40;
                rows[i].Resizable = DataGridViewTriState.False;
                // The ID travels with the row in Tag, so the link to the model row survives a
                // re-sort of the grid.
                rows[i].Tag = currentRow.ID;

                cellValues[EXCLUDE_FROM_TRAINING] = currentRow.Exclude;
                if (currentRow.Exclude)
                {
                    rows[i].DefaultCellStyle.ForeColor = Color.Gray;
                }
                else
                {
                    rows[i].DefaultCellStyle.ForeColor = Color.Black;
                }
                cellValues[SPECIMEN_NO] = currentRow.SpecimenNumber.ToString();
                cellValues[SPECTRA_NAME] = currentRow.Name;

                // Column z shows Spectra[z - 3]. With no spectrum, every one of these columns is
                // "0". With a 100-value spectrum, columns 3 to 102 get values and columns 103
                // onward get null, which also clears what the previous row left in the shared
                // buffer.
                for (int z = 3; z < cellValues.Length; z++)
                {
                    if (currentRow.Spectra == null)
                    {
                        cellValues[z] = "0";
                        continue;
                    }

                    if (currentRow.Spectra.Length > z - 3)
                    {
                        cellValues[z] = currentRow.Spectra[z - 3].ToString();
                    }
                    else
                    {
                        cellValues[z] = null;
                    }
                }

                // The values are set on newly created cells shaped by gridTrainingSet's columns,
                // so refilling the buffer for the next row does not change this row.
                rows[i].CreateCells(gridTrainingSet, cellValues);
            }

            if (rows.Count() != 0)
            {
                gridTrainingSet.Rows.AddRange(rows);
            }

            foreach (DataGridViewRow row in gridTrainingSet.Rows)
            {
                int specimenNumber = 0;
                // A missing cell or value becomes "", which TryParse rejects, so such rows are
                // skipped rather than flagged.
                if (int.TryParse(row.Cells[SPECIMEN_NO] == null || row.Cells[SPECIMEN_NO].Value == null ? "" : row.Cells[SPECIMEN_NO].Value.ToString(), out specimenNumber))
                {
                    // A specimen is flagged only when no KnownValueRow at all has its number.
                    // Several matches count as found.
                    if (currentModel.KnownValueRows.Count(kvr => kvr.SpecimenNumber == specimenNumber) == 0)
                    {
                        row.ErrorText = "No reference value exists for this specimen";
                    }
                }
            }

        }

        /// <summary>
        /// Cancels the edit, keeping the user in the cell, when a numeric column holds text that is
        /// neither blank nor a number. Any exception while checking also cancels it.
        /// </summary>
        private void gridTrainingSet_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Column 0 (Exclude, a check box) and column 2 (Name) are not parsed. All other
                // columns must be numbers or blank.
                if (e.ColumnIndex > EXCLUDE_FROM_TRAINING && e.ColumnIndex != SPECTRA_NAME)
                {
                    ValidateNumericCell(sender, e);
                }
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gives gridModelSpectra its header sizes, one "Range #1" column and one empty row, and
        /// subscribes its validation handler. Each call adds another CellValidating subscription,
        /// so this runs once per grid.
        /// </summary>
        private void SetupModelSpectraGrid()
        {
            gridModelSpectra.ColumnHeadersDefaultCellStyle.Font = new Font(gridModelSpectra.Font.Name, 11, FontStyle.Regular);
            gridModelSpectra.RowTemplate.MinimumHeight = 40;
            gridModelSpectra.TopLeftHeaderCell.Value = "";
            gridModelSpectra.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            gridModelSpectra.ColumnHeadersHeight = 45;
            gridModelSpectra.RowHeadersWidth = 30;
            gridModelSpectra.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gridModelSpectra.AutomaticColumnPrefix = "Range";

            // Rows come only from the model, one per known-value column, so users cannot add or
            // delete them.
            gridModelSpectra.AllowUserToAddRows = false;
            gridModelSpectra.AllowUserToDeleteRows = false;

            DataGridViewColumn column = new DataGridViewColumn();
            column.CellTemplate = new DataGridViewTextBoxCell();
            column.Width = 150;
            column.HeaderText = "Range #1";
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            column.HeaderCell.Style.Font = gridModelSpectra.ColumnHeadersDefaultCellStyle.Font;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.Width = 150;
            gridModelSpectra.Columns.Add(column);

            gridModelSpectra.Rows.Add(new DataGridViewRow());

            gridModelSpectra.CellValidating += new DataGridViewCellValidatingEventHandler(gridModelSpectra_CellValidating);
        }

        /// <summary>
        /// Brings currentModel.SpectraRangeRows in line with KnownValueColumns, then rebuilds
        /// gridModelSpectra from it. The model itself changes here: range rows with no column are
        /// dropped, ranges with empty text are removed, missing rows are added, and rows with no
        /// ranges get a default range. Row i of the grid takes its ranges from SpectraRangeRows[i]
        /// and its header from KnownValueColumns[i].
        /// </summary>
        private void SyncModelSpectraGridWithModel()
        {
            List<ModelBuilder.Data.SpectraRangeRow> rowsToRemove = new List<ModelBuilder.Data.SpectraRangeRow>();

            List<Guid> deletedIDs = new List<Guid>();

            // Rows are collected first and removed afterwards, rather than inside this foreach,
            // which would change the collection being enumerated.
            foreach (ModelBuilder.Data.SpectraRangeRow row in currentModel.SpectraRangeRows)
            {
                // A range row is dropped when no known-value column has its KnownValueID.
                if (currentModel.KnownValueColumns.Count(col => col.ID.Equals(row.KnownValueID)) == 0)
                {
                    rowsToRemove.Add(row);
                }
            }

            while (rowsToRemove.Count > 0)
            {
                currentModel.SpectraRangeRows.Remove(rowsToRemove[0]);
                rowsToRemove.RemoveAt(0);
            }

            foreach (ModelBuilder.Data.SpectraRangeRow row in currentModel.SpectraRangeRows)
            {
                // Only text that is exactly "" is removed; whitespace-only ranges stay.
                List<ModelBuilder.Data.SpectraRange> rangesToDelete = new List<Data.SpectraRange>();
                foreach (ModelBuilder.Data.SpectraRange range in row.SpectraRanges)
                {
                    if (range.Range == "")
                    {
                        rangesToDelete.Add(range);
                    }
                }
                foreach (ModelBuilder.Data.SpectraRange range in rangesToDelete)
                {
                    row.SpectraRanges.Remove(range);
                }
            }

            // Each column without a range row gets a new row appended at the end, so rows for new
            // columns follow the existing ones.
            foreach (ModelBuilder.Data.KnownValueColumn col in currentModel.KnownValueColumns)
            {
                if (currentModel.SpectraRangeRows.Count(row => row.KnownValueID.Equals(col.ID)) == 0)
                {
                    ModelBuilder.Data.SpectraRangeRow newSpectraRow = new Data.SpectraRangeRow(currentModel, col.ID);
                    newSpectraRow.KnownValueID = col.ID;
                    currentModel.SpectraRangeRows.Add(newSpectraRow);
                }
            }

            // One slot per known-value column. The fill loop below fills one slot per range row,
            // which matches when each column has exactly one range row.
            DataGridViewRow[] rows = new DataGridViewRow[currentModel.KnownValueColumns.Count()];
            ModelBuilder.Data.SpectraRangeRow currentRow = null;

            // Starts at 1 so the grid has at least one column even when no row has ranges.
            int widestRow = 1;

            // Takes the largest range count over the first KnownValueColumns.Count range rows.
            // Rows with 2, 4 and 1 ranges give widestRow 4.
            for (int i = 0; i < currentModel.KnownValueColumns.Count(); i++)
            {
                for (int x = 0; x < currentModel.SpectraRangeRows[i].SpectraRanges.Count(); x++)
                {
                    if (currentModel.SpectraRangeRows[i].SpectraRanges.Count() > widestRow)
                    {
                        widestRow = currentModel.SpectraRangeRows[i].SpectraRanges.Count();
                    }
                }
            }

            // If any row has a non-empty range at a position below widestRow, one more column is
            // added as a blank cell for entering a new range. With widestRow 4, the grid then gets
            // 5 columns.
            bool isRowEmpty = true;

            for (int i = 0; i < widestRow; i++)
            {
                for (int j = 0; j < currentModel.SpectraRangeRows.Count(); j++)
                {
                    currentRow = currentModel.SpectraRangeRows[j];

                    if (currentRow.SpectraRanges.Count > 0)
                    {
                        if (currentRow.SpectraRanges.Count() > i)
                        {
                            if (currentRow.SpectraRanges[i].Range != "")
                            {
                                isRowEmpty = false;
                                break;
                            }
                        }
                    }
                }
            }
            if (!isRowEmpty)
            {
                widestRow++;
            }

            // Columns are rebuilt from scratch, headed "Range #1" through "Range #n".
            gridModelSpectra.Columns.Clear();

            for (int i = 0; i < widestRow; i++)
            {
                DataGridViewColumn column = new DataGridViewColumn();
                column.CellTemplate = new DataGridViewTextBoxCell();
                column.Width = 150;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                column.HeaderText = "Range #" + (i + 1);
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                int index = gridModelSpectra.Columns.Add(column);
                gridModelSpectra.Columns[index].Width = 150;
            }

            float widestString = 0;
            float currentWidth = 0;
            // This Graphics is only used to measure header text, and it is disposed after the
            // loop.
            Graphics graphics = gridModelSpectra.CreateGraphics();
            gridModelSpectra.Rows.Clear();
            for (int i = 0; i < currentModel.SpectraRangeRows.Count(); i++)
            {
                currentRow = currentModel.SpectraRangeRows[i];

                rows[i] = new DataGridViewRow();
                rows[i].HeaderCell.Value = "Spectra for " + currentModel.KnownValueColumns[i].Title;
                rows[i].HeaderCell.Style.Font = gridModelSpectra.ColumnHeadersDefaultCellStyle.Font;
                // The widest header measured, plus 40 pixels, becomes the row-header width below.
                currentWidth = graphics.MeasureString(rows[i].HeaderCell.Value.ToString(), gridModelSpectra.DefaultCellStyle.Font).Width;
                if (currentWidth > widestString)
                {
                    widestString = currentWidth;
                }

                rows[i].MinimumHeight = 40;
                rows[i].Resizable = DataGridViewTriState.False;

                // A row with no ranges shows a default range in its single cell and also gets a
                // default SpectraRange added to the model. The next sync then finds a range and
                // takes the normal path.
                if (currentRow.SpectraRanges.Count == 0)
                {
                    string[] cellValues = new string[1];
                    cellValues[0] = "729 - 975 nm";
                    rows[i].CreateCells(gridModelSpectra, cellValues);
                    ModelBuilder.Data.SpectraRange range = new Data.SpectraRange(currentRow);
                    range.Range = "729nm - 975 nm";
                    currentRow.SpectraRanges.Add(range);
                    continue;
                }

                // Each row gets widestRow cells, and positions past its own ranges stay null. A
                // row shorter than widestRow has its last cell set to "", which is the entry
                // column when one was added.
                string[] rowValues = new string[widestRow];

                for (int x = 0; x < widestRow; x++)
                {
                    if (currentRow.SpectraRanges.Count - 1 < x) continue;
                    rowValues[x] = currentRow.SpectraRanges[x].Range;
                }
                if (currentRow.SpectraRanges.Count < widestRow)
                {
                    rowValues[rowValues.Length - 1] = "";
                }
                rows[i].CreateCells(gridModelSpectra, rowValues);
            }
            graphics.Dispose();

            gridModelSpectra.Rows.AddRange(rows);

            gridModelSpectra.RowHeadersWidth = (int)widestString + 40;

            // The grid is widened to all its columns plus the row headers and 20 pixels, so it
            // grows with the number of ranges.
            gridModelSpectra.Width = gridModelSpectra.Columns.GetColumnsWidth(DataGridViewElementStates.None) + gridModelSpectra.RowHeadersWidth + 20;
        }

        /// <summary>
        /// Runs when a range cell is left. It does nothing while the form is disabled or when the
        /// cell was not being edited. Otherwise the entry is rewritten by
        /// ValidateModelSpectraRange, put back into both the cell and the editing control, and then
        /// ApplyModelSpectraGridChanges and RenderSpectraGraph run.
        /// </summary>
        private void gridModelSpectra_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (!this.Enabled) return;

                // Leaving the grid's new-row line is refused.
                if (gridModelSpectra.Rows[e.RowIndex].IsNewRow)
                {
                    e.Cancel = true;
                    return;
                }

                if (!gridModelSpectra.IsCurrentCellInEditMode) return;

                string value = e.FormattedValue.ToString();

                // A valid entry comes back as "<low> - <high> nm" snapped to model wavelengths.
                e.Cancel = !ValidateModelSpectraRange(ref value);

                // Rejected input never keeps the user in the cell. Whitespace-only text is kept as
                // typed, anything else is replaced by "", and Cancel is set back to false.
                if (e.Cancel)
                {
                    if (value.Trim().Length == 0)
                    {
                        gridModelSpectra.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value;
                        gridModelSpectra.EditingControl.Text = value;
                        gridModelSpectra.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                        e.Cancel = false;
                    }
                    else
                    {
                        gridModelSpectra.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                        gridModelSpectra.EditingControl.Text = "";
                        gridModelSpectra.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                        e.Cancel = false;
                    }
                }
                else
                {
                    gridModelSpectra.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value;
                    gridModelSpectra.EditingControl.Text = value;
                    gridModelSpectra.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                }

                // Runs after every processed edit, including one that blanked the cell.
                ApplyModelSpectraGridChanges();

                RenderSpectraGraph();

            }
            catch (Exception)
            {
                // Any exception, such as a row index out of range, keeps the user in the cell.
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Parses text such as "400 - 700 nm" into two bounds and snaps them to entries of
        /// currentModel.ModelWavelengths, returning the new text through aValue. It returns false
        /// and leaves aValue untouched when the text does not split into two parts or the second
        /// bound fails to parse. Any exception also gives false.
        /// </summary>
        private bool ValidateModelSpectraRange(ref string aValue)
        {
            try
            {
                // Every "nm" is removed before splitting on '-', so "400nm-700nm" and "400 - 700
                // nm" both give two parts. A leading minus adds a part, so "-5 - 10" is rejected.
                string[] values = aValue.Replace("nm", "").Split('-');
                if (values.Length != 2) return false;
                int minIndex = -1;
                int maxIndex = -1;
                float[] bounds;
                float x = 0;
                // An unparsable first bound becomes 0, so "abc - 700" is read as 0 to 700.
                if (!float.TryParse(values[0], out x))
                {
                    values[0] = "0";
                }

                // The bounds are ordered, so "700 - 400" also gives 400 and 700.
                if (float.Parse(values[0]) < float.Parse(values[1]))
                {
                    bounds = new float[2] { float.Parse(values[0]), float.Parse(values[1]) };
                }
                else
                {
                    bounds = new float[2] { float.Parse(values[1]), float.Parse(values[0]) };
                }

                // minIndex becomes the first wavelength at or above the low bound and maxIndex the
                // first at or above the high bound, and the scan stops there. With wavelengths
                // 400, 410, 420, 430 and bounds 405 and 425, minIndex is 1 and maxIndex is 3.
                for (int i = 0; i < currentModel.ModelWavelengths.Length; i++)
                {
                    if (currentModel.ModelWavelengths[i] >= bounds[0])
                    {
                        if (minIndex == -1) minIndex = i;
                    }
                    if (currentModel.ModelWavelengths[i] >= bounds[1])
                    {
                        if (maxIndex == -1)
                        {
                            maxIndex = i;
                            break;
                        }
                    }
                }

                // A bound above every wavelength falls back to the first entry for the low side
                // and the last entry for the high side.
                if (minIndex == -1) minIndex = 0;

                if (maxIndex == -1) maxIndex = currentModel.ModelWavelengths.Length - 1;

                // Equal indexes are pushed apart so the range spans at least two wavelengths.
                if (minIndex == maxIndex)
                {
                    maxIndex++;
                }

                // In the example above, aValue becomes "410 - 430 nm".
                aValue = currentModel.ModelWavelengths[minIndex] + " - " + currentModel.ModelWavelengths[maxIndex] + " nm";

                return true;

            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Cancels only when the text is not blank and does not parse as a double; blank text
        /// passes. An edit that is already cancelled is left as it is.
        /// </summary>
        private void ValidateNumericCell(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double value = 0;
            DataGridView mygrid = (DataGridView)sender;

            if (!e.Cancel)
            {
                if (!double.TryParse(e.FormattedValue.ToString(), out value))
                {
                    if (e.FormattedValue.ToString().Trim().Length > 0)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        #endregion

        #region "Spectra Graph Stuff"

        /// <summary>
        /// Fills randomColors with 65535 random colours whose brightness is at least 0.5. Each slot
        /// starts as the default Color, whose brightness is 0, so the while loop draws RGB values
        /// until one is bright enough.
        /// </summary>
        private void SetRandomColors()
        {
            randomColors = new Color[ushort.MaxValue];
            Random random = new Random();
            for (int i = 0; i < randomColors.Length; i++)
            {
                while (randomColors[i].GetBrightness() < .5f)
                {
                    randomColors[i] = Color.FromArgb(random.Next(0, 255), random.Next(0, 255), random.Next(0, 255));
                }
            }
        }

        /// <summary>
        /// Turns one spectrum into a polyline for drawing and hit-testing. Each value steps aWidth
        /// / 306 along x, and y is scaled around a zero line set by min and max. Values outside the
        /// start and end wavelengths are zeroed, and only points inside a window set by the picture
        /// box's pan and zoom are kept.
        /// </summary>
        private PointF[] getPointsFromValues(float aWidth, float min, float max, float aHeight, float[] aValues)
        {
            // Works on a clone so the model's Spectra array is not zeroed.
            float[] spectra = (float[])aValues.Clone();
            try
            {
                // With a start of 300, the limit is (300 - 285) / 3 = 5, so indexes 0 to 4 become
                // 0. A non-number in the list throws and is ignored, and the values stay as they
                // are.
                for (int i = 0; i < (int.Parse(lstStartWavelength.Text) - 285) / 3; i++)
                {
                    spectra[i] = 0;
                }
            }
            catch
            { }

            try
            {
                // With an end of 900, zeroing runs from (900 - 285) / 3 = 205 up to index 307. On
                // a shorter array it stops at the first index past the end.
                for (int i = (int.Parse(lstEndWavelength.Text) - 285) / 3; i < 308; i++)
                {
                    spectra[i] = 0;
                }
            }
            catch
            { }

            // This is the left pan divided by the control width. A pan to the right counts as 0.
            float transX = Math.Abs(Math.Min(picSpectraGraph.currentX, 0) / picSpectraGraph.Width);
            float transWidth = (float)(picSpectraGraph.Width * picSpectraGraph.Zoom);
            float pxOffset = aWidth / 306;

            List<PointF> returnValue = new List<PointF>();

            PointF point = new PointF();
            // With min -1 and max 3, zeroPosition is 0.75 and posMaxHeightPercent is 0.25, so the
            // zero line sits 75% of the way down.
            float zeroPosition = Math.Abs(max) / (Math.Abs(min) + Math.Abs(max));
            float posMaxHeightPercent = Math.Abs(min) / (Math.Abs(min) + Math.Abs(max));
            float pxZero = aHeight * zeroPosition;
            float thiccness = 0;

            // The zero line is fixed before this scaling, so it uses the full height while curve
            // heights use 85% of it. With height 400 and the example above, pxZero is 300 and a
            // value equal to max reaches 300 - 340 × 0.75 = 45.
            aHeight *= 0.85f;

            for (int i = 0; i < spectra.Length; i++)
            {
                float thisX = pxOffset * i;

                // A point is kept only inside a band that starts at the panned offset and is two
                // control widths wide. With no pan, index 0 at x = 0 is not greater than 0 and is
                // dropped.
                bool moreThanXPoint = thisX > transWidth * transX;
                bool lessThanXPoint = thisX < transWidth * transX + picSpectraGraph.Width * 2;

                if (moreThanXPoint && lessThanXPoint)
                {
                    // Each x is moved back one step, so index 1 lands at 0, and is capped at
                    // aWidth.
                    point.X = Math.Min(thisX, aWidth) - pxOffset;

                    // Negative values go below the zero line in proportion to min, positive ones
                    // above it in proportion to max.
                    if (spectra[i] < 0)
                    {
                        point.Y = pxZero + spectra[i] / min * (aHeight * posMaxHeightPercent) - (thiccness / 2);
                    }
                    else
                    {
                        point.Y = pxZero - spectra[i] / max * (aHeight * zeroPosition) - (thiccness / 2);
                    }
                    // A NaN y, as when min and max are both 0, is placed at 0.
                    if (double.IsNaN(point.Y))
                    {
                        point.Y = 0;
                    }

                    returnValue.Add(point);
                }
            }
            // A final point at the right edge on the zero line ends every polyline.
            returnValue.Add(new PointF(aWidth, pxZero - (thiccness / 2)));

            return returnValue.ToArray();
        }

        /// <summary>
        /// Updates the graph data, then gives the picture box a new blank background at its current
        /// size. Pan and zoom are kept, unlike in ResetSpectraGraphView.
        /// </summary>
        public void RenderSpectraGraph()
        {
            UpdateSpectraGraphData();
            BuildSpectraGraphBitmap(picSpectraGraph.Width, picSpectraGraph.Height);
        }

        /// <summary>
        /// A Ctrl-click picks the training-set curve under the pointer. Curves for rows not
        /// excluded are rebuilt from the same min and max as drawing. The click is moved into curve
        /// coordinates and tested against each curve's outline at growing pen widths, and the grid
        /// row of the curve found is toggled, or made the only selection when Shift is held.
        /// </summary>
        private void picSpectraGraph_MouseUp(object sender, MouseEventArgs e)
        {
            if (Control.ModifierKeys.HasFlag(Keys.Control))
            {

                this.Cursor = Cursors.WaitCursor;
                float[] minMax = getPointsMinMax();
                float min = minMax[0];
                float max = minMax[1];
                int index = -1;
                int rectDepth = -1;
                int DEPTH = 5;

                // The arrays have one slot fewer than the grid's rows and are indexed by model row
                // position, so grid row x must correspond to TrainingSetRows[x].
                float[][] rects = new float[gridTrainingSet.Rows.Count - 1][];
                PointF[][] points = new PointF[gridTrainingSet.Rows.Count - 1][];

                // When min equals max, as with no included rows, no curves are built and nothing
                // can be hit.
                if (min != max)
                {
                    for (int i = 0; i < currentModel.TrainingSetRows.Count(); i++)
                    {
                        if (!currentModel.TrainingSetRows[i].Exclude)
                        {
                            // Excluded rows keep a null entry, are skipped in the test and cannot
                            // be picked.
                            points[i] = getPointsFromValues(spectraGraphDrawnWidth, min, max, (int)(picSpectraGraph.BackgroundImage.Height * picSpectraGraph.Zoom), currentModel.TrainingSetRows[i].Spectra);
                        }
                    }
                }

                // With currentX -50 and zoom 2, a click at x 100 is tested at 100 + 100 = 200.
                PointF searchPoint = new PointF(e.X - (float)(picSpectraGraph.currentX * picSpectraGraph.Zoom), e.Y - (float)(picSpectraGraph.currentY * picSpectraGraph.Zoom));

                // One path is reset and reused for each curve. DEPTH / 5 steps by 1, so pen widths
                // 1, 2, 3 and 4 are tried.
                System.Drawing.Drawing2D.GraphicsPath GraphicPath = new System.Drawing.Drawing2D.GraphicsPath();
                // This tries hit widths from 1 pixel upward and stops at the first width where
                // the click hits exactly one curve, or three or more. With no hit or exactly two
                // it tries the next width. index keeps the last curve that was hit.
                for (int i = 1; i < DEPTH; i += DEPTH / 5)
                {
                    // The counts restart at each width, so only the last width tried decides the
                    // result.
                    index = -1;
                    rectDepth = -1;
                    for (int x = 0; x < gridTrainingSet.Rows.Count - 1; x++)
                    {
                        if (min != max)
                        {
                            float[] rect = rects[x];
                            PointF[] pts = points[x];

                            // Curves with two points or fewer are not tested.
                            if (pts != null && pts.Count() > 2)
                            {
                                bool thisRectIsVisible = false;

                                GraphicPath.Reset();
                                GraphicPath.AddLines(pts);

                                // Mono's libgdiplus does not implement Widen, so the outline
                                // the widened path would fill is tested directly.
                                thisRectIsVisible = GraphicPath.IsOutlineVisible(searchPoint, new Pen(Color.Black, i));

                                if (thisRectIsVisible)
                                {
                                    rectDepth++;
                                    index = x;
                                }
                            }
                        }
                    }
                    // rectDepth is the number of curves hit minus one, so 0 is one hit and 1 is
                    // two. Any count except none or exactly two ends the widening.
                    if (rectDepth != 1 && rectDepth != -1)
                    {
                        break;
                    }
                }
                // With several hits, index is the last one in row order.
                if (index != -1)
                {
                    // Full-row selection is switched on so that picking a curve highlights its
                    // whole grid row.
                    if (gridTrainingSet.SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                    {
                        gridTrainingSet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    }
                    if (Control.ModifierKeys.HasFlag(Keys.Shift))
                    {
                        gridTrainingSet.ClearSelection();
                        gridTrainingSet.Rows[index].Selected = true;
                    }
                    else
                    {
                        gridTrainingSet.Rows[index].Selected = !gridTrainingSet.Rows[index].Selected;
                    }
                }
                // Any hit, even one that changed no selection, repaints the graph at once.
                if (rectDepth > -1)
                {
                    picSpectraGraph.Invalidate();
                    picSpectraGraph.Refresh();
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Holding Ctrl shows the move cursor, and any other key restores the default one. Plus and
        /// minus on either the main keys or the keypad change Zoom by 0.1.
        /// </summary>
        private void picSpectraGraph_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                picSpectraGraph.Cursor = Cursors.SizeAll;
            }
            else
            {
                picSpectraGraph.Cursor = Cursors.Default;
            }

            if (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add)
            {
                picSpectraGraph.Zoom += 0.1;
            }
            else if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
            {
                picSpectraGraph.Zoom -= 0.1;
            }
        }

        private void picSpectraGraph_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the graph like RenderSpectraGraph, then sets zoom back to 1 and pan to the
        /// origin, and queues a repaint.
        /// </summary>
        private void ResetSpectraGraphView()
        {
            UpdateSpectraGraphData();
            BuildSpectraGraphBitmap(picSpectraGraph.Width, picSpectraGraph.Height);
            picSpectraGraph.Zoom = 1;
            picSpectraGraph.currentY = 0;
            picSpectraGraph.currentX = 0;
            picSpectraGraph.Invalidate();
        }

        /// <summary>
        /// Shifts the origin by the pan times zoom, the same offset the Ctrl-click handler takes
        /// away, then clears to SlateGray and leaves the drawing to DrawSpectraGraph. Any notation
        /// other than exactly "nm" sets useCM.
        /// </summary>
        private void picSpectraGraph_Paint(object sender, PaintEventArgs e)
        {
            bool useCM = false;

            if (!mnuSetupAdvancedWavelengthNotationValue.Text.Equals("nm")) useCM = true;

            Graphics g = e.Graphics;
            g.TranslateTransform(picSpectraGraph.currentX * (float)picSpectraGraph.Zoom, picSpectraGraph.currentY * (float)picSpectraGraph.Zoom);
            g.Clear(Color.SlateGray);
            DrawSpectraGraph(g, e, useCM);
        }

        /// <summary>
        /// Replaces the picture box's background with a blank SlateGray bitmap of the given size.
        /// The copy made with new Bitmap outlives the using blocks. The old background is disposed
        /// only after the new one is in place, so the control is not left holding a disposed image.
        /// </summary>
        public void BuildSpectraGraphBitmap(int aWidth, int aHeight)
        {
            using (Bitmap baconOmelet = new Bitmap(aWidth, aHeight))
            using (Graphics graphics = Graphics.FromImage(baconOmelet))
            {
                graphics.Clear(System.Drawing.Color.SlateGray);
                Image oldImage = picSpectraGraph.BackgroundImage;
                picSpectraGraph.BackgroundImage = new Bitmap(baconOmelet);
                if (oldImage != null) oldImage.Dispose();
            }
        }

        /// <summary>
        /// Maps brightness from 0 to 1 onto the blaze palette: 0 gives the first entry, 1 the last,
        /// and 0.5 the middle rounded down. A value that lands outside the array gives white.
        /// </summary>
        public Color getColorForBrightness(float aBrightness)
        {
            try
            {
                return blaze[(int)(aBrightness * (blaze.Count() - 1))];
            }
            catch (Exception)
            {
                return Color.White;
            }
        }

        public Color getColorForBrightness2(float aBrightness)
        {
            return Color.Black;
        }

        /// <summary>
        /// Uses the absolute brightness, so -0.5 and 0.5 pick the same blaze3 entry. There is no
        /// white fallback here.
        /// </summary>
        public Color getColorForBrightness3(float aBrightness)
        {
            return blaze3[(int)(Math.Abs(aBrightness) * (blaze3.Count() - 1))];
        }

        /// <summary>
        /// Returns {min, max} over every value of each training row not excluded, after the same
        /// start and end zeroing as getPointsFromValues, so drawn and hit-tested curves share one
        /// vertical scale. Zeroed values take part, so 0 lies in the range once any value is
        /// zeroed. With no included rows, Min throws on the empty list and both results are 0. A
        /// row whose Spectra is null throws on Clone and also gives 0 and 0.
        /// </summary>
        private float[] getPointsMinMax()
        {
            float[] returnValue = new float[2];
            try
            {
                List<float> values = new List<float>();

                for (int i = 0; i < currentModel.TrainingSetRows.Count(); i++)
                {
                    if (!currentModel.TrainingSetRows[i].Exclude)
                    {
                        float[] spectra = (float[])currentModel.TrainingSetRows[i].Spectra.Clone();
                        try
                        {
                            for (int x = 0; x < (int.Parse(lstStartWavelength.Text) - 285) / 3; x++)
                            {
                                spectra[x] = 0;
                            }
                        }
                        catch
                        { }

                        try
                        {
                            for (int x = (int.Parse(lstEndWavelength.Text) - 285) / 3; x < 308; x++)
                            {
                                spectra[x] = 0;
                            }
                        }
                        catch
                        { }

                        values.AddRange(spectra);
                    }
                }

                returnValue[0] = values.Min();
                returnValue[1] = values.Max();
            }
            catch (Exception)
            {
                returnValue[0] = 0;
                returnValue[1] = 0;
            }
            return returnValue;
        }

        private void UpdateSpectraGraphData()
        {
        }

        #endregion
    }
}
