using System;
using System.Text;

namespace ValleVik
{
    using Model;
	using System.IO;

	public class Matrix
    {
        /// <summary>
        /// Determinant magnitude below which a matrix is considered singular.
        /// </summary>
        const double MATRIX_INVERSE_EPSILON=1e-7;
        /// <summary>
        /// A matrix is represented as a 2D 
        /// double array
        /// </summary>        
        private double[,] values;

        /// <summary>
        /// Default constructor, creates an empty matrix
        /// </summary>
        public Matrix()
        {
            values = new double[0, 0];
        }
        
        /// <summary>
        /// Creates an zeroed matrix of dimension (m,n)
        /// </summary>
        /// <param name="m">Rows</param>
        /// <param name="n">Columns</param>
        public Matrix(int m, int n)
        {
            // Both m and n may be zero, which gives an empty matrix that the loops simply skip.
            values = new double[m, n];
        }
        /// <summary>
        /// Creates a square matrix of zeroes with dimension
        /// (n,n)
        /// </summary>
        /// <param name="n">Dimension</param>
        public Matrix(int n) : this(n,n)
        {
        }
        /// <summary>
        /// Copies the given matrix into a new
        /// matrix.
        /// </summary>
        /// <param name="a">Matrix to be copied</param>
        public Matrix(Matrix a) : this(a.Rows,a.Columns)
        {
            // This is an element-wise copy, so the new matrix shares no storage with a.
            for (int i=0;i<Rows;i++)
                for (int j=0;j<Columns;j++)
                    this[i,j]=a[i,j];
        }

