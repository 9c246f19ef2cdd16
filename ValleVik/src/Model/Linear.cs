using System;

namespace ValleVik.Model
{
    public static class Linear
    {

        /// <summary>
        /// Solves the normal equations AᵀA·x = Aᵀb, so a tall A gives the least-squares fit;
        /// forming AᵀA squares the condition number of A.
        /// </summary>
        public static Vector GaussJordan( Matrix a, Vector b )
        {
            Matrix atr = a.Transpose();
            Matrix ata = atr * a;
            Matrix atb = (Matrix)( atr * b );
            GaussJordan( ata, ata.Rows, atb, 1 );

            return atb.GetColumn( 0 );
        }

        /* This function solves a system of linear equations.
         * A is a square matrix, n X n, of coefficients.
         * B is a matrix, n X m, of known quantities.
         * X is a matrix, n X m, of solutions.  (Returned in B.)
         * Both A and B are destroyed on output. */
        public static void GaussJordan( Matrix A, int n, Matrix B, int m )
        {
            // More unknowns than rows cannot be reduced to a unique solution.
            if( n < A.Columns ) {
                throw new LinearException( "System is underdetermined" );
            }
            if( n != B.Rows || m > B.Columns || m <= 0 ) {
                throw new LinearException( "Dimension mismatch" );
            }

            // Various indicies.
            int icol = -1, irow = -1;

            // Used to hold pivot element.
            double big, dum, pivinv, temp;

            // Keep track of pivot elements
            int[] indxc = new int[n];
            int[] indxr = new int[n];
            int[] ipiv = new int[n];

            // Zero out helper array.
            for( int j = 0; j < n; j ++ ) { ipiv[j] = 0; }

            // Main loop over columns to be reduced.
            for( int i = 0; i < n; i++ ) {

                // Initialize the large element to zero.
                big = 0.0;

                // This is the outer loop to find the pivot element above the diagonal.
                for( int j = 0; j < n; j++ ) {
                    // ipiv[j] == 1 marks a column already used as a pivot; each column may be
                    // chosen exactly once.
                    if( ipiv[j] != 1 ) {

                        // This is the inner loop
                        // to find the large element in the rest of the row.
                        for( int k = 0; k < n; k++ ) {
                            if( ipiv[k] == 0 ) {
                                // Uses >= so a pivot is picked even when every remaining entry is
                                // zero; that zero pivot is then rejected below.
                                if( Math.Abs( A[j, k] ) >= big ) {
                                    big = Math.Abs( A[j, k] );
                                    irow = j;
                                    icol = k;
                                }
                            } else if( ipiv[k] > 1 ) {
                                // A column chosen twice means no independent pivot was left for
                                // it.
                                throw new LinearException( "Singular Matrix" );
                            }
                        }
                    }
                }
                // Rows are swapped but columns are not, so indxr and indxc record where each pivot
                // came from.
                ipiv[icol]++;

                /* We now have the pivot element, so we interchange rows,
                 * if needed, to put the pivot element on the diagonal.
                 * The columns are never interchanged.  That's why we
                 * had to keep track of them.*/
                if( irow != icol ) {
                    for( int l = 0; l < n; l++ ) {
                        temp = A[irow, l];
                        A[irow, l] = A[icol, l];
                        A[icol, l] = temp;
                    }

                    for( int l = 0; l < m; l++ ) {
                        temp = B[irow, l];
                        B[irow, l] = B[icol, l];
                        B[icol, l] = temp;
                    }
                }

                /* Set the indexes so that the order is known.
                 * We also check for a singular matrix. */
                indxr[i] = irow;
                indxc[i] = icol;

                if( A[icol, icol] == 0.0 ) {
                    throw new Exception( "gaussj: Singular Matrix-2" );
                }

                pivinv = 1 / A[icol, icol];
                // Setting the pivot to 1 before scaling leaves pivinv in its place, so A is
                // overwritten with its inverse rather than with the identity.
                A[icol, icol] = 1;

                for( int l = 0; l < n; l++ ) {
                    A[icol, l] *= pivinv;
                }

                for( int l = 0; l < m; l++ ) {
                    B[icol, l] *= pivinv;
                }

                // Reduce the rows
                for( int ll = 0; ll < n; ll++ ) {
                    if( ll != icol ) {
                        dum = A[ll, icol];
                        // Zeroed before the row update so this entry ends as -dum·pivinv, the
                        // matching entry of the inverse.
                        A[ll, icol] = 0;

                        for( int l = 0; l < n; l++ ) {
                            A[ll, l] -= A[icol, l] * dum;
                        }

                        for( int l = 0; l < m; l++ ) {
                            B[ll, l] -= B[icol, l] * dum;
                        }
                    }
                }
            } // End of main loop

            /* UnScramble the solution in the correct order
             * by taking into account columns that were
             * switched for partial pivoting.
             * Solution is in columns of B. */
            for( int l = n - 1; l >= 0; l-- ) {
                if( indxr[l] != indxc[l] ) {
                    for( int k = 0; k < n; k++ ) {
                        temp = A[k, indxr[l]];
                        A[k, indxr[l]] = A[k, indxc[l]];
                        A[k, indxc[l]] = temp;
                    }
                }
            }
        }

