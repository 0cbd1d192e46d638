/*
 * Drives the Training Set and Reference Values grids of a live MainForm and checks that edits,
 * pastes, Delete, imports, renames and header menus reach form.currentModel, and that model
 * changes reach the grids. The helpers import data the way the import buttons do after their
 * dialogs and then sync the grid; DeviceFiles writes or exports the files they read. In the
 * training grid, column 0 is the exclude box, 1 the specimen, 2 the name, and spectrum point i is
 * column i + 3. In the reference grid, column 0 is the specimen and reference column j is column j
 * + 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceDataLibrary;
using ModelBuilder.Data;
using Xunit;

namespace ModelBuilder.Tests
{
    public class GridTests
    {
        /// <summary>
        /// Three specimens under a title line. With the title flag set, the titles name the
        /// columns; the no-title import gets the same rows with the first line cut off.
        /// </summary>
        const string Titled = "Specimen,Moisture,Protein\n1,11.89,6.51\n2,15.69,14.10\n3,8.68,13.95\n";

        /// <summary>
        /// Imports a training set of three rows (specimens 5, 5, 6) as the Import button does after
        /// its questions: the form disabled, the model imported, the grid synced.
        /// </summary>
        static DataGridView ImportTrainingSet(MainForm form)
        {
            // Three records whose first numbers are 5, 5 and 6, which become the specimens.
            string ts = DeviceFiles.Export("grid.f750ts", false, new[] { 5, 1, 2021 }, new[] { 5, 2, 2021 }, new[] { 6, 1, 2021 });
            form.Enabled = false;
            form.currentModel.ImportTrainingSetV2(ExportDataUtils.ExportType.SecondDeriv_GainAdj, false, new[] { ts }, true, true, 2, 0);
            App.Call(form, "UpdateUIWithModel");
            form.Enabled = true;
            return App.Get<DataGridView>(form, "gridTrainingSet");
        }

        /// <summary>
        /// Imports reference values as the Import button does after "overwrite?", with the title
        /// flag its check of the first line gives, and shows the Reference Values tab.
        /// </summary>
        static DataGridView ImportReferenceValues(MainForm form, string text, bool overwrite, bool title)
        {
            form.currentModel.ImportReferenceValues(DeviceFiles.Write("ref.csv", text), overwrite, title);
            App.Call(form, "SyncReferenceValuesGridWithModel");
            App.Get<TabControl>(form, "tcModel").SelectedTab = App.Get<TabPage>(form, "tpReferenceValues");
            // Lets the tab change run its handlers before the grid is returned.
            Application.DoEvents();
            return App.Get<DataGridView>(form, "gridReferenceValues");
        }

        static string[] Titles(MainForm form)
        {
            return form.currentModel.KnownValueColumns.Select(c => c.Title).ToArray();
        }

        /// <summary>
        /// A point 10 pixels into the given column's header, at half its height; row -1 is the
        /// header row.
        /// </summary>
        static MouseEventArgs OnHeader(DataGridView grid, int column, MouseButtons button, int clicks)
        {
            Rectangle header = grid.GetCellDisplayRectangle(column, -1, true);
            return new MouseEventArgs(button, clicks, header.X + 10, header.Y + header.Height / 2, 0);
        }

        /// <summary>
        /// Right-clicks a reference column's header and clicks the menu item at the given place.
        /// </summary>
        static void HeaderMenu(MainForm form, DataGridView grid, int column, int item)
        {
            // The right-click on a header fills the grid's context menu for that column.
            App.Call(form, "gridReferenceValues_MouseDown", grid, OnHeader(grid, column, MouseButtons.Right, 1));
            // Fires the item's mouse-down by name to choose it.
            App.Call(grid.ContextMenuStrip.Items[item], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        [Fact]
        public void TransformShowsTheChosenSpectrumInGridAndRows()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportTrainingSet(form);
                string[] items = { "mnuTransformABS", "mnuTransform1DA", "mnuTransform2DA" };
                string[] types = { "Absorbance", "FirstDerivative", "SecondDerivative" };
                for (int t = 0; t < 3; t++)
                {
                    // The menu item itself is the sender, and it picks the transform.
                    App.Call(form, "mnuTransformSpectra_Click", App.Get<object>(form, items[t]), EventArgs.Empty);
                    Assert.Equal(types[t], form.currentModel.CurrentSpectraType);
                    // 300 nm is spectrum position 5, grid column 8.
                    Assert.All(form.currentModel.TrainingSetRows, r => Assert.Equal(1.5f + 10 * t, r.Spectra[5]));
                    // Point 5 holds 1.5, 11.5 and 21.5 for the three transforms. Grid column 9 is
                    // point 6, one step on at 2.5 + 10t, shown as text in the third row.
                    Assert.Equal((2.5f + 10 * t).ToString(), grid[9, 2].Value);
                }
            }
        }

        [Fact]
        public void TrainingSetCellEditsExcludeAndDeleteReachTheModel()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportTrainingSet(form);
                // A click on a cell applies the grid, including the last wavelength, 1200 nm.
                grid[1, 0].Value = "9";
                grid[308, 2].Value = "0.75";
                App.Call(form, "gridTrainingSet_CellClick", grid, new DataGridViewCellEventArgs(2, 1));
                Assert.Equal(new[] { 9, 5, 6 }, form.currentModel.TrainingSetRows.Select(r => r.SpecimenNumber).ToArray());
                Assert.Equal(0.75f, form.currentModel.TrainingSetRows[2].Spectra[305]);

                // With full rows selected, as after a Ctrl+click on a curve, an edited value in a
                // row that keeps its place still has the next selection redraw the graph.
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                // Column 5 is point 2 of the second row.
                grid[5, 1].Value = "0.5";
                App.Call(form, "gridTrainingSet_CellClick", grid, new DataGridViewCellEventArgs(2, 1));
                System.Windows.Forms.Timer redraw = App.Get<System.Windows.Forms.Timer>(form, "graphRedrawOnDelay");
                // Turned off by hand, so Enabled after the selection change shows that a redraw
                // was requested.
                redraw.Enabled = false;
                App.Call(form, "gridTrainingSet_SelectionChanged", grid, EventArgs.Empty);
                Assert.True(redraw.Enabled);

                grid.CurrentCell = grid[0, 1];
                App.Call(form, "gridTrainingSet_CellClick", grid, new DataGridViewCellEventArgs(0, 1));
                // A click on the exclude box sets Exclude on that specimen.
                Assert.True(form.currentModel.TrainingSetRows[1].Exclude);

                // The Delete key on a selected row.
                grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                // Specimen 9's row goes from the model as well, leaving 5 and 6.
                App.Call(grid, "ProcessDeleteKey", Keys.Delete);
                Assert.Equal(new[] { 5, 6 }, form.currentModel.TrainingSetRows.Select(r => r.SpecimenNumber).ToArray());
            }
        }

        /// <summary>
        /// Clicks the middle of a cell as the mouse does: down, up, click.
        /// </summary>
        static void ClickCell(DataGridView grid, int column, int row)
        {
            // The full cell rectangle. The three calls run the grid's mouse handlers in the order
            // of a real click.
            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            App.Call(grid, "OnMouseDown", click);
            App.Call(grid, "OnMouseUp", click);
            App.Call(grid, "OnMouseClick", click);
        }

        [Fact]
        public void ExcludeBoxShowsTheRowAfterARebuildAndAClickFlipsItForGood()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportTrainingSet(form);
                ClickCell(grid, 0, 1);
                Assert.True(form.currentModel.TrainingSetRows[1].Exclude);
                // A transform rebuilds the grid; the box shows the row's state.
                App.Call(form, "mnuTransformSpectra_Click", App.Get<object>(form, "mnuTransform1DA"), EventArgs.Empty);
                // After the rebuild, the box shows the row's Exclude state.
                Assert.Equal(true, grid[0, 1].EditedFormattedValue);

                ClickCell(grid, 0, 1);
                Assert.False(form.currentModel.TrainingSetRows[1].Exclude);
                Assert.Equal(false, grid[0, 1].EditedFormattedValue);
                // Another edit, here Delete on another row, keeps it.
                grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                // Delete on row 0 removes it, so the row that held the flipped box becomes row 0.
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                App.Call(grid, "ProcessDeleteKey", Keys.Delete);
                Assert.False(form.currentModel.TrainingSetRows[0].Exclude);
                Assert.Equal(false, grid[0, 0].EditedFormattedValue);
            }
        }

        [Fact]
        public void CtrlVPastesTheRowsUnderAWavelengthTitleLine()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportTrainingSet(form);
                // Whole rows as a copy with titles lays them out: a title line of the column titles,
                // then a row of values, each line after a blank row header field.
                string[] titles = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                // One value per spectrum column: every title except exclude, specimen and name.
                string values = string.Join("\t", Enumerable.Repeat("0.5", titles.Length - 3));
                Clipboard.SetText("\t" + string.Join("\t", titles) + "\r\n\tFalse\t9\tPasted\t" + values + "\r\n");
                grid.CurrentCell = grid[0, 0];
                // No dialog is expected; Answering collects any message that appears.
                List<string> messages = App.Answering(null, null, DialogResult.OK,
                    () => App.Call(grid, "gridShared_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.V)));
                Assert.Empty(messages);
                TrainingSetRow row = form.currentModel.TrainingSetRows[0];
                // Both the first and last spectrum points take 0.5.
                Assert.Equal(new object[] { 9, "Pasted", 0.5f, 0.5f }, new object[] { row.SpecimenNumber, row.Name, row.Spectra[0], row.Spectra[305] });
                // Pasting over row 0 adds no rows.
                Assert.Equal(3, form.currentModel.TrainingSetRows.Count);
            }
        }

        [Fact]
        public void TextTypedIntoATrainingSetCellIsRefused()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportTrainingSet(form);
                grid.CurrentCell = grid[20, 0];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "abc";
                grid.EndEdit();
                // "abc" is refused and the cell keeps "0"; the number typed next is taken as
                // written.
                Assert.Equal("0", grid[20, 0].Value);
                grid.EditingControl.Text = "0.25";
                grid.EndEdit();
                Assert.Equal("0.25", grid[20, 0].Value);
            }
        }

        [Fact]
        public void ShorterTrainingRowLeavesItsTrailingCellsBlank()
        {
            using (MainForm form = App.Start())
            {
                F750ModelFileData m = form.currentModel;
                m.TrainingSetRows[0].Spectra = Enumerable.Repeat(1f, 306).ToArray();
                // A spectrum of only two points, shorter than the first row's 306.
                m.TrainingSetRows.Add(new TrainingSetRow(m) { SpecimenNumber = 2, Name = "", Spectra = new[] { 2f, 2f } });
                form.Enabled = false;
                App.Call(form, "SyncTrainingSetGridWithModel");
                form.Enabled = true;
                DataGridView grid = App.Get<DataGridView>(form, "gridTrainingSet");
                Assert.Equal("1", grid[308, 0].Value);
                Assert.Equal("2", grid[4, 1].Value);
                // Cells past the row's spectrum stay null rather than zero: specimen 2 fills only
                // columns 3 and 4.
                Assert.Null(grid[5, 1].Value);
                Assert.Null(grid[308, 1].Value);
            }
        }

        [Fact]
        public void ReferenceValuesImportWithAndWithoutTitleFillGridAndModel()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportReferenceValues(form, Titled, true, true);
                Assert.Equal(new[] { "Moisture", "Protein" }, Titles(form));
                Assert.Equal(new[] { "Specimen #", "Moisture", "Protein" }, grid.Columns.Cast<DataGridViewColumn>().Take(3).Select(c => c.HeaderText).ToArray());
                Assert.Equal(new[] { 1, 2, 3 }, form.currentModel.KnownValueRows.Select(r => r.SpecimenNumber).ToArray());
                // Values are stored as floats, while the grid shows "14.10".
                Assert.Equal(new[] { 15.69f, 14.10f }, form.currentModel.KnownValueRows[1].Values.ToArray());
                Assert.Equal("14.10", grid[2, 1].Value);

                // The same three rows without the title line, which gives numbered default titles.
                grid = ImportReferenceValues(form, Titled.Substring(Titled.IndexOf('\n') + 1), true, false);
                Assert.Equal(new[] { "Reference Value #1", "Reference Value #2" }, Titles(form));
                Assert.Equal(3, form.currentModel.KnownValueRows.Count);
                // Third row's Moisture.
                Assert.Equal("8.68", grid[1, 2].Value);
            }
        }

        [Fact]
        public void ReferenceValuesFileWithoutNumbersIsRefusedWithTheWrittenMessage()
        {
            using (MainForm form = App.Start())
            {
                FileDialog dialog = App.Get<FileDialog>(form, "importReferenceValuesDialog");
                // Answering gives the dialog the file path and Yes to each question, then returns
                // the texts shown.
                List<string> messages = App.Answering(dialog, DeviceFiles.Write("words.csv", "Specimen,Moisture\nabc,def\n"), DialogResult.Yes,
                    () => App.Call(form, "mnuImportReferenceValue_Click", null, EventArgs.Empty));
                Assert.StartsWith("The reference values file does not appear to be valid.", messages.Single());
                // The refused file leaves the single default column in place.
                Assert.Equal("Reference Value #1", form.currentModel.KnownValueColumns.Single().Title);

                // A title and numeric rows import, after "overwrite?".
                messages = App.Answering(dialog, DeviceFiles.Write("titled.csv", Titled), DialogResult.Yes,
                    () => App.Call(form, "mnuImportReferenceValue_Click", null, EventArgs.Empty));
                Assert.Equal(new[] { "Would you like to overwrite the existing reference values?" }, messages);
                Assert.Equal(new[] { "Moisture", "Protein" }, Titles(form));
            }
        }

        [Fact]
        public void ReferenceValuesImportWithoutOverwriteAddsTheFileColumnsAndReturns()
        {
            F750ModelFileData model = new F750ModelFileData();
            model.KnownValueColumns.Add(new KnownValueColumn(model, "Reference Value #1"));
            string path = DeviceFiles.Write("keep.csv", Titled);
            // Runs on its own thread with a 10-second wait, so a hang fails the test instead of
            // blocking the run; Abort ends a stuck thread.
            Thread import = new Thread(() => model.ImportReferenceValues(path, false, true));
            import.Start();
            bool returned = import.Join(10000);
            if (!returned) import.Abort();
            Assert.True(returned);
            // The file's columns are added after the existing one, not in its place.
            Assert.Equal(new[] { "Reference Value #1", "Moisture", "Protein" }, model.KnownValueColumns.Select(c => c.Title).ToArray());
            Assert.Equal(3, model.KnownValueRows.Count);
        }

        [Fact]
        public void ReferenceCellEditsRenamesResetAndDeleteReachTheModel()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportReferenceValues(form, Titled, true, true);
                grid[1, 0].Value = "12.5";
                // The redraw timer's Tick handler applies the grid's edits to the model.
                App.Call(form, "graphRedrawOnDelay_Tick", null, EventArgs.Empty);
                Assert.Equal(12.5f, form.currentModel.KnownValueRows[0].Values[0]);

                // Double-click on the Protein header; a title used already, in any case, is refused.
                App.Call(grid, "OnMouseDoubleClick", OnHeader(grid, 2, MouseButtons.Left, 2));
                // The double-click on the Protein header opens this edit box.
                TextBox box = App.Get<TextBox>(form, "referenceValuesColumnHeaderEditBox");
                Assert.True(box.Visible);
                box.Text = "MOISTURE";
                CancelEventArgs check = new CancelEventArgs();
                App.Call(form, "referenceValuesColumnHeaderEditBox_Validating", box, check);
                // Cancelled because "Moisture" already exists, compared without regard to case.
                Assert.True(check.Cancel);
                box.Text = "Water";
                check = new CancelEventArgs();
                App.Call(form, "referenceValuesColumnHeaderEditBox_Validating", box, check);
                Assert.False(check.Cancel);
                // Validated writes the new title to the model and to the header.
                App.Call(form, "referenceValuesColumnHeaderEditBox_Validated", box, EventArgs.Empty);
                Assert.Equal(new[] { "Moisture", "Water" }, Titles(form));
                Assert.Equal("Water", grid.Columns[2].HeaderText);

                // Reset clears the column, which then leaves the grid and the model.
                HeaderMenu(form, grid, 2, 0);
                // Reset is menu item 0. It empties Water's values, so the column leaves the model
                // and only Moisture's values remain.
                Assert.Equal(new[] { "Moisture" }, Titles(form));
                // 12.5 comes from the edit above; the rest come from the file.
                Assert.Equal(new[] { 12.5f, 15.69f, 8.68f }, form.currentModel.KnownValueRows.Select(r => r.Values[0]).ToArray());

                // The Delete key on a selected row; leaving the tab applies the grid.
                grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                // The second row, specimen 2, is removed.
                App.Call(grid, "ProcessDeleteKey", Keys.Delete);
                App.Get<TabControl>(form, "tcModel").SelectedTab = App.Get<TabPage>(form, "tpTrainingSet");
                Assert.Equal(new[] { 1, 3 }, form.currentModel.KnownValueRows.Select(r => r.SpecimenNumber).ToArray());
            }
        }

        [Fact]
        public void AValueTypedIntoTheEmptyColumnsLastRowThenEnterAddsAColumnToEveryRow()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportReferenceValues(form, Titled, true, true);
                // One empty trailing column follows the two imported ones.
                Assert.Equal("Reference Value #3", grid.Columns[3].HeaderText);
                grid.CurrentCell = grid[3, 2];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "7.5";
                // Enter moves to the new row; the edit's end then adds an empty trailing column.
                App.Call(grid, "ProcessEnterKey", Keys.Enter);
                // Lets the queued grid work run before the counts are read.
                Application.DoEvents();
                // Specimen, the two imported columns, the filled column, and a new empty trailing
                // one.
                Assert.Equal(5, grid.Columns.Count);
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(5, r.Cells.Count));
                // Paints every cell into a bitmap, which must not throw with the new column.
                using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
                    grid.DrawToBitmap(bitmap, grid.ClientRectangle);
            }
        }

        [Fact]
        public void SpectraGraphPaintsOnTheReferenceTabWithNoCurrentCell()
        {
            using (MainForm form = App.Start())
            {
                ImportTrainingSet(form);
                // Values for the imported specimens 5 and 6, with no title line.
                DataGridView grid = ImportReferenceValues(form, "5,1.5\n6,2.5\n", true, false);
                // The graph is painted while the grid has no current cell.
                grid.CurrentCell = null;
                // The result is disposed at once; the test passes if painting does not throw.
                App.PaintSpectraGraph(form).Dispose();
            }
        }

        [Fact]
        public void RemoveTakesOutOnlyItsReferenceColumn()
        {
            using (MainForm form = App.Start())
            {
                DataGridView grid = ImportReferenceValues(form, Titled, true, true);
                App.Call(form, "gridReferenceValues_MouseDown", grid, OnHeader(grid, 1, MouseButtons.Right, 1));
                // The menu items are named after the clicked column.
                Assert.Equal(new[] { "Reset Moisture", "Remove Moisture" }, grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                // Item 1 is Remove.
                HeaderMenu(form, grid, 1, 1);
                Assert.Equal(new[] { "Protein" }, Titles(form));
                Assert.Equal(new[] { "Specimen #", "Protein" }, grid.Columns.Cast<DataGridViewColumn>().Take(2).Select(c => c.HeaderText).ToArray());
                // Protein moves to column 1 and keeps its values; 6.51 belongs to specimen 1.
                Assert.Equal("6.51", grid[1, 0].Value);
            }
        }
    }
}