        public virtual double this[int n,int m]
        {
            get
            {
                return values[n,m];
            }
            set
            {
                values[n,m]=value;
            }
        }
        public  IntLimits Dim
        {
            get 
            {
                int[] l={values.GetLength(0),values.GetLength(1)};
                return new IntLimits(l);
            }

        }
        /// <summary>
        /// The number of rows in the matrix
        /// </summary>
        public virtual int Rows
        {
            get
            {
                return values.GetLength(0);
            }
        }
        /// <summary>
        /// The number of columns in the matrix
        /// </summary>       
        public virtual int Columns
        {
            get
            {
                return values.GetLength(1);
            }
        }
        /// <summary>
        /// Returns if this matrix is square and n-by-n
        /// <returns> True if square and n-by-n</returns>
        /// </summary>
        public bool IsSquare(int n)
        {   
            // This is true only when the matrix is square and its size is exactly n.
            return ((this.Columns==Rows) && (n==Columns));
        }
        /// <summary>
        /// Sets every element of this matrix to c.
        /// </summary>
        public void Fill(double c)
        {
            for (int j=0;j<Columns;j++)
                for (int i=0;i<Rows;i++)
                    this[i,j] = c;
        }
        /// <summary>
        /// Returns the transpose of this matrix
        /// </summary>
        public Matrix Transpose()
        {
            Matrix a = new Matrix(Columns, Rows);

            for(int i=0;i<Rows;i++)
                for (int j=0;j<Columns;j++)
                    a[j,i] = this[i,j];
            return a;
        }
        /// <summary>
        /// Adds two matrices. The matrices must be of the same dimension to be added.
        /// </summary>
        /// <param name="a">Matrix to add</param>
        /// <param name="b">Matrix to add</param>
        /// <returns>The sum of Matrix a and Matrix b</returns>
        public static Matrix operator+(Matrix a, Matrix b)
        {

            int m = a.values.GetLength(0);
            int n = a.values.GetLength(1);
            if ((b.values.GetLength(0) != m )||
                (b.values.GetLength(1) != n))
                    throw new ArgumentException();
            Matrix d = new Matrix(m,n);
            for (int i=0;i<m;i++)
                for(int j=0;j<n;j++)
                    d[i,j]=a[i,j]+b[i,j];
            return d;          
        }
        /// <summary>
        /// Subtracts two matrices. The matrices must be of the same dimension to be subtracted.
        /// </summary>
        /// <param name="a">The matrix to be subtracted from</param>
        /// <param name="b">The subtracter</param>
        /// <returns>The difference a-b</returns>
        /// <exception cref="ArgumentException">If the matrices are not the same dimension</exception>
        public static Matrix operator-(Matrix a, Matrix b)
        {

            int m = a.values.GetLength(0);
            int n = a.values.GetLength(1);
            if ((b.values.GetLength(0) != m )||
                (b.values.GetLength(1) != n))
                    throw new ArgumentException("Matrix sizes do not match");
            Matrix d = new Matrix(m,n);
            for (int i=0;i<m;i++)
                for(int j=0;j<n;j++)
                    d[i,j]=a[i,j]-b[i,j];
            return d;          
        }        
        /// <summary>
        /// Multiplies two matrices. The number of columns in a
        /// must equal the number of rows in b.
        /// </summary>
        /// <param name="a">Matrix to multiply by</param>
        /// <param name="b">Matrix to be multiplied</param>
        /// <returns>The product (a*b)</returns>
        /// <exception cref="ArgumentException">Thrown when the dimensions do not permit matrix multiplication.</exception>
        public static Matrix operator*(Matrix a, Matrix b)
        {
            if (b.Rows != a.Columns)
                throw new ArgumentException("Dimension mismatch");
            
            Matrix c = new Matrix(a.Rows,b.Columns);
            for (int i=0; i<a.Rows; i++)
            {
                for (int j=0;j<b.Columns;j++)
                {
                    c[i,j] =0.0;
                    for (int k=0;k<a.Columns;k++)
                        c[i,j] += a[i,k]*b[k,j];
                }
            }
            return c;
        }
        /// <summary>
        /// Multiplies the vector by the matrix
        /// </summary>
        /// <param name="a">Matrix to be multiplied</param>
        /// <param name="v">Vector to multiply by</param>
        /// <returns>The product (v*a)</returns>
        /// <exception cref="ArgumentException">Thrown when the dimensions do not permit matrix multiplication.</exception>
        public static Vector operator*(Vector v, Matrix a)
        {
            if (v.Dim != a.Rows)
                throw new ArgumentException("Dimension mismatch");

            Vector r = new Vector(a.Columns);
            for (int i=0;i<r.Dim;i++)
                r[i] = Vector.Dot(v,a.GetColumn(i));
            return r;
        }
        /// <summary>
        /// Multiplies the matrix by the vector
        /// </summary>
        /// <param name="a">Matrix to multiply by</param>
        /// <param name="v">Vector to be multiplied</param>
        /// <exception cref="ArgumentException">Thrown when the dimensions do not permit matrix multiplication.</exception>
        /// <returns>The product (a*v)</returns>
        public static Vector operator*(Matrix a, Vector v)
        {
            if (v.Dim != a.Columns)
                throw new ArgumentException("Dimension mismatch");

            Vector r = new Vector(a.Rows);
            for (int i=0;i<r.Dim;i++)
                r[i]=Vector.Dot(v,a.GetRow(i));
            return r;
        }
        /// <summary>
        /// Multiplies a matrix by a scalar
        /// </summary>
        /// <param name="a">Matrix to multiply by</param>
        /// <param name="b">Constant to multiply by</param>
        /// <returns> a scaled matrix</returns>
        public static Matrix operator*(Matrix a, double b)
        {
            int m = a.values.GetLength(0);
            int n = a.values.GetLength(1);
            Matrix d = new Matrix(m,n);
            for (int i=0;i<m;i++)
                for(int j=0;j<n;j++)
                    d[i,j]= a[i,j]*b;
            return d;              
        }
        /// <summary>
        /// Implements commutativity
        /// </summary>
        /// <param name="a">Function Matrix</param>
        /// <param name="b">Scaling Factor</param>
        /// <returns>a scaled matrix</returns>
        public static Matrix operator *(double b, Matrix a)
        {
            return a*b;
        }

