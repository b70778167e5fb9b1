/*
 * Special functions: Gamma (Lanczos approximation with reflection), its logarithm, sign and
 * logarithmic derivative, the incomplete and regularized Gamma functions (series and Lentz
 * continued fraction), Beta and the incomplete Beta (Lentz continued fraction), the Lambert W
 * function (Halley iteration), the error function and its inverses (Halley iteration), the
 * exponential integral Ei and the logarithmic integrals li and Li. Invalid input gives NaN.
 * Iterations are capped; the long series and recurrences poll the work budget and cancellation.
 */
using System;

namespace org.mariuszgromada.math.mxparser.mathcollection {

    /// <summary>
    /// Gamma, Beta, Lambert W, error and integral-exponential functions.
    /// </summary>
    public static class SpecialFunctions {

        /// <summary>Euler–Mascheroni constant.</summary>
        internal const double EULER_GAMMA = 0.57721566490153286060651209008240243;
        /// <summary>li(2), the offset of the offset logarithmic integral.</summary>
        private const double LI_2 = 1.04516378011749278484458888919461313652261557815;
        private const double LANCZOS_G = 7;
        private static readonly double[] LANCZOS = {
            0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313,
            -176.61502916214059, 12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6,
            1.5056327351493116e-7
        };
        private const double EPSILON = 1e-16;
        private const double TINY = 1e-300;
        private const int MAX_ITERATIONS = 100000;

        /// <summary>
        /// ln(1 + x), accurate for small |x|.
        /// </summary>
        internal static double log1p(double x) {
            double u = 1 + x;
            return u == 1 || double.IsPositiveInfinity(x) ? x : Math.Log(u) * x / (u - 1);
        }

        /// <summary>
        /// Lanczos sum of the shifted argument z = x - 1, x >= 0.5.
        /// </summary>
        private static double lanczosSum(double z) {
            double a = LANCZOS[0];
            for (int i = 1; i < LANCZOS.Length; i++) a += LANCZOS[i] / (z + i);
            return a;
        }

        /// <summary>
        /// Gamma function for real x other than 0, -1, -2, ... (exact factorial at positive integers).
        /// </summary>
        public static double gamma(double x) {
            if (double.IsNaN(x) || x == double.NegativeInfinity) return double.NaN;
            if (MathFunctions.isInteger(x)) return x <= 0 ? double.NaN : MathFunctions.factorial(x - 1);
            if (x > 171.7) return double.PositiveInfinity;
            if (x < 0.5) return Math.PI / (double.SinPi(x) * gamma(1 - x));
            double z = x - 1, t = z + LANCZOS_G + 0.5;
            // t^(z+0.5) is split in two halves so it does not overflow before e^-t scales it down.
            double half = Math.Pow(t, (z + 0.5) / 2);
            return Math.Sqrt(2 * Math.PI) * half * Math.Exp(-t) * half * lanczosSum(z);
        }

        /// <summary>
        /// Natural logarithm of |Gamma(x)|, x not 0, -1, -2, ...
        /// </summary>
        public static double logGamma(double x) {
            if (double.IsNaN(x) || x == double.NegativeInfinity) return double.NaN;
            if (x == double.PositiveInfinity) return x;
            if (MathFunctions.isInteger(x)) {
                if (x <= 0) return double.NaN;
                if (x <= 171) return Math.Log(MathFunctions.factorial(x - 1));
            }
            if (x < 0.5) return Math.Log(Math.PI / Math.Abs(double.SinPi(x))) - logGamma(1 - x);
            double z = x - 1, t = z + LANCZOS_G + 0.5;
            return 0.5 * Math.Log(2 * Math.PI) + (z + 0.5) * Math.Log(t) - t + Math.Log(lanczosSum(z));
        }

