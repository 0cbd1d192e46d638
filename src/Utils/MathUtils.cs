/*
 * Numeric helpers over plain arrays: two least-squares line fits (GetSlope2 over whole arrays
 * through deviations from the means, LinearRegression over an index range through raw sums), a
 * squared Mahalanobis-style distance built on a private matrix-vector product, point distance, a
 * slope angle, min, max and sample standard deviation. None of the methods checks its input, so
 * the fits need equal-length x and y and at least two distinct x values to give finite results.
 */
using System;
using System.Drawing;

namespace ModelBuilder.Utils
{
    class MathUtils
    {
        private const float Rad2Deg = 57.295776f;
        private const float Deg2Rad = 0.017453292f;
        public class LinearSlope
        {
            public double StandardError = 0;
            public double Slope = 0;
            public double Intercept = 0;
            public double R2 = 0;
        }


        /// <summary>
        /// Fits y = Slope * x + Intercept by least squares; y is read at the indices of x, so it
        /// needs at least x.Length entries. For x {1, 2, 3} and y {2, 4, 6}: means 2 and 4, Ssxx 2,
        /// Ssxy 4, so Slope 2, Intercept 0 and R2 1.
        /// </summary>
        public static LinearSlope GetSlope2(double[] x, double[] y)
        {
            LinearSlope result = new LinearSlope();

            // Calculated as in http://archives.math.utk.edu/visual.calculus/4/statistics.8/index.html
            double dSumX = 0;
            double dSumY = 0;
            double dSumXX = 0;

            for (int n = 0; n < x.Length; ++n)
            {
                dSumX += x[n];
                dSumXX += x[n] * x[n];

                dSumY += y[n];
            }

            // X avergae
            double xhat = dSumX / x.Length;
            // Y average
            double yhat = dSumY / x.Length;

            // Sxx
            double Ssxx = 0;
            double Ssyy = 0;
            double Ssxy = 0;
            for (int n = 0; n < x.Length; ++n)
            {
                Ssxx += (x[n] - xhat) * (x[n] - xhat);
                Ssyy += (y[n] - yhat) * (y[n] - yhat);
                Ssxy += (x[n] - xhat) * (y[n] - yhat);
            }

            // Slope
            double a = Ssxy / Ssxx;
            double aa = yhat - a * xhat;

            int n2 = x.Length;
            double Sse = 0;
            double Sst = 0;
            for (int n = 0; n < x.Length; ++n)
            {
                double yEst = a * x[n] + aa;
                Sse += (yEst - y[n]) * (yEst - y[n]);
                Sst += (yEst - yhat) * (yEst - yhat);
            }
            // R2 is the explained sum of squares over the total; StandardError holds the mean
            // squared residual divided by Ssxx, with no square root taken.
            double R2 = Sst / Ssyy;
            double Sff = Sse / n2;
            double Sa = Sff / Ssxx;

            result.Slope = a;
            result.Intercept = aa;
            result.R2 = R2;
            result.StandardError = Sa;



            return result;
        }

        /// <summary>
        /// Subtracts the reference from the spectrum, multiplies the matrix passed as aCovariance
        /// by that difference d and returns the absolute value of d · (M d); with d {1, 2} and the
        /// identity matrix the result is 5.
        /// </summary>
        public static double SquareMahalanobis(double[] aSpectra, double[] aReferenceValues, double[,] aCovariance)
        {
            double[] tempSpectra = new double[aSpectra.Length];
            for (int s = 0; s < aSpectra.Length; ++s)
            {
                tempSpectra[s] = aSpectra[s] - aReferenceValues[s];
            }

            double[] multiplied = MultipleDoubleArrays(aCovariance, tempSpectra);
            double mahalanobis = 0;
            for (int n = 0; n < tempSpectra.Length; ++n)
            {
                mahalanobis += tempSpectra[n] * multiplied[n];
            }

            return Math.Abs(mahalanobis);
        }
        private static double[] MultipleDoubleArrays(double[,] values, double[] vector)
        {
            // One entry per matrix row: the row times the vector.
            double[] result = new double[values.GetLength(0)];
            // The column count comes from vector.Length, so the matrix needs at least that many
            // columns.
            for (int i = 0; i < result.Length; ++i)
            {
                for (int j = 0; j < vector.Length; ++j)
                    result[i] += values[i, j] * vector[j];
            }
            return result;
        }