        /// <summary>
        /// Divides the matrix a by the scalar b.
        /// </summary>
        /// <param name="a">Matrix to divide</param>
        /// <param name="b">Scalar</param>
        /// <exception cref="DivideByZeroException">If the scalar is zero</exception>
        /// <returns>a/b</returns>
        public static Matrix operator/(Matrix a, double b)
        {
            if (b==0)
                throw new DivideByZeroException();    		
                	
            // Division becomes multiplication by the reciprocal. The results can differ from true
            // division in the last bit.
            return a*(1/b);
        }
        /// <summary>
        /// Converts a double[] array to a column matrix
        /// </summary>
        /// <param name="v">A one dimensional double array</param>
        /// <returns>A (n,1) matrix</returns>
        public static implicit operator Matrix(double[] v)
        {
            Matrix a = new Matrix(v.Length,1);
            for (int i=0;i<v.Length;i++)
                a[i,0] = v[i];
            return a;
        }
        /// <summary>
        /// Converts a vector to a column matrix
        /// </summary>
        /// <param name="v">Vector</param>
        /// <returns>A (n,1) matrix</returns>
        public static implicit operator Matrix(Vector v)
        {
            Matrix a = new Matrix(v.Dim,1);
            for (int i=0;i<v.Dim;i++)
                a[i,0] = v[i];
            return a;
        }
        /// <summary>
        /// Generates a string representation of the matrix
        /// </summary>
        /// <returns>One bracketed line per row</returns>
        public string MakeString()
        {
            StringBuilder sb = new StringBuilder();

            for (int i=0;i<Rows;i++)
            {
                sb.Append("[");
                for (int j=0;j<Columns;j++)
                    sb.AppendFormat(" {0} ",this[i,j]);
                sb.AppendLine("]");
            }
            return sb.ToString();
        }        
        /// <summary>
        /// Sets column c equal to vector v
        /// </summary>
        /// <param name="c">Index of the column</param>
        /// <param name="v">The column</param>
        public void SetColumn(int c, Vector v)
        {
            // These plain Exception throws are not ArgumentException, so callers catching by type
            // must use Exception.
            if (c>=Columns || c<0)
                throw new Exception("Column index " + c + " out of bounds [0," + (Columns-1) + "]");
            if (v.Length != Rows )
               throw new Exception("Vector length  " + v.Length +" must be equal to number of rows "+Rows);

            for (int i=0;i<v.Length;i++)
                this[i,c]=v[i];
        }
        /// <summary>
        /// Retrieves column c
        /// </summary>
        /// <param name="c">Column index</param>
        public Vector GetColumn(int c)
        {
            if (c>=Columns || c<0)
                throw new Exception("Column index " + c + " out of bounds [0," + (Columns-1) + "]");

            Vector v = new Vector(Rows);
            for (int i=0;i<v.Length;i++)
                v[i]=this[i,c];

            return v;
        }
        /// <summary>
        /// Sets row r equal to vector v
        /// </summary>
        /// <param name="r">Index of the row</param>
        /// <param name="v">The row</param>
        public void SetRow(int r, Vector v)
        {
            if (r >= Rows || r < 0)
                throw new Exception("Row index " + r + " out of bounds [0," + (Rows-1) + "]");
            if (v.Length != Columns )
                throw new Exception("Vector length  " + v.Length +" must be equal to number of columns "+Columns);
            for (int i=0; i<v.Length;i++)
                this[r,i] = v[i];            
        }
        /// <summary>
        /// Retrieves row r
        /// </summary>
        public Vector GetRow(int r)
        {
            if (r >= Rows || r < 0)
                throw new Exception("Row index " + r + " out of bounds [0," + (Rows-1) + "]");
            
            Vector v = new Vector(Columns);
            for (int i=0;i<v.Length;i++)
                v[i]=this[r,i];
            
            return v;            
        }
        
        public override string ToString()
        {
            return ToString("");
        }
        /// <summary>
        /// prints the text to the TextWriter, which can be the
        /// Console.Out 
        /// </summary>
        /// <param name="writer">Target writer</param>
        public void PrintAsString(TextWriter writer)
        {
            for (int i = 0; i < Rows; i++)
            {
                writer.Write("[");
                if (Columns>0)
                    writer.Write(values[i, 0]);
                for (int j=1;j<Columns;j++)
                    writer.Write(" " + values[i, j]);
                writer.Write("]\n");
            }
        }
        /// <summary>
        /// Returns the matrix as a string with each 
        /// value printed as format.
        /// </summary>
        /// <param name="format">C formatting string</param>
        /// <returns>string representation</returns>
        public string ToString(string format)
        {
            //returns the matrix as a string
            string r="";
            for (int i=0;i<Rows;i++)
            {
                Vector v = GetRow(i);
                // Repeated string concatenation makes this quadratic in the number of rows.
                r =  r + v.ToString(format)+"\n";
            }
            return r;
        }
        /// <summary>
        /// Copies the matrix a into this matrix,
        /// replacing its dimensions and values.
        /// </summary>
        /// <param name="a">Matrix to copy from</param>
        public void Copy(Matrix a)
        {
            values = new double[a.Rows,a.Columns];
            for (int i=0;i<a.Rows;i++)
                for (int j=0;j<a.Columns;j++)
                    values[i,j]=a[i,j];
        }

