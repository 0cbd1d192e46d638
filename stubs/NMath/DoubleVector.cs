// Stand-in for NMath's DoubleVector: a fixed-length vector of doubles.
namespace CenterSpace.NMath.Core
{
    public class DoubleVector
    {
        private readonly double[] data;

        public DoubleVector(int length)
        {
            data = new double[length];
        }

        /// <summary>Copies the values.</summary>
        public DoubleVector(double[] values)
        {
            data = (double[])values.Clone();
        }

        public int Length
        {
            get { return data.Length; }
        }

        public double this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }

        /// <summary>Returns a copy of the values.</summary>
        public double[] ToArray()
        {
            return (double[])data.Clone();
        }
    }
}
