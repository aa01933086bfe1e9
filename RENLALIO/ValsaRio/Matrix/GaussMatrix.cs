using System;

namespace RENLALIO.ValsaRio.Matrix
{
    /// <summary>
    /// Solves linear systems by Gaussian elimination with scaled partial pivoting, and inverts
    /// matrices by cofactors.
    /// </summary>
    public static class GaussMatrix
    {
        /// <summary>
        /// A pivot whose size relative to its row's largest entry falls below this value is treated
        /// as singular.
        /// </summary>
        private const double MATRIX_TOL = 1.0E-012;

        /// <summary>
        /// Solve a linear matrix with two or more variables. All data are passed 
        /// via parameters. A vector stores the answers to each variable.
        /// </summary>
        /// <param name="matrix">
        /// Matrix with two or more variables.
        /// </param>
        /// <param name="num">
        /// Number of variables in the matrix.
        /// </param>
        /// <param name="vector">
        /// Vector to store the answers for each variable in the matrix.
        /// </param>
        /// <returns>
        /// Returns true in case a value was found for all variables in the
        /// matrix. False in case its not possible to solve the matrix.
        /// </returns>
        public static bool Solve(ref double[,] matrix, int num, ref double[] vector)
        {

            // matrix and vector are overwritten. On success vector holds the solution; on failure
            // both may be partly modified.
            int i, k, j;
            double[] biggest_val = new double[num];
            double[] x = new double[num];

            for (i = 0; i < num; i++)
            {
                biggest_val[i] = Math.Abs(matrix[i, 0]);
                for (j = 1; j < num; j++)
                    if (Math.Abs(matrix[i, j]) > biggest_val[i])
                        biggest_val[i] = Math.Abs(matrix[i, j]);
                // An all-zero row makes the system singular. It would also cause division by zero
                // in the pivot scaling.
                if (biggest_val[i] == 0.0)
                {
                    biggest_val = null;
                    x = null;
                    return false;
                }
            }

            for (i = 0; i < num - 1; i++)
            {
                // Swaps in the row with the largest pivot relative to its own row maximum, which
                // limits round-off growth.
                if (!GaussPivot(ref matrix, num, ref vector, biggest_val, i))
                {
                    biggest_val = null;
                    x = null;
                    return false;
                }
                if ((Math.Abs(matrix[i, i] / biggest_val[i])) < MATRIX_TOL)
                {
                    biggest_val = null;
                    x = null;
                    return false;
                }
                for (j = i + 1; j < num; j++)
                {
                    double xmult = matrix[j, i] / matrix[i, i];
                    // Only columns to the right of i are updated. The entries below the diagonal
                    // are left stale and are never read again.
                    for (k = i + 1; k < num; k++)
                        matrix[j, k] -= xmult * matrix[i, k];
                    vector[j] -= xmult * vector[i];
                }
            }

            // The last pivot is never examined inside the loop, so it is checked here.
            if ((Math.Abs(matrix[num - 1, num - 1] / biggest_val[num - 1])) < MATRIX_TOL)
            {
                biggest_val = null;
                x = null;
                return false;
            }

            // Back substitution runs from the last row upward.
            x[num - 1] = vector[num - 1] / matrix[num - 1, num - 1];

            for (i = num - 2; i >= 0; i--)
            {
                double sum = 0.0;
                for (j = i + 1; j < num; j++)
                    sum = sum + matrix[i, j] * x[j];
                x[i] = (vector[i] - sum) / matrix[i, i];
            }

            for (i = 0; i < num; i++)
                vector[i] = x[i];
            biggest_val = null;
            x = null;
            return true;
        }

