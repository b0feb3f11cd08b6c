namespace GNSSBase.MathAlgorithm.LAMBDA
{
    /// <summary>
    /// Eigenvalue decomposition.
    /// </summary>
    public interface IEigenvalueDecomposition
    {
        /// <summary>
        /// Returns the real part of the eigenvalues.
        /// </summary>
        double[] RealEigenvalues { get; }

        /// <summary>
        /// Returns the imaginary part of the eigenvalues.
        /// </summary>
        double[] ImaginaryEigenvalues { get; }

        /// <summary>
        /// Returns the eigenvector matrix.
        /// </summary>
        IMatrix EigenvectorMatrix { get; }

        /// <summary>
        /// Returns the block diagonal eigenvalue matrix.
        /// </summary>
        /// <remarks>
        /// Lower part of the diagonal from the return value of this property is the imaginary
        /// part of the eigenvalues, and upper part of the diagonal is
        /// the real part of the eigenvalues.
        /// </remarks>
        IMatrix DiagonalMatrix { get; }
    }
}
