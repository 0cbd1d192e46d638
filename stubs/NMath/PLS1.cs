// Stand-in for NMath's PLS1 (partial least squares with one response): the NIPALS calculator,
// the model with its means, and the fit statistics on the training data.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// Fits PLS1 on mean-centred data.
    /// </summary>
    public interface IPLS1Calc
    {
        /// <summary>Regression vector of the last fit (one entry per column).</summary>
        DoubleVector RegressionVector { get; }

        /// <summary>X scores of the last fit, rows x components.</summary>
        DoubleMatrix Scores { get; }

        /// <summary>Fits centred X and y; false when the data do not carry that many components.</summary>
        bool Calculate(DoubleMatrix X, DoubleVector y, int components);
    }

    public class PLS1NipalsAlgorithm : IPLS1Calc
    {
        public DoubleVector RegressionVector { get; private set; }

        public DoubleMatrix Scores { get; private set; }

        public bool Calculate(DoubleMatrix X, DoubleVector y, int components)
        {
            int n = X.Rows, m = X.Cols, k = components;
            RegressionVector = new DoubleVector(m);
            Scores = new DoubleMatrix(n, Math.Max(k, 0));
            for (int j = 0; j < m; j++)
                RegressionVector[j] = double.NaN;
            if (k < 1 || k >= n)
                return false;

            double[,] e = new double[n, m];
            double[] f = y.ToArray();
            double xss = 0, yss = 0;
            for (int i = 0; i < n; i++)
            {
                yss += f[i] * f[i];
                for (int j = 0; j < m; j++)
                {
                    e[i, j] = X[i, j];
                    xss += e[i, j] * e[i, j];
                }
            }

            double[][] w = new double[k][];
            double[][] p = new double[k][];
            double[] q = new double[k];
            for (int a = 0; a < k; a++)
            {
                // w = E'f / |E'f|
                w[a] = new double[m];
                double wn = 0;
                for (int j = 0; j < m; j++)
                {
                    for (int i = 0; i < n; i++)
                        w[a][j] += e[i, j] * f[i];
                    wn += w[a][j] * w[a][j];
                }
                wn = Math.Sqrt(wn);
                if (!(wn > 1e-10 * Math.Sqrt(xss * yss)))
                    return false;
                for (int j = 0; j < m; j++)
                    w[a][j] /= wn;

                // t = E w
                double[] t = new double[n];
                double tt = 0, ft = 0;
                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < m; j++)
                        t[i] += e[i, j] * w[a][j];
                    tt += t[i] * t[i];
                    ft += f[i] * t[i];
                }
                if (!(tt > 1e-20 * xss))
                    return false;

                // p = E't / t't, q = f't / t't, then deflate E and f.
                p[a] = new double[m];
                for (int j = 0; j < m; j++)
                {
                    for (int i = 0; i < n; i++)
                        p[a][j] += e[i, j] * t[i];
                    p[a][j] /= tt;
                }
                q[a] = ft / tt;
                for (int i = 0; i < n; i++)
                {
                    Scores[i, a] = t[i];
                    f[i] -= q[a] * t[i];
                    for (int j = 0; j < m; j++)
                        e[i, j] -= t[i] * p[a][j];
                }
            }

            // b = W (P'W)^-1 q; P'W is upper triangular.
            double[] c = new double[k];
            for (int a = k - 1; a >= 0; a--)
            {
                double s = q[a];
                for (int b = a + 1; b < k; b++)
                    s -= Dot(p[a], w[b]) * c[b];
                c[a] = s / Dot(p[a], w[a]);
            }
            bool finite = true;
            for (int j = 0; j < m; j++)
            {
                double v = 0;
                for (int a = 0; a < k; a++)
                    v += w[a][j] * c[a];
                RegressionVector[j] = v;
                finite &= !double.IsNaN(v) && !double.IsInfinity(v);
            }
            return finite;
        }

        private static double Dot(double[] u, double[] v)
        {
            double s = 0;
            for (int i = 0; i < u.Length; i++)
                s += u[i] * v[i];
            return s;
        }
    }

    /// <summary>
    /// A PLS1 model: centres X and y, fits them with the calculator and predicts
    /// ymean + (x - xmean)·b.
    /// </summary>
    public class PLS1
    {
        private readonly IPLS1Calc calculator;
        private double[] xMean = new double[0];
        private double yMean = double.NaN;
        private DoubleVector b = new DoubleVector(0);

        public PLS1(IPLS1Calc calculator)
        {
            this.calculator = calculator;
        }

        public IPLS1Calc Calculator
        {
            get { return calculator; }
        }

        public bool IsGood { get; private set; }

        internal DoubleMatrix TrainingX { get; private set; }

        internal DoubleVector TrainingY { get; private set; }

        public void Calculate(DoubleMatrix X, DoubleVector y, int components)
        {
            int n = X.Rows, m = X.Cols;
            TrainingX = X;
            TrainingY = y;
            xMean = new double[m];
            yMean = 0;
            for (int i = 0; i < n; i++)
            {
                yMean += y[i] / n;
                for (int j = 0; j < m; j++)
                    xMean[j] += X[i, j] / n;
            }
            DoubleMatrix xc = new DoubleMatrix(n, m);
            DoubleVector yc = new DoubleVector(n);
            for (int i = 0; i < n; i++)
            {
                yc[i] = y[i] - yMean;
                for (int j = 0; j < m; j++)
                    xc[i, j] = X[i, j] - xMean[j];
            }
            IsGood = calculator.Calculate(xc, yc, components);
            b = calculator.RegressionVector;
        }

        public double Predict(DoubleVector x)
        {
            double v = yMean;
            for (int j = 0; j < b.Length; j++)
                v += (x[j] - xMean[j]) * b[j];
            return v;
        }

        public DoubleVector Predict(DoubleMatrix X)
        {
            DoubleVector result = new DoubleVector(X.Rows);
            for (int i = 0; i < X.Rows; i++)
            {
                double v = yMean;
                for (int j = 0; j < b.Length; j++)
                    v += (X[i, j] - xMean[j]) * b[j];
                result[i] = v;
            }
            return result;
        }
    }

    /// <summary>
    /// Fit statistics of a PLS1 model on its own training data.
    /// </summary>
    public class PLS1Anova
    {
        public PLS1Anova(PLS1 pls)
        {
            DoubleVector y = pls.TrainingY;
            DoubleVector predicted = pls.Predict(pls.TrainingX);
            int n = y.Length;
            double mean = 0, ssRes = 0, ssTot = 0;
            for (int i = 0; i < n; i++)
                mean += y[i] / n;
            for (int i = 0; i < n; i++)
            {
                ssRes += (y[i] - predicted[i]) * (y[i] - predicted[i]);
                ssTot += (y[i] - mean) * (y[i] - mean);
            }
            RootMeanSqrErrorPrediction = Math.Sqrt(ssRes / n);
            CoefficientOfDetermination = 1 - ssRes / ssTot;
        }

        public double RootMeanSqrErrorPrediction { get; private set; }

        public double CoefficientOfDetermination { get; private set; }
    }
}
