/*
 * Operators, elementary functions and the simple variadic functions the calculator dispatches
 * keywords to: arithmetic, roots, trigonometric and hyperbolic functions with their inverses,
 * logarithms, rounding, interval indicators, digits in a base, continued fractions and list
 * statistics. Every method returns NaN for NaN arguments (except the NaN test and the coalescing
 * functions) and for arguments outside its domain, and never throws. Trigonometric functions work
 * in radians. Also holds continueWork, the work-budget and cancellation check that the long loops
 * of MathFunctions, NumberTheory and SpecialFunctions call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace org.mariuszgromada.math.mxparser.mathcollection {

    /// <summary>
    /// Operators, elementary functions and simple variadic functions.
    /// </summary>
    public static class MathFunctions {

        /// <summary>
        /// Loops draw on the work budget and poll cancellation once per this many iterations.
        /// </summary>
        internal const int WORK_BLOCK = 1024;
        private static readonly double[] FACTORIALS = makeFactorials();

        private static double[] makeFactorials() {
            double[] f = new double[171];
            f[0] = 1;
            for (int i = 1; i <= 170; i++) f[i] = f[i - 1] * i;
            return f;
        }

        /// <summary>
        /// Draws work from the calculation budget and polls cancellation; false means stop and
        /// return NaN.
        /// </summary>
        internal static bool continueWork(long work) {
            return EvaluationContext.consumeNumericalWork(work) && !mXparser.isCurrentCalculationCancelled();
        }

        /// <summary>
        /// True for finite whole numbers.
        /// </summary>
        internal static bool isInteger(double x) {
            return double.IsFinite(x) && x == Math.Floor(x);
        }

        /// <summary>a / b (IEEE: division by 0 gives an infinity or NaN).</summary>
        public static double divide(double a, double b) { return a / b; }

        /// <summary>
        /// x^y; a negative base with exponent 1/n, n an odd integer, gives the real (negative) root.
        /// </summary>
        public static double power(double x, double y) {
            if (x < 0 && double.IsFinite(y) && !isInteger(y)) {
                double n = 1 / y;
                if (isInteger(n) && Math.Abs(n) % 2 == 1) return -Math.Pow(-x, y);
            }
            return Math.Pow(x, y);
        }

        /// <summary>
        /// Tetration a^^n = a^(a^(...)) with n copies of a, for integer n >= 0 (a^^0 = 1).
        /// </summary>
        public static double tetration(double a, double n) {
            if (double.IsNaN(a) || !isInteger(n) || n < 0) return double.NaN;
            double r = 1, previous = double.NaN, beforePrevious = double.NaN;
            for (double i = 1; i <= n; i++) {
                if (i % WORK_BLOCK == 0 && !continueWork(WORK_BLOCK)) return double.NaN;
                beforePrevious = previous;
                previous = r;
                r = Math.Pow(a, r);
                // A fixed point or a 2-cycle decides every remaining step.
                if (r == previous || double.IsNaN(r) || double.IsInfinity(r)) return r;
                if (r == beforePrevious) return (n - i) % 2 == 0 ? r : previous;
            }
            return r;
        }

        /// <summary>
        /// n! for integer n >= 0 (+Infinity above 170).
        /// </summary>
        public static double factorial(double n) {
            if (!isInteger(n) || n < 0) return double.NaN;
            return n > 170 ? double.PositiveInfinity : FACTORIALS[(int) n];
        }

        /// <summary>x / 100.</summary>
        public static double percent(double x) { return x / 100; }

        /// <summary>
        /// n-th root of x (n != 0); an odd integer n gives the negative real root of a negative x,
        /// an even n of a negative x is NaN.
        /// </summary>
        public static double root(double n, double x) {
            if (double.IsNaN(n) || double.IsNaN(x) || n == 0) return double.NaN;
            if (n == 2) return Math.Sqrt(x);
            if (n == 3) return Math.Cbrt(x);
            double ax = Math.Abs(x);
            if (x < 0 && !(isInteger(n) && Math.Abs(n) % 2 == 1)) return double.NaN;
            double r = Math.Pow(ax, 1 / n);
            // One Newton step makes exact roots such as root(5, 32) = 2 come out exact.
            if (isInteger(n) && n > 0 && n < 1024 && r > 0 && double.IsFinite(r)) {
                double corrected = r - (Math.Pow(r, n) - ax) / (n * Math.Pow(r, n - 1));
                if (double.IsFinite(corrected)) r = corrected;
            }
            return x < 0 ? -r : r;
        }

        /// <summary>Square root, x >= 0.</summary>
        public static double sqrt(double x) { return Math.Sqrt(x); }
        /// <summary>Real cube root, any x.</summary>
        public static double cbrt(double x) { return Math.Cbrt(x); }
        /// <summary>Fourth root, x >= 0.</summary>
        public static double fourthRoot(double x) { return Math.Sqrt(Math.Sqrt(x)); }

        /// <summary>Sine (radians).</summary>
        public static double sin(double x) { return Math.Sin(x); }
        /// <summary>Cosine (radians).</summary>
        public static double cos(double x) { return Math.Cos(x); }
        /// <summary>Tangent (radians).</summary>
        public static double tan(double x) { return Math.Tan(x); }
        /// <summary>Cotangent cos/sin (radians).</summary>
        public static double ctan(double x) { return Math.Cos(x) / Math.Sin(x); }
        /// <summary>Secant 1/cos (radians).</summary>
        public static double sec(double x) { return 1 / Math.Cos(x); }
        /// <summary>Cosecant 1/sin (radians).</summary>
        public static double cosec(double x) { return 1 / Math.Sin(x); }
        /// <summary>Arcsine, x in [-1, 1], result in [-pi/2, pi/2].</summary>
        public static double asin(double x) { return Math.Asin(x); }
        /// <summary>Arccosine, x in [-1, 1], result in [0, pi].</summary>
        public static double acos(double x) { return Math.Acos(x); }
        /// <summary>Arctangent, result in (-pi/2, pi/2).</summary>
        public static double atan(double x) { return Math.Atan(x); }
        /// <summary>Arccotangent atan(1/x), actan(0) = pi/2; result in (-pi/2, pi/2].</summary>
        public static double actan(double x) { return x == 0 ? Math.PI / 2 : Math.Atan(1 / x); }
        /// <summary>Arcsecant acos(1/x), |x| >= 1.</summary>
        public static double arcsec(double x) { return Math.Acos(1 / x); }
        /// <summary>Arccosecant asin(1/x), |x| >= 1.</summary>
        public static double arccsc(double x) { return Math.Asin(1 / x); }
        /// <summary>Angle of the point (x, y): Math.Atan2(y, x), first argument y, second x; result in (-pi, pi].</summary>
        public static double atan2(double y, double x) { return Math.Atan2(y, x); }

        /// <summary>Hyperbolic sine.</summary>
        public static double sinh(double x) { return Math.Sinh(x); }
        /// <summary>Hyperbolic cosine.</summary>
        public static double cosh(double x) { return Math.Cosh(x); }
        /// <summary>Hyperbolic tangent.</summary>
        public static double tanh(double x) { return Math.Tanh(x); }
        /// <summary>Hyperbolic cotangent 1/tanh, x != 0.</summary>
        public static double coth(double x) { return 1 / Math.Tanh(x); }
        /// <summary>Hyperbolic secant 1/cosh.</summary>
        public static double sech(double x) { return 1 / Math.Cosh(x); }
        /// <summary>Hyperbolic cosecant 1/sinh, x != 0.</summary>
        public static double csch(double x) { return 1 / Math.Sinh(x); }
        /// <summary>Inverse hyperbolic sine.</summary>
        public static double asinh(double x) { return Math.Asinh(x); }
        /// <summary>Inverse hyperbolic cosine, x >= 1.</summary>
        public static double acosh(double x) { return Math.Acosh(x); }
        /// <summary>Inverse hyperbolic tangent, |x| &lt;= 1.</summary>
        public static double atanh(double x) { return Math.Atanh(x); }
        /// <summary>Inverse hyperbolic cotangent atanh(1/x), |x| >= 1.</summary>
        public static double acoth(double x) { return Math.Atanh(1 / x); }
        /// <summary>Inverse hyperbolic secant acosh(1/x), 0 &lt; x &lt;= 1.</summary>
        public static double asech(double x) { return Math.Acosh(1 / x); }
        /// <summary>Inverse hyperbolic cosecant asinh(1/x), x != 0.</summary>
        public static double acsch(double x) { return Math.Asinh(1 / x); }

        /// <summary>Natural logarithm, x > 0.</summary>
        public static double ln(double x) { return Math.Log(x); }
        /// <summary>Binary logarithm, x > 0.</summary>
        public static double log2(double x) { return Math.Log2(x); }
        /// <summary>Common logarithm, x > 0.</summary>
        public static double log10(double x) { return Math.Log10(x); }
        /// <summary>Logarithm of x to base b (base first), b > 0, b != 1, x > 0.</summary>
        public static double log(double b, double x) { return Math.Log(x, b); }
        /// <summary>e^x.</summary>
        public static double exp(double x) { return Math.Exp(x); }
        /// <summary>Absolute value.</summary>
        public static double abs(double x) { return Math.Abs(x); }
        /// <summary>Sign: -1, 0 or 1.</summary>
        public static double sgn(double x) { return double.IsNaN(x) ? double.NaN : Math.Sign(x); }
        /// <summary>Largest integer &lt;= x.</summary>
        public static double floor(double x) { return Math.Floor(x); }
        /// <summary>Smallest integer >= x.</summary>
        public static double ceil(double x) { return Math.Ceiling(x); }

        /// <summary>
        /// x rounded to n decimal places (n integer, negative n rounds to tens, hundreds, ...),
        /// halves away from zero; the shortest decimal text of x is rounded, so round(2.675, 2) = 2.68.
        /// </summary>
        public static double round(double x, double n) {
            if (double.IsNaN(x) || !isInteger(n)) return double.NaN;
            if (double.IsInfinity(x) || n > 300) return x;
            if (n < 0) {
                double scale = Math.Pow(10, -n);
                return round(x / scale, 0) * scale;
            }
            if (Math.Abs(x) >= 1e27) return x;
            decimal d = decimal.Parse(x.ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
            if (n > 28) return x;
            return (double) decimal.Round(d, (int) n, MidpointRounding.AwayFromZero);
        }

        /// <summary>Modulo a - b*floor(a/b), with the sign of b.</summary>
        public static double mod(double a, double b) { return a - b * Math.Floor(a / b); }
        /// <summary>Degrees to radians.</summary>
        public static double rad(double x) { return x * Math.PI / 180; }
        /// <summary>Radians to degrees.</summary>
        public static double deg(double x) { return x * 180 / Math.PI; }
        /// <summary>Normalized sinc sin(pi x)/(pi x), sa(0) = 1.</summary>
        public static double sa(double x) { return x == 0 ? 1 : Math.Sin(Math.PI * x) / (Math.PI * x); }
        /// <summary>Unnormalized sinc sin(x)/x, sinc(0) = 1.</summary>
        public static double sinc(double x) { return x == 0 ? 1 : Math.Sin(x) / x; }

        /// <summary>
        /// Unit in the last place: distance from |x| to the next larger double (+Infinity for infinities).
        /// </summary>
        public static double ulp(double x) {
            double a = Math.Abs(x);
            if (double.IsInfinity(a)) return double.PositiveInfinity;
            if (a == double.MaxValue) return a - Math.BitDecrement(a);
            return Math.BitIncrement(a) - a;
        }

        /// <summary>1 if x is NaN, else 0.</summary>
        public static double isNaN(double x) { return double.IsNaN(x) ? 1 : 0; }

        /// <summary>Indicator of the open interval: 1 if a &lt; x &lt; b, else 0.</summary>
        public static double chi(double x, double a, double b) {
            return double.IsNaN(x) || double.IsNaN(a) || double.IsNaN(b) ? double.NaN : a < x && x < b ? 1 : 0;
        }
        /// <summary>Indicator of the closed interval: 1 if a &lt;= x &lt;= b, else 0.</summary>
        public static double chiLR(double x, double a, double b) {
            return double.IsNaN(x) || double.IsNaN(a) || double.IsNaN(b) ? double.NaN : a <= x && x <= b ? 1 : 0;
        }
        /// <summary>Indicator of [a, b): 1 if a &lt;= x &lt; b, else 0.</summary>
        public static double chiL(double x, double a, double b) {
            return double.IsNaN(x) || double.IsNaN(a) || double.IsNaN(b) ? double.NaN : a <= x && x < b ? 1 : 0;
        }
        /// <summary>Indicator of (a, b]: 1 if a &lt; x &lt;= b, else 0.</summary>
        public static double chiR(double x, double a, double b) {
            return double.IsNaN(x) || double.IsNaN(a) || double.IsNaN(b) ? double.NaN : a < x && x <= b ? 1 : 0;
        }

        /// <summary>
        /// Digits of the integer part of |x| in an integer base >= 2, least significant first; null if invalid.
        /// </summary>
        private static List<double> digitsOf(double x, double b) {
            if (double.IsNaN(x) || double.IsInfinity(x) || !isInteger(b) || b < 2) return null;
            double v = Math.Floor(Math.Abs(x));
            List<double> digits = new List<double>();
            do {
                double r = v % b;
                digits.Add(r);
                v = Math.Floor((v - r) / b);
            } while (v > 0);
            return digits;
        }

        /// <summary>Number of decimal digits of the integer part of |x| (ndig10(0) = 1).</summary>
        public static double ndig10(double x) { return ndig(x, 10); }

        /// <summary>
        /// Number of digits of the integer part of |x| in integer base b >= 1 (base 1: |x| digits; 0 has 1 digit).
        /// </summary>
        public static double ndig(double x, double b) {
            if (b == 1) return double.IsFinite(x) ? Math.Max(Math.Floor(Math.Abs(x)), 1) : double.NaN;
            List<double> digits = digitsOf(x, b);
            return digits == null ? double.NaN : digits.Count;
        }

        /// <summary>
        /// Decimal digit of the integer part of |x| at position n: n = 1, 2, ... counts from the left
        /// (most significant first), n = 0, -1, -2, ... from the right (0 is the units digit); NaN past the digits.
        /// </summary>
        public static double digit10(double x, double n) { return digit(x, n, 10); }

        /// <summary>
        /// Digit of the integer part of |x| in integer base b >= 1 at position n, counted as in digit10.
        /// </summary>
        public static double digit(double x, double n, double b) {
            if (!isInteger(n)) return double.NaN;
            // Unary: |x| ones (a single 0 digit for 0).
            if (b == 1 && double.IsFinite(x)) {
                double ones = Math.Floor(Math.Abs(x));
                return ones == 0 ? (n == 1 || n == 0 ? 0 : double.NaN) : n >= 1 - ones && n <= ones ? 1 : double.NaN;
            }
            List<double> digits = digitsOf(x, b);
            if (digits == null) return double.NaN;
            int count = digits.Count;
            double index = n >= 1 ? count - n : -n;
            return index < 0 || index >= count ? double.NaN : digits[(int) index];
        }

        /// <summary>
        /// Value of the digit list d1, d2, ... (most significant first) in base b: the first element is
        /// the base (integer >= 1), each digit an integer in [0, b-1] (0 or 1 in base 1).
        /// </summary>
        public static double baseValue(double[] values) {
            if (values == null || values.Length < 2) return double.NaN;
            double b = values[0];
            if (!isInteger(b) || b < 1) return double.NaN;
            double r = 0;
            for (int i = 1; i < values.Length; i++) {
                double d = values[i];
                if (!isInteger(d) || d < 0 || d > Math.Max(b - 1, 1)) return double.NaN;
                r = r * b + d;
            }
            return r;
        }

        /// <summary>Continued fraction a0 + 1/(a1 + 1/(a2 + ...)) of the list a0, a1, ...</summary>
        public static double continuedFraction(double[] a) {
            if (a == null || a.Length == 0) return double.NaN;
            double r = a[a.Length - 1];
            for (int i = a.Length - 2; i >= 0; i--) r = a[i] + 1 / r;
            return r;
        }

        /// <summary>
        /// Continuant K(x1, ..., xn): K() = 1, K(x1) = x1, K(x1..xn) = xn K(x1..xn-1) + K(x1..xn-2).
        /// </summary>
        public static double continuedPolynomial(double[] x) {
            if (x == null || x.Length == 0) return double.NaN;
            double previous = 1, current = x[0];
            for (int i = 1; i < x.Length; i++) {
                double next = x[i] * current + previous;
                previous = current;
                current = next;
            }
            return current;
        }

        private static bool hasNaN(double[] x) {
            if (x == null || x.Length == 0) return true;
            foreach (double v in x) if (double.IsNaN(v)) return true;
            return false;
        }

        /// <summary>Smallest element.</summary>
        public static double min(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double r = x[0];
            foreach (double v in x) r = Math.Min(r, v);
            return r;
        }

        /// <summary>Largest element.</summary>
        public static double max(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double r = x[0];
            foreach (double v in x) r = Math.Max(r, v);
            return r;
        }

        /// <summary>Greatest common divisor of integers (gcd(0, 0) = 0; signs ignored).</summary>
        public static double gcd(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double g = 0;
            foreach (double v in x) {
                if (!isInteger(v)) return double.NaN;
                double a = Math.Abs(v);
                while (a != 0) {
                    double t = g % a;
                    g = a;
                    a = t;
                }
            }
            return g;
        }

        /// <summary>Least common multiple of integers (0 if any is 0; signs ignored).</summary>
        public static double lcm(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double l = 1;
            foreach (double v in x) {
                if (!isInteger(v)) return double.NaN;
                if (v == 0) l = 0;
                if (l == 0) continue;
                double a = Math.Abs(v);
                l = l / gcd(new double[] { l, a }) * a;
            }
            return l;
        }

        /// <summary>Sum of the elements.</summary>
        public static double sum(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double r = 0;
            foreach (double v in x) r += v;
            return r;
        }

        /// <summary>Product of the elements.</summary>
        public static double product(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double r = 1;
            foreach (double v in x) r *= v;
            return r;
        }

        /// <summary>Arithmetic mean.</summary>
        public static double mean(double[] x) { return hasNaN(x) ? double.NaN : sum(x) / x.Length; }

        /// <summary>Unbiased sample variance (divisor n-1; NaN for one element).</summary>
        public static double variance(double[] x) {
            if (hasNaN(x) || x.Length < 2) return double.NaN;
            double m = mean(x), s = 0;
            foreach (double v in x) s += (v - m) * (v - m);
            return s / (x.Length - 1);
        }

        /// <summary>Sample standard deviation: square root of the unbiased variance.</summary>
        public static double standardDeviation(double[] x) { return Math.Sqrt(variance(x)); }

        /// <summary>Median (mean of the two middle elements for an even count).</summary>
        public static double median(double[] x) {
            if (hasNaN(x)) return double.NaN;
            double[] s = (double[]) x.Clone();
            Array.Sort(s);
            int n = s.Length;
            return n % 2 == 1 ? s[n / 2] : (s[n / 2 - 1] + s[n / 2]) / 2;
        }

        /// <summary>Most frequent element; on a tie the one that appears first in the list.</summary>
        public static double mode(double[] x) {
            if (hasNaN(x)) return double.NaN;
            Dictionary<double, int> counts = new Dictionary<double, int>();
            foreach (double v in x) counts[v] = counts.GetValueOrDefault(v) + 1;
            double best = x[0];
            foreach (double v in x) if (counts[v] > counts[best]) best = v;
            return best;
        }

        /// <summary>Number of distinct elements.</summary>
        public static double ndist(double[] x) {
            return hasNaN(x) ? double.NaN : new HashSet<double>(x).Count;
        }

        /// <summary>1-based index of the first smallest element.</summary>
        public static double argmin(double[] x) {
            if (hasNaN(x)) return double.NaN;
            int best = 0;
            for (int i = 1; i < x.Length; i++) if (x[i] < x[best]) best = i;
            return best + 1;
        }

        /// <summary>1-based index of the first largest element.</summary>
        public static double argmax(double[] x) {
            if (hasNaN(x)) return double.NaN;
            int best = 0;
            for (int i = 1; i < x.Length; i++) if (x[i] > x[best]) best = i;
            return best + 1;
        }

        /// <summary>First element that is not NaN, NaN if there is none.</summary>
        public static double coalesce(double[] x) {
            if (x != null) foreach (double v in x) if (!double.IsNaN(v)) return v;
            return double.NaN;
        }
    }
}
