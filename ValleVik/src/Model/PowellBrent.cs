using System;

namespace ValleVik.Model
{
    /// <summary>
    /// Local minimisation by Powell's conjugate directions, each line minimised with Brent's
    /// method. With SetRange the search stays inside the range.
    /// </summary>
    public class PowellBrent : Optimization
    {
        /// <summary>
        /// Relative and absolute tolerances of the line search.
        /// </summary>
        const double LINE_EPS = 1.5e-8, LINE_TOL = 1e-10;

        /// <summary>
        /// The search directions, unit vectors at the start.
        /// </summary>
        private Vector[] directions;

        public PowellBrent(RealFunction tf, Vector initial)
        {
            SetTargetFunction(tf);
            InitialParams = initial;
        }

        protected override void InitMethod(RealFunction function, OptimizationInfo info, Vector c, Vector f, Vector initial)
        {
            SetTargetFunction(function);
            SetRange(f, c);
            InitialParams = initial;
            directions = null;
        }

        /// <summary>
        /// One Powell iteration: a line minimisation along each direction, then along the total
        /// move, which replaces the direction of the largest decrease.
        /// </summary>
        protected override Vector Step()
        {
            Vector p = GetMinimum();
            int n = p.Length;
            if (directions == null)
            {
                directions = new Vector[n];
                for (int i = 0; i < n; i++)
                    directions[i] = Vector.Unit(n, i);
            }
            Vector p0 = p;
            double f0 = TargetFunction(p), fp = f0;
            int ibig = 0;
            double del = 0;
            for (int i = 0; i < n; i++)
            {
                double fprev = fp;
                p = LineMinimum(p, directions[i], ref fp);
                if (fprev - fp > del)
                {
                    del = fprev - fp;
                    ibig = i;
                }
            }
            Vector dnew = p - p0;
            if (Vector.Norm(dnew) > 0)
            {
                Vector pe = p + dnew;
                if (InRange(pe))
                {
                    double fe = TargetFunction(pe);
                    if (fe < f0)
                    {
                        double t = 2 * (f0 - 2 * fp + fe) * (f0 - fp - del) * (f0 - fp - del) - del * (f0 - fe) * (f0 - fe);
                        if (t < 0)
                        {
                            p = LineMinimum(p, dnew, ref fp);
                            directions[ibig] = directions[n - 1];
                            directions[n - 1] = dnew;
                        }
                    }
                }
            }
            return p;
        }

        private bool InRange(Vector p)
        {
            for (int i = 0; i < p.Length; i++)
            {
                if ((object)rangeFloor != null && p[i] < rangeFloor[i]) return false;
                if ((object)rangeCeiling != null && p[i] > rangeCeiling[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Minimises the target function on the line p + t·d, inside the range; fp is the value at
        /// p on entry and at the returned point on return.
        /// </summary>
        private Vector LineMinimum(Vector p, Vector d, ref double fp)
        {
            // The steps t that keep p + t·d inside the range.
            double lo = double.NegativeInfinity, hi = double.PositiveInfinity;
            for (int i = 0; i < p.Length; i++)
            {
                if (d[i] == 0) continue;
                if ((object)rangeFloor != null)
                {
                    double t = (rangeFloor[i] - p[i]) / d[i];
                    if (d[i] < 0) hi = Math.Min(hi, t); else lo = Math.Max(lo, t);
                }
                if ((object)rangeCeiling != null)
                {
                    double t = (rangeCeiling[i] - p[i]) / d[i];
                    if (d[i] > 0) hi = Math.Min(hi, t); else lo = Math.Max(lo, t);
                }
            }
            Func<double, double> f = t => TargetFunction(p + t * d);
            // An open side is widened until the function rises there.
            if (double.IsPositiveInfinity(hi))
                for (hi = 1; hi < 1e12 && f(hi) < fp; hi *= 2) ;
            if (double.IsNegativeInfinity(lo))
                for (lo = -1; lo > -1e12 && f(lo) < fp; lo *= 2) ;
            if (!(hi > lo)) return p;
            double tmin = Brent(f, lo, hi);
            double fmin = f(tmin);
            if (fmin < fp)
            {
                fp = fmin;
                return p + tmin * d;
            }
            return p;
        }

        /// <summary>
        /// Brent's method: the minimum of f on [a, b] by golden section steps and parabolic
        /// interpolation.
        /// </summary>
        private static double Brent(Func<double, double> f, double a, double b)
        {
            double c = 0.5 * (3 - Math.Sqrt(5));
            double x = a + c * (b - a), w = x, v = x;
            double fx = f(x), fw = fx, fv = fx;
            double d = 0, e = 0;
            for (int iter = 0; iter < 200; iter++)
            {
                double m = 0.5 * (a + b);
                double tol = LINE_EPS * Math.Abs(x) + LINE_TOL, t2 = 2 * tol;
                if (Math.Abs(x - m) <= t2 - 0.5 * (b - a))
                    break;
                double p = 0, q = 0, r = 0;
                if (Math.Abs(e) > tol)
                {
                    r = (x - w) * (fx - fv);
                    q = (x - v) * (fx - fw);
                    p = (x - v) * q - (x - w) * r;
                    q = 2 * (q - r);
                    if (q > 0) p = -p; else q = -q;
                    r = e;
                    e = d;
                }
                if (Math.Abs(p) < Math.Abs(0.5 * q * r) && p > q * (a - x) && p < q * (b - x))
                {
                    // Parabolic step.
                    d = p / q;
                    double u0 = x + d;
                    if (u0 - a < t2 || b - u0 < t2)
                        d = (x < m) ? tol : -tol;
                }
                else
                {
                    // Golden section step into the larger part.
                    e = ((x < m) ? b : a) - x;
                    d = c * e;
                }
                double u = x + ((Math.Abs(d) >= tol) ? d : ((d > 0) ? tol : -tol));
                double fu = f(u);
                if (fu <= fx)
                {
                    if (u < x) b = x; else a = x;
                    v = w; fv = fw;
                    w = x; fw = fx;
                    x = u; fx = fu;
                }
                else
                {
                    if (u < x) a = u; else b = u;
                    if (fu <= fw || w == x)
                    {
                        v = w; fv = fw;
                        w = u; fw = fu;
                    }
                    else if (fu <= fv || v == x || v == w)
                    {
                        v = u; fv = fu;
                    }
                }
            }
            return x;
        }
    }
}
