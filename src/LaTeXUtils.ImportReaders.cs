/*
 * Parses named LaTeX constructs into expression nodes: named calls, bitwise and remainder
 * operators, function heads, logarithms, fences, indexed ranges, integrals, derivative fractions,
 * evaluated derivatives, cases and compound units. Each reader takes tokens from the shared cursor
 * position and calls binary, script, group and arguments for sub-expressions. Errors are reported
 * as Failure spans, usually from begin to the current position. Readers that open nested content
 * call enter() and undo it with depth-- once that content is read. fenced saves and restores the
 * shared closingBar so that a nested fence leaves the enclosing closer intact.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser {
	internal sealed partial class LaTeXUtils {
		internal static partial class Import {
			private sealed partial class Parser {
				/// <summary>
				/// Dispatches on the font name after the command. first_{\ne \mathrm{NaN}} becomes
				/// coalesce, rem becomes mod, and BITS names become operators. HEADS names become
				/// applications when no call parenthesis follows. Any other valid or known name
				/// becomes a user call.
				/// </summary>
				Node namedCall(int begin, int mode) {
					string name = fontName(true);
					if (name.Equals("first")) {
						// Only the subscripted form is accepted; a bare first is rejected as
						// ambiguous.
						if (!take("_")) throw failure(Error.AMBIGUOUS_NOTATION);
						need("{");
						if (!take("\\ne") && !take("\\neq"))
							throw failure(Error.INVALID_SYNTAX);
						need("\\mathrm");
						if (!fontName(false).Equals("NaN")) throw failure(Error.INVALID_SYNTAX);
						need("}");
						return call("coalesce", begin, arguments());
					}
					if (name.Equals("rem")) return call("mod", begin, arguments());
					string symbol = BITS.get(name);
					if (symbol != null) {
						Node[] operands = arguments();
						// The @~ symbol becomes a one-operand prefix node with binding SIGN. Every
						// other BITS symbol needs exactly two operands and is combined with
						// binding BIT. Any other count fails over the whole call.
						if (symbol.Equals("@~") && operands.Length == 1)
							return node(Kind.PREFIX, symbol, SIGN,
								begin, position, operands[0]);
						if (!symbol.Equals("@~") && operands.Length == 2)
							return combine(new Op(symbol, BIT),
								operands[0], operands[1]);
						throw new Failure(Error.INVALID_SYNTAX, begin, position);
					}
					Head head = HEADS.get(name);
					if (head != null && !callStarts())
						return application(head, begin, mode);
					if (!validName(name) && !known(name))
						throw new Failure(Error.INVALID_SYNTAX, begin, position);
					// A power written right after a user function name is rejected as ambiguous.
					if (take("^")) throw failure(Error.AMBIGUOUS_NOTATION);
					Node[] values = arguments();
					return node(Kind.USER_CALL, name, ATOM, begin, position, values);
				}

				/// <summary>
				/// Example: for a head whose inverse is set, a script of -1 switches the name to
				/// that inverse and drops the script. A script of 2 is kept, and the call is
				/// returned raised to it with a POWER-binding power.
				/// </summary>
				Node application(Head head, int begin, int mode) {
					// ^{-1} denotes an inverse function only when the head has one.
					Node inverse = take("^") ? script() : null;
					string name = head.spelling;
					if (inverse != null && negativeOne(inverse)) {
						if (head.inverse == null)
							throw new Failure(Error.AMBIGUOUS_NOTATION, inverse.start, inverse.end);
						name = head.inverse;
						inverse = null;
					}
					Node[] operands;
					if (callStarts()) operands = arguments();
					else {
						// Without a call parenthesis, only compact heads may take a bare operand;
						// other heads need a braced group. The bare operand is read at PRODUCT
						// level in COMPACT mode, keeping only the DIFFERENTIAL bit of mode.
						if (!head.compact && !peek().Equals("{")) throw failure(Error.INVALID_SYNTAX);
						enter();
						operands = new[] {peek().Equals("{")
							? requiredGroup() : binary(PRODUCT, COMPACT | mode & DIFFERENTIAL)};
						depth--;
					}
					if (name.Equals("Gamma") && operands.Length == 2) name = "GammaU";
					Node result = call(name, begin, operands);
					return inverse != null ? combine(new Op("^", POWER), result, inverse) : result;
				}

				/// <summary>
				/// A base subscript is required. Numeric bases 2 and 10 map to log2 and log10. Any
				/// other base, such as \log_{3} x, gives log(3, x) with the base first.
				/// </summary>
				Node logarithm(int begin, int mode) {
					if (!take("_")) throw new Failure(Error.AMBIGUOUS_NOTATION, begin, position);
					Node basis = script();
					enter();
					Node argument = callStarts()
						? group("(", ")", take("\\left")) : binary(PRODUCT, COMPACT | mode & DIFFERENTIAL);
					depth--;
					if (basis.kind == Kind.NUMBER && basis.text.Equals("2"))
						return call("log2", begin, argument);
					if (basis.kind == Kind.NUMBER && basis.text.Equals("10"))
						return call("log10", begin, argument);
					return call("log", begin, basis, argument);
				}

				/// <summary>
				/// Each fence here, except the dot, needs \right before its closer. A dot opener
				/// starts an evaluated derivative.
				/// </summary>
				Node scalable(int begin) {
					string opening = peek();
					switch (opening) {
						case "(": return group("(", ")", true);
						case "\\lfloor": return fenced(opening, "\\rfloor", "floor", true, begin);
						case "\\lceil": return fenced(opening, "\\rceil", "ceil", true, begin);
						case "\\lvert": return fenced(opening, "\\rvert", "abs", true, begin);
						case "|": return fenced(opening, "|", "abs", true, begin);
						case ".": return evaluatedDerivative(begin);
						default: throw failure(Error.INVALID_SYNTAX);
					}
				}

				Node fenced(string open, string close, string name, bool scalable, int begin) {
					need(open);
					enter();
					string previousBar = closingBar;
					closingBar = close;
					Node value = binary(LOGIC, NORMAL);
					closingBar = previousBar;
					if (scalable) need("\\right");
					need(close);
					depth--;
					return call(name, begin, value);
				}

				/// <summary>
				/// Reads _{i = from}^{to} body and returns call(name, index, from, to, body). The
				/// index symbol spans its declaration in the source.
				/// </summary>
				Node range(string name, int begin, int mode) {
					need("_");
					need("{");
					enter();
					int declaration = position;
					string variable = declarationName();
					Node index = node(Kind.SYMBOL, variable, ATOM, declaration, position);
					need("=");
					Node from = binary(LOGIC, NORMAL);
					need("}");
					need("^");
					Node to = script();
					Node body = binary(PRODUCT, mode & (COMPACT | DIFFERENTIAL));
					depth--;
					return call(name, begin, index, from, to, body);
				}

				/// <summary>
				/// Reads bounds, body and differential into int(body, x, a, b). A differential
				/// right after the bounds means an empty body and is rejected. After the body, a
				/// differential is required.
				/// </summary>
				Node integral(int begin, int mode) {
					need("_");
					enter();
					Node from = script();
					need("^");
					Node to = script();
					peek();
					if (differentialStarts()) throw failure(Error.INVALID_SYNTAX);
					Node body = binary(LOGIC, DIFFERENTIAL);
					if (!differentialStarts()) throw failure(Error.INVALID_SYNTAX);
					// The differential is consumed either as \mathrm with its font name or as one
					// raw d character, leaving the cursor on the variable.
					if (take("\\mathrm")) fontName(false);
					else position++;
					int declaration = position;
					string variable = declarationName();
					Node index = node(Kind.SYMBOL, variable, ATOM, declaration, position);
					depth--;
					return call("int", begin, body, index, from, to);
				}

				/// <summary>
				/// Probes without consuming input for d, \mathrm d or \mathrm{d}. That token must
				/// be followed by a name-start letter, \mathit, \mathrm or a Greek command. The
				/// position is always restored, so d+1 is simply not a differential.
				/// </summary>
				bool differentialStarts() {
					int saved = position;
					bool found = false;
					if (position<limit && source[position]=='d') { position++; found=true; }
					else if (startsAt(source,"\\mathrm",position) && control(position).Equals("\\mathrm")) {
						position+="\\mathrm".Length; argumentSpace();
						if (startsAt(source,"{d}",position)) { position+=3; found=true; }
						else if (position<limit && source[position]=='d') { position++; found=true; }
					}
					if (found) {
						string next = peek();
						found = (next.Length==1 && nameStart(next[0])) || next.Equals("\\mathit")
							|| next.Equals("\\mathrm") || greek(next)!=null;
					}
					position = saved;
					return found;
				}

				/// <summary>
				/// Example: \frac{d}{dx}(x^2) gives der(x^2, x), and \frac{d^2}{dx^2}(f) gives
				/// dern(f, 2, x). This path needs a d-order numerator, a product denominator whose
				/// first factor is d, and a following parenthesis or bracket. Anything else is a
				/// PRODUCT-binding division.
				/// </summary>
				Node fraction(int begin) {
					Node numerator = requiredGroup();
					Node denominator = requiredGroup();
					Node order = derivativeOrder(numerator);
					string next = peek();
					if (order!=null && denominator.kind==Kind.BINARY && denominator.text.Equals("*")
							&& differentialName(denominator.children[0]) && (next.Equals("(") || next.Equals("["))) {
						Node variable = denominator.children[1];
						Node bottomExponent = null;
						if (variable.kind==Kind.BINARY && variable.text.Equals("^")) {
							bottomExponent = variable.children[1];
							variable = variable.children[0];
						}
						if (!isName(variable) || !sameDerivativeOrder(order, bottomExponent))
							throw new Failure(Error.INVALID_SYNTAX, denominator.start, denominator.end);
						Node body = next.Equals("(") ? group("(", ")", false) : group("[", "]", false);
						if (order.kind!=Kind.NUMBER || !order.text.Equals("1") || bottomExponent!=null)
							return call("dern", begin, body, order, variable);
						return call("der", begin, body, variable);
					}
					return combine(new Op("/", PRODUCT), numerator, denominator);
				}

				/// <summary>
				/// Without a bottom exponent, the top must be the childless 1 made for a bare d.
				/// Otherwise, parallel stacks walk both trees, requiring equal text, binding and
				/// child count. Nodes with children must also share a kind, though CALL and
				/// USER_CALL match each other. Every 64 steps, cancellation is checked.
				/// </summary>
				bool sameDerivativeOrder(Node top, Node bottom) {
					if (bottom == null) return top.children.Length==0 && top.text.Equals("1");
					Stack<Node> tops = new Stack<Node>(), bottoms = new Stack<Node>();
					tops.Push(top); bottoms.Push(bottom);
					int steps = 0;
					while (tops.Count!=0) {
						if ((++steps & 63)==0 && mXparser.isCurrentCalculationCancelled())
							throw failure(Error.RESOURCE_LIMIT);
						Node x=tops.Pop(), y=bottoms.Pop();
						if (x==y) continue;
						if ((x.children.Length!=y.children.Length) || x.binding!=y.binding
								|| !x.text.Equals(y.text)) return false;
						if (x.children.Length!=0 && x.kind!=y.kind) {
							if (!((x.kind==Kind.CALL||x.kind==Kind.USER_CALL)
									&& (y.kind==Kind.CALL||y.kind==Kind.USER_CALL))) return false;
						}
						for (int i=x.children.Length-1; i>=0; i--) { tops.Push(x.children[i]); bottoms.Push(y.children[i]); }
					}
					return true;
				}

				/// <summary>
				/// Returns 1 for a bare d, the exponent for d^n, and null otherwise, which tells
				/// fraction to divide.
				/// </summary>
				Node derivativeOrder(Node node) {
					if (differentialName(node))
						return new Node(Kind.NUMBER, "1", ATOM,
							node.start, node.end, new Node[0]);
					if (node.kind==Kind.BINARY && node.text.Equals("^") && differentialName(node.children[0]))
						return node.children[1];
					return null;
				}

				bool differentialName(Node node) { return isName(node) && node.text.Equals("d"); }

				/// <summary>
				/// Reads \left. \frac{d}{dx}(f) \right|_{x = p} as der(f, x, p). Only a first-order
				/// der is accepted, and the subscript name must equal the differentiation variable.
				/// </summary>
				Node evaluatedDerivative(int begin) {
					need("."); need("\\frac");
					Node derivative = fraction(begin);
					if (derivative.kind!=Kind.CALL || !derivative.text.Equals("der"))
						throw new Failure(Error.INVALID_SYNTAX, derivative.start, derivative.end);
					need("\\right"); if (!take("\\rvert")) need("|");
					need("_"); need("{");
					if (!declarationName().Equals(derivative.children[1].text))
						throw failure(Error.INVALID_SYNTAX);
					need("=");
					enter();
					Node point = binary(LOGIC, NORMAL);
					need("}");
					depth--;
					return call("der", begin, derivative.children[0], derivative.children[1], point);
				}

				/// <summary>
				/// Example: x &amp; \text{if } x&gt;0 \\ 0 &amp; \text{otherwise} becomes
				/// if(x&gt;0, x, 0). A row whose value is \text{undefined} is accepted only when
				/// labelled otherwise, and it then leaves no default.
				/// </summary>
				Node cases(int begin) {
					if (!fontName(false).Equals("cases"))
						throw new Failure(Error.UNSUPPORTED_NOTATION, begin, position);
					enter();
					var arguments = new List<Node>();
					Node otherwise = null;
					do {
						bool explicitLabel = take("\\text");
						if (explicitLabel && !readLabel().Equals("undefined"))
							throw failure(Error.INVALID_SYNTAX);
						Node value = explicitLabel ? null : binary(LOGIC, NORMAL);
						need("&");
						string label = take("\\text") ? readLabel() : "";
						if (label.Equals("otherwise")) {
							// An otherwise row stops reading even before a following \\, and it
							// may not be the first row.
							if (arguments.Count == 0) throw failure(Error.INVALID_SYNTAX);
							otherwise = value;
							break;
						}
						if (explicitLabel || (label.Length!=0 && !label.Equals("if") && !label.Equals("else if")))
							throw failure(Error.INVALID_SYNTAX);
						// The condition is stored before its value, so arguments alternate
						// condition and value.
						arguments.Add(binary(LOGIC, NORMAL));
						arguments.Add(value);
					} while (take("\\\\"));
					need("\\end");
					if (!fontName(false).Equals("cases")) throw failure(Error.INVALID_SYNTAX);
					depth--;
					// LaTeX otherwise is a labelled default; undefined is explicit here.
					if (arguments.Count==2 && otherwise!=null)
						return call("if", begin, arguments[0], arguments[1], otherwise);
					// With more rows, a default becomes a final pair whose condition is the number
					// 1.
					if (otherwise!=null) {
						arguments.Add(node(Kind.NUMBER, "1", ATOM,
							otherwise.start, otherwise.start));
						arguments.Add(otherwise);
					}
					return call("iff", begin, arguments.ToArray());
				}

				/// <summary>
				/// Reads braced ASCII letters and spaces, trimmed, so \text{ else if } gives else
				/// if.
				/// </summary>
				string readLabel() {
					need("{"); int start=position;
					while (position<limit && (asciiLetter(source[position]) || space(source[position]))) position++;
					string label = slice(source,start,position).Trim();
					need("}"); return label;
				}

				/// <summary>
				/// Returns a bracketed unit name or null. Example: km/\mathrm{h}^{2} gives [km/h2].
				/// Suffixed forms need _US or _J, and speed forms need s after m, or h after km or
				/// mi.
				/// </summary>
				string compoundUnit(string name) {
					int saved=position;
					if (name.Equals("gal")||name.Equals("pint")||name.Equals("a")) {
						if (!take("_")) return null;
						string suffix=subscriptName();
						if (name.Equals("gal")&&suffix.Equals("US")) return "[gall]";
						if (name.Equals("pint")&&suffix.Equals("US")) return "[pint]";
						if (name.Equals("a")&&suffix.Equals("J")) return "[yearj]";
						position=saved; return null;
					}
					if (!name.Equals("m")&&!name.Equals("km")&&!name.Equals("mi")) return null;
					if (!take("/")||!take("\\mathrm")) { position=saved; return null; }
					string expected=fontName(false); if (name.Equals("m")? !expected.Equals("s"): !expected.Equals("h")) { position=saved; return null; }
					bool square=false;
					if (take("^")) { int before=position; argumentSpace(); bool braced=take("{");
						// If the exponent is not 2, the cursor returns to the ^ so that the power
						// is left for the caller.
						if (take("2")&&(!braced||take("}"))) square=true; else position=before-1; }
					if (name.Equals("m")) return square ? "[m/s2]" : "[m/s]";
					if (name.Equals("km")) return square ? "[km/h2]" : "[km/h]";
					return square ? "[mi/h2]" : "[mi/h]";
				}
			}

			/// <summary>
			/// Holds a head's call spelling, its ^{-1} inverse name (null when none), and whether
			/// it may take an operand without parentheses or braces.
			/// </summary>
			sealed class Head {
				internal readonly string spelling, inverse;
				internal readonly bool compact;
				internal Head(string spelling, string inverse, bool compact) {
					this.spelling=spelling; this.inverse=inverse; this.compact=compact;
				}
			}

			internal enum Error { INVALID_ARGUMENT, INVALID_SYNTAX, UNSUPPORTED_NOTATION,
				AMBIGUOUS_NOTATION, RESOURCE_LIMIT }
			enum Kind { NUMBER, SYMBOL, UPRIGHT, BRACKET, ATOM, CALL, USER_CALL, PREFIX, POSTFIX, BINARY }
		}
		enum Binding { TETRATION, POWER, FACTORIAL, PERCENT, REMAINDER, NEGATION, ROOT, POWER_SIGN,
			BIT_COMPLEMENT, PRODUCT, SUM, NOT_EQUAL, EQUAL, LESS, GREATER, LESS_EQUAL, GREATER_EQUAL,
			CONJUNCTION, DISJUNCTION, IMPLICATION, BIT_BINARY, NAN_COALESCE }
		internal enum Form { ATOM, CALL, PREFIX, POSTFIX, BINARY }
		enum Style { TEMPLATE, OPERATOR, LITERAL, DELIMITER, DIRECT_FUNCTION, NAMED_FUNCTION,
			CASES_IF, CASES_IFF, CONTINUED_FRACTION, LIST_SUM, LIST_PRODUCT, MEAN, LIST_AND,
			LIST_OR, RANGE, RANGE_SAMPLE, INTEGRAL, DERIVATIVE, NTH_DERIVATIVE, DIFFERENCE, SOLVE, NORMAL }
	}
}
