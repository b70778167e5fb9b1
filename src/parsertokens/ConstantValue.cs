/*
 * The built-in constants of the vocabulary: their type id, token ids, spellings and values, the
 * Unicode single-symbol aliases of pi and e, and the descriptions read from the string
 * resources. Mathematical constants take ids from 1, physical constants from 101 (SI units),
 * astronomical constants from 201 (metres, kilograms), the boolean and special values from 301.
 * Physical values are CODATA 2018 (exact SI values where defined); astronomical lengths follow
 * the IAU definitions, planetary data the NASA planetary fact sheets.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Constant values (type id 9).
    /// </summary>
    public sealed class ConstantValue {
        /// <summary>
        /// Type id 9 tags every keyword this class adds. A keyword is identified by the pair of
        /// type id and token id, because token ids repeat across classes: id 2 is EULER here, COS
        /// in Function1Arg and NAND in BooleanOperator.
        /// </summary>
        public const int TYPE_ID = 9;
        /// <summary>
        /// Mathematical constants run without gaps from 1 to 43, each with exactly one WORDS entry.
        /// Ids 44 to 100 are unassigned, so getValue returns NaN for them.
        /// </summary>
        public const int PI_ID = 1;
        public const int EULER_ID = 2;
        public const int EULER_MASCHERONI_ID = 3;
        public const int GOLDEN_RATIO_ID = 4;
        public const int PLASTIC_ID = 5;
        public const int EMBREE_TREFETHEN_ID = 6;
        public const int FEIGENBAUM_DELTA_ID = 7;
        public const int FEIGENBAUM_ALPHA_ID = 8;
        public const int TWIN_PRIME_ID = 9;
        public const int MEISSEL_MERTEENS_ID = 10;
        public const int BRAUN_TWIN_PRIME_ID = 11;
        public const int BRAUN_PRIME_QUADR_ID = 12;
        public const int BRUIJN_NEWMAN_ID = 13;
        public const int CATALAN_ID = 14;
        public const int LANDAU_RAMANUJAN_ID = 15;
        public const int VISWANATH_ID = 16;
        public const int LEGENDRE_ID = 17;
        public const int RAMANUJAN_SOLDNER_ID = 18;
        public const int ERDOS_BORWEIN_ID = 19;
        public const int BERNSTEIN_ID = 20;
        public const int GAUSS_KUZMIN_WIRSING_ID = 21;
        public const int HAFNER_SARNAK_MCCURLEY_ID = 22;
        public const int GOLOMB_DICKMAN_ID = 23;
        public const int CAHEN_ID = 24;
        public const int LAPLACE_LIMIT_ID = 25;
        public const int ALLADI_GRINSTEAD_ID = 26;
        public const int LENGYEL_ID = 27;
        public const int LEVY_ID = 28;
        public const int APERY_ID = 29;
        public const int MILLS_ID = 30;
        public const int BACKHOUSE_ID = 31;
        public const int PORTER_ID = 32;
        public const int LIEB_QUARE_ICE_ID = 33;
        public const int NIVEN_ID = 34;
        public const int SIERPINSKI_ID = 35;
        public const int KHINCHIN_ID = 36;
        public const int FRANSEN_ROBINSON_ID = 37;
        public const int LANDAU_ID = 38;
        public const int PARABOLIC_ID = 39;
        public const int OMEGA_ID = 40;
        public const int MRB_ID = 41;
        public const int LI2_ID = 42;
        public const int GOMPERTZ_ID = 43;
        /// <summary>
        /// Physical constants run from 101 to 108 in SI units. The Planck constant is the exact
        /// literal held in PLANCK, and the reduced constant is derived from it in WORDS rather than
        /// written as its own literal.
        /// </summary>
        public const int LIGHT_SPEED_ID = 101;
        public const int GRAVITATIONAL_CONSTANT_ID = 102;
        public const int GRAVIT_ACC_EARTH_ID = 103;
        public const int PLANCK_CONSTANT_ID = 104;
        public const int PLANCK_CONSTANT_REDUCED_ID = 105;
        public const int PLANCK_LENGTH_ID = 106;
        public const int PLANCK_MASS_ID = 107;
        public const int PLANCK_TIME_ID = 108;
        /// <summary>
        /// Astronomical constants run from 201 to 235 in metres and kilograms. The light-year value
        /// 9460730472580800 equals 299792458 m/s times 365.25 days of 86400 s, that is 299792458 ×
        /// 31557600.
        /// </summary>
        public const int LIGHT_YEAR_ID = 201;
        public const int ASTRONOMICAL_UNIT_ID = 202;
        public const int PARSEC_ID = 203;
        /// <summary>
        /// The kiloparsec is computed in WORDS as 1000 * PARSEC, about 3.0857e19 m, so a change to
        /// PARSEC moves both [pc] and [kpc].
        /// </summary>
        public const int KILOPARSEC_ID = 204;
        public const int EARTH_RADIUS_EQUATORIAL_ID = 205;
        public const int EARTH_RADIUS_POLAR_ID = 206;
        public const int EARTH_RADIUS_MEAN_ID = 207;
        public const int EARTH_MASS_ID = 208;
        public const int EARTH_SEMI_MAJOR_AXIS_ID = 209;
        public const int MOON_RADIUS_MEAN_ID = 210;
        public const int MOON_MASS_ID = 211;
        public const int MOON_SEMI_MAJOR_AXIS_ID = 212;
        public const int SOLAR_RADIUS_ID = 213;
        public const int SOLAR_MASS_ID = 214;
        /// <summary>
        /// From Mercury to Neptune each planet has three consecutive ids in the order mean radius,
        /// mass, semi-major axis. For example, Mars is 221, 222, 223.
        /// </summary>
        public const int MERCURY_RADIUS_MEAN_ID = 215;
        public const int MERCURY_MASS_ID = 216;
        public const int MERCURY_SEMI_MAJOR_AXIS_ID = 217;
        public const int VENUS_RADIUS_MEAN_ID = 218;
        public const int VENUS_MASS_ID = 219;
        public const int VENUS_SEMI_MAJOR_AXIS_ID = 220;
        public const int MARS_RADIUS_MEAN_ID = 221;
        public const int MARS_MASS_ID = 222;
        public const int MARS_SEMI_MAJOR_AXIS_ID = 223;
        public const int JUPITER_RADIUS_MEAN_ID = 224;
        public const int JUPITER_MASS_ID = 225;
        public const int JUPITER_SEMI_MAJOR_AXIS_ID = 226;
        public const int SATURN_RADIUS_MEAN_ID = 227;
        public const int SATURN_MASS_ID = 228;
        public const int SATURN_SEMI_MAJOR_AXIS_ID = 229;
        public const int URANUS_RADIUS_MEAN_ID = 230;
        public const int URANUS_MASS_ID = 231;
        public const int URANUS_SEMI_MAJOR_AXIS_ID = 232;
        public const int NEPTUNE_RADIUS_MEAN_ID = 233;
        public const int NEPTUNE_MASS_ID = 234;
        public const int NEPTUNE_SEMI_MAJOR_AXIS_ID = 235;
        /// <summary>
        /// [true] stores 1.0 and [false] stores 0.0, so through getValue they are ordinary doubles
        /// like every other constant.
        /// </summary>
        public const int TRUE_ID = 301;
        public const int FALSE_ID = 302;
        /// <summary>Number of parameters given to a variadic user function; its value comes from the call.</summary>
        public const int NPAR_ID = 303;
        /// <summary>
        /// [NaN] stores double.NaN, as [npar] does. Because NaN is also what getValue returns for
        /// an unknown id, the returned value alone cannot tell these three cases apart.
        /// </summary>
        public const int NAN_ID = 304;
        /// <summary>
        /// This string is the spelling of the NPAR_ID entry in WORDS. addKeyWords filters that
        /// entry by its id, not by this string, so changing the spelling does not affect the
        /// filter.
        /// </summary>
        public const string NPAR_STR = "[npar]";

        /// <summary>
        /// The astronomical unit in metres. Being a const, it feeds both the [au] entry and PARSEC
        /// at compile time.
        /// </summary>
        private const double AU = 149597870700.0;
        /// <summary>
        /// 648000 is the number of arcseconds in 180 degrees, so AU * 648000 / π is the distance at
        /// which one au subtends one arcsecond: 149597870700 × 206264.806… ≈ 3.0857e16 m. Math.PI
        /// is itself a const, which is what lets this expression be a const.
        /// </summary>
        private const double PARSEC = AU * 648000.0 / Math.PI;
        /// <summary>
        /// The Planck constant in J·s. The reduced constant in WORDS is PLANCK / (2π) ≈ 1.0546e-34,
        /// so both entries come from this one literal.
        /// </summary>
        private const double PLANCK = 6.62607015e-34;

        /// <summary>
        /// Spelling, token id, value and description of each constant, in help-field order.
        /// </summary>
        private static readonly (string word, int id, double value, Func<StringResources, string> description)[] WORDS = {
            ("pi", PI_ID, Math.PI, r => r.CONSTANT_VALUE_PI),
            ("e", EULER_ID, Math.E, r => r.CONSTANT_VALUE_EULER),
            ("[gam]", EULER_MASCHERONI_ID, 0.57721566490153286060651209008240243, r => r.CONSTANT_VALUE_EULER_MASCHERONI),
            ("[phi]", GOLDEN_RATIO_ID, 1.61803398874989484820458683436563812, r => r.CONSTANT_VALUE_GOLDEN_RATIO),
            ("[PN]", PLASTIC_ID, 1.32471795724474602596090885447809734, r => r.CONSTANT_VALUE_PLASTIC),
            ("[Bstar]", EMBREE_TREFETHEN_ID, 0.70258, r => r.CONSTANT_VALUE_EMBREE_TREFETHEN),
            ("[Fdelta]", FEIGENBAUM_DELTA_ID, 4.66920160910299067185320382046620162, r => r.CONSTANT_VALUE_FEIGENBAUM_DELTA),
            ("[Falpha]", FEIGENBAUM_ALPHA_ID, 2.50290787509589282228390287321821579, r => r.CONSTANT_VALUE_FEIGENBAUM_ALPHA),
            ("[C2]", TWIN_PRIME_ID, 0.66016181584686957392781211001455578, r => r.CONSTANT_VALUE_TWIN_PRIME),
            ("[M1]", MEISSEL_MERTEENS_ID, 0.26149721284764278375542683860869586, r => r.CONSTANT_VALUE_MEISSEL_MERTEENS),
            ("[B2]", BRAUN_TWIN_PRIME_ID, 1.902160583104, r => r.CONSTANT_VALUE_BRAUN_TWIN_PRIME),
            ("[B4]", BRAUN_PRIME_QUADR_ID, 0.8705883800, r => r.CONSTANT_VALUE_BRAUN_PRIME_QUADR),
            // Proven to lie in [0, 0.2]; 0 is its conjectured value (equivalent to the Riemann hypothesis).
            ("[BN]", BRUIJN_NEWMAN_ID, 0.0, r => r.CONSTANT_VALUE_BRUIJN_NEWMAN),
            ("[Cat]", CATALAN_ID, 0.91596559417721901505460351493238411, r => r.CONSTANT_VALUE_CATALAN),
            ("[LR]", LANDAU_RAMANUJAN_ID, 0.76422365358922066299069873125009233, r => r.CONSTANT_VALUE_LANDAU_RAMANUJAN),
            ("[Vis]", VISWANATH_ID, 1.1319882487943, r => r.CONSTANT_VALUE_VISWANATH),
            ("[Leg]", LEGENDRE_ID, 1.0, r => r.CONSTANT_VALUE_LEGENDRE),
            ("[RS]", RAMANUJAN_SOLDNER_ID, 1.45136923488338105028396848589202745, r => r.CONSTANT_VALUE_RAMANUJAN_SOLDNER),
            ("[ErBo]", ERDOS_BORWEIN_ID, 1.60669515241529176378330152319092458, r => r.CONSTANT_VALUE_ERDOS_BORWEIN),
            ("[Bern]", BERNSTEIN_ID, 0.28016949902386913303643649123067200, r => r.CONSTANT_VALUE_BERNSTEIN),
            ("[GKW]", GAUSS_KUZMIN_WIRSING_ID, 0.30366300289873265859744812190155623, r => r.CONSTANT_VALUE_GAUSS_KUZMIN_WIRSING),
            ("[HSM]", HAFNER_SARNAK_MCCURLEY_ID, 0.35323637185499598454351655043268201, r => r.CONSTANT_VALUE_HAFNER_SARNAK_MCCURLEY),
            ("[GD]", GOLOMB_DICKMAN_ID, 0.62432998854355087099293638310083724, r => r.CONSTANT_VALUE_GOLOMB_DICKMAN),
            ("[Cah]", CAHEN_ID, 0.64341054628833802618225430775756476, r => r.CONSTANT_VALUE_CAHEN),
            ("[Lap]", LAPLACE_LIMIT_ID, 0.66274341934918158097474209710925290, r => r.CONSTANT_VALUE_LAPLACE_LIMIT),
            ("[AG]", ALLADI_GRINSTEAD_ID, 0.80939402054063913071793188059409131, r => r.CONSTANT_VALUE_ALLADI_GRINSTEAD),
            ("[Len]", LENGYEL_ID, 1.09868580552518701, r => r.CONSTANT_VALUE_LENGYEL),
            // exp(pi^2 / (12 ln 2)), the limit of the n-th root of the continued-fraction denominators.
            ("[Levy]", LEVY_ID, 3.27582291872181115978768188245384386, r => r.CONSTANT_VALUE_LEVY),
            ("[Apery]", APERY_ID, 1.20205690315959428539973816151144999, r => r.CONSTANT_VALUE_APERY),
            ("[Mills]", MILLS_ID, 1.30637788386308069046861449260260571, r => r.CONSTANT_VALUE_MILLS),
            ("[Backh]", BACKHOUSE_ID, 1.45607494858268967139959535111654356, r => r.CONSTANT_VALUE_BACKHOUSE),
            ("[Porter]", PORTER_ID, 1.46707807943397547289779848470722995, r => r.CONSTANT_VALUE_PORTER),
            ("[Lieb]", LIEB_QUARE_ICE_ID, 1.53960071783900203869106341467188655, r => r.CONSTANT_VALUE_LIEB_QUARE_ICE),
            ("[Niven]", NIVEN_ID, 1.70521114010536776428855145343450816, r => r.CONSTANT_VALUE_NIVEN),
            ("[Sierp]", SIERPINSKI_ID, 2.58498175957925321706589358738317116, r => r.CONSTANT_VALUE_SIERPINSKI),
            ("[Khinch]", KHINCHIN_ID, 2.68545200106530644530971483548179569, r => r.CONSTANT_VALUE_KHINCHIN),
            ("[FR]", FRANSEN_ROBINSON_ID, 2.80777024202851936522150118655777293, r => r.CONSTANT_VALUE_FRANSEN_ROBINSON),
            // Only bounds are proven (0.5 < L <= 0.5433); this is the conjectured value Gamma(1/3)Gamma(5/6)/Gamma(1/6).
            ("[Landau]", LANDAU_ID, 0.54325896534297670695272829530061323, r => r.CONSTANT_VALUE_LANDAU),
            ("[Parab]", PARABOLIC_ID, 2.29558714939263807403429804918949039, r => r.CONSTANT_VALUE_PARABOLIC),
            ("[Omega]", OMEGA_ID, 0.56714329040978387299996866221035555, r => r.CONSTANT_VALUE_OMEGA),
            ("[MRB]", MRB_ID, 0.18785964246206712024851793405427323, r => r.CONSTANT_VALUE_MRB),
            ("[li2]", LI2_ID, 1.04516378011749278484458888919461314, r => r.CONSTANT_VALUE_LI2),
            ("[Gomp]", GOMPERTZ_ID, 0.59634736232319407434107849936927938, r => r.CONSTANT_VALUE_GOMPERTZ),
            ("[c0]", LIGHT_SPEED_ID, 299792458.0, r => r.CONSTANT_VALUE_LIGHT_SPEED),
            ("[G0]", GRAVITATIONAL_CONSTANT_ID, 6.67430e-11, r => r.CONSTANT_VALUE_GRAVITATIONAL_CONSTANT),
            ("[g0]", GRAVIT_ACC_EARTH_ID, 9.80665, r => r.CONSTANT_VALUE_GRAVIT_ACC_EARTH),
            ("[hP]", PLANCK_CONSTANT_ID, PLANCK, r => r.CONSTANT_VALUE_PLANCK_CONSTANT),
            ("[hbar]", PLANCK_CONSTANT_REDUCED_ID, PLANCK / (2.0 * Math.PI), r => r.CONSTANT_VALUE_PLANCK_CONSTANT_REDUCED),
            ("[lP]", PLANCK_LENGTH_ID, 1.616255e-35, r => r.CONSTANT_VALUE_PLANCK_LENGTH),
            ("[mP]", PLANCK_MASS_ID, 2.176434e-8, r => r.CONSTANT_VALUE_PLANCK_MASS),
            ("[tP]", PLANCK_TIME_ID, 5.391247e-44, r => r.CONSTANT_VALUE_PLANCK_TIME),
            ("[ly]", LIGHT_YEAR_ID, 9460730472580800.0, r => r.CONSTANT_VALUE_LIGHT_YEAR),
            ("[au]", ASTRONOMICAL_UNIT_ID, AU, r => r.CONSTANT_VALUE_ASTRONOMICAL_UNIT),
            ("[pc]", PARSEC_ID, PARSEC, r => r.CONSTANT_VALUE_PARSEC),
            ("[kpc]", KILOPARSEC_ID, 1000.0 * PARSEC, r => r.CONSTANT_VALUE_KILOPARSEC),
            ("[Earth_R_eq]", EARTH_RADIUS_EQUATORIAL_ID, 6378137.0, r => r.CONSTANT_VALUE_EARTH_RADIUS_EQUATORIAL),
            ("[Earth_R_pol]", EARTH_RADIUS_POLAR_ID, 6356752.0, r => r.CONSTANT_VALUE_EARTH_RADIUS_POLAR),
            ("[Earth_R]", EARTH_RADIUS_MEAN_ID, 6371008.8, r => r.CONSTANT_VALUE_EARTH_RADIUS_MEAN),
            ("[Earth_M]", EARTH_MASS_ID, 5.97217e24, r => r.CONSTANT_VALUE_EARTH_MASS),
            ("[Earth_D]", EARTH_SEMI_MAJOR_AXIS_ID, 1.49598e11, r => r.CONSTANT_VALUE_EARTH_SEMI_MAJOR_AXIS),
            ("[Moon_R]", MOON_RADIUS_MEAN_ID, 1737400.0, r => r.CONSTANT_VALUE_MOON_RADIUS_MEAN),
            ("[Moon_M]", MOON_MASS_ID, 7.346e22, r => r.CONSTANT_VALUE_MOON_MASS),
            ("[Moon_D]", MOON_SEMI_MAJOR_AXIS_ID, 3.844e8, r => r.CONSTANT_VALUE_MOON_SEMI_MAJOR_AXIS),
            ("[Sun_R]", SOLAR_RADIUS_ID, 6.957e8, r => r.CONSTANT_VALUE_SOLAR_RADIUS),
            ("[Sun_M]", SOLAR_MASS_ID, 1.98841e30, r => r.CONSTANT_VALUE_SOLAR_MASS),
            ("[Mercury_R]", MERCURY_RADIUS_MEAN_ID, 2439400.0, r => r.CONSTANT_VALUE_MERCURY_RADIUS_MEAN),
            ("[Mercury_M]", MERCURY_MASS_ID, 3.30103e23, r => r.CONSTANT_VALUE_MERCURY_MASS),
            ("[Mercury_D]", MERCURY_SEMI_MAJOR_AXIS_ID, 5.7909e10, r => r.CONSTANT_VALUE_MERCURY_SEMI_MAJOR_AXIS),
            ("[Venus_R]", VENUS_RADIUS_MEAN_ID, 6051800.0, r => r.CONSTANT_VALUE_VENUS_RADIUS_MEAN),
            ("[Venus_M]", VENUS_MASS_ID, 4.86731e24, r => r.CONSTANT_VALUE_VENUS_MASS),
            ("[Venus_D]", VENUS_SEMI_MAJOR_AXIS_ID, 1.0821e11, r => r.CONSTANT_VALUE_VENUS_SEMI_MAJOR_AXIS),
            ("[Mars_R]", MARS_RADIUS_MEAN_ID, 3389500.0, r => r.CONSTANT_VALUE_MARS_RADIUS_MEAN),
            ("[Mars_M]", MARS_MASS_ID, 6.41691e23, r => r.CONSTANT_VALUE_MARS_MASS),
            ("[Mars_D]", MARS_SEMI_MAJOR_AXIS_ID, 2.27956e11, r => r.CONSTANT_VALUE_MARS_SEMI_MAJOR_AXIS),
            ("[Jupiter_R]", JUPITER_RADIUS_MEAN_ID, 69911000.0, r => r.CONSTANT_VALUE_JUPITER_RADIUS_MEAN),
            ("[Jupiter_M]", JUPITER_MASS_ID, 1.898125e27, r => r.CONSTANT_VALUE_JUPITER_MASS),
            ("[Jupiter_D]", JUPITER_SEMI_MAJOR_AXIS_ID, 7.78479e11, r => r.CONSTANT_VALUE_JUPITER_SEMI_MAJOR_AXIS),
            ("[Saturn_R]", SATURN_RADIUS_MEAN_ID, 58232000.0, r => r.CONSTANT_VALUE_SATURN_RADIUS_MEAN),
            ("[Saturn_M]", SATURN_MASS_ID, 5.68317e26, r => r.CONSTANT_VALUE_SATURN_MASS),
            ("[Saturn_D]", SATURN_SEMI_MAJOR_AXIS_ID, 1.432041e12, r => r.CONSTANT_VALUE_SATURN_SEMI_MAJOR_AXIS),
            ("[Uranus_R]", URANUS_RADIUS_MEAN_ID, 25362000.0, r => r.CONSTANT_VALUE_URANUS_RADIUS_MEAN),
            ("[Uranus_M]", URANUS_MASS_ID, 8.68099e25, r => r.CONSTANT_VALUE_URANUS_MASS),
            ("[Uranus_D]", URANUS_SEMI_MAJOR_AXIS_ID, 2.867043e12, r => r.CONSTANT_VALUE_URANUS_SEMI_MAJOR_AXIS),
            ("[Neptune_R]", NEPTUNE_RADIUS_MEAN_ID, 24622000.0, r => r.CONSTANT_VALUE_NEPTUNE_RADIUS_MEAN),
            ("[Neptune_M]", NEPTUNE_MASS_ID, 1.024092e26, r => r.CONSTANT_VALUE_NEPTUNE_MASS),
            ("[Neptune_D]", NEPTUNE_SEMI_MAJOR_AXIS_ID, 4.514953e12, r => r.CONSTANT_VALUE_NEPTUNE_SEMI_MAJOR_AXIS),
            ("[true]", TRUE_ID, 1.0, r => r.CONSTANT_VALUE_TRUE),
            ("[false]", FALSE_ID, 0.0, r => r.CONSTANT_VALUE_FALSE),
            (NPAR_STR, NPAR_ID, double.NaN, r => r.CONSTANT_VALUE_NPAR),
            ("[NaN]", NAN_ID, double.NaN, r => r.CONSTANT_VALUE_NAN)
        };
        /// <summary>Single-symbol aliases of pi and e added in Unicode mode.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] UNICODE_WORDS = {
            ("π", PI_ID, r => r.CONSTANT_VALUE_PI),
            ("ℼ", PI_ID, r => r.CONSTANT_VALUE_PI),
            ("ℯ", EULER_ID, r => r.CONSTANT_VALUE_EULER),
            ("ⅇ", EULER_ID, r => r.CONSTANT_VALUE_EULER)
        };
        /// <summary>
        /// Maps token id to value for getValue. The static constructor fills it once from WORDS and
        /// never from UNICODE_WORDS, whose aliases carry no value but reuse PI_ID and EULER_ID. The
        /// values are doubles, so the 35-digit literals in WORDS keep only the roughly 17
        /// significant digits a double holds.
        /// </summary>
        private static readonly Dictionary<int, double> VALUES = new Dictionary<int, double>();

        /// <summary>
        /// C# runs static field initializers in textual order before the static constructor body,
        /// so WORDS is already built when this loop reads it. The constructor runs once, before the
        /// first use of a non-const static member such as getValue. The public const ids are
        /// compiled into callers and do not trigger it.
        /// </summary>
        static ConstantValue() {
            // This uses indexer assignment, not Add: if two entries shared an id, the later value
            // would replace the earlier one instead of throwing. In the current table each of the
            // 90 ids appears once.
            foreach (var w in WORDS)
                VALUES[w.id] = w.value;
        }

        /// <summary>
        /// The private constructor keeps the sealed class from being instantiated. It is only a
        /// holder of ids, tables and static methods.
        /// </summary>
        private ConstantValue() {
        }

        /// <summary>
        /// The value of the constant with this token id; NaN for an unknown id and for [npar],
        /// whose value the user-function call supplies.
        /// </summary>
        internal static double getValue(int id) {
            // This is a single hash lookup. For example, getValue(PARSEC_ID) gives about 3.0857e16
            // and getValue(TRUE_ID) gives 1.0, while getValue(50) finds nothing and falls back to
            // NaN. A NaN result therefore does not by itself show that the id was unknown.
            return VALUES.TryGetValue(id, out double value) ? value : double.NaN;
        }

        /// <summary>
        /// Appends one keyword per constant ([npar] only when udfExpression is true), then the
        /// Unicode aliases when unicode is true, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            // Keywords follow WORDS order. Outside user-function bodies the [npar] entry is
            // skipped, so a plain expression gets 89 keywords from this loop and a user-function
            // body gets 90.
            foreach (var w in WORDS)
                if (udfExpression || w.id != NPAR_ID)
                    keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
            // Returning here leaves the Unicode aliases out entirely. When they are included, they
            // come after every ASCII spelling.
            if (!unicode) return;
            // The four aliases reuse PI_ID and EULER_ID, so π or ⅇ evaluates through getValue to
            // Math.PI or Math.E exactly as pi or e does, and reads the same description text.
            foreach (var w in UNICODE_WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
