/*
 * The three-argument functions of the vocabulary: their type id, token ids and spellings, and
 * the descriptions read from the string resources. 'if' is 1, the others follow the help
 * fields, then the distribution functions with two parameters plus the point.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Functions of three arguments (type id 6).
    /// </summary>
    public sealed class Function3Arg {
        /// <summary>
        /// Type id 6 marks every entry of this class. A token is identified by its (type id, token
        /// id) pair, so DIGIT_ID also having the value 6 collides with nothing.
        /// </summary>
        public const int TYPE_ID = 6;
        public const int IF_ID = 1;
        /// <summary>
        /// Ids 2 to 5 are the four chi variants, spelled chi, chiLR, chiL and chiR. Each has its
        /// own description field in the resources.
        /// </summary>
        public const int CHI_ID = 2;
        public const int CHI_LR_ID = 3;
        public const int CHI_L_ID = 4;
        public const int CHI_R_ID = 5;
        public const int DIGIT_ID = 6;
        /// <summary>
        /// The two beta entries are spelled BetaInc and BetaReg in WORDS, not after these constant
        /// names.
        /// </summary>
        public const int INC_BETA_ID = 7;
        public const int REG_BETA_ID = 8;
        /// <summary>
        /// From here the ids come in consecutive triples per distribution, ordered density,
        /// cumulative, quantile. Each description joins the kind and the distribution with " - ",
        /// so cFSned gets CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + SNEDECORS_F_DISTRIBUTION.
        /// </summary>
        public const int PDF_F_SNEDECOR_ID = 9;
        public const int CDF_F_SNEDECOR_ID = 10;
        public const int QNT_F_SNEDECOR_ID = 11;
        public const int PDF_UNIFORM_CONTINUOUS_ID = 12;
        public const int CDF_UNIFORM_CONTINUOUS_ID = 13;
        public const int QNT_UNIFORM_CONTINUOUS_ID = 14;
        /// <summary>
        /// The discrete uniform triple is spelled pUnid, cUnid and qUnid, and the continuous one
        /// pUni, cUni and qUni. The trailing d marks the discrete variant.
        /// </summary>
        public const int PDF_UNIFORM_DISCRETE_ID = 15;
        public const int CDF_UNIFORM_DISCRETE_ID = 16;
        public const int QNT_UNIFORM_DISCRETE_ID = 17;
        public const int PDF_NORMAL_ID = 18;
        public const int CDF_NORMAL_ID = 19;
        /// <summary>
        /// The last id, 20, equals the number of rows in WORDS. A new function needs both a
        /// constant here and a row there, or addKeyWords emits no keyword for it.
        /// </summary>
        public const int QNT_NORMAL_ID = 20;

        /// <summary>Spelling, token id and description of each function, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("if", IF_ID, r => r.FUNCTION_3_ARG_IF),
            ("chi", CHI_ID, r => r.FUNCTION_3_ARG_CHI),
            ("chiLR", CHI_LR_ID, r => r.FUNCTION_3_ARG_CHI_LR),
            ("chiL", CHI_L_ID, r => r.FUNCTION_3_ARG_CHI_L),
            ("chiR", CHI_R_ID, r => r.FUNCTION_3_ARG_CHI_R),
            ("dig", DIGIT_ID, r => r.FUNCTION_3_ARG_DIGIT),
            ("BetaInc", INC_BETA_ID, r => r.FUNCTION_3_ARG_INC_BETA),
            ("BetaReg", REG_BETA_ID, r => r.FUNCTION_3_ARG_REG_BETA),
            ("pFSned", PDF_F_SNEDECOR_ID, r => r.PROBABILITY_DISTRIBUTION_FUNCTION + " - " + r.SNEDECORS_F_DISTRIBUTION),
            ("cFSned", CDF_F_SNEDECOR_ID, r => r.CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + r.SNEDECORS_F_DISTRIBUTION),
            ("qFSned", QNT_F_SNEDECOR_ID, r => r.QUANTILE_FUNCTION + " - " + r.SNEDECORS_F_DISTRIBUTION),
            ("pUni", PDF_UNIFORM_CONTINUOUS_ID, r => r.PROBABILITY_DISTRIBUTION_FUNCTION + " - " + r.UNIFORM_CONTINUOUS_DISTRIBUTION),
            ("cUni", CDF_UNIFORM_CONTINUOUS_ID, r => r.CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + r.UNIFORM_CONTINUOUS_DISTRIBUTION),
            ("qUni", QNT_UNIFORM_CONTINUOUS_ID, r => r.QUANTILE_FUNCTION + " - " + r.UNIFORM_CONTINUOUS_DISTRIBUTION),
            ("pUnid", PDF_UNIFORM_DISCRETE_ID, r => r.PROBABILITY_DISTRIBUTION_FUNCTION + " - " + r.UNIFORM_DISCRETE_DISTRIBUTION),
            ("cUnid", CDF_UNIFORM_DISCRETE_ID, r => r.CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + r.UNIFORM_DISCRETE_DISTRIBUTION),
            ("qUnid", QNT_UNIFORM_DISCRETE_ID, r => r.QUANTILE_FUNCTION + " - " + r.UNIFORM_DISCRETE_DISTRIBUTION),
            ("pNor", PDF_NORMAL_ID, r => r.PROBABILITY_DISTRIBUTION_FUNCTION + " - " + r.NORMAL_DISTRIBUTION),
            ("cNor", CDF_NORMAL_ID, r => r.CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + r.NORMAL_DISTRIBUTION),
            ("qNor", QNT_NORMAL_ID, r => r.QUANTILE_FUNCTION + " - " + r.NORMAL_DISTRIBUTION)
        };

        /// <summary>
        /// The constructor is private and empty, so no instance is made and the class is used only
        /// through its constants and addKeyWords.
        /// </summary>
        private Function3Arg() {
        }

        /// <summary>
        /// Appends one keyword per function, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            // Entries are appended in table order, and the list is never cleared or checked, so
            // calling this twice adds every entry twice. Each description is evaluated now against
            // the given resources and stored as a plain string, so a later language change does
            // not reach keywords already built.
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
