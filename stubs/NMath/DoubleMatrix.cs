// Stand-in for NMath's DoubleMatrix: a dense rows x cols matrix of doubles.
namespace CenterSpace.NMath.Core
{
    public class DoubleMatrix
    {
        private readonly double[,] data;

        public DoubleMatrix(int rows, int cols)
        {
            data = new double[rows, cols];
        }

        public int Rows
        {
            get { return data.GetLength(0); }
        }

        public int Cols
        {
            get { return data.GetLength(1); }
        }

        public double this[int row, int col]
        {
            get { return data[row, col]; }
            set { data[row, col] = value; }
        }
    }
}
