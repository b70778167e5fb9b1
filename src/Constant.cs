/*
 * A user constant: a name, plain ("c") or in brackets ("[c]"), and a fixed value. It never
 * changes, so it keeps no related expressions.
 */

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// A user-defined constant. Its token type id is TYPE_ID; the token id is its index in the
    /// expression's constantsList.
    /// </summary>
    public class Constant : PrimitiveElement {
        public const int TYPE_ID = 104;
        private readonly string constantName;
        private readonly double constantValue;
        public Constant(string constantName, double constantValue) {
            this.constantName = constantName;
            this.constantValue = constantValue;
        }
        public string getConstantName() { return constantName; }
        public double getConstantValue() { return constantValue; }
        /// <summary>
        /// Nothing to notify: the value is fixed.
        /// </summary>
        public void addRelatedExpression(Expression expression) {
        }
        public void removeRelatedExpression(Expression expression) {
        }
    }
}
