/*
 * Common base of the user definitions an expression can hold: Argument (and RecursiveArgument),
 * Function and Constant. Definitions are compared by reference.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Base class of user definitions; it carries no state of its own.
    /// </summary>
    public class PrimitiveElement {
        internal PrimitiveElement() { }
    }
}
