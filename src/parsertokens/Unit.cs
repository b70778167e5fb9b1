/*
 * The units of measurement of the vocabulary, all written in brackets: their type id, token ids
 * (help-field order: the physical units, then the dimensionless ones), spellings and factors to
 * the SI base unit, and the descriptions read from the string resources. A unit's value is the
 * factor: length in metres, area m^2, volume m^3, time seconds, mass kilograms, information
 * bits (decimal prefixes), energy joules, speed m/s, acceleration m/s^2, angle radians;
 * dimensionless units are plain numbers ([%] = 0.01).
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Units (type id 10).
    /// </summary>
    public sealed class Unit {
        /// <summary>
        /// Type id 10. getValue looks up only the token id, so a caller must already know a token
        /// is of this type before asking for its factor.
        /// </summary>
        public const int TYPE_ID = 10;
        /// <summary>
        /// Length, ids 1 to 9, is in metres: [inch] 0.0254 is [ft] 0.3048 / 12, [yd] 0.9144 is 3
        /// feet, and [mile] 1609.344 is 5280 feet.
        /// </summary>
        public const int METRE_ID = 1;
        public const int KILOMETRE_ID = 2;
        public const int CENTIMETRE_ID = 3;
        public const int MILLIMETRE_ID = 4;
        public const int INCH_ID = 5;
        public const int YARD_ID = 6;
        public const int FEET_ID = 7;
        public const int MILE_ID = 8;
        public const int NAUTICAL_MILE_ID = 9;
        /// <summary>
        /// Area, ids 10 to 16, is in square metres. [acre] 4046.8564224 is 43560 square feet of
        /// 0.09290304 m² each, and [ha] 1e4 is 100 [are].
        /// </summary>
        public const int METRE2_ID = 10;
        public const int CENTIMETRE2_ID = 11;
        public const int MILLIMETRE2_ID = 12;
        public const int ARE_ID = 13;
        public const int HECTARE_ID = 14;
        public const int ACRE_ID = 15;
        public const int KILOMETRE2_ID = 16;
        /// <summary>
        /// Volume, ids 17 to 24, is in cubic metres, so [l] is 1e-3 and [ml] equals [cm3] at 1e-6.
        /// </summary>
        public const int MILLIMETRE3_ID = 17;
        public const int CENTIMETRE3_ID = 18;
        public const int METRE3_ID = 19;
        public const int KILOMETRE3_ID = 20;
        public const int MILLILITRE_ID = 21;
        public const int LITRE_ID = 22;
        public const int GALLON_ID = 23;
        /// <summary>
        /// [pint] 4.73176473e-4 is exactly [gall] 3.785411784e-3 divided by 8.
        /// </summary>
        public const int PINT_ID = 24;
        /// <summary>
        /// Time, ids 25 to 31, is in seconds: [day] is 86400, [week] is 7 × 86400 = 604800, and
        /// [yearj] is 365.25 × 86400 = 31557600.
        /// </summary>
        public const int SECOND_ID = 25;
        public const int MILLISECOND_ID = 26;
        public const int MINUTE_ID = 27;
        public const int HOUR_ID = 28;
        public const int DAY_ID = 29;
        public const int WEEK_ID = 30;
        public const int JULIAN_YEAR_ID = 31;
        /// <summary>
        /// Mass, ids 32 to 38, is in kilograms, so [kg] is 1.0 and the gram, spelled [gr], is 1e-3.
        /// [oz] 0.028349523125 is [lb] 0.45359237 / 16.
        /// </summary>
        public const int KILOGRAM_ID = 32;
        public const int GRAM_ID = 33;
        public const int MILLIGRAM_ID = 34;
        public const int DECAGRAM_ID = 35;
        public const int TONNE_ID = 36;
        public const int OUNCE_ID = 37;
        public const int POUND_ID = 38;
        /// <summary>
        /// Information, ids 39 to 56, is in bits with decimal prefixes, so [kb] is 1e3 bits, not
        /// 1024.
        /// </summary>
        public const int BIT_ID = 39;
        public const int KILOBIT_ID = 40;
        public const int MEGABIT_ID = 41;
        public const int GIGABIT_ID = 42;
        public const int TERABIT_ID = 43;
        public const int PETABIT_ID = 44;
        public const int EXABIT_ID = 45;
        public const int ZETTABIT_ID = 46;
        public const int YOTTABIT_ID = 47;
        /// <summary>
        /// Bytes take the bit scale times 8, so [B] is 8 and [kB] is 8e3, which makes 2 kB equal
        /// 16000 bits. Case matters: [Mb] is 1e6 bits and [MB] is 8e6.
        /// </summary>
        public const int BYTE_ID = 48;
        public const int KILOBYTE_ID = 49;
        public const int MEGABYTE_ID = 50;
        public const int GIGABYTE_ID = 51;
        public const int TERABYTE_ID = 52;
        public const int PETABYTE_ID = 53;
        public const int EXABYTE_ID = 54;
        public const int ZETTABYTE_ID = 55;
        public const int YOTTABYTE_ID = 56;
        /// <summary>
        /// Energy, ids 57 to 62, is in joules. The electronvolt rows scale ELECTRONVOLT by powers
        /// of 1000, for example [keV] = 1e3 × 1.602176634e-19 = 1.602176634e-16.
        /// </summary>
        public const int JOULE_ID = 57;
        public const int ELECTRONO_VOLT_ID = 58;
        public const int KILO_ELECTRONO_VOLT_ID = 59;
        public const int MEGA_ELECTRONO_VOLT_ID = 60;
        public const int GIGA_ELECTRONO_VOLT_ID = 61;
        public const int TERA_ELECTRONO_VOLT_ID = 62;
        /// <summary>
        /// Speed, ids 63 to 66, is in metres per second, derived from the shared factors: [km/h]
        /// 1000 / 3600 ≈ 0.27778, [mi/h] 1609.344 / 3600 = 0.44704, and [knot] 1852 / 3600 ≈
        /// 0.51444.
        /// </summary>
        public const int METRE_PER_SECOND_ID = 63;
        public const int KILOMETRE_PER_HOUR_ID = 64;
        public const int MILE_PER_HOUR_ID = 65;
        public const int KNOT_ID = 66;
        /// <summary>
        /// Acceleration, ids 67 to 69, is in m/s² and divides by HOUR squared, so [km/h2] = 1000 /
        /// 12960000 ≈ 7.716e-5.
        /// </summary>
        public const int METRE_PER_SECOND2_ID = 67;
        public const int KILOMETRE_PER_HOUR2_ID = 68;
        public const int MILE_PER_HOUR2_ID = 69;
        /// <summary>
        /// Angle, ids 70 to 73, is in radians. [deg] is π/180 ≈ 0.0174533; the arc minute, spelled
        /// ['], is that over 60 (π/10800), and the arc second [''] is that over 3600 (π/648000).
        /// </summary>
        public const int RADIAN_ARC_ID = 70;
        public const int DEGREE_ARC_ID = 71;
        public const int MINUTE_ARC_ID = 72;
        public const int SECOND_ARC_ID = 73;
        /// <summary>
        /// Dimensionless units, ids 74 to 95, are plain multipliers: [%] is 0.01 and [‰] is 0.001,
        /// so 5 [%] scales to 0.05.
        /// </summary>
        public const int PERC_ID = 74;
        public const int PERM_ID = 75;
        /// <summary>
        /// The prefix words run from [yotta] 1e24 down to [yocto] 1e-24. [mega] and [Mb] share the
        /// factor 1e6 but have different ids, 82 and 41.
        /// </summary>
        public const int YOTTA_ID = 76;
        public const int ZETTA_ID = 77;
        public const int EXA_ID = 78;
        public const int PETA_ID = 79;
        public const int TERA_ID = 80;
        public const int GIGA_ID = 81;
        public const int MEGA_ID = 82;
        public const int KILO_ID = 83;
        public const int HECTO_ID = 84;
        public const int DECA_ID = 85;
        public const int DECI_ID = 86;
        public const int CENTI_ID = 87;
        public const int MILLI_ID = 88;
        public const int MICRO_ID = 89;
        public const int NANO_ID = 90;
        public const int PICO_ID = 91;
        public const int FEMTO_ID = 92;
        public const int ATTO_ID = 93;
        public const int ZEPTO_ID = 94;
        /// <summary>
        /// The last id, 95, matches the row count of WORDS. Because the ids are contiguous and in
        /// table order, each VALUES key stays distinct.
        /// </summary>
        public const int YOCTO_ID = 95;

        /// <summary>
        /// These shared factors feed several rows so that related units agree; for example, [mile],
        /// [mi/h] and [mi/h2] all use MILE, the number of metres per mile.
        /// </summary>
        private const double MILE = 1609.344;
        /// <summary>
        /// This is metres per nautical mile, used by [nmi] and [knot].
        /// </summary>
        private const double NAUTICAL_MILE = 1852.0;
        /// <summary>
        /// This is seconds per hour, the divisor of each per-hour speed and, squared to 12960000,
        /// of each per-hour-squared acceleration.
        /// </summary>
        private const double HOUR = 3600.0;
        /// <summary>
        /// This is joules per electronvolt, the base of all five eV rows.
        /// </summary>
        private const double ELECTRONVOLT = 1.602176634e-19;

        /// <summary>
        /// Spelling, token id, factor to the SI base unit and description of each unit, in
        /// help-field order.
        /// </summary>
        private static readonly (string word, int id, double value, Func<StringResources, string> description)[] WORDS = {
            ("[m]", METRE_ID, 1.0, r => r.UNIT_METRE),
            ("[km]", KILOMETRE_ID, 1000.0, r => r.UNIT_KILOMETRE),
            ("[cm]", CENTIMETRE_ID, 0.01, r => r.UNIT_CENTIMETRE),
            ("[mm]", MILLIMETRE_ID, 0.001, r => r.UNIT_MILLIMETRE),
            ("[inch]", INCH_ID, 0.0254, r => r.UNIT_INCH),
            ("[yd]", YARD_ID, 0.9144, r => r.UNIT_YARD),
            ("[ft]", FEET_ID, 0.3048, r => r.UNIT_FEET),
            ("[mile]", MILE_ID, MILE, r => r.UNIT_MILE),
            ("[nmi]", NAUTICAL_MILE_ID, NAUTICAL_MILE, r => r.UNIT_NAUTICAL_MILE),
            ("[m2]", METRE2_ID, 1.0, r => r.UNIT_METRE2),
            ("[cm2]", CENTIMETRE2_ID, 1e-4, r => r.UNIT_CENTIMETRE2),
            ("[mm2]", MILLIMETRE2_ID, 1e-6, r => r.UNIT_MILLIMETRE2),
            ("[are]", ARE_ID, 100.0, r => r.UNIT_ARE),
            ("[ha]", HECTARE_ID, 1e4, r => r.UNIT_HECTARE),
            ("[acre]", ACRE_ID, 4046.8564224, r => r.UNIT_ACRE),
            ("[km2]", KILOMETRE2_ID, 1e6, r => r.UNIT_KILOMETRE2),
            ("[mm3]", MILLIMETRE3_ID, 1e-9, r => r.UNIT_MILLIMETRE3),
            ("[cm3]", CENTIMETRE3_ID, 1e-6, r => r.UNIT_CENTIMETRE3),
            ("[m3]", METRE3_ID, 1.0, r => r.UNIT_METRE3),
            ("[km3]", KILOMETRE3_ID, 1e9, r => r.UNIT_KILOMETRE3),
            ("[ml]", MILLILITRE_ID, 1e-6, r => r.UNIT_MILLILITRE),
            ("[l]", LITRE_ID, 1e-3, r => r.UNIT_LITRE),
            ("[gall]", GALLON_ID, 3.785411784e-3, r => r.UNIT_GALLON),
            ("[pint]", PINT_ID, 4.73176473e-4, r => r.UNIT_PINT),
            ("[s]", SECOND_ID, 1.0, r => r.UNIT_SECOND),
            ("[ms]", MILLISECOND_ID, 1e-3, r => r.UNIT_MILLISECOND),
            ("[min]", MINUTE_ID, 60.0, r => r.UNIT_MINUTE),
            ("[h]", HOUR_ID, HOUR, r => r.UNIT_HOUR),
            ("[day]", DAY_ID, 86400.0, r => r.UNIT_DAY),
            ("[week]", WEEK_ID, 604800.0, r => r.UNIT_WEEK),
            ("[yearj]", JULIAN_YEAR_ID, 31557600.0, r => r.UNIT_JULIAN_YEAR),
            ("[kg]", KILOGRAM_ID, 1.0, r => r.UNIT_KILOGRAM),
            ("[gr]", GRAM_ID, 1e-3, r => r.UNIT_GRAM),
            ("[mg]", MILLIGRAM_ID, 1e-6, r => r.UNIT_MILLIGRAM),
            ("[dag]", DECAGRAM_ID, 1e-2, r => r.UNIT_DECAGRAM),
            ("[t]", TONNE_ID, 1000.0, r => r.UNIT_TONNE),
            ("[oz]", OUNCE_ID, 0.028349523125, r => r.UNIT_OUNCE),
            ("[lb]", POUND_ID, 0.45359237, r => r.UNIT_POUND),
            ("[b]", BIT_ID, 1.0, r => r.UNIT_BIT),
            ("[kb]", KILOBIT_ID, 1e3, r => r.UNIT_KILOBIT),
            ("[Mb]", MEGABIT_ID, 1e6, r => r.UNIT_MEGABIT),
            ("[Gb]", GIGABIT_ID, 1e9, r => r.UNIT_GIGABIT),
            ("[Tb]", TERABIT_ID, 1e12, r => r.UNIT_TERABIT),
            ("[Pb]", PETABIT_ID, 1e15, r => r.UNIT_PETABIT),
            ("[Eb]", EXABIT_ID, 1e18, r => r.UNIT_EXABIT),
            ("[Zb]", ZETTABIT_ID, 1e21, r => r.UNIT_ZETTABIT),
            ("[Yb]", YOTTABIT_ID, 1e24, r => r.UNIT_YOTTABIT),
            ("[B]", BYTE_ID, 8.0, r => r.UNIT_BYTE),
            ("[kB]", KILOBYTE_ID, 8e3, r => r.UNIT_KILOBYTE),
            ("[MB]", MEGABYTE_ID, 8e6, r => r.UNIT_MEGABYTE),
            ("[GB]", GIGABYTE_ID, 8e9, r => r.UNIT_GIGABYTE),
            ("[TB]", TERABYTE_ID, 8e12, r => r.UNIT_TERABYTE),
            ("[PB]", PETABYTE_ID, 8e15, r => r.UNIT_PETABYTE),
            ("[EB]", EXABYTE_ID, 8e18, r => r.UNIT_EXABYTE),
            ("[ZB]", ZETTABYTE_ID, 8e21, r => r.UNIT_ZETTABYTE),
            ("[YB]", YOTTABYTE_ID, 8e24, r => r.UNIT_YOTTABYTE),
            ("[J]", JOULE_ID, 1.0, r => r.UNIT_JOULE),
            ("[eV]", ELECTRONO_VOLT_ID, ELECTRONVOLT, r => r.UNIT_ELECTRONO_VOLT),
            ("[keV]", KILO_ELECTRONO_VOLT_ID, 1e3 * ELECTRONVOLT, r => r.UNIT_KILO_ELECTRONO_VOLT),
            ("[MeV]", MEGA_ELECTRONO_VOLT_ID, 1e6 * ELECTRONVOLT, r => r.UNIT_MEGA_ELECTRONO_VOLT),
            ("[GeV]", GIGA_ELECTRONO_VOLT_ID, 1e9 * ELECTRONVOLT, r => r.UNIT_GIGA_ELECTRONO_VOLT),
            ("[TeV]", TERA_ELECTRONO_VOLT_ID, 1e12 * ELECTRONVOLT, r => r.UNIT_TERA_ELECTRONO_VOLT),
            ("[m/s]", METRE_PER_SECOND_ID, 1.0, r => r.UNIT_METRE_PER_SECOND),
            ("[km/h]", KILOMETRE_PER_HOUR_ID, 1000.0 / HOUR, r => r.UNIT_KILOMETRE_PER_HOUR),
            ("[mi/h]", MILE_PER_HOUR_ID, MILE / HOUR, r => r.UNIT_MILE_PER_HOUR),
            ("[knot]", KNOT_ID, NAUTICAL_MILE / HOUR, r => r.UNIT_KNOT),
            ("[m/s2]", METRE_PER_SECOND2_ID, 1.0, r => r.UNIT_METRE_PER_SECOND2),
            ("[km/h2]", KILOMETRE_PER_HOUR2_ID, 1000.0 / (HOUR * HOUR), r => r.UNIT_KILOMETRE_PER_HOUR2),
            ("[mi/h2]", MILE_PER_HOUR2_ID, MILE / (HOUR * HOUR), r => r.UNIT_MILE_PER_HOUR2),
            ("[rad]", RADIAN_ARC_ID, 1.0, r => r.UNIT_RADIAN_ARC),
            ("[deg]", DEGREE_ARC_ID, Math.PI / 180.0, r => r.UNIT_DEGREE_ARC),
            ("[']", MINUTE_ARC_ID, Math.PI / 10800.0, r => r.UNIT_MINUTE_ARC),
            ("['']", SECOND_ARC_ID, Math.PI / 648000.0, r => r.UNIT_SECOND_ARC),
            ("[%]", PERC_ID, 0.01, r => r.DIMENSIONLESS_UNIT_PERC),
            ("[‰]", PERM_ID, 0.001, r => r.DIMENSIONLESS_UNIT_PERM),
            ("[yotta]", YOTTA_ID, 1e24, r => r.DIMENSIONLESS_UNIT_YOTTA),
            ("[zetta]", ZETTA_ID, 1e21, r => r.DIMENSIONLESS_UNIT_ZETTA),
            ("[exa]", EXA_ID, 1e18, r => r.DIMENSIONLESS_UNIT_EXA),
            ("[peta]", PETA_ID, 1e15, r => r.DIMENSIONLESS_UNIT_PETA),
            ("[tera]", TERA_ID, 1e12, r => r.DIMENSIONLESS_UNIT_TERA),
            ("[giga]", GIGA_ID, 1e9, r => r.DIMENSIONLESS_UNIT_GIGA),
            ("[mega]", MEGA_ID, 1e6, r => r.DIMENSIONLESS_UNIT_MEGA),
            ("[kilo]", KILO_ID, 1e3, r => r.DIMENSIONLESS_UNIT_KILO),
            ("[hecto]", HECTO_ID, 1e2, r => r.DIMENSIONLESS_UNIT_HECTO),
            ("[deca]", DECA_ID, 1e1, r => r.DIMENSIONLESS_UNIT_DECA),
            ("[deci]", DECI_ID, 1e-1, r => r.DIMENSIONLESS_UNIT_DECI),
            ("[centi]", CENTI_ID, 1e-2, r => r.DIMENSIONLESS_UNIT_CENTI),
            ("[milli]", MILLI_ID, 1e-3, r => r.DIMENSIONLESS_UNIT_MILLI),
            ("[micro]", MICRO_ID, 1e-6, r => r.DIMENSIONLESS_UNIT_MICRO),
            ("[nano]", NANO_ID, 1e-9, r => r.DIMENSIONLESS_UNIT_NANO),
            ("[pico]", PICO_ID, 1e-12, r => r.DIMENSIONLESS_UNIT_PICO),
            ("[femto]", FEMTO_ID, 1e-15, r => r.DIMENSIONLESS_UNIT_FEMTO),
            ("[atto]", ATTO_ID, 1e-18, r => r.DIMENSIONLESS_UNIT_ATTO),
            ("[zepto]", ZEPTO_ID, 1e-21, r => r.DIMENSIONLESS_UNIT_ZEPTO),
            ("[yocto]", YOCTO_ID, 1e-24, r => r.DIMENSIONLESS_UNIT_YOCTO)
        };
        /// <summary>
        /// This maps token id to factor and is filled once by the static constructor, so getValue
        /// needs no scan of WORDS.
        /// </summary>
        private static readonly Dictionary<int, double> VALUES = new Dictionary<int, double>();

        /// <summary>
        /// The static constructor runs before the first call to getValue or addKeyWords and after
        /// the static field initializers, so WORDS is already built when it is read here.
        /// </summary>
        static Unit() {
            // Unlike Add, the indexer assignment would let a repeated id silently keep the last
            // row's factor instead of throwing.
            foreach (var w in WORDS)
                VALUES[w.id] = w.value;
        }

        /// <summary>
        /// The constructor is private and empty; the class offers only constants and static
        /// methods.
        /// </summary>
        private Unit() {
        }

        /// <summary>
        /// The factor of the unit with this token id to its SI base unit ([km] gives 1000); NaN
        /// for an unknown id.
        /// </summary>
        internal static double getValue(int id) {
            // Unknown ids, such as 0 or anything above 95, yield NaN rather than an exception, and
            // NaN then carries through any arithmetic it enters. getValue(TONNE_ID) returns 1000.
            return VALUES.TryGetValue(id, out double value) ? value : double.NaN;
        }

        /// <summary>
        /// Appends one keyword per unit, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            // Each keyword carries only the spelling, description and ids; the factor stays in
            // VALUES and is reached through getValue. Descriptions are read from the resources at
            // this call.
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
