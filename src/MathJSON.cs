/*
 * Exports and imports expressions, programs and definitions as MathJSON through
 * MathJSONUtils.Exchange. Each call runs inside convert, which turns a ConversionFailure into a
 * failed Result carrying that diagnostic; other exceptions propagate. The plain-string exports
 * return the JSON on success, or an error JSON built from the diagnostic on failure.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser {
	/// <summary>MathJSON exchange with result containers and diagnostics.</summary>
	public sealed class MathJSON {
		/// <summary>Options for MathJSON import.</summary>
		public sealed class ImportOptions {
			/// <summary>
			/// Options are immutable, so withKilometresAsScalar returns a new instance and this
			/// shared default is never changed.
			/// </summary>
			static readonly ImportOptions DEFAULTS = new ImportOptions(false);
			internal readonly bool kilometresAsScalar;
			ImportOptions(bool kilometres) { kilometresAsScalar=kilometres; }
			public static ImportOptions defaults() { return DEFAULTS; }
			/// <summary>Returns options that set whether kilometres are treated as a scalar.</summary>
			public ImportOptions withKilometresAsScalar(bool allowed) {
				return new ImportOptions(allowed);
			}
		}

		/// <summary>Immutable result of an exchange operation.</summary>
		public sealed class Result<T> {
			readonly T value;
			readonly Diagnostic error;
			readonly IList<Diagnostic> diagnostics;
			internal Result(T value, Diagnostic error, IList<Diagnostic> diagnostics) {
				this.value = value; this.error = error;
				// The diagnostics are copied into a read-only array. Later changes to the caller's
				// list don't show through, and callers can't modify the stored list.
				this.diagnostics = Array.AsReadOnly(new List<Diagnostic>(diagnostics).ToArray());
			}
			/// <summary>
			/// Success depends only on error being null, not on the value.
			/// </summary>
			public bool isSuccess() { return error == null; }
			public T getValue() { return value; }
			public Diagnostic getError() { return error; }
			public IList<Diagnostic> getDiagnostics() { return diagnostics; }
		}

		/// <summary>Immutable diagnostic record.</summary>
		public sealed class Diagnostic {
			readonly string code, path, message;
			readonly int offset;
			internal Diagnostic(string code, string path, int offset, string message) {
				this.code = code; this.path = path; this.offset = offset;
				// A null message is stored as empty, so getMessage never returns null.
				this.message = message == null ? "" : message;
			}
			public string getCode() { return code; }
			public string getPath() { return path; }
			public int getOffset() { return offset; }
			public string getMessage() { return message; }
		}

		public static string exportExpression(Expression expression) {
			return asJson(exportExpressionWithDiagnostics(expression));
		}
		public static Result<string> exportExpressionWithDiagnostics(Expression expression) {
			return convert<string>(() => MathJSONUtils.Exchange.exportExpression(expression));
		}
		public static string exportProgram(Expression expression) {
			return asJson(exportProgramWithDiagnostics(expression));
		}
		public static Result<string> exportProgramWithDiagnostics(Expression expression) {
			return convert<string>(() => MathJSONUtils.Exchange.exportProgram(expression));
		}
		public static Result<Expression> importExpression(string json, params PrimitiveElement[] definitions) {
			return importExpressionWithOptions(json, ImportOptions.defaults(), definitions);
		}
		public static Result<Expression> importExpressionWithOptions(string json, ImportOptions options,
				params PrimitiveElement[] definitions) {
			return convert<Expression>(() => MathJSONUtils.Exchange.importExpression(json, options, definitions));
		}
		public static Result<PrimitiveElement> importDefinition(string json, params PrimitiveElement[] definitions) {
			return convert<PrimitiveElement>(() => MathJSONUtils.Exchange.importDefinition(json, definitions));
		}
		public static string exportDefinition(PrimitiveElement definition) {
			return asJson(exportDefinitionWithDiagnostics(definition));
		}
		public static Result<string> exportDefinitionWithDiagnostics(PrimitiveElement definition) {
			return convert<string>(() => MathJSONUtils.Exchange.exportDefinition(definition));
		}

		private static Result<T> convert<T>(Func<Result<T>> conversion) {
			try { return conversion(); }
			catch (MathJSONUtils.ConversionFailure failure) {
				// A failed result keeps only the failure's diagnostic, as its error, together with
				// default(T) and an empty diagnostics list.
				return new Result<T>(default(T), failure.diagnostic, new Diagnostic[0]);
			}
		}
		private static string asJson(Result<string> result) {
			return result.isSuccess()
				? result.getValue() : MathJSONUtils.Codec.errorJson(result.getError());
		}
		private MathJSON() { }
	}
}