        /// <summary>
        /// Stirling correction lnGamma(x) - ((x - 0.5) ln x - x + ln(2 pi)/2) for x >= 15, by its asymptotic series.
        /// </summary>
        private static double stirlingCorrection(double x) {
            double f = 1 / (x * x);
            return (1.0 / 12 - f * (1.0 / 360 - f * (1.0 / 1260 - f * (1.0 / 1680 - f / 1188)))) / x;
        }

        /// <summary>
        /// Sign of Gamma(x): 1 or -1; NaN at 0, -1, -2, ...
        /// </summary>
        public static double sgnGamma(double x) {
            if (double.IsNaN(x) || (MathFunctions.isInteger(x) && x <= 0) || x == double.NegativeInfinity) return double.NaN;
            if (x > 0) return 1;
            return Math.Floor(x) % 2 == 0 ? 1 : -1;
        }

        /// <summary>
        /// Digamma function psi(x) = Gamma'(x)/Gamma(x), x not 0, -1, -2, ...
        /// </summary>
        public static double diGamma(double x) {
            if (double.IsNaN(x) || (MathFunctions.isInteger(x) && x <= 0) || x == double.NegativeInfinity) return double.NaN;
            if (x == double.PositiveInfinity) return x;
            if (x < 0) return diGamma(1 - x) - Math.PI / double.TanPi(x);
            double r = 0;
            while (x < 10) {
                r -= 1 / x;
                x++;
            }
            double f = 1 / (x * x);
            // Asymptotic series ln x - 1/(2x) - sum B_2k / (2k x^2k).
            double series = f * (1.0 / 12 - f * (1.0 / 120 - f * (1.0 / 252 - f * (1.0 / 240 - f * (1.0 / 132)))));
            return r + Math.Log(x) - 0.5 / x - series;
        }

        /// <summary>
        /// Regularized lower incomplete gamma P(s, x) and upper Q(s, x) for s > 0, x >= 0;
        /// null if invalid or stopped.
        /// </summary>
        private static double[] regularizedGamma(double s, double x) {
            if (double.IsNaN(s) || double.IsNaN(x) || s <= 0 || x < 0 || double.IsInfinity(s)) return null;
            if (x == 0) return new double[] { 0, 1 };
            if (double.IsInfinity(x)) return new double[] { 1, 0 };
            // x^s e^-x / Gamma(s); for large s written as s (ln(1+t) - t) with t = (x-s)/s, which avoids
            // the cancellation of s ln x - x - lnGamma(s).
            double prefactor = s < 15 ? Math.Exp(-x + s * Math.Log(x) - logGamma(s))
                : Math.Exp(s * (log1p((x - s) / s) - (x - s) / s) - stirlingCorrection(s)) * Math.Sqrt(s / (2 * Math.PI));
            if (x < s + 1) {
                // Series: P = prefactor * sum x^n / (s (s+1) ... (s+n)).
                double term = 1 / s, sum = term;
                for (int n = 1; n < MAX_ITERATIONS; n++) {
                    if (n % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return null;
                    term *= x / (s + n);
                    sum += term;
                    if (Math.Abs(term) < Math.Abs(sum) * EPSILON) break;
                }
                double p = Math.Min(prefactor * sum, 1);
                return new double[] { p, 1 - p };
            }
            // Continued fraction for Q (modified Lentz).
            double b = x + 1 - s, c = 1 / TINY, d = 1 / b, h = d;
            for (int i = 1; i < MAX_ITERATIONS; i++) {
                if (i % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return null;
                double an = -i * (i - s);
                b += 2;
                d = an * d + b;
                if (Math.Abs(d) < TINY) d = TINY;
                c = b + an / c;
                if (Math.Abs(c) < TINY) c = TINY;
                d = 1 / d;
                double delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1) < EPSILON) break;
            }
            double q = Math.Min(prefactor * h, 1);
            return new double[] { 1 - q, q };
        }

        /// <summary>Regularized lower incomplete gamma P(s, x) = gamma(s, x)/Gamma(s), s > 0, x >= 0.</summary>
        public static double regularizedGammaLower(double s, double x) {
            double[] r = regularizedGamma(s, x);
            return r == null ? double.NaN : r[0];
        }

