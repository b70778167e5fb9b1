/*
 * Probability distributions: density (or mass), cumulative distribution, quantile and a random
 * draw for the continuous uniform, discrete uniform, normal, Student's t, chi-squared and
 * Snedecor's F distributions, plus plain random variables. Distribution functions come from the
 * error, regularized gamma and regularized beta functions; the t, chi-squared and F quantiles
 * invert the cdf by Newton steps kept inside a bisection bracket, and their random draws invert
 * the cdf at a uniform number. Invalid parameters give NaN. Random numbers come from the
 * thread-safe System.Random.Shared.
 */
using System;

namespace org.mariuszgromada.math.mxparser.mathcollection {

    /// <summary>
    /// Distribution functions, quantiles and random variables.
    /// </summary>
    public static class ProbabilityDistributions {

        /// <summary>Bound of the random integers: rndInteger lies in [-RANDOM_BOUND, RANDOM_BOUND].</summary>
        private const long RANDOM_BOUND = 100000000;

        private static bool isNaN(double a, double b, double c) {
            return double.IsNaN(a) || double.IsNaN(b) || double.IsNaN(c);
        }

        private static bool isProbability(double p) {
            return p >= 0 && p <= 1;
        }

        /// <summary>
        /// x with cdf(x) = p for an increasing cdf, searched from x inside the bracket [lo, hi]
        /// (a bound may be infinite; it is replaced by an expanding finite one).
        /// </summary>
        private static double invertCdf(Func<double, double> cdf, Func<double, double> pdf, double p, double x, double lo, double hi) {
            if (double.IsInfinity(lo)) {
                lo = Math.Min(x, -1);
                for (int i = 0; i < 2100 && cdf(lo) > p; i++) lo *= 2;
            }
            if (double.IsInfinity(hi)) {
                hi = Math.Max(x, 1);
                for (int i = 0; i < 2100 && cdf(hi) < p; i++) hi *= 2;
            }
            if (!(x > lo && x < hi)) x = (lo + hi) / 2;
            for (int i = 0; i < 400; i++) {
                if (mXparser.isCurrentCalculationCancelled()) return double.NaN;
                double f = cdf(x) - p;
                if (double.IsNaN(f)) return double.NaN;
                if (f == 0) return x;
                if (f < 0) lo = x; else hi = x;
                double next = x - f / pdf(x);
                bool newton = next > lo && next < hi;
                if (!newton) next = lo + (hi - lo) / 2;
                double tolerance = 1e-15 * Math.Abs(next) + 1e-300;
                if ((newton && Math.Abs(next - x) <= tolerance) || hi - lo <= tolerance) return next;
                x = next;
            }
            return x;
        }

        /// <summary>Uniform number in (0, 1).</summary>
        private static double openUniform() {
            double u;
            do {
                u = Random.Shared.NextDouble();
            } while (u == 0);
            return u;
        }

        /// <summary>Density of the continuous uniform distribution on [a, b], a &lt; b.</summary>
        public static double pdfUniformContinuous(double x, double a, double b) {
            if (isNaN(x, a, b) || !(a < b)) return double.NaN;
            return x < a || x > b ? 0 : 1 / (b - a);
        }

        /// <summary>Cdf of the continuous uniform distribution on [a, b], a &lt; b.</summary>
        public static double cdfUniformContinuous(double x, double a, double b) {
            if (isNaN(x, a, b) || !(a < b)) return double.NaN;
            return x <= a ? 0 : x >= b ? 1 : (x - a) / (b - a);
        }

        /// <summary>Quantile a + p (b - a) of the continuous uniform distribution, p in [0, 1], a &lt; b.</summary>
        public static double qntUniformContinuous(double p, double a, double b) {
            if (isNaN(p, a, b) || !(a < b) || !isProbability(p)) return double.NaN;
            return a + p * (b - a);
        }

        /// <summary>Random number from the continuous uniform distribution on [a, b), a &lt; b.</summary>
        public static double rndUniformContinuous(double a, double b) {
            if (double.IsNaN(a) || double.IsNaN(b) || !(a < b)) return double.NaN;
            return a + Random.Shared.NextDouble() * (b - a);
        }

        private static bool isIntegerRange(double a, double b) {
            return MathFunctions.isInteger(a) && MathFunctions.isInteger(b) && a <= b;
        }

        /// <summary>Probability mass at x of the discrete uniform distribution on the integers a..b, a &lt;= b.</summary>
        public static double pdfUniformDiscrete(double x, double a, double b) {
            if (double.IsNaN(x) || !isIntegerRange(a, b)) return double.NaN;
            return MathFunctions.isInteger(x) && x >= a && x <= b ? 1 / (b - a + 1) : 0;
        }

        /// <summary>Cdf of the discrete uniform distribution on the integers a..b, a &lt;= b.</summary>
        public static double cdfUniformDiscrete(double x, double a, double b) {
            if (double.IsNaN(x) || !isIntegerRange(a, b)) return double.NaN;
            return x < a ? 0 : x >= b ? 1 : (Math.Floor(x) - a + 1) / (b - a + 1);
        }

