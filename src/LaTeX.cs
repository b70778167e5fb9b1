/*
 * Static entry point that converts expressions to LaTeX text and LaTeX text back into expressions,
 * arguments, functions or constants. The real work is done by LaTeXUtils; these methods only check
 * input and turn its failures into a Result that carries a Diagnostic. Export failures report a
 * token index and leave both offsets at -1. Import failures report a start and end offset and
 * leave the token index at -1. Result and Diagnostic are immutable once built.
 */
using System;

namespace org.mariuszgromada.math.mxparser
{
    /// <summary>
    /// Public helpers for converting between supported mXparser
    /// expression strings and LaTeX strings.
    /// </summary>
    public sealed class LaTeX
    {
        /// <summary>
        /// Throwing variant of export: a null expression raises ArgumentNullException, an
        /// ExportFailure is rethrown as InvalidOperationException with the same message, and any
        /// other exception passes through unchanged.
        /// </summary>
        public static string exportExpression(Expression expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            try
            {
                return LaTeXUtils.exportExpression(expression);
            }
            catch (LaTeXUtils.ExportFailure e)
            {
                throw new InvalidOperationException(e.Message);
            }
        }

        /// <summary>
        /// Non-throwing variant of export. The null expression and the null expression string are
        /// checked before any export is attempted, so neither case reaches LaTeXUtils. Every error
        /// returns a null value.
        /// </summary>
        public static Result<string> exportExpressionWithDiagnostics(Expression expression)
        {
            if (expression == null)
            {
                return error("INVALID_ARGUMENT", StringModel.getStringResources().LATEX_INVALID_ARGUMENT, -1);
            }
            if (expression.getExpressionString() == null)
            {
                return error(
                    "INVALID_MXPARSER_SOURCE",
                    StringModel.getStringResources().LATEX_INVALID_MXPARSER_SOURCE,
                    -1);
            }
            try
            {
                return new Result<string>(LaTeXUtils.exportExpression(expression), null);
            }
            catch (LaTeXUtils.ExportFailure e)
            {
                StringResources resources = StringModel.getStringResources();
                // An ExportFailure flagged as a resource limit gets its own code. Every other
                // ExportFailure is reported as invalid source, and in both cases the failure's
                // token index is kept.
                if (e.resourceLimit)
                {
                    return error("RESOURCE_LIMIT", resources.LATEX_RESOURCE_LIMIT, e.tokenIndex);
                }
                return error("INVALID_MXPARSER_SOURCE", resources.LATEX_INVALID_MXPARSER_SOURCE, e.tokenIndex);
            }
            catch (Exception)
            {
                // Any other exception is reported as invalid source with token index -1, so this
                // method returns a Result instead of throwing.
                return error(
                    "INVALID_MXPARSER_SOURCE",
                    StringModel.getStringResources().LATEX_INVALID_MXPARSER_SOURCE,
                    -1);
            }
        }

        /// <summary>
        /// The latex string and the definitions go to the importer unchecked. An Import.Failure is
        /// mapped by importError, and any other exception becomes a generic INVALID_SYNTAX
        /// diagnostic with no position.
        /// </summary>
        public static Result<Expression> importExpression(string latex, params PrimitiveElement[] definitions)
        {
            try
            {
                return new Result<Expression>(LaTeXUtils.Import.expression(latex, definitions), null);
            }
            catch (LaTeXUtils.Import.Failure e)
            {
                return importError<Expression>(e);
            }
            catch (Exception)
            {
                return invalidImport<Expression>();
            }
        }

        /// <summary>
        /// The four public definition importers differ only in the type argument. That argument
        /// fixes both the compile-time result type and the Type object handed to the importer.
        /// </summary>
        public static Result<PrimitiveElement> importDefinition(string latex, params PrimitiveElement[] definitions)
        {
            return importDefinition<PrimitiveElement>(latex, definitions);
        }

        public static Result<Argument> importArgument(string latex, params PrimitiveElement[] definitions)
        {
            return importDefinition<Argument>(latex, definitions);
        }

        public static Result<Function> importFunction(string latex, params PrimitiveElement[] definitions)
        {
            return importDefinition<Function>(latex, definitions);
        }

        public static Result<Constant> importConstant(string latex, params PrimitiveElement[] definitions)
        {
            return importDefinition<Constant>(latex, definitions);
        }

