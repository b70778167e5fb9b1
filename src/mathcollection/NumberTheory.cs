/*
 * Number theory and combinatorics: primality (deterministic Miller-Rabin), the prime counting
 * function (segmented sieve), prime factorization, Bell, Lucas and Fibonacci numbers, harmonic
 * numbers, Stirling, Worpitzky and Eulerian numbers, the Kronecker delta, binomial coefficients,
 * permutations, and the Bernoulli and Euler polynomials, which are evaluated in exact rational
 * arithmetic (the double argument is itself an exact binary fraction) and rounded once. Integer
 * arguments must be whole numbers, otherwise the result is NaN (isPrime gives 0). Long loops draw
 * on the work budget and poll cancellation.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace org.mariuszgromada.math.mxparser.mathcollection {

    /// <summary>
    /// Primes, factorization, combinatorial numbers and the Bernoulli and Euler polynomials.
    /// </summary>
    public static class NumberTheory {

        /// <summary>Largest integer below which every double is exactly an integer step (2^53).</summary>
        private const double EXACT_INTEGER_LIMIT = 9007199254740992.0;
        /// <summary>Largest column index of the Stirling and Eulerian tables (memory bound).</summary>
        private const double MAX_TABLE = 1e7;
        /// <summary>
        /// Largest degree of the Bernoulli and Euler polynomials: beyond it every double argument gives
        /// an overflow or an exact zero, while the exact arithmetic would need gigabytes.
        /// </summary>
        private const int MAX_POLYNOMIAL_DEGREE = 1000;
        private static readonly ulong[] MILLER_RABIN_BASES = { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37 };

        private static bool isNonNegativeInteger(double n) {
            return MathFunctions.isInteger(n) && n >= 0;
        }

        private static ulong mulMod(ulong a, ulong b, ulong m) {
            return (ulong) ((UInt128) a * b % m);
        }

        /// <summary>
        /// Deterministic Miller-Rabin test, exact for every 64-bit n.
        /// </summary>
        private static bool isPrimeLong(ulong n) {
            if (n < 2) return false;
            foreach (ulong p in MILLER_RABIN_BASES) {
                if (n % p == 0) return n == p;
            }
            ulong d = n - 1;
            int s = 0;
            while ((d & 1) == 0) {
                d >>= 1;
                s++;
            }
            foreach (ulong a in MILLER_RABIN_BASES) {
                ulong x = 1, b = a, e = d;
                while (e > 0) {
                    if ((e & 1) == 1) x = mulMod(x, b, n);
                    b = mulMod(b, b, n);
                    e >>= 1;
                }
                if (x == 1 || x == n - 1) continue;
                bool composite = true;
                for (int r = 1; r < s && composite; r++) {
                    x = mulMod(x, x, n);
                    if (x == n - 1) composite = false;
                }
                if (composite) return false;
            }
            return true;
        }

        /// <summary>1 if n is a prime number, else 0 (0 for non-integers and n &lt; 2).</summary>
        public static double isPrime(double n) {
            if (double.IsNaN(n)) return n;
            if (!MathFunctions.isInteger(n) || n < 2) return 0;
            // Every double from 2^53 on is even.
            if (n >= EXACT_INTEGER_LIMIT) return 0;
            return isPrimeLong((ulong) n) ? 1 : 0;
        }

        /// <summary>Prime counting function pi(x): number of primes &lt;= x, for real x.</summary>
        public static double primeCount(double x) {
            if (double.IsNaN(x)) return x;
            if (x < 2) return 0;
            if (x >= EXACT_INTEGER_LIMIT) return double.NaN;
            long limit = (long) Math.Floor(x);
            long root = (long) Math.Sqrt(limit);
            while (root * root > limit) root--;
            while ((root + 1) * (root + 1) <= limit) root++;
            if (!MathFunctions.continueWork(root)) return double.NaN;
            bool[] composite = new bool[root + 1];
            List<long> primes = new List<long>();
            for (long i = 2; i <= root; i++) {
                if (composite[i]) continue;
                primes.Add(i);
                for (long j = i * i; j <= root; j += i) composite[j] = true;
            }
            double count = primes.Count;
            const int SEGMENT = 1 << 16;
            bool[] segment = new bool[SEGMENT];
            for (long low = root + 1; low <= limit; low += SEGMENT) {
                long high = Math.Min(low + SEGMENT - 1, limit);
                Array.Clear(segment);
                int used = 0;
                foreach (long p in primes) {
                    if (p * p > high) break;
                    used++;
                    for (long j = Math.Max(p * p, (low + p - 1) / p * p); j <= high; j += p) segment[j - low] = true;
                }
                for (long j = low; j <= high; j++) if (!segment[j - low]) count++;
                if (!MathFunctions.continueWork(SEGMENT + used)) return double.NaN;
            }
            return count;
        }

        /// <summary>
        /// Distinct prime factors of |n| in ascending order with their exponents; null if n is not an
        /// integer with 1 &lt;= |n| &lt; 2^53 or the work stops.
        /// </summary>
        private static List<long[]> factorize(double n) {
            if (!MathFunctions.isInteger(n) || n == 0 || Math.Abs(n) >= EXACT_INTEGER_LIMIT) return null;
            long m = (long) Math.Abs(n);
            List<long[]> factors = new List<long[]>();
            long steps = 0;
            // A prime m skips trial division; so does a prime cofactor once a factor is removed.
            for (long d = 2; d * d <= m && (steps > 0 || !isPrimeLong((ulong) m)); d += d == 2 ? 1 : 2) {
                if (++steps % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return null;
                if (m % d != 0) continue;
                long e = 0;
                while (m % d == 0) {
                    m /= d;
                    e++;
                }
                factors.Add(new long[] { d, e });
                if (isPrimeLong((ulong) m)) break;
            }
            if (m > 1) factors.Add(new long[] { m, 1 });
            return factors;
        }

        /// <summary>Number of distinct prime factors of the integer |n| >= 1 (nfact(1) = 0).</summary>
        public static double nfact(double n) {
            List<long[]> factors = factorize(n);
            return factors == null ? double.NaN : factors.Count;
        }

        /// <summary>The i-th (1-based, ascending) distinct prime factor of |n|; NaN for i outside 1..nfact(n).</summary>
        public static double factval(double n, double i) {
            List<long[]> factors = factorize(n);
            if (factors == null || !MathFunctions.isInteger(i) || i < 1 || i > factors.Count) return double.NaN;
            return factors[(int) i - 1][0];
        }

        /// <summary>Exponent of the i-th (1-based, ascending) distinct prime factor of |n|; NaN for i outside 1..nfact(n).</summary>
        public static double factexp(double n, double i) {
            List<long[]> factors = factorize(n);
            if (factors == null || !MathFunctions.isInteger(i) || i < 1 || i > factors.Count) return double.NaN;
            return factors[(int) i - 1][1];
        }

        /// <summary>Bell number B_n (set partitions of n elements), integer n >= 0.</summary>
        public static double bell(double n) {
            if (!isNonNegativeInteger(n)) return double.NaN;
            if (n > 300) return double.PositiveInfinity;
            // Bell triangle: each row starts with the last entry of the previous row.
            double[] row = { 1 };
            for (int i = 1; i <= n; i++) {
                double[] next = new double[i + 1];
                next[0] = row[i - 1];
                for (int j = 1; j <= i; j++) next[j] = next[j - 1] + row[j - 1];
                row = next;
            }
            return row[0];
        }

        /// <summary>
        /// n-th term of the recurrence a(k) = a(k-1) + a(k-2) from a(0), a(1), integer n (negative n
        /// by a(k-2) = a(k) - a(k-1)).
        /// </summary>
        private static double fibonacciLike(double n, double a0, double a1) {
            if (!MathFunctions.isInteger(n)) return double.NaN;
            double a = a0, b = a1;
            for (double k = 0; k < Math.Abs(n); k++) {
                if (double.IsInfinity(a)) return a;
                double next = n > 0 ? a + b : b - a;
                if (n > 0) {
                    a = b;
                    b = next;
                } else {
                    b = a;
                    a = next;
                }
            }
            return a;
        }

        /// <summary>Fibonacci number F_n (F_0 = 0, F_1 = 1), integer n, negative n too.</summary>
        public static double fibonacci(double n) { return fibonacciLike(n, 0, 1); }

        /// <summary>Lucas number L_n (L_0 = 2, L_1 = 1), integer n, negative n too.</summary>
        public static double lucas(double n) { return fibonacciLike(n, 2, 1); }

        /// <summary>Harmonic number H_n = 1 + 1/2 + ... + 1/n, integer n >= 0.</summary>
        public static double harmonic(double n) {
            if (!isNonNegativeInteger(n)) return double.NaN;
            if (n > 10000) {
                double f = 1 / (n * n);
                return Math.Log(n) + SpecialFunctions.EULER_GAMMA + 0.5 / n - f * (1.0 / 12 - f * (1.0 / 120 - f / 252));
            }
            return harmonic(1, n);
        }

        /// <summary>
        /// Generalized harmonic number H(x, n) = sum of 1/k^x for k = 1..n; real exponent x first, integer n >= 0 second.
        /// </summary>
        public static double harmonic(double x, double n) {
            if (double.IsNaN(x) || !isNonNegativeInteger(n)) return double.NaN;
            // For x > 1 the terms past K, with K^(1-x)/(x-1) = 1e-17, are below the double precision of the sum.
            if (x > 1) n = Math.Min(n, Math.Ceiling(Math.Pow(1e-17 * (x - 1), 1 / (1 - x))));
            double sum = 0;
            // Summed from the smallest terms up for accuracy.
            for (double k = n; k >= 1; k--) {
                if (k % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return double.NaN;
                sum += x == 1 ? 1 / k : Math.Pow(k, -x);
            }
            return sum;
        }

        /// <summary>
        /// Table T[i][j] for i = 0..n, j = 0..k of a triangle recurrence T[i][j] = f(i, j, T[i-1][j-1], T[i-1][j]),
        /// T[0][0] = 1; returns T[n][k] or NaN if stopped.
        /// </summary>
        private static double triangle(double n, double k, Func<int, int, double, double, double> f) {
            if (!isNonNegativeInteger(n) || !MathFunctions.isInteger(k)) return double.NaN;
            if (k < 0 || k > n) return 0;
            if (k >= MAX_TABLE) return double.NaN;
            int size = (int) k + 1;
            double[] row = new double[size];
            row[0] = 1;
            for (int i = 1; i <= n; i++) {
                if (!MathFunctions.continueWork(size)) return double.NaN;
                for (int j = Math.Min(i, size - 1); j >= 0; j--) row[j] = f(i, j, j > 0 ? row[j - 1] : 0, j < i ? row[j] : 0);
                // An overflow never comes back to a finite value.
                if (!double.IsFinite(row[size - 1])) return row[size - 1];
            }
            return row[(int) k];
        }

        /// <summary>Signed Stirling number of the first kind s(n, k), integers n, k >= 0 (0 for k > n; NaN for k >= 10^7).</summary>
        public static double stirling1(double n, double k) {
            if (k == 0 && MathFunctions.isInteger(n)) return n == 0 ? 1 : n > 0 ? 0 : double.NaN;
            double r = triangle(n, k, (i, j, left, up) => left - (i - 1) * up);
            // An early overflow carries the sign of its row; s(n, k) has the sign (-1)^(n-k).
            return double.IsInfinity(r) ? ((n - k) % 2 == 0 ? double.PositiveInfinity : double.NegativeInfinity) : r;
        }

        /// <summary>Stirling number of the second kind S(n, k), integers n, k >= 0 (0 for k > n).</summary>
        public static double stirling2(double n, double k) {
            if ((k == 0 || k == 1) && isNonNegativeInteger(n)) return n == k || (k == 1 && n > 0) ? 1 : 0;
            return triangle(n, k, (i, j, left, up) => left + j * up);
        }

        /// <summary>
        /// Worpitzky number W(n, k) = sum over j = 0..k of (-1)^(j+k) (j+1)^n C(k, j) = k! S(n+1, k+1), integers n, k >= 0.
        /// </summary>
        public static double worpitzky(double n, double k) {
            double kFactorial = MathFunctions.factorial(k);
            return double.IsNaN(kFactorial) ? kFactorial : kFactorial * stirling2(n + 1, k + 1);
        }

        /// <summary>Eulerian number &lt;n, k>: permutations of n elements with k ascents, integers n, k >= 0.</summary>
        public static double eulerNumber(double n, double k) {
            if (!isNonNegativeInteger(n) || !MathFunctions.isInteger(k)) return double.NaN;
            if (n == 0) return k == 0 ? 1 : 0;
            if (k < 0 || k >= n) return 0;
            if (k == 0) return 1;
            // <i, j> = (j+1) <i-1, j> + (i-j) <i-1, j-1>, from <1, 0> = 1.
            return triangle(n - 1, k, (i, j, left, up) => (j + 1) * up + (i + 1 - j) * left);
        }

        /// <summary>Kronecker delta: 1 if i = j, else 0.</summary>
        public static double kroneckerDelta(double i, double j) {
            return double.IsNaN(i) || double.IsNaN(j) ? double.NaN : i == j ? 1 : 0;
        }

        /// <summary>
        /// Binomial coefficient C(n, k) = n (n-1) ... (n-k+1) / k! for real n and integer k (0 for k &lt; 0).
        /// </summary>
        public static double binomCoeff(double n, double k) {
            if (double.IsNaN(n) || double.IsInfinity(n) || !MathFunctions.isInteger(k)) return double.NaN;
            if (k < 0) return 0;
            bool integer = MathFunctions.isInteger(n);
            if (integer && n >= 0) {
                if (k > n) return 0;
                k = Math.Min(k, n - k);
            }
            double r = 1;
            for (double i = 1; i <= k; i++) {
                if (i % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return double.NaN;
                r = r * (n - k + i) / i;
                if (double.IsInfinity(r) || r == 0) break;
            }
            return integer ? Math.Round(r) : r;
        }

        /// <summary>Permutations (falling factorial) n!/(n-k)! = n (n-1) ... (n-k+1), real n, integer k >= 0.</summary>
        public static double permutations(double n, double k) {
            if (double.IsNaN(n) || double.IsInfinity(n) || !isNonNegativeInteger(k)) return double.NaN;
            double r = 1;
            for (double i = 0; i < k; i++) {
                if (i % MathFunctions.WORK_BLOCK == 0 && !MathFunctions.continueWork(MathFunctions.WORK_BLOCK)) return double.NaN;
                r *= n - i;
                if (double.IsInfinity(r) || r == 0) break;
            }
            return r;
        }

        /// <summary>
        /// Bernoulli numbers B_0..B_m as fractions {numerators, denominators}, with B_1 = -1/2, from
        /// the tangent numbers T_n: B_2n = (-1)^(n-1) 2n T_n / (4^n (4^n - 1)); null if stopped.
        /// </summary>
        private static BigInteger[][] bernoulliNumbers(int m) {
            BigInteger[] numerators = new BigInteger[m + 1], denominators = new BigInteger[m + 1];
            for (int k = 0; k <= m; k++) denominators[k] = 1;
            numerators[0] = 1;
            if (m >= 1) {
                numerators[1] = -1;
                denominators[1] = 2;
            }
            int n = m / 2;
            BigInteger[] t = new BigInteger[n + 1];
            if (n >= 1) t[1] = 1;
            for (int k = 2; k <= n; k++) t[k] = (k - 1) * t[k - 1];
            for (int k = 2; k <= n; k++) {
                if (!MathFunctions.continueWork(n - k + 1)) return null;
                for (int j = k; j <= n; j++) t[j] = (j - k) * t[j - 1] + (j - k + 2) * t[j];
            }
            for (int k = 1; k <= n; k++) {
                BigInteger fourPower = BigInteger.One << (2 * k), numerator = 2 * k * t[k], denominator = fourPower * (fourPower - 1);
                BigInteger g = BigInteger.GreatestCommonDivisor(numerator, denominator);
                numerators[2 * k] = k % 2 == 1 ? numerator / g : -numerator / g;
                denominators[2 * k] = denominator / g;
            }
            return new BigInteger[][] { numerators, denominators };
        }

        /// <summary>
        /// Exact value of B_m(x) = sum over k of C(m, k) B_k x^(m-k) as a fraction {numerator,
        /// denominator}, with x = p / 2^s exactly; null if stopped.
        /// </summary>
        private static BigInteger[] bernoulliFraction(int m, double x) {
            int s = 0;
            while (x != Math.Floor(x)) {
                x *= 2;
                s++;
            }
            BigInteger[][] b = bernoulliNumbers(m);
            if (b == null) return null;
            BigInteger common = 1;
            foreach (BigInteger d in b[1]) common = common / BigInteger.GreatestCommonDivisor(common, d) * d;
            BigInteger p = new BigInteger(x), power = 1, binomial = 1, sum = 0;
            // From k = m down: x^(m-k) = p^(m-k) / 2^(s(m-k)), so each term carries 2^(s k).
            for (int k = m; k >= 0; k--) {
                if (!MathFunctions.continueWork(m)) return null;
                if (!b[0][k].IsZero) sum += binomial * b[0][k] * (common / b[1][k]) * power << (s * k);
                power *= p;
                binomial = binomial * k / (m - k + 1);
            }
            return new BigInteger[] { sum, common << (s * m) };
        }

        /// <summary>
        /// Nearest double to the fraction numerator / denominator (denominator > 0).
        /// </summary>
        private static double toDouble(BigInteger numerator, BigInteger denominator) {
            if (numerator.IsZero) return 0;
            BigInteger a = BigInteger.Abs(numerator);
            long shift = denominator.GetBitLength() - a.GetBitLength() + 64;
            BigInteger quotient = shift >= 0 ? (a << (int) shift) / denominator : a / (denominator << (int) -shift);
            double r = Math.ScaleB((double) quotient, (int) -shift);
            return numerator.Sign < 0 ? -r : r;
        }

        /// <summary>
        /// Bernoulli polynomial B_m(x) for integer 0 &lt;= m &lt;= 1000 and real x (B_m(0) is the Bernoulli
        /// number B_m, with B_1 = -1/2).
        /// </summary>
        public static double bernoulliNumber(double m, double x) {
            if (!isNonNegativeInteger(m) || !double.IsFinite(x) || m > MAX_POLYNOMIAL_DEGREE) return double.NaN;
            BigInteger[] b = bernoulliFraction((int) m, x);
            return b == null ? double.NaN : toDouble(b[0], b[1]);
        }

        /// <summary>
        /// Euler polynomial E_m(x) for integer 0 &lt;= m &lt; 1000 and real x, from E_m(x) = 2/(m+1) (B_(m+1)(x) - 2^(m+1) B_(m+1)(x/2)).
        /// </summary>
        public static double eulerPolynomial(double m, double x) {
            if (!isNonNegativeInteger(m) || !double.IsFinite(x) || m >= MAX_POLYNOMIAL_DEGREE) return double.NaN;
            int n = (int) m + 1;
            BigInteger[] b = bernoulliFraction(n, x);
            BigInteger[] half = b == null ? null : bernoulliFraction(n, x / 2);
            if (half == null) return double.NaN;
            BigInteger numerator = 2 * (b[0] * half[1] - (BigInteger.One << n) * half[0] * b[1]);
            return toDouble(numerator, n * b[1] * half[1]);
        }
    }
}
