/*
 * Builds a PLS1 regression model with the NMath library, choosing the number of components by
 * leave-one-out cross-validation. ExecuteNIPALS tries each count from aMinPCs to aMaxPCs, keeps
 * the one with the lowest cross-validated RMSE, fits the full data at that count through
 * nipalsSolver, derives an intercept from the mean residual, and fills NIPALSResults with per-row
 * calibration and cross-validation predictions and errors. The order matters: the full-data
 * regression vector is read from nipalsSolver only after nipals.Calculate has run.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;

namespace ModelBuilder.Utils
{
    class WindowHuntingUtils
    {
        /// <summary>
        /// The per-row arrays follow the row order of the source matrix; RMSECV is the best
        /// cross-validated RMSE found during the search.
        /// </summary>
        public class NIPALSResults
        {
            public DoubleVector RegressionCoefficients;
            public int PrincipleComponents;
            public double InterceptCoefficient;
            public double RMSEC;
            public double RMSECV;
            public double GoodnessOfFit;
            public float[] IndividualRMSECV;
            public float[] IndividualRMSEC;
            public float[] PredictedValues;
            public float[] CVPredictedValues;
            public float[] ReferenceValues;
        }

        public static NIPALSResults ExecuteNIPALS(CenterSpace.NMath.Core.DoubleMatrix aSourceData, CenterSpace.NMath.Core.DoubleVector aReferenceValues, int aMinPCs = 1, int aMaxPCs=13)
        {
            PLS1NipalsAlgorithm nipalsSolver = new PLS1NipalsAlgorithm();
            // The cross-validation fits with its own calculator, so nipalsSolver keeps the full-data fit.
            PLS1CrossValidation cv = new PLS1CrossValidation(new PLS1NipalsAlgorithm(), new LeaveOneOutSubsets());

            int bestPcCount = -1;
            double cvRMSE = double.MaxValue;
            // Counts whose cross-validation is not IsGood are skipped, and with the strict
            // comparison a tie keeps the smaller count.
            for (int nPCs = aMinPCs; nPCs <= aMaxPCs; ++nPCs)
            {
                cv.DoCrossValidation(aSourceData, aReferenceValues, nPCs);
                if (cv.IsGood)
                {
                    if (Math.Sqrt(cv.AverageMeanSqrError) < cvRMSE)
                    {
                        bestPcCount = nPCs;
                        cvRMSE = Math.Sqrt(cv.AverageMeanSqrError); 
                    }
                }
            }

            if (bestPcCount == -1)
            {
                // Reached when no count in the range gave a usable cross-validation, including
                // when aMinPCs is greater than aMaxPCs.
                throw new Exception("Error finding best number of components");
            }

            PLS1 nipals = new PLS1(nipalsSolver);
            nipals.Calculate(aSourceData, aReferenceValues, bestPcCount);

            // calculate the intercept as the mean residual against the reference values
            double interceptCoefficient = 0;
            double testPredictSum = 0;
            for (int n = 0; n < aSourceData.Rows; ++n)
            {
                double testPredictTemp = 0;
                for (int m = 0; m < aSourceData.Cols; ++m)
                {
                    testPredictTemp += aSourceData[n, m] * nipalsSolver.RegressionVector[m];
                }

                testPredictSum += aReferenceValues[n] - testPredictTemp;
            }
            // Mean of reference minus X·b over all rows, so residuals 1, 3 and 2 give 2; the float
            // cast rounds it to single precision before it is stored as a double.
            interceptCoefficient = (float)(testPredictSum / aSourceData.Rows);

            NIPALSResults result = new NIPALSResults();
            result.PredictedValues = new float[aSourceData.Rows];
            result.CVPredictedValues = new float[aSourceData.Rows];
            result.IndividualRMSEC = new float[aSourceData.Rows];
            result.ReferenceValues = new float[aSourceData.Rows];

            double testPredictTemp2;
            for (int n = 0; n < aSourceData.Rows; ++n)
            {
                testPredictTemp2 = 0;
                for (int m = 0; m < aSourceData.Cols; ++m)
                {
                    testPredictTemp2 += aSourceData[n, m] * nipalsSolver.RegressionVector[m];
                }

                // With the intercept added, the calibration residuals sum to about zero across the
                // rows.
                testPredictTemp2 += interceptCoefficient;
                // The root mean square of one residual is its size: a residual of -4 gives 4.
                result.IndividualRMSEC[n] = (float)Math.Abs(aReferenceValues[n] - testPredictTemp2);
                result.PredictedValues[n] = (float)testPredictTemp2;
                result.ReferenceValues[n] = (float)aReferenceValues[n];
            }


            // Re-run at the chosen count so that cv.Results reflect bestPcCount, not the last count
            // tried in the loop.
            cv.DoCrossValidation(aSourceData, aReferenceValues, bestPcCount);
            // Entry n of cv.Results is paired with source row n, so the loop needs no more results
            // than there are rows.
            result.IndividualRMSECV = new float[cv.Results.Length];
            for (int n = 0; n < cv.Results.Length; ++n)
            {
                CenterSpace.NMath.Core.DoubleMatrix oneRow = new CenterSpace.NMath.Core.DoubleMatrix(1, aSourceData.Cols);
                for (int m = 0; m < aSourceData.Cols; ++m)
                {
                    oneRow[0, m] = aSourceData[n, m];
                }

                // Row n is predicted by a model fitted on the other rows, as its fold was.
                CenterSpace.NMath.Core.DoubleMatrix otherRows = new CenterSpace.NMath.Core.DoubleMatrix(aSourceData.Rows - 1, aSourceData.Cols);
                CenterSpace.NMath.Core.DoubleVector otherValues = new CenterSpace.NMath.Core.DoubleVector(aSourceData.Rows - 1);
                // r < n ? r : r + 1 skips row n: with 4 rows and n = 1 the copies come from rows
                // 0, 2 and 3.
                for (int r = 0; r < otherValues.Length; ++r)
                {
                    otherValues[r] = aReferenceValues[r < n ? r : r + 1];
                    for (int m = 0; m < aSourceData.Cols; ++m)
                    {
                        otherRows[r, m] = aSourceData[r < n ? r : r + 1, m];
                    }
                }
                PLS1 leftOut = new PLS1(new PLS1NipalsAlgorithm());
                leftOut.Calculate(otherRows, otherValues, bestPcCount);

                // CVPredictedValues[n] comes from a model that never saw row n, while
                // IndividualRMSECV[n] is the square root of that fold's reported mean squared
                // error.
                CenterSpace.NMath.Core.DoubleVector predictVec = leftOut.Predict(oneRow);
                result.CVPredictedValues[n] = (float)predictVec[0];

                PLS1CrossValidationResult tempResult = cv.Results[n];
                result.IndividualRMSECV[n] = (float)Math.Sqrt(tempResult.MeanSqrError);
            }

            result.PrincipleComponents = bestPcCount;
            result.InterceptCoefficient = interceptCoefficient;

            // RMSEC and GoodnessOfFit come from an analysis of variance of the full-data fit at
            // bestPcCount, not from the hand-computed residuals above.
            PLS1Anova anova = new PLS1Anova(nipals);



            result.RMSEC = anova.RootMeanSqrErrorPrediction;
            result.RMSECV = cvRMSE;
            result.GoodnessOfFit = anova.CoefficientOfDetermination;
            result.RegressionCoefficients = nipalsSolver.RegressionVector;
            return result;

        }
    }
}
