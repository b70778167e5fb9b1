/*
 * The binary relations of the vocabulary: their type id, token ids and spellings, and the
 * descriptions read from the string resources. Not-equal has two spellings, != and <>.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Binary relations (type id 3).
    /// </summary>
    public sealed class BinaryRelation {
        public const int TYPE_ID = 3;
        public const int EQ_ID = 1;
        public const int NEQ_ID = 2;
        public const int LT_ID = 3;
        public const int GT_ID = 4;
        public const int LEQ_ID = 5;
        public const int GEQ_ID = 6;

        /// <summary>Spelling, token id and description of each relation; != comes before &lt;&gt;.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("=", EQ_ID, r => r.BINARY_RELATION_EQ),
            ("!=", NEQ_ID, r => r.BINARY_RELATION_NEQ),
            ("<>", NEQ_ID, r => r.BINARY_RELATION_NEQ),
            ("<", LT_ID, r => r.BINARY_RELATION_LT),
            (">", GT_ID, r => r.BINARY_RELATION_GT),
            ("<=", LEQ_ID, r => r.BINARY_RELATION_LEQ),
            (">=", GEQ_ID, r => r.BINARY_RELATION_GEQ)
        };

        private BinaryRelation() {
        }

        /// <summary>
        /// Appends one keyword per spelling, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
