/*
 * The calculus operators of the vocabulary (sums, products, integral, derivatives, differences,
 * statistics over a range, root finding): their type id, token ids and spellings, the Unicode
 * single-symbol aliases, and the descriptions read from the string resources.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Calculus operators (type id 8). Id 14 is unused.
    /// </summary>
    public sealed class CalculusOperator {
        public const int TYPE_ID = 8;
        public const int SUM_ID = 1;
        public const int INT_ID = 2;
        public const int PROD_ID = 3;
        public const int DER_ID = 4;
        public const int DER_LEFT_ID = 5;
        public const int DER_RIGHT_ID = 6;
        public const int DERN_ID = 7;
        public const int AVG_ID = 8;
        public const int VAR_ID = 9;
        public const int STD_ID = 10;
        public const int MIN_ID = 11;
        public const int MAX_ID = 12;
        public const int SOLVE_ID = 13;
        public const int FORW_DIFF_ID = 15;
        public const int BACKW_DIFF_ID = 16;

        /// <summary>Spelling, token id and description of each operator, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("sum", SUM_ID, r => r.CALCULUS_OPERATOR_SUM),
            ("prod", PROD_ID, r => r.CALCULUS_OPERATOR_PROD),
            ("int", INT_ID, r => r.CALCULUS_OPERATOR_INT),
            ("der", DER_ID, r => r.CALCULUS_OPERATOR_DER),
            ("der-", DER_LEFT_ID, r => r.CALCULUS_OPERATOR_DER_LEFT),
            ("der+", DER_RIGHT_ID, r => r.CALCULUS_OPERATOR_DER_RIGHT),
            ("dern", DERN_ID, r => r.CALCULUS_OPERATOR_DERN),
            ("del", FORW_DIFF_ID, r => r.CALCULUS_OPERATOR_FORW_DIFF),
            ("nab", BACKW_DIFF_ID, r => r.CALCULUS_OPERATOR_BACKW_DIFF),
            ("avg", AVG_ID, r => r.CALCULUS_OPERATOR_AVG),
            ("vari", VAR_ID, r => r.CALCULUS_OPERATOR_VAR),
            ("stdi", STD_ID, r => r.CALCULUS_OPERATOR_STD),
            ("mini", MIN_ID, r => r.CALCULUS_OPERATOR_MIN),
            ("maxi", MAX_ID, r => r.CALCULUS_OPERATOR_MAX),
            ("solve", SOLVE_ID, r => r.CALCULUS_OPERATOR_SOLVE)
        };
        /// <summary>Single-symbol aliases added in Unicode mode.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] UNICODE_WORDS = {
            ("∑", SUM_ID, r => r.CALCULUS_OPERATOR_SUM),
            ("∏", PROD_ID, r => r.CALCULUS_OPERATOR_PROD),
            ("ℿ", PROD_ID, r => r.CALCULUS_OPERATOR_PROD),
            ("∫", INT_ID, r => r.CALCULUS_OPERATOR_INT),
            ("∂", DER_ID, r => r.CALCULUS_OPERATOR_DER),
            ("∆", FORW_DIFF_ID, r => r.CALCULUS_OPERATOR_FORW_DIFF),
            ("∇", BACKW_DIFF_ID, r => r.CALCULUS_OPERATOR_BACKW_DIFF)
        };

        private CalculusOperator() {
        }

        /// <summary>
        /// Appends one keyword per operator, then the Unicode aliases when unicode is true, with
        /// descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
            if (!unicode) return;
            foreach (var w in UNICODE_WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
