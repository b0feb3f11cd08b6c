/*
 * Finds the ncands integer vectors closest to a real-valued float vector, measured by a metric
 * built from its covariance matrix, following the steps of the well-known LAMBDA integer
 * least-squares method. Solve drives the pipeline. It strips the integer parts, then calls
 * decorrel to factor and decorrelate the covariance into an integer transform Z, a transformed
 * vector z and reduced factors L and D. ChiStart then picks a search radius from those factors,
 * and lsearch enumerates candidates in the transformed space. Solve maps the candidates back
 * through the inverse of Z and restores the stripped integer parts. MAX, MIN, Sort and INV are
 * small helpers; every method is static and none shares state.
 */
using System;

namespace GNSSBase.MathAlgorithm.LAMBDA
{
    public class LAMBDA
    {
        /// <summary>
        /// Returns the dot product and throws when the lengths differ, so two empty arrays give 0.
        /// </summary>
        public static double InterProduct(double[] a, double[] b)
        {
            double result = 0;
            if (a.GetLength(0) != b.GetLength(0))
                throw new Exception("长度不同，无法求内积！");
            for (int ii = 0; ii < a.GetLength(0); ii++)
                result += a[ii] * b[ii];
            return result;
        }
        /// <summary>
        /// Same dot product, but b is read as a column vector: only column 0 is used, and b's row
        /// count must equal a's length.
        /// </summary>
        public static double InterProduct(double[] a, double[,] b)
        {
            double result = 0;
            if (a.GetLength(0) != b.GetLength(0))
                throw new Exception("长度不同，无法求内积！");
            for (int ii = 0; ii < a.GetLength(0); ii++)
                result += a[ii] * b[ii, 0];
            return result;
        }
        /// <summary>
        /// Takes L and D from the matrix library's LTDL decomposition of Qa and reduces them in
        /// place with integer Gauss steps and adjacent swaps, recording each step in Z0, which
        /// starts as the identity. L and D are returned in reduced form for ChiStart and lsearch. Z
        /// is the rounded inverse of Z0's transpose, Qz is Z^T Qa Z and z is Z^T a.
        /// </summary>
        public static void decorrel(double[] a, double[,] Qa, out double[,] Qz, out int[,] Z, out double[,] L, out double[] D, out double[] z)
        {
            int i, j, k;
            k = Qa.GetLength(0);
            int[,] Z0 = new int[k, k];
            for (i = 0; i < k; i++)
            {
                Z0[i, i] = 1;
            }

            // i1 limits Gauss reduction: at first every column from k-2 down is reduced, and after
            // a swap at j1 only columns j1 and below are reduced on the next sweep.
            int i1 = k - 2;
            // j doubles as a flag, where 1 means a swap happened and a new sweep must start. The
            // Gauss loop also reuses j as its counter and leaves it at k, which is at least 2
            // whenever that loop runs.
            j = 1;
            int j1 = 0;
            IMatrix Q = new Matrix(Qa);
            var LTDL = Q.GetLTDLDecomposition();
            L = LTDL.LeftTriangularFactor.Array;
            D = new double[LTDL.DiagonalFactor.Rows];
            for (i = 0; i < D.Length; i++)
            {
                D[i] = LTDL.DiagonalFactor[i, i];
            }
            L = LTDL.LeftTriangularFactor.Array;
            Qz = new double[k, k];
            Z = new int[k, k];
            z = new double[k];

            double[,] E;
            IMatrix J;

            while (j == 1)
            {
                // Each sweep walks j1 from k-2 down to 0 and stops at the first swap.
                j1 = k - 1;                  //last column
                j = 0;
                while (j != 1 && j1 > 0)
                {
                    j1 = j1 - 1;
                    if (j1 <= i1)
                    {
                        //*计算高斯变换矩阵
                        for (j = j1 + 1; j < k; j++)
                        {
                            // Mu is L[j,j1] rounded to the nearest integer, with halves going to
                            // even, so 2.5 gives 2. Subtracting Mu times column j from column j1
                            // shrinks L[j,j1] when L has a unit diagonal, and Z0 receives the
                            // matching integer column update.
                            int Mu = (int)Math.Round(L[j, j1]);
                            if (Mu != 0)
                            {
                                for (i = j; i < k; i++)
                                {
                                    L[i, j1] = L[i, j1] - Mu * L[i, j];
                                }
                                for (i = 0; i < k; i++)
                                {
                                    Z0[i, j] = Z0[i, j] + Mu * Z0[i, j1];
                                }
                            }
                        }
                    }
                    // z1 is what D[j1+1] would become after swapping the pair j1, j1+1; the swap
                    // is made only when that lowers D[j1+1].
                    double z1 = D[j1] + L[j1 + 1, j1] * L[j1 + 1, j1] * D[j1 + 1];
                    //*永久交换
                    if (z1 < D[j1 + 1])
                    {
                        // Example: D[j1]=1, D[j1+1]=4, L[j1+1,j1]=0.5 give z1=2, lam=1 and
                        // eta=0.5, so the new D[j1] is 2 and the new D[j1+1] is 2. The product
                        // D[j1]*D[j1+1] stays 4.
                        double lam = D[j1 + 1] * L[j1 + 1, j1] / z1;
                        double eta = D[j1] / z1;
                        D[j1] = eta * D[j1 + 1];
                        D[j1 + 1] = z1;
                        // v holds the new row j1 values so that the old row j1 is still readable
                        // while row j1+1 is recombined with lam and eta.
                        double[] v = new double[j1];
                        for (i = 0; i <= j1 - 1; i++)
                        {
                            v[i] = L[j1 + 1, i] - L[j1 + 1, j1] * L[j1, i];
                            L[j1 + 1, i] = lam * L[j1 + 1, i] + eta * L[j1, i];
                            L[j1, i] = v[i];
                        }
                        L[j1 + 1, j1] = lam;
                        // Below the pair, columns j1 and j1+1 of L are exchanged, and then the
                        // same columns of Z0; v is reused as scratch and sized k so both loops
                        // fit.
                        v = new double[k];
                        for (i = j1 + 2; i < k; i++)
                        {
                            v[i] = L[i, j1];
                            L[i, j1] = L[i, j1 + 1];
                            L[i, j1 + 1] = v[i];
                        }

                        for (i = 0; i < k; i++)
                        {
                            v[i] = Z0[i, j1];
                            Z0[i, j1] = Z0[i, j1 + 1];
                            // The int cast is exact here because v only holds values copied from
                            // Z0.
                            Z0[i, j1 + 1] = (int)v[i];
                        }
                        // Records the swap position and raises the flag so the outer loop sweeps
                        // again; the loop ends after a sweep with no swap.
                        i1 = j1;
                        j = 1;
                    }
                }
            }
            IMatrix Z0Matrix = new Matrix(Z0);
            // Z0 was built by column operations, so Z comes from inverting its transpose. Rounding
            // removes floating error from the inverse, which is integer when Z0 has determinant
            // ±1.
            E = Z0Matrix.Transpose().Inverse.Array;
            for (int ii = 0; ii < E.GetLength(0); ii++)
            {
                for (int jj = 0; jj < E.GetLength(1); jj++)
                {
                    Z[ii, jj] = (int)Math.Round(E[ii, jj]);
                }
            }
            J = new Matrix(Z);
            // Qz = Z^T Qa Z and z = Z^T a are the decorrelated covariance and float vector that
            // the search works in.
            Qz = J.Transpose().Multiply(Q).Multiply(J).Array;
            var z1111 = J.Transpose().Array;
            for (i = 0; i < z1111.GetLength(0); i++)
            {
                z[i] = 0;
                for (j = 0; j < z1111.GetLength(1); j++)
                {
                    z[i] += z1111[i, j] * a[j];
                }
            }
        }
        /// <summary>
        /// Returns the squared search radius for lsearch. When at most ne+1 candidates are wanted,
        /// it measures ne+1 trial integer vectors against the float vector; otherwise it derives
        /// the radius from the volume of the search ellipsoid.
        /// </summary>
        public static double ChiStart(double[] d_decorrel, double[,] l_decorrel, double[] a_decorrel, int ncands)
        {
            int i, j;
            int ne = a_decorrel.GetLength(0);

            double[] a = new double[ne];
            double[] b = new double[ne];
            double Chi2 = 0;
            //*初始搜索半径
            if (ncands <= (ne + 1))
            {
                double[] chistart = new double[ne + 1];
                // j = -1 rounds every entry sequentially, and each j >= 0 pushes entry j one unit
                // off instead, which gives ne+1 trial vectors.
                for (j = ne - 1; j >= -1; j--)
                {
                    for (i = 0; i < a_decorrel.GetLength(0); i++)
                    {
                        a[i] = a_decorrel[i];
                        b[i] = a_decorrel[i];
                    }
                    // Entries are fixed from last to first, and s corrects entry i by the rounding
                    // already applied to the entries after it. The k = i term is zero because a[i]
                    // and b[i] are still equal there.
                    for (i = ne - 1; i >= 0; i--)
                    {
                        double s = 0;
                        for (int k = ne - 1; k >= i; k--)
                        {
                            s = s + l_decorrel[k, i] * (a[k] - b[k]);
                        }
                        a[i] = a[i] - s;
                        if (i == j)
                        {
                            // With no correction the entry becomes round(b[i]+1). Otherwise it is
                            // moved one unit in the direction of the correction, where b[i] still
                            // holds the unrounded input: a[i]=2.3 and b[i]=2.1 give round(3.3)=3.
                            if (a[i] == b[i])
                            {
                                b[i] = Math.Round(b[i] + 1);
                            }
                            else
                            {
                                b[i] = Math.Round(a[i] + Math.Sign(a[i] - b[i]));
                            }
                        }
                        else
                        {
                            b[i] = Math.Round(a[i]);
                        }
                    }
                    // a_ is the input minus the trial vector. Its squared norm uses the inverse of
                    // L^T D L and goes into chistart[j+1], so j = -1 fills slot 0.
                    double[,] a_ = new double[b.GetLength(0), 1];
                    for (i = 0; i < a_.GetLength(0); i++)
                    {
                        a_[i, 0] = a_decorrel[i] - b[i];
                    }
                    IMatrix l_d = new Matrix(l_decorrel);

                    double[,] DD = new double[d_decorrel.GetLength(0), d_decorrel.GetLength(0)];
                    for (int ii = 0; ii < d_decorrel.GetLength(0); ii++)
                    {
                        DD[ii, ii] = d_decorrel[ii];
                    }
                    IMatrix d1 = new Matrix(DD);
                    double[] aa = new double[ne];
                    var SI = l_d.Transpose().Multiply(d1).Multiply(l_d).Inverse.Array;
                    for (i = 0; i < SI.GetLength(0); i++)
                    {
                        aa[i] = 0;
                        for (int jj = 0; jj < SI.GetLength(1); jj++)
                        {
                            aa[i] += a_[jj, 0] * SI[i, jj];
                        }
                    }
                    chistart[j + 1] = InterProduct(aa, a_);
                }
                // Sort returns the norms in ascending order, and the ncands-th smallest plus 0.001
                // keeps at least that many trial vectors inside the radius. For example, norms
                // 0.4, 1.1, 2.0 with ncands = 2 give 1.101.
                Chi2 = Sort(chistart)[ncands - 1] + 0.001;
            }
            else
            {
                // alpha[n] is the volume of the n-dimensional unit ball (2, pi, 4pi/3, ...), built
                // by its two-step recurrence. The array is sized ncands+1, which exceeds ne in
                // this branch.
                double[] alpha = new double[ncands + 1];
                alpha[1] = 2;
                alpha[2] = Math.PI;
                for (int i1 = 3; i1 <= ne; i1++)
                {
                    alpha[i1] = (2 * Math.PI * alpha[i1 - 2]) / i1;
                }
                // The product of D scales the unit-ball volume to the ellipsoid, and Chi2 is
                // chosen so that the volume is about ncands, enlarged by a factor of 1.5.
                double s = 1;  //模糊空间体积
                for (i = 0; i < d_decorrel.GetLength(0); i++)
                {
                    s *= d_decorrel[i];
                }
                double s1 = (2d / ne);
                Chi2 = 1.5d * Math.Pow(ncands / Math.Sqrt(s * alpha[ne]), s1);
            }
            return Chi2;
        }
        /// <summary>
        /// Depth-first enumeration of integer vectors inside the ellipsoid of squared radius Chi2
        /// around afloat, working from the last index down to index 0. It keeps the ncands
        /// candidates with the smallest squared norm, one per column of afixed, and finally sorts
        /// them in ascending order of sqnorm.
        /// </summary>
        public static void lsearch(double[] afloat, double[,] L,
                            double[] D, double Chi2, int ncands
                            , out double[,] afixed, out double[] sqnorm)
        {
            int ne = afloat.GetLength(0);
            // E is the inverse of the lower-triangular L. It turns the offsets already chosen at
            // later indices into the conditional shift S_p at the current index.
            INV(L, out var E);
            double[] l_d = new double[ne];
            for (int i = 0; i < D.GetLength(0); i++)
            {
                l_d[i] = 1 / D[i];
            }
            double[] S = new double[ne + 1];
            S[ne] = Chi2;
            double[] dist = new double[ne + 1];
            double[] zb = new double[ne];
            // zb[i] = D[i]/D[i+1] rescales the remaining radius from level i+1 to level i, and
            // zb[ne-1] = D[ne-1] starts it at the last index.
            for (int i = 0; i < ne - 1; i++)
            {
                zb[i] = l_d[i + 1] / l_d[i];
            }
            zb[ne - 1] = 1 / l_d[ne - 1];

            // e5 means an upper level could still be incremented, e4 means that happened at the
            // top level, and e6 means the top level is exhausted and the search ends.
            bool e4 = false;
            bool e5 = false;
            bool e6 = false;
            // imax is the last filled candidate slot, with -1 meaning none yet.
            int imax = -1;
            int k = 0;
            k = ne;
            int k1 = ne;
            //----------整形估计
            afixed = new double[ne, ncands];
            sqnorm = new double[ncands];
            double[] S_p = new double[ne];
            double[] achi_s = new double[ne];
            double[] inta = new double[ne];
            double Si = 0;
            double y = 0;
            double dist_k = 0;
            //while
            while (e6 == false)
            {
                k--;
                // After backtracking, only achi_s[k+1] has grown by one, so S_p[k] grows by
                // E[k+1,k]; on a fresh descent it is summed in full.
                if (k1 <= k)
                {
                    S_p[k] = S_p[k] + E[k + 1, k];
                }
                else
                {
                    S_p[k] = 0;
                    for (int e = k + 1; e < ne; e++)
                    {
                        S_p[k] = S_p[k] + E[e, k] * achi_s[e];
                    }
                }
                k1 = k;
                // S[k] is the rescaled radius left after the levels above. Si is the half-width of
                // the interval allowed for achi_s[k] around -S_p[k].
                S[k] = (S[k + 1] - dist[k + 1]) * zb[k];
                Si = Math.Sqrt(S[k]);
                y = afloat[k] - Si - S_p[k];
                // achi_s[k] is the candidate integer's offset from afloat[k] at the interval's
                // lower edge. For example, afloat 0.3, Si 1 and S_p 0 give ceil(-0.7)-0.3 = -0.3,
                // which is integer 0.
                achi_s[k] = Math.Ceiling(y) - afloat[k];
                //if
                if (achi_s[k] > (Si - S_p[k]))
                {
                    e4 = false;
                    e5 = false;
                    //while
                    while (e5 == false && k < (ne - 1))
                    {
                        k++;
                        if (achi_s[k] < inta[k])
                        {
                            achi_s[k] = achi_s[k] + 1;
                            dist[k] = (achi_s[k] + S_p[k]) * (achi_s[k] + S_p[k]);
                            e5 = true;
                            if (k == (ne - 1))
                            {
                                e4 = true;
                            }
                        }
                    }
                    if (k == (ne - 1) && e4 == false)
                    {
                        e6 = true;
                    }
                }
                else
                {
                    // inta[k] is the upper edge minus one, so the test achi_s < inta admits
                    // exactly the steps that stay inside. dist[k] shrinks the radius for the level
                    // below.
                    inta[k] = Si - S_p[k] - 1;
                    dist[k] = (achi_s[k] + S_p[k]) * (achi_s[k] + S_p[k]);
                }
                if (k == 0)
                {
                    // At level 0 every offset in the interval is a full candidate, and dist_k is
                    // its squared norm. inta[0] is raised by one so that the <= test uses the real
                    // upper edge.
                    dist_k = Chi2 - ((S[0] - dist[0]) * l_d[0]);
                    inta[0] = inta[0] + 1;
                    while (achi_s[0] <= inta[0])
                    {
                        // The first ncands candidates fill free slots; after that, each new
                        // candidate replaces the current worst only if it is strictly smaller.
                        if (imax < (ncands - 1))
                        {
                            imax = imax + 1;
                            for (int i = 0; i < ne; i++)
                            {
                                afixed[i, imax] = achi_s[i] + afloat[i];
                            }
                            sqnorm[imax] = dist_k;
                        }
                        else
                        {
                            MAX(sqnorm, out var _, out var MAX0);
                            if (dist_k < sqnorm[MAX0])
                            {
                                for (int i = 0; i < ne; i++)
                                {
                                    afixed[i, MAX0] = achi_s[i] + afloat[i];
                                }
                                sqnorm[MAX0] = dist_k;
                            }
                        }
                        // Raising achi_s[0] by one turns x^2 into (x+1)^2 with x =
                        // achi_s[0]+S_p[0], so the norm grows by (2x+1)/D[0]. For example, x=0.5
                        // and D[0]=2 add 1.
                        dist_k += (2 * (achi_s[0] + S_p[0]) + 1) * l_d[0];
                        achi_s[0] = achi_s[0] + 1;
                    }
                    // Level 0 is exhausted, so the search backtracks exactly as it does for an
                    // empty interval.
                    e4 = false;
                    e5 = false;
                    //while
                    while (e5 == false && k < (ne - 1))
                    {
                        k++;
                        if (achi_s[k] < inta[k])
                        {
                            achi_s[k] = achi_s[k] + 1;
                            dist[k] = (achi_s[k] + S_p[k]) * (achi_s[k] + S_p[k]);
                            e5 = true;
                            if (k == (ne - 1))
                            {
                                e4 = true;
                            }
                        }
                    }
                    if (k == (ne - 1) && e4 == false)
                    {
                        e6 = true;
                    }
                }
            }
            //---------
            double[] tempsqnorm = new double[sqnorm.GetLength(0)];
            // Selection sort by sqnorm: MIN skips entries already set to MaxValue, so each pass
            // moves the next smallest norm and its afixed column.
            double[,] tempafixed = new double[afixed.GetLength(0), afixed.GetLength(1)];
            int minpos = 0;
            for (int i = 0; i < sqnorm.GetLength(0); i++)
            {
                minpos = MIN(sqnorm);
                tempsqnorm[i] = sqnorm[minpos];
                sqnorm[minpos] = double.MaxValue;
                for (int j = 0; j < afixed.GetLength(0); j++)
                {
                    tempafixed[j, i] = afixed[j, minpos];
                }
            }
            sqnorm = tempsqnorm;
            afixed = tempafixed;
        }
        /// <summary>
        /// Returns the largest value and its index. Ties go to the later index because of &gt;=,
        /// and l must be non-empty.
        /// </summary>
        public static void MAX(double[] l, out double maxnorm, out int ipos)
        {
            maxnorm = l[0];
            ipos = 0;
            for (int i = 1; i < l.GetLength(0); i++)
            {
                if (l[i] >= maxnorm)
                {
                    maxnorm = l[i];
                    ipos = i;
                }
            }
        }
        /// <summary>
        /// Returns the index of the smallest value that is not double.MaxValue, which marks entries
        /// already taken. Ties go to the later index, and 0 comes back when every entry is
        /// MaxValue.
        /// </summary>
        public static int MIN(double[] l)
        {
            double minnorm = l[0];
            int ipos = 0;
            for (int i = 0; i < l.GetLength(0); i++)
            {
                if ((l[i] <= minnorm) && (l[i] != double.MaxValue))
                {
                    minnorm = l[i];
                    ipos = i;
                }
            }
            return ipos;
        }
        /// <summary>
        /// Inverts lower-triangular L by forward substitution, row by row. Each X[i,j] uses only
        /// earlier rows of X, and the upper triangle stays zero.
        /// </summary>
        public static void INV(double [,] L,out double[,] X)
        {
            int n1, n2;
            n1 = L.GetLength(0);
            n2 = L.GetLength(1);
            double[,] A = new double[n1, n2];
            X = A;
            double s;
            for (int i = 0; i <= L.GetLength(0) - 1; i++)
            {
                for (int j = 0; j <= i - 1; j++)
                {
                    s = 0;
                    for (int ii = j; ii <= i - 1; ii++)
                    {
                        s = s + L[i, ii] * X[ii, j];
                    }
                    X[i, j] = -s / L[i, i];
                }
                X[i, i] = 1 / L[i, i];
            }
        }
        /// <summary>
        /// Returns a new ascending copy and overwrites the input array with double.MaxValue as its
        /// entries are taken.
        /// </summary>
        public static double[] Sort(double[] array)
        {
            double[] array1 = new double[array.GetLength(0)];
            for (int i = 0; i < array.GetLength(0); i++)
            {
                int MIN0 = MIN(array);
                array1[i] = array[MIN0];
                array[MIN0] = double.MaxValue;
            }
            return array1;
        }

