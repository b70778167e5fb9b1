/*
 * Global settings of the library: degrees or radians for trigonometric functions, whether user
 * definitions may reuse built-in spellings, the removal and renaming of built-in keywords (read
 * by the lexer and, as a snapshot, by the LaTeX converter), the evaluation limits that
 * EvaluationContext applies, and the cancel requests: one for every running calculation, or one
 * per cancel id through CancellationRegistry.
 */
using System;
using System.Collections.Generic;

namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Static settings and cancellation of calculations.
    /// </summary>
    public sealed class mXparser {
        /// <summary>
        /// Nesting limit of one calculation: each dependent argument, user function body,
        /// recursive argument or calculus sample entered counts one level.
        /// </summary>
        public static int MAX_EVALUATION_DEPTH = 2000;
        /// <summary>
        /// Work budget of one calculation in expression evaluations and numerical steps; 0 means
        /// unlimited.
        /// </summary>
        public static int MAX_EVALUATION_WORK = 0;
        private static volatile bool degreesMode = false;
        private static volatile bool overrideBuiltinTokens = false;
        private static volatile bool cancelRequested = false;
        private static readonly object TOKENS_LOCK = new object();
        private static List<string> removedBuiltinTokens = new List<string>();
        private static Dictionary<string, string> modifiedBuiltinTokens = new Dictionary<string, string>();
        /// <summary>
        /// Changes each time the removed or renamed tokens change, so cached keyword lists can
        /// tell that they are stale.
        /// </summary>
        internal static volatile int tokensVersion = 0;
        [ThreadStatic]
        private static int currentCancelId;

        public static void setDegreesMode() { degreesMode = true; }
        public static void setRadiansMode() { degreesMode = false; }
        public static bool checkIfDegreesMode() { return degreesMode; }

        public static void setToOverrideBuiltinTokens() { overrideBuiltinTokens = true; }
        public static void setNotToOverrideBuiltinTokens() { overrideBuiltinTokens = false; }
        public static bool checkIfsetToOverrideBuiltinTokens() { return overrideBuiltinTokens; }

        /// <summary>
        /// Removes built-in keywords by spelling; a removed spelling lexes as an unknown name.
        /// </summary>
        public static void removeBuiltinTokens(params string[] tokens) {
            if (tokens == null) return;
            lock (TOKENS_LOCK) {
                List<string> removed = new List<string>(removedBuiltinTokens);
                foreach (string token in tokens)
                    if (token != null && !removed.Contains(token)) removed.Add(token);
                removedBuiltinTokens = removed;
                tokensVersion++;
            }
        }
        public static void unremoveAllBuiltinTokens() {
            lock (TOKENS_LOCK) {
                removedBuiltinTokens = new List<string>();
                tokensVersion++;
            }
        }
        /// <summary>
        /// Renames a built-in keyword: the new spelling lexes as the keyword, the old one no
        /// longer does.
        /// </summary>
        public static void modifyBuiltinToken(string currentToken, string newToken) {
            if (currentToken == null || newToken == null || newToken.Length == 0) return;
            lock (TOKENS_LOCK) {
                Dictionary<string, string> modified = new Dictionary<string, string>(modifiedBuiltinTokens);
                modified[currentToken] = newToken;
                modifiedBuiltinTokens = modified;
                tokensVersion++;
            }
        }
        public static void unmodifyAllBuiltinTokens() {
            lock (TOKENS_LOCK) {
                modifiedBuiltinTokens = new Dictionary<string, string>();
                tokensVersion++;
            }
        }
        /// <summary>
        /// A snapshot of the override setting and the removed and renamed built-in tokens.
        /// </summary>
        public static BuiltinTokensConfig getBuiltinTokensConfig() {
            lock (TOKENS_LOCK) {
                return new BuiltinTokensConfig(overrideBuiltinTokens, removedBuiltinTokens, modifiedBuiltinTokens);
            }
        }

        /// <summary>
        /// Asks every running calculation to stop; they return NaN until the flag is reset.
        /// </summary>
        public static void cancelCurrentCalculation() { cancelRequested = true; }
        public static void resetCancelCurrentCalculationFlag() { cancelRequested = false; }
        /// <summary>
        /// True when the global request is set, or when the cancel id of the calculation running
        /// on this thread was signalled. Never throws.
        /// </summary>
        public static bool isCurrentCalculationCancelled() {
            if (cancelRequested) return true;
            int id = currentCancelId;
            return id >= 1 && CancellationRegistry.isCancelled(id);
        }
        /// <summary>
        /// Takes a free cancel id for a calculation started with Expression.calculate(id).
        /// </summary>
        public static int acquireCancelId() { return CancellationRegistry.acquire(); }
        /// <summary>
        /// Claims a caller-chosen cancel id (1..32767); false when it is already held.
        /// </summary>
        public static bool reserveCancelId(int cancelId) { return CancellationRegistry.reserve(cancelId); }
        public static void releaseCancelId(int cancelId) { CancellationRegistry.release(cancelId); }
        public static void cancelCurrentCalculation(int cancelId) { CancellationRegistry.cancel(cancelId); }
        public static void resetCancelCurrentCalculationFlag(int cancelId) { CancellationRegistry.reset(cancelId); }
        /// <summary>
        /// Sets the cancel id of the calculation running on this thread and returns the previous
        /// one, which the caller restores when it finishes.
        /// </summary>
        internal static int setCurrentCancelId(int cancelId) {
            int previous = currentCancelId;
            currentCancelId = cancelId;
            return previous;
        }

        /// <summary>
        /// Snapshot of the built-in token settings, read once by its user.
        /// </summary>
        public sealed class BuiltinTokensConfig {
            public readonly bool overrideBuiltinTokens;
            internal readonly IList<string> removedTokens;
            internal readonly IReadOnlyDictionary<string, string> modifiedTokens;
            internal BuiltinTokensConfig(bool overrideBuiltinTokens, List<string> removed, Dictionary<string, string> modified) {
                this.overrideBuiltinTokens = overrideBuiltinTokens;
                removedTokens = removed.AsReadOnly();
                modifiedTokens = modified;
            }
            /// <summary>
            /// True when built-in keywords were removed or renamed.
            /// </summary>
            public bool hasTokenChanges() {
                return removedTokens.Count > 0 || modifiedTokens.Count > 0;
            }
        }
        private mXparser() { }
    }
}
