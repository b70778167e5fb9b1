/*
 * A user argument: free (a value set by the caller), dependent (its own expression, which may use
 * other definitions) or extended (a value from the caller's ArgumentExtension). The expression of
 * a dependent argument shares the argument's related expressions, so changing it invalidates the
 * expressions that use the argument.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// A user-defined argument. Its token type id is TYPE_ID; the token id is its index in the
    /// expression's argumentsList.
    /// </summary>
    public class Argument : PrimitiveElement {
        public const int TYPE_ID = 101;
        internal const int FREE_ARGUMENT = 1;
        internal const int DEPENDENT_ARGUMENT = 2;
        internal const int RECURSIVE_ARGUMENT = 3;
        internal const int BODY_RUNTIME = 1;
        internal const int BODY_EXTENDED = 2;
        private readonly string argumentName;
        internal int argumentType;
        private readonly int argumentBodyType = BODY_RUNTIME;
        internal double argumentValue;
        internal Expression argumentExpression;
        /// <summary>
        /// True when the name is valid, so the argument can be used.
        /// </summary>
        internal bool syntaxStatusDefinition;
        internal readonly ArgumentExtension argumentExtension;

        /// <summary>
        /// A free argument with the given value.
        /// </summary>
        public Argument(string argumentName, double argumentValue) : this(FREE_ARGUMENT, argumentName) {
            this.argumentValue = argumentValue;
        }
        /// <summary>
        /// A dependent argument calculated from its expression, which may use the given
        /// definitions.
        /// </summary>
        public Argument(string argumentName, string argumentExpressionString, params PrimitiveElement[] elements) : this(DEPENDENT_ARGUMENT, argumentName) {
            argumentExpression.setExpressionString(argumentExpressionString);
            addDefinitions(elements);
        }
        /// <summary>
        /// An argument whose value comes from the caller's extension.
        /// </summary>
        public Argument(string argumentName, ArgumentExtension argumentExtension) : this(FREE_ARGUMENT, argumentName) {
            this.argumentExtension = argumentExtension;
            argumentBodyType = BODY_EXTENDED;
        }
        internal Argument(int argumentType, string argumentName) {
            this.argumentName = argumentName;
            this.argumentType = argumentType;
            syntaxStatusDefinition = Expression.isValidName(argumentName);
            argumentExpression = new Expression("");
            argumentExpression.relatedExpressionsList = new System.Collections.Generic.List<Expression>();
        }
        public string getArgumentName() { return argumentName; }
        internal int getArgumentBodyType() { return argumentBodyType; }
        /// <summary>
        /// Makes the argument free with the given value.
        /// </summary>
        public void setArgumentValue(double argumentValue) {
            if (argumentType == DEPENDENT_ARGUMENT) argumentType = FREE_ARGUMENT;
            this.argumentValue = argumentValue;
        }
        public void addDefinitions(params PrimitiveElement[] elements) {
            argumentExpression.addDefinitions(elements);
        }
        public void addRelatedExpression(Expression expression) {
            if (expression != null && !argumentExpression.relatedExpressionsList.Contains(expression)) argumentExpression.relatedExpressionsList.Add(expression);
        }
        public void removeRelatedExpression(Expression expression) {
            argumentExpression.relatedExpressionsList.Remove(expression);
        }
    }
}
