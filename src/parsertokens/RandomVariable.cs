/*
 * The random variables of the vocabulary (a fresh random number on each use): their type id,
 * token ids and spellings, and the descriptions composed from the string resources.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Random variables (type id 12).
    /// </summary>
    public sealed class RandomVariable {
        public const int TYPE_ID = 12;
        /// <summary>Uniform continuous on [0,1).</summary>
        public const int UNIFORM_ID = 1;
        /// <summary>Random integer.</summary>
        public const int INT_ID = 2;
        /// <summary>Random natural number (from 1).</summary>
        public const int NAT_ID = 3;
        /// <summary>Random natural number including 0.</summary>
        public const int NAT0_ID = 4;
        /// <summary>Standard normal.</summary>
        public const int NORMAL_ID = 5;

        /// <summary>Spelling, token id and description of each random variable.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("[Uni]", UNIFORM_ID, r => r.RANDOM_VARIABLE + " - " + r.UNIFORM_CONTINUOUS_DISTRIBUTION),
            ("[Int]", INT_ID, r => r.RANDOM_VARIABLE + " - " + r.RANDOM_INTEGER),
            ("[nat]", NAT_ID, r => r.RANDOM_VARIABLE + " - " + r.RANDOM_NATURAL_NUMBER),
            ("[nat0]", NAT0_ID, r => r.RANDOM_VARIABLE + " - " + r.RANDOM_NATURAL_NUMBER_INCLUDING_0),
            ("[Nor]", NORMAL_ID, r => r.RANDOM_VARIABLE + " - " + r.NORMAL_DISTRIBUTION)
        };

        private RandomVariable() {
        }

        /// <summary>
        /// Appends one keyword per random variable, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
