/*
 * Bounds each thread's expression calculations by nesting depth and a shared work budget, and
 * stops them cooperatively by throwing Stop. One context per thread is reached through current().
 * The outermost calculateNumerical or calculateNumericalValues call begins an operation that
 * resets the limits, and nested calls reuse it. enterExpression and leaveExpression bracket each
 * nested expression, while numerical code draws on the same budget through the work methods. While
 * a host callback runs inside an operation, its depth is marked, so budget failures there return
 * false, and mXparser calls made from the callback turn a Stop into an expression error with a NaN
 * or null result.
 */
using System;

namespace org.mariuszgromada.math.mxparser {

    /**
    * Per thread evaluation context bounding depth and work of expression calculations.
    */
    internal sealed class EvaluationContext {

        /// <summary>
        /// Held weakly, so a context that nothing else references can be reclaimed; current() then
        /// builds a fresh one, and per-thread state such as operationNumber starts again from zero.
        /// </summary>
        [ThreadStatic]
        private static WeakReference threadContext;
        /// <summary>
        /// Set only by beginOperation; until then it stays 0.
        /// </summary>
        private int maximumDepth;
        /// <summary>
        /// Number of expressions entered and not yet left, compared with both maximumDepth and
        /// hostEntryDepth.
        /// </summary>
        private int depth;
        /// <summary>
        /// enterExpression subtracts before it tests, so this can end below zero after a WORK stop.
        /// </summary>
        private long remainingWork;
        /// <summary>
        /// Cost of one enterExpression call; 0 marks an unlimited budget (configured limit 0),
        /// which every work check treats as always available.
        /// </summary>
        private int expressionWork;
        /// <summary>
        /// True from beginOperation until endOperation; while it is set, nested beginOperation
        /// calls return false and share this budget.
        /// </summary>
        private bool active;
        private StopReason stopReason;
        private long operationNumber;
        /// <summary>
        /// Depth at which a host callback is running, or -1 when no level is marked.
        /// </summary>
        private int hostEntryDepth = -1;

        /**
        * Private default constructor.
        */
        private EvaluationContext() { }

        /**
        * Method returns object instance.
        *
        * @return Context object.
        */
        internal static EvaluationContext current() {
            WeakReference context = threadContext;
            EvaluationContext result = context == null ? null : (EvaluationContext) context.Target;
            // A missing or reclaimed context is replaced and stored for later calls on this
            // thread.
            if (result == null) {
                result = new EvaluationContext();
                threadContext = new WeakReference(result);
            }
            return result;
        }

        /**
        * Method calculates one expression value in the current evaluation context.
        *
        * @param expression - Expression object
        * @param cancelId   - pool cancel id or -1
        * @return Numerical value.
        */
        internal double calculateSample(Expression expression, int cancelId) {
            // Passes this context so the calculation counts against its depth and work limits.
            return expression.calculateCoreWithCancel(null, cancelId, false, this);
        }

        /**
        * Method begins an embedded expression context matching the top-level budget.
        *
        * @return True when this context owns beginning of the embedded context.
        */
        internal bool beginOperation() {
            // Already inside an operation: the outer limits and budget are kept so nested
            // calculations share them, and the false result tells the caller not to call
            // endOperation.
            if (active) return false;
            active = true;
            operationNumber++;
            maximumDepth = mXparser.MAX_EVALUATION_DEPTH;
            configureWork();
            // The stop reason is cleared only here, so a reason recorded by one operation stays
            // visible until the next one begins.
            stopReason = StopReason.NONE;
            return true;
        }

        /**
        * Configures the evaluation work budget.
        */
        private void configureWork() {
            remainingWork = mXparser.MAX_EVALUATION_WORK;
            // Example: a limit of 1000 gives 1000 units at 1 unit per expression, while a limit of
            // 0 gives cost 0, so nothing is ever deducted.
            expressionWork = remainingWork == 0 ? 0 : 1;
        }

        /**
        * Method ends the embedded expression context.
        */
        internal void endOperation() {
            active = false;
        }

        /**
        * Method counts one expression evaluation.
        */
        internal void enterExpression() {
            // The checks short-circuit, so work is deducted only when no stop is recorded and the
            // depth is below the maximum. Example: with remainingWork 0, the subtraction yields -1
            // and the stop is recorded as WORK.
            if (stopReason != StopReason.NONE || depth >= maximumDepth || (remainingWork -= expressionWork) < 0) {
                // Only the first recorded reason is kept; a depth overrun takes precedence over
                // work when naming it.
                if (stopReason == StopReason.NONE) stopReason = depth >= maximumDepth ? StopReason.DEPTH : StopReason.WORK;
                throw new Stop();
            }
            // Depth grows only on success, so leaveExpression must follow only an enterExpression
            // that returned normally.
            depth++;
        }

        /**
        * Method leaves the expression evaluation.
        */
        internal void leaveExpression() {
            depth--;
        }

