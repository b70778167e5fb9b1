/*
 * The bitwise operators of the vocabulary (all spelled with a leading '@'): their type id, token
 * ids and spellings, and the descriptions read from the string resources.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Bitwise operators (type id 11); '@~' is the prefix complement, the others are binary.
    /// </summary>
    public sealed class BitwiseOperator {
        public const int TYPE_ID = 11;
        public const int COMPL_ID = 1;
        public const int AND_ID = 2;
        public const int XOR_ID = 3;
        public const int OR_ID = 4;
        public const int LEFT_SHIFT_ID = 5;
        public const int RIGHT_SHIFT_ID = 6;
        public const int NAND_ID = 7;
        public const int NOR_ID = 8;
        public const int XNOR_ID = 9;

        /// <summary>Spelling, token id and description of each operator, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("@~", COMPL_ID, r => r.BITWISE_OPERATOR_COMPL),
            ("@&", AND_ID, r => r.BITWISE_OPERATOR_AND),
            ("@^", XOR_ID, r => r.BITWISE_OPERATOR_XOR),
            ("@|", OR_ID, r => r.BITWISE_OPERATOR_OR),
            ("@<<", LEFT_SHIFT_ID, r => r.BITWISE_OPERATOR_LEFT_SHIFT),
            ("@>>", RIGHT_SHIFT_ID, r => r.BITWISE_OPERATOR_RIGHT_SHIFT),
            ("@~&", NAND_ID, r => r.BITWISE_OPERATOR_NAND),
            ("@~|", NOR_ID, r => r.BITWISE_OPERATOR_NOR),
            ("@~^", XNOR_ID, r => r.BITWISE_OPERATOR_XNOR)
        };

        private BitwiseOperator() {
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