        /// <summary>Quantile of the discrete uniform distribution on a..b: smallest integer x with cdf(x) >= p, p in [0, 1].</summary>
        public static double qntUniformDiscrete(double p, double a, double b) {
            if (double.IsNaN(p) || !isIntegerRange(a, b) || !isProbability(p)) return double.NaN;
            double n = b - a + 1, k = Math.Ceiling(p * n);
            if (k > 1 && (k - 1) / n >= p) k--;
            return a + Math.Max(k, 1) - 1;
        }

        /// <summary>Random integer from the discrete uniform distribution on a..b, a &lt;= b.</summary>
        public static double rndUniformDiscrete(double a, double b) {
            if (!isIntegerRange(a, b)) return double.NaN;
            return Math.Min(a + Math.Floor(Random.Shared.NextDouble() * (b - a + 1)), b);
        }

        private static bool isNormal(double mu, double sigma) {
            return double.IsFinite(mu) && double.IsFinite(sigma) && sigma > 0;
        }

        /// <summary>Density of the normal distribution with mean mu and standard deviation sigma > 0.</summary>
        public static double pdfNormal(double x, double mu, double sigma) {
            if (double.IsNaN(x) || !isNormal(mu, sigma)) return double.NaN;
            double z = (x - mu) / sigma;
            return Math.Exp(-z * z / 2) / (sigma * Math.Sqrt(2 * Math.PI));
        }

        /// <summary>Cdf of the normal distribution with mean mu and standard deviation sigma > 0.</summary>
        public static double cdfNormal(double x, double mu, double sigma) {
            if (double.IsNaN(x) || !isNormal(mu, sigma)) return double.NaN;
            return 0.5 * SpecialFunctions.erfc(-(x - mu) / (sigma * Math.Sqrt(2)));
        }

        /// <summary>Quantile of the normal distribution, p in [0, 1], sigma > 0.</summary>
        public static double qntNormal(double p, double mu, double sigma) {
            if (double.IsNaN(p) || !isNormal(mu, sigma) || !isProbability(p)) return double.NaN;
            return mu - sigma * Math.Sqrt(2) * SpecialFunctions.erfcInv(2 * p);
        }

        /// <summary>Random number from the normal distribution with mean mu and standard deviation sigma > 0.</summary>
        public static double rndNormal(double mu, double sigma) {
            if (!isNormal(mu, sigma)) return double.NaN;
            return mu + sigma * rndNormal01();
        }

        private static bool isDegree(double v) {
            return v > 0 && v < double.PositiveInfinity;
        }

        /// <summary>Density of Student's t distribution with v > 0 degrees of freedom.</summary>
        public static double pdfStudentT(double x, double v) {
            if (double.IsNaN(x) || !isDegree(v)) return double.NaN;
            return Math.Exp(SpecialFunctions.logGamma((v + 1) / 2) - SpecialFunctions.logGamma(v / 2) - 0.5 * Math.Log(v * Math.PI)
                - (v + 1) / 2 * SpecialFunctions.log1p(x * x / v));
        }

        /// <summary>Cdf of Student's t distribution with v > 0 degrees of freedom.</summary>
        public static double cdfStudentT(double x, double v) {
            if (double.IsNaN(x) || !isDegree(v)) return double.NaN;
            double tail = 0.5 * SpecialFunctions.regularizedBeta(v / (v + x * x), v / 2, 0.5);
            return x > 0 ? 1 - tail : tail;
        }

        /// <summary>Quantile of Student's t distribution, p in [0, 1], v > 0.</summary>
        public static double qntStudentT(double p, double v) {
            if (double.IsNaN(p) || !isDegree(v) || !isProbability(p)) return double.NaN;
            if (p == 0) return double.NegativeInfinity;
            if (p == 1) return double.PositiveInfinity;
            if (p == 0.5) return 0;
            return invertCdf(x => cdfStudentT(x, v), x => pdfStudentT(x, v), p, qntNormal(p, 0, 1), double.NegativeInfinity, double.PositiveInfinity);
        }

        /// <summary>Random number from Student's t distribution with v > 0 degrees of freedom.</summary>
        public static double rndStudentT(double v) {
            return isDegree(v) ? qntStudentT(openUniform(), v) : double.NaN;
        }

        /// <summary>Density of the chi-squared distribution with k > 0 degrees of freedom.</summary>
        public static double pdfChiSquared(double x, double k) {
            if (double.IsNaN(x) || !isDegree(k)) return double.NaN;
            if (x < 0 || double.IsPositiveInfinity(x)) return 0;
            if (x == 0) return k < 2 ? double.PositiveInfinity : k == 2 ? 0.5 : 0;
            return Math.Exp((k / 2 - 1) * Math.Log(x) - x / 2 - k / 2 * Math.Log(2) - SpecialFunctions.logGamma(k / 2));
        }

