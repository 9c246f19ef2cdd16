using System;
using System.Linq;
using System.Text;

namespace ValleVik
{
    /// <summary>
    /// Variable-length vector class that supports some useful linear algebra.
    /// </summary>
    public class Vector
    {
        /// <summary>
        /// The length of this array always equals Dim and never changes after construction. Only
        /// its elements can be written.
        /// </summary>
        private double[] val;

        /// <summary>
        /// Source of seeds for RandomPoints, so each call gives new points.
        /// </summary>
        private static Random seeds = new Random();

        /// <summary>
        /// Dimension of the vector. Its dimensions are Dim x 1.
        /// </summary>
        public readonly int Dim;

        /// <summary>
        /// Length of the vector, same as Dim.
        /// </summary>
        public int Length { get { return Dim; } }

        /// <summary>
        /// Creates a new vector with the given dimension. Values are intialized to zero.
        /// </summary>
        /// <param name="dims"></param>
        public Vector(int dims)
        {
            // A negative dims makes the array creation throw OverflowException. Zero gives an
            // empty vector.
            this.val = new double[dims];
            Dim = dims;
        }

        public Vector(int[] a)
        {
            this.val = new double[a.Length];
            Dim = a.Length;
            // Every int converts exactly to double. The values are copied, so later changes to a
            // do not reach the vector.
            for (int i = 0; i < Dim; i++)
                val[i] = a[i];
        }

        /// <summary>
        /// This function creates a vector using params elements.
        /// E.g.    Vector a = new Vector(1.0, 2.0, 3.0);
        /// Will result in a 3 dimensional vector with the requested elements.
        /// </summary>
        /// <param name="a"></param>
        public Vector(params double[] a)
        {
            this.val = new double[a.Length];
            Dim = a.Length;
            // The values are copied, so an array passed in directly stays independent of the
            // vector.
            for (int i = 0; i < Dim; i++)
                val[i] = a[i];
        }

        /// <summary>
        /// Creates and returns a new vector by adding a value to the end of an existing vector.
        /// </summary>
        /// <param name="v">Vector to be appended to.</param>
        /// <param name="d">Value to be appended.</param>
        /// <returns></returns>
        public static Vector Concat(Vector v, double d)
        {
            double[] arr = v.val;
            int curlen = arr.Length;
            // Array.Resize allocates a new array and rebinds only the local, so v keeps its old
            // length and values.
            Array.Resize(ref arr, curlen + 1);
            arr[arr.Length - 1] = d;
            // The result has one more element than v: (1, 2) with 3 gives (1, 2, 3).
            return new Vector(arr);
        }

        /// <summary>
        /// Vector addition.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="b">B vector.</param>
        /// <returns></returns>
        public static Vector operator +(Vector a, Vector b)
        {
            if (a.Dim != b.Dim) throw new ArgumentException("Vector dimensions don't match");

            Vector c = new Vector(a.Dim);
            for (int i = 0; i < c.Dim; i++) c[i] = a[i] + b[i];
            return c;
        }

        /// <summary>
        /// Vector subtraction.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="b">B vector.</param>
        /// <returns></returns>
        public static Vector operator -(Vector a, Vector b)
        {
            if (a.Dim != b.Dim) throw new ArgumentException("Vector dimensions don't match");

            Vector c = new Vector(a.Dim);
            for (int i = 0; i < c.Dim; i++) c[i] = a[i] - b[i];
            return c;
        }

        /// <summary>
        /// Multiply vector with a constant.
        /// </summary>
        /// <param name="c">Constant to multiply with.</param>
        /// <param name="a">Vector to be multiplied.</param>
        /// <returns>Vector times c as a new vector.</returns>
        public static Vector operator *(double c, Vector a)
        {
            // Forwards to the other overload, so both operand orders give the same result.
            return a * c;
        }

        /// <summary>
        /// Multiply vector with a constant.
        /// </summary>
        /// <param name="c">Constant to multiply with.</param>
        /// <param name="a">Vector to be multiplied.</param>
        /// <returns>Vector times c as a new vector.</returns>
        public static Vector operator *(Vector a, double c)
        {
            Vector r = new Vector(a.Dim);
            for (int i = 0; i < r.Dim; i++) r[i] = c * a[i];
            return r;
        }

