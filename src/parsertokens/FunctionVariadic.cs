/*
 * The variadic functions of the vocabulary: their type id, token ids (help-field order from 1)
 * and spellings, and the descriptions read from the string resources.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Functions with a variable number of arguments (type id 7).
    /// </summary>
    public sealed class FunctionVariadic {
        /// <summary>
        /// Type id 7. IFF_ID shares token id 1 with IF_ID of the three-argument functions, but the
        /// differing type ids keep the two keywords apart.
        /// </summary>
        public const int TYPE_ID = 7;
        public const int IFF_ID = 1;
        public const int MIN_ID = 2;
        public const int MAX_ID = 3;
        public const int CONT_FRAC_ID = 4;
        public const int CONT_POL_ID = 5;
        public const int GCD_ID = 6;
        public const int LCM_ID = 7;
        /// <summary>
        /// Several spellings differ from these constant names: SUM_ID is written add, PROD_ID multi
        /// and AVG_ID mean. To find which text maps to an id, check the WORDS table rather than the
        /// names.
        /// </summary>
        public const int SUM_ID = 8;
        public const int PROD_ID = 9;
        public const int AVG_ID = 10;
        public const int VAR_ID = 11;
        public const int STD_ID = 12;
        public const int RND_LIST_ID = 13;
        public const int COALESCE_ID = 14;
        /// <summary>
        /// The variadic or, and and xor live under type id 7, separate from the boolean operators
        /// of type id 2.
        /// </summary>
        public const int OR_ID = 15;
        public const int AND_ID = 16;
        public const int XOR_ID = 17;
        public const int ARGMIN_ID = 18;
        public const int ARGMAX_ID = 19;
        /// <summary>
        /// MEDIAN_ID is spelled med, and RND_LIST_ID is spelled rList.
        /// </summary>
        public const int MEDIAN_ID = 20;
        public const int MODE_ID = 21;
        public const int BASE_ID = 22;
        /// <summary>
        /// Ids run from 1 to 23 without gaps, one per WORDS row, in the same order.
        /// </summary>
        public const int NDIST_ID = 23;

        /// <summary>Spelling, token id and description of each function, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("iff", IFF_ID, r => r.FUNCTION_VARIADIC_IFF),
            ("min", MIN_ID, r => r.FUNCTION_VARIADIC_MIN),
            ("max", MAX_ID, r => r.FUNCTION_VARIADIC_MAX),
            ("ConFrac", CONT_FRAC_ID, r => r.FUNCTION_VARIADIC_CONT_FRAC),
            ("ConPol", CONT_POL_ID, r => r.FUNCTION_VARIADIC_CONT_POL),
            ("gcd", GCD_ID, r => r.FUNCTION_VARIADIC_GCD),
            ("lcm", LCM_ID, r => r.FUNCTION_VARIADIC_LCM),
            ("add", SUM_ID, r => r.FUNCTION_VARIADIC_SUM),
            ("multi", PROD_ID, r => r.FUNCTION_VARIADIC_PROD),
            ("mean", AVG_ID, r => r.FUNCTION_VARIADIC_AVG),
            ("var", VAR_ID, r => r.FUNCTION_VARIADIC_VAR),
            ("std", STD_ID, r => r.FUNCTION_VARIADIC_STD),
            ("rList", RND_LIST_ID, r => r.FUNCTION_VARIADIC_RND_LIST),
            ("coalesce", COALESCE_ID, r => r.FUNCTION_VARIADIC_COALESCE),
            ("or", OR_ID, r => r.FUNCTION_VARIADIC_OR),
            ("and", AND_ID, r => r.FUNCTION_VARIADIC_AND),
            ("xor", XOR_ID, r => r.FUNCTION_VARIADIC_XOR),
            ("argmin", ARGMIN_ID, r => r.FUNCTION_VARIADIC_ARGMIN),
            ("argmax", ARGMAX_ID, r => r.FUNCTION_VARIADIC_ARGMAX),
            ("med", MEDIAN_ID, r => r.FUNCTION_VARIADIC_MEDIAN),
            ("mode", MODE_ID, r => r.FUNCTION_VARIADIC_MODE),
            ("base", BASE_ID, r => r.FUNCTION_VARIADIC_BASE),
            ("ndist", NDIST_ID, r => r.FUNCTION_VARIADIC_NDIST)
        };

        /// <summary>
        /// The constructor is private and empty, so the class is used only through its constants
        /// and addKeyWords.
        /// </summary>
        private FunctionVariadic() {
        }

        /// <summary>
        /// Appends one keyword per function, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            // This appends 23 keywords of type 7 in table order, resolving each description from
            // the given resources at this moment. The resources must be non-null, because every
            // description lambda reads a field from it.
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