        /// <summary>
        /// Returns the subset of matrix a starting at start row, start column
        /// and ending at the end row, end column in a new matrix.        
        /// </summary>
        /// <param name="a">Matrix to grab the sub matrix from</param>
        /// <param name="sr">Start row</param>
        /// <param name="sc">Start column</param>
        /// <param name="er">End row</param>
        /// <param name="ec">End column</param>
        /// <exception cref="ArgumentException">End and start indices should not exceed matrix bounds.</exception> 
        /// <returns>A submatrix</returns>
        public static Matrix SubMatrix(Matrix a, int sr, int sc, int er, int ec)
        {
            if ((sr >er) || (sc>ec) || (sr<0) || (sc<0) || (ec>=a.Columns) 
                || (er>=a.Rows))
                throw new ArgumentException("Index out of bounds");

            int m = er-sr+1;
            int n = ec-sc+1;
            Matrix sub = new Matrix(m,n);

            for (int i=0;i<sub.Rows;i++)
            {
                for (int j=0;j<sub.Columns;j++)
                    sub[i,j]=a[i+sr,j+sc];
            }
            return sub;
        }
        /// <summary>
        /// Creates an identity matrix of dimension (n,n).
        /// An identity matrix is square, all of its diagonal entries
        /// are 1, and all other entries are 0.
        /// </summary>
        /// <param name="n">Dimension of the square matrix</param>
        /// <returns>An identity matrix</returns>
        public static Matrix Identity(int n)
        {
            Matrix id = new Matrix(n);
            for (int i=0;i<n;i++)
                id[i,i]=1;
            return id;
        }

        /// <summary>
        /// Expands the given matrix by m rows and n columns placed
        /// before the original ones; the new entries take identity values.
        /// </summary>
        /// <param name="a">Matrix to expand</param>
        /// <param name="m">Rows to add</param>
        /// <param name="n">Columns to add</param>
        /// <returns>The expanded matrix</returns>
        public static Matrix Expand(Matrix a, int m, int n)
        {
            // The first m rows and first n columns get identity values, taken on the full expanded
            // indices. The original sits in the lower-right block.
            Matrix b = new Matrix(a.Rows + m, a.Columns + n);
            for (int i=0; i < b.Rows; i++)
                for (int j=0;j<b.Columns;j++)
                {
                    if ((i <m) || (j<n))
                        b[i,j]= (i == j)?1:0;
                    else
                        b[i,j]=a[i-m,j-n];
                }
            return b;
        }
        