        /* This function solves a system of linear equations Ax=b where
         * A is a square upper triangular matrix.
         * Using the method of back substitution. */
        public static Vector BackSub( Matrix a, Vector b )
        {
            if( b.Dim != a.Rows ) {
                throw new LinearException( "Dimension mismatch" );
            }

            // x has one entry per column. When A is wider than tall, only the first Rows entries
            // are solved and the rest stay 0.
            int size = a.Columns;
            Vector x = new Vector( size );

            if( a.Columns > a.Rows ) {
                size = a.Rows;
            }

            for( int i = size - 1; i >= 0; i-- ) {
                double sum = Vector.Dot( Vector.Range( a.GetRow( i ), i + 1, ( ( size - 1 ) - i ) ), Vector.Range( x, i + 1, ( ( size - 1 ) - i ) ) );
                
                // Only the part of row i right of the diagonal is used, with the x values already
                // solved.
                x[i] = ( b[i] - ( sum ) )/a[i,i];
                // A zero diagonal gives 0 for that unknown instead of Infinity or NaN, and the 0
                // then feeds the rows above.
                if( Double.IsInfinity( x[i] ) || Double.IsNaN( x[i] ) ) {
                    x[i] = 0;
                }
            }
            
            return x;
        }

        /* This function solves a system of linear equations Ax=b where
         * A is a square lower triangular matrix.
         * Using the method of forward substitution. */
        public static Vector ForwardSub( Matrix a, Vector b )
        {
            if( b.Dim != a.Rows ) {
                throw new LinearException( "Dimension mismatch" );
            }

            int size = a.Columns;
            Vector x = new Vector( size );

            if( a.Columns > a.Rows ) {
                size = a.Rows;
            }

            for( int i = 0; i < size; i++ ) {
                // Only the part of row i left of the diagonal is used, with the x values already
                // solved.
                double sum = Vector.Dot( Vector.Range( a.GetRow( i ), 0, i ), Vector.Range( x, 0, i ) );

                x[i] = ( b[i] - sum )/a[i,i];
                // A zero diagonal gives 0 for that unknown instead of Infinity or NaN.
                if( Double.IsInfinity( x[i] ) || Double.IsNaN( x[i] ) ) {
                    x[i] = 0;
                }
            }

            return x;
        }

        /// <summary>
        /// Least squares through AᵀA, which is symmetric and positive definite when A has full
        /// column rank.
        /// </summary>
        public static Vector CholeskySolveGen( Matrix a, Vector b )
        {
            Matrix atr = a.Transpose();
            return CholeskySolve( atr * a, atr * b );
        }

