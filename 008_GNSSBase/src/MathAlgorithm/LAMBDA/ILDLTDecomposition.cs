namespace GNSSBase.MathAlgorithm.LAMBDA
{
    /// <summary>
    /// Uses LDLT decomposition for solving a matrix.
    /// </summary>
    /// <remarks>
    /// We take a basis A represent of A(IMatrix) as A = LDLT, L is a unit lower
    /// triangular and D is a diagonal matrix with nonnegative diagonal entries(aka digonal matrix).
    /// This decomposition can be used to convert linear equation systems A * X = B into
    /// linear equation systems L * Y = B, D * Z = Y , LT * X = Z, which are easier to solve.
    /// </remarks>
    public interface ILDLTDecomposition
    {
        /// <summary>
        /// Solve A * X = B
        /// </summary>
        /// <param name="rhs"> B</param>
        /// <returns> X</returns>
        IMatrix Solve(IMatrix rhs);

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
        IMatrix LeftTriangularFactor { get;}

        /// <summary>
        ///  Returns diagonal factor (D).
        /// </summary>
        IMatrix DiagonalFactor { get; }
    }
}
