/*
 * A function whose body is the library's caller's code. For each call the engine sets the
 * parameter values by position and then calls calculate, through
 * EvaluationContext.calculateHostCallback.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Implemented by the caller; see Function(string, FunctionExtension). It accepts any number
    /// of parameters, indexed from 0.
    /// </summary>
    public interface FunctionExtension {
        void setParameterValue(int parameterIndex, double parameterValue);
        double calculate();
    }
}
