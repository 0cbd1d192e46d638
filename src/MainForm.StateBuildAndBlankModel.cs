/*
 * Builds one NIPALS regression per reference-value column of the current model, and sets up the
 * main window: startup wiring, the reference-value grid's column menu and removal, progress
 * display, blank-model creation with a default device screen, and the save prompt on close.
 * BuildModel reads currentModel's spectra ranges, wavelengths, training rows and reference values.
 * For each column it assembles a spectra matrix and a reference vector, passes them to
 * NIPALSUtils.ExecuteNIPALS, then attaches wavelengths and per-component coefficient arrays to the
 * results. CurrentOffset lets the progress handlers place each column's progress in its own slice
 * of one bar. LoadBlankModel replaces currentModel, seeds it through LoadDefaultValues and
 * LoadDefaultScreen, and pushes it to the grids; UpdateModelWithUI copies grid edits back the
 * other way.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Media;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ModelBuilder.Controls;
using ModelBuilder.Data;
using ModelBuilder.DeviceView;
using ModelBuilder.Utils;
using CenterSpace.NMath.Core;
using System.Reflection;
using System.Collections;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {

        private bool cancelReferenceValuesColumnHeaderEditBoxKeyPress = false;

        private Color[] randomColors = new Color[0];

        private Color[] blaze = null;
        private Color[] blaze2 = null;
        private Color[] blaze3 = null;

        private float[] trainingSetSDs = new float[256];
        private List<float> trainingSetPixelAngles1 = new List<float>();
        private List<float> trainingSetPixelAngles2 = new List<float>();
        private List<float> trainingSetPixelAngles3 = new List<float>();
        private List<float> trainingSetPixelAngles4 = new List<float>();
        private List<float> trainingSetPixelAngleSDs = new List<float>();

        /// <summary>
        /// One slot per reference-value column, allocated again and filled by BuildModel; index k
        /// holds column k's data.
        /// </summary>
        private DoubleVector[] niplsReferenceValuesVector = null;
        private DoubleMatrix[] niplsSpectraMatrix = null;
        /// <summary>
        /// BuildModel replaces these with new lists for each column, so after a build they hold
        /// only the last column's spectra rows and reference values.
        /// </summary>
        private ArrayList niplsSpectraData = null;
        private ArrayList niplsReferenceValuesData = null;
        private float[] niplsBCoefficients = null;
        private DoubleVector[] niplsRegressionCoefficients = null;
        private ArrayList[] niplsWavelengths = null;
        private float[][] individualRMSEC = null;

        private string currentFileName = "";
        /// <summary>
        /// LoadBlankModel assigns a new instance here, so references taken earlier still point at
        /// the previous model.
        /// </summary>
        public F750ModelFileData currentModel = new F750ModelFileData();

        /// <summary>
        /// BuildModel sets this to 0 and raises it by 100 after each column's ExecuteNIPALS
        /// returns: it is 0 while column 0 runs and 200 while column 2 runs.
        /// </summary>
        private int CurrentOffset = 0;  //Offset used to ... um... offset where the build process is

        private bool trainingSetGridChanged = false;
        private Dictionary<string, Guid> previousIDs = new Dictionary<string, Guid>();
        private List<int> selectedRows = new List<int>();

        private Font smallFont = new Font("Arial", 11.25f);
        private Font mediumFont = new Font("Arial", 16f);
        private Font largeFont = new Font("Arial", 53.25f);

        private int currentlySelectedScreenElement = -1;
        private int[] userSelectedPCs = null;
        private TabPage previousTabPage = null;
        private Point? prevPosition = null;
        private ToolTip tooltip = new ToolTip();

        private float[] RMSEC = null;
        private float[] RMSECV = null;
        private float[] CVPRESS = null;
        private float[] PRESS = null;

        private BackgroundWorker searchSpectraBackgroundWorker = null;
        private BackgroundWorker buildProcessBackgroundWorker = null;

        private float[] PredictionErrorGraphPredictionValues = new float[0];
        private float[] PredictionErrorGraphCVPredictionValues = new float[0];
        private float[] PredictionErrorGraphReferenceValues = new float[0];

        private int lastSelectedPCForScoresGraph = -1;
        private int chartPixel = -1;
        private bool ignoreSuggestSpectraR2Change = false;
        private bool updatingScoresPlot = false;

        public Macro CurrentMacro = null;


        private NIPALSUtils.NIPALSResults[][] BuildModel()
        {
            // UI changes go through Invoke, which runs the delegate on the form's thread and waits
            // for it, so this method can run on a worker thread.
            this.Invoke(new MethodInvoker(
        delegate
        {
            this.Cursor = Cursors.WaitCursor;
            buildProgress.Maximum = 0;
            buildProgress.Value = 0;
            lblBuildStatus.Text = "Initializing...";
            buildProgress.Invalidate();
            buildProgress.Refresh();
            lblBuildStatus.Invalidate();
            lblBuildStatus.Refresh();
        }));
            CurrentOffset = 0;

            //Create a dynamically sized array of nipls results arrays
            // the array is sized by how many spectra range rows there are in our current model
            NIPALSUtils.NIPALSResults[][] nipalsResults = new NIPALSUtils.NIPALSResults[currentModel.KnownValueColumns.Count][];

            double maxValue = Double.MinValue;
            double minValue = Double.MaxValue;

            // These per-column arrays are allocated fresh on every build, so the previous build's
            // arrays are discarded.
            niplsRegressionCoefficients = new DoubleVector[currentModel.KnownValueColumns.Count];
            niplsBCoefficients = new float[currentModel.KnownValueColumns.Count];
            niplsReferenceValuesVector = new DoubleVector[currentModel.KnownValueColumns.Count];
            niplsSpectraMatrix = new DoubleMatrix[currentModel.KnownValueColumns.Count];
            niplsWavelengths = new ArrayList[currentModel.KnownValueColumns.Count];
            individualRMSEC = new float[currentModel.KnownValueColumns.Count][];

            this.Invoke(new MethodInvoker(
                delegate
                {
                    // Each column is given 100 progress units. For example, 3 columns make Maximum
                    // 300. ppls_ProgressUpdate adds CurrentOffset to the library's progress, so
                    // column 2's progress is reported from 100 upward.
                    buildProgress.Maximum = 100 * currentModel.KnownValueColumns.Count;
                }));

            // Static arrays on NIPALSUtils, sized here to the column count; this method does not
            // fill them.
            NIPALSUtils.fixedNiplsSpectraMatrix = new DoubleMatrix[currentModel.KnownValueColumns.Count];
            NIPALSUtils.fixedNiplsReferenceValuesVector = new DoubleVector[currentModel.KnownValueColumns.Count];

            /* Loop over all the spectra ranges, need to determine a particular
             * range of values in the spectra list of values on which to perform the
             * various mathematical operations
             */
            for (int sRowCount = 0; sRowCount < currentModel.KnownValueColumns.Count; sRowCount++)
            {
                niplsWavelengths[sRowCount] = new ArrayList();

                List<Single> wavelengths = new List<Single>();

                //Contains a list of the current pixel rows for the current spectra range
                List<int> pixelRows = new List<int>();
                // Every range contributes its pixels from FirstPixel through LastPixel inclusive,
                // in range order. Ranges 10–12 and 20–21 give pixelRows [10, 11, 12, 20, 21], five
                // spectrum columns. Overlapping ranges add a pixel twice, because nothing removes
                // repeats.
                for (int i = 0; i < currentModel.SpectraRangeRows[sRowCount].SpectraRanges.Count; i++)
                {
                    for (int j = currentModel.SpectraRangeRows[sRowCount].SpectraRanges[i].FirstPixel; j <= currentModel.SpectraRangeRows[sRowCount].SpectraRanges[i].LastPixel; j++)
                    {
                        pixelRows.Add(j);
                    }
                }

                //These lists are used to store the nipalsData
                niplsSpectraData = new ArrayList();
                niplsReferenceValuesData = new ArrayList();
                ArrayList myNiplsSpecimenNumbers = new ArrayList();
                ArrayList myNiplsSpecimenNames = new ArrayList();

                foreach (int k in pixelRows)
                {
                    // Pixel indices are mapped to wavelengths through ModelWavelengths, so each
                    // one must be below that array's length or the indexer throws.
                    wavelengths.Add(currentModel.ModelWavelengths[k]);
                }

                foreach (Single w in wavelengths)
                {
                    niplsWavelengths[sRowCount].Add(w);
                }

                // Only rows with Exclude false enter the build. Their order in TrainingSetRows
                // sets the order of the matrix rows, the reference vector and the specimen number
                // and name lists, which stay aligned by index.
                for (int trainingSetRow = 0; trainingSetRow < currentModel.TrainingSetRows.Count(); trainingSetRow++)
                {
                    if (!currentModel.TrainingSetRows[trainingSetRow].Exclude)
                    {
                        double[] tmpSpecDataDouble = new double[pixelRows.Count];
                        for (int i = 0; i < pixelRows.Count; i++)
                        {
                            int index = pixelRows[i];
                            tmpSpecDataDouble[i] = currentModel.TrainingSetRows[trainingSetRow].Spectra[index];
                        }

                        if (!currentModel.TrainingSetRows[trainingSetRow].Exclude)
                        {
                            // The reference value comes from the KnownValueRow with the same
                            // SpecimenNumber, taking entry sRowCount of its Values, and is parsed
                            // from text using the current culture. First throws
                            // InvalidOperationException when no row matches, and double.Parse
                            // throws on text that is not a number; either ends the build.
                            double y = double.Parse(currentModel.KnownValueRows.First(k => k.SpecimenNumber == currentModel.TrainingSetRows[trainingSetRow].SpecimenNumber).Values[sRowCount].ToString());

                            // maxValue ends up holding the largest reference value and minValue
                            // the smallest. Neither is read later in this method.
                            if (y > maxValue)
                            {
                                maxValue = y;
                            }

                            if (y < minValue)
                            {
                                minValue = y;
                            }
                            niplsReferenceValuesData.Add(y);
                            niplsSpectraData.Add(tmpSpecDataDouble);
                            myNiplsSpecimenNumbers.Add(currentModel.TrainingSetRows[trainingSetRow].SpecimenNumber);
                            myNiplsSpecimenNames.Add(currentModel.TrainingSetRows[trainingSetRow].Name);
                        }

                    }
                }

                // ToArray(typeof(double)) needs every element to be a boxed double, which holds
                // because only y is added to this list.
                niplsReferenceValuesVector[sRowCount] = new DoubleVector((double[])niplsReferenceValuesData.ToArray(typeof(double)));
                // Rows equal the included training rows and columns equal the pixel count: with 8
                // included rows and the five pixels above, the matrix is 8 by 5.
                niplsSpectraMatrix[sRowCount] = new DoubleMatrix(niplsSpectraData.Count, pixelRows.Count);

                for (int i = 0; i < this.niplsSpectraMatrix[sRowCount].Rows; i++)
                {
                    double[] tmpSpecDataDouble = (double[])niplsSpectraData[i];

                    for (int j = 0; j < this.niplsSpectraMatrix[sRowCount].Cols; j++)
                    {
                        niplsSpectraMatrix[sRowCount][i, j] = tmpSpecDataDouble[j];
                    }
                }

                // ExecuteNIPALS receives the column title and index, the specimen numbers and
                // names in matrix-row order, the matrix and the reference vector.
                nipalsResults[sRowCount] = NIPALSUtils.ExecuteNIPALS(currentModel.KnownValueColumns[sRowCount].Title, sRowCount, (int[])myNiplsSpecimenNumbers.ToArray(typeof(int)), (string[])myNiplsSpecimenNames.ToArray(typeof(string)), niplsSpectraMatrix[sRowCount], niplsReferenceValuesVector[sRowCount], 1, 12);
                CurrentOffset = CurrentOffset + 100;

                foreach (NIPALSUtils.NIPALSResults nipalsResult in nipalsResults[sRowCount])
                {
                    // Every result for the column gets its own float copy of the column's
                    // wavelengths, in the same pixel order as the matrix columns.
                    nipalsResult.Wavelengths = new float[this.niplsWavelengths[sRowCount].Count];

                    for (int i = 0; i < nipalsResult.Wavelengths.Length; i++)
                    {
                        nipalsResult.Wavelengths[i] = (float)niplsWavelengths[sRowCount][i];
                    }
                }

                // For each result, this block copies the coefficient vectors of the first
                // PrincipleComponents results in this column's array. From index 1 on, it passes
                // each copy to SubtractOneArrayFromAnother together with a copy of the preceding
                // result's coefficients, then appends all copies to
                // PrincipleComponentRegressionCoefficients. The copies are read from the array by
                // index, not from nipalsResult, so PrincipleComponents must not exceed the array's
                // length.
                foreach (NIPALSUtils.NIPALSResults nipalsResult in nipalsResults[sRowCount])
                {
                    List<double[]> tmpRegressionCoefficients = new List<double[]>();
                    for (int i = 0; i < nipalsResult.PrincipleComponents; i++)
                    {
                        // Clone produces separate arrays, so whatever SubtractOneArrayFromAnother
                        // does to them does not reach the arrays returned by ToArray.
                        tmpRegressionCoefficients.Add((double[])nipalsResults[sRowCount][i].RegressionCoefficients.ToArray().Clone());
                    }

                    for (int i = 1; i < nipalsResult.PrincipleComponents; i++)
                    {
                        SubtractOneArrayFromAnother(tmpRegressionCoefficients[i], (double[])nipalsResults[sRowCount][i - 1].RegressionCoefficients.ToArray().Clone());
                    }

                    for (int i = 0; i < nipalsResult.PrincipleComponents; i++)
                    {
                        nipalsResult.PrincipleComponentRegressionCoefficients.Add(tmpRegressionCoefficients[i]);
                    }
                }

            }
            // The cursor is restored only on a normal return; an exception thrown above leaves the
            // wait cursor set.
            this.Invoke(new MethodInvoker(
        delegate
        {
            this.Cursor = Cursors.Default;
        }));
            return nipalsResults;
        }

        /// <summary>
        /// Wires library progress events to this form, hides three tabs, prepares colours and
        /// grids, sets the initial texts, and sizes the wavelength drop-downs.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // SearchSpectra and NIPALSUtils events are raised through their types, so these
            // handlers are attached on each form construction and are not detached here.
            SearchSpectra.ProgressChanged += new SearchSpectra.ProgressChangedEventHandler(spectraSearch_ProgressUpdate);
            NIPALSUtils.ProgressChanged += new NIPALSUtils.ProgressChangedEventHandler(ppls_ProgressUpdate);
            // These three tabs start hidden; LoadBlankModel removes the build and analysis tabs
            // again if they were added later.
            tcModel.TabPages.Remove(tpBuild);
            tcModel.TabPages.Remove(tpSearch);
            tcModel.TabPages.Remove(tpModelAnalysis);

            SetRandomColors();
            SetupGrids();

            this.Text = getFormTitle();

            mnuSetupAdvancedWavelengthNotationValue.Text = "nm";

            //Methods added to respond to events from the DataGridView Subclass CustomDataGridView
            gridReferenceValues.LookupColumnNameEvent += new CustomDataGridView.LookupColumnDelegate(gridReferenceValues_LookupColumnNameEvent);
            gridReferenceValues.RemoveColumnEvent += new CustomDataGridView.RemoveColumnDelegate(gridReferenceValues_RemoveColumnEvent);
            gridReferenceValues.MouseDown += new MouseEventHandler(gridReferenceValues_MouseDown);
            // Mono's DataGridView never raises ColumnHeaderMouseDoubleClick, so there a double-click
            // on a column header is handed to that handler from MouseDoubleClick.
            if (Type.GetType("Mono.Runtime") != null)
                gridReferenceValues.MouseDoubleClick += delegate(object s, MouseEventArgs e)
                {
                    DataGridView.HitTestInfo hit = gridReferenceValues.HitTest(e.X, e.Y);
                    if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                        gridReferenceValues_ColumnHeaderMouseDoubleClick(s, new DataGridViewCellMouseEventArgs(hit.ColumnIndex, -1, e.X, e.Y, e));
                };
            gridReferenceValues.DeleteDoneEvent += new CustomDataGridView.DeleteDoneDelegate(gridReferenceValues_DeleteDoneEvent);
            gridTrainingSet.DeleteDoneEvent += new CustomDataGridView.DeleteDoneDelegate(gridTrainingSet_DeleteDoneEvent);

            // Use less common default wavelengths
            lstEndWavelength.Text = "1050";
            lstStartWavelength.Text = "480";

            pgScreenElements.KeyUp += new KeyEventHandler(MainForm_KeyUp);

            // Each combo box, both its drop-down list and the box itself, is widened to the width
            // DropDownWidth returns for it. This runs after the wavelength texts are set.
            int width = DropDownWidth(lstStartWavelength);
            lstStartWavelength.DropDownWidth = width;
            lstStartWavelength.Size = new Size(width, lstStartWavelength.Size.Height);

            width = DropDownWidth(lstEndWavelength);
            lstEndWavelength.DropDownWidth = width;
            lstEndWavelength.Size = new Size(width, lstEndWavelength.Size.Height);

            width = DropDownWidth(mnuSetupAdvancedWavelengthNotationValue);
            mnuSetupAdvancedWavelengthNotationValue.DropDownWidth = width;
            mnuSetupAdvancedWavelengthNotationValue.Size = new Size(width, mnuSetupAdvancedWavelengthNotationValue.Size.Height);
        }

        /// <summary>
        /// When a row in the reference value grid has changed, we need to update
        /// our model and UI accordingly
        /// </summary>
        private void gridReferenceValues_DeleteDoneEvent()
        {
            UpdateModelWithUI();
            ResetSpectraGraphView();
        }
        /// <summary>
        /// Both delete handlers first write every grid back to the model, then reset the spectra
        /// graph so it reflects the model after the deletion.
        /// </summary>
        private void gridTrainingSet_DeleteDoneEvent()
        {
            UpdateModelWithUI();
            ResetSpectraGraphView();
        }

        //If a user hits the Right-Click Button, show a contextual meunu
        private void gridReferenceValues_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu replaces the grid's ContextMenuStrip on each right press, before the grid
            // shows it for that click.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hit = gridReferenceValues.HitTest(e.X, e.Y);

                //If we've right-clicked on one of the editable Column Headers, then show Reset and Remove options
                if (hit.ColumnIndex >= 1)
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    ToolStripMenuItem resetMenuItem = new ToolStripMenuItem("Reset " + gridReferenceValues.Columns[hit.ColumnIndex].HeaderText);
                    resetMenuItem.Font = gridReferenceValues.Font;
                    resetMenuItem.MouseDown += new MouseEventHandler(gridReferenceValuesResetCol_MouseDown);
                    ToolStripMenuItem removeMenuItem = new ToolStripMenuItem("Remove " + gridReferenceValues.Columns[hit.ColumnIndex].HeaderText);
                    removeMenuItem.Font = gridReferenceValues.Font;
                    removeMenuItem.MouseDown += new MouseEventHandler(gridReferenceValuesRemoveCol_MouseDown);
                    menu.Items.AddRange(new ToolStripItem[] { resetMenuItem, removeMenuItem });
                    gridReferenceValues.ContextMenuStrip = menu;
                }
                else
                {
                    // Column 0, or a click outside any column (ColumnIndex -1), clears the menu so
                    // no Reset or Remove is offered.
                    gridReferenceValues.ContextMenuStrip = null;
                }

            }
        }
        private void gridReferenceValuesResetCol_MouseDown(object sender, MouseEventArgs e)
        {
            string resetVal = "Reset ";
            // The column is found again by removing the "Reset " prefix from the item text and
            // matching HeaderText. If two columns share a header, the first one is used.
            string colVal = ((ToolStripDropDownItem)sender).Text.Substring(resetVal.Length);

            int colNum = -1;
            for (int i = 0; i < gridReferenceValues.Columns.Count; i++)
            {
                if (gridReferenceValues.Columns[i].HeaderText.Equals(colVal))
                {
                    colNum = i;
                    break;
                }
            }

            // When no header matches, no cells change, but FixColumns and
            // ApplyReferenceValueGridChanges still run and push the grid state to the model.
            if (colNum > -1)
            {
                for (int i = 0; i < gridReferenceValues.Rows.Count; i++)
                {
                    gridReferenceValues.Rows[i].Cells[colNum].Value = null;
                }
            }

            gridReferenceValues.FixColumns();
            ApplyReferenceValueGridChanges();
        }
        private void gridReferenceValuesRemoveCol_MouseDown(object sender, MouseEventArgs e)
        {
            string removeVal = "Remove ";
            string colVal = ((ToolStripDropDownItem)sender).Text.Substring(removeVal.Length);

            int colNum = -1;
            for (int i = 0; i < gridReferenceValues.Columns.Count; i++)
            {
                if (gridReferenceValues.Columns[i].HeaderText.Equals(colVal))
                {
                    colNum = i;
                    break;
                }
            }

            if (colNum > -1)
            {
                gridReferenceValues.Columns.RemoveAt(colNum);
                // Grid column indices are one ahead of model column indices, so removing grid
                // column 3 removes model column 2 through the remove handler.
                gridReferenceValues_RemoveColumnEvent(new CustomDataGridView.RemoveColumnArgs(colNum - 1));
            }
        }
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key released in pgScreenElements redraws the device preview, so property edits
            // there appear in it.
            ReDrawPreview();
        }

        //If a Reference Value Column is removed from the GUI, we need to remove it from our underlying object model
        //Handled and Triggered by the DataGridView Subclass CustomDataGridView
        private void gridReferenceValues_RemoveColumnEvent(CustomDataGridView.RemoveColumnArgs _args)
        {
            // Runs only when ColumnNumber is a valid index of KnownValueColumns. The spectra range
            // row and the model spectra grid row at the same index are removed too, which keeps
            // the three lists aligned by column. Any exception is swallowed, so a failure after
            // the first removal leaves earlier removals in place.
            if (currentModel.KnownValueColumns.Count() - 1 >= _args.ColumnNumber)
            {
                try
                {
                    currentModel.KnownValueColumns.RemoveAt(_args.ColumnNumber);

                    if (currentModel.SpectraRangeRows.Count >= _args.ColumnNumber)
                    {
                        currentModel.SpectraRangeRows.RemoveAt(_args.ColumnNumber);
                    }

                    //Remove any unecssary values from the spectral selection grids
                    if (gridModelSpectra.Rows.Count >= _args.ColumnNumber)
                    {
                        gridModelSpectra.Rows.RemoveAt(_args.ColumnNumber);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        //If a Reference Value Column is changed in the GUI, we need to update it within our underlying object model as well
        //Handled and Triggered by the DataGridView Subclass CustomDataGridView
        private void gridReferenceValues_LookupColumnNameEvent(CustomDataGridView.ColumnLookupArgs _args)
        {
            // When the column number is past the end of KnownValueColumns, _args.Title is left as
            // it was.
            if (currentModel.KnownValueColumns.Count() - 1 >= _args.ColumnNumber)
            {
                _args.Title = currentModel.KnownValueColumns[_args.ColumnNumber].Title;
            }
        }

        //Event handler for status reporting when the search for Optimal Wavelength Combinations is in progress
        private void searchSpectraProcessChanged(string aStatus, double aProgress)
        {
            this.Invoke((MethodInvoker)delegate
            {
                lblSearchStatus.Text = aStatus;
                // Convert.ToInt32 rounds to the nearest integer, with halves going to even, and
                // the progress bar throws if the value is outside its Minimum–Maximum range.
                pbSearchProgress.Value = Convert.ToInt32(aProgress);
                this.Refresh();
                lblSearchStatus.Refresh();
                pbSearchProgress.Refresh();
            });
        }

        //Event handler for status reporting when the Model Build is in progress
        private void nipalsProgressChanged(string aStatus, double aProgress)
        {
            this.Invoke((MethodInvoker)delegate
            {
                lblBuildStatus.Text = aStatus;
                // aProgress is measured within the current column's run; adding CurrentOffset
                // moves it into that column's 100-unit slice, so 40 reported during column 1 sets
                // the bar to 140.
                buildProgress.Value = Convert.ToInt32(aProgress + CurrentOffset);
                this.Refresh();
                lblBuildStatus.Refresh();
                buildProgress.Refresh();
            });
        }

        private string getFormTitle()
        {
            // The title is built from the assembly version; LoadBlankModel resets the title with
            // this same call.
            return string.Format("Northwind Optics - Model Builder v{0} BETA", AppUtil.AssemblyVersion.ToString());
        }

        #region File Menu Methods

        public void LoadBlankModel()
        {
            // The form is disabled while the model and every grid are rebuilt, so input cannot
            // reach controls that are only partly updated.
            this.Enabled = false;
            // An empty currentFileName also means closing the form will not prompt to save.
            currentFileName = "";
            currentModel = new F750ModelFileData();
            // The order matters: the new model is seeded before UpdateUIWithModel copies it into
            // the grids.
            LoadDefaultValues();
            UpdateUIWithModel();
            this.Text = getFormTitle();

            HideWavelengthHuntDialog();
            tcModel.SelectedTab = tpTrainingSet;
            gridReferenceValues.ClearSelection();
            gridTrainingSet.ClearSelection();
            gridModelSpectra.ClearSelection();
            selectedRows.Clear();

            if (tcModel.TabPages.Contains(tpBuild)) tcModel.TabPages.Remove(tpBuild);
            if (tcModel.TabPages.Contains(tpModelAnalysis)) tcModel.TabPages.Remove(tpModelAnalysis);

            LoadDefaultScreen();
            ReDrawPreview();
            // Calls the transform menu handler as if mnuTransform2DA had been chosen, passing that
            // item as sender and no event args.
            mnuTransformSpectra_Click(mnuTransform2DA, null);

            this.Enabled = true;
        }
        public void LoadDefaultScreen()
        {
            // Replaces every screen element with ten defaults. The simulated device state comes
            // first, then a name label and the prediction value at the top left. Record number,
            // model name and fit score are right-aligned at x 397. Lot/sample, created date, file
            // name and location lines run down the left from y 129 in steps of 26.
            currentModel.ScreenElements.Clear();

            SimulatedEnvironment simulatedEnvironment = new SimulatedEnvironment();
            simulatedEnvironment.Name = "Simulated Device State";
            currentModel.ScreenElements.Add(simulatedEnvironment);

            StaticTextLabel prefix = new StaticTextLabel();
            prefix.Name = "PredictionValueLabel";
            prefix.Location = new Point(8, 8);
            prefix.Text = "Prediction Value Name";
            prefix.FontSize = FontType.Small;
            currentModel.ScreenElements.Add(prefix);

            ProgramVariableLabel main = new ProgramVariableLabel();
            main.Name = "PredictionValueVariable";
            main.Location = new Point(8, 20);
            main.Variable = ProgramVariableLabel.ProgramVariableType.Prediction1;
            main.FontSize = FontType.Large;
            main.Format = "D2";
            currentModel.ScreenElements.Add(main);

            ProgramVariableLabel recordNumber = new ProgramVariableLabel();
            recordNumber.Name = "RecordNumberVariable";
            recordNumber.Location = new Point(397, 5);
            recordNumber.Variable = ProgramVariableLabel.ProgramVariableType.MeasurementNumberAndCount;
            recordNumber.FontSize = FontType.Medium;
            recordNumber.Alignment = AlignmentType.Right;
            currentModel.ScreenElements.Add(recordNumber);

            ProgramVariableLabel activeModelName = new ProgramVariableLabel();
            activeModelName.Name = "ModelNameVariable";
            activeModelName.Location = new Point(397, 36);
            activeModelName.Variable = ProgramVariableLabel.ProgramVariableType.ModelName;
            activeModelName.FontSize = FontType.Medium;
            activeModelName.Format = "T5";
            activeModelName.Alignment = AlignmentType.Right;
            currentModel.ScreenElements.Add(activeModelName);

            ProgramVariableLabel fitScore = new ProgramVariableLabel();
            fitScore.Name = "ModelFitScoreVariable";
            fitScore.Location = new Point(397, 65);
            fitScore.Format = "D4";
            fitScore.Variable = ProgramVariableLabel.ProgramVariableType.Prediction1Fit;
            fitScore.FontSize = FontType.Medium;
            fitScore.Alignment = AlignmentType.Right;
            currentModel.ScreenElements.Add(fitScore);

            ProgramVariableLabel LotAndSample = new ProgramVariableLabel();
            LotAndSample.Name = "LotAndSampleVariable";
            LotAndSample.Location = new Point(8, 129);
            LotAndSample.Prefix = "Lot/Sample: ";
            LotAndSample.Variable = ProgramVariableLabel.ProgramVariableType.SampleNumberAndLotNumber;
            LotAndSample.FontSize = FontType.Medium;
            currentModel.ScreenElements.Add(LotAndSample);

            ProgramVariableLabel createdDate = new ProgramVariableLabel();
            createdDate.Name = "CreatedDateVariable";
            createdDate.Location = new Point(8, 155);
            createdDate.Prefix = "Created: ";
            createdDate.Variable = ProgramVariableLabel.ProgramVariableType.CreatedDateTime;
            createdDate.FontSize = FontType.Medium;
            currentModel.ScreenElements.Add(createdDate);

            ProgramVariableLabel fileName = new ProgramVariableLabel();
            fileName.Name = "FilenameVariable";
            fileName.Location = new Point(8, 181);
            fileName.Prefix = "Filename: ";
            fileName.Format = "T20";
            fileName.Variable = ProgramVariableLabel.ProgramVariableType.FileName;
            fileName.FontSize = FontType.Medium;
            currentModel.ScreenElements.Add(fileName);

            ProgramVariableLabel GPSLocation = new ProgramVariableLabel();
            GPSLocation.Name = "LocationVariable";
            GPSLocation.Location = new Point(8, 207);
            GPSLocation.Prefix = "Location: ";
            GPSLocation.Variable = ProgramVariableLabel.ProgramVariableType.GPSLocation;
            GPSLocation.FontSize = FontType.Medium;
            currentModel.ScreenElements.Add(GPSLocation);

            // The list is refreshed before its first entry is selected, and the preview is drawn
            // last so it shows the new elements.
            RefreshScreenElementsList();
            lstScreenElements.SelectedIndex = 0;
            ReDrawPreview();
        }

        #endregion

        #region Grids

        private void UpdateModelWithUI()
        {
            // EndEdit commits any cell still being edited, so the Apply calls read what the user
            // typed rather than the last committed value.
            gridModelSpectra.EndEdit();
            gridTrainingSet.EndEdit();
            gridReferenceValues.EndEdit();
            ApplyTrainingSetGridChanges();
            ApplyReferenceValueGridChanges();
            ApplyModelSpectraGridChanges();
        }

        private void UpdateUIWithModel()
        {
            // Grid contents come from currentModel, so callers fill or replace the model before
            // calling this.
            SyncTrainingSetGridWithModel();
            SyncReferenceValuesGridWithModel();
            SyncModelSpectraGridWithModel();
        }

        //Used to reset the model to a,... um... default model
        private void LoadDefaultValues()
        {
            // Appends to the model's collections, so it assumes an empty model such as the one
            // LoadBlankModel creates. On a populated model, index 0 would refer to an earlier row
            // rather than the one just added.
            currentModel.TrainingSetRows.Add(new TrainingSetRow(currentModel));
            // The default training row's four spectra arrays are zero-filled and sized to
            // ModelWavelengths.
            currentModel.TrainingSetRows[0].Spectra = new float[currentModel.ModelWavelengths.Length];
            currentModel.TrainingSetRows[0].AbsorbanceSpectra = new float[currentModel.ModelWavelengths.Length];
            currentModel.TrainingSetRows[0].FirstDerivativeSpectra = new float[currentModel.ModelWavelengths.Length];
            currentModel.TrainingSetRows[0].SecondDerivativeSpectra = new float[currentModel.ModelWavelengths.Length];

            currentModel.KnownValueRows.Add(new KnownValueRow(currentModel, new float[1], 1));

            currentModel.KnownValueColumns.Add(new KnownValueColumn(currentModel, "Reference Value #1"));
            // The spectra range row is tied to its column through the column's ID. Its single
            // range covers pixel 0 only, so a build on the defaults uses one wavelength.
            currentModel.SpectraRangeRows.Add(new SpectraRangeRow(currentModel, currentModel.KnownValueColumns[0].ID));
            SpectraRange range = new SpectraRange(currentModel.SpectraRangeRows[0]);
            range.FirstPixel = 0;
            range.LastPixel = 0;
            currentModel.SpectraRangeRows[0].SpectraRanges.Add(range);
        }

        #endregion

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Ask to save if we haven't exited on purpose (ie via the menus)
            if (currentFileName != "")
            {
                // Cancel keeps the form open, and so does Yes followed by a Save that returns
                // false; No closes without saving. A blank model, whose currentFileName is empty,
                // closes without this prompt.
                DialogResult dr = MessageBox.Show("Would you like to save changes before exiting?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (dr == DialogResult.Yes)
                {
                    if (!Save())
                    {
                        e.Cancel = true;
                    }
                }
            }
        }
    }
}
