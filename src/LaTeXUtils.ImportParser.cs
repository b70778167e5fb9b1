/*
 * The core of the LaTeX import parser. A cursor over the source (peek, take, need, control,
 * argumentSpace) yields whole control words, control symbols and single characters, skipping
 * blanks and the spacing commands. binary climbs precedence over the infix operators, reads
 * juxtaposition as multiplication, prefix signs and \neg, postfix !, \% and powers. The primaries
 * are numbers, mixed numbers (1\,\frac{3}{4}), base literals ((\mathrm{FF})_{16}), letters, Greek
 * commands, \mathit and \mathrm names, bracketed names, groups, \sqrt and \binom, and the commands
 * handed to the named readers of LaTeXUtils.ImportReaders.cs. formula reads a whole expression and
 * declaration a definition with its header. Also holds Op, Piece, EMPTY and Spellings.resolve,
 * which maps a built-in name onto a spelling the current token configuration still accepts.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser {
	internal sealed partial class LaTeXUtils {
		internal static partial class Import {
			/// <summary>
			/// An infix operator: its mXparser spelling and its binding.
			/// </summary>
			private sealed class Op {
				internal readonly string text;
				internal readonly int binding;
				internal Op(string text, int binding) { this.text = text; this.binding = binding; }
			}

			/// <summary>
			/// One work item of emit: a node to expand, or literal text when node is null.
			/// </summary>
			private sealed class Piece {
				internal readonly Node node;
				internal readonly string text;
				internal readonly bool grouped;
				internal readonly int depth;
				internal Piece(Node node, string text, bool grouped, int depth) {
					this.node = node; this.text = text; this.grouped = grouped; this.depth = depth;
				}
			}

			/// <summary>
			/// LaTeX function commands read by application.
			/// </summary>
			private static readonly HashSet<string> HEAD_COMMANDS = new HashSet<string> {
				"\\sin", "\\cos", "\\tan", "\\cot", "\\sec", "\\csc", "\\sinh", "\\cosh", "\\tanh",
				"\\coth", "\\ln", "\\exp", "\\arcsin", "\\arccos", "\\arctan", "\\min", "\\max", "\\gcd" };
			/// <summary>
			/// Other commands that start a call; a compact operand stops before them.
			/// </summary>
			private static readonly HashSet<string> CALL_COMMANDS = new HashSet<string> {
				"\\operatorname", "\\log", "\\sum", "\\prod", "\\int" };
			/// <summary>
			/// Spacing commands, skipped like blanks.
			/// </summary>
			private static readonly HashSet<string> SPACING = new HashSet<string> {
				"\\,", "\\:", "\\;", "\\!", "\\ ", "\\quad", "\\qquad" };
			/// <summary>
			/// Tokens that end an expression ("" is the end of input). The current closingBar
			/// ends it as well.
			/// </summary>
			private static readonly HashSet<string> STOPS = new HashSet<string> {
				"", ")", "]", "}", "\\right", ",", "&", "\\\\", "\\end", "\\rfloor", "\\rceil", "\\rvert" };

			private sealed partial class Spellings {
				private static readonly HashSet<string> EMPTY = new HashSet<string>();

				/// <summary>
				/// Returns a spelling of the built-in keyword named node.text (default vocabulary)
				/// that the current configuration and UDF mode still map to that keyword and that no
				/// caller definition shadows: node.text itself when possible, otherwise another
				/// active spelling with the same type and id. Fails with UNSUPPORTED_NOTATION over
				/// the node when there is none.
				/// </summary>
				internal string resolve(Node node) {
					KeyWord wanted;
					if (!DefaultSpellings.BY_NAME.TryGetValue(node.text, out wanted))
						throw new Failure(Error.UNSUPPORTED_NOTATION, node.start, node.end);
					if (!shadowed.Contains(node.text) && !config.hasTokenChanges()) return node.text;
					load();
					if (!shadowed.Contains(node.text) && sameKeyWord(node.text, wanted)) return node.text;
					foreach (KeyWord keyWord in active)
						if (!shadowed.Contains(keyWord.wordString) && sameKeyWord(keyWord.wordString, wanted))
							return keyWord.wordString;
					throw new Failure(Error.UNSUPPORTED_NOTATION, node.start, node.end);
				}

				/// <summary>
				/// True when the loaded vocabulary reads spelling as the keyword wanted.
				/// </summary>
				private bool sameKeyWord(string spelling, KeyWord wanted) {
					KeyWord found;
					return activeByName.TryGetValue(spelling, out found)
						&& found.wordTypeId == wanted.wordTypeId && found.wordId == wanted.wordId;
				}
			}

			private sealed partial class Parser {
				internal readonly Spellings spellings;
				/// <summary>
				/// Set when a factorial node is built; emit then guards "!" before "=".
				/// </summary>
				internal bool hasFactorial;
				private readonly string source;
				private readonly int limit;
				private int position, depth, steps;
				/// <summary>
				/// The closer of the innermost bare fence (| or \rfloor …), which ends the
				/// expressions inside it; null outside fences and inside groups.
				/// </summary>
				private string closingBar;

				internal Parser(string latex, PrimitiveElement[] definitions) {
					source = latex;
					limit = latex.Length;
					spellings = new Spellings(definitions);
				}

				/// <summary>
				/// The whole input as one expression; empty input or text left over fails.
				/// </summary>
				internal Node formula() {
					Node root = binary(LOGIC, NORMAL);
					if (peek().Length != 0) throw failure(Error.INVALID_SYNTAX);
					return root;
				}

				/// <summary>
				/// Reads header = body. Headers: x, \alpha, \mathit{rate}, \operatorname{rate}
				/// (argument); [\mathrm{c}], [c] (constant); f(x, y), \operatorname{f}\left(x,
				/// y\right) (function); f(\ldots), \operatorname{f}\left(\ldots\right) (variadic
				/// function, also \dots).
				/// </summary>
				internal Declaration declaration() {
					peek();
					int start = position;
					string name;
					bool bracketed = false, variadic = false;
					string[] parameters = null;
					if (take("[")) {
						name = "[" + bracketName() + "]";
						need("]");
						bracketed = true;
					} else {
						name = take("\\operatorname") ? fontName(true) : declarationName();
						if (!validName(name)) throw new Failure(Error.INVALID_SYNTAX, start, position);
						if (callStarts()) {
							int open = position;
							bool scalable = take("\\left");
							need("(");
							variadic = take("\\ldots") || take("\\dots");
							List<string> names = new List<string>();
							if (!variadic) do names.Add(declarationName()); while (take(","));
							if (scalable) need("\\right");
							need(")");
							if (new HashSet<string>(names).Count != names.Count)
								throw new Failure(Error.INVALID_SYNTAX, open, position);
							parameters = names.ToArray();
						}
					}
					int headerEnd = position;
					need("=");
					Node body = formula();
					// literal() takes any SIGN-binding prefix over a number for a
					// signed number, and namedCall's @~ has binding SIGN too. Its number
					// is re-kinded UPRIGHT, which emits the same text, so x = \operatorname{bitNot}(5)
					// becomes an Argument over "@~5" instead of a misread literal.
					if (body.kind == Kind.PREFIX && body.text.Equals("@~") && body.children[0].kind == Kind.NUMBER) {
						Node operand = body.children[0];
						body = node(Kind.PREFIX, body.text, body.binding, body.start, body.end,
							node(Kind.UPRIGHT, operand.text, operand.binding, operand.start, operand.end));
					}
					return new Declaration(name, bracketed, variadic, parameters, body, start, headerEnd);
				}

				/// <summary>
				/// Precedence climbing over the infix operators whose binding is at least
				/// minBinding; equal bindings associate left, but for tetration. Two operands side by side multiply
				/// (IMPLICIT). COMPACT stops at explicit products and before call commands;
				/// DIFFERENTIAL stops juxtaposition where a differential starts.
				/// </summary>
				Node binary(int minBinding, int mode) {
					Node left = unary(mode);
					while (true) {
						if ((++steps & 63) == 0 && mXparser.isCurrentCalculationCancelled())
							throw failure(Error.RESOURCE_LIMIT);
						string token = peek();
						Op op = OPERATORS.get(token);
						bool tetration = token.Equals("\\uparrow") && doubled(token);
						if (tetration) op = new Op("^^", POWER);
						else if (op == null) {
							if (!juxtaposed(token, mode)) break;
							op = IMPLICIT;
						} else if ((mode & COMPACT) != 0 && op.binding == PRODUCT) break;
						if (op.binding < minBinding) break;
						if (op != IMPLICIT) position += token.Length;
						if (tetration) need(token);
						left = combine(op, left, binary(tetration ? POWER : op.binding + 1, mode));
					}
					return left;
				}

				/// <summary>
				/// True when token, at the cursor, is followed by itself: \uparrow\uparrow is
				/// tetration (^^, right-associative at POWER), a single \uparrow is nand.
				/// </summary>
				bool doubled(string token) {
					int saved = position;
					position += token.Length;
					bool result = peek().Equals(token);
					position = saved;
					return result;
				}

				/// <summary>
				/// True when token starts an operand that multiplies the one before it.
				/// </summary>
				bool juxtaposed(string token, int mode) {
					if (STOPS.Contains(token) || token.Equals(closingBar)) return false;
					if ((mode & COMPACT) != 0 && (HEAD_COMMANDS.Contains(token) || CALL_COMMANDS.Contains(token)))
						return false;
					if ((mode & DIFFERENTIAL) != 0 && differentialStarts()) return false;
					char first = token[0];
					if (first != '\\')
						return numberStart(token) || asciiLetter(first) || unicodeName(first) || "({[|".IndexOf(first) >= 0;
					return !OPERATORS.containsKey(token) && !token.Equals("\\neg") && !token.Equals("\\lnot")
						&& !token.Equals("\\%");
				}

				/// <summary>
				/// Prefix - and + (SIGN) and \neg or \lnot (NOT, written ~) over an operand read at
				/// their binding; otherwise a primary with its postfixes.
				/// </summary>
				Node unary(int mode) {
					string token = peek();
					int begin = position;
					bool sign = token.Equals("-") || token.Equals("+");
					if (!sign && !token.Equals("\\neg") && !token.Equals("\\lnot")) return postfixes(primary(mode));
					position += token.Length;
					enter();
					int binding = sign ? SIGN : NOT;
					Node operand = binary(binding, mode);
					depth--;
					return node(Kind.PREFIX, sign ? token : "~", binding, begin, operand.end, operand);
				}

				/// <summary>
				/// Applies !, \% and ^ in the order written: x^{2}! is (x^2)!. A run of powers
				/// associates right: a^b^c is a^(b^c).
				/// </summary>
				Node postfixes(Node operand) {
					while (true) {
						string token = peek();
						if (token.Equals("!") || token.Equals("\\%")) {
							position += token.Length;
							bool factorial = token.Equals("!");
							hasFactorial |= factorial;
							operand = node(Kind.POSTFIX, factorial ? "!" : "%", POSTFIX, operand.start, position, operand);
						} else if (token.Equals("^")) {
							List<Node> exponents = new List<Node>();
							while (take("^")) exponents.Add(script());
							Node exponent = exponents[exponents.Count - 1];
							for (int i = exponents.Count - 2; i >= 0; i--)
								exponent = combine(new Op("^", POWER), exponents[i], exponent);
							operand = combine(new Op("^", POWER), operand, exponent);
						} else return operand;
					}
				}

				/// <summary>
				/// One operand: a number, a letter or listed Unicode name, a group, a bracketed
				/// name, a fence, or a command. Unknown commands give UNSUPPORTED_NOTATION.
				/// </summary>
				Node primary(int mode) {
					string token = peek();
					int begin = position;
					if (STOPS.Contains(token) || token.Equals(closingBar)) throw failure(Error.INVALID_SYNTAX);
					char first = token[0];
					if (numberStart(token)) return number();
					if (token.Length == 1 && (asciiLetter(first) || unicodeName(first))) {
						position++;
						return node(Kind.SYMBOL, token, ATOM, begin, position);
					}
					switch (token) {
						case "(": return baseLiteral() ?? group("(", ")", false);
						case "{": return group("{", "}", false);
						case "[":
							position++;
							string inner = bracketName();
							need("]");
							return node(Kind.BRACKET, "[" + inner + "]", ATOM, begin, position);
						case "|": return fenced(token, "|", "abs", false, begin);
						case "\\lvert": return fenced(token, "\\rvert", "abs", false, begin);
						case "\\lfloor": return fenced(token, "\\rfloor", "floor", false, begin);
						case "\\lceil": return fenced(token, "\\rceil", "ceil", false, begin);
					}
					if (first != '\\' || token.Length == 1) throw failure(Error.INVALID_SYNTAX);
					position += token.Length;
					switch (token) {
						case "\\frac": return fraction(begin);
						case "\\left": return scalable(begin);
						case "\\operatorname": return namedCall(begin, mode);
						case "\\log": return logarithm(begin, mode);
						case "\\sum": return range("sum", begin, mode);
						case "\\prod": return range("prod", begin, mode);
						case "\\int": return integral(begin, mode);
						case "\\begin": return cases(begin);
						case "\\binom": return call("C", begin, script(), script());
						case "\\mathrm": return upright(begin);
						case "\\sqrt":
							if (!take("[")) return call("sqrt", begin, script());
							enter();
							Node degree = binary(LOGIC, NORMAL);
							need("]");
							depth--;
							return call("root", begin, degree, script());
						case "\\mathit":
							string name = fontName(true);
							if (!validName(name)) throw new Failure(Error.INVALID_SYNTAX, begin, position);
							return node(Kind.SYMBOL, name, ATOM, begin, position);
					}
					if (HEAD_COMMANDS.Contains(token) || token.Equals("\\Gamma") && callStarts())
						return application(HEADS.get(token.Substring(1)), begin, mode);
					string letter = greek(token);
					if (letter == null) throw new Failure(Error.UNSUPPORTED_NOTATION, begin, position);
					return node(Kind.SYMBOL, letter, ATOM, begin, position);
				}

				/// <summary>
				/// Digits with an optional point and digits, kept as written. A whole number
				/// followed by \, and \frac{n}{d} of whole numbers is a mixed number, emitted as
				/// the literal w_n_d.
				/// </summary>
				Node number() {
					int begin = position;
					while (position < limit && digit(source[position])) position++;
					bool whole = true;
					if (position + 1 < limit && source[position] == '.' && digit(source[position + 1])) {
						whole = false;
						position++;
						while (position < limit && digit(source[position])) position++;
					}
					if (position == begin) throw failure(Error.INVALID_SYNTAX);
					string text = slice(source, begin, position);
					int end = position;
					argumentSpace();
					if (whole && startsAt(source, "\\,", position)) {
						position += 2;
						string numerator = take("\\frac") ? wholeGroup() : null;
						string denominator = numerator != null ? wholeGroup() : null;
						if (denominator != null)
							return node(Kind.UPRIGHT, text + "_" + numerator + "_" + denominator, ATOM, begin, position);
					}
					position = end;
					return node(Kind.NUMBER, text, ATOM, begin, end);
				}

				/// <summary>
				/// Reads {digits}, or returns null (the caller restores the cursor).
				/// </summary>
				string wholeGroup() {
					if (!take("{")) return null;
					argumentSpace();
					int start = position;
					while (position < limit && digit(source[position])) position++;
					string digits = slice(source, start, position);
					return digits.Length != 0 && take("}") ? digits : null;
				}

				/// <summary>
				/// At "(": reads (\mathrm{digits})_{base} or (\varepsilon)_{1}, as export writes base
				/// literals, into the mXparser literal bN.digits (0 for the empty base-1 numeral).
				/// Returns null with the cursor restored when the text is not of that shape.
				/// </summary>
				Node baseLiteral() {
					int begin = position;
					position++;
					string digits = take("\\varepsilon") ? "" : take("\\mathrm") ? fontName(false) : null;
					if (digits == null || !take(")") || !take("_")) {
						position = begin;
						return null;
					}
					Node radix = script();
					int numeralBase;
					if (radix.kind != Kind.NUMBER || !int.TryParse(radix.text, NumberStyles.None,
							CultureInfo.InvariantCulture, out numeralBase) || numeralBase < 1 || numeralBase > 36)
						throw new Failure(Error.INVALID_SYNTAX, radix.start, radix.end);
					foreach (char c in digits) {
						int value = digit(c) ? c - '0' : asciiLetter(c) ? char.ToUpperInvariant(c) - 'A' + 10 : 99;
						if (numeralBase == 1 ? c != '1' : value >= numeralBase)
							throw new Failure(Error.INVALID_SYNTAX, begin, position);
					}
					if (digits.Length == 0) {
						if (numeralBase != 1) throw new Failure(Error.INVALID_SYNTAX, begin, position);
						return node(Kind.NUMBER, "0", ATOM, begin, position);
					}
					return node(Kind.UPRIGHT, "b" + numeralBase + "." + digits, ATOM, begin, position);
				}

				/// <summary>
				/// After \mathrm: a compound unit, a built-in bracketed keyword such as \mathrm{km}
				/// ([km]) or \mathrm{NaN} ([NaN]), otherwise an upright name emitted as written.
				/// </summary>
				Node upright(int begin) {
					string name = fontName(false);
					string text = compoundUnit(name);
					if (text == null && known("[" + name + "]")) text = "[" + name + "]";
					if (text != null) return node(Kind.ATOM, text, ATOM, begin, position);
					if (!validName(name)) throw new Failure(Error.INVALID_SYNTAX, begin, position);
					return node(Kind.UPRIGHT, name, ATOM, begin, position);
				}

				/// <summary>
				/// The inside of [ ]: a \mathrm name, a Greek command or a plain name ([c]).
				/// </summary>
				string bracketName() {
					string token = peek();
					int start = position;
					if (token.Length == 1 && asciiLetter(token[0])) {
						while (position < limit && namePart(source[position])) position++;
						return slice(source, start, position);
					}
					string letter = greek(token);
					if (letter != null) {
						position += token.Length;
						return letter;
					}
					if (!take("\\mathrm")) throw failure(Error.INVALID_SYNTAX);
					return fontName(false);
				}

				/// <summary>
				/// Argument of ^ or _: a braced expression, or one digit, letter or Greek command.
				/// </summary>
				Node script() {
					string token = peek();
					int begin = position;
					if (token.Equals("{")) return requiredGroup();
					if (token.Length == 1 && digit(token[0])) {
						position++;
						return node(Kind.NUMBER, token, ATOM, begin, position);
					}
					string letter = token.Length == 1 && (asciiLetter(token[0]) || unicodeName(token[0]))
						? token : greek(token);
					if (letter == null) throw failure(Error.INVALID_SYNTAX);
					position += token.Length;
					return node(Kind.SYMBOL, letter, ATOM, begin, position);
				}

				Node requiredGroup() {
					if (!peek().Equals("{")) throw failure(Error.INVALID_SYNTAX);
					return group("{", "}", false);
				}

				/// <summary>
				/// open expression [\right] close; returns the inner node. A fence closer outside
				/// does not end the inner expression.
				/// </summary>
				Node group(string open, string close, bool scalable) {
					need(open);
					enter();
					string previousBar = closingBar;
					closingBar = null;
					Node inner = binary(LOGIC, NORMAL);
					closingBar = previousBar;
					if (scalable) need("\\right");
					need(close);
					depth--;
					return inner;
				}

				/// <summary>
				/// (a, b, …) or \left(a, b, …\right).
				/// </summary>
				Node[] arguments() {
					bool scalable = take("\\left");
					need("(");
					enter();
					string previousBar = closingBar;
					closingBar = null;
					List<Node> values = new List<Node>();
					if (!peek().Equals(scalable ? "\\right" : ")"))
						do values.Add(binary(LOGIC, NORMAL)); while (take(","));
					closingBar = previousBar;
					if (scalable) need("\\right");
					need(")");
					depth--;
					return values.ToArray();
				}

				/// <summary>
				/// The next token is ( or \left followed by (.
				/// </summary>
				bool callStarts() {
					string token = peek();
					if (token.Equals("(")) return true;
					if (!token.Equals("\\left")) return false;
					int saved = position;
					position += token.Length;
					bool result = peek().Equals("(");
					position = saved;
					return result;
				}

				/// <summary>
				/// Skips blanks and spacing commands, leaves the cursor at the next token and
				/// returns it unconsumed: a control word or symbol, one character, or "" at the end.
				/// </summary>
				string peek() {
					while (true) {
						argumentSpace();
						if (position >= limit) return "";
						if (source[position] != '\\') return source[position].ToString();
						string command = control(position);
						if (!SPACING.Contains(command)) return command;
						position += command.Length;
					}
				}

				bool take(string token) {
					string next = peek();
					if (!next.Equals(token)) return false;
					position += next.Length;
					return true;
				}

				void need(string token) {
					if (!take(token)) throw failure(Error.INVALID_SYNTAX);
				}

				/// <summary>
				/// A failure spanning the current token (the end of input gives an empty span there).
				/// </summary>
				Failure failure(Error code) {
					string token = peek();
					return new Failure(code, position, position + token.Length);
				}

				/// <summary>
				/// One nesting level more; past MAX_DEPTH, or on a cancel request, RESOURCE_LIMIT.
				/// </summary>
				void enter() {
					if (++depth > MAX_DEPTH || mXparser.isCurrentCalculationCancelled())
						throw failure(Error.RESOURCE_LIMIT);
				}

				/// <summary>
				/// The argument of \operatorname, \mathrm, \mathit, \begin or \end: {text} or one
				/// letter. Blanks are dropped and \_ becomes _. With identifier true, a Greek command
				/// becomes its letter (\operatorname{\alpha}).
				/// </summary>
				string fontName(bool identifier) {
					argumentSpace();
					if (position < limit && asciiLetter(source[position])) return source[position++].ToString();
					if (position >= limit || source[position] != '{') throw failure(Error.INVALID_SYNTAX);
					int open = position++;
					StringBuilder text = new StringBuilder();
					while (position < limit && source[position] != '}') {
						char c = source[position];
						if (c == '\\') {
							string command = control(position);
							string letter = command.Equals("\\_") ? "_" : command.Equals("\\%") ? "%" : identifier ? greek(command) : null;
							if (letter == null)
								throw new Failure(Error.INVALID_SYNTAX, position, position + command.Length);
							text.Append(letter);
							position += command.Length;
						} else {
							if (c == '{') throw new Failure(Error.INVALID_SYNTAX, position, position + 1);
							if (!space(c)) text.Append(c);
							position++;
						}
					}
					if (position >= limit || text.Length == 0) throw new Failure(Error.INVALID_SYNTAX, open, position);
					position++;
					return text.ToString();
				}

				/// <summary>
				/// A bound variable: a letter, a listed Unicode character, a Greek command or
				/// \mathit{name}.
				/// </summary>
				string declarationName() {
					string token = peek();
					int begin = position;
					if (token.Length == 1 && (asciiLetter(token[0]) || unicodeName(token[0]))) {
						position++;
						return token;
					}
					string letter = greek(token);
					if (letter != null) {
						position += token.Length;
						return letter;
					}
					if (!take("\\mathit")) throw failure(Error.INVALID_SYNTAX);
					string name = fontName(true);
					if (!validName(name)) throw new Failure(Error.INVALID_SYNTAX, begin, position);
					return name;
				}

				/// <summary>
				/// The name in a unit subscript: {\mathrm{US}}, \mathrm{US}, {US} or one letter.
				/// </summary>
				string subscriptName() {
					bool braced = take("{");
					string name;
					if (take("\\mathrm")) name = fontName(false);
					else {
						peek();
						int start = position;
						while (position < limit && asciiLetter(source[position]) && (braced || position == start))
							position++;
						name = slice(source, start, position);
					}
					if (braced) need("}");
					return name;
				}

				/// <summary>
				/// The control sequence at at: a backslash with the longest run of ASCII letters
				/// after it, or with the one character after it. The cursor does not move.
				/// </summary>
				string control(int at) {
					int end = at + 1;
					if (end < limit && asciiLetter(source[end]))
						while (end < limit && asciiLetter(source[end])) end++;
					else if (end < limit) end++;
					return slice(source, at, end);
				}

				void argumentSpace() {
					while (position < limit && space(source[position])) position++;
				}

				bool known(string name) { return spellings.known(name); }

				/// <summary>
				/// A plain name: a childless symbol, or an upright name such as \mathrm{d}.
				/// </summary>
				bool isName(Node n) {
					return n.children.Length == 0
						&& (n.kind == Kind.SYMBOL || n.kind == Kind.UPRIGHT && validName(n.text));
				}

				Node node(Kind kind, string text, int binding, int start, int end, params Node[] children) {
					return new Node(kind, text, binding, start, end, children);
				}

				/// <summary>
				/// A binary node; a product of a number and 10 to a whole power, the exporter's
				/// scientific form m\times 10^{e}, is the literal mEe with the same value.
				/// </summary>
				Node combine(Op op, Node left, Node right) {
					string exponent = op.text.Equals("*") && left.kind == Kind.NUMBER ? scientificExponent(right) : null;
					if (exponent != null) return node(Kind.NUMBER, left.text + "E" + exponent, ATOM, left.start, right.end);
					return new Node(Kind.BINARY, op.text, op.binding, left.start, right.end, left, right);
				}

				/// <summary>
				/// The signed whole exponent e of a node 10^e, or null for any other node.
				/// </summary>
				static string scientificExponent(Node power) {
					if (power.kind != Kind.BINARY || !power.text.Equals("^") || power.children[0].kind != Kind.NUMBER
						|| !power.children[0].text.Equals("10")) return null;
					Node exponent = power.children[1];
					string sign = "";
					if (exponent.kind == Kind.PREFIX && (exponent.text.Equals("-") || exponent.text.Equals("+"))) {
						sign = exponent.text;
						exponent = exponent.children[0];
					}
					if (exponent.kind != Kind.NUMBER) return null;
					foreach (char c in exponent.text) if (!digit(c)) return null;
					return sign + exponent.text;
				}

				Node call(string name, int begin, params Node[] args) {
					return new Node(Kind.CALL, name, ATOM, begin, position, args);
				}
			}
		}
	}
}
