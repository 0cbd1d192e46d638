/*
 * Scans model wavelengths one at a time to measure how well a single pixel predicts each
 * known-value column. For every column and wavelength, it collects the pixel value and the parsed
 * reference value of each training row that is not excluded. It then fits a model through
 * WindowHuntingUtils.ExecuteNIPALS and stores R², RMSEC, RMSECV and a specimen number. A fit or
 * lookup that throws is recorded as an entry whose metrics are all -1, so each list has one entry
 * per wavelength. Progress is reported per fit, and the static Cancel flag stops the scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using ModelBuilder.Data;
using ModelBuilder.Utils;

namespace ModelBuilder.Utils
{
    public class SearchSpectra
    {
        public static event ProgressChangedEventHandler ProgressChanged;
        public delegate void ProgressChangedEventHandler(string aStatus, double aProgress);
        /// <summary>
        /// Set to true to stop the scan before the next wavelength. The scan resets it when it
        /// starts and again just before throwing.
        /// </summary>
        public static bool Cancel = false;

        // Raise the event with a 0 - 1 progress indicator.
        static void OnProgressChanged(string aStatus, double aProgress)
        {
            if (ProgressChanged != null)
                ProgressChanged(aStatus, aProgress);
        }

        /// <summary>
        /// One scan entry. The value -1 in R2, RMSEC, RMSECV and worstSpecimen marks a wavelength
        /// whose fit failed.
        /// </summary>
        public class WavelengthHuntResults
        {
            public float Pixel = -1;
            public double R2 = -1;
            public double RMSEC = -1;
            public double RMSECV = -1;
            /// <summary>
            /// Holds the specimen number of the row with the smallest IndividualRMSECV, as picked
            /// in WavelengthHunt.
            /// </summary>
            public int worstSpecimen = -1;

            public WavelengthHuntResults(float aPixel, double aR2, double aRMSEC, double aRMSECV, int aWorstSpecimen)
            {
                Pixel = aPixel;
                R2 = aR2;
                RMSEC = aRMSEC;
                RMSECV = aRMSECV;
                worstSpecimen = aWorstSpecimen;
            }
        }

        /// <summary>
        /// Returns one list per known-value column, in column order. Each list holds one entry per
        /// model wavelength, in wavelength order.
        /// </summary>
        public static List<WavelengthHuntResults>[] WavelengthHunt(F750ModelFileData currentModel)
        {
            Cancel = false;
            // Each sample is a window of this many pixels starting at wavelength index i. Spectra
            // must therefore have at least i + width values.
            int width = 1;
            List<WavelengthHuntResults>[] resultsList =
                new List<WavelengthHuntResults>[currentModel.KnownValueColumns.Count];
            // A float, so that n divided by it is a fraction. For example, 3 columns and 100
            // wavelengths give 300 fits, and the 150th fit reports 0.5.
            float numberOfModels = (currentModel.KnownValueColumns.Count * currentModel.ModelWavelengths.Length);
            int n = 0;
            
            for (int q = 0; q < currentModel.KnownValueColumns.Count; q++)
            {
                List<WavelengthHuntResults> currentResults = new List<WavelengthHuntResults>();
                
                for (int i = 0; i < currentModel.ModelWavelengths.Length; i++)
                {
                    n++;
                    OnProgressChanged("Measuring correlation between " +
                        currentModel.ModelWavelengths[i] + "nm and " +
                        currentModel.KnownValueColumns[q].Title + "...",
                        (float)n / numberOfModels);
                    
                    // Checked outside the try block, so the cancel exception reaches the caller
                    // instead of becoming a -1 entry.
                    if (Cancel)
                    {
                        Cancel = false;
                        throw new Exception("User cancelled!");
                    }

                    try
                    {
                        double maxRefValue = double.MinValue,
                            minRefValue = double.MaxValue;

                        // These arrays are sized by column count, but each pass fills only slot q.
                        DoubleVector[] y_model = new DoubleVector[currentModel.KnownValueColumns.Count];
                        float[] intercept_model = new float[currentModel.KnownValueColumns.Count];
                        DoubleVector[] y_vector = new DoubleVector[currentModel.KnownValueColumns.Count];
                        DoubleMatrix[] x_matrix = new DoubleMatrix[currentModel.KnownValueColumns.Count];
                        float[][] individualRMSEC = new float[currentModel.KnownValueColumns.Count][];

                        ArrayList spectraValues = new ArrayList();
                        ArrayList referenceValues = new ArrayList();

                        // Starts empty, so the matrix gets zero columns when there are no training
                        // rows.
                        double[] row = new double[0];
                        
                        for (int tsr = 0; tsr < currentModel.TrainingSetRows.Count(); tsr++)
                        {
                            row = new double[width];
                            for (int j = 0; j < width; j++)
                                row[j] = currentModel.TrainingSetRows[tsr].Spectra[i + j];
                            // The window is read for every row, but only rows that are not
                            // excluded add a sample. This keeps spectraValues and referenceValues
                            // the same length and in the same order.
                            if (!currentModel.TrainingSetRows[tsr].Exclude)
                            {
                                // First throws if no known-value row has this specimen number, and
                                // double.Parse throws on text it cannot parse. Both land in the
                                // catch block, which records a -1 entry.
                                double currRefVal = double.Parse(currentModel.KnownValueRows.First<KnownValueRow>(x => x.SpecimenNumber == currentModel.TrainingSetRows[tsr].SpecimenNumber).Values[q].ToString());
                                if (currRefVal > maxRefValue)
                                    maxRefValue = currRefVal;
                                if (currRefVal < minRefValue)
                                    minRefValue = currRefVal;

                                
                                referenceValues.Add(currRefVal);
                                spectraValues.Add(row);
                            }
                        }


                        // The ArrayList holds boxed doubles, so it is copied out as a typed double
                        // array.
                        y_vector[q] = new DoubleVector((double[])referenceValues.ToArray(typeof(double)));

                        x_matrix[q] = new DoubleMatrix(spectraValues.Count, row.Length);

                        for (int j = 0; j < x_matrix[q].Rows; j++)
                        {
                            double[] dArray = (double[])spectraValues[j];
                            for (int k = 0; k < x_matrix[q].Cols; k++)
                            {
                                x_matrix[q][j, k] = dArray[k];
                            }
                        }

                        WindowHuntingUtils.NIPALSResults results = WindowHuntingUtils.ExecuteNIPALS(x_matrix[q], y_vector[q], 1, 1);
                        
                        intercept_model[q] = (float)results.InterceptCoefficient;
                        y_model[q] = results.RegressionCoefficients;
                        individualRMSEC[q] = results.IndividualRMSEC;
                        // A NaN intercept counts as a failed model and is recorded as a -1 entry.
                        if (double.IsNaN(intercept_model[q]))
                            throw new Exception("Error building model");

                        // Array.IndexOf returns the first row that has the smallest absolute
                        // cross-validated residual.
                        float min = results.IndividualRMSECV.Min();
                        // The index counts only the rows that are not excluded, as the model's rows do.
                        int index = Array.IndexOf(results.IndividualRMSECV, min);
                        currentResults.Add(new WavelengthHuntResults(currentModel.ModelWavelengths[i], results.GoodnessOfFit, results.RMSEC, results.RMSECV, currentModel.TrainingSetRows.Where(r => !r.Exclude).ElementAt(index).SpecimenNumber));
                    }
                    catch (Exception ex)
                    {
                        // Debug.Print runs only in debug builds. Release builds record the failure
                        // silently.
                        System.Diagnostics.Debug.Print("Wavelength: " + currentModel.ModelWavelengths[i] + " Error:" + ex.Message);

                        currentResults.Add(new WavelengthHuntResults(currentModel.ModelWavelengths[i],
                            -1, -1, -1, -1));
                    }
                }
                resultsList[q] = currentResults;
            }

            return resultsList;
        }
    }
}
