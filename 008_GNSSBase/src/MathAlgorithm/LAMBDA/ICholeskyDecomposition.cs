namespace GNSSBase.MathAlgorithm.LAMBDA
{
    /// <summary>
    /// Uses Cholesky decomposition for solving a matrix.
    /// </summary>
    public interface ICholeskyDecomposition
    {
        /// <summary>
        /// Returns solution of the given system A * X = B.
        /// </summary>
        /// <param name="rhs"> B</param>
        /// <returns> Solution X.</returns>
        IMatrix Solve(IMatrix rhs);

        /// <summary>
        /// Returns true if and only if A(the given matrix to be decomposed) is positive definite.
        /// </summary>
        bool IsPositiveDefinite { get;}

        /// <summary>
        /// Returns true if and only if A(the given matrix to be decomposed) is symmetric.
        /// </summary>
        bool IsSymmetric { get;}

        /// <summary>
        ///  Return left triangular factor of A.
        /// </summary>
        IMatrix LeftTriangularFactor { get;}
    }
}
