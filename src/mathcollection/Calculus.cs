/*
 * Numerical calculus over a function given as a delegate that evaluates the calculator's body at
 * a point: definite integral (adaptive Gauss-Kronrod 7/15, infinite limits by a change of
 * variable), first derivative (central or one-sided differences with Ridders' extrapolation),
 * n-th derivative (central differences of order n with the same extrapolation), forward and
 * backward differences, and a root in an interval (Brent's method after a sign-change scan).
 * Exceptions of the delegate propagate; iterations poll cancellation and end with NaN when it is
 * requested.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.mathcollection {

    /// <summary>
    /// Integrals, derivatives, differences and root finding of a real function.
    /// </summary>
    public static class Calculus {

        private static readonly double[] KRONROD_NODES = {
            0.991455371120812639206854697526329, 0.949107912342758524526189684047851, 0.864864423359769072789712788640926,
            0.741531185599394439863864773280788, 0.586087235467691130294144845693013, 0.405845151377397166906606412076961,
            0.207784955007898467600689403773245, 0
        };
        private static readonly double[] KRONROD_WEIGHTS = {
            0.022935322010529224963732008058970, 0.063092092629978553290700663189204, 0.104790010322250183839876322541518,
            0.140653259715525918745189590510238, 0.169004726639267902826583426598550, 0.190350578064785409913256402421014,
            0.204432940075298892414161999234649, 0.209482141084727828012999174891714
        };
        /// <summary>Weights of the 7-point Gauss rule at the Kronrod nodes with odd index.</summary>
        private static readonly double[] GAUSS_WEIGHTS = {
            0.129484966168869693270611432679082, 0.279705391489276667901467771423780, 0.381830050505118944950369775488975,
            0.417959183673469387755102040816327
        };
        private const int MAX_SUBINTERVALS = 2000;
        private const double RELATIVE_TOLERANCE = 1e-13;

        /// <summary>
        /// Gauss-Kronrod 15-point rule on [a, b]: {integral, error estimate, integral of |f|}.
        /// </summary>
        private static double[] kronrod(Func<double, double> f, double a, double b) {
            double center = (a + b) / 2, half = (b - a) / 2;
            double fc = f(center);
            double kronrodSum = fc * KRONROD_WEIGHTS[7], gaussSum = fc * GAUSS_WEIGHTS[3], absSum = Math.Abs(fc) * KRONROD_WEIGHTS[7];
            for (int i = 0; i < 7; i++) {
                double dx = half * KRONROD_NODES[i], f1 = f(center - dx), f2 = f(center + dx);
                kronrodSum += KRONROD_WEIGHTS[i] * (f1 + f2);
                absSum += KRONROD_WEIGHTS[i] * (Math.Abs(f1) + Math.Abs(f2));
                if (i % 2 == 1) gaussSum += GAUSS_WEIGHTS[i / 2] * (f1 + f2);
            }
            return new double[] { kronrodSum * half, Math.Abs((kronrodSum - gaussSum) * half), Math.Abs(absSum * half) };
        }

        /// <summary>
        /// Definite integral of f over [a, b] (limits may be infinite; a > b gives the negative of the
        /// integral over [b, a]). Adaptive Gauss-Kronrod, relative accuracy about 1e-12 on smooth functions.
        /// </summary>
        public static double integral(Func<double, double> f, double a, double b) {
            if (double.IsNaN(a) || double.IsNaN(b)) return double.NaN;
            if (a == b) return 0;
            if (a > b) return -integral(f, b, a);
            // Infinite limits: x = t/(1-t^2) on (-1, 1), x = a + t/(1-t) or x = b - (1-t)/t on (0, 1).
            if (double.IsInfinity(a) && double.IsInfinity(b))
                return integral(t => f(t / (1 - t * t)) * (1 + t * t) / ((1 - t * t) * (1 - t * t)), -1, 1);
            if (double.IsInfinity(b)) return integral(t => f(a + t / (1 - t)) / ((1 - t) * (1 - t)), 0, 1);
            if (double.IsInfinity(a)) return integral(t => f(b - (1 - t) / t) / (t * t), 0, 1);
            List<double[]> intervals = new List<double[]>();
            double[] first = kronrod(f, a, b);
            intervals.Add(new double[] { a, b, first[0], first[1], first[2] });
            double total = first[0], error = first[1], totalAbs = first[2];
            while (error > Math.Max(RELATIVE_TOLERANCE * Math.Abs(total), 1e-15 * totalAbs) && intervals.Count < MAX_SUBINTERVALS) {
                if (mXparser.isCurrentCalculationCancelled()) return double.NaN;
                if (double.IsNaN(total)) return total;
                int worst = 0;
                for (int i = 1; i < intervals.Count; i++) if (intervals[i][3] > intervals[worst][3]) worst = i;
                double[] w = intervals[worst];
                double middle = (w[0] + w[1]) / 2;
                if (middle <= w[0] || middle >= w[1]) break;
                double[] left = kronrod(f, w[0], middle), right = kronrod(f, middle, w[1]);
                total += left[0] + right[0] - w[2];
                error += left[1] + right[1] - w[3];
                totalAbs += left[2] + right[2] - w[4];
                intervals[worst] = new double[] { w[0], middle, left[0], left[1], left[2] };
                intervals.Add(new double[] { middle, w[1], right[0], right[1], right[2] });
            }
            // The running sums drift; the final value is summed afresh.
            total = 0;
            foreach (double[] interval in intervals) total += interval[2];
            return total;
        }

        /// <summary>
        /// Ridders' polynomial extrapolation of difference(h) to h = 0, where the error of
        /// difference(h) is a series in powers of h^order (order 1 one-sided, 2 central), started
        /// from h; returns {estimate, error estimate}.
        /// </summary>
        private static double[] extrapolate(Func<double, double> difference, double h, int order) {
            const int SIZE = 12;
            const double SHRINK = 1.4;
            double factorStep = order == 2 ? SHRINK * SHRINK : SHRINK;
            double[,] table = new double[SIZE, SIZE];
            // A first step that leaves the function's domain is shrunk until the difference is finite.
            for (int i = 0; i < 20 && !double.IsFinite(table[0, 0] = difference(h)); i++) h /= 8;
            double best = table[0, 0], bestError = double.PositiveInfinity;
            for (int i = 1; i < SIZE; i++) {
                if (mXparser.isCurrentCalculationCancelled()) return new double[] { double.NaN, 0 };
                h /= SHRINK;
                table[0, i] = difference(h);
                double factor = factorStep;
                for (int j = 1; j <= i; j++) {
                    table[j, i] = (table[j - 1, i] * factor - table[j - 1, i - 1]) / (factor - 1);
                    factor *= factorStep;
                    double e = Math.Max(Math.Abs(table[j, i] - table[j - 1, i]), Math.Abs(table[j, i] - table[j - 1, i - 1]));
                    if (e <= bestError) {
                        bestError = e;
                        best = table[j, i];
                    }
                }
                // Higher order stopped improving: rounding error has taken over.
                if (Math.Abs(table[i, i] - table[i - 1, i - 1]) >= 2 * bestError) break;
            }
            return new double[] { best, bestError };
        }

        /// <summary>
        /// Extrapolation started from steps max(|x|, 1) * 5^-k, k = 0..5, keeping the estimate
        /// with the smallest relative error, so functions varying on any of these scales are handled.
        /// </summary>
        private static double extrapolateFromSeveralSteps(Func<double, double> difference, double x, int order) {
            double h = Math.Max(Math.Abs(x), 1), result = double.NaN, error = double.PositiveInfinity;
            for (int k = 0; k <= 5; k++, h /= 5) {
                double[] r = extrapolate(difference, h, order);
                if (double.IsNaN(r[0]) && r[1] == 0) return double.NaN;
                // Relative error: at steps far too large a bounded function's differences shrink
                // toward 0 and would look accurate in absolute terms.
                double relativeError = r[1] / Math.Abs(r[0]);
                if (relativeError < error || double.IsNaN(result)) {
                    result = r[0];
                    error = relativeError;
                }
            }
            return result;
        }

        /// <summary>
        /// Derivative of f at x: mode 0 central, -1 left (from below), +1 right (from above); about
        /// 11 correct digits on smooth functions.
        /// </summary>
        public static double derivative(Func<double, double> f, double x, double mode) {
            if (double.IsNaN(x) || double.IsInfinity(x) || (mode != 0 && mode != -1 && mode != 1)) return double.NaN;
            if (mode == 0) return extrapolateFromSeveralSteps(d => (f(x + d) - f(x - d)) / (2 * d), x, 2);
            double fx = f(x);
            return extrapolateFromSeveralSteps(d => mode * (f(x + mode * d) - fx) / d, x, 1);
        }

        /// <summary>
        /// n-th derivative of f at x, integer 0 &lt;= n &lt;= 100, by central differences of order n
        /// with extrapolation; accuracy falls with n (relative error about 1e-12 for n = 2,
        /// 1e-9 for n = 5, 1e-6 for n = 10 on smooth functions).
        /// </summary>
        public static double nthDerivative(Func<double, double> f, double x, double n) {
            if (double.IsNaN(x) || double.IsInfinity(x) || !MathFunctions.isInteger(n) || n < 0 || n > 100) return double.NaN;
            if (n == 0) return f(x);
            if (n == 1) return derivative(f, x, 0);
            int order = (int) n;
            double[] binomial = new double[order + 1];
            binomial[0] = 1;
            for (int k = 1; k <= order; k++) binomial[k] = binomial[k - 1] * (order - k + 1) / k;
            Func<double, double> difference = h => {
                double s = 0;
                for (int k = 0; k <= order; k++) s += (k % 2 == 0 ? 1 : -1) * binomial[k] * f(x + (order / 2.0 - k) * h);
                return s / Math.Pow(h, order);
            };
            return extrapolateFromSeveralSteps(difference, x, 2);
        }

        /// <summary>Forward difference f(x + h) - f(x).</summary>
        public static double forwardDifference(Func<double, double> f, double x, double h) {
            return f(x + h) - f(x);
        }

        /// <summary>Backward difference f(x) - f(x - h).</summary>
        public static double backwardDifference(Func<double, double> f, double x, double h) {
            return f(x) - f(x - h);
        }

        /// <summary>
        /// A root of f in [a, b] (either order): Brent's method on [a, b] when f changes sign there,
        /// otherwise on the first of 64 equal subintervals where it does; NaN if none is found.
        /// </summary>
        public static double solve(Func<double, double> f, double a, double b) {
            if (double.IsNaN(a) || double.IsNaN(b) || double.IsInfinity(a) || double.IsInfinity(b)) return double.NaN;
            if (a > b) (a, b) = (b, a);
            double fa = f(a), fb = f(b);
            if (fa == 0) return a;
            if (fb == 0) return b;
            if (!(fa * fb < 0)) {
                const int PARTS = 64;
                double left = a, fLeft = fa;
                bool found = false;
                for (int i = 1; i <= PARTS && !found; i++) {
                    if (mXparser.isCurrentCalculationCancelled()) return double.NaN;
                    double right = i == PARTS ? b : a + (b - a) * i / PARTS, fRight = f(right);
                    if (fRight == 0) return right;
                    if (fLeft * fRight < 0) {
                        a = left;
                        fa = fLeft;
                        b = right;
                        fb = fRight;
                        found = true;
                    }
                    left = right;
                    fLeft = fRight;
                }
                if (!found) return double.NaN;
            }
            return brent(f, a, b, fa, fb);
        }

        /// <summary>
        /// Brent's root finder on a bracket with f(a) f(b) &lt; 0.
        /// </summary>
        private static double brent(Func<double, double> f, double a, double b, double fa, double fb) {
            double c = a, fc = fa, d = b - a, e = d;
            for (int i = 0; i < 300; i++) {
                if (mXparser.isCurrentCalculationCancelled()) return double.NaN;
                // Keep b the best estimate and c on the other side of the root.
                if (fb * fc > 0) {
                    c = a;
                    fc = fa;
                    d = e = b - a;
                }
                if (Math.Abs(fc) < Math.Abs(fb)) {
                    a = b; b = c; c = a;
                    fa = fb; fb = fc; fc = fa;
                }
                double tolerance = 2 * 1.1e-16 * Math.Abs(b) + 1e-300, m = (c - b) / 2;
                if (Math.Abs(m) <= tolerance || fb == 0) return b;
                if (Math.Abs(e) >= tolerance && Math.Abs(fa) > Math.Abs(fb)) {
                    // Secant or inverse quadratic interpolation.
                    double s = fb / fa, p, q;
                    if (a == c) {
                        p = 2 * m * s;
                        q = 1 - s;
                    } else {
                        double r = fb / fc, t = fa / fc;
                        p = s * (2 * m * t * (t - r) - (b - a) * (r - 1));
                        q = (t - 1) * (r - 1) * (s - 1);
                    }
                    if (p > 0) q = -q; else p = -p;
                    if (2 * p < Math.Min(3 * m * q - Math.Abs(tolerance * q), Math.Abs(e * q))) {
                        e = d;
                        d = p / q;
                    } else {
                        d = m;
                        e = m;
                    }
                } else {
                    d = m;
                    e = m;
                }
                a = b;
                fa = fb;
                b += Math.Abs(d) > tolerance ? d : (m > 0 ? tolerance : -tolerance);
                fb = f(b);
            }
            return b;
        }
    }
}
