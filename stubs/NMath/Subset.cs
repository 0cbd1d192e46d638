// Stand-in for NMath's Subset: the row indices of one cross-validation testing part.
namespace CenterSpace.NMath.Core
{
    public class Subset
    {
        private readonly int[] indices;

        public Subset(int[] indices)
        {
            this.indices = indices;
        }

        public int Length
        {
            get { return indices.Length; }
        }

        public int[] Indices
        {
            get { return indices; }
        }

        public int this[int i]
        {
            get { return indices[i]; }
        }
    }
}