        private static Result<T> importDefinition<T>(string latex, PrimitiveElement[] definitions)
            where T : PrimitiveElement
        {
            try
            {
                // typeof(T) is passed as well as the generic argument, so the importer receives
                // the requested kind as a runtime value too.
                return new Result<T>(LaTeXUtils.Import.definition<T>(latex, typeof(T), definitions), null);
            }
            catch (LaTeXUtils.Import.Failure e)
            {
                return importError<T>(e);
            }
            catch (Exception)
            {
                return invalidImport<T>();
            }
        }

        /// <summary>
        /// The diagnostic code is the enum member's name taken from ToString(), and the message is
        /// the localized text for that member. Codes not listed here, including plain syntax
        /// errors, fall back to the invalid-syntax message. For example, a RESOURCE_LIMIT failure
        /// with offset 4 and end 9 yields Diagnostic("RESOURCE_LIMIT", LATEX_RESOURCE_LIMIT, 4, 9,
        /// -1).
        /// </summary>
        private static Result<T> importError<T>(LaTeXUtils.Import.Failure failure) where T : PrimitiveElement
        {
            StringResources resources = StringModel.getStringResources();
            string message;
            switch (failure.code)
            {
                case LaTeXUtils.Import.Error.INVALID_ARGUMENT:
                    message = resources.LATEX_INVALID_ARGUMENT;
                    break;
                case LaTeXUtils.Import.Error.UNSUPPORTED_NOTATION:
                    message = resources.LATEX_UNSUPPORTED_NOTATION;
                    break;
                case LaTeXUtils.Import.Error.AMBIGUOUS_NOTATION:
                    message = resources.LATEX_AMBIGUOUS_NOTATION;
                    break;
                case LaTeXUtils.Import.Error.RESOURCE_LIMIT:
                    message = resources.LATEX_RESOURCE_LIMIT;
                    break;
                default:
                    message = resources.LATEX_INVALID_SYNTAX;
                    break;
            }
            return new Result<T>(
                default(T),
                new Diagnostic(failure.code.ToString(), message, failure.offset, failure.end, -1));
        }

        /// <summary>
        /// Fallback used when the importer throws something other than Import.Failure: no offsets,
        /// no token index.
        /// </summary>
        private static Result<T> invalidImport<T>() where T : PrimitiveElement
        {
            return new Result<T>(
                default(T),
                new Diagnostic(
                    "INVALID_SYNTAX",
                    StringModel.getStringResources().LATEX_INVALID_SYNTAX,
                    -1,
                    -1,
                    -1));
        }

        /// <summary>
        /// Export diagnostics locate the problem only by token index; both character offsets are
        /// always -1 here.
        /// </summary>
        private static Result<string> error(string code, string message, int tokenIndex)
        {
            return new Result<string>(null, new Diagnostic(code, message, -1, -1, tokenIndex));
        }

        /// <summary>
        /// The private constructor keeps this all-static class from being instantiated.
        /// </summary>
        private LaTeX()
        {
        }

        /// <summary>
        /// Success is decided only by whether error is null. On failure the value is default(T),
        /// which is null for every type used here.
        /// </summary>
        public sealed class Result<T>
        {
            private readonly T value;
            private readonly Diagnostic error;

            internal Result(T value, Diagnostic error)
            {
                this.value = value;
                this.error = error;
            }

            public bool isSuccess()
            {
                return error == null;
            }

            public T getValue()
            {
                return value;
            }

            public Diagnostic getError()
            {
                return error;
            }
        }

        public sealed class Diagnostic
        {
            private readonly string code;
            private readonly string message;
            private readonly int offset;
            private readonly int endOffset;
            private readonly int tokenIndex;

            internal Diagnostic(string code, string message, int offset, int endOffset, int tokenIndex)
            {
                this.code = code;
                // A null message is stored as an empty string, so getMessage never returns null.
                this.message = message == null ? "" : message;
                this.offset = offset;
                this.endOffset = endOffset;
                this.tokenIndex = tokenIndex;
            }

            public string getCode()
            {
                return code;
            }

            public string getMessage()
            {
                return message;
            }

            public int getOffset()
            {
                return offset;
            }

            public int getEndOffset()
            {
                return endOffset;
            }

            public int getTokenIndex()
            {
                return tokenIndex;
            }
        }
    }
}