        /// <summary>
        /// Divide vector with a constant.
        /// </summary>
        /// <param name="a">Vector to be divided.</param>
        /// <param name="c">Number to be divided with.</param>
        /// <returns>Vector a divided by c as a new vector.</returns>
        public static Vector operator /(Vector a, double c)
        {
            // -0.0 compares equal to 0, so it is rejected as well.
            if (c == 0)
                throw new DivideByZeroException();

            Vector ret = new Vector(a.Dim);
            for (int i = 0; i < ret.Dim; i++) ret[i] = a[i] / c;
            return ret;
        }

        /// <summary>
        /// Negation operator.
        /// </summary>
        /// <param name="a">Vector to be negated</param>
        /// <returns></returns>
        public static Vector operator -(Vector a)
        {
            // Builds a new vector and leaves a unchanged.
            return (-1.0d) * a;
        }

        /// <summary>
        /// Conversion operator from vector to a double[] array.
        /// </summary>
        /// <param name="v"></param>
        public static implicit operator double[](Vector v)
        {
            // This hands out the backing array itself, not a copy, so writes through the returned
            // array change the vector. ToArray returns a copy instead.
            return v.val;
        }

        /// <summary>
        /// Conversion operator by a double value.
        /// </summary>
        /// <param name="d"></param>
        public static implicit operator Vector(double d)
        {
            // A double binds to the params constructor, not the dimension constructor, so 3.0
            // becomes the one-element vector (3.0), never a zero vector of length 3.
            return new Vector(d);
        }

        /// <summary>
        /// Conversion operator from double[] array
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        public static implicit operator Vector(double[] arr)
        {
            return new Vector(arr);
        }

        /// <summary>
        /// Converson operator from int[] array.
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        public static implicit operator Vector(int[] arr)
        {
            return new Vector(arr);
        }