        /// <summary>
        /// Gauss pivot of a given matrix with parameters passed.
        /// </summary>
        /// <param name="matrix">
        /// 2D matrix.
        /// </param>
        /// <param name="num">
        /// Number of variables in the matrix [m,n] where
        /// m indicate the number of variables and also the current row
        /// in the matrix.
        /// </param>
        /// <param name="vector">
        /// Array with the numerical values for each variable in the
        /// matrix.
        /// </param>
        /// <param name="biggest_val">
        /// Value.
        /// </param>
        /// <param name="row">
        /// Row index in the matrix.
        /// </param>
        /// <returns>
        /// Return ok even if nothing was done, and false in case its
        /// impossible to perform pivot on the given matrix.
        /// </returns>
        private static bool GaussPivot(ref double[,] matrix, int num, ref double[] vector,
                                double[] biggest_val, int row)
        {
            int i, j;
            int pivot_row;
            double pivot_val, nval;

            if (matrix == null) return (false);
            if (vector == null) return (false);
            if (row >= num) return (false);

            pivot_row = row;
            pivot_val = Math.Abs(matrix[row, row] / biggest_val[row]);

            for (i = row + 1; i < num; i++)
            {
                nval = Math.Abs(matrix[i, row] / biggest_val[i]);
                if (nval > pivot_val)
                {
                    pivot_val = nval;
                    pivot_row = i;
                }
            }

            if (pivot_row != row)
            {
                // Columns left of row are stale elimination leftovers and do not need swapping.
                for (j = row; j < num; j++)
                {
                    nval = matrix[pivot_row, j];
                    matrix[pivot_row, j] = matrix[row, j];
                    matrix[row, j] = nval;
                }

                nval = vector[pivot_row];
                vector[pivot_row] = vector[row];
                vector[row] = nval;

                // biggest_val moves with its row so the scaling stays matched to that row.
                nval = biggest_val[pivot_row];
                biggest_val[pivot_row] = biggest_val[row];
                biggest_val[row] = nval;
            }
            return (true);
        }

        /// <summary>
        /// Return the inverse of the matrix A. This solution is 
        /// based on the inverse matrix by cofactors.
        /// </summary>
        /// <param name="A">
        /// Matrix
        /// </param>
        /// <returns>
        /// Returns the inverse matrix
        /// </returns>

        public static double[,] Inverse(double[,] A)
        {
            int size = A.GetLength(0);
            double[,] result = new double[size, size];
            double det = Determinant(A);
            if (det == 0) return null;

            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    int ii, jj, i1, j1;
                    double[,] C = new double[size - 1, size - 1];

                    // Creating the adjunct matrix and the cofactor

                    for (i1 = 0; i1 < size - 1; i1++)
                    {
                        if (i1 < i)
                            ii = i1;
                        else ii = (i1 + 1);
                        for (j1 = 0; j1 < size - 1; j1++)
                        {
                            if (j1 < j)
                                jj = j1;
                            else jj = (j1 + 1);
                            // Filling C transposed, with rows and columns swapped, gives the
                            // adjugate entry directly, so no separate transpose is needed.
                            C[j1, i1] = A[jj, ii];
                        }
                    }

                    // Disjoint matrix (Adj(A)) according the formulae 
                    // A^-1 = 1/det(A) * (Adj(A))
                    // where
                    // (Adj(A))= adjunct matrix
                    // (again) Adj(A)= Disj(A)^T (transpose)
                    // (again again) det(Disj(A))=(-1)^(i+1+j+1) * det(C)
                    // Determinant of the cofactor matrix
                    double det_C;

                    // The sign of the cofactor is (-1)^(i+j). norm is a whole number exactly when
                    // i + j is even.
                    double norm = ((double)j + 1 + i + 1)/2;
                    if (norm == System.Math.Round(norm)) det_C = 1f;
                    else det_C = -1f;
                    result[i, j] = Determinant(C) * det_C / det;
                }
            }
            return result;
        }

        /// <summary>
        /// Calculate and return the determinant of the matrix A.
        /// </summary>
        /// <param name="A">
        /// Square matrix
        /// </param>
        /// <returns>
        /// Determinant value
        /// </returns>
        public static double Determinant(double[,] A)
        {
            double det = 0f;
            int n = A.GetLength(0);

            // simple case. Determinant of a 1d matrix
            if (n == 1)
            {
                return A[0, 0];
            }

            // Cofactor expansion along the first row.

            double m = 1;
            // Laplace expansion along row 0. m alternates +1, -1 for each column, including
            // columns that are skipped.
            for (int i = 0; i < n; i++)
            {
                // only non-zero terms contribute
                if (A[0, i] != 0.0)
                {
                    double[,] B = new double[n - 1, n - 1];
                    {
                        // minor without the first row and column i
                        int ii;
                        for (int j = 0; j < n - 1; j++)
                        {
                            if (j < i)
                                ii = j;
                            else ii = (j + 1);

                            for (int k = 0; k < n - 1; k++)
                            {
                                // B is built transposed. This is fine because a matrix and its
                                // transpose have the same determinant.
                                B[k, j] = A[k + 1, ii];
                            }
                        }
                    }

                    det += A[0, i] * m * Determinant(B);
                }
                m = -m; // m has alternating sign
            }
            return det;
        }

    }
}
