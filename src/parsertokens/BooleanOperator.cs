/*
 * The boolean operators of the vocabulary: their type id, token ids and spellings, and the
 * descriptions read from the string resources.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Boolean operators (type id 2); '~' is the prefix negation, the others are binary.
    /// </summary>
    public sealed class BooleanOperator {
        public const int TYPE_ID = 2;
        public const int AND_ID = 1;
        public const int NAND_ID = 2;
        public const int OR_ID = 3;
        public const int NOR_ID = 4;
        public const int XOR_ID = 5;
        public const int IMP_ID = 6;
        public const int CIMP_ID = 7;
        public const int NIMP_ID = 8;
        public const int CNIMP_ID = 9;
        public const int EQV_ID = 10;
        public const int NEG_ID = 11;

        /// <summary>Spelling, token id and description of each operator, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("&", AND_ID, r => r.BOOLEAN_OPERATOR_AND),
            ("|", OR_ID, r => r.BOOLEAN_OPERATOR_OR),
            ("~", NEG_ID, r => r.BOOLEAN_OPERATOR_NEG),
            ("~&", NAND_ID, r => r.BOOLEAN_OPERATOR_NAND),
            ("~|", NOR_ID, r => r.BOOLEAN_OPERATOR_NOR),
            ("(+)", XOR_ID, r => r.BOOLEAN_OPERATOR_XOR),
            ("-->", IMP_ID, r => r.BOOLEAN_OPERATOR_IMP),
            ("<--", CIMP_ID, r => r.BOOLEAN_OPERATOR_CIMP),
            ("-/>", NIMP_ID, r => r.BOOLEAN_OPERATOR_NIMP),
            ("</-", CNIMP_ID, r => r.BOOLEAN_OPERATOR_CNIMP),
            ("<->", EQV_ID, r => r.BOOLEAN_OPERATOR_EQV)
        };

        private BooleanOperator() {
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
