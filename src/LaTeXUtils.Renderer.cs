/*
 * LaTeX export renderer: the strength classes that the predicates of LaTeXUtils.cs return,
 * the rendering rule of every built-in keyword (makeRules), and the Renderer that writes a
 * reconstructed operator tree as LaTeX. The Renderer works through an explicit stack of texts and
 * pending visits instead of recursing, so very deep trees cannot exhaust the call stack. Every
 * construct the import side has a reader for is written in exactly the form that reader accepts,
 * so exporting and importing again gives an expression of the same value; calls without such a
 * reader are written \operatorname{name}\left(a, b\right).
 */
using System;
using System.Collections.Generic;
using System.Text;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser {
    internal sealed partial class LaTeXUtils {
        /// <summary>
        /// Strength classes of a node, equal to the importer's bindings so that every wrapping
        /// decision survives re-parsing: a higher class binds more tightly.
        /// </summary>
        private const int LOGICAL = 10;
        private const int RELATION = 20;
        private const int NOT = 21;
        private const int ADDITIVE = 30;
        private const int PRODUCT = 40;
        private const int SIGN = 50;
        private const int POWER = 60;
        private const int POSTFIX = 70;
        private const int ATOM = 80;
        /// <summary>
        /// Cap on the length of the written LaTeX, in characters.
        /// </summary>
        private const int MAX_LATEX = 4000000;

        /// <summary>
        /// The value is sign * 0.digits * 10^order; sign 0 is zero.
        /// </summary>
        private sealed partial class DecimalLiteral {
            internal readonly int sign;
            internal readonly int order;
            internal readonly string digits;
        }

        /// <summary>
        /// How one built-in keyword is written. text is the operator, function head or literal
        /// (null: written from the token), close the text written after the operand of a root, a
        /// square-root template or a fence. compact marks a function head that may take a bare
        /// operand (\sin x); atomicPresentation false marks a literal written in more than one
        /// piece, such as \mathrm{m}/\mathrm{s}.
        /// </summary>
        private sealed class Rule {
            internal readonly Style style;
            internal readonly bool atomicPresentation;
            internal readonly string text;
            internal readonly string close;
            internal readonly bool compact;
            /// <summary>
            /// single: a head that may take a bare operand, or a literal in one piece.
            /// </summary>
            internal Rule(Style style, string text, string close, bool single) {
                this.style = style;
                this.text = text;
                this.close = close;
                compact = single && (style == Style.DIRECT_FUNCTION || style == Style.NAMED_FUNCTION);
                atomicPresentation = single || style != Style.LITERAL;
            }
        }

        /// <summary>
        /// One pending job of the Renderer: write node, inside \left( \right) when wrap is set.
        /// forceCall asks for call parentheses instead of a bare function operand, because
        /// something follows that would join the operand. exponent, when not null, is the exponent
        /// of a function head (\sin^{2} x).
        /// </summary>
        private sealed class Visit {
            internal readonly Node node;
            internal readonly bool forceCall;
            internal readonly bool wrap;
            internal readonly Node exponent;
            internal Visit(Node node, bool forceCall, bool wrap, Node exponent) {
                this.node = node;
                this.forceCall = forceCall;
                this.wrap = wrap;
                this.exponent = exponent;
            }
        }

        private static long key(int type, int id) {
            return ((long) type << 32) | (uint) id;
        }

        /// <summary>
        /// Null for tokens without a rule: user-defined names and unknown names (types -1 and
        /// 101-104), whose ids index lists and must never get a rule.
        /// </summary>
        private static Rule rule(Token t) {
            return RULES.get(key(t.tokenTypeId, t.tokenId));
        }

        /// <summary>
        /// Every id of the keyword types 1-12 gets a rule: first the default style of its type,
        /// then the spelling table, whose runs name consecutive ids from a first id on. Only
        /// literals and constants are used, because RULES is set up before the other static
        /// fields of the class.
        /// </summary>
        private static FrozenMap<long, Rule> makeRules() {
            const Style OP = Style.OPERATOR, LIT = Style.LITERAL, DIR = Style.DIRECT_FUNCTION, NAM = Style.NAMED_FUNCTION;
            Dictionary<long, Rule> rules = new Dictionary<long, Rule>();
            (int type, int last, Style style)[] types = {
                (Operator.TYPE_ID, Operator.NAN_COALESCE_ID, OP), (BooleanOperator.TYPE_ID, BooleanOperator.NEG_ID, OP),
                (BinaryRelation.TYPE_ID, BinaryRelation.GEQ_ID, OP), (Function1Arg.TYPE_ID, Function1Arg.RND_CHI2_ID, Style.NORMAL),
                (Function2Arg.TYPE_ID, Function2Arg.RND_NORMAL_ID, Style.NORMAL), (Function3Arg.TYPE_ID, Function3Arg.QNT_NORMAL_ID, Style.NORMAL),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.NDIST_ID, Style.NORMAL), (CalculusOperator.TYPE_ID, CalculusOperator.BACKW_DIFF_ID, Style.NORMAL),
                (ConstantValue.TYPE_ID, ConstantValue.NAN_ID, LIT), (Unit.TYPE_ID, Unit.YOCTO_ID, LIT),
                (BitwiseOperator.TYPE_ID, BitwiseOperator.XNOR_ID, OP), (RandomVariable.TYPE_ID, RandomVariable.NORMAL_ID, LIT)
            };
            foreach (var t in types) {
                for (int id = 1; id <= t.last; id++) {
                    rules[key(t.type, id)] = new Rule(t.style, null, null, true);
                }
            }
            string[] none = new string[1];
            (int type, int first, Style style, string[] texts)[] table = {
                (Operator.TYPE_ID, Operator.PLUS_ID, OP, new[] { "+", "-", "\\cdot", "\\frac", "^", "!", "\\operatorname{rem}", "\\%",
                    "\\uparrow\\uparrow", "\\sqrt{", "\\sqrt[3]{", "\\sqrt{\\sqrt{", "\\left\\lfloor", "\\operatorname{first}_{\\ne \\mathrm{NaN}}" }),
                (BooleanOperator.TYPE_ID, BooleanOperator.AND_ID, OP, new[] { "\\land", "\\uparrow", "\\lor", "\\downarrow", "\\oplus",
                    "\\Rightarrow", "\\Leftarrow", "\\nRightarrow", "\\nLeftarrow", "\\Leftrightarrow", "\\neg" }),
                (BinaryRelation.TYPE_ID, BinaryRelation.EQ_ID, OP, new[] { "=", "\\ne", "<", ">", "\\le", "\\ge" }),
                (BitwiseOperator.TYPE_ID, BitwiseOperator.COMPL_ID, OP, new[] { "\\operatorname{bitNot}", "\\operatorname{bitAnd}",
                    "\\operatorname{bitXor}", "\\operatorname{bitOr}", "\\operatorname{shl}", "\\operatorname{ashr}", "\\operatorname{bitNand}",
                    "\\operatorname{bitNor}", "\\operatorname{bitXnor}" }),
                (Function1Arg.TYPE_ID, Function1Arg.SIN_ID, DIR, new[] { "\\sin", "\\cos", "\\tan", "\\cot", "\\sec", "\\csc", "\\arcsin", "\\arccos", "\\arctan" }),
                (Function1Arg.TYPE_ID, Function1Arg.ACTAN_ID, NAM, new[] { "arccot" }),
                (Function1Arg.TYPE_ID, Function1Arg.LN_ID, DIR, new[] { "\\ln", "\\log_{2}", "\\log_{10}" }),
                (Function1Arg.TYPE_ID, Function1Arg.EXP_ID, DIR, new[] { "\\exp" }),
                (Function1Arg.TYPE_ID, Function1Arg.SQRT_ID, Style.TEMPLATE, new[] { "\\sqrt{" }),
                (Function1Arg.TYPE_ID, Function1Arg.SINH_ID, DIR, new[] { "\\sinh", "\\cosh", "\\tanh", "\\coth" }),
                (Function1Arg.TYPE_ID, Function1Arg.SECH_ID, NAM, new[] { "sech", "csch" }),
                (Function1Arg.TYPE_ID, Function1Arg.ARSINH_ID, NAM, new[] { "arsinh", "arcosh", "artanh", "arcoth", "arsech", "arcsch" }),
                (Function1Arg.TYPE_ID, Function1Arg.GAUSS_ERF_ID, NAM, new[] { "erf", "erfc" }),
                (Function1Arg.TYPE_ID, Function1Arg.ARCSEC_ID, NAM, new[] { "arcsec", "arccsc" }),
                (Function1Arg.TYPE_ID, Function1Arg.GAMMA_ID, DIR, new[] { "\\Gamma" }),
                (Function2Arg.TYPE_ID, Function2Arg.LOG_ID, DIR, new[] { "\\log" }),
                (Function2Arg.TYPE_ID, Function2Arg.BINOM_COEFF_ID, Style.TEMPLATE, new[] { "\\binom" }),
                (Function2Arg.TYPE_ID, Function2Arg.INC_GAMMA_UPPER_ID, DIR, new[] { "\\Gamma" }),
                (Function2Arg.TYPE_ID, Function2Arg.ROOT_ID, Style.TEMPLATE, new[] { "\\sqrt" }),
                (Function3Arg.TYPE_ID, Function3Arg.IF_ID, Style.CASES_IF, none),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.IFF_ID, Style.CASES_IFF, none),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.MIN_ID, DIR, new[] { "\\min", "\\max" }),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.CONT_FRAC_ID, Style.CONTINUED_FRACTION, none),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.GCD_ID, DIR, new[] { "\\gcd" }),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.SUM_ID, Style.LIST_SUM, new[] { "+" }),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.PROD_ID, Style.LIST_PRODUCT, new[] { "\\cdot" }),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.AVG_ID, Style.MEAN, new[] { "+" }),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.OR_ID, Style.LIST_OR, new[] { "\\lor" }),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.AND_ID, Style.LIST_AND, new[] { "\\land" }),
                (CalculusOperator.TYPE_ID, CalculusOperator.SUM_ID, Style.RANGE, new[] { "\\sum" }),
                (CalculusOperator.TYPE_ID, CalculusOperator.INT_ID, Style.INTEGRAL, new[] { "\\int" }),
                (CalculusOperator.TYPE_ID, CalculusOperator.PROD_ID, Style.RANGE, new[] { "\\prod" }),
                (CalculusOperator.TYPE_ID, CalculusOperator.DER_ID, Style.DERIVATIVE, none),
                (CalculusOperator.TYPE_ID, CalculusOperator.DERN_ID, Style.NTH_DERIVATIVE, none),
                (CalculusOperator.TYPE_ID, CalculusOperator.AVG_ID, Style.RANGE_SAMPLE, new string[5]),
                (CalculusOperator.TYPE_ID, CalculusOperator.SOLVE_ID, Style.SOLVE, none),
                (CalculusOperator.TYPE_ID, CalculusOperator.FORW_DIFF_ID, Style.DIFFERENCE, new string[2]),
                (ConstantValue.TYPE_ID, ConstantValue.PI_ID, LIT, new[] { "\\pi", "e" }),
                (ConstantValue.TYPE_ID, ConstantValue.NAN_ID, LIT, new[] { "\\mathrm{NaN}" }),
                (Unit.TYPE_ID, Unit.GALLON_ID, LIT, new[] { "\\mathrm{gal}_{\\mathrm{US}}", "\\mathrm{pint}_{\\mathrm{US}}" }),
                (Unit.TYPE_ID, Unit.JULIAN_YEAR_ID, LIT, new[] { "\\mathrm{a}_{\\mathrm{J}}" }),
                (Unit.TYPE_ID, Unit.METRE_PER_SECOND_ID, LIT, new[] { "\\mathrm{m}/\\mathrm{s}", "\\mathrm{km}/\\mathrm{h}", "\\mathrm{mi}/\\mathrm{h}" }),
                (Unit.TYPE_ID, Unit.METRE_PER_SECOND2_ID, LIT, new[] { "\\mathrm{m}/\\mathrm{s}^{2}", "\\mathrm{km}/\\mathrm{h}^{2}", "\\mathrm{mi}/\\mathrm{h}^{2}" }),
                (Unit.TYPE_ID, Unit.MINUTE_ARC_ID, LIT, new[] { "\\mathrm{'}", "\\mathrm{''}", "\\mathrm{\\%}", "\\mathrm{‰}" })
            };
            foreach (var run in table) {
                for (int i = 0; i < run.texts.Length; i++) {
                    string text = run.texts[i];
                    if (run.style == NAM) {
                        text = "\\operatorname{" + text + "}";
                    }
                    // A text that opens groups, such as \sqrt{, closes them after the operand.
                    string close = text == null ? null : new string('}', text.Split('{').Length - text.Split('}').Length);
                    rules[key(run.type, run.first + i)] = new Rule(run.style, text, close, true);
                }
            }
            (int id, string open, string close)[] fences = {
                (Function1Arg.ABS_ID, "\\left|", "\\right|"), (Function1Arg.FLOOR_ID, "\\left\\lfloor", "\\right\\rfloor"),
                (Function1Arg.CEIL_ID, "\\left\\lceil", "\\right\\rceil")
            };
            foreach (var f in fences) {
                rules[key(Function1Arg.TYPE_ID, f.id)] = new Rule(Style.DELIMITER, f.open, f.close, true);
            }
            // Heads that always take call parentheses, and literals written in several pieces.
            (int type, int id)[] plain = {
                (Function1Arg.TYPE_ID, Function1Arg.GAMMA_ID), (Function2Arg.TYPE_ID, Function2Arg.INC_GAMMA_UPPER_ID),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.MIN_ID), (FunctionVariadic.TYPE_ID, FunctionVariadic.MAX_ID),
                (FunctionVariadic.TYPE_ID, FunctionVariadic.GCD_ID), (Unit.TYPE_ID, Unit.GALLON_ID), (Unit.TYPE_ID, Unit.PINT_ID),
                (Unit.TYPE_ID, Unit.JULIAN_YEAR_ID), (Unit.TYPE_ID, Unit.METRE_PER_SECOND_ID), (Unit.TYPE_ID, Unit.KILOMETRE_PER_HOUR_ID),
                (Unit.TYPE_ID, Unit.MILE_PER_HOUR_ID), (Unit.TYPE_ID, Unit.METRE_PER_SECOND2_ID), (Unit.TYPE_ID, Unit.KILOMETRE_PER_HOUR2_ID),
                (Unit.TYPE_ID, Unit.MILE_PER_HOUR2_ID)
            };
            foreach (var p in plain) {
                Rule r = rules[key(p.type, p.id)];
                rules[key(p.type, p.id)] = new Rule(r.style, r.text, r.close, false);
            }
            return new FrozenMap<long, Rule>(rules);
        }

        /// <summary>
        /// Writes a tree as LaTeX. The work stack holds texts and Visits; a Visit is expanded into
        /// its pieces in writing order, which are pushed in reverse so that the first pops first.
        /// </summary>
        private sealed class Renderer {
            private readonly Node root;
            private readonly StringBuilder output = new StringBuilder();
            private readonly List<object> work = new List<object>();

            internal Renderer(Node root) {
                this.root = root;
            }

            /// <summary>
            /// Polls cancellation every 64 steps; a cancelled export, like an oversized one, fails
            /// as a resource limit.
            /// </summary>
            internal string render() {
                work.Add(visit(root));
                int steps = 0;
                while (work.Count != 0) {
                    if ((++steps & 63) == 0 && mXparser.isCurrentCalculationCancelled()) {
                        throw resourceLimit(root.index, "export cancelled");
                    }
                    object item = removeLast(work);
                    string text = item as string;
                    if (text != null) {
                        append(text);
                    }
                    else {
                        expand((Visit) item);
                    }
                }
                return output.ToString();
            }

            /// <summary>
            /// A text starting with a letter is kept apart from a control word before it (\cdot x).
            /// </summary>
            private void append(string text) {
                if (text.Length == 0) {
                    return;
                }
                if (asciiLetter(text[0]) && endsControlWord(output)) {
                    output.Append(' ');
                }
                if (text.Length > MAX_LATEX - output.Length) {
                    throw resourceLimit(root.index, "output budget exceeded");
                }
                output.Append(text);
            }

            /// <summary>
            /// A signed operand right after +, - or \cdot is wrapped, so a+(-b) is never written
            /// a+-b.
            /// </summary>
            private void expand(Visit v) {
                Node n = presentation(v.node);
                bool wrap = v.wrap || signed(n) && afterArithmetic();
                List<object> parts = new List<object>();
                if (wrap) {
                    parts.Add("\\left(");
                }
                write(n, v.forceCall && !wrap, v.exponent, parts);
                if (wrap) {
                    parts.Add("\\right)");
                }
                for (int i = parts.Count - 1; i >= 0; i--) {
                    work.Add(parts[i]);
                }
            }

            private bool afterArithmetic() {
                int end = output.Length;
                while (end > 0 && output[end - 1] == ' ') {
                    end--;
                }
                return end > 0 && (output[end - 1] == '+' || output[end - 1] == '-' || end >= 5 && output.ToString(end - 5, 5).Equals("\\cdot"));
            }

            private void write(Node n, bool force, Node exponent, List<object> parts) {
                switch (n.form) {
                    case Form.ATOM:
                        parts.Add(atomText(n));
                        break;
                    case Form.PREFIX:
                        writePrefix(n, force, parts);
                        break;
                    case Form.POSTFIX:
                        // The operand is always followed by the operator, so a function in it
                        // takes call parentheses.
                        parts.Add(grouped(n.children[0], strength(n.children[0]) <= POSTFIX, true));
                        parts.Add(rule(n.token).text);
                        break;
                    case Form.BINARY:
                        writeBinary(n, force, parts);
                        break;
                    default:
                        writeCall(n, force, exponent, parts);
                        break;
                }
            }

            /// <summary>
            /// Numbers through number(); built-in bracketed keywords without a fixed text as
            /// \mathrm{name} ([gam] gives \mathrm{gam}); other names through name().
            /// </summary>
            private static string atomText(Node n) {
                if (n.token.isNumber()) {
                    return number(n);
                }
                Rule r = rule(n.token);
                string s = n.token.tokenStr;
                if (r != null && r.text != null) {
                    return r.text;
                }
                if (r != null && s.Length > 2 && s.StartsWith("[", StringComparison.Ordinal) && s.EndsWith("]", StringComparison.Ordinal)) {
                    return "\\mathrm{" + s.Substring(1, s.Length - 2).Replace("_", "\\_") + "}";
                }
                return name(s, false, n.index);
            }

            /// <summary>
            /// Roots: \sqrt{x}, \sqrt[3]{x}, \sqrt{\sqrt{x}}; bitNot: \operatorname{bitNot}\left(x\right);
            /// a sign over anything weaker than a product, or \neg over anything but an atom,
            /// wraps its operand.
            /// </summary>
            private void writePrefix(Node n, bool force, List<object> parts) {
                Node operand = n.children[0];
                Rule r = rule(n.token);
                if (n.token.isUnicodeRootOperator()) {
                    parts.Add(r.text);
                    parts.Add(visit(operand));
                    parts.Add(r.close);
                }
                else if (n.token.tokenTypeId == BitwiseOperator.TYPE_ID) {
                    callParts(r.text, n.children, parts);
                }
                else {
                    parts.Add(r.text);
                    parts.Add(grouped(operand, strength(operand) < (isSign(n.token) ? PRODUCT : ATOM), force));
                }
            }

            /// <summary>
            /// \frac{a}{b}; powers; integer division as \left\lfloor\frac{a}{b}\right\rfloor;
            /// tetration as a\uparrow\uparrow b; delimited operators as \operatorname heads over
            /// \left(a, b\right); 2x juxtaposed; the rest infix. A left operand is wrapped when
            /// weaker than the operator, or, for relations and logic, when equally strong with
            /// another operator; a right operand when not stronger. A left operand followed by
            /// an operator binding as tightly as a product takes call parentheses.
            /// </summary>
            private void writeBinary(Node n, bool force, List<object> parts) {
                Node left = n.children[0];
                Node right = n.children[1];
                Rule r = rule(n.token);
                if (@is(n, Operator.TYPE_ID, Operator.DIVIDE_ID) || @is(n, Operator.TYPE_ID, Operator.DIVIDE_QUOTIENT_ID)) {
                    parts.Add(@is(n, Operator.TYPE_ID, Operator.DIVIDE_ID) ? "\\frac{" : r.text + "\\frac{");
                    parts.Add(visit(left));
                    parts.Add("}{");
                    parts.Add(visit(right));
                    parts.Add(@is(n, Operator.TYPE_ID, Operator.DIVIDE_ID) ? "}" : "}\\right\\rfloor");
                }
                else if (@is(n, Operator.TYPE_ID, Operator.POWER_ID)) {
                    writePower(left, right, force, parts);
                }
                else if (@is(n, Operator.TYPE_ID, Operator.TETRATION_ID)) {
                    parts.Add(grouped(left, strength(left) < ATOM, true));
                    parts.Add(r.text);
                    parts.Add(grouped(right, strength(right) < ATOM, force));
                }
                else if (delimited(n)) {
                    callParts(r.text, n.children, parts);
                }
                else if (compactProduct(n)) {
                    parts.Add(visit(left));
                    parts.Add(visit(right));
                }
                else {
                    int p = strength(n);
                    Node l = presentation(left);
                    bool sameOperator = l.form == Form.BINARY && @is(l, n.token.tokenTypeId, n.token.tokenId);
                    parts.Add(grouped(left, strength(left) < p || p <= RELATION && strength(left) == p && !sameOperator, p >= PRODUCT));
                    parts.Add(r.text);
                    parts.Add(grouped(right, strength(right) <= p, force));
                }
            }

            /// <summary>
            /// f(x)^n of a one-argument compact head without a subscript is written \sin^{n} x when
            /// headExponent(n); otherwise base^{exponent}, the base grouped when
            /// powerBaseNeedsGrouping.
            /// </summary>
            private void writePower(Node left, Node right, bool force, List<object> parts) {
                Node head = presentation(left);
                Rule r = head.form == Form.CALL ? rule(head.token) : null;
                if (r != null && r.compact && head.token.tokenTypeId == Function1Arg.TYPE_ID && head.children.Count == 1 && r.text.IndexOf('_') < 0 && headExponent(right)) {
                    parts.Add(new Visit(head, force, false, right));
                    return;
                }
                parts.Add(grouped(left, powerBaseNeedsGrouping(left), true));
                parts.Add("^{");
                parts.Add(visit(right));
                parts.Add("}");
            }

            /// <summary>
            /// Dispatches on the rule's style; a call whose style has no reader, or whose
            /// arguments do not fit its layout, is written as \operatorname{name}\left(…\right).
            /// </summary>
            private void writeCall(Node n, bool force, Node exponent, List<object> parts) {
                Rule r = rule(n.token);
                if (r == null) {
                    // User functions, recursive arguments and unknown names: name() leaves a single
                    // letter bare, so the \operatorname that reads back as a call is added here.
                    string head = name(n.token.tokenStr, true, n.index);
                    callParts(head.StartsWith("\\operatorname", StringComparison.Ordinal) ? head : "\\operatorname{" + head + "}", n.children, parts);
                    return;
                }
                IList<Node> a = n.children;
                int count = a.Count;
                bool written;
                switch (r.style) {
                    case Style.DIRECT_FUNCTION:
                    case Style.NAMED_FUNCTION:
                        written = writeHead(n, r, force, exponent, parts);
                        break;
                    case Style.TEMPLATE:
                        written = writeTemplate(n, r, parts);
                        break;
                    case Style.DELIMITER:
                        written = count == 1;
                        if (written) {
                            parts.Add(r.text);
                            parts.Add(visit(a[0]));
                            parts.Add(r.close);
                        }
                        break;
                    case Style.CASES_IF:
                        written = count == 3;
                        if (written) {
                            parts.Add("\\begin{cases} ");
                            parts.Add(visit(a[1]));
                            parts.Add(" & \\text{if } ");
                            parts.Add(visit(a[0]));
                            parts.Add(" \\\\ ");
                            parts.Add(visit(a[2]));
                            parts.Add(" & \\text{otherwise} \\end{cases}");
                        }
                        break;
                    case Style.CASES_IFF:
                        written = count >= 2 && count % 2 == 0;
                        if (written) {
                            writeCases(a, parts);
                        }
                        break;
                    case Style.CONTINUED_FRACTION:
                        written = count >= 2;
                        if (written) {
                            for (int i = 0; i + 1 < count; i++) {
                                parts.Add(grouped(a[i], strength(a[i]) < ADDITIVE, false));
                                parts.Add("+\\frac{1}{");
                            }
                            parts.Add(visit(a[count - 1]));
                            parts.Add(new string('}', count - 1));
                        }
                        break;
                    case Style.LIST_SUM:
                    case Style.LIST_PRODUCT:
                    case Style.LIST_AND:
                    case Style.LIST_OR:
                        written = count >= 2;
                        if (written) {
                            writeList(a, r.text, strength(n), force, parts);
                        }
                        break;
                    case Style.MEAN:
                        written = count >= 1;
                        if (written) {
                            parts.Add("\\frac{");
                            writeList(a, r.text, ADDITIVE, false, parts);
                            parts.Add("}{" + count + "}");
                        }
                        break;
                    case Style.RANGE:
                        written = (count == 4 || count == 5 && literalValue(a[4])?.isOne() == true) && boundName(a[0]);
                        if (written) {
                            parts.Add(r.text + "_{" + name(a[0].token.tokenStr, false, a[0].index) + "=");
                            parts.Add(visit(a[1]));
                            parts.Add("}^{");
                            parts.Add(visit(a[2]));
                            parts.Add("} ");
                            parts.Add(grouped(a[3], strength(a[3]) < PRODUCT, force));
                        }
                        break;
                    case Style.INTEGRAL:
                        written = count == 4 && boundName(a[1]);
                        if (written) {
                            parts.Add("\\int_{");
                            parts.Add(visit(a[2]));
                            parts.Add("}^{");
                            parts.Add(visit(a[3]));
                            parts.Add("} ");
                            parts.Add(grouped(a[0], endsWithDifferentialLetter(a[0]), false));
                            parts.Add("\\,\\mathrm{d}" + name(a[1].token.tokenStr, false, a[1].index));
                        }
                        break;
                    case Style.DERIVATIVE:
                        written = (count == 2 || count == 3) && boundName(a[1]);
                        if (written) {
                            string variable = name(a[1].token.tokenStr, false, a[1].index);
                            parts.Add((count == 3 ? "\\left.\\frac{d}{d" : "\\frac{d}{d") + variable + "}(");
                            parts.Add(visit(a[0]));
                            parts.Add(")");
                            if (count == 3) {
                                parts.Add("\\right|_{" + variable + "=");
                                parts.Add(visit(a[2]));
                                parts.Add("}");
                            }
                        }
                        break;
                    case Style.NTH_DERIVATIVE:
                        written = count == 3 && boundName(a[2]);
                        if (written) {
                            // The order is written twice in the same way, as the reader compares both.
                            parts.Add("\\frac{d^{");
                            parts.Add(visit(a[1]));
                            parts.Add("}}{d" + name(a[2].token.tokenStr, false, a[2].index) + "^{");
                            parts.Add(visit(a[1]));
                            parts.Add("}}(");
                            parts.Add(visit(a[0]));
                            parts.Add(")");
                        }
                        break;
                    default:
                        written = false;
                        break;
                }
                if (!written) {
                    callParts("\\operatorname{" + n.token.tokenStr.Replace("_", "\\_") + "}", a, parts);
                }
            }

            /// <summary>
            /// \sin x when the single argument may stand bare and nothing joins it; otherwise
            /// \sin\left(x\right), or \operatorname{sech}{\left(x\right)} for a named head (a
            /// braced group keeps it a head). log(b, x) is \log_{b}, except for the bases 2 and 10,
            /// which would read back as log2 and log10.
            /// </summary>
            private bool writeHead(Node n, Rule r, bool force, Node exponent, List<object> parts) {
                IList<Node> arguments = n.children;
                int type = n.token.tokenTypeId;
                if (arguments.Count == 0 || type == Function1Arg.TYPE_ID && arguments.Count != 1 || type == Function2Arg.TYPE_ID && arguments.Count != 2) {
                    return false;
                }
                if (@is(n, Function2Arg.TYPE_ID, Function2Arg.LOG_ID)) {
                    Node basis = arguments[0];
                    if (basis.form == Form.ATOM && (basis.token.tokenStr.Equals("2") || basis.token.tokenStr.Equals("10"))) {
                        return false;
                    }
                    parts.Add("\\log_{");
                    parts.Add(visit(basis));
                    parts.Add("}");
                    arguments = new[] { arguments[1] };
                }
                else {
                    parts.Add(r.text);
                }
                if (exponent != null) {
                    parts.Add("^{");
                    parts.Add(visit(exponent));
                    parts.Add("}");
                }
                if (r.compact && arguments.Count == 1 && !force && bareArgument(arguments[0])) {
                    parts.Add(" ");
                    parts.Add(visit(arguments[0]));
                }
                else if (r.style == Style.NAMED_FUNCTION) {
                    parts.Add("{\\left(");
                    parts.Add(visit(arguments[0]));
                    parts.Add("\\right)}");
                }
                else {
                    callParts("", arguments, parts);
                }
                return true;
            }

            /// <summary>
            /// \sqrt{x}, \binom{n}{k}, and \sqrt[n]{x} for root(n, x), the degree braced unless it
            /// is an unsigned number or a name without brackets.
            /// </summary>
            private bool writeTemplate(Node n, Rule r, List<object> parts) {
                IList<Node> a = n.children;
                if (@is(n, Function1Arg.TYPE_ID, Function1Arg.SQRT_ID)) {
                    if (a.Count != 1) {
                        return false;
                    }
                    parts.Add(r.text);
                    parts.Add(visit(a[0]));
                    parts.Add(r.close);
                    return true;
                }
                if (a.Count != 2) {
                    return false;
                }
                bool root = @is(n, Function2Arg.TYPE_ID, Function2Arg.ROOT_ID);
                bool simple = unsignedNumber(a[0]) || identifier(a[0]) && !a[0].token.tokenStr.StartsWith("[", StringComparison.Ordinal);
                parts.Add(r.text + (root ? (simple ? "[" : "[{") : "{"));
                parts.Add(visit(a[0]));
                parts.Add(root ? (simple ? "]{" : "}]{") : "}{");
                parts.Add(visit(a[1]));
                parts.Add("}");
                return true;
            }

            /// <summary>
            /// iff(c1, v1, c2, v2, …): one row per pair, "if" then "else if"; a last pair after the
            /// first whose condition is the literal 1 becomes the "otherwise" row.
            /// </summary>
            private void writeCases(IList<Node> a, List<object> parts) {
                parts.Add("\\begin{cases} ");
                for (int i = 0; i < a.Count; i += 2) {
                    if (i > 0) {
                        parts.Add(" \\\\ ");
                    }
                    parts.Add(visit(a[i + 1]));
                    DecimalLiteral condition = literalValue(a[i]);
                    if (i > 0 && i + 2 == a.Count && condition != null && condition.isOne()) {
                        parts.Add(" & \\text{otherwise}");
                    }
                    else {
                        parts.Add(i == 0 ? " & \\text{if } " : " & \\text{else if } ");
                        parts.Add(visit(a[i]));
                    }
                }
                parts.Add(" \\end{cases}");
            }

            /// <summary>
            /// a op b op c for an operator of strength p: the first item is wrapped when weaker
            /// (logic: also when as strong), the others when not stronger; items followed by a
            /// product take call parentheses, the last inherits force.
            /// </summary>
            private static void writeList(IList<Node> items, string op, int p, bool force, List<object> parts) {
                for (int i = 0; i < items.Count; i++) {
                    if (i > 0) {
                        parts.Add(op);
                    }
                    int s = strength(items[i]);
                    bool last = i + 1 == items.Count;
                    parts.Add(grouped(items[i], s < p || s == p && (i > 0 || p == LOGICAL), last ? force : p >= PRODUCT));
                }
            }

            /// <summary>
            /// head\left(a, b\right); head may be empty.
            /// </summary>
            private static void callParts(string head, IList<Node> arguments, List<object> parts) {
                parts.Add(head + "\\left(");
                for (int i = 0; i < arguments.Count; i++) {
                    if (i > 0) {
                        parts.Add(", ");
                    }
                    parts.Add(visit(arguments[i]));
                }
                parts.Add("\\right)");
            }

            /// <summary>
            /// A bound variable the reader takes back: a name token without a rule and without
            /// brackets.
            /// </summary>
            private static bool boundName(Node n) {
                return n.form == Form.ATOM && identifier(n) && rule(n.token) == null && !n.token.tokenStr.StartsWith("[", StringComparison.Ordinal);
            }

            /// <summary>
            /// True when an integral body may end in the letter d written as a bare factor (d
            /// alone, or 2d), which the reader would take for the differential; the body is then
            /// wrapped. Follows the operand written last while it may be unwrapped.
            /// </summary>
            private static bool endsWithDifferentialLetter(Node n) {
                while (true) {
                    n = presentation(n);
                    if (compactProduct(n)) {
                        n = n.children[1];
                    }
                    Rule r = rule(n.token);
                    if (n.form == Form.ATOM) {
                        return r == null && n.token.tokenStr.Equals("d");
                    }
                    bool tail = n.form == Form.PREFIX && !n.token.isUnicodeRootOperator() && n.token.tokenTypeId != BitwiseOperator.TYPE_ID
                        || n.form == Form.BINARY && !delimited(n) && !@is(n, Operator.TYPE_ID, Operator.DIVIDE_ID) && !@is(n, Operator.TYPE_ID, Operator.POWER_ID)
                        || n.form == Form.CALL && r != null && (r.compact || r.style == Style.RANGE) && n.children.Count > 0;
                    if (!tail) {
                        return false;
                    }
                    n = n.children[n.children.Count - 1];
                }
            }
        }
    }
}
