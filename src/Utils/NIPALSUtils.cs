/*
 * Builds PLS1 regression models with the NMath NIPALS solver over a range of principal-component
 * counts and picks the count to use. The public ExecuteNIPALS first drops specimens whose
 * reference value is NaN, keeps the filtered data in the static arrays, then calls the per-count
 * overload once for each count. Each per-count call fits the full data set and reports calibration
 * statistics and per-row predictions. It then refits the model once per cross-validation subset
 * built from the specimen IDs to get cross-validated statistics. Progress is reported through the
 * static ProgressChanged event, and the static Cancel flag stops the loop between component
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using System.Drawing;

namespace ModelBuilder.Utils
{
    internal class NIPALSUtils
    {
        /// <summary>
        /// Raised after each component count with a status text and a progress fraction.
        /// </summary>
        public static event ProgressChangedEventHandler ProgressChanged;
        public delegate void ProgressChangedEventHandler(string aStatus, double aProgress);
        /// <summary>
        /// Indexed by the aReferenceValue argument, one slot per reference value. The caller must
        /// allocate both arrays with a length greater than any index used. Each run overwrites its
        /// slot with the NaN-filtered spectra and reference values.
        /// </summary>
        public static DoubleMatrix[] fixedNiplsSpectraMatrix;
        public static DoubleVector[] fixedNiplsReferenceValuesVector;

        // Raise the event with a 0 - 1 progress indicator.
        static void OnProgressChanged(string aStatus, double aProgress)
        {
            if (ProgressChanged != null)
                ProgressChanged(aStatus, aProgress);
        }

        /// <summary>
        /// Holds the model and statistics for one reference value at one principal-component count.
        /// Most fields stay at their defaults when IsGood is false, because the per-count overload
        /// returns early.
        /// </summary>
        public class NIPALSResults
        {
            /// <summary>
            /// Copied from aReferenceValue, the same index used for the static filtered-data
            /// arrays.
            /// </summary>
            public int ReferenceValue = 0;
            public DoubleVector RegressionCoefficients;
            public List<double[]> PrincipleComponentRegressionCoefficients = new List<double[]>();
            public double PRESS;
            public double CVPRESS;
            public int PrincipleComponents;
            public double InterceptCoefficient;
            public double RMSEC;
            public double RMSECV;
            public double GoodnessOfFit;
            public double CVGoodnessOfFit;
            /// <summary>
            /// Set by the caller to mark the chosen component count among the results of one run.
            /// </summary>
            public bool IsGood = false;
            public bool IsBest = false;
            public float[] IndividualRMSECV;
            /// <summary>
            /// Per-row absolute residuals rather than root-mean-square values, in row order after
            /// NaN filtering. IndividualRMSECV holds the matching cross-validated residuals.
            /// </summary>
            public float[] IndividualRMSEC;
            public float[] PredictedValues;
            public float[] CVPredictedValues;
            public float[] ReferenceValues;
            public float[] Wavelengths;
            public int[] SpecimenIDs = new int[] { };
            public string[] SpecimenTitles = new string[] { };
            public float StandardError;
            public float CVStandardError;
            public DoubleMatrix Scores;

            public double[] RegressionCoefficientWeights = new double[] { };
            public double[] SpectraPixelMinimums = new double[] { };
            public double[] SpectraPixelMaximums = new double[] { };
        }

        /// <summary>
        /// Set to true to stop the run after the current component count. Runs reset it when they
        /// start and again just before throwing, so the next run is not cancelled at once.
        /// </summary>
        public static bool Cancel = false;

        /// <summary>
        /// The upper bound aMaxPCs is exclusive, so the defaults fit 1 through 12 components and
        /// return 12 results. Slot 0 holds the 1-component model.
        /// </summary>
        public static NIPALSResults[] ExecuteNIPALS(string aReferenceValueTitle, int aReferenceValue, int[] aSpecimenIDs, string[] aSpecimenTitles, DoubleMatrix aSourceData, DoubleVector aReferenceValues, int aMinPCs = 1, int aMaxPCs = 13)
        {
            Cancel = false;
            List<int> goodIndexes = new List<int>();
            // Only rows with a numeric reference value take part. Their positions in goodIndexes
            // keep the same order across the spectra, the IDs and the titles.
            for (int i = 0; i < aReferenceValues.Length; i++)
                if (!Double.IsNaN(aReferenceValues[i]))
                    goodIndexes.Add(i);
            
            fixedNiplsReferenceValuesVector[aReferenceValue] = new DoubleVector(goodIndexes.Count);
            fixedNiplsSpectraMatrix[aReferenceValue] = new DoubleMatrix(goodIndexes.Count, aSourceData.Cols);

            int[] newIDsArray = new int[goodIndexes.Count];
            string[] newSpecimenTitlesArray = new string[goodIndexes.Count];
            for(int i = 0; i < goodIndexes.Count; i++)
            {
                fixedNiplsReferenceValuesVector[aReferenceValue][i] = aReferenceValues[goodIndexes[i]];
                for (int j = 0; j < aSourceData.Cols; j++)
                    fixedNiplsSpectraMatrix[aReferenceValue][i, j] = aSourceData[goodIndexes[i], j];
                newIDsArray[i] = aSpecimenIDs[goodIndexes[i]];
                newSpecimenTitlesArray[i] = aSpecimenTitles[goodIndexes[i]];
            }
            // From here on, all inputs refer to the filtered rows. The returned SpecimenIDs and
            // SpecimenTitles therefore line up with PredictedValues and the other per-row arrays.
            aSpecimenIDs = newIDsArray;
            aSpecimenTitles = newSpecimenTitlesArray;
            aReferenceValues = fixedNiplsReferenceValuesVector[aReferenceValue];
            aSourceData = fixedNiplsSpectraMatrix[aReferenceValue];
            
            NIPALSResults[] results = new NIPALSResults[aMaxPCs - aMinPCs];

            for (int i = aMinPCs; i < aMaxPCs; i++)
            {
                results[i - aMinPCs] = ExecuteNIPALS(aReferenceValue, aSpecimenIDs, aSourceData, aReferenceValues, i);
                results[i - aMinPCs].SpecimenIDs = aSpecimenIDs;
                results[i - aMinPCs].SpecimenTitles = aSpecimenTitles;
                // Failed fits get zero errors. This keeps them harmless in any later display, and
                // the best-count search below skips them anyway.
                if (!results[i - aMinPCs].IsGood)
                { results[i - aMinPCs].RMSEC = 0; results[i - aMinPCs].RMSECV = 0; }

                // Cancellation is checked only between component counts, so the fit that is
                // already running finishes first.
                if (Cancel)
                {
                    Cancel = false;
                    throw new Exception("User cancelled!");                                    
                }

                // With the defaults, the fraction runs from 1/12 after the 1-component fit up to
                // 12/12 after the 12-component fit.
                OnProgressChanged("Processing " + aReferenceValueTitle + " for " + i + " Principle Components...", ((float)i / (float)(aMaxPCs - aMinPCs)));
            }

            double goodness = 0.0d;
            double maxRMSECV = double.MinValue;
            double previousRMSECV = double.MaxValue;
            double bestRMSECV = double.MaxValue;
            int best = -1;
            for (int i = aMinPCs; i < aMaxPCs; i++) // Find maxes
            {
                if (results[i - aMinPCs].IsGood)
                {
                    if (results[i - aMinPCs].RMSECV > maxRMSECV)
                        maxRMSECV = results[i - aMinPCs].RMSECV;
                    if (results[i - aMinPCs].CVGoodnessOfFit > goodness)
                        goodness = results[i - aMinPCs].CVGoodnessOfFit;
                }
            }
            // Walks the good results in order of component count. The first good result becomes
            // best. A later result replaces it only if its RMSECV is below the previous good
            // result's and also more than 5% below the current best's. If it is below the previous
            // one but not 5% better than the best, the search stops. Example: RMSECV values 10, 8
            // and 7.8 make 8 best, because 7.8 is not below 7.6. With values 10, 11 and 9, the
            // rise to 11 is skipped and 9 becomes best, because 9 is below 9.5.
            for (int i = aMinPCs; i < aMaxPCs; i++)
            {
                if (results[i - aMinPCs].IsGood)
                {
                    double rmsecv = results[i - aMinPCs].RMSECV;
                    if (rmsecv < previousRMSECV || previousRMSECV == double.MaxValue)
                    {
                        if (rmsecv < bestRMSECV * 0.95 || previousRMSECV == double.MaxValue)
                        {
                            best = i-aMinPCs;
                            bestRMSECV = rmsecv;
                        }
                        else
                            break;
                    }
                    previousRMSECV = rmsecv;
                }
            }
            // This happens only when no result is good, for example when every fit failed or the
            // count range was empty.
            if (best == -1)
                throw new Exception("Error finding best number of components");
            results[best].IsBest = true;

            return results;
        }
        /// <summary>
        /// Returns the angle in degrees from Atan2. For example, a line from (0,0) to (1,1) gives
        /// 45, and a line from (0,0) to (-1,0) gives 180.
        /// </summary>
        public static float GetAngleOfLineBetweenTwoPoints(PointF p1, PointF p2)
        {
            float xDiff = p2.X - p1.X;
            float yDiff = p2.Y - p1.Y;
            return (float)Math.Atan2(yDiff, xDiff) * (float)(180.0 / Math.PI);
        }


        /// <summary>
        /// Fits one model with aPCs components. When the solver reports a failed fit, only
        /// ReferenceValue and IsGood are filled in. aSpecimenIDs must have one entry per row of
        /// aSourceData, because it sizes the cross-validation arrays and defines the subsets.
        /// </summary>
        public static NIPALSResults ExecuteNIPALS(int aReferenceValue, int[] aSpecimenIDs, DoubleMatrix aSourceData, DoubleVector aReferenceValues, int aPCs)
        {
            NIPALSResults results = new NIPALSResults();
            results.ReferenceValue = aReferenceValue;

            PLS1NipalsAlgorithm nipalsSolver = new PLS1NipalsAlgorithm();
            PLS1 nipals = new PLS1(nipalsSolver);

            // Create the actual NIPALS Calculation
            nipals.Calculate(aSourceData, aReferenceValues, aPCs);

            results.IsGood = nipals.IsGood;
            if (!results.IsGood)
                return results;

            // Calculate the "Average Intercept". This shifts the haircurve so that the total squared error is minimized
            double value = 0;
            double sum = 0.0d;
            double average = 0.0d;
            bool readjust = false;
            if (readjust)
            {
                try
                {
                    for (int i = 0; i < aSourceData.Rows; i++)
                    {
                        value = 0;
                        for (int j = 0; j < aSourceData.Cols; j++)
                        {
                            value += aSourceData[i, j] * nipalsSolver.RegressionVector[j];
                        }
                        sum += aReferenceValues[i] - value;
                    }
                }
                catch (Exception)
                {
                    sum = 0;
                }
                average = (float)(sum / aSourceData.Rows);
            }
            else
            {
                // Each row adds the gap between the model's own prediction and the bare dot
                // product with the regression vector. The average gap is the offset the model
                // adds, and it serves as the intercept. Any exception resets the sum, which makes
                // the intercept 0.
                try
                {
                    for (int i = 0; i < aSourceData.Rows; i++)
                    {
                        value = 0; DoubleVector spectra = new DoubleVector(aSourceData.Cols);
                        for (int j = 0; j < aSourceData.Cols; j++)
                        {
                            spectra[j] = aSourceData[i, j];
                            value += aSourceData[i, j] * nipalsSolver.RegressionVector[j];
                        }
                        sum += nipals.Predict(spectra) - value;
                    }
                }
                catch (Exception)
                {
                    sum = 0;
                }
                average = (float)(sum / aSourceData.Rows);
            }

            results.Scores = nipals.Calculator.Scores;

            PLS1Anova modelAnova = new PLS1Anova(nipals);
            results.PrincipleComponents = aPCs;
            results.InterceptCoefficient = average;
            // RMSEC and GoodnessOfFit come from the library's ANOVA of the full-data fit. The
            // per-row values below are recomputed by hand as the dot product plus the intercept.
            results.RMSEC = modelAnova.RootMeanSqrErrorPrediction;
            results.GoodnessOfFit = modelAnova.CoefficientOfDetermination;
            results.RegressionCoefficients = nipalsSolver.RegressionVector;
            results.PredictedValues = new float[aSourceData.Rows];
            results.CVPredictedValues = new float[aSourceData.Rows];
            results.IndividualRMSEC = new float[aSourceData.Rows];
            results.ReferenceValues = new float[aSourceData.Rows];

            List<float> differences = new List<float>();
            results.PRESS = 0;
            for (int i = 0; i < aSourceData.Rows; i++)
            {
                value = 0;
                for (int j = 0; j < aSourceData.Cols; j++)
                {
                    value += aSourceData[i, j] * nipalsSolver.RegressionVector[j];
                }
                value += average;
                differences.Add((float)Math.Abs(aReferenceValues[i] - value));
                results.IndividualRMSEC[i] = (float)Math.Abs(aReferenceValues[i] - value);
                // PRESS is a sum of squared residuals at this point. It is divided by the row
                // count further down, which turns it into a mean squared error.
                results.PRESS += (float)(Math.Pow(Math.Abs(aReferenceValues[i] - value),2));
                results.PredictedValues[i] = (float)(value);
                results.ReferenceValues[i] = (float)(aReferenceValues[i]);
            }
            // The standard error is the spread of the absolute residuals, not of the signed
            // residuals.
            results.StandardError = MathUtils.StandardDeviation(differences.ToArray());


            //### CROSSVALIDATION###
            nipalsSolver = null;
            nipals = null;
            // A fresh solver is created, so the cross-validation does not reuse the state of the
            // full-data fit.
            nipalsSolver = new PLS1NipalsAlgorithm();
            nipals = new PLS1(nipalsSolver);

            TrainingSetCrossValidationSubsetGenerator subsetGenerator = new TrainingSetCrossValidationSubsetGenerator(aSpecimenIDs);
            PLS1CrossValidation nipalsCrossValidation = new PLS1CrossValidation(nipalsSolver, subsetGenerator);

            nipalsCrossValidation.DoCrossValidation(aSourceData, aReferenceValues, aPCs);
            // This RMSECV comes from the library's own cross-validation. The loop below repeats
            // the same subsets by hand so that each row gets its own held-out prediction.
            results.RMSECV = Math.Sqrt(nipalsCrossValidation.AverageMeanSqrError);
             
            results.IndividualRMSECV = new float[aSpecimenIDs.Length];

            Subset[] leftOutData = subsetGenerator.GetTestingSubsets(aSourceData, aSourceData);
            double cvpress = 0;
            differences.Clear();
            for (int i = 0; i < leftOutData.Length; i++)
            {
                // creating new training set
                DoubleMatrix newSpectraData = new DoubleMatrix(aSpecimenIDs.Length - leftOutData[i].Length, aSourceData.Cols);
                DoubleVector newReferenceValues = new DoubleVector(aReferenceValues.Length - leftOutData[i].Length);
                int count = 0;
                
                for(int row = 0; row < aSpecimenIDs.Length; row++)
                    if (Array.IndexOf(leftOutData[i].Indices, row) == -1)
                    {
                        for (int col = 0; col < aSourceData.Cols; col++)
                            newSpectraData[count, col] = aSourceData[row, col];
                        newReferenceValues[count] = aReferenceValues[row];
                        count++;
                    }

                nipalsSolver = new PLS1NipalsAlgorithm();
                nipals = new PLS1(nipalsSolver);

                nipals.Calculate(newSpectraData, newReferenceValues, aPCs); // using training set to calculate algorithm.

                newSpectraData = new DoubleMatrix(leftOutData[i].Length, aSourceData.Cols);
                for (int row = 0; row < leftOutData[i].Length; row++)
                    for (int col = 0; col < aSourceData.Cols; col++)
                        newSpectraData[row, col] = aSourceData[leftOutData[i][row], col];
                

                // Each held-out row's prediction goes into its original row position. A row that
                // appears in no testing subset keeps a prediction of 0.
                DoubleVector y = nipals.Predict(newSpectraData); //using new algorithm to predict the leave-out data set.
                
                for (int j = 0; j < leftOutData[i].Length; j++)
                {
                    results.CVPredictedValues[leftOutData[i][j]] = (float)y[j];
                    results.IndividualRMSECV[leftOutData[i][j]] = (float)Math.Abs(aReferenceValues[leftOutData[i][j]] - y[j]);
                    differences.Add((float)Math.Abs(aReferenceValues[leftOutData[i][j]] - y[j]));
                    cvpress += Math.Pow(Math.Abs(aReferenceValues[leftOutData[i][j]] - y[j]), 2);
                }
            }

            var referenceValues = new List<double>();
            var cvPredictions = new List<double>();

            for (int i = 0; i < results.IndividualRMSECV.Length; i++)
            {
                cvPredictions.Add(results.CVPredictedValues[i]);
                referenceValues.Add(aReferenceValues[i]);
            }
            
            // After making 1 number of predictions for each spectra of each specimen ID, report the normalized PRESS value as 
            // the CVPRESS

            double iRSquared, iIntercept, iSlope;
            // Regresses cross-validated predictions on reference values; CVGoodnessOfFit stores
            // the r-squared of that line.
            MathUtils.LinearRegression(referenceValues.ToArray(), cvPredictions.ToArray(), 0, cvPredictions.Count, out iRSquared, out iIntercept, out iSlope);
            
            results.CVGoodnessOfFit = iRSquared;
            // Both PRESS values are divided by the row count, making them mean squared errors that
            // can be compared with each other.
            results.CVPRESS = cvpress / cvPredictions.Count;
            results.PRESS = results.PRESS / cvPredictions.Count;
            results.CVStandardError = MathUtils.StandardDeviation(differences.ToArray());

            results.SpectraPixelMaximums = new double[aSourceData.Cols];
            results.SpectraPixelMinimums = new double[aSourceData.Cols];
            results.RegressionCoefficientWeights = new double[aSourceData.Cols];
            // Start values for the per-column range. The loop below replaces every one of them
            // with the real minimum and maximum.
            for (int j = 0; j < aSourceData.Cols; j++)
            {
                results.SpectraPixelMaximums[j] = double.MinValue;
                results.SpectraPixelMinimums[j] = double.MaxValue;
            }
            for (int j = 0; j < aSourceData.Cols; j++)
            {
                double[] spectraPixelValues = new double[aSourceData.Rows];

                for (int i = 0; i < aSourceData.Rows; i++)
                    spectraPixelValues[i] = aSourceData[i, j];
                                
                // The weight is the absolute ratio of a column's mean to its standard deviation.
                // For example, a column with mean 4 and standard deviation 2 gets a weight of 2.
                results.RegressionCoefficientWeights[j] = Math.Abs(spectraPixelValues.Average() / MathUtils.StandardDeviation(spectraPixelValues));
                results.SpectraPixelMinimums[j] = spectraPixelValues.Min();
                results.SpectraPixelMaximums[j] = spectraPixelValues.Max();

            }

            return results;
        }
    }
}
