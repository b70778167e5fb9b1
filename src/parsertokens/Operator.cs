/*
 * The arithmetic operators of the vocabulary: their type id, token ids and spellings, and the
 * descriptions read from the string resources. The roots √ ∛ ∜ are keywords in every mode.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Arithmetic operators (type id 1).
    /// </summary>
    public sealed class Operator {
        public const int TYPE_ID = 1;
        public const int PLUS_ID = 1;
        public const int MINUS_ID = 2;
        public const int MULTIPLY_ID = 3;
        public const int DIVIDE_ID = 4;
        public const int POWER_ID = 5;
        public const int FACT_ID = 6;
        /// <summary>Remainder of division, written '#'.</summary>
        public const int MOD_ID = 7;
        public const int PERC_ID = 8;
        public const int TETRATION_ID = 9;
        public const int SQUARE_ROOT_ID = 10;
        public const int CUBE_ROOT_ID = 11;
        public const int FOURTH_ROOT_ID = 12;
        /// <summary>Integer division, written '\'.</summary>
        public const int DIVIDE_QUOTIENT_ID = 13;
        public const int NAN_COALESCE_ID = 14;

        /// <summary>Spelling, token id and description of each operator, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("+", PLUS_ID, r => r.OPERATOR_PLUS),
            ("-", MINUS_ID, r => r.OPERATOR_MINUS),
            ("*", MULTIPLY_ID, r => r.OPERATOR_MULTIPLY),
            ("/", DIVIDE_ID, r => r.OPERATOR_DIVIDE),
            ("\\", DIVIDE_QUOTIENT_ID, r => r.OPERATOR_DIVIDE_QUOTIENT),
            ("??", NAN_COALESCE_ID, r => r.OPERATOR_NAN_COALESCE),
            ("^", POWER_ID, r => r.OPERATOR_POWER),
            ("!", FACT_ID, r => r.OPERATOR_FACT),
            ("#", MOD_ID, r => r.OPERATOR_MOD),
            ("%", PERC_ID, r => r.OPERATOR_PERC),
            ("^^", TETRATION_ID, r => r.OPERATOR_TETRATION),
            ("√", SQUARE_ROOT_ID, r => r.OPERATOR_SQUARE_ROOT),
            ("∛", CUBE_ROOT_ID, r => r.OPERATOR_CUBE_ROOT),
            ("∜", FOURTH_ROOT_ID, r => r.OPERATOR_FOURTH_ROOT)
        };

        private Operator() {
        }

        /// <summary>
        /// Appends one keyword per operator, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