        /// <summary>Regularized upper incomplete gamma Q(s, x) = Gamma(s, x)/Gamma(s), s > 0, x >= 0.</summary>
        public static double regularizedGammaUpper(double s, double x) {
            double[] r = regularizedGamma(s, x);
            return r == null ? double.NaN : r[1];
        }

        /// <summary>Lower incomplete gamma gamma(s, x) = integral of t^(s-1) e^-t over [0, x], s > 0, x >= 0.</summary>
        public static double incompleteGammaLower(double s, double x) {
            return regularizedGammaLower(s, x) * gamma(s);
        }

        /// <summary>Upper incomplete gamma Gamma(s, x) = integral of t^(s-1) e^-t over [x, inf), s > 0, x >= 0.</summary>
        public static double incompleteGammaUpper(double s, double x) {
            return regularizedGammaUpper(s, x) * gamma(s);
        }

        /// <summary>Beta function B(x, y) = Gamma(x) Gamma(y) / Gamma(x + y), x > 0, y > 0.</summary>
        public static double beta(double x, double y) {
            if (double.IsNaN(x) || double.IsNaN(y) || x <= 0 || y <= 0) return double.NaN;
            if (x + y < 171) return gamma(x) * gamma(y) / gamma(x + y);
            return Math.Exp(logBeta(x, y));
        }

        /// <summary>Natural logarithm of the Beta function, x > 0, y > 0.</summary>
        public static double logBeta(double x, double y) {
            if (double.IsNaN(x) || double.IsNaN(y) || x <= 0 || y <= 0) return double.NaN;
            double big = Math.Max(x, y), small = Math.Min(x, y);
            if (big < 15) return logGamma(x) + logGamma(y) - logGamma(x + y);
            // lnGamma(big) - lnGamma(big + small) from Stirling's formula, free of cancellation.
            double difference = -(big - 0.5) * log1p(small / big) - small * Math.Log(big + small) + small
                + stirlingCorrection(big) - stirlingCorrection(big + small);
            if (small < 15) return logGamma(small) + difference;
            return 0.5 * Math.Log(2 * Math.PI) + (small - 0.5) * Math.Log(small) - small + stirlingCorrection(small) + difference;
        }

