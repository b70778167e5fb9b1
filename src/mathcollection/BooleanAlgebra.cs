/*
 * Boolean operators (binary and over lists), binary relations and bitwise operators. Booleans are
 * numbers: 0 is false, any other number is true, and results are 1 or 0. A NaN operand is unknown
 * (three-valued logic): the result is NaN unless the other operand decides it, so 0 & NaN = 0,
 * 1 | NaN = 1, 0 --> NaN = 1 and NaN --> 1 = 1, while xor and eqv with NaN are NaN. Relations give
 * NaN if either side is NaN. Bitwise operators truncate to 64-bit integers (NaN outside that range)
 * and shift by the count modulo 64.
 */
namespace org.mariuszgromada.math.mxparser.mathcollection {

    /// <summary>
    /// Boolean operators, binary relations and bitwise operators.
    /// </summary>
    public static class BooleanAlgebra {

        private static bool? truth(double x) {
            return double.IsNaN(x) ? null : x != 0;
        }

        private static double number(bool? b) {
            return b.HasValue ? (b.Value ? 1 : 0) : double.NaN;
        }

        /// <summary>Conjunction a AND b.</summary>
        public static double and(double a, double b) { return number(truth(a) & truth(b)); }
        /// <summary>Negated conjunction NOT (a AND b).</summary>
        public static double nand(double a, double b) { return number(!(truth(a) & truth(b))); }
        /// <summary>Disjunction a OR b.</summary>
        public static double or(double a, double b) { return number(truth(a) | truth(b)); }
        /// <summary>Negated disjunction NOT (a OR b).</summary>
        public static double nor(double a, double b) { return number(!(truth(a) | truth(b))); }
        /// <summary>Exclusive or.</summary>
        public static double xor(double a, double b) { return number(truth(a) ^ truth(b)); }
        /// <summary>Implication a --> b.</summary>
        public static double imp(double a, double b) { return number(!truth(a) | truth(b)); }
        /// <summary>Converse implication a &lt;-- b.</summary>
        public static double cimp(double a, double b) { return number(truth(a) | !truth(b)); }
        /// <summary>Material nonimplication NOT (a --> b).</summary>
        public static double nimp(double a, double b) { return number(truth(a) & !truth(b)); }
        /// <summary>Converse nonimplication NOT (a &lt;-- b).</summary>
        public static double cnimp(double a, double b) { return number(!truth(a) & truth(b)); }
        /// <summary>Equivalence a &lt;-> b.</summary>
        public static double eqv(double a, double b) { return number(!(truth(a) ^ truth(b))); }
        /// <summary>Negation NOT a.</summary>
        public static double not(double a) { return number(!truth(a)); }

        /// <summary>Conjunction of a list: 0 if any is 0, else NaN if any is NaN, else 1.</summary>
        public static double and(double[] x) {
            bool? r = true;
            if (x != null) foreach (double v in x) r &= truth(v);
            return number(r);
        }

        /// <summary>Disjunction of a list: 1 if any is true, else NaN if any is NaN, else 0.</summary>
        public static double or(double[] x) {
            bool? r = false;
            if (x != null) foreach (double v in x) r |= truth(v);
            return number(r);
        }

        /// <summary>Exclusive or of a list: 1 for an odd number of true elements; NaN if any is NaN.</summary>
        public static double xor(double[] x) {
            bool? r = false;
            if (x != null) foreach (double v in x) r ^= truth(v);
            return number(r);
        }

        private static double relation(double a, double b, bool r) {
            return double.IsNaN(a) || double.IsNaN(b) ? double.NaN : r ? 1 : 0;
        }

        /// <summary>1 if a = b (exact), else 0.</summary>
        public static double eq(double a, double b) { return relation(a, b, a == b); }
        /// <summary>1 if a != b (exact), else 0.</summary>
        public static double neq(double a, double b) { return relation(a, b, a != b); }
        /// <summary>1 if a &lt; b, else 0.</summary>
        public static double lt(double a, double b) { return relation(a, b, a < b); }
        /// <summary>1 if a > b, else 0.</summary>
        public static double gt(double a, double b) { return relation(a, b, a > b); }
        /// <summary>1 if a &lt;= b, else 0.</summary>
        public static double leq(double a, double b) { return relation(a, b, a <= b); }
        /// <summary>1 if a >= b, else 0.</summary>
        public static double geq(double a, double b) { return relation(a, b, a >= b); }

        /// <summary>
        /// True when x truncates to a 64-bit integer.
        /// </summary>
        private static bool isLong(double x) {
            return x >= -9.2233720368547758E18 && x < 9.2233720368547758E18;
        }

        /// <summary>Bitwise complement ~a of the 64-bit integer trunc(a).</summary>
        public static double bitwiseCompl(double a) { return isLong(a) ? ~(long) a : double.NaN; }
        /// <summary>Bitwise AND of 64-bit integers.</summary>
        public static double bitwiseAnd(double a, double b) { return isLong(a) && isLong(b) ? (long) a & (long) b : double.NaN; }
        /// <summary>Bitwise XOR of 64-bit integers.</summary>
        public static double bitwiseXor(double a, double b) { return isLong(a) && isLong(b) ? (long) a ^ (long) b : double.NaN; }
        /// <summary>Bitwise OR of 64-bit integers.</summary>
        public static double bitwiseOr(double a, double b) { return isLong(a) && isLong(b) ? (long) a | (long) b : double.NaN; }
        /// <summary>Left shift a &lt;&lt; b of a 64-bit integer (b modulo 64).</summary>
        public static double bitwiseLeftShift(double a, double b) { return isLong(a) && isLong(b) ? (long) a << (int) (long) b : double.NaN; }
        /// <summary>Arithmetic (sign-keeping) right shift a >> b of a 64-bit integer (b modulo 64).</summary>
        public static double bitwiseRightShift(double a, double b) { return isLong(a) && isLong(b) ? (long) a >> (int) (long) b : double.NaN; }
        /// <summary>Bitwise NAND of 64-bit integers.</summary>
        public static double bitwiseNand(double a, double b) { return isLong(a) && isLong(b) ? ~((long) a & (long) b) : double.NaN; }
        /// <summary>Bitwise NOR of 64-bit integers.</summary>
        public static double bitwiseNor(double a, double b) { return isLong(a) && isLong(b) ? ~((long) a | (long) b) : double.NaN; }
        /// <summary>Bitwise XNOR of 64-bit integers.</summary>
        public static double bitwiseXnor(double a, double b) { return isLong(a) && isLong(b) ? ~((long) a ^ (long) b) : double.NaN; }
    }
}