        /// <summary>
        /// Reorders covar in place so fitted parameters move into their own indices and unfitted
        /// ones keep zero cross terms. ma is the total parameter count and isFitted is indexed
        /// 0..ma-1. The first mfit rows and columns must hold the fitted block on entry.
        /// </summary>
        public static void CovarianceSort(Matrix covar, int ma, bool[] isFitted)
        {
            int mfit = 0;
            foreach (bool b in isFitted)
                if (b)
                    mfit++;
            // mfit counts the true flags, so it can never be negative. This check only limits it
            // to ma.
            if (!(0 <= mfit && mfit <= ma))
                throw new Exception("!(0 <= mfit && mfit <= ma)");
            if (covar.IsSquare(isFitted.Length - 1))
                throw new Exception("");
            // Rows and columns from mfit up to ma belong to unfitted parameters. Their
            // off-diagonal entries are cleared symmetrically before the swaps move them.
            for (int i=mfit; i<ma; i++)
		    {
			    for (int j=0; j<i; j++) 
				    covar[i,j] = covar[j,i] = 0.0;
		    }
            // k walks down through the compact fitted block while j walks down through the full
            // index range. For example, with ma=3 and fitted flags {true,false,true}, mfit is 2
            // and k starts at 1. j=2 swaps index 1 with 2, then j=0 swaps 0 with 0.
            int k = mfit-1;
		    for (int j=ma-1; j>=0; j--) 
		    {
			    if (isFitted[j])
			    {
                    // Swapping both the column and the row keeps the matrix symmetric. Swapping
                    // only one would mix variances with covariances.
                    for (int x = 0; x < ma; x++)
                    {
                        double temp = covar[x, k];
                        covar[x, k] = covar[x, j];
                        covar[x, j] = temp;
                    }
				
                    for (int y = 0; y < ma; y++)
                    {
                        double temp = covar[k, y];
                        covar[k, y] = covar[j, y];
                        covar[j, y] = temp;
                    }
				    k--;
			    }
		    }
        }
        /// <summary>
        /// Inverts this matrix in place by calculating its inversion
        /// with LU decomposition.
        /// <exception cref="JALTETORException">If the matrix is singular</exception>
        /// </summary>
        public void Invert()
        {            
            Matrix temp  = Inverse(this);
            // Copy replaces the backing array, so any matrix previously obtained from this one is
            // unaffected.
            Copy(temp);           
        }
        /// <summary>
        /// Performs LU decomposition on the A matrix and records the
        /// transformation in the P matrix.
        /// </summary>
        /// <param name="A">Matrix to perform LU decomposition on</param>
        /// <param name="P">Matrix that records the rows that have been transformed</param>
        /// <returns> 
        /// The row parity, necessary if a linear solution needs to be performed afterwards
        /// </returns>
        public static int LUDecomposition(ref Matrix A, ref Matrix P)
        {
            // P is a single column where P[i,0] holds the physical row of A that acts as logical
            // row i. Rows are never moved in A itself, and the indices are stored as doubles and
            // cast back to int.
            int i, j, k, n=A.Columns;
            int pivotrow;
            double temp, pivotelem, element;
            int parity=0;

            //initialize permutation matrix to row i = row j.
            for (i=0;i<n;i++)
                P[i,0]=i;
            for (k=0;k<n;k++)
            {
                // Partial pivoting picks the largest magnitude in column k among the logical rows
                // not yet eliminated. This limits growth of rounding error.
                for (i=k, pivotrow=k, pivotelem=0.0; i < n; i++)
                {
                    element= Math.Abs(A[(int)P[i,0],k]);
                    if ( element > pivotelem) 
                    {               
                        pivotelem = element;                        
                        pivotrow=i;
                    }
                }
                // parity counts row swaps. An odd count flips the sign of the determinant.
                if (k!=pivotrow)
                {
                    parity++;
                    temp=P[k,0];
                    P[k,0]=P[pivotrow,0];
                    P[pivotrow,0]=temp;    
                }
				//if the pivot element is on the diagonal and is zero, the matrix is singular
				//return -1 to flag this. 
                if (A[(int)P[k,0],k]==0.0)	
                    return -1;

                //perform the division on remaining rows
                for (i=k+1;i<n;i++)
                {
                    // The multiplier is stored in place of the eliminated entry. A then holds L
                    // below the diagonal (unit diagonal implied) and U on and above it, all in
                    // permuted row order.
                    A[(int)P[i,0],k]=A[(int)P[i,0],k]/A[(int)P[k,0],k];
                    //perform the reduction on remaining rows
                    for (j=k+1;j<n;j++)
                        A[(int)P[i,0],j]=A[(int)P[i,0],j]-A[(int)P[i,0],k]*A[(int)P[k,0],j];
                }
            }

            return parity;
        }
        /// <summary>
        /// Backsubstitution required for LU linear solution
        /// </summary>
        /// <param name="A">LU decomposed matrix</param>
        /// <param name="B">Right-hand side column, modified in place</param>
        /// <param name="X">New matrix holding the solution in column xcol</param>
        /// <param name="P">Row permutation from the decomposition</param>
        /// <param name="xcol">Column of X that receives the solution</param>
        /// <returns>The matrix X</returns>
        protected static Matrix Backsubs(Matrix A, ref Matrix B, out Matrix X, Matrix P, int xcol)
        {
            X = new Matrix(A.Rows,A.Columns);
	        int i, j, n=A.Columns;
	        double sum;
	        // Forward substitution with the unit lower part of A. B is overwritten through P, so
	        // the caller must refill B before each solve.
	        for (i=0;i<n;i++)	//forward substitution
	        {
		        for (j=i+1;j<n;j++)
			        B[(int)P[j,0],0]=B[(int)P[j,0],0]-(A[(int)P[j,0],i]*B[(int)P[i,0],0]);
	        }		
	        // Back substitution starts from the last logical row and divides by the diagonal of U.
	        X[n-1,xcol]=B[(int)P[n-1,0],0]/A[(int)P[n-1,0],n-1];	
	        for (i=n-2;i>=0;i--)	//Back substitution
	        {
		        sum=0.0;
		        for (j=i+1;j<n;j++)
			        sum=sum+A[(int)P[i,0],j]*X[j,xcol];
		        X[i,xcol]=(B[(int)P[i,0],0]-sum)/A[(int)P[i,0],i];
	        }				
            return X;
        }