        public static double Euclidean(Point p1, Point p2)
        {
            // Point coordinates are ints, so (0, 0) to (3, 4) gives exactly 5.
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        public static float Angle(float x1, float x2)
        {
            // Treats x1 - x2 as the rise over a run of 1 and converts the angle to degrees: a
            // difference of 1 gives 45.
            return (float)Math.Atan2(x1 - x2, 1) * Rad2Deg;
        }

        public static double Min(double[] aList)
        {
            // An empty array returns double.MaxValue; NaN entries never win the comparison and are
            // passed over.
            double nMin = double.MaxValue;
            foreach (double d in aList)
            {
                if (d < nMin)
                {
                    nMin = d;
                }
            }

            return nMin;
        }

        public static double Max(double[] aList)
        {
            // Mirror of Min: an empty array returns double.MinValue, the most negative double.
            double nMax = double.MinValue;
            foreach (double d in aList)
            {
                if (d > nMax)
                {
                    nMax = d;
                }
            }

            return nMax;
        }

        public static float StandardDeviation(float[] num)
        {
            // N * Sum(X^2) - (Sum(X))^2
            // N * (N-1)

            double sum = 0;
            double sumsq = 0;
            for (int i = 0; i < num.Length; i++)
            {
                sum += (double)num[i];
                sumsq += Math.Pow(num[i], 2);

            }

            // Single-pass formula (N*sum(x^2) - (sum x)^2) / (N(N-1)) gives the sample standard
            // deviation, for example 2 for {2, 4, 4, 4, 5, 5, 7, 9}. One element gives 0/0, which
            // is NaN. Rounding can leave top just below 0 for equal values; it counts as 0.
            double top = (double)num.Length * sumsq - Math.Pow(sum, 2);
            double bottom = (double)num.Length;
            float sd = (float)Math.Sqrt(Math.Max(0, top) / (bottom * (bottom - 1)));
            return sd;
        }
        public static double StandardDeviation(double[] num)
        {
            // N * Sum(X^2) - (Sum(X))^2
            // N * (N-1)

            double sum = 0;
            double sumsq = 0;
            for (int i = 0; i < num.Length; i++)
            {
                sum += num[i];
                sumsq += Math.Pow(num[i], 2);

            }
            // Same single-pass sample formula and clamping as the float overload, kept in double
            // precision.
            double top = (double)num.Length * sumsq - Math.Pow(sum, 2);
            double bottom = (double)num.Length;
            double sd = Math.Sqrt(Math.Max(0, top) / (bottom * (bottom - 1)));
            return sd;
        }

        public static void LinearRegression(double[] xVals, double[] yVals,
                                               int inclusiveStart, int exclusiveEnd,
                                               out double rsquared, out double yintercept,
                                               out double slope)
        {
            double sumOfX = 0;
            double sumOfY = 0;
            double sumOfXSq = 0;
            double sumOfYSq = 0;
            double ssX = 0;
            double ssY = 0;
            double sumCodeviates = 0;
            double sCo = 0;
            // Only indices inclusiveStart up to exclusiveEnd - 1 are used; an empty range makes
            // count 0 and every output NaN.
            double count = exclusiveEnd - inclusiveStart;


            for (int ctr = inclusiveStart; ctr < exclusiveEnd; ctr++)
            {
                double x = xVals[ctr];
                double y = yVals[ctr];


                sumCodeviates += x * y;
                sumOfX += x;
                sumOfY += y;
                sumOfXSq += x * x;
                sumOfYSq += y * y;
            }

            ssX = sumOfXSq - ((sumOfX * sumOfX) / count);
            ssY = sumOfYSq - ((sumOfY * sumOfY) / count);



            // Pearson r from raw sums: for x {1, 2, 3} and y {2, 4, 6} the numerator is 3*28 -
            // 6*12 = 12 and the denominator 6*24 = 144, so r = 12/12 = 1 and rsquared 1.
            double RNumerator = (count * sumCodeviates) - (sumOfX * sumOfY);
            double RDenom = (count * sumOfXSq - (sumOfX * sumOfX)) * (count * sumOfYSq - (sumOfY * sumOfY));
            sCo = sumCodeviates - ((sumOfX * sumOfY) / count);

            double meanX = sumOfX / count;
            double meanY = sumOfY / count;

            double dblR = RNumerator / Math.Sqrt(RDenom);

            rsquared = dblR * dblR;
            // The slope is the co-deviation over the x sum of squares, 4 / 2 = 2 in that example,
            // and the intercept 4 - 2*2 = 0 puts the line through the two means.
            yintercept = meanY - ((sCo / ssX) * meanX);
            slope = sCo / ssX;
        }
    }
}
