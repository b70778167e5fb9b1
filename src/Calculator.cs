/*
 * The calculation engine. It turns the lexer's tokens of an expression into a tree once (cached
 * per token list), then evaluates the tree: operators by precedence, built-in functions through
 * mathcollection, if/iff lazily, user functions, recursive and dependent arguments as nested
 * expressions under the EvaluationContext, host extensions through calculateHostCallback, and
 * calculus operators by sampling their body, a nested expression in which the bound variable is
 * an argument, through EvaluationContext.calculateSample. Long flat operator chains are built and
 * evaluated without recursion per term.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using org.mariuszgromada.math.mxparser.mathcollection;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Evaluates the token list of an expression. One instance holds the state of one
    /// evaluation: the expression whose tokens run, the context and the cancel id.
    /// </summary>
    internal sealed class Calculator {
        /// <summary>
        /// Binary operator levels, tightest first; MULTIPLICATIVE is the operand level of a sign.
        /// </summary>
        private const int MULTIPLICATIVE = 9;
        /// <summary>
        /// Level of ??, the loosest binary operator. parseExpression(LOOSEST) therefore reads a
        /// whole expression: at the top, inside parentheses and for each argument of a call.
        /// </summary>
        private const int LOOSEST = 21;
        /// <summary>
        /// Trees are keyed by the token list object itself, by reference identity. A list's tree is
        /// built on its first calculation and dropped once the list is collected, and any new list
        /// gets a tree of its own.
        /// </summary>
        private static readonly ConditionalWeakTable<List<Token>, Node> TREES = new ConditionalWeakTable<List<Token>, Node>();

        private readonly Expression expression;
        private readonly EvaluationContext context;
        /// <summary>
        /// Handed to every nested calculation (dependent arguments, user functions, recursive
        /// arguments and calculus samples), so all of them answer the same cancel request.
        /// </summary>
        private readonly int cancelId;

        private Calculator(Expression expression, EvaluationContext context, int cancelId) {
            this.expression = expression;
            this.context = context;
            this.cancelId = cancelId;
        }

        /// <summary>
        /// Value of the tokens of expression (its cached initial tokens, left unchanged). Called by
        /// Expression.calculateCoreWithCancel inside enterExpression/leaveExpression. Throws
        /// OperationCanceledException on a cancel request.
        /// </summary>
        internal static double calculate(Expression expression, List<Token> tokens, EvaluationContext context, int cancelId) {
            // A cancel that was already requested stops the run before any tree is built or
            // evaluated.
            checkCancelled();
            // build runs only for a list that has no tree yet. A NaN tree for bad tokens is cached
            // like any other, so the same list gives NaN again without being parsed again.
            Node tree = TREES.GetValue(tokens, build);
            // The tree itself is shared, so everything tied to this run travels in this new
            // Calculator: the expression whose lists the token ids index, the context and the
            // cancel id.
            double value = tree.eval(new Calculator(expression, context, cancelId));
            // A cancel that a long built-in loop answered with a quiet NaN is reported here.
            checkCancelled();
            return value;
        }

        /// <summary>
        /// Called before and after each run and at each user-function and recursive-argument call,
        /// so a cancel surfaces as this exception at those points.
        /// </summary>
        private static void checkCancelled() {
            if (mXparser.isCurrentCalculationCancelled()) throw new OperationCanceledException();
        }

        /// <summary>
        /// The tree of a token list; a constant NaN when the tokens do not form an expression.
        /// </summary>
        private static Node build(List<Token> tokens) {
            // A FormatException from the parser gives a tree that is the constant NaN. This
            // happens when the tokens run out, a parenthesis or separator is missing, or a token
            // cannot start an operand. Tokens left over after a full expression, as in the list
            // for "1 )", give the same NaN tree. Other exceptions, such as the stack check's
            // InsufficientExecutionStackException, are not caught here.
            try {
                Parser parser = new Parser(tokens);
                Node tree = parser.parseExpression(LOOSEST);
                if (parser.peek() == null) return tree;
            } catch (FormatException) {
            }
            return new NumberNode(double.NaN);
        }

        /// <summary>
        /// peek returns null past the end, and null matches no type. So every loop that tests the
        /// next token this way stops at the end of the list.
        /// </summary>
        private static bool @is(Token token, int type, int id) {
            return token != null && token.tokenTypeId == type && token.tokenId == id;
        }
        private static bool isSign(Token token) {
            return @is(token, Operator.TYPE_ID, Operator.PLUS_ID) || @is(token, Operator.TYPE_ID, Operator.MINUS_ID);
        }
        /// <summary>
        /// A token that may open an operand as a prefix: a + or - sign, or any token that the lexer
        /// marks as a unary left operator. The parsers test this to switch to parseUnary where a
        /// plain operand is expected.
        /// </summary>
        private static bool isPrefix(Token token) {
            return token != null && (isSign(token) || token.isUnaryLeftOperator());
        }

        /// <summary>
        /// Level of a binary operator from MULTIPLICATIVE (9) to LOOSEST (21); -1 for any other
        /// token. Remainder, power and tetration bind tighter and are parsed apart.
        /// </summary>
        private static int binaryLevel(Token token) {
            // Smaller numbers bind tighter. In "a + b = c", + has level 10 and = has level 12, so
            // the sum becomes the left operand of the equality. Tokens that are not binary
            // operators here give -1, which ends any chain.
            if (token == null) return -1;
            int id = token.tokenId;
            switch (token.tokenTypeId) {
                case Operator.TYPE_ID:
                    if (id == Operator.MULTIPLY_ID || id == Operator.DIVIDE_ID || id == Operator.DIVIDE_QUOTIENT_ID) return MULTIPLICATIVE;
                    if (id == Operator.PLUS_ID || id == Operator.MINUS_ID) return 10;
                    return id == Operator.NAN_COALESCE_ID ? LOOSEST : -1;
                case BinaryRelation.TYPE_ID:
                    // Each relation has a level of its own: != (11) binds tighter than = (12),
                    // then come <, > and <=, and every other relation shares 16.
                    switch (id) {
                        case BinaryRelation.NEQ_ID: return 11;
                        case BinaryRelation.EQ_ID: return 12;
                        case BinaryRelation.LT_ID: return 13;
                        case BinaryRelation.GT_ID: return 14;
                        case BinaryRelation.LEQ_ID: return 15;
                        default: return 16;
                    }
                case BooleanOperator.TYPE_ID:
                    // Unary negation is excluded with -1. AND and NAND share 17, OR, NOR and XOR
                    // share 18, and every other boolean operator shares 19.
                    if (id == BooleanOperator.AND_ID || id == BooleanOperator.NAND_ID) return 17;
                    if (id == BooleanOperator.OR_ID || id == BooleanOperator.NOR_ID || id == BooleanOperator.XOR_ID) return 18;
                    return id == BooleanOperator.NEG_ID ? -1 : 19;
                case BitwiseOperator.TYPE_ID:
                    // All bitwise binary operators share level 20. The complement is a prefix, so
                    // it gets -1.
                    return id == BitwiseOperator.COMPL_ID ? -1 : 20;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Recursive descent over the tokens. A sign where an operand is expected takes the
        /// multiplicative chain after it (after ^ only the exponent's remainder (#) chain), the
        /// other prefix operators take a remainder (#) chain, postfix ! and % apply in turn, and a
        /// power may follow a postfix result.
        /// </summary>
        private sealed class Parser {
            private readonly List<Token> tokens;
            /// <summary>
            /// Index of the next token to read. It only moves forward, except for the single step
            /// back in parsePrimary. parseCalculus and postfixBeforePower look ahead without moving
            /// it.
            /// </summary>
            private int position;

            internal Parser(List<Token> tokens) {
                this.tokens = tokens;
            }
            internal Token peek() {
                return position < tokens.Count ? tokens[position] : null;
            }
            private Token next() {
                // Running out of tokens while an operand or a closing token is still needed, as in
                // "2 +", throws the FormatException that build turns into a NaN tree.
                if (position >= tokens.Count) throw new FormatException();
                return tokens[position++];
            }

            /// <summary>
            /// Binary operators of level maxLevel or tighter; each level becomes one n-ary chain.
            /// </summary>
            internal Node parseExpression(int maxLevel) {
                // Precedence climbing. Within a chain, each operand after the first is parsed at
                // level - 1, so it absorbs only tighter operators. The loop then repeats for each
                // looser level, up to maxLevel, that follows.
                Node left = parseUnary();
                while (true) {
                    int level = binaryLevel(peek());
                    if (level < 0 || level > maxLevel) return left;
                    List<Node> operands = new List<Node> { left };
                    List<Token> operators = new List<Token>();
                    // Consecutive operators of one level collect into one chain instead of nested
                    // nodes. Trace of "1+2*3-4" at LOOSEST: operand 1; + opens a level-10 chain;
                    // parseExpression(9) returns the chain 2*3 and stops at -, which has the same
                    // level and joins; then 4. The result is one chain [1, 2*3, 4] with [+, -].
                    while (binaryLevel(peek()) == level) {
                        operators.Add(next());
                        operands.Add(parseExpression(level - 1));
                    }
                    // When a looser operator follows, the finished chain becomes its first
                    // operand. In "1+2 = 3" the chain 1+2 is the left side of a level-12 chain.
                    left = new ChainNode(operands.ToArray(), operators.ToArray(), false);
                }
            }
            private Node parseUnary() {
                // Every parse level passes through here or through parsePrimary. On very deep
                // nesting, such as thousands of opening parentheses, this throws
                // InsufficientExecutionStackException instead of overflowing the stack, and build
                // lets that exception through.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                Token token = peek();
                // A sign covers the whole product after it. "-2*3+1" is (-(2*3)) + 1, and "-2^2"
                // is -(2^2) = -4. A leading + is dropped and makes no node.
                if (isSign(token)) {
                    next();
                    Node operand = parseExpression(MULTIPLICATIVE);
                    return token.tokenId == Operator.MINUS_ID ? new UnaryNode(token, operand) : operand;
                }
                // Other prefix operators bind tighter than *. They take only the remainder chain
                // after them, so such an operator before a*b applies to a alone.
                if (token != null && token.isUnaryLeftOperator()) {
                    next();
                    return new UnaryNode(token, parseRemainder());
                }
                return parseRemainder();
            }
            private Node parseRemainder() {
                Node left = parsePostfix();
                // Without a # the postfix result is returned alone, so a single operand makes no
                // chain node.
                if (!@is(peek(), Operator.TYPE_ID, Operator.MOD_ID)) return left;
                List<Node> operands = new List<Node> { left };
                List<Token> operators = new List<Token>();
                while (@is(peek(), Operator.TYPE_ID, Operator.MOD_ID)) {
                    operators.Add(next());
                    // An operand after # that starts with a prefix goes through parseUnary, where
                    // a sign takes a multiplicative chain. So "5 # -2*3" is 5 # (-(2*3)).
                    operands.Add(isPrefix(peek()) ? parseUnary() : parsePostfix());
                }
                return new ChainNode(operands.ToArray(), operators.ToArray(), false);
            }
            private Node parsePostfix() {
                // Postfix ! and % apply to the whole power chain before them. "2^3!" is (2^3)!
                // because no ^ follows the !.
                Node value = parseRight(null, Operator.POWER_ID);
                bool postfix = false;
                while (true) {
                    Token token = peek();
                    if (token != null && token.isUnaryRightOperator()) {
                        value = new UnaryNode(next(), value);
                        postfix = true;
                    } else if (postfix && (@is(token, Operator.TYPE_ID, Operator.POWER_ID) || @is(token, Operator.TYPE_ID, Operator.TETRATION_ID))) {
                        // A ^ or ^^ right after postfix operators continues with the postfix
                        // result as its base. The inner call reads a ^^ chain from that base and
                        // the outer call a ^ chain. So "3!^2" is (3!)^2 and "3!^^2^2" is
                        // (3!^^2)^2.
                        value = parseRight(parseRight(value, Operator.TETRATION_ID), Operator.POWER_ID);
                        postfix = false;
                    } else {
                        return value;
                    }
                }
            }
            /// <summary>
            /// A right-associative chain of ^ (operands: ^^ chains) or ^^ (operands: primaries),
            /// starting with first when it is given.
            /// </summary>
            private Node parseRight(Node first, int operatorId) {
                bool power = operatorId == Operator.POWER_ID;
                // A first operand is given only by parsePostfix, after a postfix operator.
                // Otherwise a ^ chain starts with a ^^ chain and a ^^ chain starts with a primary,
                // which makes ^^ bind tighter than ^.
                List<Node> operands = new List<Node> { first ?? (power ? parseRight(null, Operator.TETRATION_ID) : parsePrimary()) };
                List<Token> operators = new List<Token>();
                while (@is(peek(), Operator.TYPE_ID, operatorId)) {
                    operators.Add(next());
                    Token token = peek();
                    // A sign after ^ takes the exponent's remainder chain and ends the chain.
                    // "2^-3^2" is 2^(-(3^2)), and in "2^-3*4" the * applies to the whole power.
                    if (power && isSign(token)) {
                        next();
                        Node exponent = parseRemainder();
                        operands.Add(token.tokenId == Operator.MINUS_ID ? new UnaryNode(token, exponent) : exponent);
                        break;
                    }
                    // Any other prefix after ^ or ^^ takes its operand through parseUnary and
                    // likewise ends the chain.
                    if (isPrefix(token)) {
                        operands.Add(parseUnary());
                        break;
                    }
                    // Unsigned exponents continue the chain. ChainNode folds it from the right, so
                    // "2^3^2" is 2^(3^2) = 512.
                    operands.Add(power ? postfixBeforePower(parseRight(null, Operator.TETRATION_ID)) : parsePrimary());
                }
                // A single operand is returned as it is, so a plain number makes no chain node.
                return operators.Count == 0 ? operands[0] : new ChainNode(operands.ToArray(), operators.ToArray(), true);
            }
            /// <summary>
            /// The exponent with the postfix operators after it when a ^ follows them, as in
            /// a^b!^c, which is a^((b!)^c); otherwise the exponent alone, as in a^b!, which is (a^b)!.
            /// </summary>
            private Node postfixBeforePower(Node exponent) {
                int end = position;
                while (end < tokens.Count && tokens[end].isUnaryRightOperator()) end++;
                // The run of postfix operators is only scanned, not consumed, unless it ends
                // directly before a ^. A run that reaches the end of the tokens, or stops before
                // any other token, is left for parsePostfix.
                if (end == position || end == tokens.Count || !@is(tokens[end], Operator.TYPE_ID, Operator.POWER_ID)) return exponent;
                while (position < end) exponent = new UnaryNode(next(), exponent);
                return exponent;
            }
            private Node parsePrimary() {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                Token token = next();
                // A prefix reached here is handed back, as with a unary left operator followed by
                // -4. The position steps back so that parseUnary reads the sign again, and the
                // operator gets -(4) as its operand.
                if (isPrefix(token)) {
                    position--;
                    return parseUnary();
                }
                if (token.isLeftParenthesis()) {
                    // Parentheses restart at the loosest level. A missing closing parenthesis, or
                    // running out of tokens, throws FormatException.
                    Node inner = parseExpression(LOOSEST);
                    if (!next().isRightParenthesis()) throw new FormatException();
                    return inner;
                }
                switch (token.tokenTypeId) {
                    case ParserSymbol.NUMBER_TYPE_ID:
                        // A number's value is fixed in the tree when the tree is built.
                        return new NumberNode(token.tokenValue);
                    case ConstantValue.TYPE_ID:
                        // [npar] depends on the running call's variadic parameters, so it is read
                        // at evaluation time. Every other built-in constant, like each unit below,
                        // is stored as a fixed number.
                        return token.tokenId == ConstantValue.NPAR_ID ? new ValueNode(token) : new NumberNode(ConstantValue.getValue(token.tokenId));
                    case Unit.TYPE_ID:
                        return new NumberNode(Unit.getValue(token.tokenId));
                    case RandomVariable.TYPE_ID:
                    case Argument.TYPE_ID:
                    case Constant.TYPE_ID:
                        // Arguments, user constants and random variables can change between runs,
                        // so only their type and id go into a ValueNode.
                        return new ValueNode(token);
                    case CalculusOperator.TYPE_ID:
                        return parseCalculus(token);
                    case Token.NOT_MATCHED:
                        // An unknown name followed by parentheses still has its argument list
                        // parsed, so those tokens are consumed. Its CallNode then yields NaN
                        // without evaluating them. An unknown name on its own is NaN.
                        if (token.looksLike == Token.LOOKS_LIKE_FUNCTION) return new CallNode(token, parseArguments(-1, -1, null));
                        return new NumberNode(double.NaN);
                    default:
                        // Tokens that Expression.isCallHead accepts get an argument list and a
                        // CallNode. Any other token here, such as a stray separator or right
                        // parenthesis, throws FormatException.
                        if (Expression.isCallHead(token)) return new CallNode(token, parseArguments(-1, -1, null));
                        throw new FormatException();
                }
            }
            /// <summary>
            /// "(a1, a2, ...)" or "()". The argument at variableIndex is the single name token of a
            /// calculus operator and gives a null entry; the one at bodyIndex is skipped too, its
            /// text written into body[0].
            /// </summary>
            private Node[] parseArguments(int variableIndex, int bodyIndex, string[] body) {
                if (!next().isLeftParenthesis()) throw new FormatException();
                List<Node> arguments = new List<Node>();
                // An empty list "()" gives no argument nodes.
                if (peek() != null && peek().isRightParenthesis()) {
                    next();
                    return arguments.ToArray();
                }
                while (true) {
                    int index = arguments.Count;
                    // Only one token is read for the variable slot. parseCalculus has already
                    // taken that token as the variable.
                    if (index == variableIndex) {
                        next();
                        arguments.Add(null);
                    } else if (index == bodyIndex) {
                        int start = position;
                        // The body is parsed only to find where it ends and to reject a malformed
                        // body. The node is discarded and the tokens' strings are joined with
                        // single spaces, so the tokens x, ^ and 2 become "x ^ 2".
                        parseExpression(LOOSEST);
                        List<string> text = new List<string>();
                        for (int i = start; i < position; i++) text.Add(tokens[i].tokenStr);
                        body[0] = string.Join(" ", text);
                        arguments.Add(null);
                    } else {
                        // In a plain call both indexes are -1, which no argument count reaches, so
                        // every argument is parsed into a node here.
                        arguments.Add(parseExpression(LOOSEST));
                    }
                    // After each argument, a right parenthesis ends the list and a separator
                    // starts the next argument. Anything else throws FormatException.
                    Token token = next();
                    if (token.isRightParenthesis()) return arguments.ToArray();
                    if (!token.isParameterSeparator()) throw new FormatException();
                }
            }
            /// <summary>
            /// A calculus operator: its variable is the name at the operator's variable position,
            /// an argument of the expression or a new argument of the body only.
            /// </summary>
            private Node parseCalculus(Token head) {
                int id = head.tokenId;
                // Iterated operators take (variable, from, to, body[, step]), so the variable is
                // at 0 and the body at 3. The other operators take the body first, with the
                // variable at 1. For the n-th derivative the variable is at 2, and the second
                // argument goes to Calculus.nthDerivative.
                bool iterated = id == CalculusOperator.SUM_ID || id == CalculusOperator.PROD_ID || id >= CalculusOperator.AVG_ID && id <= CalculusOperator.MAX_ID;
                int variableIndex = iterated ? 0 : id == CalculusOperator.DERN_ID ? 2 : 1;
                int bodyIndex = iterated ? 3 : 0;
                Token variable = null;
                int depth = 0, argument = 0;
                // Looks ahead from the opening parenthesis without consuming anything. depth
                // counts parentheses, and separators count only at depth 1. The first token in the
                // variable's slot at depth 1 is taken, and the scan stops at the matching right
                // parenthesis.
                for (int i = position; i < tokens.Count && variable == null; i++) {
                    Token token = tokens[i];
                    if (token.isLeftParenthesis()) {
                        depth++;
                    } else if (token.isRightParenthesis()) {
                        if (--depth == 0) break;
                    } else if (depth == 1) {
                        if (token.isParameterSeparator()) argument++;
                        else if (argument == variableIndex) variable = token;
                    }
                }
                // When there are too few arguments to reach the variable's slot, this throws
                // FormatException, so the tree of the whole expression is NaN.
                if (variable == null) throw new FormatException();
                string[] body = new string[1];
                Node[] arguments = parseArguments(variableIndex, bodyIndex, body);
                // The variable token is either an argument of the expression or an unmatched name.
                // CalculusNode.create tells them apart by the token's type.
                return new CalculusNode(id, arguments, bodyIndex, body[0], variable);
            }
        }

        /// <summary>
        /// A node of the tree; nodes hold no state of a run, so one tree serves every evaluation.
        /// </summary>
        private abstract class Node {
            /// <summary>
            /// The Calculator passed in carries the run's expression, context and cancel id, which
            /// the nodes read instead of holding them.
            /// </summary>
            internal abstract double eval(Calculator c);
        }
        private sealed class NumberNode : Node {
            private readonly double value;
            internal NumberNode(double value) {
                this.value = value;
            }
            internal override double eval(Calculator c) { return value; }
        }
        /// <summary>
        /// An argument, a user constant, a random variable or [npar], read at evaluation time.
        /// </summary>
        private sealed class ValueNode : Node {
            /// <summary>
            /// Only the type and id are kept. At each evaluation the id indexes the running
            /// expression's argumentsList or constantsList.
            /// </summary>
            private readonly int type, id;
            internal ValueNode(Token token) {
                type = token.tokenTypeId;
                id = token.tokenId;
            }
            internal override double eval(Calculator c) {
                switch (type) {
                    // Read through argumentValue, so dependent and extended arguments are
                    // recalculated on every read.
                    case Argument.TYPE_ID: return c.argumentValue(c.expression.argumentsList[id]);
                    case Constant.TYPE_ID: return c.expression.constantsList[id].getConstantValue();
                    // The number of variadic parameters of the running user-function call.
                    case ConstantValue.TYPE_ID: return c.expression.variadicParameters.Length;
                    // Any other type is a random variable, which draws a fresh value at each
                    // evaluation.
                    default: return randomVariable(id);
                }
            }
        }
        private sealed class UnaryNode : Node {
            private readonly Token op;
            private readonly Node operand;
            internal UnaryNode(Token op, Node operand) {
                this.op = op;
                this.operand = operand;
            }
            internal override double eval(Calculator c) {
                // Evaluation recurses as deep as the tree. This check turns a tree that is too
                // deep into InsufficientExecutionStackException rather than a stack overflow.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                double x = operand.eval(c);
                // Boolean and bitwise unary nodes are told apart by type alone. binaryLevel leaves
                // negation and complement as the only non-binary operators of those types.
                if (op.tokenTypeId == BooleanOperator.TYPE_ID) return BooleanAlgebra.not(x);
                if (op.tokenTypeId == BitwiseOperator.TYPE_ID) return BooleanAlgebra.bitwiseCompl(x);
                switch (op.tokenId) {
                    case Operator.MINUS_ID: return -x;
                    case Operator.FACT_ID: return MathFunctions.factorial(x);
                    case Operator.PERC_ID: return MathFunctions.percent(x);
                    case Operator.SQUARE_ROOT_ID: return MathFunctions.sqrt(x);
                    case Operator.CUBE_ROOT_ID: return MathFunctions.cbrt(x);
                    case Operator.FOURTH_ROOT_ID: return MathFunctions.fourthRoot(x);
                    // Any other operator passes its operand through unchanged.
                    default: return x;
                }
            }
        }
        /// <summary>
        /// Operands joined by operators of one level, folded from the left, or from the right
        /// for ^ and ^^. The right operand of ?? is evaluated only when the left one is NaN.
        /// </summary>
        private sealed class ChainNode : Node {
            private readonly Node[] operands;
            private readonly Token[] operators;
            private readonly bool rightAssociative;
            internal ChainNode(Node[] operands, Token[] operators, bool rightAssociative) {
                this.operands = operands;
                this.operators = operators;
                this.rightAssociative = rightAssociative;
            }
            internal override double eval(Calculator c) {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                int n = operands.Length;
                if (rightAssociative) {
                    double right = operands[n - 1].eval(c);
                    // Right-associative chains evaluate the last operand first, then each operand
                    // from right to left. [2, 3, 2] with ^ gives 3^2 = 9, then 2^9 = 512.
                    for (int i = n - 2; i >= 0; i--) right = binary(operators[i], operands[i].eval(c), right);
                    return right;
                }
                // A left chain is folded in a loop, so a flat sum of thousands of terms needs one
                // stack frame rather than one per term.
                double left = operands[0].eval(c);
                for (int i = 1; i < n; i++) {
                    Token op = operators[i - 1];
                    // In "a ?? b ?? c" the result is the first operand that is not NaN, or else
                    // c's value. The operands after it are never evaluated.
                    if (@is(op, Operator.TYPE_ID, Operator.NAN_COALESCE_ID)) {
                        if (double.IsNaN(left)) left = operands[i].eval(c);
                    } else {
                        left = binary(op, left, operands[i].eval(c));
                    }
                }
                return left;
            }
        }
        /// <summary>
        /// A call of a built-in function, a user function, a recursive argument or an unknown
        /// name (NaN).
        /// </summary>
        private sealed class CallNode : Node {
            private readonly Token head;
            private readonly Node[] arguments;
            internal CallNode(Token head, Node[] arguments) {
                this.head = head;
                this.arguments = arguments;
            }
            internal override double eval(Calculator c) {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                int id = head.tokenId;
                switch (head.tokenTypeId) {
                    case Function1Arg.TYPE_ID:
                        double x = arguments[0].eval(c);
                        // par reads the running expression's variadic parameters, so it needs the
                        // Calculator. The other one-argument functions are static.
                        return id == Function1Arg.PARAM_ID ? c.parameter(x) : function1(id, x);
                    case Function2Arg.TYPE_ID:
                        return function2(id, arguments[0].eval(c), arguments[1].eval(c));
                    case Function3Arg.TYPE_ID:
                        if (id == Function3Arg.IF_ID) {
                            // if evaluates only the chosen branch. A NaN condition gives NaN and
                            // runs neither branch, a nonzero condition picks the second argument,
                            // and 0 picks the third. So if(x > 0, 1/x, 0) never divides when x is
                            // 0.
                            double condition = arguments[0].eval(c);
                            if (double.IsNaN(condition)) return double.NaN;
                            return arguments[condition != 0 ? 1 : 2].eval(c);
                        }
                        return function3(id, arguments[0].eval(c), arguments[1].eval(c), arguments[2].eval(c));
                    case FunctionVariadic.TYPE_ID:
                        if (id == FunctionVariadic.IFF_ID) {
                            // iff reads (condition, value) pairs in order and returns the value of
                            // the first nonzero condition. A NaN condition stops with NaN, no true
                            // condition gives NaN, and an odd last argument is never evaluated.
                            for (int i = 0; i + 1 < arguments.Length; i += 2) {
                                double condition = arguments[i].eval(c);
                                if (double.IsNaN(condition)) return double.NaN;
                                if (condition != 0) return arguments[i + 1].eval(c);
                            }
                            return double.NaN;
                        }
                        // Other variadic functions evaluate all their arguments, from left to
                        // right, before the call.
                        return functionVariadic(id, c.values(arguments));
                    case RecursiveArgument.TYPE_ID:
                        // The token id indexes argumentsList, which holds the recursive argument.
                        // Only the first call argument is used, as the index.
                        return c.recursiveArgument((RecursiveArgument) c.expression.argumentsList[id], arguments[0].eval(c));
                    case Function.TYPE_ID:
                        // All call arguments are evaluated before userFunction changes any of the
                        // function's own arguments.
                        return c.userFunction(c.expression.functionsList[id], c.values(arguments));
                    default:
                        // Heads of any other type, including unknown names, give NaN without
                        // evaluating their arguments.
                        return double.NaN;
                }
            }
        }
        /// <summary>
        /// A calculus operator. Its body is an expression of its own over the calling
        /// expression's definitions, made at the first evaluation and sampled through
        /// EvaluationContext.calculateSample with the variable set: the calling expression's
        /// argument when the variable names one, else a new argument of the body alone.
        /// </summary>
        private sealed class CalculusNode : Node {
            private readonly int id;
            private readonly Node[] arguments;
            private readonly int bodyIndex;
            private readonly string bodyText;
            private readonly Token variable;
            /// <summary>
            /// body and argument are made at the first evaluation and then kept in this node, which
            /// lives in the cached tree. Later evaluations reuse them, built from the definitions
            /// of the expression that evaluated first.
            /// </summary>
            private Expression body;
            private Argument argument;
            internal CalculusNode(int id, Node[] arguments, int bodyIndex, string bodyText, Token variable) {
                this.id = id;
                this.arguments = arguments;
                this.bodyIndex = bodyIndex;
                this.bodyText = bodyText;
                this.variable = variable;
            }
            private void create(Expression parent) {
                // A copy, so adding a new variable below leaves the parent's argumentsList
                // unchanged.
                List<Argument> definitions = new List<Argument>(parent.argumentsList);
                if (variable.tokenTypeId == Argument.TYPE_ID) {
                    // A variable that names one of the expression's arguments is that same
                    // Argument object. Sampling sets it, and eval restores it afterwards.
                    argument = parent.argumentsList[variable.tokenId];
                } else {
                    // Otherwise the variable is a new argument named by the token text. It is NaN
                    // until sampled and only the body sees it.
                    argument = new Argument(variable.tokenStr, double.NaN);
                    definitions.Add(argument);
                }
                body = new Expression(bodyText, definitions, parent.functionsList, parent.constantsList, true, parent.UDFExpression, null);
                // Implied multiplication and one more parsing mode are always off for the body.
                // Unicode built-in keywords are turned off only when the parent has them off.
                body.disableImpliedMultiplicationMode();
                body.disableAttemptToFixExpStrMode();
                if (!parent.checkIfUnicodeBuiltinKeyWordsMode()) body.disableUnicodeBuiltinKeyWordsMode();
            }
            internal override double eval(Calculator c) {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                if (body == null) create(c.expression);
                int count = arguments.Length;
                // The point of a derivative or difference given without one: the variable's value.
                bool atCurrent = id == CalculusOperator.DERN_ID || id == CalculusOperator.FORW_DIFF_ID || id == CalculusOperator.BACKW_DIFF_ID
                    || (id == CalculusOperator.DER_ID || id == CalculusOperator.DER_LEFT_ID || id == CalculusOperator.DER_RIGHT_ID) && count % 2 == 0;
                // Read before any sample changes the argument, and through argumentValue, so a
                // dependent variable gives its computed value. With x = 3, der(x^2, x)
                // differentiates at 3, while der(x^2, x, 5) uses its third argument, 5.
                double current = atCurrent ? c.argumentValue(argument) : double.NaN;
                // Everything but the body is evaluated before the variable is set.
                double[] parameters = new double[count];
                // The variable and body slots hold null and leave 0 here. The other arguments see
                // the variable's value from before the call: in int(x, x, 0, x) with x = 2 the
                // upper limit is 2.
                for (int i = 0; i < count; i++)
                    if (arguments[i] != null) parameters[i] = arguments[i].eval(c);
                // The variable's value and type are restored in the finally below, even when a
                // sample throws, for example on a cancel. So a dependent variable is dependent
                // again after the call.
                double savedValue = argument.argumentValue;
                int savedType = argument.argumentType;
                Func<double, double> f = x => {
                    // Each sample makes the variable free, so a dependent variable is not
                    // recalculated from its own expression. It also hands the running call's
                    // variadic parameters to the body, so par and [npar] inside the body see the
                    // caller's parameters.
                    argument.argumentValue = x;
                    argument.argumentType = Argument.FREE_ARGUMENT;
                    body.variadicParameters = c.expression.variadicParameters;
                    // Samples run through calculateSample with the same cancel id, so they share
                    // the run's cancel request.
                    return c.context.calculateSample(body, c.cancelId);
                };
                try {
                    switch (id) {
                        // Argument positions: int and solve read their limits at 2 and 3. der and
                        // its one-sided forms pass a direction of 0, -1 or 1, and dern passes its
                        // second argument. The differences take a step from argument 2 when given
                        // three arguments, else 1. Iterated operators read from at 1, to at 2, and
                        // a step at 4 when five arguments are given, else 1.
                        case CalculusOperator.INT_ID: return Calculus.integral(f, parameters[2], parameters[3]);
                        case CalculusOperator.SOLVE_ID: return Calculus.solve(f, parameters[2], parameters[3]);
                        case CalculusOperator.DER_ID:
                        case CalculusOperator.DER_LEFT_ID:
                        case CalculusOperator.DER_RIGHT_ID:
                            return Calculus.derivative(f, atCurrent ? current : parameters[2], id == CalculusOperator.DER_ID ? 0 : id == CalculusOperator.DER_LEFT_ID ? -1 : 1);
                        case CalculusOperator.DERN_ID: return Calculus.nthDerivative(f, current, parameters[1]);
                        case CalculusOperator.FORW_DIFF_ID: return Calculus.forwardDifference(f, current, count == 3 ? parameters[2] : 1);
                        case CalculusOperator.BACKW_DIFF_ID: return Calculus.backwardDifference(f, current, count == 3 ? parameters[2] : 1);
                        default: return iterate(f, parameters[1], parameters[2], count == 5 ? parameters[4] : 1);
                    }
                } finally {
                    argument.argumentValue = savedValue;
                    argument.argumentType = savedType;
                }
            }
            /// <summary>
            /// sum, prod, avg, vari, stdi, mini, maxi of f(from + k*step) for the points up to to;
            /// none gives 0 for sum, 1 for prod and NaN otherwise.
            /// </summary>
            private double iterate(Func<double, double> f, double from, double to, double step) {
                // The number of points from + k*step that do not pass to; the 1e-9 keeps a last
                // point that rounding would lose. From 0 to 0.3 with step 0.1: 0.3/0.1 =
                // 2.9999999999999996, the floor of that plus 1e-9 is 3, so there are 4 points: 0,
                // 0.1, 0.2 and 0.3. Without it there would be only 3. From 1 to 10 with step 1
                // gives 10 points.
                double steps = Math.Floor((to - from) / step + 1e-9) + 1;
                // A zero step, or NaN or infinite limits, give NaN. A range that runs against the
                // step, such as 5 to 1 with step 1 (steps = -3), takes no samples.
                if (double.IsNaN(steps) || double.IsInfinity(steps) || step == 0) return double.NaN;
                if (id == CalculusOperator.SUM_ID || id == CalculusOperator.PROD_ID) {
                    double result = id == CalculusOperator.SUM_ID ? 0 : 1;
                    for (double k = 0; k < steps; k++) {
                        // Each point is computed as from + k*step rather than as a running sum, so
                        // rounding errors do not accumulate over many steps.
                        double y = f(from + k * step);
                        result = id == CalculusOperator.SUM_ID ? result + y : result * y;
                    }
                    return result;
                }
                List<double> values = new List<double>();
                // The statistics need all samples at once, so the samples are collected before the
                // call.
                for (double k = 0; k < steps; k++) values.Add(f(from + k * step));
                double[] array = values.ToArray();
                switch (id) {
                    case CalculusOperator.AVG_ID: return MathFunctions.mean(array);
                    case CalculusOperator.VAR_ID: return MathFunctions.variance(array);
                    case CalculusOperator.STD_ID: return MathFunctions.standardDeviation(array);
                    case CalculusOperator.MIN_ID: return MathFunctions.min(array);
                    default: return MathFunctions.max(array);
                }
            }
        }

        /// <summary>
        /// A new array per call, because userFunction can install it as a variadic body's
        /// parameters.
        /// </summary>
        private double[] values(Node[] arguments) {
            double[] result = new double[arguments.Length];
            for (int i = 0; i < arguments.Length; i++) result[i] = arguments[i].eval(this);
            return result;
        }

        /// <summary>
        /// A free value, an extension's value, or the dependent expression calculated as a nested
        /// expression of this calculation.
        /// </summary>
        private double argumentValue(Argument argument) {
            // Extension values are read inside calculateHostCallback, as function extensions are
            // in userFunction.
            if (argument.getArgumentBodyType() == Argument.BODY_EXTENDED)
                return EvaluationContext.calculateHostCallback(argument.argumentExtension.getArgumentValue);
            // Any type but dependent returns the stored value, so a value set by userFunction, by
            // a sample or by recursiveArgument is read directly.
            if (argument.argumentType != Argument.DEPENDENT_ARGUMENT) return argument.argumentValue;
            // A dependent argument is recalculated on every read, as a nested calculation under
            // this run's context and cancel id.
            return argument.argumentExpression.calculateCoreWithCancel(null, cancelId, false, context);
        }

        /// <summary>
        /// par(i): the i-th parameter (from 1) of the running variadic user function.
        /// </summary>
        private double parameter(double i) {
            double[] parameters = expression.variadicParameters;
            // par counts from 1 and needs a whole number in range. With parameters [4, 5, 6],
            // par(2) is 5, while par(0), par(4) and par(1.5) are NaN.
            return i >= 1 && i <= parameters.Length && i == Math.Floor(i) ? parameters[(int) i - 1] : double.NaN;
        }

        /// <summary>
        /// A user function: the extension through calculateHostCallback, or the body with its
        /// parameters (or variadic parameters) set for the call and restored afterwards.
        /// </summary>
        private double userFunction(Function function, double[] parameters) {
            // Checked at each call, so recursion through user functions answers a cancel request
            // at its next call.
            checkCancelled();
            if (function.getFunctionBodyType() == Function.BODY_EXTENDED) {
                FunctionExtension extension = function.functionExtension;
                // The extension gets each parameter by position and then calculates, all inside
                // one host callback.
                return EvaluationContext.calculateHostCallback(() => {
                    for (int i = 0; i < parameters.Length; i++) extension.setParameterValue(i, parameters[i]);
                    return extension.calculate();
                });
            }
            Expression body = function.functionExpression;
            // A variadic body gets the call's array as its parameters for the duration of the call
            // and then gets its previous array back. So a nested call of the same function does
            // not leave its parameters behind.
            if (function.isVariadic) {
                double[] savedParameters = body.variadicParameters;
                body.variadicParameters = parameters;
                try {
                    return body.calculateCoreWithCancel(null, cancelId, false, context);
                } finally {
                    body.variadicParameters = savedParameters;
                }
            }
            // Parameters go to the body's arguments by position. Extra call arguments are ignored
            // and missing ones keep their current values, so f(x, y) called with one value sets
            // only x.
            int count = Math.Min(parameters.Length, body.argumentsList.Count);
            double[] saved = new double[count];
            for (int i = 0; i < count; i++) {
                saved[i] = body.argumentsList[i].argumentValue;
                body.argumentsList[i].argumentValue = parameters[i];
            }
            try {
                return body.calculateCoreWithCancel(null, cancelId, false, context);
            } finally {
                // Restoring lets a function call itself. In f(x) = if(x < 1, 0, f(x-1) + x), the
                // inner call sets x to x-1 but puts the outer value back before the outer body
                // reads x.
                for (int i = 0; i < count; i++) body.argumentsList[i].argumentValue = saved[i];
            }
        }

        /// <summary>
        /// a(k), k rounded: a base case, a value kept from this outermost call, or the body with the
        /// index argument set to k.
        /// </summary>
        private double recursiveArgument(RecursiveArgument argument, double index) {
            checkCancelled();
            // Checked before the cast: a NaN index, or one beyond the int range, gives NaN.
            if (double.IsNaN(index) || Math.Abs(index) > int.MaxValue) return double.NaN;
            // Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4.
            int k = (int) Math.Round(index);
            double value;
            // Base values are checked first and are never put in the memo.
            if (argument.baseValues.TryGetValue(k, out value)) return value;
            long operation = context.getOperationNumber();
            // The memo is emptied when no evaluation of this argument is in progress or the
            // context's operation number has changed. So kept values serve only one outermost
            // call, and within it a(n) = a(n-1) + a(n-2) computes each index once.
            if (argument.memoDepth == 0 || argument.memoOperation != operation) {
                argument.memo.Clear();
                argument.memoOperation = operation;
            }
            if (argument.memo.TryGetValue(k, out value)) return value;
            double saved = argument.indexArgument.argumentValue;
            argument.indexArgument.argumentValue = k;
            // memoDepth counts evaluations in progress, so nested calls keep the memo that this
            // call started.
            argument.memoDepth++;
            try {
                value = argument.argumentExpression.calculateCoreWithCancel(null, cancelId, false, context);
            } finally {
                argument.indexArgument.argumentValue = saved;
                argument.memoDepth--;
            }
            // Stored only after a normal return. An exception, such as a cancel, skips storing.
            argument.memo[k] = value;
            return value;
        }

        private static double binary(Token op, double a, double b) {
            int id = op.tokenId;
            switch (op.tokenTypeId) {
                case Operator.TYPE_ID:
                    switch (id) {
                        case Operator.PLUS_ID: return a + b;
                        case Operator.MINUS_ID: return a - b;
                        case Operator.MULTIPLY_ID: return a * b;
                        case Operator.DIVIDE_ID: return MathFunctions.divide(a, b);
                        case Operator.POWER_ID: return MathFunctions.power(a, b);
                        case Operator.TETRATION_ID: return MathFunctions.tetration(a, b);
                        case Operator.MOD_ID: return MathFunctions.mod(a, b);
                        // The quotient operator applies MathFunctions.floor to the result of the
                        // same divide that / uses.
                        case Operator.DIVIDE_QUOTIENT_ID: return MathFunctions.floor(MathFunctions.divide(a, b));
                        default: return double.NaN;
                    }
                case BinaryRelation.TYPE_ID:
                    switch (id) {
                        case BinaryRelation.EQ_ID: return BooleanAlgebra.eq(a, b);
                        case BinaryRelation.NEQ_ID: return BooleanAlgebra.neq(a, b);
                        case BinaryRelation.LT_ID: return BooleanAlgebra.lt(a, b);
                        case BinaryRelation.GT_ID: return BooleanAlgebra.gt(a, b);
                        case BinaryRelation.LEQ_ID: return BooleanAlgebra.leq(a, b);
                        // Any relation id other than the five above goes to BooleanAlgebra.geq.
                        default: return BooleanAlgebra.geq(a, b);
                    }
                case BooleanOperator.TYPE_ID:
                    switch (id) {
                        case BooleanOperator.AND_ID: return BooleanAlgebra.and(a, b);
                        case BooleanOperator.NAND_ID: return BooleanAlgebra.nand(a, b);
                        case BooleanOperator.OR_ID: return BooleanAlgebra.or(a, b);
                        case BooleanOperator.NOR_ID: return BooleanAlgebra.nor(a, b);
                        case BooleanOperator.XOR_ID: return BooleanAlgebra.xor(a, b);
                        case BooleanOperator.IMP_ID: return BooleanAlgebra.imp(a, b);
                        case BooleanOperator.CIMP_ID: return BooleanAlgebra.cimp(a, b);
                        case BooleanOperator.NIMP_ID: return BooleanAlgebra.nimp(a, b);
                        case BooleanOperator.CNIMP_ID: return BooleanAlgebra.cnimp(a, b);
                        default: return BooleanAlgebra.eqv(a, b);
                    }
                // Any other token type that reaches a chain is bitwise. binaryLevel gives levels
                // only to operator, relation, boolean and bitwise tokens, and the power, tetration
                // and remainder chains hold Operator tokens.
                default:
                    switch (id) {
                        case BitwiseOperator.AND_ID: return BooleanAlgebra.bitwiseAnd(a, b);
                        case BitwiseOperator.XOR_ID: return BooleanAlgebra.bitwiseXor(a, b);
                        case BitwiseOperator.OR_ID: return BooleanAlgebra.bitwiseOr(a, b);
                        case BitwiseOperator.LEFT_SHIFT_ID: return BooleanAlgebra.bitwiseLeftShift(a, b);
                        case BitwiseOperator.RIGHT_SHIFT_ID: return BooleanAlgebra.bitwiseRightShift(a, b);
                        case BitwiseOperator.NAND_ID: return BooleanAlgebra.bitwiseNand(a, b);
                        case BitwiseOperator.NOR_ID: return BooleanAlgebra.bitwiseNor(a, b);
                        default: return BooleanAlgebra.bitwiseXnor(a, b);
                    }
            }
        }

        /// <summary>
        /// A new draw on every evaluation. Any id not listed draws from rndNormal01.
        /// </summary>
        private static double randomVariable(int id) {
            switch (id) {
                case RandomVariable.UNIFORM_ID: return ProbabilityDistributions.rndUniformContinuous01();
                case RandomVariable.INT_ID: return ProbabilityDistributions.rndInteger();
                case RandomVariable.NAT_ID: return ProbabilityDistributions.rndNaturalNumber();
                case RandomVariable.NAT0_ID: return ProbabilityDistributions.rndNaturalNumberIncluding0();
                default: return ProbabilityDistributions.rndNormal01();
            }
        }

        /// <summary>
        /// One-argument functions; in degrees mode the trigonometric ones take degrees and the
        /// inverse ones return degrees.
        /// </summary>
        private static double function1(int id, double x) {
            // Degrees mode is read at each call, so switching it affects trees that are already
            // built at their next run.
            bool degrees = mXparser.checkIfDegreesMode();
            switch (id) {
                // In degrees mode the functions use SinPi, CosPi and TanPi on x/180. So sin(180)
                // is SinPi(1), exactly 0, rather than the sine of a rounded pi.
                case Function1Arg.SIN_ID: return degrees ? double.SinPi(x / 180) : MathFunctions.sin(x);
                case Function1Arg.COS_ID: return degrees ? double.CosPi(x / 180) : MathFunctions.cos(x);
                case Function1Arg.TAN_ID: return degrees ? double.TanPi(x / 180) : MathFunctions.tan(x);
                // The degree cotangent divides cosine by sine, so ctan(90) is 0 and ctan(0) is 1/0
                // = +Infinity.
                case Function1Arg.CTAN_ID: return degrees ? double.CosPi(x / 180) / double.SinPi(x / 180) : MathFunctions.ctan(x);
                case Function1Arg.SEC_ID: return degrees ? 1 / double.CosPi(x / 180) : MathFunctions.sec(x);
                case Function1Arg.COSEC_ID: return degrees ? 1 / double.SinPi(x / 180) : MathFunctions.cosec(x);
                case Function1Arg.ASIN_ID: return inverse(MathFunctions.asin(x), degrees);
                case Function1Arg.ACOS_ID: return inverse(MathFunctions.acos(x), degrees);
                case Function1Arg.ATAN_ID: return inverse(MathFunctions.atan(x), degrees);
                case Function1Arg.ACTAN_ID: return inverse(MathFunctions.actan(x), degrees);
                case Function1Arg.ARCSEC_ID: return inverse(MathFunctions.arcsec(x), degrees);
                case Function1Arg.ARCCSC_ID: return inverse(MathFunctions.arccsc(x), degrees);
                case Function1Arg.LN_ID: return MathFunctions.ln(x);
                case Function1Arg.LOG2_ID: return MathFunctions.log2(x);
                case Function1Arg.LOG10_ID: return MathFunctions.log10(x);
                // rad and deg convert explicitly and ignore degrees mode.
                case Function1Arg.RAD_ID: return MathFunctions.rad(x);
                case Function1Arg.EXP_ID: return MathFunctions.exp(x);
                case Function1Arg.SQRT_ID: return MathFunctions.sqrt(x);
                case Function1Arg.SINH_ID: return MathFunctions.sinh(x);
                case Function1Arg.COSH_ID: return MathFunctions.cosh(x);
                case Function1Arg.TANH_ID: return MathFunctions.tanh(x);
                case Function1Arg.COTH_ID: return MathFunctions.coth(x);
                case Function1Arg.SECH_ID: return MathFunctions.sech(x);
                case Function1Arg.CSCH_ID: return MathFunctions.csch(x);
                case Function1Arg.DEG_ID: return MathFunctions.deg(x);
                case Function1Arg.ABS_ID: return MathFunctions.abs(x);
                case Function1Arg.SGN_ID: return MathFunctions.sgn(x);
                case Function1Arg.FLOOR_ID: return MathFunctions.floor(x);
                case Function1Arg.CEIL_ID: return MathFunctions.ceil(x);
                case Function1Arg.NOT_ID: return BooleanAlgebra.not(x);
                case Function1Arg.ARSINH_ID: return MathFunctions.asinh(x);
                case Function1Arg.ARCOSH_ID: return MathFunctions.acosh(x);
                case Function1Arg.ARTANH_ID: return MathFunctions.atanh(x);
                case Function1Arg.ARCOTH_ID: return MathFunctions.acoth(x);
                case Function1Arg.ARSECH_ID: return MathFunctions.asech(x);
                case Function1Arg.ARCSCH_ID: return MathFunctions.acsch(x);
                case Function1Arg.SA_ID: return MathFunctions.sa(x);
                case Function1Arg.SINC_ID: return MathFunctions.sinc(x);
                case Function1Arg.BELL_NUMBER_ID: return NumberTheory.bell(x);
                case Function1Arg.LUCAS_NUMBER_ID: return NumberTheory.lucas(x);
                case Function1Arg.FIBONACCI_NUMBER_ID: return NumberTheory.fibonacci(x);
                case Function1Arg.HARMONIC_NUMBER_ID: return NumberTheory.harmonic(x);
                case Function1Arg.IS_PRIME_ID: return NumberTheory.isPrime(x);
                case Function1Arg.PRIME_COUNT_ID: return NumberTheory.primeCount(x);
                case Function1Arg.EXP_INT_ID: return SpecialFunctions.exponentialIntegralEi(x);
                case Function1Arg.LOG_INT_ID: return SpecialFunctions.logarithmicIntegralLi(x);
                case Function1Arg.OFF_LOG_INT_ID: return SpecialFunctions.offsetLogarithmicIntegralLi(x);
                case Function1Arg.GAUSS_ERF_ID: return SpecialFunctions.erf(x);
                case Function1Arg.GAUSS_ERFC_ID: return SpecialFunctions.erfc(x);
                case Function1Arg.GAUSS_ERF_INV_ID: return SpecialFunctions.erfInv(x);
                case Function1Arg.GAUSS_ERFC_INV_ID: return SpecialFunctions.erfcInv(x);
                case Function1Arg.ULP_ID: return MathFunctions.ulp(x);
                case Function1Arg.ISNAN_ID: return MathFunctions.isNaN(x);
                case Function1Arg.NDIG10_ID: return MathFunctions.ndig10(x);
                case Function1Arg.NFACT_ID: return NumberTheory.nfact(x);
                case Function1Arg.LAMBERT_W0_ID: return SpecialFunctions.lambertW(x, 0);
                case Function1Arg.GAMMA_ID: return SpecialFunctions.gamma(x);
                case Function1Arg.LAMBERT_W1_ID: return SpecialFunctions.lambertW(x, -1);
                case Function1Arg.SGN_GAMMA_ID: return SpecialFunctions.sgnGamma(x);
                case Function1Arg.LOG_GAMMA_ID: return SpecialFunctions.logGamma(x);
                case Function1Arg.DI_GAMMA_ID: return SpecialFunctions.diGamma(x);
                case Function1Arg.RND_STUDENT_T_ID: return ProbabilityDistributions.rndStudentT(x);
                case Function1Arg.RND_CHI2_ID: return ProbabilityDistributions.rndChiSquared(x);
                // Any id not listed gives NaN, as in the two-, three- and variadic-argument tables
                // below.
                default: return double.NaN;
            }
        }
        private static double inverse(double radians, bool degrees) {
            return degrees ? MathFunctions.deg(radians) : radians;
        }

        private static double function2(int id, double a, double b) {
            switch (id) {
                case Function2Arg.LOG_ID: return MathFunctions.log(a, b);
                // atan2 is the only two-argument function that reads degrees mode.
                case Function2Arg.ATAN2_ID: return inverse(MathFunctions.atan2(a, b), mXparser.checkIfDegreesMode());
                case Function2Arg.BINOM_COEFF_ID: return NumberTheory.binomCoeff(a, b);
                case Function2Arg.MOD_ID: return MathFunctions.mod(a, b);
                case Function2Arg.BERNOULLI_NUMBER_ID: return NumberTheory.bernoulliNumber(a, b);
                case Function2Arg.STIRLING1_NUMBER_ID: return NumberTheory.stirling1(a, b);
                case Function2Arg.STIRLING2_NUMBER_ID: return NumberTheory.stirling2(a, b);
                case Function2Arg.WORPITZKY_NUMBER_ID: return NumberTheory.worpitzky(a, b);
                case Function2Arg.EULER_NUMBER_ID: return NumberTheory.eulerNumber(a, b);
                case Function2Arg.KRONECKER_DELTA_ID: return NumberTheory.kroneckerDelta(a, b);
                case Function2Arg.EULER_POLYNOMIAL_ID: return NumberTheory.eulerPolynomial(a, b);
                case Function2Arg.HARMONIC_NUMBER_ID: return NumberTheory.harmonic(a, b);
                case Function2Arg.ROUND_ID: return MathFunctions.round(a, b);
                case Function2Arg.NDIG_ID: return MathFunctions.ndig(a, b);
                case Function2Arg.DIGIT10_ID: return MathFunctions.digit10(a, b);
                case Function2Arg.FACTVAL_ID: return NumberTheory.factval(a, b);
                case Function2Arg.FACTEXP_ID: return NumberTheory.factexp(a, b);
                case Function2Arg.INC_GAMMA_LOWER_ID: return SpecialFunctions.incompleteGammaLower(a, b);
                case Function2Arg.INC_GAMMA_UPPER_ID: return SpecialFunctions.incompleteGammaUpper(a, b);
                case Function2Arg.ROOT_ID: return MathFunctions.root(a, b);
                case Function2Arg.REG_GAMMA_LOWER_ID: return SpecialFunctions.regularizedGammaLower(a, b);
                case Function2Arg.REG_GAMMA_UPPER_ID: return SpecialFunctions.regularizedGammaUpper(a, b);
                case Function2Arg.PERMUTATIONS_ID: return NumberTheory.permutations(a, b);
                case Function2Arg.BETA_ID: return SpecialFunctions.beta(a, b);
                case Function2Arg.LOG_BETA_ID: return SpecialFunctions.logBeta(a, b);
                case Function2Arg.PDF_STUDENT_T_ID: return ProbabilityDistributions.pdfStudentT(a, b);
                case Function2Arg.CDF_STUDENT_T_ID: return ProbabilityDistributions.cdfStudentT(a, b);
                case Function2Arg.QNT_STUDENT_T_ID: return ProbabilityDistributions.qntStudentT(a, b);
                case Function2Arg.PDF_CHI2_ID: return ProbabilityDistributions.pdfChiSquared(a, b);
                case Function2Arg.CDF_CHI2_ID: return ProbabilityDistributions.cdfChiSquared(a, b);
                case Function2Arg.QNT_CHI2_ID: return ProbabilityDistributions.qntChiSquared(a, b);
                case Function2Arg.RND_F_SNEDECOR_ID: return ProbabilityDistributions.rndSnedecorF(a, b);
                case Function2Arg.RND_UNIFORM_CONTINUOUS_ID: return ProbabilityDistributions.rndUniformContinuous(a, b);
                case Function2Arg.RND_UNIFORM_DISCRETE_ID: return ProbabilityDistributions.rndUniformDiscrete(a, b);
                case Function2Arg.RND_NORMAL_ID: return ProbabilityDistributions.rndNormal(a, b);
                default: return double.NaN;
            }
        }

        /// <summary>
        /// All three arguments arrive already evaluated. CallNode handles if lazily, so if never
        /// reaches this method.
        /// </summary>
        private static double function3(int id, double a, double b, double c) {
            switch (id) {
                case Function3Arg.CHI_ID: return MathFunctions.chi(a, b, c);
                case Function3Arg.CHI_LR_ID: return MathFunctions.chiLR(a, b, c);
                case Function3Arg.CHI_L_ID: return MathFunctions.chiL(a, b, c);
                case Function3Arg.CHI_R_ID: return MathFunctions.chiR(a, b, c);
                case Function3Arg.DIGIT_ID: return MathFunctions.digit(a, b, c);
                case Function3Arg.INC_BETA_ID: return SpecialFunctions.incompleteBeta(a, b, c);
                case Function3Arg.REG_BETA_ID: return SpecialFunctions.regularizedBeta(a, b, c);
                case Function3Arg.PDF_F_SNEDECOR_ID: return ProbabilityDistributions.pdfSnedecorF(a, b, c);
                case Function3Arg.CDF_F_SNEDECOR_ID: return ProbabilityDistributions.cdfSnedecorF(a, b, c);
                case Function3Arg.QNT_F_SNEDECOR_ID: return ProbabilityDistributions.qntSnedecorF(a, b, c);
                case Function3Arg.PDF_UNIFORM_CONTINUOUS_ID: return ProbabilityDistributions.pdfUniformContinuous(a, b, c);
                case Function3Arg.CDF_UNIFORM_CONTINUOUS_ID: return ProbabilityDistributions.cdfUniformContinuous(a, b, c);
                case Function3Arg.QNT_UNIFORM_CONTINUOUS_ID: return ProbabilityDistributions.qntUniformContinuous(a, b, c);
                case Function3Arg.PDF_UNIFORM_DISCRETE_ID: return ProbabilityDistributions.pdfUniformDiscrete(a, b, c);
                case Function3Arg.CDF_UNIFORM_DISCRETE_ID: return ProbabilityDistributions.cdfUniformDiscrete(a, b, c);
                case Function3Arg.QNT_UNIFORM_DISCRETE_ID: return ProbabilityDistributions.qntUniformDiscrete(a, b, c);
                case Function3Arg.PDF_NORMAL_ID: return ProbabilityDistributions.pdfNormal(a, b, c);
                case Function3Arg.CDF_NORMAL_ID: return ProbabilityDistributions.cdfNormal(a, b, c);
                case Function3Arg.QNT_NORMAL_ID: return ProbabilityDistributions.qntNormal(a, b, c);
                default: return double.NaN;
            }
        }

        /// <summary>
        /// The evaluated arguments arrive in order. CallNode handles iff lazily, so iff never
        /// reaches this method.
        /// </summary>
        private static double functionVariadic(int id, double[] x) {
            switch (id) {
                case FunctionVariadic.MIN_ID: return MathFunctions.min(x);
                case FunctionVariadic.MAX_ID: return MathFunctions.max(x);
                case FunctionVariadic.CONT_FRAC_ID: return MathFunctions.continuedFraction(x);
                case FunctionVariadic.CONT_POL_ID: return MathFunctions.continuedPolynomial(x);
                case FunctionVariadic.GCD_ID: return MathFunctions.gcd(x);
                case FunctionVariadic.LCM_ID: return MathFunctions.lcm(x);
                case FunctionVariadic.SUM_ID: return MathFunctions.sum(x);
                case FunctionVariadic.PROD_ID: return MathFunctions.product(x);
                case FunctionVariadic.AVG_ID: return MathFunctions.mean(x);
                case FunctionVariadic.VAR_ID: return MathFunctions.variance(x);
                case FunctionVariadic.STD_ID: return MathFunctions.standardDeviation(x);
                case FunctionVariadic.RND_LIST_ID: return ProbabilityDistributions.rndFromList(x);
                case FunctionVariadic.COALESCE_ID: return MathFunctions.coalesce(x);
                case FunctionVariadic.OR_ID: return BooleanAlgebra.or(x);
                case FunctionVariadic.AND_ID: return BooleanAlgebra.and(x);
                case FunctionVariadic.XOR_ID: return BooleanAlgebra.xor(x);
                case FunctionVariadic.ARGMIN_ID: return MathFunctions.argmin(x);
                case FunctionVariadic.ARGMAX_ID: return MathFunctions.argmax(x);
                case FunctionVariadic.MEDIAN_ID: return MathFunctions.median(x);
                case FunctionVariadic.MODE_ID: return MathFunctions.mode(x);
                case FunctionVariadic.BASE_ID: return MathFunctions.baseValue(x);
                case FunctionVariadic.NDIST_ID: return MathFunctions.ndist(x);
                default: return double.NaN;
            }
        }
    }
}