        /// <summary>
        /// Continued fraction of the incomplete beta (modified Lentz); NaN if stopped.
        /// </summary>
        private static double betaContinuedFraction(double x, double a, double b) {
            double qab = a + b, qap = a + 1, qam = a - 1;
            double c = 1, d = 1 - qab * x / qap;
            if (Math.Abs(d) < TINY) d = TINY;
            d = 1 / d;
            double h = d;
            for (int m = 1; m < MAX_ITERATIONS; m++) {
                if (m % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return double.NaN;
                int m2 = 2 * m;
                double aa = m * (b - m) * x / ((qam + m2) * (a + m2));
                d = 1 + aa * d;
                if (Math.Abs(d) < TINY) d = TINY;
                c = 1 + aa / c;
                if (Math.Abs(c) < TINY) c = TINY;
                d = 1 / d;
                h *= d * c;
                aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));
                d = 1 + aa * d;
                if (Math.Abs(d) < TINY) d = TINY;
                c = 1 + aa / c;
                if (Math.Abs(c) < TINY) c = TINY;
                d = 1 / d;
                double delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1) < EPSILON) break;
            }
            return h;
        }

        /// <summary>
        /// Regularized incomplete beta I_x(a, b) = B_x(a, b) / B(a, b), 0 &lt;= x &lt;= 1, a > 0, b > 0.
        /// </summary>
        public static double regularizedBeta(double x, double a, double b) {
            if (double.IsNaN(x) || double.IsNaN(a) || double.IsNaN(b) || a <= 0 || b <= 0 || x < 0 || x > 1) return double.NaN;
            if (double.IsInfinity(a) || double.IsInfinity(b)) return double.NaN;
            if (x == 0 || x == 1) return x;
            double front = Math.Exp(a * Math.Log(x) + b * log1p(-x) - logBeta(a, b));
            if (x < (a + 1) / (a + b + 2)) return front * betaContinuedFraction(x, a, b) / a;
            return 1 - front * betaContinuedFraction(1 - x, b, a) / b;
        }

        /// <summary>
        /// Lower incomplete beta B_x(a, b) = integral of t^(a-1) (1-t)^(b-1) over [0, x], 0 &lt;= x &lt;= 1, a > 0, b > 0.
        /// </summary>
        public static double incompleteBeta(double x, double a, double b) {
            return regularizedBeta(x, a, b) * beta(a, b);
        }

        /// <summary>
        /// Lambert W: the w with w e^w = x on branch 0 (x >= -1/e, w >= -1) or branch -1
        /// (-1/e &lt;= x &lt; 0, w &lt;= -1); other branches NaN.
        /// </summary>
        public static double lambertW(double x, double branch) {
            if (double.IsNaN(x) || (branch != 0 && branch != -1)) return double.NaN;
            double branchPoint = -1 / Math.E;
            if (x < branchPoint) return x > branchPoint - 1e-15 ? -1 : double.NaN;
            if (x == branchPoint) return -1;
            if (branch == -1 && x >= 0) return x == 0 ? double.NegativeInfinity : double.NaN;
            if (x == 0) return 0;
            if (double.IsPositiveInfinity(x)) return x;
            double p = Math.Sqrt(2 * (Math.E * x + 1)), w;
            // Initial guess: series at the branch point, else the logarithmic asymptotics.
            if (p < 0.5) {
                double s = branch == 0 ? p : -p;
                w = -1 + s - s * s / 3 + 11.0 / 72 * s * s * s;
            } else if (branch == 0) {
                w = x < 3 ? Math.Log(1 + x) * (1 - Math.Log(1 + Math.Log(1 + x)) / (2 + Math.Log(1 + x))) : Math.Log(x) - Math.Log(Math.Log(x));
            } else {
                double l = Math.Log(-x);
                w = l - Math.Log(-l);
            }
            for (int i = 0; i < 100; i++) {
                double e = Math.Exp(w), f = w * e - x;
                double step = f / (e * (w + 1) - (w + 2) * f / (2 * w + 2));
                if (!double.IsFinite(step)) break;
                w -= step;
                if (Math.Abs(step) <= 4 * EPSILON * Math.Abs(w)) break;
            }
            return w;
        }

        /// <summary>Error function erf(x) = 2/sqrt(pi) integral of e^(-t^2) over [0, x].</summary>
        public static double erf(double x) {
            if (double.IsNaN(x)) return x;
            if (x < 0) return -erf(-x);
            if (x < 1e-8) return 2 / Math.Sqrt(Math.PI) * x;
            if (x > 6) return 1;
            return regularizedGammaLower(0.5, x * x);
        }

        /// <summary>Complementary error function erfc(x) = 1 - erf(x).</summary>
        public static double erfc(double x) {
            if (double.IsNaN(x)) return x;
            if (x < 0) return 1 + erf(-x);
            if (x < 1e-8) return 1 - 2 / Math.Sqrt(Math.PI) * x;
            if (x > 27.3) return 0;
            return regularizedGammaUpper(0.5, x * x);
        }

        /// <summary>
        /// Halley iteration for the inverse of erf (sign 1) or erfc (sign -1): solves g(x) = y.
        /// </summary>
        private static double invertError(Func<double, double> g, double y, double x, double sign) {
            for (int i = 0; i < 50; i++) {
                double u = (g(x) - y) / (sign * 2 / Math.Sqrt(Math.PI) * Math.Exp(-x * x));
                double step = u / (1 + x * u);
                if (!double.IsFinite(step)) break;
                x -= step;
                if (Math.Abs(step) <= 4 * EPSILON * Math.Abs(x)) break;
            }
            return x;
        }

        /// <summary>Inverse error function, y in [-1, 1] (+-1 give +-Infinity).</summary>
        public static double erfInv(double y) {
            if (double.IsNaN(y) || y < -1 || y > 1) return double.NaN;
            if (y == 0) return 0;
            if (Math.Abs(y) > 0.5) return Math.Sign(y) * erfcInv(1 - Math.Abs(y));
            return invertError(erf, y, y * Math.Sqrt(Math.PI) / 2 * (1 + Math.PI / 12 * y * y), 1);
        }

        /// <summary>Inverse complementary error function, y in [0, 2] (0 gives +Infinity, 2 gives -Infinity).</summary>
        public static double erfcInv(double y) {
            if (double.IsNaN(y) || y < 0 || y > 2) return double.NaN;
            if (y == 0) return double.PositiveInfinity;
            if (y == 2) return double.NegativeInfinity;
            if (y > 1) return -erfcInv(2 - y);
            if (y > 0.5) return erfInv(1 - y);
            // Initial guess from a rational approximation of the normal tail quantile.
            double t = Math.Sqrt(-2 * Math.Log(y / 2));
            double z = t - (2.515517 + t * (0.802853 + t * 0.010328)) / (1 + t * (1.432788 + t * (0.189269 + t * 0.001308)));
            return invertError(erfc, y, z / Math.Sqrt(2), -1);
        }

        /// <summary>
        /// Exponential integral Ei(x) = principal value of the integral of e^t/t over (-inf, x], x != 0 (Ei(0) = -Infinity).
        /// </summary>
        public static double exponentialIntegralEi(double x) {
            if (double.IsNaN(x)) return x;
            if (x == 0) return double.NegativeInfinity;
            if (x == double.NegativeInfinity) return 0;
            if (x > 710) return double.PositiveInfinity;
            if (x < -1) {
                // Ei(x) = -E1(-x); continued fraction of E1 (modified Lentz).
                double t = -x, b = t + 1, c = 1 / TINY, d = 1 / b, h = d;
                for (int i = 1; i < MAX_ITERATIONS; i++) {
                    double an = -(double) i * i;
                    b += 2;
                    d = 1 / (an * d + b);
                    c = b + an / c;
                    double delta = c * d;
                    h *= delta;
                    if (Math.Abs(delta - 1) < EPSILON) break;
                }
                return -h * Math.Exp(-t);
            }
            if (x > 50) {
                // Asymptotic series e^x/x * sum k!/x^k, stopped at its smallest term.
                double sum = 1, term = 1;
                for (int k = 1; k < x; k++) {
                    double next = term * k / x;
                    if (next > term || next < EPSILON * sum) break;
                    term = next;
                    sum += term;
                }
                return Math.Exp(x) / x * sum;
            }
            // Convergent series gamma + ln|x| + sum x^k / (k k!).
            double s = 0, power = 1;
            for (int k = 1; k < 1000; k++) {
                power *= x / k;
                double term = power / k;
                s += term;
                if (Math.Abs(term) < EPSILON * Math.Abs(s)) break;
            }
            return EULER_GAMMA + Math.Log(Math.Abs(x)) + s;
        }

        /// <summary>Logarithmic integral li(x) = Ei(ln x), x >= 0 (li(0) = 0, li(1) = -Infinity).</summary>
        public static double logarithmicIntegralLi(double x) {
            if (double.IsNaN(x) || x < 0) return double.NaN;
            if (x == 0) return 0;
            return exponentialIntegralEi(Math.Log(x));
        }

        /// <summary>Offset logarithmic integral Li(x) = li(x) - li(2), x >= 0.</summary>
        public static double offsetLogarithmicIntegralLi(double x) {
            return logarithmicIntegralLi(x) - LI_2;
        }
    }
}
