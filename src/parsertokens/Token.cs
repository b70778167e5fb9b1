/*
 * One token of a lexed expression: its source spelling, type id and token id, the nesting level
 * the lexer gave it, the value of a number literal, and for an unknown name whether it looks like
 * a function (followed by a parenthesis) or an argument. The predicates classify tokens by their
 * (type id, token id) pair as the converters and the calculator read them.
 */
namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// A lexer token. Type ids: -1 unknown name, 0 number, 1 operator, 2 boolean operator,
    /// 3 binary relation, 4/5/6 function of 1/2/3 arguments, 7 variadic function, 8 calculus
    /// operator, 9 constant value, 10 unit, 11 bitwise operator, 12 random variable, 20 parser
    /// symbol, 101 argument, 102 recursive argument, 103 user function, 104 user constant.
    /// </summary>
    public class Token {
        internal const int NOT_MATCHED = -1;
        internal const string LOOKS_LIKE_FUNCTION = "function";
        internal const string LOOKS_LIKE_ARGUMENT = "argument";
        public string tokenStr = "";
        public int tokenId = NOT_MATCHED;
        public int tokenTypeId = NOT_MATCHED;
        public int tokenLevel;
        public double tokenValue = double.NaN;
        public string looksLike = "";

        internal Token(string tokenStr, int tokenId, int tokenTypeId) {
            this.tokenStr = tokenStr;
            this.tokenId = tokenId;
            this.tokenTypeId = tokenTypeId;
        }
        internal Token clone() {
            return (Token) MemberwiseClone();
        }
        private bool @is(int type, int id) {
            return tokenTypeId == type && tokenId == id;
        }
        public static bool isLeftParenthesis(Token token) {
            return token.@is(ParserSymbol.TYPE_ID, ParserSymbol.LEFT_PARENTHESES_ID);
        }
        public static bool isRightParenthesis(Token token) {
            return token.@is(ParserSymbol.TYPE_ID, ParserSymbol.RIGHT_PARENTHESES_ID);
        }
        public static bool isParameterSeparator(Token token) {
            return token.@is(ParserSymbol.TYPE_ID, ParserSymbol.COMMA_ID);
        }
        public bool isLeftParenthesis() { return isLeftParenthesis(this); }
        public bool isRightParenthesis() { return isRightParenthesis(this); }
        public bool isParameterSeparator() { return isParameterSeparator(this); }
        public bool isNumber() { return tokenTypeId == ParserSymbol.NUMBER_TYPE_ID; }
        /// <summary>
        /// Arguments, user constants and built-in constants: operands that are names.
        /// </summary>
        public bool isIdentifier() {
            return tokenTypeId == Argument.TYPE_ID || tokenTypeId == Constant.TYPE_ID || tokenTypeId == ConstantValue.TYPE_ID;
        }
        /// <summary>
        /// The prefix roots √ ∛ ∜.
        /// </summary>
        public bool isUnicodeRootOperator() {
            return tokenTypeId == Operator.TYPE_ID && tokenId >= Operator.SQUARE_ROOT_ID && tokenId <= Operator.FOURTH_ROOT_ID;
        }
        /// <summary>
        /// Prefix-only operators: the roots, boolean negation and bitwise complement. The signs
        /// + and - are binary operators here.
        /// </summary>
        public bool isUnaryLeftOperator() {
            return isUnicodeRootOperator() || @is(BooleanOperator.TYPE_ID, BooleanOperator.NEG_ID) || @is(BitwiseOperator.TYPE_ID, BitwiseOperator.COMPL_ID);
        }
        /// <summary>
        /// Postfix operators: factorial and percent.
        /// </summary>
        public bool isUnaryRightOperator() {
            return @is(Operator.TYPE_ID, Operator.FACT_ID) || @is(Operator.TYPE_ID, Operator.PERC_ID);
        }
        public bool isBinaryOperator() {
            switch (tokenTypeId) {
                case Operator.TYPE_ID:
                case BooleanOperator.TYPE_ID:
                case BitwiseOperator.TYPE_ID:
                    return !isUnaryLeftOperator() && !isUnaryRightOperator();
                case BinaryRelation.TYPE_ID:
                    return true;
                default:
                    return false;
            }
        }
    }
}
