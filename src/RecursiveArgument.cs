/*
 * A recursive argument a(n): an expression in an index argument n that may call a(...) itself,
 * with base cases given as fixed values. Values calculated during one outermost call are kept
 * until it returns.
 */
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// A user-defined recursive argument; its name lexes as a call head of TYPE_ID.
    /// </summary>
    public class RecursiveArgument : Argument {
        public new const int TYPE_ID = 102;
        internal readonly Argument indexArgument;
        internal readonly Dictionary<int, double> baseValues = new Dictionary<int, double>();
        /// <summary>
        /// Values calculated in the outermost call now running (memoDepth counts the calls under way)
        /// of the operation numbered memoOperation (see EvaluationContext.getOperationNumber). A call
        /// from outside its own recursion starts afresh, since the values the body reads may change.
        /// </summary>
        internal readonly Dictionary<int, double> memo = new Dictionary<int, double>();
        internal long memoOperation = -1;
        internal int memoDepth;
        /// <summary>
        /// recursiveExpressionString is the body in the index argument named indexName.
        /// </summary>
        public RecursiveArgument(string argumentName, string recursiveExpressionString, string indexName) : base(RECURSIVE_ARGUMENT, argumentName) {
            indexArgument = new Argument(indexName, 0);
            argumentExpression.setExpressionString(recursiveExpressionString);
            argumentExpression.argumentsList.Add(indexArgument);
            argumentExpression.argumentsList.Add(this);
        }
        /// <summary>
        /// The value of a(index), used instead of the expression.
        /// </summary>
        public void addBaseCase(int index, double value) {
            baseValues[index] = value;
        }
    }
}
