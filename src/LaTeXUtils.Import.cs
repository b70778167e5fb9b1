/*
 * Holds the shared data types of the LaTeX converter and the import path that turns a LaTeX string
 * into an Expression, Argument, Constant or Function. Each import entry point checks its input,
 * lets a Parser build a tree of Node objects, flattens that tree into mXparser syntax with an
 * explicit stack in emit, then runs a lexical syntax check before attaching the caller's
 * definitions. Operator, function-head and bitwise spellings sit in read-only tables built once.
 * Spellings records names declared by the caller or by the formula, so they can override built-in
 * keywords. Size, node-count and depth limits raise Failure with RESOURCE_LIMIT.
 */
using System;
using System.Collections.Generic;
using System.Text;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser;

internal sealed partial class LaTeXUtils
{
    private sealed partial class DecimalLiteral
    {
        /// <summary>
        /// A sign of 0 marks the value zero, which compareTo treats as equal to any other zero
        /// whatever its order and digits.
        /// </summary>
        internal DecimalLiteral(int sign, int order, string digits)
        {
            this.sign = sign; this.order = order; this.digits = digits;
        }
        /// <summary>
        /// True when there are more digits than the order covers. For example, order 1 with digits
        /// "125" is fractional, while order 3 with the same digits is not. Zero is never
        /// fractional.
        /// </summary>
        internal bool fractional() { return sign != 0 && order < digits.Length; }
        /// <summary>
        /// Only the exact pair order 1 and digits "1" matches, so a padded form such as "10" with
        /// order 1 does not.
        /// </summary>
        internal bool isUnitMagnitude() { return sign != 0 && order == 1 && digits.Equals("1"); }
        internal bool isOne() { return sign > 0 && isUnitMagnitude(); }
        /// <summary>
        /// Orders by sign, then by order, then digit by digit, with the shorter digit string padded
        /// with '0'. Multiplying by sign reverses the result for negatives, so a larger magnitude
        /// sorts lower. For example, digits "5" and "50" at the same order compare equal, and with
        /// sign -1, order 2 sorts below order 1.
        /// </summary>
        internal int compareTo(DecimalLiteral other)
        {
            if (sign != other.sign) return sign.CompareTo(other.sign);
            if (sign == 0) return 0;
            if (order != other.order) return sign * order.CompareTo(other.order);
            for (int i = 0; i < Math.Max(digits.Length, other.digits.Length); i++)
            {
                char a = i < digits.Length ? digits[i] : '0';
                char b = i < other.digits.Length ? other.digits[i] : '0';
                if (a != b) return sign * a.CompareTo(b);
            }
            return 0;
        }
    }
    /// <summary>
    /// The children list is copied and wrapped read-only, so later changes to the list passed in do
    /// not reach the node.
    /// </summary>
    internal sealed class Node
    {
        internal readonly Token token;
        internal readonly int index;
        internal readonly Form form;
        internal readonly IList<Node> children;
        internal Node(Token token, int index, Form form, IList<Node> children)
        {
            this.token = token;
            this.index = index;
            this.form = form;
            this.children = new List<Node>(children).AsReadOnly();
        }
    }
    /// <summary>
    /// A list entry with previous and next links. Its node can be replaced in place, while version
    /// and removed mark entries that have changed or left the list.
    /// </summary>
    private sealed class Part
    {
        internal readonly Token token;
        internal readonly int index;
        internal Node node;
        internal Part previous, next;
        internal int version;
        internal bool removed;
        internal Part(Token token, int index, Node node)
        {
            this.token = token; this.index = index; this.node = node;
        }
    }
    /// <summary>
    /// Collects the parts, argument nodes and separator count that belong to one call or bracket
    /// level.
    /// </summary>
    private sealed class Scope
    {
        internal readonly Token call;
        internal readonly int index;
        internal readonly int level;
        internal readonly List<Part> parts = new List<Part>();
        internal readonly IList<Node> arguments = new List<Node>();
        internal int separators;
        internal Scope(Token call, int index, int level)
        { this.call = call; this.index = index; this.level = level; }
    }
    /// <summary>
    /// The message clamps a negative token index to 0, while the field keeps the raw value.
    /// </summary>
    internal sealed class ExportFailure : Exception
    {
        internal readonly int tokenIndex;
        internal readonly bool resourceLimit;
        internal ExportFailure(int tokenIndex, string reason, bool resourceLimit) :
            base("LaTeX export: " + reason + " (token " + Math.Max(tokenIndex, 0) + ")")
        { this.tokenIndex = tokenIndex; this.resourceLimit = resourceLimit; }
    }
    /// <summary>
    /// Copies the part's version when it is built, so a consumer can compare it with part.version
    /// later and tell whether the part has changed since the candidate was queued.
    /// </summary>
    private sealed class Candidate
    {
        internal readonly Part part;
        internal readonly int version;
        internal readonly Binding priority;
        internal Candidate(Part part, Binding priority)
        { this.part = part; this.version = part.version; this.priority = priority; }
    }
    /// <summary>
    /// Copies the dictionary on construction, so later changes to the source do not show through.
    /// The class constraint on V lets get return null for a missing key instead of throwing.
    /// </summary>
    private sealed class FrozenMap<K, V> where V : class
    {
        private readonly Dictionary<K, V> values;
        internal FrozenMap(Dictionary<K, V> values)
        { this.values = new Dictionary<K, V>(values); }
        internal bool containsKey(K key) { return values.ContainsKey(key); }
        internal IEnumerable<KeyValuePair<K, V>> entries() { return values; }
        internal V get(K key)
        {
            V value;
            return values.TryGetValue(key, out value) ? value : null;
        }
    }
    /// <summary>
    /// Binary min-heap over a List, ordered by the given comparison. The root is always the
    /// smallest candidate, and the children of slot i sit at 2i+1 and 2i+2.
    /// </summary>
    private sealed class CandidateQueue
    {
        private readonly Comparison<Candidate> comparison;
        private readonly List<Candidate> heap = new List<Candidate>();
        internal CandidateQueue(Comparison<Candidate> comparison)
        { this.comparison = comparison; }
        /// <summary>
        /// Sift-up: parents that are strictly greater move down into the hole until the new value
        /// fits. A value equal to its parent stops below it.
        /// </summary>
        internal void Add(Candidate value)
        {
            int insert = heap.Count;
            heap.Add(value);
            while (insert > 0)
            {
                int parent = (insert - 1) / 2;
                if (comparison(value, heap[parent]) >= 0) break;
                heap[insert] = heap[parent];
                insert = parent;
            }
            heap[insert] = value;
        }
        /// <summary>
        /// Removes the root, then sifts the former last element down from slot 0 into the smaller
        /// child's place. Returns null when the heap is empty.
        /// </summary>
        internal Candidate poll()
        {
            if (heap.Count == 0) return null;
            Candidate first = heap[0], last = heap[heap.Count - 1];
            heap.RemoveAt(heap.Count - 1);
            if (heap.Count == 0) return first;
            int index = 0;
            // Only slots below Count/2 have a child. For example, with 4 items left, slots 0 and 1
            // are checked.
            while (index < heap.Count / 2)
            {
                int child = 2 * index + 1;
                if (child + 1 < heap.Count && comparison(heap[child + 1], heap[child]) < 0)
                    child++;
                if (comparison(last, heap[child]) <= 0) break;
                heap[index] = heap[child];
                index = child;
            }
            heap[index] = last;
            return first;
        }
    }
    internal static partial class Import
    {
        /// <summary>
        /// Caps on input length in characters, on tree nodes, on parse depth, on emitted body
        /// length, on body nesting and on body tokens.
        /// </summary>
        private const int MAX_INPUT = 1000000;
        private const int MAX_NODES = 100000;
        private const int MAX_DEPTH = 128;
        private const int MAX_BODY = 4000000;
        private const int MAX_BODY_DEPTH = 256;
        private const int MAX_BODY_TOKENS = 100000;
        private const string LP = "(";
        private const string RP = ")";
        private const string COMMA = ",";
        /// <summary>
        /// Binding strengths. A higher value binds more tightly, and emit and groupChild compare
        /// them to decide where parentheses are needed.
        /// </summary>
        private const int BIT = 9;
        private const int LOGIC = 10;
        private const int RELATION = 20;
        private const int NOT = 21;
        private const int SUM = 30;
        private const int PRODUCT = 40;
        private const int SIGN = 50;
        private const int POWER = 60;
        private const int POSTFIX = 70;
        private const int ATOM = 80;
        private const int NORMAL = 0;
        private const int COMPACT = 1;
        private const int DIFFERENTIAL = 2;
        private const int DECLARATION = 4;
        /// <summary>
        /// offset and end give the offending character range. Both are -1 when the input itself was
        /// null.
        /// </summary>
        internal sealed class Failure : Exception
        {
            internal readonly Error code;
            internal readonly int offset, end;
            internal Failure(Error code, int offset, int end)
            { this.code = code; this.offset = offset; this.end = end; }
        }
        /// <summary>
        /// expandedNodes counts this node plus every node beneath it. A child reached through
        /// several parents is counted once per path, so the total limits the size of the emitted
        /// text.
        /// </summary>
        private sealed class Node
        {
            internal readonly Kind kind;
            internal readonly string text;
            internal readonly int binding, start, end;
            internal readonly Node[] children;
            internal readonly int expandedNodes;
            internal Node(Kind kind, string text, int binding, int start, int end, params Node[] children)
            {
                this.kind = kind; this.text = text; this.binding = binding;
                this.start = start; this.end = end; this.children = children;
                int count = 1;
                foreach (Node child in children)
                {
                    // Written as a subtraction so the sum cannot overflow. For example, with count
                    // 1 and a child of 99,999 the total reaches 100,000. A further child of 1 then
                    // fails, because 1 > 100,000 - 100,000.
                    if (child.expandedNodes > MAX_NODES - count)
                        throw new Failure(Error.RESOURCE_LIMIT, start, end);
                    count += child.expandedNodes;
                }
                expandedNodes = count;
            }
        }
        /// <summary>
        /// parameters is null unless the header declares a function. bracketed marks the constant
        /// form, and headerEnd ends the range that header errors report.
        /// </summary>
        private sealed class Declaration
        {
            internal readonly string name;
            internal readonly bool bracketed, variadic;
            internal readonly string[] parameters;
            internal readonly Node body;
            internal readonly int start, headerEnd;
            internal Declaration(string name, bool bracketed, bool variadic,
                string[] parameters, Node body, int start, int headerEnd)
            {
                this.name = name; this.bracketed = bracketed; this.variadic = variadic;
                this.parameters = parameters; this.body = body;
                this.start = start; this.headerEnd = headerEnd;
            }
        }
        private static class DefaultSpellings
        {
            /// <summary>
            /// The default keyword table, built once and shared by every Spellings instance.
            /// </summary>
            internal static readonly Dictionary<string, KeyWord> BY_NAME =
                byName(ExpressionUtils.getBaseKeyWordsList(false, true, true));
        }
        private sealed partial class Spellings
        {
            /// <summary>
            /// The built-in token configuration is read once, when the instance is created.
            /// </summary>
            private readonly mXparser.BuiltinTokensConfig config = mXparser.getBuiltinTokensConfig();
            private readonly HashSet<string> shadowed;
            private bool udf;
            private List<KeyWord> active;
            private Dictionary<string, KeyWord> activeByName;
            /// <summary>
            /// When overriding is turned off, shadowed is the shared EMPTY set and nothing is ever
            /// added to it. Otherwise every argument, function and constant name supplied by the
            /// caller is recorded.
            /// </summary>
            internal Spellings(PrimitiveElement[] definitions)
            {
                shadowed = config.overrideBuiltinTokens ? new HashSet<string>() : EMPTY;
                if (!config.overrideBuiltinTokens) return;
                foreach (PrimitiveElement element in definitions)
                {
                    Argument argument = element as Argument;
                    Function function = element as Function;
                    Constant constant = element as Constant;
                    if (argument != null) shadowed.Add(argument.getArgumentName());
                    else if (function != null) shadowed.Add(function.getFunctionName());
                    else if (constant != null) shadowed.Add(constant.getConstantName());
                }
            }
            /// <summary>
            /// Must run before the body is emitted. It switches keyword loading to UDF mode and
            /// drops the cached lists so load rebuilds them. When overriding is allowed, the
            /// function name and its parameter names also start shadowing built-ins.
            /// </summary>
            internal void function(string name, string[] parameters)
            {
                udf = true;
                active = null;
                activeByName = null;
                if (config.overrideBuiltinTokens)
                {
                    shadowed.Add(name);
                    shadowed.UnionWith(parameters);
                }
            }
            /// <summary>
            /// Builds the active keyword list from an empty Expression using the current UDF flag
            /// and config. The result is cached until function clears it.
            /// </summary>
            private void load()
            {
                if (active != null) return;
                Expression expression = new Expression("");
                expression.UDFExpression = udf;
                active = expression.getKeyWords("", config);
                activeByName = byName(active);
            }
            /// <summary>
            /// The default table answers first. The configured keywords are loaded only when the
            /// configuration reports token changes.
            /// </summary>
            internal bool known(string name)
            {
                if (DefaultSpellings.BY_NAME.ContainsKey(name)) return true;
                if (!config.hasTokenChanges()) return false;
                load();
                return activeByName.ContainsKey(name);
            }
        }
        /// <summary>
        /// Matches exactly one whole character, because the alternatives are single symbols
        /// anchored by \A and \z.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex UNICODE_NAME =
            new System.Text.RegularExpressions.Regex(
                "\\A(?:(α|β|γ|δ|ε|ζ|η|θ|ι|κ|λ|μ|ν|ξ|ο|π|ρ|ς|σ|τ|υ|φ|χ|ψ|ω|" +
                "Α|Β|Γ|Δ|Ε|Ζ|Η|Θ|Ι|Κ|Λ|Μ|Ν|Ξ|Ο|Π|Ρ|Σ|Τ|Υ|Φ|Χ|Ψ|Ω|" +
                "∑|∏|ℿ|∆|∇|∫|ℼ|ℇ|ⅇ|ℯ|∂))\\z");
        /// <summary>
        /// Parses, emits, checks the emitted text and only then adds the definitions. An empty
        /// formal set makes nonNull keep every non-null definition.
        /// </summary>
        internal static Expression expression(string latex, PrimitiveElement[] definitions)
        {
            Parser parser = input(latex, definitions);
            Node root = parser.formula();
            string source = emit(root, parser.spellings, parser.hasFactorial);
            Expression result = checkBody(new Expression(source), root);
            result.addDefinitions(nonNull(definitions, new HashSet<string>()));
            return result;
        }
        /// <summary>
        /// The declaration's shape sets the result type: parameters mean Function, a bracketed name
        /// means Constant, otherwise Argument. Passing typeof(PrimitiveElement) as expected accepts
        /// any of them.
        /// </summary>
        internal static T definition<T>(string latex, Type expected,
            PrimitiveElement[] definitions) where T : PrimitiveElement
        {
            Parser parser = input(latex, definitions);
            Declaration declaration = parser.declaration();
            Node body = declaration.body;
            Type actual = declaration.parameters != null ? typeof(Function) :
                declaration.bracketed ? typeof(Constant) : typeof(Argument);
            if (expected != typeof(PrimitiveElement) && expected != actual)
                throw new Failure(Error.INVALID_SYNTAX, declaration.start, declaration.headerEnd);
            // Removes the first and last characters before validating, so "[c]" is checked as "c".
            if (actual == typeof(Constant) &&
                !validName(slice(declaration.name, 1, declaration.name.Length - 1)))
                throw new Failure(Error.INVALID_SYNTAX, declaration.start, declaration.headerEnd);
            if (actual == typeof(Function))
                parser.spellings.function(declaration.name, declaration.parameters);
            string source = emit(body, parser.spellings, parser.hasFactorial);
            PrimitiveElement result;
            if (actual == typeof(Function))
            {
                // A variadic function is built from a header with a placeholder body. In both
                // branches the emitted source is then written into the body expression and
                // checked.
                Function function = declaration.variadic ?
                    new Function(declaration.name + "(...)=0") :
                    new Function(declaration.name, source, declaration.parameters);
                Expression bodyExpression = function.functionExpression;
                bodyExpression.setExpressionString(source);
                checkBody(bodyExpression, body);
                // Caller arguments whose names equal a parameter are dropped, so they do not clash
                // with the function's own parameters.
                function.addDefinitions(nonNull(definitions,
                    new HashSet<string>(declaration.parameters)));
                result = function;
            }
            else if (literal(body))
            {
                checkBody(new Expression(source), body);
                // A "[NaN]" body becomes double.NaN directly, and any other literal is parsed from
                // the emitted text, which keeps a leading sign.
                double number = body.text.Equals("[NaN]") ?
                    double.NaN : StringUtils.parseDecimalLiteral(source);
                if (actual == typeof(Constant))
                    result = new Constant(declaration.name, number);
                else
                    result = new Argument(declaration.name, number);
            }
            else
            {
                // A constant must have a literal body. Any computed body is rejected over the
                // body's range.
                if (actual == typeof(Constant))
                    throw new Failure(Error.INVALID_SYNTAX, body.start, body.end);
                Argument argument = new Argument(declaration.name, source);
                checkBody(argument.argumentExpression, body);
                argument.addDefinitions(nonNull(definitions, new HashSet<string>()));
                result = argument;
            }
            return (T)result;
        }
        private static Parser input(string latex, PrimitiveElement[] definitions)
        {
            if (latex == null || definitions == null)
                throw new Failure(Error.INVALID_ARGUMENT, -1, -1);
            // An input that is too long reports MAX_INPUT and the actual length as its range, not
            // a position in the text.
            if (latex.Length > MAX_INPUT)
                throw new Failure(Error.RESOURCE_LIMIT, MAX_INPUT, latex.Length);
            return new Parser(latex, definitions);
        }
        private static PrimitiveElement[] nonNull(PrimitiveElement[] definitions, HashSet<string> formals)
        {
            List<PrimitiveElement> retained = new List<PrimitiveElement>();
            foreach (PrimitiveElement element in definitions)
            {
                if (element == null) continue;
                Argument argument = element as Argument;
                if (argument == null || !formals.Contains(argument.getArgumentName()))
                    retained.Add(element);
            }
            return retained.ToArray();
        }
        /// <summary>
        /// Implied multiplication and automatic repair are turned off, so the emitted string must
        /// pass the lexical check exactly as written. Juxtaposition is therefore always written
        /// with an explicit operator.
        /// </summary>
        private static Expression checkBody(Expression expression, Node root)
        {
            expression.disableImpliedMultiplicationMode();
            expression.disableAttemptToFixExpStrMode();
            if (!expression.checkLexSyntax())
                throw new Failure(Error.INVALID_SYNTAX, root.start, root.end);
            return expression;
        }
        /// <summary>
        /// Accepts a bare number, a "[NaN]" atom or bracket, or a number under a single sign prefix
        /// such as -2.
        /// </summary>
        private static bool literal(Node root)
        {
            return root.kind == Kind.NUMBER ||
                ((root.kind == Kind.ATOM || root.kind == Kind.BRACKET) &&
                root.text.Equals("[NaN]")) ||
                root.kind == Kind.PREFIX && root.binding == SIGN &&
                root.children[0].kind == Kind.NUMBER;
        }
        /// <summary>
        /// When a spelling appears more than once, the first keyword in list order wins.
        /// </summary>
        private static Dictionary<string, KeyWord> byName(List<KeyWord> keywords)
        {
            Dictionary<string, KeyWord> names = new Dictionary<string, KeyWord>();
            foreach (KeyWord keyword in keywords)
                if (!names.ContainsKey(keyword.wordString)) names.Add(keyword.wordString, keyword);
            return names;
        }
        /// <summary>
        /// Alias spellings share one Op instance. The and-type operators bind at 12 and the or-type
        /// at 11, both between LOGIC and RELATION.
        /// </summary>
        private static FrozenMap<string, Op> operators()
        {
            Dictionary<string, Op> table = new Dictionary<string, Op>();
            table["+"] = new Op("+", SUM);
            table["-"] = new Op("-", SUM);
            table["*"] = new Op("*", PRODUCT);
            table["/"] = new Op("/", PRODUCT);
            table["\\cdot"] = new Op("*", PRODUCT);
            table["\\times"] = new Op("*", PRODUCT);
            table["="] = new Op("=", RELATION);
            table["<"] = new Op("<", RELATION);
            table[">"] = new Op(">", RELATION);
            table["\\ne"] = new Op("<>", RELATION);
            table["\\neq"] = table["\\ne"];
            table["\\le"] = new Op("<=", RELATION);
            table["\\leq"] = table["\\le"];
            table["\\ge"] = new Op(">=", RELATION);
            table["\\geq"] = table["\\ge"];
            table["\\land"] = new Op("&", 12);
            table["\\wedge"] = table["\\land"];
            table["\\lor"] = new Op("|", 11);
            table["\\vee"] = table["\\lor"];
            table["\\uparrow"] = new Op("~&", 12);
            table["\\downarrow"] = new Op("~|", 11);
            table["\\oplus"] = new Op("(+)", 11);
            table["\\Rightarrow"] = new Op("-->", LOGIC);
            table["\\Leftarrow"] = new Op("<--", LOGIC);
            table["\\nRightarrow"] = new Op("-/>", LOGIC);
            table["\\nLeftarrow"] = new Op("</-", LOGIC);
            table["\\Leftrightarrow"] = new Op("<->", LOGIC);
            return new FrozenMap<string, Op>(table);
        }
        private static readonly FrozenMap<string, Op> OPERATORS = operators();
        /// <summary>
        /// Used where two factors sit side by side, so they are emitted with an explicit "*".
        /// </summary>
        private static readonly Op IMPLICIT = new Op("*", PRODUCT);
        private static readonly FrozenMap<string, Head> HEADS = heads();
        private static readonly FrozenMap<string, string> BITS = bits();
        private static void emitText(Stack<Piece> stack, string text)
        { stack.Push(new Piece(null, text, false, 0)); }
        /// <summary>
        /// Decides whether a child is wrapped in parentheses. Call arguments never are. A
        /// lower-binding child always is. At equal binding, grouping applies to non-binary parents,
        /// to right operands, to both sides of a power, and to relation or logic operators whose
        /// texts differ. For example, a-(b-c) keeps its parentheses because the right child has
        /// equal binding, while (a-b)-c is written as a-b-c.
        /// </summary>
        private static bool groupChild(Node parent, Node child, int index)
        {
            if (parent.kind == Kind.CALL) return false;
            if (parent.kind == Kind.PREFIX && parent.binding == SIGN &&
                (child.binding == POWER || child.binding == POSTFIX)) return true;
            if (parent.kind == Kind.BINARY && parent.binding == PRODUCT && index == 1 &&
                child.kind == Kind.PREFIX && child.binding == SIGN) return true;
            if (parent.kind == Kind.PREFIX &&
                (parent.text.Equals("~") || parent.text.Equals("@~")) && child.binding < ATOM)
                return true;
            if (parent.kind == Kind.POSTFIX && child.binding == POSTFIX) return true;
            if (parent.kind == Kind.BINARY &&
                (parent.binding == RELATION || parent.binding == POWER) &&
                child.kind == Kind.POSTFIX) return true;
            if (parent.kind == Kind.BINARY && parent.binding < RELATION &&
                child.binding == RELATION) return true;
            return child.binding < parent.binding ||
                (child.binding == parent.binding && (parent.kind != Kind.BINARY || index == 1 ||
                parent.binding == POWER || parent.binding <= RELATION && !parent.text.Equals(child.text)));
        }
        /// <summary>
        /// Follows the rightmost operand while it would be written without parentheses, and reports
        /// whether the text written last would be a "!" postfix.
        /// </summary>
        private static bool endsWithUngroupedFactorial(Node node)
        {
            while (node.kind == Kind.BINARY || node.kind == Kind.PREFIX)
            {
                int last = node.children.Length - 1;
                Node child = node.children[last];
                if (child.binding == ATOM || groupChild(node, child, last)) return false;
                node = child;
            }
            return node.kind == Kind.POSTFIX && "!".Equals(node.text);
        }
        /// <summary>
        /// Flattens the tree without recursion. Work is pushed in reverse, because the stack is
        /// last-in first-out. A piece with no node is literal text to append, and a node piece is
        /// expanded into more pieces.
        /// </summary>
        private static string emit(Node root, Spellings spellings, bool hasFactorial)
        {
            StringBuilder result = new StringBuilder();
            Stack<Piece> work = new Stack<Piece>();
            work.Push(new Piece(root, null, false, 0));
            int emitted = 0, steps = 0;
            while (work.Count != 0)
            {
                // Cancellation is polled once every 64 steps.
                if ((++steps & 63) == 0 && mXparser.isCurrentCalculationCancelled())
                    throw new Failure(Error.RESOURCE_LIMIT, root.start, root.end);
                Piece current = work.Pop();
                if (current.node == null)
                {
                    // The text-piece count and the output length are capped, and the length test
                    // is written as a subtraction so it cannot overflow.
                    if (++emitted > MAX_BODY_TOKENS ||
                        current.text.Length > MAX_BODY - result.Length)
                        throw new Failure(Error.RESOURCE_LIMIT, root.start, root.end);
                    result.Append(current.text);
                    continue;
                }
                Node node = current.node;
                bool call = node.kind == Kind.CALL || node.kind == Kind.USER_CALL;
                bool grouped = current.grouped;
                // A sign written straight after '+' or '-' is wrapped, so a-(-b) keeps its
                // parentheses instead of running two signs together.
                if (!grouped && node.kind == Kind.PREFIX && node.binding == SIGN && result.Length > 0)
                {
                    char previous = result[result.Length - 1];
                    grouped = previous == '+' || previous == '-';
                }
                // Only parentheses and calls add depth, and that depth is inherited by every piece
                // pushed below.
                int depth = current.depth + (grouped ? 1 : 0) + (call ? 1 : 0);
                if (depth > MAX_BODY_DEPTH)
                    throw new Failure(Error.RESOURCE_LIMIT, node.start, node.end);
                if (grouped) emitText(work, RP);
                switch (node.kind)
                {
                    case Kind.CALL:
                    case Kind.USER_CALL:
                        // Pushed in the order ")", the arguments from last to first with commas
                        // between them, "(", then the name, so the output reads name(arg1,arg2).
                        // User calls keep their text unchanged, while built-in names go through
                        // spellings.
                        emitText(work, RP);
                        for (int i = node.children.Length - 1; i >= 0; i--)
                        {
                            work.Push(new Piece(node.children[i], null, false, depth));
                            if (i > 0) emitText(work, COMMA);
                        }
                        emitText(work, LP);
                        emitText(work, spellings == null || node.kind == Kind.USER_CALL ?
                            node.text : spellings.resolve(node));
                        break;
                    case Kind.BINARY:
                        work.Push(new Piece(node.children[1], null,
                            groupChild(node, node.children[1], 1), depth));
                        emitText(work, node.text);
                        Node left = node.children[0];
                        // Also wraps the left side of "=" when a factorial is present and the left
                        // side ends in an unwrapped "!", so "!" is never written directly before
                        // "=".
                        bool groupLeft = groupChild(node, left, 0) || hasFactorial &&
                            node.binding == RELATION && "=".Equals(node.text) &&
                            endsWithUngroupedFactorial(left);
                        work.Push(new Piece(left, null, groupLeft, depth));
                        break;
                    case Kind.PREFIX:
                        work.Push(new Piece(node.children[0], null,
                            groupChild(node, node.children[0], 0), depth));
                        emitText(work, node.text);
                        break;
                    // The operator text is pushed first so that it pops after the operand.
                    case Kind.POSTFIX:
                        emitText(work, node.text);
                        work.Push(new Piece(node.children[0], null,
                            groupChild(node, node.children[0], 0), depth));
                        break;
                    case Kind.ATOM:
                        emitText(work, spellings == null ? node.text : spellings.resolve(node)); break;
                    default: emitText(work, node.text); break;
                }
                if (grouped) emitText(work, LP);
            }
            return result.ToString();
        }
        /// <summary>
        /// Only the six ASCII whitespace characters count. Unicode spaces do not.
        /// </summary>
        private static bool space(char c)
        {
            return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f' || c == '\v';
        }
        private static bool digit(char c) { return StringUtils.is0To9Digit(c); }
        private static bool asciiLetter(char c)
        {
            return c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z';
        }
        private static bool asciiNameStart(char c) { return asciiLetter(c) || c == '_'; }
        private static bool namePart(char c) { return asciiNameStart(c) || digit(c); }
        /// <summary>
        /// The regex runs only for characters at or above 128.
        /// </summary>
        private static bool unicodeName(char c)
        {
            return c >= 128 && UNICODE_NAME.IsMatch(c.ToString());
        }
        private static bool nameStart(char c) { return asciiNameStart(c) || unicodeName(c); }
        private static bool numberStart(string token)
        {
            return token.Length == 1 && (digit(token[0]) || token.Equals("."));
        }
        /// <summary>
        /// An ASCII-led name continues with letters, digits or '_', while a non-ASCII name must be
        /// a single listed symbol. An empty name is invalid.
        /// </summary>
        private static bool validName(string name)
        {
            if (name.Length == 0) return false;
            char first = name[0];
            if (!asciiNameStart(first)) return name.Length == 1 && unicodeName(first);
            for (int i = 1; i < name.Length; i++)
                if (!namePart(name[i])) return false;
            return true;
        }
        private static string greek(string token) { return greekSymbol(token); }
        /// <summary>
        /// Matches only the exact tree of a "-" prefix over the number "1". Forms such as -1.0 or a
        /// bracketed -(1) do not match.
        /// </summary>
        private static bool negativeOne(Node value)
        {
            return value.kind == Kind.PREFIX && value.text.Equals("-") &&
                value.children[0].kind == Kind.NUMBER && value.children[0].text.Equals("1");
        }
        /// <summary>
        /// Each entry holds the mXparser name, a second name that is the matching inverse (asin for
        /// sin) or null, and a flag. The flag is true for the trigonometric, hyperbolic, error, ln,
        /// exp and inverse entries and false for min, max, gcd and Gamma.
        /// </summary>
        private static FrozenMap<string, Head> heads()
        {
            Dictionary<string, Head> table = new Dictionary<string, Head>();
            table["sin"] = new Head("sin", "asin", true);
            table["cos"] = new Head("cos", "acos", true);
            table["tan"] = new Head("tan", "atan", true);
            table["cot"] = new Head("ctan", "actan", true);
            table["sec"] = new Head("sec", "arcsec", true);
            table["csc"] = new Head("cosec", "arccsc", true);
            table["sinh"] = new Head("sinh", "asinh", true);
            table["cosh"] = new Head("cosh", "acosh", true);
            table["tanh"] = new Head("tanh", "atanh", true);
            table["coth"] = new Head("ctanh", "actanh", true);
            table["sech"] = new Head("sech", "asech", true);
            table["csch"] = new Head("csch", "acsch", true);
            table["erf"] = new Head("erf", "erfInv", true);
            table["erfc"] = new Head("erfc", "erfcInv", true);
            table["ln"] = new Head("ln", null, true);
            table["exp"] = new Head("exp", null, true);
            table["arcsin"] = new Head("asin", null, true);
            table["arccos"] = new Head("acos", null, true);
            table["arctan"] = new Head("atan", null, true);
            table["arccot"] = new Head("actan", null, true);
            table["arcsec"] = new Head("arcsec", null, true);
            table["arccsc"] = new Head("arccsc", null, true);
            table["arsinh"] = new Head("asinh", null, true);
            table["arcosh"] = new Head("acosh", null, true);
            table["artanh"] = new Head("atanh", null, true);
            table["arcoth"] = new Head("actanh", null, true);
            table["arsech"] = new Head("asech", null, true);
            table["arcsch"] = new Head("acsch", null, true);
            table["min"] = new Head("min", null, false);
            table["max"] = new Head("max", null, false);
            table["gcd"] = new Head("gcd", null, false);
            table["Gamma"] = new Head("Gamma", null, false);
            return new FrozenMap<string, Head>(table);
        }
        /// <summary>
        /// Maps the bitwise function names to the operator spellings that carry the '@' prefix.
        /// </summary>
        private static FrozenMap<string, string> bits()
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            table["bitNot"] = "@~";
            table["bitAnd"] = "@&";
            table["bitXor"] = "@^";
            table["bitOr"] = "@|";
            table["shl"] = "@<<";
            table["ashr"] = "@>>";
            table["bitNand"] = "@~&";
            table["bitNor"] = "@~|";
            table["bitXnor"] = "@~^";
            return new FrozenMap<string, string>(table);
        }
        /// <summary>
        /// end is exclusive, so slice("[c]", 1, 2) returns "c".
        /// </summary>
        private static string slice(string text, int begin, int end)
        {
            return text.Substring(begin, end - begin);
        }
        /// <summary>
        /// The bounds test runs first, so the ordinal comparison never reads past the end of text.
        /// A value that would overrun returns false.
        /// </summary>
        private static bool startsAt(string text, string value, int position)
        {
            return position <= text.Length - value.Length &&
                string.CompareOrdinal(text, position, value, 0, value.Length) == 0;
        }
    }
}
