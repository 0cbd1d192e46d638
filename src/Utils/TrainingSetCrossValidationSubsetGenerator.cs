using System;
using System.Linq;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;

namespace ModelBuilder.Utils
{
    /// <summary>
    /// Cross-validation subsets that leave out one specimen at a time: all rows of a specimen (its
    /// Min, Mid and Max temperature spectra) are left out together.
    /// </summary>
    public class TrainingSetCrossValidationSubsetGenerator : ICrossValidationSubsets
    {
        private int[] specimenIds;

        /// <param name="aSpecimenIds">The specimen number of each row of the data.</param>
        public TrainingSetCrossValidationSubsetGenerator(int[] aSpecimenIds)
        {
            specimenIds = aSpecimenIds;
        }

        /// <summary>
        /// One subset per specimen, in order of first appearance, holding the indices of its rows.
        /// </summary>
        public Subset[] GetTestingSubsets(DoubleMatrix A, DoubleMatrix y)
        {
            return specimenIds.Distinct().Select(id =>
                new Subset(Enumerable.Range(0, specimenIds.Length).Where(row => specimenIds[row] == id).ToArray())).ToArray();
        }
    }
}