        /// <summary>
        /// Calculates the inverse of matrix M. Assumes that M is a square matrix.
        /// The matrix is LU decomposed, and each column of the inverse is solved
        /// from the corresponding column of the identity matrix.
        /// </summary>
        /// <param name="M">Square matrix M to be inverted.</param>
        /// <returns>The inverse matrix.</returns>
        public static Matrix Inverse(Matrix M)
        {
            // A is a working copy because LUDecomposition overwrites its argument. M itself stays
            // unchanged.
            Matrix A = new Matrix(M.Columns);
            A.Copy(M);

            Matrix B,X,P;
            int phi;                           
            int size=M.Columns;
            //initialize B Matrix
            B = new Matrix(size,1);
            //initialize X
            X = new Matrix(size,size);
            //initialize P for LU decomposition
            P = new Matrix(size,1);

            phi = LUDecomposition(ref A,ref P);
            if (phi==-1) 
                throw new JALTETORException("Probable singular matrix - cannot do inversion");

            // Solving A·x = e_j for each unit column e_j gives column j of the inverse.
            for (int j=0;j<size;j++)
            {                
                B.Fill(0.0);
                B[j,0]=1.0;
                Matrix column;
                // Backsubs builds a new matrix for each column and fills only column j, so only
                // that column is copied out.
                Backsubs(A,ref B,out column, P, j);
                for (int i=0;i<size;i++)
                    X[i,j]=column[i,j];
            }      

            return X;
        }
        /// <summary>
        /// Returns the inverse of a 3x3 matrix
        /// </summary>
        /// <param name="M">3x3 matrix</param>
        /// <returns>3x3 matrix</returns>
        public static Matrix Inverse3x3(Matrix M)
        {
            // matrix invert 
            // first find determinant
            if ((M.Columns < 3) || (M.Rows < 3))
                throw new JALTETORException("Matrix is smaller than 3x3.");
            
            // The determinant is never tested here. A singular input gives infinities or NaN
            // instead of an exception.
            double det = M[0,0]*(M[1,1]*M[2,2] - M[1,2]*M[2,1]) 
                    - M[0,1]*(M[1,0]*M[2,2] - M[1,2]*M[2,0]) 
                    + M[0,2]*(M[1,0]*M[2,1] - M[1,1]*M[2,0]);

            // the INVERSE of a 3x3 matrix, M^-1, can be computed from 
            // the relation:
            // 1             
            // ----- [ M^(T) ]            
            //   D


            // 1.1 generate the TRANSPOSE of M
            Matrix B = M.Transpose();

            // 1.2 compute the matrix of cofactors for matrix M^T
            Matrix cofactor = new Matrix(3);            
            cofactor[0,0] = B[1,1]*B[2,2] - B[1,2]*B[2,1];
            cofactor[0,1] = B[1,0]*B[2,2] - B[1,2]*B[2,0];
            cofactor[0,2] = B[1,0]*B[2,1] - B[1,1]*B[2,0];
            cofactor[1,0] = B[0,1]*B[2,2] - B[0,2]*B[2,1];
            cofactor[1,1] = B[0,0]*B[2,2] - B[0,2]*B[2,0];
            cofactor[1,2] = B[0,0]*B[2,1] - B[0,1]*B[2,0];
            cofactor[2,0] = B[0,1]*B[1,2] - B[0,2]*B[1,1];
            cofactor[2,1] = B[0,0]*B[1,2] - B[0,2]*B[1,0];
            cofactor[2,2] = B[0,0]*B[1,1] - B[0,1]*B[1,0];     

            // These sign flips apply the checkerboard (-1)^(i+j) pattern to the off-diagonal
            // cofactors. Together with working on the transpose, this yields the adjugate
            // directly.
            cofactor[0,1] = -cofactor[0,1];
            cofactor[1,0] = -cofactor[1,0];
            cofactor[2,1] = -cofactor[2,1];
            cofactor[1,2] = -cofactor[1,2];


            // 1.3 compute [1/det] * [cofactor]^T
            Matrix inv = 1.0/det * cofactor;

            return inv;
        }
        /// <summary>
        /// A optimized version of matrix inverse for a 4x4 matrix.
        /// This is not a general purpose method for all matrices,
        /// and will throw an error if the determinant is zero.
        /// The given matrix is overwritten with its inverse.
        /// </summary>
        /// <param name="mat">4x4 matrix</param>
        /// <returns>The inverted matrix</returns>
        public static Matrix Inverse4x4(Matrix mat)
        {
            // Unlike Inverse3x3, this writes the result back into mat, so the caller's matrix is
            // destroyed. At least 4x4 is required, and only the top-left block is used.
            double t0, t1;
		    //Pairs for first 8 cofactors
		    double p0 = mat[0,0] * mat[1,1] - mat[0,1] * mat[1,0];
		    double p1 = mat[0,0] * mat[1,2] - mat[0,2] * mat[1,0];
		    double p2 = mat[0,0] * mat[1,3] - mat[0,3] * mat[1,0];
		    double p3 = mat[0,1] * mat[1,2] - mat[0,2] * mat[1,1];
		    double p4 = mat[0,1] * mat[1,3] - mat[0,3] * mat[1,1];
		    double p5 = mat[0,2] * mat[1,3] - mat[0,3] * mat[1,2];
            //2x2 Subdeterminants required to calculate row 2 of cofactors
		    double s0 = mat[2,0] * p3 - mat[2,1] * p1 + mat[2,2] * p0;
		    double s1 = mat[2,0] * p4 - mat[2,1] * p2 + mat[2,3] * p0;
		    double s2 = mat[2,0] * p5 - mat[2,2] * p2 + mat[2,3] * p1;
		    double s3 = mat[2,1] * p5 - mat[2,2] * p4 + mat[2,3] * p3;

		    // t0 is the determinant, expanded along row 3 using the 3x3 minors s0..s3 of the upper
		    // three rows.
		    t0= -s3 * mat[3,0] + s2 * mat[3,1] - s1 * mat[3,2] + s0 * mat[3,3];

            // The singularity test uses an absolute threshold. A well-conditioned matrix with
            // small entries, such as 0.01·I (det 1e-8), is rejected.
            if (Math.Abs(t0) < MATRIX_INVERSE_EPSILON)            
                throw new JALTETORException("determinant is zero");

            // Divide each member of the matrix by the determinant to create the inverse matrix.
		    t1 = 1.0/t0;

		    //Pairs for second 8 cofactors
            double p6  = mat[0,0] * mat[3,1] - mat[0,1] * mat[3,0];
            double p7  = mat[0,0] * mat[3,2] - mat[0,2] * mat[3,0];
            double p8  = mat[0,0] * mat[3,3] - mat[0,3] * mat[3,0];
            double p9  = mat[0,1] * mat[3,2] - mat[0,2] * mat[3,1];
            double p10 = mat[0,1] * mat[3,3] - mat[0,3] * mat[3,1];
            double p11 = mat[0,2] * mat[3,3] - mat[0,3] * mat[3,2];
		    //2x2 Subdeterminants for reach of the last 8 cofactors
            double s4  = mat[1,0] * mat[3,1] - mat[1,1] * mat[3,0];
            double s5  = mat[1,0] * mat[3,2] - mat[1,2] * mat[3,0];
            double s6  = mat[1,0] * mat[3,3] - mat[1,3] * mat[3,0];
            double s7  = mat[1,1] * mat[3,2] - mat[1,2] * mat[3,1];
            double s8  = mat[1,1] * mat[3,3] - mat[1,3] * mat[3,1];
            double s9  = mat[1,2] * mat[3,3] - mat[1,3] * mat[3,2];

            //3x3 Determinants required to calculate 2nd row of the adjoint matrix
            double r8  = mat[2,0] * p9  -  mat[2,1] * p7  + mat[2,2] * p6;
            double r9  = mat[2,0] * p10 -  mat[2,1] * p8  + mat[2,3] * p6;
            double r10 = mat[2,0] * p11 -  mat[2,2] * p8  + mat[2,3] * p7;
            double r11 = mat[2,1] * p11 -  mat[2,2] * p10 + mat[2,3] * p9;
  
            //3x3 Determinants requiered to calculate 4th row of the adjoint matrix
		    double r0 = mat[2,0] * s7 -  mat[2,1] * s5 + mat[2,2] * s4;
		    double r1 = mat[2,0] * s8 -  mat[2,1] * s6 + mat[2,3] * s4;
		    double r2 = mat[2,0] * s9 -  mat[2,2] * s6 + mat[2,3] * s5;
		    double r3 = mat[2,1] * s9 -  mat[2,2] * s8 + mat[2,3] * s7;
		    double r4 = mat[3,0] * p3 -  mat[3,1] * p1 + mat[3,2] * p0;
		    double r5 = mat[3,0] * p4 -  mat[3,1] * p2 + mat[3,3] * p0;
		    double r6 = mat[3,0] * p5 -  mat[3,2] * p2 + mat[3,3] * p1;
		    double r7 = mat[3,1] * p5 -  mat[3,2] * p4 + mat[3,3] * p3;


		    //Row column labling... Ri_j

            //at member R0_0
            mat[0,0] = (- r3) * t1;
            //at member R1_0
		    mat[1,0] = (  r2 ) * t1;
            mat[2,0] = (- r1 ) * t1;
            mat[3,0] = (  r0 ) * t1;
            mat[0,1] = (  r11) * t1;
            mat[1,1] = (- r10) * t1;
            mat[2,1] = (  r9 ) * t1;
            mat[3,1] = (- r8 ) * t1;
            mat[0,2] = (  r7 ) * t1;
            mat[1,2] = (- r6) * t1;
            mat[2,2] = (  r5 ) * t1;
            mat[3,2] = (- r4 ) * t1;
            mat[0,3] = (- s3) * t1;
            mat[1,3] = (  s2 ) * t1;
            mat[2,3] = (- s1 ) * t1;
            mat[3,3] = (  s0 ) * t1;

            return mat;
        }
        /// <summary>
        /// Compares matrix equivalence with a 
        /// tolerance of epsilon for each index.
        /// </summary>
        /// <param name="other">matrix to compare</param>
        /// <param name="epsilon">index tolerance</param>
        /// <returns>True if the matrices are equal within the tolerance</returns>
        public bool Equals(Matrix other, double epsilon)
		{
			// This compares references, which is a quick exit for the same instance.
			if (this==other)
				return true;
			if (Columns != other.Columns)
				return false;
			if (Rows != other.Rows)
				return false;

			for (int i=0;i<other.Rows;i++)
				for (int j=0;j<other.Columns;j++)
					if (Math.Abs(other[i,j] - this[i,j])  > epsilon)
						return false;
			return true;
		}
        /// <summary>
        /// Enables casting of 2 dim double[,] arrays into matrices.
        /// </summary>
        /// <param name="a">Source array</param>
        /// <returns>A matrix with the array's values</returns>
        public static implicit operator Matrix(double[,] a)
        {
            Matrix m = new Matrix(a.GetLength(0),a.GetLength(1));
            for (int i=0;i<a.GetLength(0);i++)
                for (int j=0;j<a.GetLength(1);j++)
                    m[i,j]=a[i,j];
            return m;
        }
        /// <summary>
        /// enables explicit casting of single-row and single-column matrices to vector values.
        /// </summary>
        /// <param name="m">Single-row or single-column matrix</param>
        /// <returns>The first row, or the only column, as a vector</returns>
        public static explicit operator Vector(Matrix m)
        {
            // A matrix with zero rows passes this check and then fails inside GetRow(0).
            if (m.Rows > 1 && m.Columns == 1) return m.GetColumn(0);
            if (m.Rows > 1) throw new JALTETORException("Cannot cast multirow matrix to vector.");
            return m.GetRow(0);
        }
        /// <summary>
        /// enables implicit casting from matrices to double[,] values
        /// </summary>
        public static implicit operator double[,] (Matrix m)
        {
            double[,] r = new double[m.Rows, m.Columns];
            for (int i = 0; i < m.Rows; i++)
                for (int j = 0; j < m.Columns; j++)
                    r[i, j] = m[i, j];
            return r;
        }
        /// <summary>
        /// Casts from matrix object to jagged double[][] arrays for python
        /// </summary>
        public static implicit operator double[][] (Matrix m)
        {
            double[][] v = new double[m.Rows][];
            for (int i=0;i<m.Rows;i++)
            {
                v[i] = new double[m.Columns];
                for (int j=0;j<m.Columns;j++)
                    v[i][j] = m[i,j];
            }
            return v;
        }
        /// <summary>
        /// Casts from matrix objects to rows major 1dim arrays.
        /// </summary>
        public static implicit operator double[] (Matrix m)
        {
            // The output is in row-major order, so element (i,j) lands at i*Columns+j. For
            // example, in a 2x3 matrix, (1,2) lands at 5.
            double[] idm = new double[m.Columns * m.Rows];
            int index = 0;
            for (int i = 0; i < m.Rows; i++)
                for (int j = 0; j < m.Columns; j++)
                    idm[index++] = m[i, j];
            return idm;
        }

    }
}
