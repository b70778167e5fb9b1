/*
 * Converts the token list of an already parsed Expression into LaTeX in two stages: reconstruct
 * builds an operator tree, and a Renderer writes it out. reconstruct keeps a stack of scopes, one
 * per open parenthesis or call argument list, and collects each scope's tokens as parts. At every
 * closing parenthesis, reduce collapses a scope's parts into nodes by repeatedly firing the best
 * ready operator from a priority queue, with powers held back so they bind right to left and an
 * operator held back while a tighter one after its right operand is pending. The
 * predicates such as strength, delimited and headExponent classify finished nodes, and numberText
 * and name check and format literals and identifiers. Failures become ExportFailure values that
 * carry the offending token index and a flag marking size or nesting limits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using org.mariuszgromada.math.mxparser.parsertokens;


namespace org.mariuszgromada.math.mxparser {
    internal sealed partial class LaTeXUtils {
        /// <summary>
        /// Returns an empty string when reconstruct yields null, which happens when the top level
        /// collects no parts at all. Any ExportFailure thrown while rebuilding or rendering passes
        /// through to the caller.
        /// </summary>
        internal static string exportExpression(Expression expression) {
            Node node = reconstruct(expression.getCopyOfInitialTokens());
            if (node != null) {
                return new Renderer(node).render();
            }
            return "";
        }
        /// <summary>
        /// A token is identified by its pair of type id and token id, and both must match.
        /// </summary>
        private static bool @is(Node n, int type, int id) {
            return n.token.tokenTypeId == type && n.token.tokenId == id;
        }
        /// <summary>
        /// An operand atom that is not a number: either an identifier token or a token of type id
        /// -1, which reconstruct also accepts as an operand.
        /// </summary>
        private static bool identifier(Node n) {
            return n.form == Form.ATOM && !n.token.isNumber() && (n.token.isIdentifier() || n.token.tokenTypeId == Token.NOT_MATCHED);
        }
        /// <summary>
        /// Only number atoms whose text matches DECIMAL qualify, so fraction forms like "3_4" and
        /// base forms like "h.FF" are excluded.
        /// </summary>
        private static bool decimalAtom(Node n) {
            return n.form == Form.ATOM && n.token.isNumber() && DECIMAL.IsMatch(n.token.tokenStr);
        }
        /// <summary>
        /// A decimal with no leading sign and no exponent: "2.5" qualifies, while "-2", "+2" and
        /// "1e3" do not.
        /// </summary>
        private static bool unsignedNumber(Node n) {
            return decimalAtom(n) && !n.token.tokenStr.StartsWith("-", StringComparison.Ordinal) && !n.token.tokenStr.StartsWith("+", StringComparison.Ordinal) && n.token.tokenStr.IndexOf('e') < 0 && n.token.tokenStr.IndexOf('E') < 0;
        }
        private static bool singleSymbol(Node n) {
            return identifier(n) && (n.token.tokenStr.Length == 1 || @is(n, ConstantValue.TYPE_ID, ConstantValue.PI_ID) || @is(n, ConstantValue.TYPE_ID, ConstantValue.EULER_ID));
        }
        /// <summary>
        /// A BINARY node of the (1,3) operator, which binding classes as PRODUCT, with an unsigned
        /// number on the left and a single symbol on the right, such as 2 and x.
        /// </summary>
        private static bool compactProduct(Node n) {
            return n.form == Form.BINARY && @is(n, Operator.TYPE_ID, Operator.MULTIPLY_ID) && unsignedNumber(n.children[0]) && singleSymbol(n.children[1]);
        }
        /// <summary>
        /// Identifiers count only when they have no rule or their rule asks for atomic
        /// presentation, the same test headExponent uses.
        /// </summary>
        private static bool bareArgument(Node n) {
            Rule rule = LaTeXUtils.rule(n.token);
            return unsignedNumber(n) || identifier(n) && (rule == null || rule.atomicPresentation) || compactProduct(n);
        }
        /// <summary>
        /// Numbers qualify only if every character is a digit 0-9 and at least one is non-zero:
        /// "12" and "007" pass, while "0", "00" and "1.5" fail, the last because '.' is not a
        /// digit.
        /// </summary>
        private static bool headExponent(Node n) {
            Rule rule = LaTeXUtils.rule(n.token);
            if (identifier(n) && (rule == null || rule.atomicPresentation)) {
                return true;
            }
            if (!unsignedNumber(n)) {
                return false;
            }
            string str = n.token.tokenStr;
            bool nonZero = false;
            for (int i = 0; i < str.Length; i++) {
                char c = str[i];
                if (!StringUtils.is0To9Digit(c)) {
                    return false;
                }
                if (c != '0') {
                    nonZero = true;
                }
            }
            return nonZero;
        }
        /// <summary>
        /// Negative means either a PREFIX node of the (1,2) sign or a number atom whose own text
        /// starts with '-'.
        /// </summary>
        private static bool negative(Node n) {
            return n.form == Form.PREFIX && @is(n, Operator.TYPE_ID, Operator.MINUS_ID) || n.form == Form.ATOM && n.token.isNumber() && n.token.tokenStr.StartsWith("-", StringComparison.Ordinal);
        }
        //Single-argument CONTINUED_FRACTION calls pass their argument through unchanged; look through them.
        private static Node presentation(Node n) {
            Rule r;
            // The rule is looked up again after each step down, so nested single-argument
            // continued-fraction calls are all skipped until a node of another kind, or one with a
            // different argument count, is reached.
            for (r = rule(n.token); r != null && r.style == Style.CONTINUED_FRACTION && n.children.Count == 1; r = rule(n.token)) {
                n = n.children[0];
            }
            return n;
        }
        /// <summary>
        /// Works on the looked-through node: any sign prefix, any negative node, or a number atom
        /// written with a leading '+'.
        /// </summary>
        private static bool signed(Node n) {
            n = presentation(n);
            return n.form == Form.PREFIX && isSign(n.token) || negative(n) || n.form == Form.ATOM && n.token.isNumber() && n.token.tokenStr.StartsWith("+", StringComparison.Ordinal);
        }
        private static bool delimited(Node n) {
            n = presentation(n);
            Rule rule = LaTeXUtils.rule(n.token);
            // Decides which nodes strength ranks as ATOM whatever their form. Unicode root
            // prefixes always qualify. For a token with an OPERATOR-style rule, only type-11
            // tokens and the (1,14), (1,7) and (1,13) operators qualify; for any other rule style,
            // only the listed type-4 and type-5 tokens qualify. A token without a rule qualifies
            // only as a CALL node.
            return n.form == Form.PREFIX && n.token.isUnicodeRootOperator() || (rule != null ? rule.style == Style.OPERATOR ? n.token.tokenTypeId == BitwiseOperator.TYPE_ID || @is(n, Operator.TYPE_ID, Operator.NAN_COALESCE_ID) || @is(n, Operator.TYPE_ID, Operator.MOD_ID) || @is(n, Operator.TYPE_ID, Operator.DIVIDE_QUOTIENT_ID) : @is(n, Function1Arg.TYPE_ID, Function1Arg.ABS_ID) || @is(n, Function1Arg.TYPE_ID, Function1Arg.FLOOR_ID) || @is(n, Function1Arg.TYPE_ID, Function1Arg.CEIL_ID) || @is(n, Function1Arg.TYPE_ID, Function1Arg.SQRT_ID) || (@is(n, Function2Arg.TYPE_ID, Function2Arg.ROOT_ID) || @is(n, Function2Arg.TYPE_ID, Function2Arg.BINOM_COEFF_ID)) : n.form == Form.CALL);
        }
        /// <summary>
        /// For numbers, grouping depends only on being unsigned, so a base such as "-2" or "1e3"
        /// needs it. Other nodes need it when they are not delimited and are either weaker than
        /// ATOM or calls.
        /// </summary>
        private static bool powerBaseNeedsGrouping(Node n) {
            n = presentation(n);
            if (n.token.isNumber()) {
                return !unsignedNumber(n);
            }
            return !delimited(n) && (strength(n) < ATOM || n.form == Form.CALL);
        }
        //Range- and integral-style calls, which bind as additive terms.
        private static bool extensive(Node n) {
            n = presentation(n);
            Rule rule = LaTeXUtils.rule(n.token);
            // Besides the RANGE and INTEGRAL styles, the (8,15) and (8,16) tokens count too, but
            // only when a rule exists for them at all.
            return rule != null && (rule.style == Style.RANGE || rule.style == Style.INTEGRAL || @is(n, CalculusOperator.TYPE_ID, CalculusOperator.FORW_DIFF_ID) || @is(n, CalculusOperator.TYPE_ID, CalculusOperator.BACKW_DIFF_ID));
        }
        /// <summary>
        /// Returns a precedence class for a node, checked in a fixed order so that the first match
        /// wins. Call styles come first: a CONTINUED_FRACTION call with two or more children ranks
        /// ADDITIVE before the delimited test is reached. A single-child call of that style never
        /// gets here, because presentation has already replaced it with its child.
        /// </summary>
        private static int strength(Node n) {
            n = presentation(n);
            Rule rule = LaTeXUtils.rule(n.token);
            if (n.form == Form.CALL && rule != null) {
                if (rule.style == Style.LIST_SUM || rule.style == Style.CONTINUED_FRACTION && n.children.Count > 1) {
                    return ADDITIVE;
                }
                if (rule.style == Style.LIST_PRODUCT) {
                    return PRODUCT;
                }
                if (rule.style == Style.LIST_OR || rule.style == Style.LIST_AND) {
                    return LOGICAL;
                }
                if (extensive(n)) {
                    return ADDITIVE;
                }
            }
            if (delimited(n)) {
                return ATOM;
            }
            // Number atoms with a sign or an exponent, such as "-2" or "1e3", rank POWER rather
            // than ATOM.
            if (n.form == Form.ATOM && n.token.isNumber() && !unsignedNumber(n)) {
                return POWER;
            }
            // Atoms whose rule asks for non-atomic presentation also rank POWER.
            if (n.form == Form.ATOM && rule != null && !rule.atomicPresentation) {
                return POWER;
            }
            if (n.form == Form.ATOM || n.form == Form.CALL) {
                return negative(n) ? SIGN : ATOM;
            }
            if (n.form == Form.PREFIX) {
                // Sign prefixes rank SIGN, Unicode roots ATOM, and every other prefix operator
                // NOT.
                return isSign(n.token) ? SIGN : (!n.token.isUnicodeRootOperator() ? NOT : ATOM);
            }
            if (n.form == Form.POSTFIX) {
                return POSTFIX;
            }
            // Remaining binary nodes of type 1: right-associative ones and (1,4) rank POWER, signs
            // used as binary rank ADDITIVE, (1,13) ranks ATOM, and all others rank PRODUCT. Binary
            // nodes of type 3 rank RELATION, and every other type falls to LOGICAL.
            if (n.token.tokenTypeId == Operator.TYPE_ID) {
                if (rightAssociative(n.token)) {
                    return POWER;
                }
                if (isSign(n.token)) {
                    return ADDITIVE;
                }
                if (@is(n, Operator.TYPE_ID, Operator.DIVIDE_ID)) {
                    return POWER;
                }
                return @is(n, Operator.TYPE_ID, Operator.DIVIDE_QUOTIENT_ID) ? ATOM : PRODUCT;
            }
            return n.token.tokenTypeId != BinaryRelation.TYPE_ID ? LOGICAL : RELATION;
        }
        private static Visit visit(Node node) {
            // A plain visit with both flags off and no exponent.
            return new Visit(node, false, false, null);
        }
        private static Visit grouped(Node node, bool wrap, bool forceCall) {
            // The Visit constructor takes forceCall before wrap, the reverse of this method's
            // parameter order.
            return new Visit(node, forceCall, wrap, null);
        }
        /// <summary>
        /// Only ASCII letters count, so Greek or other Unicode letters never extend a control word.
        /// </summary>
        private static bool asciiLetter(char c) {
            return c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z';
        }
        //True when the text ends in a control word: a letter run preceded by an odd number of backslashes.
        private static bool endsControlWord(StringBuilder text) {
            // "\alpha" gives true, with one backslash before the letters; text ending in two
            // backslashes then "alpha" gives false, since the backslash pair stands on its own;
            // plain "x" gives false.
            int p = text.Length - 1;
            if (p < 0 || !asciiLetter(text[p])) {
                return false;
            }
            while (p >= 0 && asciiLetter(text[p])) {
                p--;
            }
            int backslashes = 0;
            // The post-decrement also steps past the first non-backslash character, but p is not
            // read again afterwards.
            while (p >= 0 && text[p--] == '\\') {
                backslashes++;
            }
            return backslashes % 2 != 0;
        }
        /// <summary>
        /// Normalises a decimal literal, optionally under one sign prefix, into a sign, a point
        /// position and the significant digits, so that the value is 0.digits times ten to that
        /// position. Example "-0.0120e2": sign -1, exponent 2, digit run "00120" with the point
        /// after 1 digit; two leading zeros are dropped and one trailing zero, giving (-1, 1-2+2 =
        /// 1, "12"), that is -0.12e1 = -1.2. Returns null for non-decimals.
        /// </summary>
        private static DecimalLiteral literalValue(Node n) {
            bool negated = false;
            // Only one sign prefix is unwrapped. A (1,2) prefix flips the sign, so a minus prefix
            // applied to the literal "-3" gives sign +1.
            if (n.form == Form.PREFIX && isSign(n.token)) {
                negated = @is(n, Operator.TYPE_ID, Operator.MINUS_ID);
                n = n.children[0];
            }
            if (!decimalAtom(n)) {
                return null;
            }
            string tokenStr = n.token.tokenStr;
            int start = (tokenStr.StartsWith("-", StringComparison.Ordinal) || tokenStr.StartsWith("+", StringComparison.Ordinal)) ? 1 : 0;
            int sign = (!tokenStr.StartsWith("-", StringComparison.Ordinal)) ? 1 : (-1);
            if (negated) {
                sign = -sign;
            }
            int exponentIndex = Math.Max(tokenStr.IndexOf('e'), tokenStr.IndexOf('E'));
            int mantissaEnd = (exponentIndex >= 0) ? exponentIndex : tokenStr.Length;
            int exponent = 0;
            if (exponentIndex >= 0) {
                int position = exponentIndex + 1;
                int exponentSign = 1;
                // The index after 'e' is in range because DECIMAL requires at least one digit
                // after e or E.
                if (tokenStr[position] == '+' || tokenStr[position] == '-') {
                    if (tokenStr[position] == '-') {
                        exponentSign = -1;
                    }
                    position++;
                }
                while (position < tokenStr.Length) {
                    // The exponent stops being read once it passes 100000, so it stays near a
                    // million at most and never overflows int; such literals return null, like
                    // non-decimals.
                    if (exponent > 100000) {
                        return null;
                    }
                    exponent = exponent * 10 + (tokenStr[position] - '0');
                    position++;
                }
                exponent *= exponentSign;
            }
            StringBuilder digits = new StringBuilder();
            // With no '.', the point sits after the last mantissa digit, so "5" has position 1 and
            // becomes (1, 1, "5").
            int pointPosition = mantissaEnd - start;
            for (int i = start; i < mantissaEnd; i++) {
                if (tokenStr[i] == '.') {
                    pointPosition = i - start;
                    continue;
                }
                digits.Append(tokenStr[i]);
            }
            int first = 0;
            int end = digits.Length;
            // Leading zeros are counted in first and later subtracted from the point position,
            // which keeps the value unchanged.
            while (first < end && digits[first] == '0') {
                first++;
            }
            if (first == end) {
                // All-zero digits collapse to sign 0, so "0", "-0.00" and "0e5" all yield the same
                // literal.
                return new DecimalLiteral(0, 0, "0");
            }
            while (end > first && digits[end - 1] == '0') {
                end--;
            }
            return new DecimalLiteral(sign, pointPosition - first + exponent, digits.ToString(first, end - first));
        }
        /// <summary>
        /// Compares digit strings by numeric value without parsing, so any length works. Leading
        /// zeros are skipped but one digit is always kept ("000" becomes "0"). A longer significant
        /// part wins, and equal lengths compare ordinally, which follows digit order. Example:
        /// "007" against "12" compares length 1 with length 2 and returns a negative result.
        /// </summary>
        private static int compareUnsignedIntegers(string a, string b) {
            int offsetA;
            int offsetB;
            for (offsetA = 0; offsetA + 1 < a.Length && a[offsetA] == '0'; offsetA++) {
            }
            for (offsetB = 0; offsetB + 1 < b.Length && b[offsetB] == '0'; offsetB++) {
            }
            if (a.Length - offsetA != b.Length - offsetB) {
                return (a.Length - offsetA).CompareTo(b.Length - offsetB);
            }
            return string.CompareOrdinal(a.Substring(offsetA), b.Substring(offsetB));
        }
        private static string number(Node n) {
            return numberText(n.token.tokenStr, n.index);
        }
        /// <summary>
        /// Accepts three literal forms: decimals, underscore fractions, and base literals written
        /// as prefix '.' digits. Anything else throws "invalid numeric literal". Text longer than
        /// 100000 characters is reported as a resource limit before any regex runs.
        /// </summary>
        private static string numberText(string s, int index) {
            if (s.Length > 100000) {
                throw resourceLimit(index, "literal budget exceeded");
            }
            if (DECIMAL.IsMatch(s)) {
                int exponentIndex = Math.Max(s.IndexOf('e'), s.IndexOf('E'));
                // The mantissa goes through decimalText and the exponent text is copied as it
                // stands: "1.5e-3" becomes "1.5\times 10^{-3}" and ".5e2" becomes "0.5\times
                // 10^{2}".
                if (exponentIndex >= 0) {
                    return decimalText(s.Substring(0, exponentIndex)) + "\\times 10^{" + s.Substring(exponentIndex + 1) + "}";
                }
                return decimalText(s);
            }
            if (FRACTION.IsMatch(s)) {
                // Two parts form a plain fraction and keep any sign in the numerator, so "-3_4"
                // gives \frac{-3}{4}. Three parts form a mixed number: "1_3_4" gives
                // "1\,\frac{3}{4}".
                string[] parts = s.Split('_');
                if (parts.Length == 2) {
                    return "\\frac{" + parts[0] + "}{" + parts[1] + "}";
                }
                string fraction = "\\frac{" + parts[1] + "}{" + parts[2] + "}";
                // A negative whole part, or a numerator at least as large as the denominator, is
                // written as an explicit sum in parentheses: "1_5_4" gives "(1+\frac{5}{4})" and
                // "-1_1_2", which the lexer reads as -1.5, gives "-\left(1+\frac{1}{2}\right)".
                if (parts[0].StartsWith("-", StringComparison.Ordinal) || compareUnsignedIntegers(parts[1], parts[2]) >= 0) {
                    return parts[0].StartsWith("-", StringComparison.Ordinal) ? "-\\left(" + parts[0].Substring(1) + "+" + fraction + "\\right)" : "(" + parts[0] + "+" + fraction + ")";
                }
                return parts[0] + "\\," + fraction;
            }
            // Base literals have an optional sign, a non-empty prefix before the first '.', and
            // the digits after it. The prefixes o, h and b (any case) give bases 8, 16 and 2. "b"
            // or "B" followed by one or two digits gives that base, so "b3.12" is base 3, while
            // "b0" and "b37".."b99" fail the range check.
            int start = (s.StartsWith("-", StringComparison.Ordinal) || s.StartsWith("+", StringComparison.Ordinal)) ? 1 : 0;
            int point = s.IndexOf('.', start);
            if (point > start) {
                string prefix = s.Substring(start, point - start);
                int radix;
                if (string.Equals(prefix, "o", StringComparison.OrdinalIgnoreCase)) {
                    radix = 8;
                }
                else if (string.Equals(prefix, "h", StringComparison.OrdinalIgnoreCase)) {
                    radix = 16;
                }
                else if (string.Equals(prefix, "b", StringComparison.OrdinalIgnoreCase)) {
                    radix = 2;
                }
                else {
                    if (!matches(prefix, "[bB][0-9]{1,2}")) {
                        throw error(index, "invalid numeric literal");
                    }
                    radix = int.Parse(prefix.Substring(1));
                }
                if (radix < 1 || radix > 36) {
                    throw error(index, "invalid numeral base");
                }
                string digits = s.Substring(point + 1);
                // Only base 1 may have an empty digit string; it renders as \varepsilon.
                if (digits.Length == 0 && radix != 1) {
                    throw error(index, "missing numeral digits");
                }
                for (int i = 0; i < digits.Length; i++) {
                    char c = digits[i];
                    bool valid;
                    // Characters above ASCII are rejected before the value lookup.
                    if (c > '\u007f') {
                        valid = false;
                    }
                    else if (radix == 1) {
                        // In base 1 the only valid digit is '1'.
                        valid = c == '1';
                    }
                    else {
                        // Maps 0-9, a-z and A-Z to 0..35, ignoring letter case. Any other
                        // character gets 36, which is not below any allowed base and so is
                        // rejected.
                        int value = (c >= '0' && c <= '9') ? c - '0' : (c >= 'a' && c <= 'z') ? c - 'a' + 10 : (c >= 'A' && c <= 'Z') ? c - 'A' + 10 : 36;
                        valid = value < radix;
                    }
                    if (!valid) {
                        throw error(index, "invalid numeral digit");
                    }
                }
                // The sign stays outside the group: "-h.FF" gives "-(\mathrm{FF})_{16}".
                return s.Substring(0, start) + "(" + ((digits.Length == 0) ? "\\varepsilon" : ("\\mathrm{" + digits + "}")) + ")_{" + radix.ToString() + "}";
            }
            throw error(index, "invalid numeric literal");
        }
        /// <summary>
        /// Adds a zero before a leading point: ".5" gives "0.5" and "-.5" gives "-0.5"; other text
        /// is returned unchanged.
        /// </summary>
        private static string decimalText(string s) {
            if (s.StartsWith(".", StringComparison.Ordinal)) {
                return "0" + s;
            }
            if (s.StartsWith("-.", StringComparison.Ordinal) || s.StartsWith("+.", StringComparison.Ordinal)) {
                return s.Substring(0, 1) + "0" + s.Substring(1);
            }
            return s;
        }
        /// <summary>
        /// Formats an identifier. A name written in square brackets keeps its brackets around the
        /// result. A body matching one of the Unicode symbols uses the mapped command, wrapped in
        /// \operatorname for functions. Other bodies have '_' escaped and become "[\mathrm{..}]"
        /// when bracketed, stay bare when they are a single letter, and are otherwise wrapped in
        /// \operatorname or \mathit, so "_" gives "\mathit{\_}".
        /// </summary>
        private static string name(string source, bool function, int index) {
            bool bracketed = source.StartsWith("[", StringComparison.Ordinal) && source.EndsWith("]", StringComparison.Ordinal);
            string body = bracketed ? source.Substring(1, source.Length - 2) : source;
            // The length check runs before the regex, so oversized names never reach NAME.
            if (body.Length > 100000) {
                throw resourceLimit(index, "invalid identifier");
            }
            if (!NAME.IsMatch(body)) {
                throw error(index, "invalid identifier");
            }
            string unicode = UNICODE_NAMES.get(body);
            if (unicode != null) {
                return bracketed ? ("[" + unicode + "]") : (function ? ("\\operatorname{" + unicode + "}") : unicode);
            }
            string escaped = body.Replace("_", "\\_");
            if (bracketed) {
                return "[\\mathrm{" + escaped + "}]";
            }
            if (body.Length == 1 && char.IsLetter(body[0])) {
                return escaped;
            }
            return (function ? "\\operatorname{" : "\\mathit{") + escaped + "}";
        }
        /// <summary>
        /// Pairs each character of the letters string with the name at the same index. The length
        /// check makes sure there is exactly one name per UTF-16 character; a mismatch throws while
        /// the type initialises.
        /// </summary>
        private static FrozenMap<string, string> makeUnicodeNames() {
            Dictionary<string, string> map = new Dictionary<string, string>();
            string letters = "αβγδεζηθικλμνξοπρςστυφχψωΑΒΓΔΕΖΗΘΙΚΛΜΝΞΟΠΡΣΤΥΦΧΨΩ∑∏ℿ∆∇∫ℼℇⅇℯ∂";
            string[] names = new string[]{ "\\alpha", "\\beta", "\\gamma", "\\delta", "\\epsilon", "\\zeta", "\\eta", "\\theta", "\\iota", "\\kappa", "\\lambda", "\\mu", "\\nu", "\\xi", "o", "\\pi", "\\rho", "\\varsigma", "\\sigma", "\\tau", "\\upsilon", "\\varphi", "\\chi", "\\psi", "\\omega", "A", "B", "\\Gamma", "\\Delta", "E", "Z", "H", "\\Theta", "I", "K", "\\Lambda", "M", "N", "\\Xi", "O", "\\Pi", "P", "\\Sigma", "T", "\\Upsilon", "\\Phi", "X", "\\Psi", "\\Omega", "\\mathit{\\Sigma}", "\\mathit{\\Pi}", "\\mathit{\\Pi}", "\\mathit{\\Delta}", "\\mathit{\\nabla}", "\\mathit{\\int}", "\\mathit{\\pi}", "\\mathit{E}", "\\mathit{e}", "\\mathit{e}", "\\mathit{\\partial}" };
            if (letters.Length != names.Length) {
                throw new InvalidOperationException("Incomplete Unicode name alphabet");
            }
            for (int i = 0; i < names.Length; i++) {
                map[letters.Substring(i, 1)] = names[i];
            }
            return new FrozenMap<string, string>(map);
        }
        private static ExportFailure error(int index, string reason) {
            // Ordinary syntax failures are built with the limit flag false; resourceLimit is the
            // same with it true.
            return new ExportFailure(index, reason, false);
        }
        private static ExportFailure resourceLimit(int index, string reason) {
            return new ExportFailure(index, reason, true);
        }
        /// <summary>
        /// Token types treated as function calls. Type id -1 counts only when looksLike is
        /// "function". reconstruct requires every such token to be followed directly by '('.
        /// </summary>
        private static bool isCall(Token token) {
            int type = token.tokenTypeId;
            return type == Function1Arg.TYPE_ID || type == Function2Arg.TYPE_ID || type == Function3Arg.TYPE_ID || type == FunctionVariadic.TYPE_ID || type == CalculusOperator.TYPE_ID || type == Function.TYPE_ID || type == RecursiveArgument.TYPE_ID || type == Token.NOT_MATCHED && Token.LOOKS_LIKE_FUNCTION.Equals(token.looksLike);
        }
        /// <summary>
        /// For these calls, each argument is reduced on its own as soon as its separator arrives.
        /// Other calls keep separators inside the part list and reduce all arguments in one pass.
        /// </summary>
        private static bool hasDetachedArguments(Token call) {
            int type = call.tokenTypeId;
            return type == CalculusOperator.TYPE_ID || type == Function3Arg.TYPE_ID && call.tokenId == Function3Arg.IF_ID || type == FunctionVariadic.TYPE_ID && call.tokenId == FunctionVariadic.IFF_ID;
        }
        private static void requireArgument(Scope scope, int index) {
            // Rejects an empty argument before a separator or closing parenthesis, as in "f(,x)",
            // "f(x,,y)" or "f(x,)".
            if (scope.parts.Count == 0 || scope.parts[scope.parts.Count - 1].token.isParameterSeparator()) {
                throw error(index, "empty expression or argument");
            }
        }
        /// <summary>
        /// Rebuilds the operator tree from the flat token list. Operands become ATOM parts and
        /// operators become parts without a node. A call token swallows its '(' and opens a call
        /// scope, and a plain '(' opens an unnamed scope. A closing parenthesis reduces its scope
        /// and appends the resulting node to the parent as a finished part. Tokens of (20,4) are
        /// skipped entirely.
        /// </summary>
        internal static Node reconstruct(List<Token> tokens) {
            if (tokens == null) {
                throw error(-1, "missing token stream");
            }
            if (tokens.Count > 100000) {
                throw resourceLimit(-1, "token budget exceeded");
            }
            Stack<Scope> stack = new Stack<Scope>();
            // The root scope has no call and level -1. Separators and closing parentheses are
            // therefore always rejected at the root.
            stack.Push(new Scope(null, 0, -1));
            for (int i = 0; i < tokens.Count; i++) {
                Token token = tokens[i];
                Scope scope = stack.Peek();
                if (token == null || token.tokenStr == null) {
                    throw error(i, "incomplete token");
                }
                if (!(token.tokenTypeId == ParserSymbol.TYPE_ID && token.tokenId == ParserSymbol.BLANK_ID)) {
                    if (isCall(token)) {
                        if (i + 1 >= tokens.Count || !tokens[i + 1].isLeftParenthesis()) {
                            throw error(i, "function requires an argument list");
                        }
                        // A push is refused once more than 256 scopes are open, so the stack never
                        // exceeds 257 entries.
                        if (stack.Count > 256) {
                            throw resourceLimit(i, "nesting budget exceeded");
                        }
                        int index = i;
                        i++;
                        // The scope takes the level of the '(' token. Separators and the matching
                        // ')' must carry the same tokenLevel.
                        stack.Push(new Scope(token, index, tokens[i].tokenLevel));
                    }
                    else if (token.isLeftParenthesis()) {
                        if (stack.Count > 256) {
                            throw resourceLimit(i, "nesting budget exceeded");
                        }
                        stack.Push(new Scope(null, i, token.tokenLevel));
                    }
                    else if (token.isParameterSeparator()) {
                        if (scope.call == null || token.tokenLevel != scope.level) {
                            throw error(i, "separator outside an argument list");
                        }
                        if (hasDetachedArguments(scope.call)) {
                            scope.arguments.Add(reduce(scope.parts, i));
                            scope.parts.Clear();
                        }
                        else {
                            requireArgument(scope, i);
                            scope.parts.Add(new Part(token, i, null));
                            scope.separators++;
                        }
                    }
                    else {
                        if (!token.isRightParenthesis()) {
                            bool isOperator = token.isBinaryOperator() || token.isUnaryLeftOperator() || token.isUnaryRightOperator();
                            // Apart from operators, only numbers, identifiers, type-10 tokens and
                            // type -1 tokens are allowed as parts.
                            if (!isOperator && !token.isNumber() && !token.isIdentifier() && token.tokenTypeId != Unit.TYPE_ID && token.tokenTypeId != Token.NOT_MATCHED) {
                                throw error(i, "unknown token type or syntax symbol");
                            }
                            // Operands start as childless ATOM nodes. Operators keep a null node
                            // until reduce fills it in.
                            scope.parts.Add(new Part(token, i, isOperator ? null : new Node(token, i, Form.ATOM, new Node[0])));
                            continue;
                        }
                        if (stack.Count == 1 || token.tokenLevel != scope.level) {
                            throw error(i, "unmatched closing parenthesis");
                        }
                        Node node;
                        if (scope.call != null) {
                            // Non-detached call: reduce stops at 2*separators+1 parts, then the
                            // chain is walked taking every other part. Example "f(a+b, c)": parts
                            // a + b SEP c, target 3, '+' fires, and the walk collects a+b and then
                            // c.
                            if (scope.separators > 0) {
                                requireArgument(scope, i);
                                Part part = reduce(scope.parts, i, scope.separators);
                                while (part != null) {
                                    if (part.node == null) {
                                        throw error(part.index, "missing operand or adjacent expressions");
                                    }
                                    scope.arguments.Add(part.node);
                                    // next.next skips the separator between two arguments.
                                    part = ((part.next == null) ? null : part.next.next);
                                }
                            }
                            else if (scope.parts.Count != 0 || scope.arguments.Count != 0) {
                                scope.arguments.Add(reduce(scope.parts, i));
                            }
                            node = new Node(scope.call, scope.index, Form.CALL, scope.arguments);
                        }
                        else {
                            // A plain parenthesis leaves no node of its own: "(a)" becomes just a,
                            // and "()" fails as an empty expression.
                            node = reduce(scope.parts, i);
                        }
                        stack.Pop();
                        stack.Peek().parts.Add(new Part(node.token, node.index, node));
                    }
                }
            }
            if (stack.Count != 1) {
                throw error(stack.Peek().index, "unclosed parenthesis");
            }
            // Errors at the root are reported with tokens.Count as the index, one past the last
            // token.
            return (stack.Peek().parts.Count == 0) ? null : reduce(stack.Peek().parts, tokens.Count);
        }
        /// <summary>
        /// Unary-left operators and signs are ready once their right neighbour is finished, and
        /// unary-right operators once their left neighbour is. Any operator with both neighbours
        /// finished is also ready, which is how binary operators, and signs used as binary, become
        /// ready.
        /// </summary>
        private static bool ready(Part part) {
            bool hasPrevious = part.previous != null && part.previous.node != null;
            bool hasNext = part.next != null && part.next.node != null;
            return ((!part.token.isUnaryLeftOperator() && !isSign(part.token)) ? (part.token.isUnaryRightOperator() && hasPrevious) : hasNext) || (hasPrevious && hasNext);
        }
        //Every offer advances the part's version, so stale candidates cannot fire.
        private static void offer(CandidateQueue candidates, Part part, Part lastPower) {
            // Removed parts, parts that are already finished, and separators are never queued.
            if (part == null || part.removed || part.node != null || part.token.isParameterSeparator()) {
                return;
            }
            // The version is bumped before the readiness test. A part that is not ready yet still
            // invalidates any candidate queued for it earlier.
            part.version++;
            if (!ready(part)) {
                return;
            }
            Binding binding = LaTeXUtils.binding(part.token, part.index);
            // Only the rightmost pending power may be queued. This makes powers reduce right to
            // left: in "a^b^c" the second '^' fires first, giving a^(b^c).
            if (binding == Binding.POWER && part != lastPower) {
                return;
            }
            // A sign directly after the rightmost pending power, as in "a^-b", is ranked by
            // POWER_SIGN instead of SUM. The power itself cannot fire until that sign has produced
            // its right operand.
            if (binding == Binding.SUM && lastPower != null && part.previous == lastPower) {
                binding = Binding.POWER_SIGN;
            }
            // An operator whose right operand is followed by a pending operator that binds tighter
            // waits: that operator takes the operand first, and its firing offers this part again.
            Part waiting = (part.next == null || part.next.node == null) ? null : part.next.next;
            if (waiting != null && waiting.node == null && !waiting.token.isParameterSeparator() && LaTeXUtils.binding(waiting.token, waiting.index) < binding) {
                return;
            }
            candidates.Add(new Candidate(part, binding));
        }
        /// <summary>
        /// Reduces a scope to one part and returns its node.
        /// </summary>
        private static Node reduce(List<Part> parts, int index) {
            return reduce(parts, index, 0).node;
        }
        /// <summary>
        /// Links the parts into a chain, finds the rightmost pending power, and queues every ready
        /// operator. It then fires candidates until only target parts remain and the head is
        /// finished. Ties on priority are broken by position: left to right, except for
        /// right-associative tokens, which go right to left. An operator is not queued while a
        /// tighter operator after its right operand is still pending.
        /// </summary>
        private static Part reduce(List<Part> parts, int index, int separators) {
            if (parts.Count == 0) {
                throw error(index, "empty expression or argument");
            }
            CandidateQueue candidateQueue = new CandidateQueue(delegate (Candidate a, Candidate b) {
                int order = a.priority.CompareTo(b.priority);
                return (order != 0) ? order : ((!rightAssociative(a.part.token)) ? a.part.index.CompareTo(b.part.index) : b.part.index.CompareTo(a.part.index));
            });
            int lastPowerIndex = -1;
            for (int i = 0; i < parts.Count; i++) {
                Part part = parts[i];
                part.previous = ((i == 0) ? null : parts[i - 1]);
                part.next = ((i + 1 == parts.Count) ? null : parts[i + 1]);
                if (isPendingPower(part)) {
                    lastPowerIndex = i;
                }
            }
            Part lastPower = (lastPowerIndex < 0) ? null : parts[lastPowerIndex];
            foreach (Part part in parts) {
                offer(candidateQueue, part, lastPower);
            }
            Part first = parts[0];
            int remaining = parts.Count;
            // Separators are never consumed, so a list with s separators ends with s+1 arguments
            // and s separators between them.
            int target = 2 * separators + 1;
            while (remaining > target || first.node == null) {
                Candidate candidate = candidateQueue.poll();
                if (candidate == null) {
                    // The queue is empty but the expression is unfinished. The walk skips whole
                    // finished arguments, then moves right within the current one until it meets
                    // an unfinished part or the end. "a +" reports the '+', and "a b" reports b.
                    Part failing = first;
                    while (failing.node != null && failing.next != null && failing.next.token.isParameterSeparator()) {
                        failing = failing.next.next;
                    }
                    while (failing.node != null && failing.next != null && !failing.next.token.isParameterSeparator()) {
                        failing = failing.next;
                    }
                    throw error(failing.index, "missing operand or adjacent expressions");
                }
                Part op = candidate.part;
                // A candidate is skipped when its part was absorbed as an operand, has already
                // fired, or was offered again since the candidate was made.
                if (!op.removed && op.node == null && candidate.version == op.version) {
                    bool hasPrevious = op.previous != null && op.previous.node != null;
                    Form form;
                    // Unary-left operators always form a PREFIX node, and so does a sign with no
                    // finished left neighbour, as in "-a" or the second sign of "a*-b". Otherwise
                    // unary-right operators are POSTFIX and the rest are BINARY.
                    if (!op.token.isUnaryLeftOperator() && (!isSign(op.token) || hasPrevious)) {
                        form = (op.token.isUnaryRightOperator() ? Form.POSTFIX : Form.BINARY);
                    }
                    else {
                        form = Form.PREFIX;
                    }
                    List<Node> operands = new List<Node>();
                    Part before = op.previous;
                    Part after = op.next;
                    // Operands are taken left first. Each is marked removed, which drops its own
                    // queued candidates, and is unlinked by joining op to the outer neighbours.
                    if (form != Form.PREFIX) {
                        operands.Add(before.node);
                        before.removed = true;
                        before = before.previous;
                        remaining--;
                    }
                    if (form != Form.POSTFIX) {
                        operands.Add(after.node);
                        after.removed = true;
                        after = after.next;
                        remaining--;
                    }
                    op.node = new Node(op.token, op.index, form, operands);
                    op.previous = before;
                    op.next = after;
                    // With no part left on its left, op becomes the new head of the chain.
                    if (before == null) {
                        first = op;
                    }
                    else {
                        before.next = op;
                    }
                    if (after != null) {
                        after.previous = op;
                    }
                    // When the rightmost pending power fires, the scan moves left to the next
                    // unfinished power and queues it, since earlier offers were refused. A sign
                    // right after that power is offered again so it now gets POWER_SIGN. before is
                    // skipped here because it is offered just below.
                    if (op == lastPower) {
                        do {
                            lastPowerIndex--;
                        }
                        while (lastPowerIndex >= 0 && !isPendingPower(parts[lastPowerIndex]));
                        lastPower = ((lastPowerIndex < 0) ? null : parts[lastPowerIndex]);
                        if (lastPower != null && lastPower != before) {
                            offer(candidateQueue, lastPower, lastPower);
                            if (lastPower.next != null && lastPower.next != before && isSign(lastPower.next.token)) {
                                offer(candidateQueue, lastPower.next, lastPower);
                            }
                        }
                    }
                    // Both new neighbours may have just become ready, now that op is a finished
                    // node.
                    offer(candidateQueue, before, lastPower);
                    offer(candidateQueue, after, lastPower);
                }
            }
            // With a target of 1 the head is the whole expression; with separators it starts the
            // argument chain.
            return first;
        }
        private static bool isPendingPower(Part part) {
            // An unfinished (1,5) operator, the token binding classes as POWER.
            return part.node == null && part.token.tokenTypeId == Operator.TYPE_ID && part.token.tokenId == Operator.POWER_ID;
        }
        private static bool isSign(Token t) {
            // The two operators binding classes as SUM, which may also act as a prefix.
            return t.tokenTypeId == Operator.TYPE_ID && (t.tokenId == Operator.PLUS_ID || t.tokenId == Operator.MINUS_ID);
        }
        private static bool rightAssociative(Token t) {
            // The POWER (1,5) and TETRATION (1,9) operators group right to left.
            return t.tokenTypeId == Operator.TYPE_ID && (t.tokenId == Operator.POWER_ID || t.tokenId == Operator.TETRATION_ID);
        }
        /// <summary>
        /// Maps an operator token to its binding class. Unknown ids of types 1 and 3 throw with the
        /// token's index. Type 2 never throws: ids not listed become IMPLICATION. Type 11 id 1 is
        /// BIT_COMPLEMENT and every other type-11 id is BIT_BINARY. All other types throw.
        /// </summary>
        private static Binding binding(Token t, int index) {
            int tokenId = t.tokenId;
            if (t.tokenTypeId == Operator.TYPE_ID) {
                switch (tokenId) {
                    case Operator.PLUS_ID:
                    case Operator.MINUS_ID:
                        return Binding.SUM;
                    case Operator.MULTIPLY_ID:
                    case Operator.DIVIDE_ID:
                    case Operator.DIVIDE_QUOTIENT_ID:
                        return Binding.PRODUCT;
                    case Operator.POWER_ID:
                        return Binding.POWER;
                    case Operator.FACT_ID:
                        return Binding.FACTORIAL;
                    case Operator.MOD_ID:
                        return Binding.REMAINDER;
                    case Operator.PERC_ID:
                        return Binding.PERCENT;
                    case Operator.TETRATION_ID:
                        return Binding.TETRATION;
                    case Operator.SQUARE_ROOT_ID:
                    case Operator.CUBE_ROOT_ID:
                    case Operator.FOURTH_ROOT_ID:
                        return Binding.ROOT;
                    case Operator.NAN_COALESCE_ID:
                        return Binding.NAN_COALESCE;
                    default:
                        throw error(index, "unknown arithmetic operator");
                }
            }
            if (t.tokenTypeId == BinaryRelation.TYPE_ID) {
                switch (tokenId) {
                    case BinaryRelation.EQ_ID:
                        return Binding.EQUAL;
                    case BinaryRelation.NEQ_ID:
                        return Binding.NOT_EQUAL;
                    case BinaryRelation.LT_ID:
                        return Binding.LESS;
                    case BinaryRelation.GT_ID:
                        return Binding.GREATER;
                    case BinaryRelation.LEQ_ID:
                        return Binding.LESS_EQUAL;
                    case BinaryRelation.GEQ_ID:
                        return Binding.GREATER_EQUAL;
                    default:
                        throw error(index, "unknown relation");
                }
            }
            else {
                if (t.tokenTypeId == BooleanOperator.TYPE_ID) {
                    if (tokenId == BooleanOperator.NEG_ID) {
                        return Binding.NEGATION;
                    }
                    if (tokenId == BooleanOperator.AND_ID || tokenId == BooleanOperator.NAND_ID) {
                        return Binding.CONJUNCTION;
                    }
                    if (tokenId == BooleanOperator.OR_ID || tokenId == BooleanOperator.NOR_ID || tokenId == BooleanOperator.XOR_ID) {
                        return Binding.DISJUNCTION;
                    }
                    return Binding.IMPLICATION;
                }
                else {
                    if (t.tokenTypeId == BitwiseOperator.TYPE_ID) {
                        return (tokenId != BitwiseOperator.COMPL_ID) ? Binding.BIT_BINARY : Binding.BIT_COMPLEMENT;
                    }
                    throw error(index, "unknown operator");
                }
            }
        }
        private static object removeLast(List<object> output) {
            // Pops the final element; on an empty list the index -1 makes the List indexer throw
            // ArgumentOutOfRangeException.
            int index = output.Count - 1;
            object result = output[index];
            output.RemoveAt(index);
            return result;
        }
        private static bool matches(string value, string pattern) {
            // The pattern is anchored with \A and \z, so the whole value must match, and a
            // trailing newline is not accepted.
            return Regex.IsMatch(value, "\\A(?:" + pattern + ")\\z");
        }
        //Reverse map: LaTeX command text back to its Unicode name.
        private static FrozenMap<string, string> invertUnicodeNames() {
            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in UNICODE_NAMES.entries()) {
                string value = entry.Value;
                // Only plain command values, those starting with a backslash and containing no
                // brace, are inverted. Plain letters like "A" and \mathit{...} entries are left
                // out. If two keys shared the same value, the later entry would win.
                if (value.StartsWith("\\", StringComparison.Ordinal) && value.IndexOf('{') < 0) {
                    map[value] = entry.Key;
                }
            }
            return new FrozenMap<string, string>(map);
        }
        private static string greekSymbol(string token) {
            return GREEK_SYMBOLS.get(token);
        }
        /// <summary>
        /// Either an ASCII identifier starting with a letter or underscore, or exactly one of the
        /// listed symbols, which are the same set as makeUnicodeNames' letters. A run of several
        /// such symbols is rejected.
        /// </summary>
        private static readonly Regex NAME = new Regex("\\A(?:([a-zA-Z_][a-zA-Z0-9_]*|(α|β|γ|δ|ε|ζ|η|θ|ι|κ|λ|μ|ν|ξ|ο|π|ρ|ς|σ|τ|υ|φ|χ|ψ|ω|Α|Β|Γ|Δ|Ε|Ζ|Η|Θ|Ι|Κ|Λ|Μ|Ν|Ξ|Ο|Π|Ρ|Σ|Τ|Υ|Φ|Χ|Ψ|Ω|∑|∏|ℿ|∆|∇|∫|ℼ|ℇ|ⅇ|ℯ|∂)))\\z");
        /// <summary>
        /// An optional sign, then digits with an optional fraction or a bare fraction like ".5",
        /// then an optional exponent with at least one digit. "5." is rejected because a digit must
        /// follow the point.
        /// </summary>
        private static readonly Regex DECIMAL = new Regex("\\A(?:[+-]?(([0-9]([0-9])*)?\\.[0-9]([0-9])*|[0-9]([0-9])*)([eE][+-]?[0-9]([0-9])*)?)\\z");
        /// <summary>
        /// An optional sign, then two or three digit groups joined by underscores.
        /// </summary>
        private static readonly Regex FRACTION = new Regex("\\A(?:[+-]?([0-9]([0-9])*_)?[0-9]([0-9])*_[0-9]([0-9])*)\\z");
        private static readonly FrozenMap<long, Rule> RULES = makeRules();
        private static readonly FrozenMap<string, string> UNICODE_NAMES = makeUnicodeNames();
        /// <summary>
        /// Static initialisers in one file run in declaration order, so UNICODE_NAMES is ready
        /// before invertUnicodeNames reads it here.
        /// </summary>
        private static readonly FrozenMap<string, string> GREEK_SYMBOLS = invertUnicodeNames();
    }
}
