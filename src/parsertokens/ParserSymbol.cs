/*
 * The parser symbols of the vocabulary: parentheses, the argument separators ',' and ';' (one
 * token id) and the blank, with their descriptions read from the string resources. Also holds
 * the type id of number literals.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// Parser symbols (type id 20) and the number-literal type id (0).
    /// </summary>
    public sealed class ParserSymbol {
        public const int TYPE_ID = 20;
        /// <summary>Type id of number literals.</summary>
        public const int NUMBER_TYPE_ID = 0;
        public const int LEFT_PARENTHESES_ID = 1;
        public const int RIGHT_PARENTHESES_ID = 2;
        public const int COMMA_ID = 3;
        /// <summary>';' is an argument separator like ','.</summary>
        public const int SEMI_ID = COMMA_ID;
        /// <summary>The blank; the lexer never emits it.</summary>
        public const int BLANK_ID = 4;
        public const string LEFT_PARENTHESES_STR = "(";
        public const string RIGHT_PARENTHESES_STR = ")";
        public const string COMMA_STR = ",";
        public const string SEMI_STR = ";";
        public const string BLANK_STR = " ";

        /// <summary>Spelling, token id and description of each symbol, in help-field order.</summary>
        private static readonly (string word, int id, Func<StringResources, string> description)[] WORDS = {
            (LEFT_PARENTHESES_STR, LEFT_PARENTHESES_ID, r => r.PARSER_SYMBOL_LEFT_PARENTHESES),
            (RIGHT_PARENTHESES_STR, RIGHT_PARENTHESES_ID, r => r.PARSER_SYMBOL_RIGHT_PARENTHESES),
            (COMMA_STR, COMMA_ID, r => r.PARSER_SYMBOL_COMMA),
            (SEMI_STR, SEMI_ID, r => r.PARSER_SYMBOL_SEMI),
            (BLANK_STR, BLANK_ID, r => r.PARSER_SYMBOL_BLANK)
        };

        private ParserSymbol() {
        }

        /// <summary>
        /// Appends one keyword per symbol, with descriptions read from resources now.
        /// </summary>
        internal static void addKeyWords(List<KeyWord> keyWords, StringResources resources, bool udfExpression, bool unicode) {
            foreach (var w in WORDS)
                keyWords.Add(new KeyWord(w.word, w.description(resources), w.id, TYPE_ID));
        }
    }
}
