namespace GNSSBase.MathAlgorithm.LAMBDA
{
    /// <summary>
    /// Uses LTDL decomposition for solving a matrix.
    /// </summary>
    public interface ILTDLDecomposition
    {
        /// <summary>
        /// Returns true if and only if A(the matrix to be decomposed) is positive definite.
        /// </summary>
        bool IsPositiveDefinite { get; }

        /// <summary>
        /// Returns true if and only if A(the matrix to be decomposed) is symmetric.
        /// </summary>
        bool IsSymmetric { get; }

        /// <summary>
        /// Returns left triangular factor (L).
        /// </summary>
        IMatrix LeftTriangularFactor { get; }

        /// <summary>
        /// Returns diagonal factor (D).
        /// </summary>
        IMatrix DiagonalFactor { get; }
    }
}
