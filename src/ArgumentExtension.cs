/*
 * An argument whose value comes from the library's caller. The engine reads it only through
 * EvaluationContext.calculateHostCallback, so a calculation the callback starts stays inside the
 * limits of the one that called it.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Implemented by the caller; see Argument(string, ArgumentExtension).
    /// </summary>
    public interface ArgumentExtension {
        double getArgumentValue();
    }
}
