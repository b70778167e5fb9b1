/*
 * Small culture-independent text helpers: an ASCII digit test and the parsing of a signed decimal
 * literal (optional fraction and exponent) into a double.
 */
using System.Globalization;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Character and number-literal helpers that do not depend on the current culture.
    /// </summary>
    internal sealed class StringUtils {
        private StringUtils() {
        }

        /// <summary>True only for the ASCII digits '0'..'9'.</summary>
        internal static bool is0To9Digit(char c) {
            return c >= '0' && c <= '9';
        }

        /// <summary>
        /// Parses [+-]digits[.digits][(e|E)[+-]digits], where the integer or the fraction part may
        /// be empty but not both (e.g. -12.5, +3, .5, 1E+20, 1.5e-3), in the invariant culture.
        /// Returns NaN when the text is null or not such a literal.
        /// </summary>
        internal static double parseDecimalLiteral(string text) {
            if (text == null) return double.NaN;
            int i = 0, n = text.Length;
            if (i < n && (text[i] == '+' || text[i] == '-')) i++;
            int digits = 0;
            while (i < n && is0To9Digit(text[i])) { i++; digits++; }
            if (i < n && text[i] == '.') {
                i++;
                while (i < n && is0To9Digit(text[i])) { i++; digits++; }
            }
            if (digits == 0) return double.NaN;
            if (i < n && (text[i] == 'e' || text[i] == 'E')) {
                i++;
                if (i < n && (text[i] == '+' || text[i] == '-')) i++;
                int expDigits = 0;
                while (i < n && is0To9Digit(text[i])) { i++; expDigits++; }
                if (expDigits == 0) return double.NaN;
            }
            if (i != n) return double.NaN;
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
