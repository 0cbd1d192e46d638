// Stand-in for NMath's PLS1 cross-validation: fits a PLS1 model on all rows outside each testing
// subset and measures its squared error on the rows inside it.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// Splits the rows of A into testing subsets.
    /// </summary>
    public interface ICrossValidationSubsets
    {
        Subset[] GetTestingSubsets(DoubleMatrix A, DoubleMatrix y);
    }

    /// <summary>
    /// One testing subset per row.
    /// </summary>
    public class LeaveOneOutSubsets : ICrossValidationSubsets
    {
        public Subset[] GetTestingSubsets(DoubleMatrix A, DoubleMatrix y)
        {
            Subset[] subsets = new Subset[A.Rows];
            for (int i = 0; i < A.Rows; i++)
                subsets[i] = new Subset(new int[] { i });
            return subsets;
        }
    }

    public class PLS1CrossValidationResult
    {
        internal PLS1CrossValidationResult(double meanSqrError)
        {
            MeanSqrError = meanSqrError;
        }

        /// <summary>Mean squared prediction error over the subset's rows.</summary>
        public double MeanSqrError { get; private set; }
    }

    public class PLS1CrossValidation
    {
        private readonly IPLS1Calc calculator;
        private readonly ICrossValidationSubsets subsets;

        public PLS1CrossValidation(IPLS1Calc calc, ICrossValidationSubsets subsets)
        {
            calculator = calc;
            this.subsets = subsets;
            Results = new PLS1CrossValidationResult[0];
        }

        /// <summary>One result per testing subset, in the subsets' order.</summary>
        public PLS1CrossValidationResult[] Results { get; private set; }

        /// <summary>Mean squared error over all left-out predictions.</summary>
        public double AverageMeanSqrError { get; private set; }

        /// <summary>False when any training part could not be fitted.</summary>
        public bool IsGood { get; private set; }

        /// <summary>The model fitted on the last training part.</summary>
        public PLS1 Calculator { get; private set; }

        public void DoCrossValidation(DoubleMatrix X, DoubleVector y, int components)
        {
            DoubleMatrix yMatrix = new DoubleMatrix(y.Length, 1);
            for (int i = 0; i < y.Length; i++)
                yMatrix[i, 0] = y[i];
            Subset[] testing = subsets.GetTestingSubsets(X, yMatrix);
            Results = new PLS1CrossValidationResult[testing.Length];
            IsGood = testing.Length > 0;
            double total = 0;
            int count = 0;
            for (int s = 0; s < testing.Length; s++)
            {
                Subset test = testing[s];
                int[] training = new int[X.Rows - test.Length];
                int t = 0;
                for (int i = 0; i < X.Rows; i++)
                    if (Array.IndexOf(test.Indices, i) < 0)
                        training[t++] = i;

                PLS1 model = new PLS1(calculator);
                model.Calculate(RowsOf(X, training), RowsOf(y, training), components);
                IsGood &= model.IsGood;
                DoubleVector predicted = model.Predict(RowsOf(X, test.Indices));
                double sum = 0;
                for (int j = 0; j < test.Length; j++)
                    sum += (y[test[j]] - predicted[j]) * (y[test[j]] - predicted[j]);
                Results[s] = new PLS1CrossValidationResult(sum / test.Length);
                total += sum;
                count += test.Length;
                Calculator = model;
            }
            AverageMeanSqrError = total / count;
        }

        private static DoubleMatrix RowsOf(DoubleMatrix X, int[] rows)
        {
            DoubleMatrix result = new DoubleMatrix(rows.Length, X.Cols);
            for (int i = 0; i < rows.Length; i++)
                for (int j = 0; j < X.Cols; j++)
                    result[i, j] = X[rows[i], j];
            return result;
        }

        private static DoubleVector RowsOf(DoubleVector y, int[] rows)
        {
            DoubleVector result = new DoubleVector(rows.Length);
            for (int i = 0; i < rows.Length; i++)
                result[i] = y[rows[i]];
            return result;
        }
    }
}