        public static Vector CholeskySolve( Matrix a, Vector b )
        {
            Matrix lower = Cholesky( a );
            Matrix LT = lower.Transpose();
            // A = L·Lᵀ, so L·c = b is solved first, then Lᵀ·x = c.
            Vector c = ForwardSub( lower, b );
            Vector x = BackSub( LT, c );
            return x;
        }

        /// <summary>
        /// Returns I - 2vvᵀ/|v|², a symmetric orthogonal reflection; a zero vector gives the
        /// identity.
        /// </summary>
        public static Matrix Householder( Vector x )
        {
            int dim = x.Dim;
            double ns = Vector.Norm( x );
            Matrix Q = Matrix.Identity( dim );
            if( ns > 0.0 ) {
                Vector v = x / Vector.Norm( x );
                Matrix vm = (Matrix)v;
                Matrix vmt = vm.Transpose();
                Q -= vm * vmt * 2.0;
            }
            return Q;
        }

        public static Vector QRSolve( Matrix a, Vector b )
        {
            // Find Q.
            Matrix q = QR(a);

            // Reduce to R.
            Matrix r = q * a;

            // Reduce b.
            Vector vecb = q * b;

            // Solve using the back substitution method for an upper triangular matrix.
            Vector x = BackSub( r, vecb );

            return x;
        }

        public static bool IsPositiveDefinite( Matrix m )
        {
            // Any exception from the factorisation counts as not positive definite, including a
            // non-square matrix.
            try {
                Linear.Cholesky( m );
            } catch {
                return false;
            }
            return true;
        }
        
        public static Matrix Cholesky( Matrix m )
        {
            if( m.Rows != m.Columns ) {
                throw new LinearException( "Matrix is not square!" );
            }
            
            int size = m.Rows;
            
            // Only the lower triangle of m is read; the upper triangle is assumed to mirror it.
            Matrix lower = new Matrix( size );
            
            // Example: m = [[4,2],[2,3]] gives L00 = 2, L10 = 2/2 = 1, L11 = √(3 - 1) = √2.
            for( int j = 0; j < size; j++ ) {
                double sum = 0.0;
                for( int k = 0; k < j; k++ ) {
                    double lkj = lower[j,k];
                    sum += lkj * lkj;
                }
                // A diagonal that is not above the running sum would need the square root of zero
                // or a negative number.
                if( m[j,j] <= sum ) {
                    throw new LinearException( "Matrix is not positive definite!" );
                }
                
                lower[j,j] = Math.Sqrt( m[j,j] - sum );
                for( int i = ( j + 1 ); i < size; i++ ) {
                    sum = 0.0;
                    for( int k = 0; k < j; k++ ) {
                        sum += ( lower[i,k] * lower[j,k] );
                    }
                    
                    lower[i,j] = ( ( m[i,j] - sum ) / lower[j,j] );
                }
            }

            return lower;
        }

        public static Matrix QR( Matrix a )
        {
            int qrlen;
            // A wide matrix needs one fewer reflection, because its last row has nothing below the
            // diagonal to clear.
            if( a.Rows < a.Columns ) {
                qrlen = a.Rows - 1;
            } else {
                qrlen = a.Columns;
            }

            int dims = a.Rows;
            Matrix q = Matrix.Identity( dims );

            for( int k = 0; k < qrlen; k++ ) {

                Vector x = a.GetColumn( k );
                // Takes the part of column k from the diagonal down, which the reflection reduces.
                x = Vector.Range( x, k, x.Length - ( k ) );
                double ns = Vector.Norm( x );

                if( x[0] < 0.0 ) {
                    ns = -ns;
                }

                // The reflection maps x onto ns·e0, clearing column k below the diagonal.
                Vector v = x - ns * Vector.Unit( x.Dim, 0 );
                // Embedded at offset k so rows and columns before k are left untouched.
                Matrix qi = Matrix.Expand(Householder( v ),k,k);

                // q gathers the product of reflections, so q·a is upper triangular; QRSolve relies
                // on that.
                q = qi * q;
                a = qi * a;
            }
            return q;
        }
    }
}
