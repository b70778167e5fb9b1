/*
 * The one-argument functions of the vocabulary: their type id, token ids and spellings, and the
 * descriptions read from the string resources. Ids 1-55 follow the help fields, Gamma is 57, the
 * later functions take 56 and 58 onward, then the one-argument random draws of the
 * distributions. 'par' (the n-th parameter of a variadic user function) exists only in
 * user-function bodies.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Functions of one argument (type id 4).
    /// </summary>
    public sealed class Function1Arg {
        /// <summary>
        /// Type id 4 marks one-argument functions. Token ids restart at 1, so SIN_ID equals PI_ID
        /// in ConstantValue and only the type id tells the two apart.
        /// </summary>
        public const int TYPE_ID = 4;
        /// <summary>
        /// Every id from 1 to 64 has exactly one spelling in WORDS, and for ids 1 to 55 the WORDS
        /// order matches the id order.
        /// </summary>
        public const int SIN_ID = 1;
        public const int COS_ID = 2;
        public const int TAN_ID = 3;
        public const int CTAN_ID = 4;
        public const int SEC_ID = 5;
        public const int COSEC_ID = 6;
        public const int ASIN_ID = 7;
        public const int ACOS_ID = 8;
        public const int ATAN_ID = 9;
        public const int ACTAN_ID = 10;
        public const int LN_ID = 11;
        public const int LOG2_ID = 12;
        public const int LOG10_ID = 13;
        /// <summary>Degrees to radians.</summary>
        public const int RAD_ID = 14;
        public const int EXP_ID = 15;
        public const int SQRT_ID = 16;
        public const int SINH_ID = 17;
        public const int COSH_ID = 18;
        public const int TANH_ID = 19;
        /// <summary>
        /// COTH_ID is spelled "ctanh" in WORDS, and ARCOTH_ID is spelled "actanh", so the spelling
        /// does not follow the constant's name. Trace a keyword by its WORDS entry, not by the
        /// name.
        /// </summary>
        public const int COTH_ID = 20;
        public const int SECH_ID = 21;
        public const int CSCH_ID = 22;
        /// <summary>Radians to degrees.</summary>
        public const int DEG_ID = 23;
        public const int ABS_ID = 24;
        public const int SGN_ID = 25;
        public const int FLOOR_ID = 26;
        public const int CEIL_ID = 27;
        public const int NOT_ID = 28;
        public const int ARSINH_ID = 29;
        public const int ARCOSH_ID = 30;
        public const int ARTANH_ID = 31;
        public const int ARCOTH_ID = 32;
        public const int ARSECH_ID = 33;
        public const int ARCSCH_ID = 34;
        public const int SA_ID = 35;
        public const int SINC_ID = 36;
        public const int BELL_NUMBER_ID = 37;
        public const int LUCAS_NUMBER_ID = 38;
        public const int FIBONACCI_NUMBER_ID = 39;
        /// <summary>
        /// HARMONIC_NUMBER_ID is 40 here, spelled "harm", while the same-named constant in
        /// Function2Arg is 12, spelled "Harm". Their type ids keep them apart.
        /// </summary>
        public const int HARMONIC_NUMBER_ID = 40;
        public const int IS_PRIME_ID = 41;
        /// <summary>
        /// PRIME_COUNT_ID is spelled "Pi", which differs from the constant "pi" only in letter
        /// case. Likewise "li" (44) and "Li" (45) here differ only by case.
        /// </summary>
        public const int PRIME_COUNT_ID = 42;
        public const int EXP_INT_ID = 43;
        public const int LOG_INT_ID = 44;
        public const int OFF_LOG_INT_ID = 45;
        public const int GAUSS_ERF_ID = 46;
        public const int GAUSS_ERFC_ID = 47;
        public const int GAUSS_ERF_INV_ID = 48;
        public const int GAUSS_ERFC_INV_ID = 49;
        public const int ULP_ID = 50;
        public const int ISNAN_ID = 51;
        public const int NDIG10_ID = 52;
        public const int NFACT_ID = 53;
        public const int ARCSEC_ID = 54;
        public const int ARCCSC_ID = 55;
        /// <summary>
        /// LAMBERT_W0_ID (56) comes before GAMMA_ID (57) numerically, yet WORDS lists Gamma first,
        /// so keyword order and id order diverge from this point.
        /// </summary>
        public const int LAMBERT_W0_ID = 56;
        public const int GAMMA_ID = 57;
        public const int LAMBERT_W1_ID = 58;
        public const int SGN_GAMMA_ID = 59;
        public const int LOG_GAMMA_ID = 60;
        public const int DI_GAMMA_ID = 61;
        /// <summary>
        /// The "par" entry for this id is added only when udfExpression is true, so it is a keyword
        /// only inside user-function bodies.
        /// </summary>
        public const int PARAM_ID = 62;
        /// <summary>
        /// The two one-argument random draws build their descriptions from two resource strings
        /// joined by " - ", so either resource changes the text.
        /// </summary>
        public const int RND_STUDENT_T_ID = 63;
        public const int RND_CHI2_ID = 64;
        /// <summary>Spelling of the parameter accessor of variadic user functions.</summary>
        public const string PARAM_STR = "par";

        /// <summary>Spelling, token id and description of each function, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            ("sin", SIN_ID, r => r.FUNCTION_1_ARG_SIN),
            ("cos", COS_ID, r => r.FUNCTION_1_ARG_COS),
            ("tan", TAN_ID, r => r.FUNCTION_1_ARG_TAN),
            ("ctan", CTAN_ID, r => r.FUNCTION_1_ARG_CTAN),
            ("sec", SEC_ID, r => r.FUNCTION_1_ARG_SEC),
            ("cosec", COSEC_ID, r => r.FUNCTION_1_ARG_COSEC),
            ("asin", ASIN_ID, r => r.FUNCTION_1_ARG_ASIN),
            ("acos", ACOS_ID, r => r.FUNCTION_1_ARG_ACOS),
            ("atan", ATAN_ID, r => r.FUNCTION_1_ARG_ATAN),
            ("actan", ACTAN_ID, r => r.FUNCTION_1_ARG_ACTAN),
            ("ln", LN_ID, r => r.FUNCTION_1_ARG_LN),
            ("log2", LOG2_ID, r => r.FUNCTION_1_ARG_LOG2),
            ("log10", LOG10_ID, r => r.FUNCTION_1_ARG_LOG10),
            ("rad", RAD_ID, r => r.FUNCTION_1_ARG_RAD),
            ("exp", EXP_ID, r => r.FUNCTION_1_ARG_EXP),
            ("sqrt", SQRT_ID, r => r.FUNCTION_1_ARG_SQRT),
            ("sinh", SINH_ID, r => r.FUNCTION_1_ARG_SINH),
            ("cosh", COSH_ID, r => r.FUNCTION_1_ARG_COSH),
            ("tanh", TANH_ID, r => r.FUNCTION_1_ARG_TANH),
            ("ctanh", COTH_ID, r => r.FUNCTION_1_ARG_COTH),
            ("sech", SECH_ID, r => r.FUNCTION_1_ARG_SECH),
            ("csch", CSCH_ID, r => r.FUNCTION_1_ARG_CSCH),
            ("deg", DEG_ID, r => r.FUNCTION_1_ARG_DEG),
            ("abs", ABS_ID, r => r.FUNCTION_1_ARG_ABS),
            ("sgn", SGN_ID, r => r.FUNCTION_1_ARG_SGN),
            ("floor", FLOOR_ID, r => r.FUNCTION_1_ARG_FLOOR),
            ("ceil", CEIL_ID, r => r.FUNCTION_1_ARG_CEIL),
            ("not", NOT_ID, r => r.FUNCTION_1_ARG_NOT),
            ("asinh", ARSINH_ID, r => r.FUNCTION_1_ARG_ARSINH),
            ("acosh", ARCOSH_ID, r => r.FUNCTION_1_ARG_ARCOSH),
            ("atanh", ARTANH_ID, r => r.FUNCTION_1_ARG_ARTANH),
            ("actanh", ARCOTH_ID, r => r.FUNCTION_1_ARG_ARCOTH),
            ("asech", ARSECH_ID, r => r.FUNCTION_1_ARG_ARSECH),
            ("acsch", ARCSCH_ID, r => r.FUNCTION_1_ARG_ARCSCH),
            ("Sa", SA_ID, r => r.FUNCTION_1_ARG_SA),
            ("sinc", SINC_ID, r => r.FUNCTION_1_ARG_SINC),
            ("Bell", BELL_NUMBER_ID, r => r.FUNCTION_1_ARG_BELL_NUMBER),
            ("Luc", LUCAS_NUMBER_ID, r => r.FUNCTION_1_ARG_LUCAS_NUMBER),
            ("Fib", FIBONACCI_NUMBER_ID, r => r.FUNCTION_1_ARG_FIBONACCI_NUMBER),
            ("harm", HARMONIC_NUMBER_ID, r => r.FUNCTION_1_ARG_HARMONIC_NUMBER),
            ("ispr", IS_PRIME_ID, r => r.FUNCTION_1_ARG_IS_PRIME),
            ("Pi", PRIME_COUNT_ID, r => r.FUNCTION_1_ARG_PRIME_COUNT),
            ("Ei", EXP_INT_ID, r => r.FUNCTION_1_ARG_EXP_INT),
            ("li", LOG_INT_ID, r => r.FUNCTION_1_ARG_LOG_INT),
            ("Li", OFF_LOG_INT_ID, r => r.FUNCTION_1_ARG_OFF_LOG_INT),
            ("erf", GAUSS_ERF_ID, r => r.FUNCTION_1_ARG_GAUSS_ERF),
            ("erfc", GAUSS_ERFC_ID, r => r.FUNCTION_1_ARG_GAUSS_ERFC),
            ("erfInv", GAUSS_ERF_INV_ID, r => r.FUNCTION_1_ARG_GAUSS_ERF_INV),
            ("erfcInv", GAUSS_ERFC_INV_ID, r => r.FUNCTION_1_ARG_GAUSS_ERFC_INV),
            ("ulp", ULP_ID, r => r.FUNCTION_1_ARG_ULP),
            ("isNaN", ISNAN_ID, r => r.FUNCTION_1_ARG_ISNAN),
            ("ndig10", NDIG10_ID, r => r.FUNCTION_1_ARG_NDIG10),
            ("nfact", NFACT_ID, r => r.FUNCTION_1_ARG_NFACT),
            ("arcsec", ARCSEC_ID, r => r.FUNCTION_1_ARG_ARCSEC),
            ("arccsc", ARCCSC_ID, r => r.FUNCTION_1_ARG_ARCCSC),
            ("Gamma", GAMMA_ID, r => r.FUNCTION_1_ARG_GAMMA),
            ("LambW0", LAMBERT_W0_ID, r => r.FUNCTION_1_ARG_LAMBERT_W0),
            ("LambW1", LAMBERT_W1_ID, r => r.FUNCTION_1_ARG_LAMBERT_W1),
            ("sgnGamma", SGN_GAMMA_ID, r => r.FUNCTION_1_ARG_SGN_GAMMA),
            ("logGamma", LOG_GAMMA_ID, r => r.FUNCTION_1_ARG_LOG_GAMMA),
            ("diGamma", DI_GAMMA_ID, r => r.FUNCTION_1_ARG_DI_GAMMA),
            (PARAM_STR, PARAM_ID, r => r.FUNCTION_1_ARG_PARAM),
            ("rStud", RND_STUDENT_T_ID, r => r.RANDOM_VARIABLE + " - " + r.STUDENTS_T_DISTRIBUTION),
            ("rChi2", RND_CHI2_ID, r => r.RANDOM_VARIABLE + " - " + r.CHI_SQUARED_DISTRIBUTION)
        };

        /// <summary>
        /// The private constructor keeps the sealed class from being instantiated. It only holds
        /// ids, the table and addKeyWords.
        /// </summary>
        private Function1Arg() {
        }

        /// <summary>
        /// Appends one keyword per function, with descriptions read from resources now; 'par'
        /// only when udfExpression is true.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            // Keywords come out in WORDS order: 63 outside user-function bodies and 64 inside,
            // where 'par' is included.
            foreach (var w in WORDS)
                if (udfExpression || w.id != PARAM_ID)
                    keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
