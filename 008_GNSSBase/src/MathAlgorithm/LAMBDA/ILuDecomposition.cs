namespace GNSSBase.MathAlgorithm.LAMBDA
{
    /// <summary>
    /// LU decomposition.
    /// </summary>
    public interface ILuDecomposition
    {
        /// <summary>
        /// Returns true if matrix is nonsingular; otherwise returns false.
        /// </summary>
        bool IsNonSingular { get;}

        /// <summary>
        /// Determinant.
        /// </summary>
        double Determinant { get; }

        /// <summary>
        /// Returns the lower triangular factor (L).
        /// </summary>
        IMatrix LowerTriangularFactor { get;}

        /// <summary>
        /// Returns the upper triangular factor (U).
        /// </summary>
        IMatrix UpperTriangularFactor { get;}

        /// <summary>
        /// Returns the pivot permutation vector as double.
        /// </summary>
        double[] PivotPermutationVector { get;}

        /// <summary>
        /// Find solution, if A is invertable.
        /// </summary>
        /// <param name="rhs"> Right Part.</param>
        /// <returns> Solution of X.</returns>
        IMatrix Solve(IMatrix rhs);
    }
}
