/*
 * The two-argument functions of the vocabulary: their type id, token ids and spellings, and the
 * descriptions read from the string resources. log (base first) is 1, the binomial coefficient
 * 3 and root (degree first) 20; the others follow the help fields around them, then the
 * two-parameter distribution functions.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Functions of two arguments (type id 5).
    /// </summary>
    public sealed class Function2Arg {
        /// <summary>
        /// Type id 5 marks two-argument functions. Ids restart at 1 as in the other token classes,
        /// so LOG_ID shares its number with SIN_ID and PI_ID.
        /// </summary>
        public const int TYPE_ID = 5;
        /// <summary>
        /// Although LOG_ID is 1, WORDS lists atan2 (2) first and log second, and "C" (3) after
        /// "mod" (4), so keyword order is not id order.
        /// </summary>
        public const int LOG_ID = 1;
        public const int ATAN2_ID = 2;
        public const int BINOM_COEFF_ID = 3;
        public const int MOD_ID = 4;
        public const int BERNOULLI_NUMBER_ID = 5;
        public const int STIRLING1_NUMBER_ID = 6;
        public const int STIRLING2_NUMBER_ID = 7;
        public const int WORPITZKY_NUMBER_ID = 8;
        public const int EULER_NUMBER_ID = 9;
        public const int KRONECKER_DELTA_ID = 10;
        public const int EULER_POLYNOMIAL_ID = 11;
        public const int HARMONIC_NUMBER_ID = 12;
        public const int ROUND_ID = 13;
        public const int NDIG_ID = 14;
        public const int DIGIT10_ID = 15;
        public const int FACTVAL_ID = 16;
        public const int FACTEXP_ID = 17;
        public const int INC_GAMMA_LOWER_ID = 18;
        public const int INC_GAMMA_UPPER_ID = 19;
        /// <summary>
        /// ROOT_ID (20) sits in WORDS after factexp (17) and before GammaL (18), so the keyword
        /// list is not sorted by id here either.
        /// </summary>
        public const int ROOT_ID = 20;
        public const int REG_GAMMA_LOWER_ID = 21;
        public const int REG_GAMMA_UPPER_ID = 22;
        public const int PERMUTATIONS_ID = 23;
        public const int BETA_ID = 24;
        public const int LOG_BETA_ID = 25;
        /// <summary>
        /// Ids 26 to 31 are the density, cumulative and quantile functions of Student's t and
        /// chi-squared. Each description joins a function-kind string and a distribution string
        /// with " - ".
        /// </summary>
        public const int PDF_STUDENT_T_ID = 26;
        public const int CDF_STUDENT_T_ID = 27;
        public const int QNT_STUDENT_T_ID = 28;
        public const int PDF_CHI2_ID = 29;
        public const int CDF_CHI2_ID = 30;
        public const int QNT_CHI2_ID = 31;
        /// <summary>
        /// Ids 32 to 35 are the random draws that take two arguments. Their descriptions are built
        /// the same way, from RANDOM_VARIABLE and the distribution name.
        /// </summary>
        public const int RND_F_SNEDECOR_ID = 32;
        public const int RND_UNIFORM_CONTINUOUS_ID = 33;
        public const int RND_UNIFORM_DISCRETE_ID = 34;
        public const int RND_NORMAL_ID = 35;

        /// <summary>Spelling, token id and description of each function, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("atan2", ATAN2_ID, r => r.FUNCTION_2_ARG_ATAN2),
            ("log", LOG_ID, r => r.FUNCTION_2_ARG_LOG),
            ("mod", MOD_ID, r => r.FUNCTION_2_ARG_MOD),
            ("C", BINOM_COEFF_ID, r => r.FUNCTION_2_ARG_BINOM_COEFF),
            ("Bern", BERNOULLI_NUMBER_ID, r => r.FUNCTION_2_ARG_BERNOULLI_NUMBER),
            ("Stirl1", STIRLING1_NUMBER_ID, r => r.FUNCTION_2_ARG_STIRLING1_NUMBER),
            ("Stirl2", STIRLING2_NUMBER_ID, r => r.FUNCTION_2_ARG_STIRLING2_NUMBER),
            ("Worp", WORPITZKY_NUMBER_ID, r => r.FUNCTION_2_ARG_WORPITZKY_NUMBER),
            ("Euler", EULER_NUMBER_ID, r => r.FUNCTION_2_ARG_EULER_NUMBER),
            ("KDelta", KRONECKER_DELTA_ID, r => r.FUNCTION_2_ARG_KRONECKER_DELTA),
            ("EulerPol", EULER_POLYNOMIAL_ID, r => r.FUNCTION_2_ARG_EULER_POLYNOMIAL),
            ("Harm", HARMONIC_NUMBER_ID, r => r.FUNCTION_2_ARG_HARMONIC_NUMBER),
            ("round", ROUND_ID, r => r.FUNCTION_2_ARG_ROUND),
            ("ndig", NDIG_ID, r => r.FUNCTION_2_ARG_NDIG),
            ("dig10", DIGIT10_ID, r => r.FUNCTION_2_ARG_DIGIT10),
            ("factval", FACTVAL_ID, r => r.FUNCTION_2_ARG_FACTVAL),
            ("factexp", FACTEXP_ID, r => r.FUNCTION_2_ARG_FACTEXP),
            ("root", ROOT_ID, r => r.FUNCTION_2_ARG_ROOT),
            ("GammaL", INC_GAMMA_LOWER_ID, r => r.FUNCTION_2_ARG_INC_GAMMA_LOWER),
            ("GammaU", INC_GAMMA_UPPER_ID, r => r.FUNCTION_2_ARG_INC_GAMMA_UPPER),
            ("GammaRegL", REG_GAMMA_LOWER_ID, r => r.FUNCTION_2_ARG_REG_GAMMA_LOWER),
            ("GammaRegU", REG_GAMMA_UPPER_ID, r => r.FUNCTION_2_ARG_REG_GAMMA_UPPER),
            ("nPk", PERMUTATIONS_ID, r => r.FUNCTION_2_ARG_PERMUTATIONS),
            ("Beta", BETA_ID, r => r.FUNCTION_2_ARG_BETA),
            ("logBeta", LOG_BETA_ID, r => r.FUNCTION_2_ARG_LOG_BETA),
            ("pStud", PDF_STUDENT_T_ID, r => r.PROBABILITY_DISTRIBUTION_FUNCTION + " - " + r.STUDENTS_T_DISTRIBUTION),
            ("cStud", CDF_STUDENT_T_ID, r => r.CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + r.STUDENTS_T_DISTRIBUTION),
            ("qStud", QNT_STUDENT_T_ID, r => r.QUANTILE_FUNCTION + " - " + r.STUDENTS_T_DISTRIBUTION),
            ("pChi2", PDF_CHI2_ID, r => r.PROBABILITY_DISTRIBUTION_FUNCTION + " - " + r.CHI_SQUARED_DISTRIBUTION),
            ("cChi2", CDF_CHI2_ID, r => r.CUMULATIVE_DISTRIBUTION_FUNCTION + " - " + r.CHI_SQUARED_DISTRIBUTION),
            ("qChi2", QNT_CHI2_ID, r => r.QUANTILE_FUNCTION + " - " + r.CHI_SQUARED_DISTRIBUTION),
            ("rFSned", RND_F_SNEDECOR_ID, r => r.RANDOM_VARIABLE + " - " + r.SNEDECORS_F_DISTRIBUTION),
            ("rUni", RND_UNIFORM_CONTINUOUS_ID, r => r.RANDOM_VARIABLE + " - " + r.UNIFORM_CONTINUOUS_DISTRIBUTION),
            ("rUnid", RND_UNIFORM_DISCRETE_ID, r => r.RANDOM_VARIABLE + " - " + r.UNIFORM_DISCRETE_DISTRIBUTION),
            ("rNor", RND_NORMAL_ID, r => r.RANDOM_VARIABLE + " - " + r.NORMAL_DISTRIBUTION)
        };

        /// <summary>
        /// The private constructor keeps the sealed class from being instantiated. It only holds
        /// ids, the table and addKeyWords.
        /// </summary>
        private Function2Arg() {
        }

        /// <summary>
        /// Appends one keyword per function, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            // All 35 entries are added in WORDS order, one keyword for each id from 1 to 35.
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
