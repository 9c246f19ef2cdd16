using System;
using System.Text;

namespace ValleVik.Model
{
    /// <summary>
    /// A class representing a vector of double values.
    /// </summary>
    public class Vector
    {
        // The private field where the values are stored.
        private double[] val;
        // Source of seeds for RandomPoints, so each call gives new points.
        private static Random seeds = new Random();
        /// <summary>
        /// The size of the vector
        /// </summary>
        public readonly int Dim;
        /// <summary>
        /// The size of the vector
        /// </summary>
        public int Length
        {
            // This is the same value as Dim, kept so both names can be used.
            get { return this.Dim; }
        }

        /// <summary>
        /// Constructor for vector class, creates a zero vector of the given dimension.
        /// </summary>
        public Vector(int dims) //Constructor uses internal array.
        {
            // A negative size throws when the array is created. A size of zero gives an empty
            // vector.
            val = new double[dims];
            Dim = dims;
        }

        /// <summary>
        /// Constructor for vector class, from an array of double values.
        /// </summary>
        public Vector(params double[] a)
        {
            // The elements are copied, so later changes to the caller's array do not affect this
            // vector. This also applies to the implicit conversion from double[].
            val = new double[a.Length];
            Dim = a.Length;
            for (int i = 0; i < Dim; i++)
                val[i] = a[i];
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="b">Another vector.</param>
        /// <returns>The sum of the two vecs.</returns>
        public static Vector operator +(Vector a, Vector b)
        {
            if (a.Dim != b.Dim)
                throw new ArgumentException("Vector dimensions don't match");
            Vector ret = new Vector(a.Dim);
            for (int i = 0; i < ret.Dim; i++)
                ret[i] = a[i] + b[i];
            return ret;
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="b">Another vector.</param>
        /// <returns>The difference between the two vecs.</returns>
        public static Vector operator -(Vector a, Vector b)
        {
            if (a.Dim != b.Dim)
                throw new ArgumentException("Vector dimensions don't match");
            Vector ret = new Vector(a.Dim);
            for (int i = 0; i < ret.Dim; i++)
                ret[i] = a[i] - b[i];
            return ret;
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="c">A double value.</param>
        /// <returns>The vector multiplied with the constant, c.</returns>
        public static Vector operator *(double c, Vector a)
        {
            return a * c;
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="c">A double value.</param>
        /// <returns>The vector multiplied with the constant, c.</returns>
        public static Vector operator *(Vector a, double c)
        {
            Vector ret = new Vector(a.Dim);
            for (int i = 0; i < ret.Dim; i++)
                ret[i] = (c * a[i]);
            return ret;
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="c">A double value.</param>
        /// <returns>The vector divided by the constant, c.</returns>
        public static Vector operator /(Vector a, double c)
        {
            // Only an exact zero divisor throws. Very small divisors still divide.
            if (c == 0) throw new DivideByZeroException();
            Vector ret = new Vector(a.Dim);
            for (int i = 0; i < ret.Dim; i++)
                ret[i] = (a[i] / c);
            return ret;
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <returns>The negated vector.</returns>
        public static Vector operator -(Vector a)
        {
            // This goes through the scalar-first multiplication, which forwards to the
            // vector-first form.
            return -1 * a;
        }

        /// <summary>
        /// For vector class instances to be passed as arguments instead of double arrays.
        /// </summary>
        public static implicit operator double[](Vector v)
        {
            // The returned array is the vector's own storage, not a copy, so writes through it
            // change this vector; call ToArray for an independent copy.
            return v.val;
        }

        /// <summary>
        /// For vector class instances to be passed as arguments instead of double arrays.
        /// </summary>
        public static implicit operator Vector(double d)
        {
            // A lone double becomes a one-element vector, so an expression such as v + 2.0
            // compiles but throws a dimension error unless v has exactly one element.
            return new Vector(new double[] { d });
        }

        /// <summary>
        /// For vector class instances to be passed as arguments instead of double arrays.
        /// </summary>
        public static implicit operator Vector(double[] arr)
        {
            return new Vector(arr);
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        public static bool operator ==(Vector a, Vector b)
        {
            // Vectors of different dimensions are never equal. Otherwise every element must
            // compare equal with double ==.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
            if (a.Dim == b.Dim)
            {
                for (int i = 0; i < a.Dim; i++)
                {
                    if (a[i] != b[i]) return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Standard vector operator.
        /// </summary>
        public static bool operator !=(Vector a, Vector b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Standard vector dot product implementation.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="b">Another vector.</param>
        /// <returns>The dot product.</returns>
        public static double Dot(Vector a, Vector b)
        {
            if (a.Dim != b.Dim)
                throw new ArgumentException("Vector dimensions don't match");
            double sum = 0;
            for (int i = 0; i < a.Dim; i++)
                sum += (a[i] * b[i]);
            return sum;
        }

        /// <summary>
        /// Standard vector equality test.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The exact-type test means an instance of a derived class never equals a plain
            // Vector, even with the same elements.
            return (obj != null) && (obj.GetType() == this.GetType()) && (this == (Vector)obj);
        }

        /// <summary>
        /// Standard vector hash implementation.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is built only from element hashes, so vectors that compare equal element by
            // element get the same hash.
            int hash = 1;
            for (int i = 0; i < this.Dim; i++)
                hash = unchecked(hash * this[i].GetHashCode());
            return hash;
        }

        /// <summary>
        /// Converts a vector to an equivalent double array.
        /// </summary>
        public double[] ToArray()
        {
            double[] ret = new double[Dim];
            Array.Copy(this.val, ret, this.Dim);
            return ret;
        }

        /// <summary>
        /// Indexer for the vector. Can be used to set or retrieve values.
        /// </summary>
        public double this[int i]
        {
            get { return val[i]; }
            set { this.val[i] = value; }
        }

        /// <summary>
        /// The standard vector fill algorithm. Returns a vector of dimension n with every element set to c.
        /// </summary>
        /// <param name="c">Value to fill the vector with.</param>
        /// <param name="n">The dimension of the vector.</param>
        /// <returns>A vector of dimension n which elements are all set to c.</returns>
        public static Vector Fill(int n, double c)
        {
            double[] a = new double[n];
            for (int i = 0; i < n; i++)
                a[i] = c;
            return new Vector(a);
        }

        /// <summary>
        /// Sums a set of vectors together.
        /// </summary>
        /// <param name="varr">A set of vectors.</param>
        /// <returns>The sum of the vectors given.</returns>
        public static Vector Sum(params Vector[] varr)
        {
            // At least one vector is required, or indexing varr[0] throws. With a single vector,
            // that same instance is returned rather than a copy. The += below builds new vectors,
            // so varr[0] itself is never modified.
            Vector ret = varr[0];
            for (int j = 1; j < varr.Length; j++)
                ret += varr[j];
            return ret;
        }

        /// <summary>
        /// Returns the standard dim-vector along the given axis.
        /// </summary>
        public static Vector Unit(int dim, int axis)
        {
            Vector e_i = new Vector(dim);
            // An axis outside [0, dim) throws on this index.
            e_i[axis] = 1;
            return e_i;
        }

        /// <summary>
        /// Coordinatewise multiplies two vectors together.
        /// </summary>
        /// <returns>A vector where each element is multiplied by the corresponding element of the other vector.</returns>
        public static Vector operator *(Vector a, Vector b)
        {
            int n = a.Length;
            if (b.Length != n)
                throw new ArgumentException("Vector dimensions don't match");
            Vector ret = new Vector(n);
            for (int i = 0; i < n; i++)
                ret[i] = a[i] * b[i];
            return ret;
        }

        /// <summary>
        /// Coordinatewise divides two vectors.
        /// </summary>
        /// <returns>A vector where each element is divided by the corresponding element of the other vector.</returns>
        public static Vector operator /(Vector a, Vector b)
        {
            int n = a.Length;
            if (b.Length != n)
                throw new ArgumentException("Vector dimensions don't match");
            Vector ret = new Vector(n);
            for (int i = 0; i < n; i++)
                ret[i] = a[i] / b[i];
            return ret;
        }

        /// <summary>
        /// A string formatting function.
        /// </summary>
        public string MakeString()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append("[");
            foreach (double d1 in val)
            {
                double d = (double)d1;
                // Four fixed decimals, each followed by a space, so [1, 2.5] prints as "[1.0000
                // 2.5000 ]". The decimal separator follows the current culture.
                ret.Append(d.ToString("F4") + " ");
            }
            ret.Append("]");
            return ret.ToString();
        }
        /// <summary>
        /// A string formatting function.
        /// </summary>
        public override string ToString()
        {
            // An empty format string uses the general numeric format of the current culture.
            return ToString("");
        }
        /// <summary>
        /// A string formatting function.
        /// </summary>
        public string ToString(string format)
        {
            int len = this.Length;
            // A zero-length vector prints as a marker instead of "[]".
            if (len < 1) return "[empty]";
            string[] strings = new string[len];
            int maxlen = 0;
            for (int j = 0; j < len; j++)
            {
                strings[j] = this[j].ToString(format);
                if (strings[j].Length > maxlen)
                {
                    maxlen = strings[j].Length;
                }
            }
            StringBuilder t1 = new StringBuilder("[");
            for (int j = 0; j < len; j++)
            {
                // Each entry is padded on the left to the widest entry so the columns line up. The
                // final Trim drops only the trailing tab, because "[" comes first. For example,
                // 1.5 and 10.25 with the default format give "[  1.5\t10.25]".
                t1.Append(strings[j].PadLeft(maxlen) + "\t");
            }
            return t1.ToString().Trim() + "]";
        }

        /// <summary>
        /// Calculates the Euclidean metric of the vector.
        /// </summary>
        /// <returns>The Euclidean metric of the vector.</returns>
        public static double Norm(Vector v)
        {
            return Math.Sqrt(SqNorm(v));
        }

        /// <summary>
        /// Calculates the SQUARED Euclidean metric of the vector.
        /// </summary>
        /// <returns>The SQUARED Euclidean metric of the vector.</returns>
        public static double SqNorm(Vector v)
        {
            return Dot(v, v);
        }

        /// <summary>
        /// Calculates the minimum element of Vector v
        /// </summary>
        /// <param name="v">A vector</param>
        /// <returns>The minimum value of v</returns>
        public static double Min(Vector v)
        {
            // An empty vector throws here, because element 0 is read before the loop.
            double m = v[0];
            for (int i = 1; i < v.Dim; i++)
                if (v[i] < m)
                    m = v[i];
            return m;
        }
        /// <summary>
        /// Calculates the maximum element of Vector v
        /// </summary>
        /// <param name="v">A vector</param>
        /// <returns>The maximum value of v</returns>
        public static double Max(Vector v)
        {
            // An empty vector throws here, because element 0 is read before the loop.
            double m = v[0];
            for (int i = 1; i < v.Dim; i++)
                if (v[i] > m)
                    m = v[i];
            return m;
        }
        /// <summary>
        /// Calculates the index of the maximum element of Vector v
        /// </summary>
        /// <param name="v">A vector</param>
        /// <returns>The index of the maximum value of v</returns>
        public static int MaxIndex(Vector v)
        {
            double m = v[0];
            int j = 0;
            for (int i = 1; i < v.Dim; i++)
                if (v[i] > m)
                {
                    m = v[i];
                    j = i;
                }
            return j;
        }

        /// <summary>
        /// Calculates the index of the minimum element of Vector v
        /// </summary>
        /// <param name="v">A vector</param>
        /// <returns>The index of the minimum value of v</returns>
        public static int MinIndex(Vector v)
        {
            double m = v[0];
            int j = 0;
            for (int i = 1; i < v.Dim; i++)
                if (v[i] < m)
                {
                    m = v[i];
                    j = i;
                }
            return j;
        }

        /// <summary>
        /// Extracts the corresponding subvector of v starting from index s, of length r.
        /// </summary>
        /// <param name="v">A vector.</param>
        /// <param name="s">Starting position.</param>
        /// <param name="r">Length</param>
        public static Vector Range(Vector v, int s, int r)
        {
            // The range [s, s + r) must lie inside v. A length of zero gives an empty vector. For
            // example, s = 2 and r = 3 on a 5-element vector copies elements 2, 3 and 4.
            if (s < 0 || r < 0 || (r + s > v.Length))
                throw new ArgumentException("Index out of bounds");
            Vector u = new Vector(r);
            for (int i = 0; i < r; i++)
                u[i] = v[s + i];
            return u;
        }

        /// <summary>
        /// Generates n dimensional vectors of specified dimensional vectors of given maximum and minimum values for each dimension.
        /// </summary>
        /// <param name="n">Number of random vectors to generate.</param>
        /// <param name="dim">Dimension of random vectors to generate.</param>
        /// <param name="par_high">Maximum value for each component</param>
        /// <param name="par_low">Minimum value for each component</param>
        public static Vector[] RandomPoints(int n, int dim, double par_high, double par_low)
        {
            // Both limit vectors take the given dimension, so every component shares the same
            // bounds.
            return RandomPoints(n, Fill(dim, par_high), Fill(dim, par_low));
        }
        /// <summary>
        /// Generates n dimensional vectors of specified dimensional vectors of given maximum and minimum values for each dimension.
        /// </summary>
        /// <param name="n">Number of random vectors to generate.</param>
        /// <param name="par_high">Maximum value vector, determining the dimension of the vectors to be generated as well.</param>
        /// <param name="par_low">Minimum value vector, determining the dimension of the vectors to be generated as well.</param>
        public static Vector[] RandomPoints(int n, Vector par_high, Vector par_low)
        {
            Vector[] ret = new Vector[n];
            for (int i = 0; i < n; i++)
                ret[i] = RandomPoint(par_high, par_low, seeds.Next());
            return ret;
        }

        /// <summary>
        /// Generates a random dimensional vector of given maximum and minimum values for each dimension.
        /// </summary>
        /// <param name="par_high">Maximum value vector, determining the dimension of the vector to be generated as well.</param>
        /// <param name="par_low">Minimum value vector, determining the dimension of the vector to be generated as well.</param>
        public static Vector RandomPoint(Vector par_high, Vector par_low, int seed)
        {
            if (par_high.Dim != par_low.Dim)
                throw new ArgumentException("Limit vector dimensions don't match");
            // A fresh generator seeded with the given value means the same seed and limits always
            // give the same point.
            Random ran = new Random(seed);
            Vector ret = new Vector(par_high.Dim) ;
            for (int i = 0; i < ret.Dim; i++)
            {
                // Limits are checked per component inside the loop, so a bad pair at a later index
                // throws only after the earlier components are drawn.
                if (par_high[i] < par_low[i])
                    throw new ArgumentException("The Low limit was larger than the high limit.");
                // Each component lies in [low, high), because NextDouble returns a value from 0 up
                // to but not including 1. With low 2 and high 6, a draw of 0.25 gives 3. Equal
                // limits give exactly the low value.
                ret[i] = (ran.NextDouble() * (par_high[i] - par_low[i])) + par_low[i];
            }
            return ret;
        }
    }

}
