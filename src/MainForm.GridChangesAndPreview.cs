/*
 * Copies the edits in the training set, reference value and model spectra grids back into
 * currentModel, and builds and drives a drag-and-drop preview of the device screen. The three
 * Apply methods each clear a model collection and refill it from the grid rows, turning blank or
 * unparseable cells into defaults. ApplyTrainingSetGridChanges also sets trainingSetGridChanged by
 * comparing the new rows with the old ones. ReDrawPreview rebuilds one TransparentLabel per screen
 * element, and the three mouse handlers share actcontrol and preloc to drag a label and write its
 * location back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using ModelBuilder.Data;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using ModelBuilder.Controls;
using Windows7.Multitouch;
using ModelBuilder.Utils;
using ModelBuilder.DeviceView;
using Label = ModelBuilder.DeviceView.Label;

namespace ModelBuilder
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		public void ApplyTrainingSetGridChanges()
		{
			trainingSetGridChanged = false;
			// The old list is copied before the model's list is cleared, so rows can be matched by
			// ID and reused below.
			List<TrainingSetRow> previousTrainingSetRows = new List<TrainingSetRow>(currentModel.TrainingSetRows);
			// Reused rows are changed in place, so their specimen numbers and spectra are kept apart.
			List<TrainingSetRow> previousValues = previousTrainingSetRows.ConvertAll(r => new TrainingSetRow { SpecimenNumber = r.SpecimenNumber, Spectra = r.Spectra });
			currentModel.TrainingSetRows.Clear();
			
			foreach (DataGridViewRow aRow in gridTrainingSet.Rows)
			{
				if (!aRow.IsNewRow)
				{
					// An unboxing cast of a null or non-Guid Tag throws, so such rows get a fresh
					// ID and never match a previous row.
					Guid rowID = Guid.Empty;
					try {
						rowID = (Guid)aRow.Tag;
					} catch(Exception) {
						rowID = Guid.NewGuid();
					}
					TrainingSetRow previousRow = previousTrainingSetRows.Find(
						delegate(TrainingSetRow r) { return r.ID == rowID; });
						
					TrainingSetRow trainingSetRow;
					if (previousRow != null)
					{
						trainingSetRow = previousRow;
					}
					else
					{
						trainingSetRow = new TrainingSetRow(currentModel);
					}
					
					trainingSetRow.Exclude = bool.Parse(
						(aRow.Cells[EXCLUDE_FROM_TRAINING] != null && aRow.Cells[EXCLUDE_FROM_TRAINING].Value != null ?
						aRow.Cells[EXCLUDE_FROM_TRAINING].Value.ToString() : "False"));
						
					// Rows with a blank specimen number are left out of the model entirely.
					if (aRow.Cells[SPECIMEN_NO].Value != null && aRow.Cells[SPECIMEN_NO].Value.ToString().Trim().Length > 0)
					{
						try {
							trainingSetRow.SpecimenNumber = int.Parse(aRow.Cells[SPECIMEN_NO].Value.ToString());
						} catch(Exception) {
							trainingSetRow.SpecimenNumber = 0;
						}
						
						try {
							trainingSetRow.Name = aRow.Cells[SPECTRA_NAME].Value.ToString();
						} catch(Exception) {
							trainingSetRow.Name = "";
						}
						
						try {
							trainingSetRow.Name = aRow.Cells[SPECTRA_NAME].Value.ToString();
						} catch(Exception) {
							trainingSetRow.Name = "";
						}
						
						// Spectra always gets a new array, so the reference kept in previousValues
						// still holds the old numbers for the comparison below.
						trainingSetRow.Spectra = new float[currentModel.ModelWavelengths.Length + 2];
						// New rows get all three transform arrays; reused rows keep theirs, and
						// only the array for the current transform is replaced below.
						if (trainingSetRow != previousRow)
						{
							trainingSetRow.AbsorbanceSpectra = new float[currentModel.ModelWavelengths.Length + 2];
							trainingSetRow.FirstDerivativeSpectra = new float[currentModel.ModelWavelengths.Length + 2];
							trainingSetRow.SecondDerivativeSpectra = new float[currentModel.ModelWavelengths.Length + 2];
						}
						// The array for the current transform becomes the same array as Spectra,
						// so the parse loop below fills both.
						if (currentModel.CurrentSpectraType==ModelBuilder.Data.F750ModelFileData.SpectraTransform.Absorbance.ToString())
						{
							trainingSetRow.AbsorbanceSpectra=trainingSetRow.Spectra;
						}
						else if (currentModel.CurrentSpectraType == ModelBuilder.Data.F750ModelFileData.SpectraTransform.FirstDerivative.ToString())
						{
							trainingSetRow.FirstDerivativeSpectra = trainingSetRow.Spectra;
						}
						else if (currentModel.CurrentSpectraType == ModelBuilder.Data.F750ModelFileData.SpectraTransform.SecondDerivative.ToString())
						{
							trainingSetRow.SecondDerivativeSpectra = trainingSetRow.Spectra;
						}
				        // Grid columns from index 3 onward hold one value per model wavelength.
				        // For example, 5 wavelengths read columns 3 to 7 into Spectra[0..4], and
				        // the last two entries stay 0. Blank or unparseable cells become 0.
				        for (int i = 3; i < currentModel.ModelWavelengths.Length + 3; i++)
				        {
				            object o = aRow.Cells[i].Value;
				            string s = o == null ? "0" : o.ToString();
				            if(s.Trim().Length == 0) s = "0";
				            if (!float.TryParse(s, out trainingSetRow.Spectra[i-3]))
				            {
				                trainingSetRow.Spectra[i-3] = 0;
				            }
				        }
				        
						currentModel.TrainingSetRows.Add(trainingSetRow);
					}
				}
			}
			
			// A different row count counts as a change. Otherwise rows are compared by position,
			// so reordering rows also counts as a change.
			if (currentModel.TrainingSetRows.Count != previousTrainingSetRows.Count())
			{
				trainingSetGridChanged = true;
			}
			else
			{	// Ensure proper order of Spectra plots.
				for (int i = 0; i < previousTrainingSetRows.Count; i++)
				{
					TrainingSetRow prevRow = previousValues[i];
					TrainingSetRow newRow = currentModel.TrainingSetRows[i];
					if (prevRow.SpecimenNumber != newRow.SpecimenNumber)
					{
						trainingSetGridChanged = true;
						break;
					}
					if (prevRow.Spectra.Length != newRow.Spectra.Length)
					{
						trainingSetGridChanged = true;
						break;
					}
					else
						for (int j = 0; j < prevRow.Spectra.Length; j++)
							if (prevRow.Spectra[j] != newRow.Spectra[j])
							{
								trainingSetGridChanged = true;
								break;
							}
				}
			}
			// Only while the reference values tab is showing.
			if (tcModel.SelectedTab == tpReferenceValues)
			{
				// check the specimen number values
				int maxSpecimenNumber = 0;
				// Rows whose specimen number cell is null or not an int throw here and are skipped by the
				// empty catch.
				foreach (DataGridViewRow aRow in gridReferenceValues.Rows)
				{
					try {
						if (aRow.Cells[EXCLUDE_FROM_TRAINING].Value.GetType() == typeof(int))
						{
							if ((int)aRow.Cells[EXCLUDE_FROM_TRAINING].Value > maxSpecimenNumber)
							{
								maxSpecimenNumber = (int)aRow.Cells[EXCLUDE_FROM_TRAINING].Value;
							}
						}
						else
						{
							if (int.Parse((string)aRow.Cells[EXCLUDE_FROM_TRAINING].Value) > maxSpecimenNumber)
							{
								maxSpecimenNumber = int.Parse((string)aRow.Cells[EXCLUDE_FROM_TRAINING].Value);
							}								
						}
					} catch (Exception)
					{}
				}
				
				// Blank specimen number cells get numbers counting up from the largest existing one, e.g.
				// existing max 4 gives 5, 6, ... in row order.
				foreach (DataGridViewRow aRow in gridReferenceValues.Rows)
				{
					if (!aRow.IsNewRow)
					{
						if (aRow.Cells[EXCLUDE_FROM_TRAINING].FormattedValue.ToString().Length == 0)
						{
							aRow.Cells[EXCLUDE_FROM_TRAINING].Value = (maxSpecimenNumber+1).ToString();
							maxSpecimenNumber=maxSpecimenNumber+1;
						}
					}
				}
			}
		}

        private void ApplyReferenceValueGridChanges()
        {
			// Maps each known value column's title to its ID as it was before the columns are
			// rewritten.
			previousIDs.Clear();
			foreach (KnownValueColumn aCol in currentModel.KnownValueColumns)
			{
				previousIDs.Add(aCol.Title,aCol.ID);
			}
            foreach (DataGridViewColumn col in gridReferenceValues.Columns)
            {
                // Column 0 and the last column are skipped, so grid column k maps to
                // KnownValueColumns[k-1]. For example, with 3 model columns and 6 grid columns,
                // indices 1 to 3 are renamed and index 4 is appended as a new column.
                if (col.Index > 0 && col.Index < gridReferenceValues.Columns.Count - 1)
                {
                	if (col.Index > currentModel.KnownValueColumns.Count())
                	{
                    	KnownValueColumn kvCol = new KnownValueColumn(currentModel, col.HeaderText);
	                    currentModel.KnownValueColumns.Add(kvCol);
                	}
                	else
                	{
	                    currentModel.KnownValueColumns[col.Index - 1].Title = col.HeaderText;
                	}
                }
            }
            currentModel.KnownValueRows.Clear();
            foreach (DataGridViewRow aRow in gridReferenceValues.Rows)
            {
                if (!aRow.IsNewRow)
                {
                    // Sized to the full column count. The loop below fills values[0..Count-2], so
                    // the last entry stays 0.
                    float[] values = new float[gridReferenceValues.Columns.Count];
                    int specimenNumber = 0;
                    // The specimen number is read from the displayed text of that column; anything
                    // that is not an integer gives 0.
                    if (!int.TryParse(aRow.Cells[EXCLUDE_FROM_TRAINING].FormattedValue.ToString(),out specimenNumber))
                    {
                    	specimenNumber = 0;
                    }
                    float val = 0;
                    for (int i = 1; i < gridReferenceValues.Columns.Count; i++)
                    {
                    	val = 0;
                        // An empty cell gives NaN, which is kept apart from text that fails to
                        // parse, which gives 0.
                        if (aRow.Cells[i]!=null && aRow.Cells[i].Value != null)
                        {
	                        if (!float.TryParse(aRow.Cells[i].Value.ToString(), out val))
	                        {
	                       	 	val =0;
	                        }
                        }
                        else if (aRow.Cells[i].Value==null)
                        {
                        	val = float.NaN;
                        }
                        values[i - 1] = val;
                    }
                    KnownValueRow kvRow = new KnownValueRow(currentModel, values, specimenNumber);
					currentModel.KnownValueRows.Add(kvRow);
                }
            }

        }

		public void ApplyModelSpectraGridChanges()
		{
			currentModel.SpectraRangeRows.Clear();
			
			foreach (DataGridViewRow aRow in gridModelSpectra.Rows)
			{
				if (!aRow.IsNewRow)
				{
					// Only rows with a header value are kept. A row's index selects the known
					// value column whose ID the row is tied to.
					if (aRow.HeaderCell.Value != null)
					{
						Guid colID = currentModel.KnownValueColumns[aRow.Index].ID;
						SpectraRangeRow srRow = new SpectraRangeRow(currentModel, colID);

						for (int i = 0; i < gridModelSpectra.ColumnCount; i++)
						{
							ModelBuilder.Data.SpectraRange aSpecRange = new SpectraRange(srRow);
							string s = aRow.Cells[i].FormattedValue.ToString();
							if (s.Trim().Length == 0)
							{
								aSpecRange.FirstPixel = 0;
								aSpecRange.LastPixel = 0;
							}
							else
							{
								// ValidateModelSpectraRange takes s by ref. Only if it returns
								// true is the text split into two wavelengths at the dash.
								if (ValidateModelSpectraRange(ref s))
								{
									string[] ranges = s.Replace("nm", "").Replace(" ", "").Split('-');
									// IndexOf needs an exact float match in ModelWavelengths and
									// returns -1 when there is none.
									aSpecRange.FirstPixel = Array.IndexOf(currentModel.ModelWavelengths,float.Parse(ranges[0]));
									aSpecRange.LastPixel = Array.IndexOf(currentModel.ModelWavelengths,float.Parse(ranges[1]));
								}
								else
								{
									aSpecRange.FirstPixel = 0;
									aSpecRange.LastPixel = 0;
								}
							}
							// Only ranges whose Range text is not empty are added.
							if (aSpecRange.Range != "")
								srRow.SpectraRanges.Add(aSpecRange);
						}
						currentModel.SpectraRangeRows.Add(srRow);
					}
				}
			}
		}
		/*FONTPREVIEW*/

        private void ReDrawPreview()
        {

            CompileModelCode();
   			// The box is hidden while its labels are rebuilt, and shown again at the end.
   			picPreview.Visible = false;
            // Clear alone does not dispose the removed controls, so the old labels are disposed
            // first.
            foreach (Control oldLabel in picPreview.Controls.Cast<Control>().ToList())
                oldLabel.Dispose();
            picPreview.Controls.Clear();

            picPreview.BackgroundImage = null;
            picPreview.BackColor = Color.Black;

			Graphics gpv = picPreview.CreateGraphics();
			// Point sizes are scaled so the text keeps its 96 DPI pixel size. At 120 DPI the
			// factor is 0.8, so the small font becomes 9 points.
			float factor = 96/gpv.DpiX;
			gpv.Dispose();

            smallFont = new Font("Arial",11.25f*factor);
            mediumFont = new Font("Arial", 16f * factor);
            largeFont = new Font("Arial", 53.25f * factor);

            // A 400 by 240 black bitmap is the background the labels are placed on.
            Bitmap newBitmap = new Bitmap(400, 240);
            Graphics gbm = Graphics.FromImage(newBitmap);
            gbm.Clear(Color.Black);
            gbm.Dispose();
            picPreview.BackgroundImage = newBitmap;
            picPreview.BackgroundImageLayout = ImageLayout.None;
            picPreview.Controls.Clear();

            TransparentLabel newLabel;
			// Each element's name, text, position, font size, alignment and hidden flag come from
			// the parallel AssemblyUtils arrays, read at the same index i.
			for (int i = 0; i <  AssemblyUtils.Text.Length; i++)
            {
				string eleName = AssemblyUtils.ElementName[i];
				string text = AssemblyUtils.Text[i];
				Point loc = new Point(AssemblyUtils.Left[i], AssemblyUtils.Top[i]);
				int font = AssemblyUtils.FontSize[i];
				bool align = AssemblyUtils.AlignRight[i];
				
                newLabel = new TransparentLabel();
                
                newLabel.Name = eleName;
               	newLabel.AutoSize = true;
                // The RecordNumberVariable label gets no drag handlers, so it cannot be moved.
                if (eleName != "RecordNumberVariable")
                {
                    newLabel.Cursor = Cursors.SizeAll;
                    newLabel.MouseDown += new MouseEventHandler(newLabel_MouseDown);
                    newLabel.MouseMove += new MouseEventHandler(newLabel_MouseMove);
                    newLabel.MouseUp += new MouseEventHandler(newLabel_MouseUp);
                }
                // Font size 3 uses the large font and sits 15 pixels further left.
                // newLabel_MouseUp adds the 15 back when it stores the location.
                if (font == 3)
                {
                    newLabel.Font = largeFont;
                    loc.X -= 15;
                }
                else if (font == 2)
                {
                    newLabel.Font = mediumFont;
                }
                else
                {	//Small Font
                    newLabel.Font = smallFont;
                }
                newLabel.BackColor = System.Drawing.Color.Transparent;
                newLabel.Location = loc;
                newLabel.ForeColor = System.Drawing.Color.White;
                newLabel.Text = TranslatePrefixAndSuffix(text);
                newLabel.Visible = !AssemblyUtils.Hidden[i];
			
                picPreview.Controls.Add(newLabel);
                // For right-aligned elements the stored point is the right edge. The label is
                // shifted left by its width only after it is added, once AutoSize has given it a
                // width. newLabel_MouseUp adds the width back.
                if (align)
                {
                    newLabel.Left -= newLabel.Width;
                }
            }
            
            // BeeperUtils.Beep is called with each positive entry; entries of zero or less make no
            // sound.
            foreach (int i in AssemblyUtils.Beeps)
            {
				if (i > 0)
				{
					BeeperUtils.Beep(1000, 1000, i);
				}
            }
            
            // The property grid shows the selected screen element, or nothing when no element is
            // selected or the model has none.
            if (currentlySelectedScreenElement!=-1 && currentModel.ScreenElements.Count>0)
            	pgScreenElements.SelectedObject = currentModel.ScreenElements[currentlySelectedScreenElement];
            else
            	pgScreenElements.SelectedObject =null;
            
            picPreview.Visible = true;
        }
        
        public string TranslatePrefixAndSuffix(string aValue)
        {
            // A value made only of the two empty marker pairs is displayed as nothing.
            if (aValue.Equals("前前后后"))
            {
                aValue = "";
            }
            else
            {
	            if (aValue.IndexOf("前") != -1)
	            {
	                // The text between the first pair of one marker character, markers included,
	                // is replaced by its translation. The same is then done for the other marker
	                // character.
	                aValue = aValue.Replace("前" + StringUtils.Between(aValue, "前", "前") + "前", Translate(StringUtils.Between(aValue, "前", "前")));
	            }
	
	            if (aValue.IndexOf("后") != -1)
	            {
	                aValue = aValue.Replace("后" + StringUtils.Between(aValue, "后", "后") + "后", Translate(StringUtils.Between(aValue, "后", "后")));
	            }
            }
            return aValue;
        }

        public string Translate(string aValue)
        {   
            string targ = aValue;
            // The flag is taken before any cutting, so %FILENAME% can be put back on when the text
            // after the tag is cut short.
            bool hasFileName = targ.IndexOf("%FILENAME%")>-1;

            // Currently only support translating into english
			string language_tag = "{en}";
			int index = targ.IndexOf(language_tag);
            // Returns the text after "{en}", up to the next "{" or the end. For example,
            // "{en}Value{fr}Valeur" gives "Value". Text without the tag is returned unchanged.
            if (index > -1)
            {
            	string afterTag = targ.Substring(targ.IndexOf(language_tag) + language_tag.Length);
            	if (hasFileName)
            	{
            		if (afterTag.IndexOf("{") >-1)
	            		return StringUtils.Between(targ, language_tag, "{") + "%FILENAME%";
            		else
            			return afterTag;
            	}
            	else
            	{
            		if (afterTag.IndexOf("{") >-1)
	            		return StringUtils.Between(targ, language_tag, "{");
            		else
            			return afterTag;
            	}
            }
 			else
 			{
            	if (hasFileName)
            	{
            		return targ;
            	}
            	else
            	{
            		return targ;
            	}
            }
        }


        /*END OF FONTPREVIEW */

        private void newLabel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			// A mouse up with no drag in progress does nothing.
			if (actcontrol==null)
			{
				return;
			}
		
            // Turns the label's display position back into the stored element location by undoing
            // the large-font and right-alignment shifts made in ReDrawPreview.
            Point newLoc = actcontrol.Location;
            // Assumes SelectedObject holds a Label, which is the element selected in
            // newLabel_MouseDown.
            if (((Label)pgScreenElements.SelectedObject).FontSize == FontType.Large)
            {
                newLoc = new Point(newLoc.X + 15, newLoc.Y);
            }
            else
            {
                newLoc = new Point(newLoc.X, newLoc.Y);
            }
            if (((Label)pgScreenElements.SelectedObject).Alignment == AlignmentType.Right)
            {
                newLoc.X += ((TransparentLabel)actcontrol).Width;
            }
            
            ((TransparentLabel)actcontrol).BorderStyle = BorderStyle.None;
            ((Label)pgScreenElements.SelectedObject).Location = newLoc;
            ((Label)currentModel.ScreenElements[lstScreenElements.SelectedIndex]).Location = newLoc;
            
            ((TransparentLabel)actcontrol).IsMoving = false;
            // Large labels go behind the others once dropped, and all other labels go in front.
            if (((Label)pgScreenElements.SelectedObject).FontSize == FontType.Large)
            {
                ((TransparentLabel)actcontrol).SendToBack();
            }
            else
            {
                ((TransparentLabel)actcontrol).BringToFront();
            }
            ((TransparentLabel)actcontrol).Invalidate();
            ((TransparentLabel)actcontrol).Refresh();
            pgScreenElements.Refresh();
			// Clearing actcontrol ends the drag, so the next mouse down can start a new one.
			actcontrol=null;
			this.Cursor = Cursors.Default;
        }

        private void newLabel_MouseDown(object sender, MouseEventArgs e)
        {
			// A new drag starts only when none is active.
			if (actcontrol==null)
			{
				actcontrol=sender as Control;
				bool found = false;
				for (int i = 0; i < lstScreenElements.Items.Count; i++)
				{
					// The label is matched to the list entry that has its name. Selecting that
					// entry makes it the element that newLabel_MouseUp updates.
					if ((string)lstScreenElements.Items[i]==actcontrol.Name)
					{
						if (actcontrol.Name!="RecordNumberVariable")
							{
								lstScreenElements.SelectedIndex = i;
								found=true;
								break;
							}
					}
				}
				// A label with no matching entry, or RecordNumberVariable, starts no drag.
				if (!found)
					{
						actcontrol=null;
						return;
					}

				// The press point, in label coordinates, that newLabel_MouseMove measures each
				// movement from.
				preloc=e.Location;
				((TransparentLabel)actcontrol).BringToFront();
	            ((TransparentLabel)actcontrol).IsMoving = true;
	            this.Cursor = Cursors.Default;
			}
        }

        private void newLabel_MouseMove(object sender, MouseEventArgs e)
        {
			if (actcontrol==null)
			{
				return;
			}
		
			// Events from any label other than the one being dragged are ignored.
			if (actcontrol!=(Control)sender)
			{
				return;
			}
			
			Point newLoc = actcontrol.Location;
			// e.Location is relative to the label, which moves with the pointer, so the offset
			// from the press point equals the pointer's movement since the last event.
			newLoc.Offset(e.Location.X - preloc.X, e.Location.Y - preloc.Y);
			actcontrol.Location = newLoc;
			actcontrol.Cursor = Cursors.SizeAll;
        }
	}
}