        /// <summary>
        /// Equals operator.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(Vector a, Vector b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == (object)b;
            if (a.Dim == b.Dim)
            {
                for (int i = 0; i < a.Dim; i++)
                {
                    // This is the IEEE comparison, so a NaN element makes vectors unequal, even to
                    // themselves, while 0.0 and -0.0 count as equal.
                    if (a[i] != b[i]) return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Not equals operator.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(Vector a, Vector b)
        {
            return !(a == b);
        }



        /// <summary>
        /// Computes dot product between vectors.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static double Dot(Vector a, Vector b)
        {
            if (a.Dim != b.Dim) throw new ArgumentException("Vector dimensions don't match");

            double aTimesb = 0.0d;
            for (int i = 0; i < a.Dim; i++) aTimesb += a[i] * b[i];
            return aTimesb;
        }

        public override bool Equals(object obj)
        {
            // Requires an exact type match, so an instance of a derived type never equals a plain
            // Vector.
            if (obj != null && obj.GetType() == this.GetType())
                return this == ((Vector)obj);
            return false;
        }

        public override int GetHashCode()
        {
            // Starts at 1 so an empty vector hashes to 1. The product wraps on overflow in the
            // default unchecked context.
            int hash = 1;
            for (int i = 0; i < Dim; i++)
                hash *= this[i].GetHashCode();
            return hash;
        }

        /// <summary>
        /// Creates and returns a new array with the same contents as this vector.
        /// </summary>
        /// <returns></returns>
        public double[] ToArray()
        {
            double[] arr = new double[this.Dim];
            Array.Copy(val, arr, Dim);
            return arr;
        }

        /// <summary>
        /// Read/Write operation on vector index. 
        /// </summary>
        /// <param name="i">index to be modified</param>
        /// <returns></returns>
        public double this[int i]
        {
            get { return val[i]; }
            set { val[i] = value; }
        }

        /// <summary>
        /// Creates a new vector of size n and fills it with the value c.
        /// </summary>
        /// <param name="n"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Vector Fill(int n, double c)
        {
            double[] arr = new double[n];
            for (int i = 0; i < n; i++)
                arr[i] = c;

            return new Vector(arr);
        }

        /// <summary>
        /// Adds multiple vectors together and creates a new vectors with the result.
        /// </summary>
        /// <param name="varr"></param>
        /// <returns></returns>
        public static Vector Sum(params Vector[] varr)
        {
            // Needs at least one vector. A single vector is returned as the same instance. With
            // two or more, each += builds a new vector, so varr[0] is left unchanged.
            Vector v = varr[0];
            for(int i = 1; i < varr.Length; i++)
                v += varr[i];

            return v;
        }

        /// <summary>
        /// Creates a new vector. All values will be zero, except the one at the given index.
        /// </summary>
        /// <param name="dim">Size of vector.</param>
        /// <param name="axis">Unit position in the vector will the result be.</param>
        /// <returns></returns>
        public static Vector Unit(int dim, int axis)
        {
            Vector v = new Vector(dim);
            v[axis] = 1.0d;
            return v;
        }

        /// <summary>
        /// Element-wise multiply.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Vector operator *(Vector a, Vector b)
        {
            // This is element-wise, not a dot product: (1, 2) * (3, 4) gives (3, 8), where Dot
            // gives 11.
            int n = a.Length;
            if (b.Length != n)
                throw new ArgumentException("Vector dimensions don't match");

            Vector ret = new Vector(n);
            for (int i = 0; i < n; i++)
                ret[i] = a[i] * b[i];
            return ret;
        }

        /// <summary>
        /// Element-wise divide operator.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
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
        /// Returns a new string injected with the vectors values, using the "F4" format string.
        /// </summary>
        /// <returns></returns>
        public string MakeString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");

            // Every value is followed by a space, so (1, 2.5) prints as "[1.0000 2.5000 ]". F4
            // uses the current culture's decimal separator.
            foreach (double d in this.val)
                sb.Append(d.ToString("F4") + " ");

            sb.Append("]");
            return sb.ToString();
        }

        public void PrintAsString(System.IO.TextWriter writer)
        {
            writer.Write("[");
            if (this.val.Length > 0)
                writer.Write(this.val[0]);

            for (int i = 1; i < this.val.Length; i++)
                writer.Write(" " + this.val[i]);
            // Writes a bare "\n" rather than Environment.NewLine. An empty vector prints "[]".
            writer.Write("]\n");
        }

        /// <summary>
        /// Returns a formatted string of the vector.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.ToString("");
        }

        /// <summary>
        /// Returns a formatted string using the supplied format for all elements in the vector.
        /// </summary>
        /// <param name="format">Format for individual elements.</param>
        /// <returns></returns>
        public string ToString(string format)
        {
            int length = this.Length;

            //special case, empty vector
            if (length < 1)
                return "[empty]";

            // create all strings
            string[] num = new string[length];
            int maxlength = 0;
            for (int i = 0; i < length; i++)
            {
                num[i] = this[i].ToString(format);
                if (num[i].Length > maxlength)
                    maxlength = num[i].Length;
            }

            // done
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < length; i++)
                sb.Append(num[i].PadLeft(maxlength + 1));
            // Trim removes the padding in front of the first entry.
            return sb.ToString().Trim() + "]";
        }

        /// <summary>
        /// Computes and returns the euclidian norm of a vector.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double Norm(Vector v)
        {
            // An empty vector has norm 0.
            return Math.Sqrt(SqNorm(v));
        }

        /// <summary>
        /// Computes the Squared norm of a vector.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double SqNorm(Vector v)
        {
            return Dot(v, v);
        }

        /// <summary>
        /// Returns the minimum value in the vector.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double Min(Vector v)
        {
            // Needs at least one element. Comparisons with NaN are false, so a NaN at index 0 is
            // returned, while a NaN elsewhere is passed over.
            double min = v[0];
            for (int i = 1; i < v.Dim; i++)
                if (v[i] < min) min = v[i];
            return min;
        }

        /// <summary>
        /// Returns the maximum value in the vector.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double Max(Vector v)
        {
            // Needs at least one element, with the same NaN behaviour as Min.
            double max = v[0];
            for (int i = 1; i < v.Dim; i++)
                if (v[i] > max) max = v[i];
            return max;
        }

