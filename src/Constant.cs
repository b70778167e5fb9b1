/*
 * A user constant: a name, plain ("c") or in brackets ("[c]"), and a fixed value. Expressions that
 * use it may register as related expressions.
 */
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// A user-defined constant. Its token type id is TYPE_ID; the token id is its index in the
    /// expression's constantsList.
    /// </summary>
    public class Constant : PrimitiveElement {
        public const int TYPE_ID = 104;
        private readonly string constantName;
        private readonly double constantValue;
        internal readonly List<Expression> relatedExpressionsList = new List<Expression>();
        public Constant(string constantName, double constantValue) {
            this.constantName = constantName;
            this.constantValue = constantValue;
        }
        public string getConstantName() { return constantName; }
        public double getConstantValue() { return constantValue; }
        public void addRelatedExpression(Expression expression) {
            if (expression != null && !relatedExpressionsList.Contains(expression)) relatedExpressionsList.Add(expression);
        }
        public void removeRelatedExpression(Expression expression) {
            relatedExpressionsList.Remove(expression);
        }
    }
}