        /**
        * Method returns information whether a stop was requested.
        *
        * @return True when evaluation should stop.
        */
        internal bool isStopped() {
            return stopReason != StopReason.NONE;
        }

        /**
        * Method checks cooperative stop request.
        */
        internal void checkStopped() {
            if (stopReason != StopReason.NONE) {
                throw new Stop();
            }
        }

        /**
        * Method consumes numerical work from context budget.
        *
        * @param work - consumed work units
        */
        internal void consumeWork(long work) {
            if (!tryConsumeNumericalWork(work)) {
                if (stopReason == StopReason.NONE) stopReason = StopReason.WORK;
                throw new Stop();
            }
        }

        /**
        * Method returns information whether numerical work is available, using local bounds when standalone.
        *
        * @param work - consumed work units
        * @return True when work is available.
        */
        internal bool tryConsumeNumericalWork(long work) {
            // Negative requests are always refused, even with an unlimited budget.
            if (work < 0L) return false;
            if (expressionWork == 0) return true;
            // Example: with 5 units left, a request for 5 succeeds and leaves 0, while a request
            // for 6 fails and leaves the budget untouched.
            if (work > remainingWork) {
                if (active) {
                    if (stopReason == StopReason.NONE) stopReason = StopReason.WORK;
                    // At a host entry level the stop is recorded but not thrown, so host code
                    // receives false and the Stop is raised by checkStopped after the callback
                    // returns. A standalone context is never active, so it only returns false.
                    if (!isHostEntry()) throw new Stop();
                }
                return false;
            }
            remainingWork -= work;
            return true;
        }

        /**
        * Method reserves a fixed size batch of existing budget for numerical blocks.
        *
        * @param preferred - desired number of budget units
        * @return Reserved number of budget units.
        */
        internal int reserveNumericalWorkBlock(int preferred) {
            if (expressionWork == 0) return preferred;
            // With nothing left, this goes through tryConsumeNumericalWork so that an active
            // operation records and throws the WORK stop; otherwise it returns 0.
            if (remainingWork <= 0L) {
                return tryConsumeNumericalWork(1L) ? 1 : 0;
            }
            // Example: preferred 64 with 10 units left reserves 10 and leaves 0. The whole batch
            // is deducted up front.
            int result = (int) Math.Min(preferred, remainingWork);
            remainingWork -= result;
            return result;
        }

        /**
        * Method returns object instance for direct numerical calculations, creating a standalone one when no operation is active.
        *
        * @return Context object.
        */
        internal static EvaluationContext numericalWork() {
            return numericalWork(true);
        }

        /**
        * Method returns object instance for direct numerical calculations, optionally restricted to active operation work.
        *
        * @param allowStandalone - if true, creates a local budget outside active operation work
        * @return Context object or null.
        */
        internal static EvaluationContext numericalWork(bool allowStandalone) {
            EvaluationContext result = activeContext();
            // Without an active operation, the standalone context is not stored in threadContext
            // and has its own fresh budget.
            if (result != null || !allowStandalone) return result;
            result = new EvaluationContext();
            result.configureWork();
            return result;
        }

        /**
        * Method limits an unprotected numerical block to the remaining active work budget.
        *
        * @param size - maximal requested block size
        * @return Allowed block size.
        */
        internal int limitWorkSize(int size) {
            checkStopped();
            // Only caps the size and deducts nothing. Example: size 100 with 30 units left returns
            // 30.
            if (expressionWork == 0 || remainingWork >= size) {
                return size;
            }
            return (int) remainingWork;
        }

        /**
        * Method returns information whether this is an exposed host entry level.
        *
        * @return True when host callbacks belong to this level.
        */
        internal bool isHostEntry() {
            // Because hostEntryDepth is -1 when no level is marked, this is true only inside
            // calculateHostCallback at the depth where it started.
            return depth == hostEntryDepth;
        }

        /**
        * Method keeps host callbacks executed by the current mXparser operation in that operation.
        *
        * @param calculation - host calculation
        * @return Numerical value.
        */
        internal static double calculateHostCallback(Func<double> calculation) {
            EvaluationContext context = current();
            // Outside an operation the callback runs with no limits applied.
            if (!context.active) {
                return calculation();
            }
            context.checkStopped();
            int previousHostEntryDepth = context.hostEntryDepth;
            // Marks the current depth so work failures inside the callback return false, and so
            // hasActiveOperation reports false, instead of a Stop crossing host code.
            context.hostEntryDepth = context.depth;
            try {
                double result = calculation();
                // Converts any stop recorded during the callback into a Stop for the enclosing
                // calculation.
                context.checkStopped();
                return result;
            } finally {
                // Restoring the previous marker lets nested callbacks unwind in order.
                context.hostEntryDepth = previousHostEntryDepth;
            }
        }

        /**
        * Method records and interrupts mXparser evaluation after recovered native stack exhaustion.
        */
        internal void stopAfterStackOverflow() {
            // An earlier reason is kept if one was already recorded.
            if (stopReason == StopReason.NONE) stopReason = StopReason.STACK_OVERFLOW;
            throw new Stop();
        }