        /// <summary>
        /// Finds the index of the maximum value in this vector.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static int MaxIndex(Vector v)
        {
            double max = v[0];
            int maxidx = 0;
            // Strict > keeps the first of equal maxima: (3, 5, 5) gives 1.
            for (int i = 1; i < v.Dim; i++)
                if (v[i] > max) { max = v[i]; maxidx = i; }
            return maxidx;
        }

        /// <summary>
        /// Finds the index of the minimum value in this vector.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static int MinIndex(Vector v)
        {
            double min = v[0];
            int minidx = 0;
            // Strict < keeps the first of equal minima: (4, 1, 1) gives 1.
            for (int i = 1; i < v.Dim; i++)
                if (v[i] < min) { min = v[i]; minidx = i; }
            return minidx;
        }

        /// <summary>
        /// Creates and returns a new vector with range of values.
        /// </summary>
        /// <param name="v">Vector to construct range from.</param>
        /// <param name="s">Start index.</param>
        /// <param name="r">Number of elements to captured in the new vector.</param>
        /// <returns></returns>
        public static Vector Range(Vector v, int s, int r)
        {
            // Requires 0 <= s and s + r <= Length, and r = 0 gives an empty vector. E.g. (1, 2, 3,
            // 4) with s = 1, r = 2 gives (2, 3).
            if (s < 0 || r < 0 || r + s > v.Length)
                throw new ArgumentException("Index out of bounds");

            Vector ret = new Vector(r);
            for (int i = 0; i < r; i++)
                ret[i] = v[s + i];
            return ret;
        }


        /// <summary>
        /// Creates and returns random positions in an array. This emulates random particles in a box for the simulation
        /// startup.
        /// </summary>
        /// <param name="n">Number of particles to generate.</param>
        /// <param name="par_high">Point high limit as vector.</param>
        /// <param name="par_low">Por low limit as vector.</param>
        /// <returns></returns>
        public static Vector[] RandomPoints(int n, int dim, double par_high, double par_low)
        {
            // The high limit comes first, then the low one. The same limits apply on every axis.
            return RandomPoints(n, Vector.Fill(dim, par_high), Vector.Fill(dim, par_low));
        }

        /// <summary>
        /// Creates and returns random positions in an array. This emulates random particles in a box for the simulation
        /// startup.
        /// </summary>
        /// <param name="n">Number of particles to generate.</param>
        /// <param name="par_high">Point high limit as vector.</param>
        /// <param name="par_low">Por low limit as vector.</param>
        /// <returns></returns>
        public static Vector[] RandomPoints(int n, Vector par_high, Vector par_low)
        {
            Vector[] points = new Vector[n];
            for (int i = 0; i < n; i++)
                points[i] = RandomPoint(par_high, par_low, seeds.Next());

            return points;
        }


        /// <summary>
        /// Creates and returns a random points between a set limit. This function emulates a single particle randomly positioned. 
        /// </summary>
        /// <param name="par_high">Point high limit as vector.</param>
        /// <param name="par_low">Por low limit as vector.</param>
        /// <returns></returns>
        public static Vector RandomPoint(Vector par_high, Vector par_low, int seed)
        {
            if (par_high.Dim != par_low.Dim)
                throw new ArgumentException("Limit vector dimensions don't match");

            // A fresh generator is made on every call, so equal seeds always give equal points.
            Random r = new Random(seed);
            Vector point = new Vector(par_high.Dim);
            for (int i = 0; i < point.Dim; i++)
            {
                // Checked per axis, so earlier coordinates may already be drawn when this throws;
                // they are dropped with the exception.
                if (par_high[i] < par_low[i]) throw new ArgumentException("The Low limit was larger than the high limit.");
                // NextDouble lies in [0, 1), so each coordinate lies in [low, high), and when high
                // equals low it is exactly low. E.g. low 2, high 5 and a draw of 0.5 give 3.5.
                point[i] = r.NextDouble()*(par_high[i] - par_low[i]) + par_low[i];
            }
               

            return point;
        }
    }
}
