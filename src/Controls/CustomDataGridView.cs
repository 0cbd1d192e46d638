/*
 * Grid control that manages a set of auto-numbered dynamic columns and exchanges tab-separated
 * text with the clipboard. After an edit or a paste, FixColumns keeps one empty column at the end,
 * drops other columns with no usable value unless their header is listed in StaticColumns, and
 * renumbers the remaining dynamic headers. The owner can rename headers through
 * LookupColumnNameEvent, learns of dropped columns through RemoveColumnEvent, and hears of
 * finished single-row deletes through DeleteDoneEvent. Ctrl+V follows GetStartCell,
 * ClipBoardValues and PasteClipboardValue, then asks the owning MainForm to refresh and runs
 * FixColumns. The grids named gridTrainingSet and gridReferenceValues get their own type
 * conversion during a paste, and gridTrainingSet also changes Ctrl+C header handling.
 * InitializeComponent wires every handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ModelBuilder.Controls
{
    public class CustomDataGridView : DataGridView
    {
        //-------- CLASS EVENTS ------------

        //Event Definitions

        // Deleting a dynamic result column
        public delegate void RemoveColumnDelegate(RemoveColumnArgs _args);
        /// <summary>
        /// Raised from FixColumns once per dropped column, before it is removed, with its index
        /// minus one: a column at index 3 is reported as 2.
        /// </summary>
        public event RemoveColumnDelegate RemoveColumnEvent;
        public class RemoveColumnArgs : EventArgs
        {
            public int ColumnNumber;
            public RemoveColumnArgs(int aColumnNo)
            {
                ColumnNumber = aColumnNo;
            }
        }
        protected void OnRemoveColumnEvent(Int32 aColumnNumber)
        {
            if (RemoveColumnEvent == null) return;
            RemoveColumnEvent(new RemoveColumnArgs(aColumnNumber));
        }

        // Row deletion is processing - row is fully deleted
        public delegate void DeleteDoneDelegate();
        public event DeleteDoneDelegate DeleteDoneEvent;
        protected void OnDeleteDoneEvent()
        {
            if (DeleteDoneEvent != null)
            {
                DeleteDoneEvent();
            }
        }

        // Looking up for a proper column name when a new column is added to the grid
        public delegate void LookupColumnDelegate(ColumnLookupArgs _args);
        /// <summary>
        /// Subscribers may overwrite Title on the args they receive; FixColumns then uses that
        /// Title as the header.
        /// </summary>
        public event LookupColumnDelegate LookupColumnNameEvent;
        public class ColumnLookupArgs : EventArgs
        {
            public int ColumnNumber = 0;
            public string Title = "";
            public ColumnLookupArgs(int aColumnNo, string aTitle)
            {
                ColumnNumber = aColumnNo;
                Title = aTitle;
            }
        }
        /// <summary>
        /// Returns null when nothing is subscribed, which tells callers to keep their default
        /// caption.
        /// </summary>
        protected ColumnLookupArgs OnLookupColumnNameEvent(Int32 aColumnNumber, string aTitle)
        {
            if (LookupColumnNameEvent == null) return null;
            ColumnLookupArgs Args = new ColumnLookupArgs(aColumnNumber, aTitle);
            LookupColumnNameEvent(Args);

            return Args;
        }

        // Local class variables
        public List<string> StaticColumns = new List<string>();
        /// <summary>
        /// Start of every generated header: with prefix "P" the fifth column becomes "P #5".
        /// </summary>
        public string AutomaticColumnPrefix = "";
        /// <summary>
        /// When false, finishing an edit does not run FixColumns, and pasted fields beyond the last
        /// column are dropped instead of adding columns.
        /// </summary>
        public bool AutomaticallyAddAndRemoveColumns = true;
        /// <summary>
        /// Set when the user starts deleting a row and cleared once the grid reports the row
        /// deleted.
        /// </summary>
        public bool deletingRow = false;

        private System.ComponentModel.IContainer components = null;


        // Class constructor
        public CustomDataGridView()
        {
            InitializeComponent();
        }

        // Cell edited
        private void CustomDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (AutomaticallyAddAndRemoveColumns)
            {
                // BeginInvoke posts FixColumns to run after the current event handling returns, so
                // columns are not added or removed while the grid is still finishing the edit.
                BeginInvoke(new MethodInvoker(FixColumns));
            }
        }

        // The following method will
        //  * Look for, and add, an empty column to grid
        //  * Remove extraneous columns that are no longer having data in them
        //  * Rename columns numerically (prefix #1, prefix #2, etc.)
        public void FixColumns()
        {
            // Add empty column
            bool lastColumnEmpty = true;
            // Checks the last cell of every row, the new row included; a single non-blank value
            // there means the last column is in use and a fresh one must be appended.
            for (int i = 0; i < this.Rows.Count; i++)
            {
                if (Rows[i].Cells[Rows[i].Cells.Count - 1].FormattedValue.ToString().Trim().Length != 0)
                {
                    lastColumnEmpty = false;
                    break;
                }
            }

            if (!lastColumnEmpty)
            {
                DataGridViewColumn lColumn = new DataGridViewColumn();
                lColumn.CellTemplate = new DataGridViewTextBoxCell();
                // Rows[0] exists here because the loop only clears lastColumnEmpty after visiting
                // a row; with 4 cells per row the new column is numbered 5.
                int colNum = this.Rows[0].Cells.Count + 1;

                string caption = AutomaticColumnPrefix + " #" + colNum.ToString();
                ColumnLookupArgs args = OnLookupColumnNameEvent(colNum, caption);
                if (args != null)
                {
                    lColumn.HeaderText = args.Title;
                }
                else
                {
                    lColumn.HeaderText = caption;
                }
                lColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                float Width;
                using (Graphics g = this.CreateGraphics())
                    Width = g.MeasureString(lColumn.HeaderText, this.DefaultCellStyle.Font).Width;
                // Width is the measured header text in the default cell font plus 100 pixels of
                // padding.
                lColumn.Width = (int)Width + 100;
                Columns.Add(lColumn);
                // Mono gives the new row no cell for the column while the current cell is in it; .NET does.
                foreach (DataGridViewRow row in Rows)
                    if (row.Cells.Count < Columns.Count) row.Cells.Add((DataGridViewCell)lColumn.CellTemplate.Clone());
            }


            // Delete unused columns, and fix all names

            // Mark columns for deletion, if no value is found in them
            List<DataGridViewColumn> DeleteColumns = new List<DataGridViewColumn>();
            // Stops before the last column, so the trailing empty column is never a deletion
            // candidate.
            for (int colNum = 0; colNum < this.Columns.Count - 1; colNum++)
            {
                DataGridViewColumn column = this.Columns[colNum];
                bool found = false;

                // A column counts as used when any non-new row holds a value that parses as a
                // float (even "5"), or text longer than one character after trimming; a lone "x"
                // counts as empty.
                foreach (DataGridViewRow row in Rows)
                {
                    if (row.IsNewRow) continue;
                    float flt = 0;
                    if ((row.Cells[column.Index].FormattedValue != null) &&
                          (row.Cells[column.Index].FormattedValue.ToString().Trim().Length > 0))
                    {
                        // Handle a float value
                        if (float.TryParse(row.Cells[column.Index].FormattedValue.ToString(),
                                            out flt))
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            // Handle a string value
                            if (row.Cells[column.Index].FormattedValue.ToString().Trim().Length > 1)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                }

                if (!found)
                {
                    if (!StaticColumns.Contains(Columns[colNum].HeaderText))
                    {
                        DeleteColumns.Add(Columns[colNum]);                            
                    }
                }
            }

            // Remove no-value columns
            foreach (DataGridViewColumn column in DeleteColumns)
            {
                this.OnRemoveColumnEvent(column.Index - 1);
                Columns.Remove(column);
            }

            // Reset names
            int caption_index = 0;
            // Only non-static columns are numbered, consecutively: with static "Name" at index 0
            // and dynamic columns at 1 and 2, they become "P #1" and "P #2" and the lookup
            // receives 0 and 1.
            for (int colNum = 0; colNum < this.Columns.Count; colNum++)
            {
                if (!StaticColumns.Contains(Columns[colNum].HeaderText))
                {
                    DataGridViewColumn column = this.Columns[colNum];
                    string caption = AutomaticColumnPrefix + " #" + (caption_index + 1).ToString();

                    ColumnLookupArgs args = OnLookupColumnNameEvent(colNum - 1, caption);
                    if (args != null)
                    {
                        column.HeaderText = args.Title;
                    }
                    else
                    {
                        column.HeaderText = caption;
                    }

                    caption_index++;
                }
            }
        }

        // Intercepting the mouse down for certain events
        private void gridShared_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            DataGridView.HitTestInfo info = dg.HitTest(e.X, e.Y);
            // A click on a row header or the top-left corner switches to row-header selection, and
            // a click on a column header switches to column-header selection; clicks on cells keep
            // the current mode.
            if (((info.ColumnIndex == -1) && (info.RowIndex >= 0)) || ((info.ColumnIndex == -1) && (info.RowIndex == -1)))
            {
                if (dg.SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
                {
                    dg.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
            }
            else if ((info.RowIndex == -1) && (info.ColumnIndex >= 0))
            {
                if (dg.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
                {
                    dg.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                }
            }
        }

        // Handle key down shortcuts
        private void gridShared_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Control alone matches; Ctrl+Shift or Ctrl+Alt combinations are ignored.
                if (e.Modifiers == Keys.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            {
                                CopyToClipboard((DataGridView)sender);
                                break;
                            }
                        case Keys.V:
                            {
                                this.Cursor = Cursors.WaitCursor;
                                e.Handled = true;

                                DataGridView dg = null;
                                DataGridViewTextBoxEditingControl eventBox = null;
                                try
                                {
                                    dg = (DataGridView)sender;
                                    // The four-level Parent chain must end at a MainForm; if the
                                    // cast or the paste throws, the message box is shown and the
                                    // code below still runs.
                                    PasteClipboardValue(dg);
                                    ((MainForm)Parent.Parent.Parent.Parent).ApplyTrainingSetGridChanges();
                                    ((MainForm)Parent.Parent.Parent.Parent).RenderSpectraGraph();

                                }
                                catch (System.Exception exc)
                                {
                                    MessageBox.Show("Error pasting data from clipboard!");
                                }

                                if (eventBox == null)
                                {
                                    // FixColumns is not run on a grid whose first header is
                                    // "Exclude", so that grid's columns are left as they are.
                                    if (!((DataGridView)sender).Columns[0].HeaderText.Equals("Exclude"))
                                    {
                                        FixColumns();
                                    }
                                }
                                this.Cursor = Cursors.Default;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception from the shortcut handling only resets the cursor.
                this.Cursor = Cursors.Default;
            }
        }

        //  Copy the contents of the grid to the clipboard
        private void CopyToClipboard(DataGridView aControl)
        {
            // Header text is copied only when every row is selected on the grid named
            // gridTrainingSet; all other copies omit headers.
            if (aControl.SelectedRows.Count == aControl.Rows.Count && aControl.Name.Equals("gridTrainingSet"))
            {
                aControl.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            }
            else
            {
                aControl.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            }

            DataObject dataObj = aControl.GetClipboardContent();
            // GetClipboardContent gives null when nothing is selected, and the clipboard is then
            // left unchanged.
            if (dataObj != null) Clipboard.SetDataObject(dataObj);
        }

        //  Paste clipboard data into the grid
        private void PasteClipboardValue(DataGridView aControl)
        {
            DataGridViewCell startCell = GetStartCell(aControl);

            Dictionary<int, Dictionary<int, string>> ClipboardValue = ClipBoardValues(Clipboard.GetText());

            int currentRow = startCell.RowIndex;

            bool has_nm = false;
            // When the first parsed line has more than 200 fields and field 200 contains "nm",
            // that line is treated as a header and dropped, so row keys then start at 1.
            if (ClipboardValue[0].Keys.Count > 200)
            {
                if (ClipboardValue[0][200].Contains("nm"))
                {
                    has_nm = true;
                }
            }

            if (has_nm)
            {
                ClipboardValue.Remove(0);
            }

            if (ClipboardValue.Count > 0)
            {
                // Add extra rows
                int RowCandidatesToAdd = aControl.Rows.Count - 1 - aControl.CurrentRow.Index;
                if (RowCandidatesToAdd <= ClipboardValue.Count)
                {
                    int RowsToAdd = ClipboardValue.Count - RowCandidatesToAdd;
                    DataGridViewRow[] AddedRows = new DataGridViewRow[RowsToAdd];
                    for (int i = 0; i < RowsToAdd; i++)
                    {
                        AddedRows[i] = new DataGridViewRow();
                        AddedRows[i].MinimumHeight = 30;
                    }
                    aControl.Rows.AddRange(AddedRows);
                }
            }

            bool has_inserted_column = false;
            if (aControl.Name.Equals("gridTrainingSet"))
            {
                // A blank first field of the first pasted row on the training-set grid marks a
                // leading column that is not pasted. Every row is shifted one column left to drop it.
                if (ClipboardValue.Values.First()[0].Trim().Length == 0)
                {
                    has_inserted_column = true;
                }
            }
            
            if (has_inserted_column)
            {
                // Re-index dictionaries
                Dictionary<int, Dictionary<int, string>> copyDict = new Dictionary<int, Dictionary<int, string>>();
                // Field k moves to key k-1 and field 0 is dropped; row keys stay the same.
                foreach (int rowInd in ClipboardValue.Keys)
                {
                    copyDict.Add(rowInd, new Dictionary<int, string>());
                    foreach (int colInd in ClipboardValue[rowInd].Keys)
                    {
                        if (colInd > 0)
                        {
                            copyDict[rowInd].Add(colInd - 1, ClipboardValue[rowInd][colInd]);
                        }
                        // else we have an inserted Exclude column, so skip that here
                    }
                }
                ClipboardValue = copyDict;
            }


            // Populate grid with clipboard values
            foreach (int rowInd in ClipboardValue.Keys)
            {
                int colStart = startCell.ColumnIndex;

                foreach (int colInd in ClipboardValue[rowInd].Keys)
                {
                    if ((colStart <= aControl.Columns.Count - 1) && (currentRow <= aControl.Rows.Count - 1))
                    {
                        DataGridViewCell cellFill = aControl[colStart, currentRow];

                        if (aControl.Name.Equals("gridTrainingSet"))
                        {
                            // On the training-set grid the Exclude column takes a bool (false if
                            // unparsable), the specimen column an int (the string "0" if not), the
                            // name column raw text, and later columns a float (0 if not); any
                            // other column is left as it was.
                            if (colStart == MainForm.EXCLUDE_FROM_TRAINING)
                            {
                                bool bVal = false;
                                if (bool.TryParse(ClipboardValue[rowInd][colInd], out bVal))
                                {
                                    cellFill.Value = bVal;
                                }
                                else
                                {
                                    cellFill.Value = false;
                                }
                            }
                            else if (colStart == MainForm.SPECIMEN_NO)
                            {
                                int sampleId = 0;
                                if (int.TryParse(ClipboardValue[rowInd][colInd], out sampleId))
                                {
                                    cellFill.Value = sampleId;
                                }
                                else
                                {
                                    cellFill.Value = "0";
                                }
                            }
                            else if (colStart == MainForm.SPECTRA_NAME)
                            {
                                cellFill.Value = ClipboardValue[rowInd][colInd];
                            }
                            else if (colStart > MainForm.SPECTRA_NAME)
                            {
                                float val = 0f;
                                if (float.TryParse(ClipboardValue[rowInd][colInd], out val))
                                {
                                    cellFill.Value = val;
                                }
                                else
                                {
                                    cellFill.Value = 0;
                                }
                            }
                        }
                        else if (aControl.Name.Equals("gridReferenceValues"))
                        {
                            // On the reference grid column 0 takes an int, and other columns take
                            // a float after any "%" is removed, so "12.5%" becomes 12.5;
                            // unparsable text leaves the cell unchanged.
                            if (colStart == 0) // Specimen #
                            {
                                int specimenNumber = 0;
                                if (int.TryParse(ClipboardValue[rowInd][colInd], out specimenNumber))
                                {
                                    cellFill.Value = specimenNumber;
                                }
                            }
                            else
                            {
                                float actual = 0.0f;
                                string ClipVal = ClipboardValue[rowInd][colInd].Replace("%", "");
                                if (float.TryParse(ClipVal, out actual))
                                {
                                    cellFill.Value = actual;
                                }
                            }

                        }
                        else
                        {
                            // Every other grid receives the raw field text.
                            cellFill.Value = ClipboardValue[rowInd][colInd];
                        }
                    }
                    else if (AutomaticallyAddAndRemoveColumns)
                    {
                        // Past the last column, columns copying the previous column's cell
                        // template are added until the target index exists, and the raw text is
                        // written without conversion.
                        while (colStart >= aControl.Columns.Count)
                        {
                            aControl.Columns.Add(new DataGridViewColumn(aControl.Columns[colStart - 1].CellTemplate));
                        }
                        DataGridViewCell cellFill = aControl[colStart, currentRow];
                        cellFill.Value = ClipboardValue[rowInd][colInd];

                    }
                    colStart++;
                }
                currentRow += 1;
            }
        }

        // Get the paste anchor cell
        private DataGridViewCell GetStartCell(DataGridView dgView)
        {
            // With no selected cell there is no anchor and null is returned.
            if (dgView.SelectedCells.Count == 0)
                return null;

            // Starts from the last row and column and takes the minimum over the selected cells,
            // giving the top-left corner even for scattered selections: cells at (row 4, col 2)
            // and (row 1, col 5) give row 1, col 2.
            int rowIndex = dgView.Rows.Count - 1;
            int colIndex = dgView.Columns.Count - 1;

            foreach (DataGridViewCell dgvCell in dgView.SelectedCells)
            {
                if (dgvCell.RowIndex < rowIndex)
                    rowIndex = dgvCell.RowIndex;

                if (dgvCell.ColumnIndex < colIndex)
                    colIndex = dgvCell.ColumnIndex;
            }
            return dgView[colIndex, rowIndex];
        }

        // Build a Dictionary<int, Dictionary<int, string>> from clipboard text
        private Dictionary<int, Dictionary<int, string>> ClipBoardValues(string clipboardValue)
        {
            Dictionary<int, Dictionary<int, string>> copyValues = new Dictionary<int, Dictionary<int, string>>();
            // Splits on carriage returns and removes "\n" from each field, so "1\t2\r\n3\t4\r\n"
            // gives {0: {0:"1", 1:"2"}, 1: {0:"3", 1:"4"}}; the trailing "\n" piece is blank and
            // skipped, and a skipped line leaves a gap in the row keys.
            string[] rowLines = clipboardValue.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            for (int lineNum = 0; lineNum <= rowLines.Length - 1; lineNum++)
            {
                if (rowLines[lineNum].Trim().Length > 0)
                {
                    copyValues[lineNum] = new Dictionary<int, string>();
                    string[] Values = rowLines[lineNum].Split('\t');

                    if (Values.Length == 0)
                        copyValues[lineNum][0] = string.Empty;
                    else
                    {
                        for (int i = 0; i <= Values.Length - 1; i++)
                        {
                            copyValues[lineNum][i] = Values[i].Replace("\n", "");
                        }
                    }
                }
            }
            return copyValues;
        }

        // Turn off data errors as much as possible
        private void CustomDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // With this handler attached the grid shows no default data-error dialog; every error
            // is marked cancelled.
            e.Cancel = true;
        }

        // Deleting rows
        private void CustomDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Only the first row deletion in a batch sets the wait cursor, and DoEvents lets that
            // cursor paint before the deletion goes on.
            deletingRow = true;
            if (this.Cursor != Cursors.WaitCursor)
            {
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
            }
        }

        // When deleting rows, call a delete cascade event on the Main Form 
        private void CustomDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The cursor is restored and DeleteDoneEvent raised only when exactly one row is
            // selected at this point; deletingRow is cleared in every case.
            if (SelectedRows.Count == 1)
            {
                this.Cursor = Cursors.Default;
                OnDeleteDoneEvent();
            }
            deletingRow = false;
        }

        private void CustomDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the header, cell and row-header styles and attaches every handler above; the
        /// constructor calls it once.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // CustomDataGridView
            // 
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeaderStyle.Font = new System.Drawing.Font("Segoe UI", 11F);
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Segoe UI", 12F);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DefaultCellStyle = cellStyle;
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderStyle.Font = new System.Drawing.Font("Segoe UI", 12F);
            rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.Size = new System.Drawing.Size(311, 261);
            this.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CustomDataGridView_CellEndEdit);
            this.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.CustomDataGridView_DataError);
            this.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.CustomDataGridView_EditingControlShowing);
            this.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.CustomDataGridView_UserDeletedRow);
            this.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.CustomDataGridView_UserDeletingRow);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridShared_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridShared_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
