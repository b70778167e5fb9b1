/*
 * A math expression in text form with the user definitions it may use. The lexer turns the text
 * into tokens under three per-expression modes (implied multiplication, Unicode built-in keywords,
 * attempt to fix) and the global built-in token settings; checkLexSyntax checks the shape of the
 * tokens and checkSyntax also that every name resolves and every call has the right number of
 * arguments. calculate evaluates the expression through EvaluationContext (see Calculator).
 * Tokens are cached until the text, the modes, the definitions or the global token settings change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// A math expression with its arguments, functions and constants.
    /// </summary>
    public class Expression : PrimitiveElement {
        private const int SYNTAX_UNKNOWN = -1;
        private const int SYNTAX_OK = 0;
        private const int SYNTAX_ERROR = 1;
        /// <summary>
        /// Names: an ASCII identifier, or one non-ASCII letter or listed math symbol.
        /// </summary>
        private static readonly Regex NAME = new Regex("\\A(?:[a-zA-Z_][a-zA-Z0-9_]*|[^\\x00-\\x7F])\\z");
        private static readonly Regex BRACKET_NAME = new Regex("\\A\\[[a-zA-Z_][a-zA-Z0-9_]*\\]\\z");
        private static readonly Regex DECIMAL = new Regex("\\G(?:[0-9]+(?:\\.[0-9]*)?|\\.[0-9]+)(?:[eE][+-]?[0-9]+)?");
        private static readonly Regex FRACTION = new Regex("\\G[0-9]+_[0-9]+(?:_[0-9]+)?");
        private static readonly Regex BASE_LITERAL = new Regex("\\G(?:b1\\.[0-9a-zA-Z]*|(?:b([1-9][0-9]?)?|o|h)\\.[0-9a-zA-Z]+)");
        private static readonly Regex SIGN_RUN = new Regex("(?<![<+-])[+-](?:\\s*[+-])+(?![>/+-])");

        private string expressionString;
        public List<Argument> argumentsList = new List<Argument>();
        public List<Function> functionsList = new List<Function>();
        public List<Constant> constantsList = new List<Constant>();
        /// <summary>
        /// True for the body of a user function: then par and [npar] are keywords.
        /// </summary>
        public bool UDFExpression = false;
        private bool impliedMultiplicationMode = true;
        private bool unicodeKeyWordsMode = true;
        private bool attemptToFixExpStrMode = true;
        private string errorMessage = "";
        private int syntaxStatus = SYNTAX_UNKNOWN;
        private List<Token> initialTokens;
        private List<KeyWord> keyWordsList;
        private (int, bool, int, int, int) lexSignature;
        /// <summary>
        /// Expressions that use the definition owning this expression; they are invalidated with
        /// it. Null for an expression that belongs to no definition.
        /// </summary>
        internal List<Expression> relatedExpressionsList;
        private bool notifying;
        /// <summary>
        /// Parameter values of the running call of a variadic user function (par, [npar]).
        /// </summary>
        internal double[] variadicParameters = new double[0];

        public Expression(string expressionString, params PrimitiveElement[] elements) {
            this.expressionString = expressionString;
            addDefinitions(elements);
        }
        /// <summary>
        /// A throwaway copy over the given lists, kept in their order and shared, not copied.
        /// </summary>
        internal Expression(string expressionString, List<Argument> argumentsList, List<Function> functionsList, List<Constant> constantsList, bool internalCopy, bool UDFExpression, object unused) {
            this.expressionString = expressionString;
            this.argumentsList = argumentsList;
            this.functionsList = functionsList;
            this.constantsList = constantsList;
            this.UDFExpression = UDFExpression;
        }

        public string getExpressionString() { return expressionString; }
        public void setExpressionString(string expressionString) {
            this.expressionString = expressionString;
            setExpressionModifiedFlag();
        }
        public void enableImpliedMultiplicationMode() { impliedMultiplicationMode = true; setExpressionModifiedFlag(); }
        public void disableImpliedMultiplicationMode() { impliedMultiplicationMode = false; setExpressionModifiedFlag(); }
        public bool checkIfImpliedMultiplicationMode() { return impliedMultiplicationMode; }
        public void enableUnicodeBuiltinKeyWordsMode() { unicodeKeyWordsMode = true; setExpressionModifiedFlag(); }
        public void disableUnicodeBuiltinKeyWordsMode() { unicodeKeyWordsMode = false; setExpressionModifiedFlag(); }
        public bool checkIfUnicodeBuiltinKeyWordsMode() { return unicodeKeyWordsMode; }
        public void enableAttemptToFixExpStrMode() { attemptToFixExpStrMode = true; setExpressionModifiedFlag(); }
        public void disableAttemptToFixExpStrMode() { attemptToFixExpStrMode = false; setExpressionModifiedFlag(); }
        public bool checkIfAttemptToFixExpStrMode() { return attemptToFixExpStrMode; }
        public string getErrorMessage() { return errorMessage; }

        /// <summary>
        /// Attaches arguments, functions and constants; an Expression or null is ignored.
        /// </summary>
        public void addDefinitions(params PrimitiveElement[] elements) {
            if (elements == null) return;
            foreach (PrimitiveElement element in elements) {
                if (element is Argument) argumentsList.Add((Argument) element);
                else if (element is Function) functionsList.Add((Function) element);
                else if (element is Constant) constantsList.Add((Constant) element);
            }
            setExpressionModifiedFlag();
        }
        /// <summary>
        /// Drops the cached tokens and syntax status here and in every related expression.
        /// </summary>
        internal void setExpressionModifiedFlag() {
            if (notifying) return;
            notifying = true;
            initialTokens = null;
            syntaxStatus = SYNTAX_UNKNOWN;
            if (relatedExpressionsList != null)
                foreach (Expression expression in relatedExpressionsList.ToArray()) expression.setExpressionModifiedFlag();
            notifying = false;
        }
        internal void registerErrorWhileCalculate(string message) {
            errorMessage = message;
        }
        internal static bool isValidName(string name) {
            return name != null && NAME.IsMatch(name);
        }

        /// <summary>
        /// The keywords the lexer uses for this expression, in lexing priority order.
        /// </summary>
        public List<KeyWord> getKeyWords() {
            return getKeyWords("", mXparser.getBuiltinTokensConfig());
        }
        /// <summary>
        /// The keywords containing query ("" for all) under the given built-in token settings.
        /// </summary>
        public List<KeyWord> getKeyWords(string query, mXparser.BuiltinTokensConfig config) {
            List<KeyWord> result = new List<KeyWord>();
            StringResources resources = StringModel.STRING_RESOURCES;
            List<KeyWord> user = new List<KeyWord>();
            for (int i = 0; i < argumentsList.Count; i++)
                user.Add(argumentsList[i] is RecursiveArgument
                    ? new KeyWord(argumentsList[i].getArgumentName(), resources.USER_DEFINED_RECURSIVE_ARGUMENT, i, RecursiveArgument.TYPE_ID)
                    : new KeyWord(argumentsList[i].getArgumentName(), resources.USER_DEFINED_ARGUMENT, i, Argument.TYPE_ID));
            for (int i = 0; i < functionsList.Count; i++)
                user.Add(new KeyWord(functionsList[i].getFunctionName(), resources.USER_DEFINED_FUNCTION, i, Function.TYPE_ID));
            for (int i = 0; i < constantsList.Count; i++)
                user.Add(new KeyWord(constantsList[i].getConstantName(), resources.USER_DEFINED_CONSTANT, i, Constant.TYPE_ID));
            if (config.overrideBuiltinTokens) result.AddRange(user);
            foreach (KeyWord keyWord in ExpressionUtils.getBaseKeyWordsList(UDFExpression, unicodeKeyWordsMode, true)) {
                if (config.removedTokens.Contains(keyWord.wordString)) continue;
                string renamed;
                if (config.modifiedTokens.TryGetValue(keyWord.wordString, out renamed)) keyWord.wordString = renamed;
                result.Add(keyWord);
            }
            if (!config.overrideBuiltinTokens) result.AddRange(user);
            if (!string.IsNullOrEmpty(query)) result.RemoveAll(keyWord => !keyWord.wordString.Contains(query));
            return result;
        }

        /// <summary>
        /// A fresh copy of the lexer's tokens for the current text and modes; empty for "".
        /// </summary>
        public List<Token> getCopyOfInitialTokens() {
            List<Token> result = new List<Token>();
            foreach (Token token in getInitialTokens()) result.Add(token.clone());
            return result;
        }
        /// <summary>
        /// The cached tokens (not to be changed), lexed again when anything they depend on changed.
        /// </summary>
        internal List<Token> getInitialTokens() {
            (int, bool, int, int, int) signature = (mXparser.tokensVersion, mXparser.checkIfsetToOverrideBuiltinTokens(), argumentsList.Count, functionsList.Count, constantsList.Count);
            if (initialTokens == null || signature != lexSignature) {
                keyWordsList = getKeyWords();
                initialTokens = lex(keyWordsList);
                lexSignature = signature;
                syntaxStatus = SYNTAX_UNKNOWN;
            }
            return initialTokens;
        }

        /// <summary>
        /// Splits the text into tokens: numbers, keywords longest first, names, and single
        /// unknown characters; then inserts implied multiplications and sets the levels.
        /// </summary>
        private List<Token> lex(List<KeyWord> keyWords) {
            List<Token> tokens = new List<Token>();
            string text = expressionString ?? "";
            if (attemptToFixExpStrMode) text = SIGN_RUN.Replace(text, match => {
                int minus = 0;
                foreach (char c in match.Value) if (c == '-') minus++;
                return minus % 2 == 0 ? "+" : "-";
            });
            Dictionary<string, KeyWord> names = new Dictionary<string, KeyWord>();
            List<KeyWord> symbols = new List<KeyWord>();
            foreach (KeyWord keyWord in keyWords) {
                if (keyWord.wordTypeId == ParserSymbol.TYPE_ID && keyWord.wordId == ParserSymbol.BLANK_ID) continue;
                if (NAME.IsMatch(keyWord.wordString)) {
                    if (!names.ContainsKey(keyWord.wordString)) names.Add(keyWord.wordString, keyWord);
                } else if (keyWord.wordString.Length > 0) {
                    symbols.Add(keyWord);
                }
            }
            // A stable sort: longer spellings first, list order among equal lengths.
            symbols = new List<KeyWord>(System.Linq.Enumerable.OrderByDescending(symbols, keyWord => keyWord.wordString.Length));
            int position = 0;
            while (position < text.Length) {
                char c = text[position];
                if (char.IsWhiteSpace(c)) {
                    position++;
                    continue;
                }
                Token previous = tokens.Count == 0 ? null : tokens[tokens.Count - 1];
                int length = numberLength(text, position, previous);
                if (length > 0) {
                    tokens.Add(numberToken(text.Substring(position, length)));
                    position += length;
                    continue;
                }
                int nameLength = 0;
                if (c == '_' || c < 128 && char.IsLetter(c)) {
                    nameLength = 1;
                    while (position + nameLength < text.Length && (text[position + nameLength] == '_' || text[position + nameLength] < 128 && char.IsLetterOrDigit(text[position + nameLength]))) nameLength++;
                } else if (c >= 128 && !char.IsWhiteSpace(c)) {
                    nameLength = char.IsSurrogate(c) && position + 1 < text.Length ? 2 : 1;
                }
                KeyWord symbol = null;
                foreach (KeyWord keyWord in symbols)
                    if (string.CompareOrdinal(text, position, keyWord.wordString, 0, keyWord.wordString.Length) == 0 && keyWord.wordString.Length >= nameLength) {
                        symbol = keyWord;
                        break;
                    }
                Token token;
                if (symbol != null && (symbol.wordString.Length > nameLength || !names.ContainsKey(text.Substring(position, nameLength)))) {
                    token = new Token(symbol.wordString, symbol.wordId, symbol.wordTypeId);
                } else if (nameLength > 0) {
                    string name = text.Substring(position, nameLength);
                    KeyWord keyWord;
                    token = names.TryGetValue(name, out keyWord) ? new Token(name, keyWord.wordId, keyWord.wordTypeId) : new Token(name, Token.NOT_MATCHED, Token.NOT_MATCHED);
                } else {
                    int close = c == '[' ? text.IndexOf(']', position) : -1;
                    string unknown = close > 0 && BRACKET_NAME.IsMatch(text.Substring(position, close - position + 1)) ? text.Substring(position, close - position + 1) : text.Substring(position, 1);
                    token = new Token(unknown, Token.NOT_MATCHED, Token.NOT_MATCHED);
                }
                position += token.tokenStr.Length;
                // An unknown name looks like a function only when the next token is a '('.
                if (token.tokenTypeId == Token.NOT_MATCHED) token.looksLike = Token.LOOKS_LIKE_ARGUMENT;
                else if (token.isLeftParenthesis() && previous != null && previous.tokenTypeId == Token.NOT_MATCHED) previous.looksLike = Token.LOOKS_LIKE_FUNCTION;
                tokens.Add(token);
            }
            if (impliedMultiplicationMode) {
                for (int i = tokens.Count - 1; i > 0; i--)
                    if (endsOperand(tokens[i - 1]) && startsOperand(tokens[i]))
                        tokens.Insert(i, new Token("*", Operator.MULTIPLY_ID, Operator.TYPE_ID));
            }
            setLevels(tokens);
            return tokens;
        }
        /// <summary>
        /// The length of the number literal at position, 0 if none. A sign belongs to the number
        /// where it cannot be binary: at the start, after '(', ',' or an operator.
        /// </summary>
        private static int numberLength(string text, int position, Token previous) {
            int start = position;
            if ((text[position] == '-' || text[position] == '+') && (previous == null || previous.isLeftParenthesis() || previous.isParameterSeparator() || isOperator(previous) && !previous.isUnaryRightOperator()))
                start++;
            if (start >= text.Length) return 0;
            int length = 0;
            Match match = BASE_LITERAL.Match(text, start);
            if (match.Success && !double.IsNaN(baseLiteralValue(match.Value))) length = match.Length;
            else {
                Match fraction = FRACTION.Match(text, start);
                Match number = DECIMAL.Match(text, start);
                length = fraction.Success ? fraction.Length : number.Success ? number.Length : 0;
            }
            return length == 0 ? 0 : start + length - position;
        }
        private static Token numberToken(string literal) {
            Token token = new Token(literal, ParserSymbol.NUMBER_TYPE_ID, ParserSymbol.NUMBER_TYPE_ID);
            bool negative = literal[0] == '-';
            string unsigned = literal[0] == '-' || literal[0] == '+' ? literal.Substring(1) : literal;
            double value;
            if (unsigned.IndexOf('.') > 0 && char.IsLetter(unsigned[0])) {
                value = baseLiteralValue(unsigned);
            } else if (unsigned.IndexOf('_') > 0) {
                string[] parts = unsigned.Split('_');
                double whole = parts.Length == 3 ? double.Parse(parts[0], CultureInfo.InvariantCulture) : 0;
                double numerator = double.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture);
                double denominator = double.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
                value = whole + numerator / denominator;
            } else {
                value = double.Parse(unsigned, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            token.tokenValue = negative ? -value : value;
            return token;
        }
        /// <summary>
        /// The value of b.101, o.17, h.FF or bN.digits (N from 1 to 36; base 1 counts the 1s);
        /// NaN when a digit does not belong to the base.
        /// </summary>
        private static double baseLiteralValue(string literal) {
            int dot = literal.IndexOf('.');
            string prefix = literal.Substring(0, dot);
            int numeralBase = prefix == "o" ? 8 : prefix == "h" ? 16 : prefix == "b" ? 2 : int.Parse(prefix.Substring(1), CultureInfo.InvariantCulture);
            if (numeralBase < 1 || numeralBase > 36) return double.NaN;
            double value = 0;
            foreach (char c in literal.Substring(dot + 1)) {
                int digit = c <= '9' ? c - '0' : char.ToUpperInvariant(c) - 'A' + 10;
                if (numeralBase == 1 ? digit != 1 : digit >= numeralBase) return double.NaN;
                value = numeralBase == 1 ? value + 1 : value * numeralBase + digit;
            }
            return value;
        }
        private static bool isOperator(Token token) {
            int type = token.tokenTypeId;
            return type == Operator.TYPE_ID || type == BooleanOperator.TYPE_ID || type == BinaryRelation.TYPE_ID || type == BitwiseOperator.TYPE_ID;
        }
        /// <summary>
        /// Call heads: built-in functions and calculus operators, recursive arguments, user
        /// functions and unknown names followed by '('.
        /// </summary>
        internal static bool isCallHead(Token token) {
            int type = token.tokenTypeId;
            return type >= Function1Arg.TYPE_ID && type <= CalculusOperator.TYPE_ID || type == RecursiveArgument.TYPE_ID || type == Function.TYPE_ID
                || type == Token.NOT_MATCHED && token.looksLike == Token.LOOKS_LIKE_FUNCTION;
        }
        private static bool isOperand(Token token) {
            int type = token.tokenTypeId;
            return type == ParserSymbol.NUMBER_TYPE_ID || type == Argument.TYPE_ID || type == Constant.TYPE_ID || type == ConstantValue.TYPE_ID
                || type == Unit.TYPE_ID || type == RandomVariable.TYPE_ID || type == Token.NOT_MATCHED && token.looksLike != Token.LOOKS_LIKE_FUNCTION;
        }
        private static bool endsOperand(Token token) {
            return isOperand(token) || token.isRightParenthesis() || token.isUnaryRightOperator();
        }
        private static bool startsOperand(Token token) {
            return isOperand(token) || token.isLeftParenthesis() || isCallHead(token) || token.isUnaryLeftOperator();
        }
        /// <summary>
        /// '(' raises the level and carries it, ',' and ')' carry it; a call head stands one level
        /// above its surroundings and its ')' drops both levels. Unknown names are not raised.
        /// </summary>
        private static void setLevels(List<Token> tokens) {
            int level = 0;
            Stack<bool> calls = new Stack<bool>();
            for (int i = 0; i < tokens.Count; i++) {
                Token token = tokens[i];
                bool head = isCallHead(token) && token.tokenTypeId != Token.NOT_MATCHED;
                if (token.isLeftParenthesis()) {
                    calls.Push(i > 0 && isCallHead(tokens[i - 1]) && tokens[i - 1].tokenTypeId != Token.NOT_MATCHED);
                    token.tokenLevel = ++level;
                } else if (token.isRightParenthesis()) {
                    token.tokenLevel = level;
                    level -= calls.Count > 0 && calls.Pop() ? 2 : 1;
                } else if (head) {
                    token.tokenLevel = ++level;
                    // A head not followed by '(' is a syntax error; its raise is undone at once.
                    if (i + 1 >= tokens.Count || !tokens[i + 1].isLeftParenthesis()) level--;
                } else {
                    token.tokenLevel = level;
                }
            }
        }

        /// <summary>
        /// Checks the token structure under the current modes: known characters, balanced
        /// parentheses, operands and operators in turn, commas only in calls. Names need not
        /// resolve.
        /// </summary>
        public bool checkLexSyntax() {
            return check(false);
        }
        /// <summary>
        /// The full check: checkLexSyntax, no duplicated keywords, every name resolved (a
        /// calculus operator binds its variable in its own call) and every call with an accepted
        /// number of arguments.
        /// </summary>
        public bool checkSyntax() {
            // Lexing again, when anything the tokens depend on changed, resets the status.
            getInitialTokens();
            if (syntaxStatus == SYNTAX_UNKNOWN) syntaxStatus = check(true) ? SYNTAX_OK : SYNTAX_ERROR;
            return syntaxStatus == SYNTAX_OK;
        }
        private bool check(bool full) {
            StringResources resources = StringModel.STRING_RESOURCES;
            List<Token> tokens;
            try {
                tokens = getInitialTokens();
            } catch (Exception) {
                return fail(resources.LEXICAL_ERROR_HAS_BEEN_FOUND);
            }
            if (string.IsNullOrWhiteSpace(expressionString)) return fail(resources.EXPRESSION_STRING_IS_EMPTY);
            if (full) {
                // A user definition may not repeat a spelling listed before it: a built-in one
                // unless overriding is on (then user definitions come first), or another user one.
                HashSet<string> seen = new HashSet<string>();
                foreach (KeyWord keyWord in keyWordsList)
                    if (!seen.Add(keyWord.wordString) && keyWord.wordTypeId >= Argument.TYPE_ID)
                        return fail(resources.DUPLICATED_KEYWORD + " " + resources.KEYWORD + StringInvariant.COLON_SPACE + keyWord.wordString);
            }
            // One frame a parenthesis: its head (null for a group) and the arguments so far.
            Stack<Token> heads = new Stack<Token>();
            Stack<int> counts = new Stack<int>();
            Stack<int> openedAt = new Stack<int>();
            List<KeyValuePair<string, int>> bound = new List<KeyValuePair<string, int>>();
            bool expectOperand = true;
            for (int i = 0; i < tokens.Count; i++) {
                Token token = tokens[i];
                bool ok;
                if (token.tokenTypeId == Token.NOT_MATCHED && !isValidName(token.tokenStr) && !BRACKET_NAME.IsMatch(token.tokenStr))
                    return fail(token, i, resources.INVALID_TOKEN);
                if (expectOperand) {
                    if (isCallHead(token)) {
                        ok = i + 1 < tokens.Count && tokens[i + 1].isLeftParenthesis();
                        if (ok && full && token.tokenTypeId == CalculusOperator.TYPE_ID && !bindVariable(tokens, i, bound)) return fail(token, i, resources.ONE_TOKEN_WAS_EXPECTED_IN_THE_CALCULUS_OPERATOR_INVOCATION);
                    } else if (token.isLeftParenthesis()) {
                        ok = true;
                        heads.Push(i > 0 && isCallHead(tokens[i - 1]) ? tokens[i - 1] : null);
                        counts.Push(0);
                        openedAt.Push(i);
                    } else if (isOperand(token)) {
                        expectOperand = false;
                        ok = !full || token.tokenTypeId != Token.NOT_MATCHED || isBound(bound, token.tokenStr, i);
                        if (!ok) return fail(token, i, resources.INVALID_TOKEN);
                    } else if (token.isRightParenthesis() && heads.Count > 0 && heads.Peek() != null && openedAt.Peek() == i - 1) {
                        ok = true;
                        expectOperand = false;
                        if (!closeCall(heads.Pop(), counts.Pop(), i, full, tokens)) return false;
                        openedAt.Pop();
                    } else {
                        ok = token.isUnaryLeftOperator() || token.tokenTypeId == Operator.TYPE_ID && (token.tokenId == Operator.PLUS_ID || token.tokenId == Operator.MINUS_ID);
                    }
                    if (full && token.tokenTypeId == Token.NOT_MATCHED && isCallHead(token)) return fail(token, i, resources.INVALID_FUNCTION_NAME);
                } else if (token.isRightParenthesis()) {
                    ok = heads.Count > 0;
                    if (ok) {
                        openedAt.Pop();
                        if (!closeCall(heads.Pop(), counts.Pop() + 1, i, full, tokens)) return false;
                    }
                } else if (token.isParameterSeparator()) {
                    ok = heads.Count > 0 && heads.Peek() != null;
                    if (ok) counts.Push(counts.Pop() + 1);
                    expectOperand = true;
                } else if (token.isUnaryRightOperator()) {
                    ok = true;
                } else if (token.isBinaryOperator()) {
                    ok = true;
                    expectOperand = true;
                } else {
                    return fail(token, i, resources.MULTIPLICATION_OPERATOR_MISSING_TRY_IMPLIED_MULTIPLICATION_MODE);
                }
                if (!ok) return fail(token, i, resources.PROBLEM_WITH_EXPRESSION_SYNTAX);
            }
            if (expectOperand || heads.Count > 0) return fail(resources.PROBLEM_WITH_EXPRESSION_SYNTAX);
            errorMessage = resources.NO_ERRORS_DETECTED;
            return true;
        }
        /// <summary>
        /// Records the variable of the calculus operator at index head (its first argument for
        /// the iterated ones, its third for dern, else its second) as bound up to the closing
        /// parenthesis; false when that argument is not a single name.
        /// </summary>
        private static bool bindVariable(List<Token> tokens, int head, List<KeyValuePair<string, int>> bound) {
            int id = tokens[head].tokenId;
            int position = id == CalculusOperator.SUM_ID || id == CalculusOperator.PROD_ID || id >= CalculusOperator.AVG_ID && id <= CalculusOperator.MAX_ID ? 0
                : id == CalculusOperator.DERN_ID ? 2 : 1;
            int level = tokens[head + 1].tokenLevel;
            int argument = 0;
            int start = head + 2;
            for (int i = head + 2; i < tokens.Count; i++) {
                if (tokens[i].tokenLevel == level && (tokens[i].isParameterSeparator() || tokens[i].isRightParenthesis())) {
                    if (argument == position) {
                        if (i - start != 1 || !isValidName(tokens[start].tokenStr)) return false;
                        int end = i;
                        while (end < tokens.Count && !(tokens[end].tokenLevel == level && tokens[end].isRightParenthesis())) end++;
                        bound.Add(new KeyValuePair<string, int>(tokens[start].tokenStr, end));
                        return true;
                    }
                    if (tokens[i].isRightParenthesis()) return true;
                    argument++;
                    start = i + 1;
                }
            }
            return true;
        }
        private static bool isBound(List<KeyValuePair<string, int>> bound, string name, int index) {
            foreach (KeyValuePair<string, int> variable in bound) if (variable.Key == name && index < variable.Value) return true;
            return false;
        }
        /// <summary>
        /// Checks the number of arguments of a call closed at index; a group (null head) passes.
        /// </summary>
        private bool closeCall(Token head, int count, int index, bool full, List<Token> tokens) {
            if (head == null || !full) return true;
            StringResources resources = StringModel.STRING_RESOURCES;
            string message = null;
            switch (head.tokenTypeId) {
                case Function1Arg.TYPE_ID: if (count != 1) message = resources.UNARY_FUNCTION_EXPECTS_1_PARAMETER; break;
                case Function2Arg.TYPE_ID: if (count != 2) message = resources.BINARY_FUNCTION_EXPECTS_2_PARAMETERS; break;
                case Function3Arg.TYPE_ID: if (count != 3) message = resources.TERNARY_FUNCTION_EXPECTS_3_PARAMETERS; break;
                case RecursiveArgument.TYPE_ID: if (count != 1) message = resources.RECURSIVE_ARGUMENT_EXPECTING_1_PARAMETER; break;
                case FunctionVariadic.TYPE_ID:
                    if (count < 1) message = resources.AT_LEAST_ONE_ARGUMENT_WAS_EXPECTED;
                    else if (head.tokenId == FunctionVariadic.IFF_ID && count % 2 != 0) message = resources.EXPECTED_EVEN_NUMBER_OF_ARGUMENTS;
                    break;
                case Function.TYPE_ID:
                    Function function = functionsList[head.tokenId];
                    if (function.isVariadic ? count < 1 : count != function.getParametersNumber()) message = function.isVariadic ? resources.USER_DEFINED_FUNCTION_EXPECTING_AT_LEAST_ONE_ARGUMENT : resources.INCORRECT_NUMBER_OF_PARAMETERS_IN_USER_DEFINED_FUNCTION;
                    break;
                case CalculusOperator.TYPE_ID:
                    switch (head.tokenId) {
                        case CalculusOperator.INT_ID:
                        case CalculusOperator.SOLVE_ID:
                            if (count != 4) message = resources.INTEGRAL_SOLVE_OPERATOR_EXPECTS_4_CALCULUS_PARAMETERS;
                            break;
                        case CalculusOperator.DER_ID:
                        case CalculusOperator.DER_LEFT_ID:
                        case CalculusOperator.DER_RIGHT_ID:
                            if (count < 2 || count > 5) message = resources.DERIVATIVE_OPERATOR_EXPECTS_2_OR_3_OR_4_OR_5_CALCULUS_PARAMETERS;
                            break;
                        case CalculusOperator.DERN_ID:
                            if (count != 3 && count != 5) message = resources.NTH_ORDER_DERIVATIVE_OPERATOR_EXPECTS_3_OR_5_CALCULUS_PARAMETERS;
                            break;
                        case CalculusOperator.FORW_DIFF_ID:
                        case CalculusOperator.BACKW_DIFF_ID:
                            if (count != 2 && count != 3) message = resources.FORWARD_BACKWARD_DIFFERENCE_EXPECTS_2_OR_3_PARAMETERS;
                            break;
                        default:
                            if (count != 4 && count != 5) message = resources.ITERATED_OPERATOR_EXPECTS_4_OR_5_CALCULUS_PARAMETERS;
                            break;
                    }
                    break;
            }
            if (message == null) return true;
            return fail(head, tokens.IndexOf(head), message + " " + resources.PROVIDED + StringInvariant.COLON_SPACE + count);
        }
        private bool fail(Token token, int index, string message) {
            StringResources resources = StringModel.STRING_RESOURCES;
            return fail(resources.TOKEN + " '" + token.tokenStr + "', " + resources.INDEX + StringInvariant.COLON_SPACE + index + StringInvariant.COLON_SPACE + message);
        }
        private bool fail(string message) {
            errorMessage = StringModel.STRING_RESOURCES.ERROR + StringInvariant.COLON_SPACE + message;
            return false;
        }

        /// <summary>
        /// Evaluates under the context's limits: checks the syntax, enters the expression, runs
        /// the Calculator and leaves. A top-level call with a cancel id (1 or more) makes it the
        /// thread's current one, and reports a cancel request as CANCEL_REQUEST_FINISHING.
        /// recorder is unused (null).
        /// </summary>
        internal double calculateCoreWithCancel(object recorder, int cancelId, bool topLevel, EvaluationContext context) {
            int previousCancelId = cancelId >= 1 ? mXparser.setCurrentCancelId(cancelId) : 0;
            try {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                if (!checkSyntax()) return double.NaN;
                context.enterExpression();
                try {
                    return Calculator.calculate(this, getInitialTokens(), context, cancelId);
                } finally {
                    context.leaveExpression();
                }
            } catch (InsufficientExecutionStackException) {
                context.stopAfterStackOverflow();
                return double.NaN;
            } catch (OperationCanceledException) when (topLevel) {
                registerErrorWhileCalculate(StringModel.STRING_RESOURCES.CANCEL_REQUEST_FINISHING);
                return double.NaN;
            } finally {
                if (cancelId >= 1) mXparser.setCurrentCancelId(previousCancelId);
            }
        }
        /// <summary>
        /// Calculates the expression; NaN on a syntax error, a calculation error, an exceeded
        /// limit or a cancel request, with getErrorMessage saying why.
        /// </summary>
        public double calculate() {
            return calculate(-1);
        }
        /// <summary>
        /// Calculates under a cancel id from mXparser.acquireCancelId or reserveCancelId, so
        /// mXparser.cancelCurrentCalculation(cancelId) stops just this calculation.
        /// </summary>
        public double calculate(int cancelId) {
            return EvaluationContext.calculateNumerical(this, () => calculateCoreWithCancel(null, cancelId, true, EvaluationContext.current()));
        }
    }
}