        /// <summary>Cdf of the chi-squared distribution with k > 0 degrees of freedom.</summary>
        public static double cdfChiSquared(double x, double k) {
            if (double.IsNaN(x) || !isDegree(k)) return double.NaN;
            return x <= 0 ? 0 : SpecialFunctions.regularizedGammaLower(k / 2, x / 2);
        }

        /// <summary>Quantile of the chi-squared distribution, p in [0, 1], k > 0.</summary>
        public static double qntChiSquared(double p, double k) {
            if (double.IsNaN(p) || !isDegree(k) || !isProbability(p)) return double.NaN;
            if (p == 0) return 0;
            if (p == 1) return double.PositiveInfinity;
            // Wilson-Hilferty approximation as the starting point.
            double c = 2 / (9 * k), guess = k * Math.Pow(Math.Max(1 - c + qntNormal(p, 0, 1) * Math.Sqrt(c), 0.01), 3);
            return invertCdf(x => cdfChiSquared(x, k), x => pdfChiSquared(x, k), p, guess, 0, double.PositiveInfinity);
        }

        /// <summary>Random number from the chi-squared distribution with k > 0 degrees of freedom.</summary>
        public static double rndChiSquared(double k) {
            return isDegree(k) ? qntChiSquared(openUniform(), k) : double.NaN;
        }

        /// <summary>Density of Snedecor's F distribution with d1 > 0 and d2 > 0 degrees of freedom.</summary>
        public static double pdfSnedecorF(double x, double d1, double d2) {
            if (isNaN(x, d1, d2) || !isDegree(d1) || !isDegree(d2)) return double.NaN;
            if (x < 0 || double.IsPositiveInfinity(x)) return 0;
            if (x == 0) return d1 < 2 ? double.PositiveInfinity : d1 == 2 ? 1 : 0;
            return Math.Exp(0.5 * (d1 * Math.Log(d1 * x) + d2 * Math.Log(d2) - (d1 + d2) * Math.Log(d1 * x + d2)) - Math.Log(x)
                - SpecialFunctions.logBeta(d1 / 2, d2 / 2));
        }

        /// <summary>Cdf of Snedecor's F distribution with d1 > 0 and d2 > 0 degrees of freedom.</summary>
        public static double cdfSnedecorF(double x, double d1, double d2) {
            if (isNaN(x, d1, d2) || !isDegree(d1) || !isDegree(d2)) return double.NaN;
            if (x <= 0) return 0;
            if (double.IsPositiveInfinity(x)) return 1;
            return SpecialFunctions.regularizedBeta(d1 * x / (d1 * x + d2), d1 / 2, d2 / 2);
        }

        /// <summary>Quantile of Snedecor's F distribution, p in [0, 1], d1 > 0, d2 > 0.</summary>
        public static double qntSnedecorF(double p, double d1, double d2) {
            if (isNaN(p, d1, d2) || !isDegree(d1) || !isDegree(d2) || !isProbability(p)) return double.NaN;
            if (p == 0) return 0;
            if (p == 1) return double.PositiveInfinity;
            return invertCdf(x => cdfSnedecorF(x, d1, d2), x => pdfSnedecorF(x, d1, d2), p, d2 > 2 ? d2 / (d2 - 2) : 1, 0, double.PositiveInfinity);
        }

        /// <summary>Random number from Snedecor's F distribution with d1 > 0 and d2 > 0 degrees of freedom.</summary>
        public static double rndSnedecorF(double d1, double d2) {
            return isDegree(d1) && isDegree(d2) ? qntSnedecorF(openUniform(), d1, d2) : double.NaN;
        }

        /// <summary>Random number uniform in [0, 1).</summary>
        public static double rndUniformContinuous01() { return Random.Shared.NextDouble(); }

        /// <summary>Random integer uniform in [-10^8, 10^8].</summary>
        public static double rndInteger() { return Random.Shared.NextInt64(-RANDOM_BOUND, RANDOM_BOUND + 1); }

        /// <summary>Random natural number uniform in [1, 10^8].</summary>
        public static double rndNaturalNumber() { return Random.Shared.NextInt64(1, RANDOM_BOUND + 1); }

        /// <summary>Random natural number uniform in [0, 10^8].</summary>
        public static double rndNaturalNumberIncluding0() { return Random.Shared.NextInt64(0, RANDOM_BOUND + 1); }

        /// <summary>Random number from the standard normal distribution (Box-Muller).</summary>
        public static double rndNormal01() {
            return Math.Sqrt(-2 * Math.Log(openUniform())) * Math.Cos(2 * Math.PI * Random.Shared.NextDouble());
        }

        /// <summary>An element of the list chosen uniformly at random (NaN for an empty list).</summary>
        public static double rndFromList(double[] x) {
            return x == null || x.Length == 0 ? double.NaN : x[Random.Shared.Next(x.Length)];
        }
    }
}
