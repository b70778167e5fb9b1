/*
 * A user function: a body expression in its parameters, a variadic body that reads its
 * parameters through par(i) and [npar], or the caller's FunctionExtension. The body lists the
 * parameters first in its argumentsList and the function itself in its functionsList, so the body
 * can call the function recursively. The body shares the function's related expressions.
 */
using System.Text.RegularExpressions;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// A user-defined function. Its token type id is TYPE_ID; the token id is its index in the
    /// expression's functionsList.
    /// </summary>
    public class Function : PrimitiveElement {
        public const int TYPE_ID = 103;
        internal const int BODY_RUNTIME = 1;
        internal const int BODY_EXTENDED = 2;
        /// <summary>
        /// "name(p1, p2, ...) = body" or "name(...) = body".
        /// </summary>
        private static readonly Regex DEFINITION = new Regex("\\A\\s*([^\\s(]+)\\s*\\(([^)]*)\\)\\s*=(.*)\\z", RegexOptions.Singleline);
        private string functionName;
        public Expression functionExpression;
        public bool isVariadic;
        private int parametersNumber;
        private readonly int functionBodyType = BODY_RUNTIME;
        internal readonly FunctionExtension functionExtension;

        /// <summary>
        /// A function with the given body and parameter names.
        /// </summary>
        public Function(string functionName, string functionExpressionString, params string[] parameterNames) {
            create(functionName, functionExpressionString);
            foreach (string parameterName in parameterNames) functionExpression.argumentsList.Add(new Argument(parameterName, 0));
            parametersNumber = parameterNames.Length;
        }
        /// <summary>
        /// A function from a definition "f(x, y) = body", or a variadic one from "f(...) = body".
        /// </summary>
        public Function(string functionDefinitionString, params PrimitiveElement[] elements) {
            Match match = DEFINITION.Match(functionDefinitionString ?? "");
            if (!match.Success) {
                create("", "");
                return;
            }
            create(match.Groups[1].Value, match.Groups[3].Value.Trim());
            string parameters = match.Groups[2].Value.Trim();
            if (parameters == "...") {
                isVariadic = true;
                parametersNumber = -1;
            } else if (parameters.Length > 0) {
                foreach (string parameterName in parameters.Split(',')) functionExpression.argumentsList.Add(new Argument(parameterName.Trim(), 0));
                parametersNumber = functionExpression.argumentsList.Count;
            }
            addDefinitions(elements);
        }
        /// <summary>
        /// A function calculated by the caller's extension; it takes any number of parameters.
        /// </summary>
        public Function(string functionName, FunctionExtension functionExtension) {
            create(functionName, "");
            this.functionExtension = functionExtension;
            functionBodyType = BODY_EXTENDED;
            isVariadic = true;
            parametersNumber = -1;
        }
        private void create(string functionName, string functionExpressionString) {
            this.functionName = functionName;
            functionExpression = new Expression(functionExpressionString);
            functionExpression.UDFExpression = true;
            functionExpression.relatedExpressionsList = new System.Collections.Generic.List<Expression>();
            functionExpression.functionsList.Add(this);
        }
        public string getFunctionName() { return functionName; }
        internal int getFunctionBodyType() { return functionBodyType; }
        /// <summary>
        /// The number of parameters; -1 for a variadic function.
        /// </summary>
        public int getParametersNumber() { return parametersNumber; }
        public void setParametersNumber(int parametersNumber) {
            this.parametersNumber = parametersNumber;
            functionExpression.setExpressionModifiedFlag();
        }
        public void addDefinitions(params PrimitiveElement[] elements) {
            functionExpression.addDefinitions(elements);
        }
        public void addRelatedExpression(Expression expression) {
            if (expression != null && !functionExpression.relatedExpressionsList.Contains(expression)) functionExpression.relatedExpressionsList.Add(expression);
        }
        public void removeRelatedExpression(Expression expression) {
            functionExpression.relatedExpressionsList.Remove(expression);
        }
    }
}
