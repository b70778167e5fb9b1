/*
 * Calculation under EvaluationContext: the vocabulary groups, user definitions and host
 * extensions, the depth, work and stack limits, cancellation of all calculations or one cancel
 * id, and the Korean messages.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using org.mariuszgromada.math.mxparser;
using Xunit;

namespace Expressions.Tests {
    public class CalculationTests {
        /// <summary>
        /// Builds the expression with the given user definitions and returns calculate's result. No
        /// error check is done here, so a failed calculation arrives at the caller's assertion as
        /// NaN.
        /// </summary>
        internal static double calc(string text, params PrimitiveElement[] definitions) {
            return new Expression(text, definitions).calculate();
        }
        /// <summary>
        /// Asserts that the calculation failed, shown by NaN, and returns the error message.
        /// Callers can then match the text of the limit or cancellation that stopped it.
        /// </summary>
        private static string error(string text, params PrimitiveElement[] definitions) {
            Expression e = new Expression(text, definitions);
            Assert.True(double.IsNaN(e.calculate()));
            return e.getErrorMessage();
        }

        /// <summary>
        /// Host function extension. With inner left null it returns ten times the last parameter
        /// set, so s(3) gives 30. With inner set it hands the call to that expression, so heavy
        /// work can run inside a host call.
        /// </summary>
        private sealed class Scale : FunctionExtension {
            private double x;
            internal Expression inner;
            public void setParameterValue(int index, double value) { x = value; }
            public double calculate() { return inner == null ? 10 * x : inner.calculate(); }
        }
        private sealed class Source : ArgumentExtension {
            public double getArgumentValue() { return 7; }
        }

        /// <summary>
        /// Each row is checked with x=3. "2^3^2"=512 shows that power groups to the right (2^9).
        /// "-2^2"=4 shows the sign folding into the literal -2 before squaring. In the second mixed
        /// row, # is remainder (10#3=1), \ is integer division (7\2=3), ^^ is tetration (2^^3=16)
        /// and 50% is 0.5. In the first mixed row, 2^-x!*4 is 2^-(3!)*4=0.0625.
        /// </summary>
        [Theory]
        [InlineData("2+3*4", 14)]
        [InlineData("2^3^2", 512)]
        [InlineData("-2^2", 4)]
        [InlineData("2^-1*4", 2)]
        [InlineData("2^-x!*4+2^-x#2+2^^+x/x*2+2^x!^0", 0.0625 + 0.5 + 4 + 2)]
        [InlineData("10#3+7\\2+2^^3+5!+50%", 1 + 3 + 16 + 120 + 0.5)]
        [InlineData("√16+∛27+∜16", 9)]
        [InlineData("(2<3)+(3<=3)+(1=2)+(1<>2)+(2>=3)", 3)]
        [InlineData("(1&0)+(1|0)+~0+(1-->0)+(1<->1)+(1(+)1)", 3)]
        [InlineData("@~0+(5@&3)+(5@|3)+(1@<<3)", -1 + 1 + 7 + 8)]
        [InlineData("[NaN]??2", 2)]
        [InlineData("sin(pi/2)+log(2,8)+root(3,27)+ln(e)+log10(1000)+abs(-2)+floor(2.7)+ceil(2.1)+sgn(-5)", 1 + 3 + 3 + 1 + 3 + 2 + 2 + 3 - 1)]
        [InlineData("if(1>0,5,6)+iff(0,1,1,2)+min(3,1,2)+max(3,1,2)+gcd(12,18)+lcm(4,6)", 5 + 2 + 1 + 3 + 6 + 12)]
        [InlineData("add(1,2,3)+multi(2,3)+mean(1,2,3)+med(5,1,3)+mode(1,2,2)+coalesce([NaN],4)", 6 + 6 + 2 + 3 + 2 + 4)]
        [InlineData("round(2.567,2)+mod(7,3)+ConFrac(1,2)+base(2,1,0,1)+ndig10(12345)", 2.57 + 1 + 1.5 + 5 + 5)]
        [InlineData("[km]*2+[true]+[false]+[%]*100", 2002)]
        [InlineData("sum(i,1,100,i)+prod(i,1,5,i)", 5050 + 120)]
        [InlineData("avg(i,1,4,i)+mini(i,1,4,(i-2)^2)+maxi(i,1,3,i)", 2.5 + 0 + 3)]
        [InlineData("del(x^2,x,1)+nab(x^2,x,1)", 7 + 5)]
        public void vocabularyCalculates(string text, double value) {
            // Compared to 9 decimal places. x is supplied to every row, even rows that do not use
            // it.
            Assert.Equal(value, calc(text, new Argument("x", 3)), 9);
        }

        [Fact]
        public void numericalCalculusAndDegreesMode() {
            // Integration and differentiation are numerical, so the precision is looser. dern is
            // the second derivative of x^3 at x=1, which is 6, checked to 4 places.
            Assert.Equal(9, calc("int(x^2,x,0,3)"), 6);
            Assert.Equal(12, calc("der(x^3,x,2)"), 6);
            Assert.Equal(6, calc("dern(x^3,2,x)", new Argument("x", 1)), 4);
            Assert.Equal(Math.Sqrt(2), calc("solve(x^2-2,x,0,2)"), 8);
            // The variance of {1,2} comes out as 0.5, the sample form, not the population form
            // 0.25.
            Assert.Equal(0.5, calc("vari(i,1,2,i)"), 12);
            // Degrees mode is global. The finally block puts radians back so later tests are
            // unaffected. atan(1)=45 shows that inverse functions return degrees in this mode.
            try {
                mXparser.setDegreesMode();
                Assert.Equal(1, calc("sin(90)"), 12);
                Assert.Equal(45, calc("atan(1)"), 12);
            } finally {
                mXparser.setRadiansMode();
            }
        }

        [Fact]
        public void userDefinitionsCalculate() {
            Argument x = new Argument("x", 3);
            // y depends on the x object and is computed again on each calculation, so after x is
            // set to 4, y gives 8.
            Argument y = new Argument("y", "2*x", x);
            Assert.Equal(6, calc("y", y));
            Assert.Equal(7, calc("y+1", y));
            x.setArgumentValue(4);
            Assert.Equal(8, calc("y", y));
            Function f = new Function("f(n)=if(n<=1,1,n*f(n-1))");
            Assert.Equal(3628800, calc("f(10)", f));
            // [npar] is the count of parameters passed and par(i) is the i-th one, so
            // g(1,2,3)=1+2+3.
            Function g = new Function("g(...)=sum(i,1,[npar],par(i))");
            Assert.Equal(6, calc("g(1,2,3)", g));
            RecursiveArgument fib = new RecursiveArgument("fib", "fib(n-1)+fib(n-2)", "n");
            fib.addBaseCase(0, 0);
            fib.addBaseCase(1, 1);
            Assert.Equal(832040, calc("fib(30)", fib));
            // q is added to acc as a definition, so acc(5) sums q five times. Changing q to 2
            // gives 10, which shows that q is read at calculation time. Both calls run on a fresh
            // thread.
            Argument q = new Argument("q", 1);
            RecursiveArgument acc = new RecursiveArgument("acc", "q + acc(k-1)", "k");
            acc.addDefinitions(q);
            acc.addBaseCase(0, 0);
            Expression sum = new Expression("acc(5)", acc, q);
            Assert.Equal(5, onNewThread(sum.calculate));
            q.setArgumentValue(2);
            Assert.Equal(10, onNewThread(sum.calculate));
            // a(n)=q*a(n-1) with a(0)=1 gives a(2)=q². Because sum's index q drives the
            // definition's q, the result is 1+4+9=14.
            RecursiveArgument power = new RecursiveArgument("a", "q*a(n-1)", "n");
            power.addDefinitions(q);
            power.addBaseCase(0, 1);
            Assert.Equal(14, calc("sum(q,1,3,a(2))", power, q));
            Assert.Equal(4, calc("[c]^2", new Constant("[c]", 2)));
            Assert.Equal(37, calc("s(3)+a", new Function("s", new Scale()), new Argument("a", new Source())));
        }

        [Fact]
        public void limitsStopWithTheirMessages() {
            StringResources resources = StringModel.getStringResources();
            // r has no base case, so its recursion only ends when the depth limit stops it.
            RecursiveArgument r = new RecursiveArgument("r", "r(n-1)+1", "n");
            Assert.Contains(resources.EVALUATION_DEPTH_LIMIT_EXCEEDED, error("r(5)", r));
            // The depth limit is saved and lifted so that deep recursion reaches the
            // stack-overflow guard instead. The finally block restores the saved limit.
            int depth = mXparser.MAX_EVALUATION_DEPTH;
            try {
                mXparser.MAX_EVALUATION_DEPTH = int.MaxValue;
                Function deep = new Function("deep(n)=if(n<=0,0,1+deep(n-1))");
                Assert.Contains(resources.EVALUATION_STACK_OVERFLOW, error("deep(10000000)", deep));
            } finally {
                mXparser.MAX_EVALUATION_DEPTH = depth;
            }
            try {
                // With a work limit of 1000, a 100000-term sum fails with exactly the limit
                // message. The same happens when the sum runs inside the Scale host call. A
                // 100-term sum still finishes within the limit.
                mXparser.MAX_EVALUATION_WORK = 1000;
                Assert.Equal(resources.EVALUATION_WORK_LIMIT_EXCEEDED, error("sum(i,1,100000,i)"));
                Scale host = new Scale { inner = new Expression("sum(i,1,100000,i)") };
                Assert.Equal(resources.EVALUATION_WORK_LIMIT_EXCEEDED, error("h(1)", new Function("h", host)));
                Assert.Equal(5050, calc("sum(i,1,100,i)"));
            } finally {
                // Sets the global work limit back to 0, the value every finally block in these
                // tests restores.
                mXparser.MAX_EVALUATION_WORK = 0;
            }
        }

        /// <summary>
        /// Runs the delegate on a new thread and waits for it. result stays NaN if the delegate
        /// never assigns it.
        /// </summary>
        private static double onNewThread(Func<double> run) {
            double result = double.NaN;
            Thread thread = new Thread(() => result = run());
            thread.Start();
            thread.Join();
            return result;
        }

        /// <summary>
        /// Starts the calculation on a pool task and waits 200 ms so it is under way before cancel
        /// runs. task.Result then blocks until the calculation returns, and must give NaN. The
        /// default sum up to 10^10 is long enough not to finish within the wait.
        /// </summary>
        private static string cancelled(Func<Expression, double> run, Action cancel, string text = "sum(i,1,10^10,i)") {
            Expression e = new Expression(text);
            Task<double> task = Task.Run(() => run(e));
            Thread.Sleep(200);
            cancel();
            Assert.True(double.IsNaN(task.Result));
            return e.getErrorMessage();
        }

        [Fact]
        public void cancellationFromAnotherThread() {
            string finishing = StringModel.getStringResources().CANCEL_REQUEST_FINISHING;
            try {
                // The global cancel flag stays set after use, so it is reset before the next run.
                // The Harm row checks that cancellation also reaches a long-running built-in.
                Assert.Equal(finishing, cancelled(e => e.calculate(), mXparser.cancelCurrentCalculation));
                mXparser.resetCancelCurrentCalculationFlag();
                Assert.Equal(finishing, cancelled(e => e.calculate(), mXparser.cancelCurrentCalculation, "Harm(1, 100000000000)"));
            } finally {
                mXparser.resetCancelCurrentCalculationFlag();
            }
            int id = mXparser.acquireCancelId();
            try {
                Assert.Equal(finishing, cancelled(e => e.calculate(id), () => mXparser.cancelCurrentCalculation(id)));
                Assert.False(mXparser.isCurrentCalculationCancelled());
                mXparser.resetCancelCurrentCalculationFlag(id);
                Assert.Equal(3, new Expression("1+2").calculate(id));
            } finally {
                mXparser.releaseCancelId(id);
            }
            // Once released, the id can be reserved exactly once. A second reserve fails while the
            // id is held.
            Assert.True(mXparser.reserveCancelId(id));
            Assert.False(mXparser.reserveCancelId(id));
            mXparser.releaseCancelId(id);
        }

        [Fact]
        public void cancelledConversionIsResourceLimit() {
            // Joins 3000 '1' characters with '+' into the 3000-term sum 1+1+…+1. While the global
            // cancel flag is set, the export reports RESOURCE_LIMIT. After the reset, the same
            // export succeeds.
            Expression e = new Expression(string.Join("+", new string('1', 3000).ToCharArray()));
            try {
                mXparser.cancelCurrentCalculation();
                Assert.Equal("RESOURCE_LIMIT", MathJSON.exportExpressionWithDiagnostics(e).getError().getCode());
            } finally {
                mXparser.resetCancelCurrentCalculationFlag();
            }
            Assert.True(MathJSON.exportExpressionWithDiagnostics(e).isSuccess());
        }

        [Fact]
        public void importedMathJSONCalculates() {
            Argument x = new Argument("x", 3);
            // With x=3, the imported x^2+1 gives 10. The Rational row gives -3/2, and the Sum of
            // i^2 over 1..10 gives 385.
            Assert.Equal(10, MathJSON.importExpression("[\"Add\",[\"Power\",\"x\",2],1]", x).getValue().calculate());
            Assert.Equal(-1.5, MathJSON.importExpression("[\"Rational\",-3,2]").getValue().calculate());
            Assert.Equal(385, MathJSON.importExpression("[\"Sum\",[\"Power\",\"i\",2],[\"Limits\",\"i\",1,10]]").getValue().calculate());
            Function g = (Function) MathJSON.importDefinition("[\"DefineFunction\",\"g\",[\"Function\",[\"Add\",\"u\",\"v\"],\"u\",\"v\"]]").getValue();
            Assert.Equal(5, calc("g(2,3)", g));
        }

        [Fact]
        public void koreanMessages() {
            try {
                // The language is global. The finally block restores the work limit and English.
                StringModel.setLanguageKorean();
                Assert.Equal("계산 작업량 한도를 초과했습니다.", StringModel.getStringResources().EVALUATION_WORK_LIMIT_EXCEEDED);
                mXparser.MAX_EVALUATION_WORK = 10;
                // A work limit of 10 is exceeded by the 100-term sum, so the limit message comes
                // back in Korean.
                Assert.Equal("계산 작업량 한도를 초과했습니다.", error("sum(i,1,100,i)"));
                Expression broken = new Expression("1+");
                Assert.False(broken.checkSyntax());
                Assert.StartsWith("오류", broken.getErrorMessage());
            } finally {
                mXparser.MAX_EVALUATION_WORK = 0;
                StringModel.setLanguageEnglish();
            }
        }
    }
}