        /**
        * Method returns number of mXparser operations executed by this thread.
        *
        * @return Operation number.
        */
        internal long getOperationNumber() {
            return operationNumber;
        }

        /**
        * Method reports recorded stop reason to expression error handling.
        *
        * @param expression - expression object
        */
        internal void reportStop(Expression expression) {
            StringResources stringResources = StringModel.STRING_RESOURCES;
            if (stopReason == StopReason.WORK) {
                expression.registerErrorWhileCalculate(stringResources.EVALUATION_WORK_LIMIT_EXCEEDED);
            } else {
                // A DEPTH or STACK_OVERFLOW reason is wrapped in the general calculation-error
                // text; WORK gets its own message.
                string reason = stopReason == StopReason.STACK_OVERFLOW ? stringResources.EVALUATION_STACK_OVERFLOW : stringResources.EVALUATION_DEPTH_LIMIT_EXCEEDED;
                expression.registerErrorWhileCalculate(stringResources.ERROR_WHILE_EXECUTING_THE_CALCULATE + " " + stringResources.EXCEPTION + StringInvariant.COLON_SPACE + reason + " " + stringResources.RECURSION_CALLS_COUNTER_EXCEEDED);
            }
        }

        /**
        * Method returns information whether the current thread has an active embedded expression context.
        *
        * @return True when nested expression work belongs to the current stack.
        */
        internal static bool hasActiveOperation() {
            EvaluationContext context = activeContext();
            // At a host entry level, work belongs to the host callback rather than to the
            // calculation stack.
            return context != null && !context.isHostEntry();
        }

        private static EvaluationContext activeContext() {
            WeakReference context = threadContext;
            EvaluationContext result = context == null ? null : (EvaluationContext) context.Target;
            // Unlike current(), this never creates a context and ignores one that is not active.
            return result == null || !result.active ? null : result;
        }

        internal static bool consumeNumericalWork(long work) {
            EvaluationContext context = activeContext();
            if (context != null) return context.tryConsumeNumericalWork(work);
            // Outside an operation, the request is only compared with the configured limit and
            // nothing is deducted. Example: with a limit of 1000, work 1500 is refused; with a
            // limit of 0, everything passes.
            int configuredWork = mXparser.MAX_EVALUATION_WORK;
            return configuredWork == 0 || work <= configuredWork;
        }

        /**
        * Method wraps host callbacks to return a recoverable Not-A-Number result.
        *
        * @param expression - expression object
        * @param calculation - host calculation
        * @return Numerical value.
        */
        internal static double calculateNumerical(Expression expression, Func<double> calculation) {
            EvaluationContext context = current();
            // The outermost call owns the operation and must end it in the finally block.
            bool operationOwner = context.beginOperation();
            int previousHostEntryDepth = context.hostEntryDepth;
            bool previousHostEntry = context.isHostEntry();
            // When called from a host callback, the marker is cleared so stops inside this
            // calculation throw again instead of returning false.
            if (previousHostEntry) {
                context.hostEntryDepth = -1;
            }
            try {
                context.checkStopped();
                double result = calculation();
                context.checkStopped();
                return result;
            } catch (Stop) when (operationOwner | previousHostEntry) {
                if (expression != null) context.reportStop(expression);
                return double.NaN;
            } finally {
                context.hostEntryDepth = previousHostEntryDepth;
                if (operationOwner) context.endOperation();
            }
        }

        /**
        * Method wraps host value generation to return a recoverable null result.
        *
        * @param expression - expression object
        * @param calculation - host calculation
        * @return Numerical values.
        */
        internal static double[] calculateNumericalValues(Expression expression, Func<double[]> calculation) {
            // Follows the same protocol as calculateNumerical, but a stop yields null instead of
            // NaN.
            EvaluationContext context = current();
            bool operationOwner = context.beginOperation();
            int previousHostEntryDepth = context.hostEntryDepth;
            bool previousHostEntry = context.isHostEntry();
            if (previousHostEntry) {
                context.hostEntryDepth = -1;
            }
            try {
                context.checkStopped();
                double[] result = calculation();
                context.checkStopped();
                return result;
            } catch (Stop) when (operationOwner | previousHostEntry) {
                if (expression != null) context.reportStop(expression);
                return null;
            } finally {
                context.hostEntryDepth = previousHostEntryDepth;
                if (operationOwner) context.endOperation();
            }
        }

        /**
        * Cooperative stop exception.
        */
        internal sealed class Stop : Exception {
            /// <summary>
            /// Carries no message; the reason is stored in the context and read by reportStop.
            /// </summary>
            public Stop() {
            }
        }

        /// <summary>
        /// NONE means the calculation may continue; every site that records a reason first checks
        /// for NONE, so the first reason wins.
        /// </summary>
        private enum StopReason {
            NONE,
            DEPTH,
            STACK_OVERFLOW,
            WORK
        }

    }

}