        public static void Solve(double[] afloat, double[,] Qa, int ncands, out double[,] afixed, out double[] sqnorm, out double[,] Qz, out int[,] Z)
        {
            double[] a = new double[afloat.GetLength(0)];
            for (int i = 0; i < afloat.GetLength(0); i++)
            {
                // The int cast truncates toward zero, so 3.7 splits into 3 and 0.7, and -2.4 into
                // -2 and -0.4; the search works on the fractional parts only.
                a[i] = (int)afloat[i];
                afloat[i] = afloat[i] - a[i];
            }
            decorrel(afloat, Qa, out Qz, out Z, out var L, out var D, out var z);
            var Chi2 = ChiStart(D, L, z, ncands);
            lsearch(z, L, D, Chi2, ncands, out afixed, out sqnorm);
            // G = (afixed^T Z^-1)^T = Z^-T afixed maps each candidate column back from the
            // decorrelated space.
            IMatrix Z1 = new Matrix(afixed);
            IMatrix Z2 = new Matrix(Z);
            var result = Z1.Transpose().Multiply(Z2.Inverse).Transpose();
            double[,] G = result.Array;
            for (int i = 0; i < afixed.GetLength(1); i++)
            {
                for (int j = 0; j < afixed.GetLength(0); j++)
                {
                    // Adds back the stripped integer part and rounds to the nearest integer,
                    // halves to even, so afixed holds whole numbers stored as doubles.
                    afixed[j, i] = Convert.ToInt32(G[j, i] + a[j]);
                }
            }
            // Restores the caller's afloat, which was reduced to fractional parts above.
            for (int i = 0; i < G.GetLength(0); i++)
            {
                afloat[i] = afloat[i] + a[i];
            }
        }
    }
}
