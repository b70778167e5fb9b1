/*
 * Helpers shared by expressions and the converters: the built-in keyword vocabulary as a fresh
 * list (descriptions in the active language) and rounding of a result to significant digits.
 */
using System;
using System.Collections.Generic;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Vocabulary and rounding helpers.
    /// </summary>
    internal sealed class ExpressionUtils {
        private ExpressionUtils() {
        }

        /// <summary>
        /// A new list of the whole built-in vocabulary, unaffected by token removals or renames:
        /// parser symbols (only when parserSymbols is true), operators, boolean operators, binary
        /// relations, bitwise operators, functions of 1/2/3/variadic arguments, calculus
        /// operators, constants, units and random variables. 'par' and [npar] are included when
        /// udfExpression is true, the single-symbol aliases when unicode is true. Descriptions
        /// come from StringModel.STRING_RESOURCES as it is now.
        /// </summary>
        internal static List<KeyWord> getBaseKeyWordsList(bool udfExpression, bool unicode, bool parserSymbols) {
            StringResources resources = StringModel.STRING_RESOURCES;
            List<KeyWord> keyWords = new List<KeyWord>();
            if (parserSymbols) ParserSymbol.addKeyWords(keyWords, resources, udfExpression, unicode);
            Operator.addKeyWords(keyWords, resources, udfExpression, unicode);
            BooleanOperator.addKeyWords(keyWords, resources, udfExpression, unicode);
            BinaryRelation.addKeyWords(keyWords, resources, udfExpression, unicode);
            BitwiseOperator.addKeyWords(keyWords, resources, udfExpression, unicode);
            Function1Arg.addKeyWords(keyWords, resources, udfExpression, unicode);
            Function2Arg.addKeyWords(keyWords, resources, udfExpression, unicode);
            Function3Arg.addKeyWords(keyWords, resources, udfExpression, unicode);
            FunctionVariadic.addKeyWords(keyWords, resources, udfExpression, unicode);
            CalculusOperator.addKeyWords(keyWords, resources, udfExpression, unicode);
            ConstantValue.addKeyWords(keyWords, resources, udfExpression, unicode);
            Unit.addKeyWords(keyWords, resources, udfExpression, unicode);
            RandomVariable.addKeyWords(keyWords, resources, udfExpression, unicode);
            return keyWords;
        }

        /// <summary>
        /// Rounds value to digits decimal places, half away from zero; with digits &lt;= 0 (the
        /// converters' case) the value is returned as the calculator compares it, NaN included.
        /// </summary>
        internal static double roundResult(double value, int digits) {
            return digits <= 0 ? value : Math.Round(value, Math.Min(digits, 15), MidpointRounding.AwayFromZero);
        }
    }
}
