/*
 * Dense rectangular matrix of doubles with indexer access and multiplication; its size is fixed
 * when it is constructed.
 */
using System;

namespace GNSSBase.MathAlgorithm
{
    /// <summary>
    /// 简单矩阵 (行, 列), 供坐标微分变换使用
    /// </summary>
    public class Matrix
    {
        private readonly double[,] data;

        public Matrix(int rows, int cols)
        {
            data = new double[rows, cols];
        }

        private int Rows { get { return data.GetLength(0); } }
        private int Columns { get { return data.GetLength(1); } }

        public double this[int i, int j]
        {
            get { return data[i, j]; }
            set { data[i, j] = value; }
        }

        /// <summary>
        /// Each cell of the result is the dot product of a row of a with a column of b; a 2×3 times
        /// a 3×1 gives a new 2×1.
        /// </summary>
        public static Matrix operator *(Matrix a, Matrix b)
        {
            // The inner dimensions must agree, otherwise the product is undefined.
            if (a.Columns != b.Rows) throw new ArgumentException("Matrix dimensions do not match");
            Matrix m = new Matrix(a.Rows, b.Columns);
            for (int i = 0; i < a.Rows; i++)
                for (int j = 0; j < b.Columns; j++)
                {
                    double s = 0;
                    for (int k = 0; k < a.Columns; k++) s += a[i, k] * b[k, j];
                    m[i, j] = s;
                }
            return m;
        }
    }
}
