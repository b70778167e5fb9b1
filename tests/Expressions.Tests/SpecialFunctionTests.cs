/*
 * Special functions, number theory, distributions and random variables calculated from the
 * public API against known values; random draws in their range with sample means near the
 * expected ones; invalid arguments giving NaN; and every function keyword of the vocabulary
 * dispatched to a calculation.
 */
using System.Linq;
using org.mariuszgromada.math.mxparser;
using org.mariuszgromada.math.mxparser.parsertokens;
using Xunit;
using static Expressions.Tests.CalculationTests;

namespace Expressions.Tests {
    /// <summary>
    /// Each theory passes an expression string to calc and compares the result with
    /// Assert.Equal(expected, actual, precision), which rounds both values to that many decimal
    /// places before comparing.
    /// </summary>
    public class SpecialFunctionTests {
        [Theory]
        [InlineData("Gamma(5)", 24)]
        [InlineData("Gamma(0.5)^2", System.Math.PI)]
        [InlineData("sgnGamma(-0.5)+logGamma(100)", -1 + 359.1342053695754)]
        [InlineData("diGamma(1)", -0.5772156649015329)]
        [InlineData("GammaL(2,1)+GammaU(2,1)", 1)]
        [InlineData("GammaRegL(2,1)", 0.2642411176571153)]
        [InlineData("GammaRegU(0.5,2)", 0.04550026389635842)]
        [InlineData("Beta(2,3)+exp(logBeta(2,3))", 1.0 / 6)]
        [InlineData("BetaInc(0.5,2,3)+BetaReg(0.5,2,3)", 0.057291666666666664 + 0.6875)]
        [InlineData("LambW0(1)+LambW1(-0.1)", 0.5671432904097838 - 3.577152063957297)]
        [InlineData("erf(0.5)+erfInv(0.5)+erfcInv(1.5)", 0.5204998778130465 + 0.4769362762044699 - 0.4769362762044699)]
        [InlineData("Ei(1)+li(10)+Li(10)", 1.8951178163559368 + 6.1655995047872979 + 5.1204357248765122)]
        [InlineData("Sa(0.5)+sinc(0.5)", 0.6366197723675814 + 0.958851077208406)]
        public void specialFunctions(string text, double value) {
            // Nine decimals are required, so sums such as Gamma(0.5)^2 must match π closely,
            // because Gamma(0.5) is √π.
            Assert.Equal(value, calc(text), 9);
        }

        /// <summary>
        /// These arguments sit in tails and at larger or negative points; for example, qNor at
        /// 1e-10 probes the far lower tail of the standard normal.
        /// </summary>
        [Theory]
        [InlineData("erf(3)", 0.9999779095030014)]
        [InlineData("erfc(3)*10^5", 2.209049699858544)]
        [InlineData("erfInv(0.999)", 2.326753765513524)]
        [InlineData("Gamma(-0.5)", -3.5449077018110318)]
        [InlineData("GammaRegL(10,5)", 0.0318280573062048)]
        [InlineData("GammaRegL(2,5)", 0.9595723180054873)]
        [InlineData("BetaReg(0.9,2,3)", 0.9963)]
        [InlineData("diGamma(0.1)+diGamma(10)", -10.423754940411076 + 2.251752589066721)]
        [InlineData("li(0.5)+Ei(-1)", -0.37867104306108795 - 0.21938393439552062)]
        [InlineData("qNor(1e-10,0,1)", -6.361340902404056)]
        public void seriesSwitchOverPoints(string text, double value) {
            Assert.Equal(value, calc(text), 9);
        }

        /// <summary>
        /// Several results are added into one expression, so one expected sum checks them all:
        /// Bell(5)=52, Luc(5)=11 and Fib(10)=55 give 118.
        /// </summary>
        [Theory]
        [InlineData("Bell(5)+Luc(5)+Fib(10)", 52 + 11 + 55)]
        [InlineData("harm(4)+Harm(2,3)", 25.0 / 12 + 49.0 / 36)]
        [InlineData("Bern(2,0)+Stirl1(4,2)+Stirl2(4,2)+Euler(4,1)+Worp(3,1)", 1.0 / 6 + 11 + 7 + 11 + 7)]
        [InlineData("KDelta(1,1)+KDelta(1,2)+EulerPol(2,0.5)", 1 - 0.25)]
        [InlineData("C(5,2)+C(5.5,2)+nPk(5,2)", 10 + 12.375 + 20)]
        [InlineData("ispr(97)+ispr(91)+Pi(100)+Pi(1000)", 1 + 25 + 168)]
        [InlineData("nfact(360)+factval(360,3)+factexp(360,1)", 3 + 5 + 3)]
        [InlineData("ulp(1)+isNaN([NaN])+chi(1,0,1)+chiLR(1,0,1)+chiL(1,0,1)+chiR(1,0,1)", 2.220446049250313e-16 + 1 + 2)]
        public void numberTheoryAndIndicators(string text, double value) {
            // A term that evaluates to zero still has to be valid, because a NaN anywhere would
            // make the whole sum NaN.
            Assert.Equal(value, calc(text), 9);
        }

        /// <summary>
        /// Each q-function inverts its c-function, so feeding a cumulative value back, as in
        /// qFSned(cFSned(2,3,4),3,4), must recover the original argument.
        /// </summary>
        [Theory]
        [InlineData("pNor(0,0,1)", 0.3989422804014327)]
        [InlineData("cNor(1.96,0,1)", 0.9750021048517795)]
        [InlineData("qNor(0.975,0,1)", 1.959963984540054)]
        [InlineData("cStud(2,5)", 0.9490302605850709)]
        [InlineData("qStud(0.9490302605850709,5)", 2)]
        [InlineData("pChi2(2,2)+cChi2(3,2)", 0.18393972058572117 + 0.7768698398515702)]
        [InlineData("qChi2(0.7768698398515702,2)", 3)]
        [InlineData("cFSned(2,3,4)", 0.7436128024718236)]
        [InlineData("qFSned(cFSned(2,3,4),3,4)", 2)]
        [InlineData("pUni(0.5,0,2)+cUni(0.5,0,2)+qUni(0.25,0,2)", 1.25)]
        [InlineData("pUnid(3,1,6)+cUnid(3,1,6)+qUnid(0.5,1,6)", 1.0 / 6 + 0.5 + 3)]
        public void distributions(string text, double value) {
            // Only six decimals are required here, which is looser than the nine used for the
            // special functions.
            Assert.Equal(value, calc(text), 6);
        }

        [Fact]
        public void randomDrawsFallInRangeWithExpectedMeans() {
            // A single draw can only be range-checked; the means further down need many draws.
            Assert.InRange(calc("rUni(2,3)"), 2, 3);
            double die = calc("rUnid(1,6)");
            // Besides lying in [1,6], the discrete uniform draw must equal its own floor, so it is
            // a whole number.
            Assert.True(die >= 1 && die <= 6 && die == System.Math.Floor(die));
            Assert.InRange(calc("[Uni]"), 0, 1);
            Assert.True(calc("[nat]") >= 1 && calc("[nat0]") >= 0);
            double integer = calc("[Int]");
            Assert.Equal(System.Math.Floor(integer), integer);
            Assert.Contains(calc("rList(4,5,6)"), new double[] { 4, 5, 6 });
            // avg over i from 1 to 20000 re-evaluates the random term on every step; precision 1
            // means the sample mean must round to 0.5.
            Assert.Equal(0.5, calc("avg(i,1,20000,[Uni])"), 1);
            Assert.Equal(3, calc("avg(i,1,20000,rNor(3,1))"), 1);
            Assert.Equal(0, calc("avg(i,1,20000,[Nor])"), 1);
            // Precision 0 means rounding to a whole number, so the chi-square mean (its degrees of
            // freedom, 4) only has to round to 4.
            Assert.Equal(4, calc("avg(i,1,20000,rChi2(4))"), 0);
            Assert.Equal(0, calc("avg(i,1,20000,rStud(10))"), 1);
            // An F(5,4) variable has mean d2/(d2−2) = 4/2 = 2, again checked only after
            // whole-number rounding.
            Assert.Equal(2, calc("avg(i,1,20000,rFSned(5,4))"), 0);
        }

        [Theory]
        [InlineData("Gamma(-1)")]
        [InlineData("ispr(2.5)+Bell(-1)")]
        [InlineData("qNor(2,0,1)")]
        [InlineData("LambW1(1)")]
        [InlineData("erfInv(2)")]
        [InlineData("Stirl2(2.5,1)")]
        [InlineData("rUnid(3,1)")]
        [InlineData("pChi2(1,-2)")]
        public void invalidArgumentsGiveNaN(string text) {
            // Each input breaks a domain rule, such as a pole of Gamma, a non-integer argument, a
            // probability above 1 or a negative degree of freedom, and it must come back as NaN
            // rather than an exception.
            Assert.True(double.IsNaN(calc(text)));
        }

        [Fact]
        public void longLoopsDrawOnTheWorkBudget() {
            try {
                // MAX_EVALUATION_WORK is a global static setting, so it is reset in finally to
                // keep a failing assertion from leaking the tiny budget into other tests.
                mXparser.MAX_EVALUATION_WORK = 1000;
                Expression e = new Expression("Pi(10^8)");
                Assert.True(double.IsNaN(e.calculate()));
            } finally {
                mXparser.MAX_EVALUATION_WORK = 0;
            }
            // With the budget back at 0, a counting loop ten times shorter completes, and there
            // are 664579 primes below 10^7.
            Assert.Equal(664579, calc("Pi(10^7)"));
        }

        [Fact]
        public void everyFunctionKeywordCalculates() {
            // The rows are indexed by wordTypeId − Function1Arg.TYPE_ID: one-argument,
            // two-argument, three-argument and variadic candidates. This requires those four type
            // ids to be consecutive.
            string[][] arguments = { new[] { "0.5", "3", "-0.2" }, new[] { "0.5, 2", "2, 0.5", "12, 1", "1, 6" }, new[] { "0.5, 1, 2", "5, 1, 10" }, new[] { "2, 3", "10, 3" } };
            foreach (KeyWord keyWord in new Expression("").getKeyWords().Where(k => k.wordTypeId >= Function1Arg.TYPE_ID && k.wordTypeId <= FunctionVariadic.TYPE_ID)) {
                // A keyword passes if any one candidate argument list yields a non-NaN value,
                // since function domains differ.
                bool calculated = arguments[keyWord.wordTypeId - Function1Arg.TYPE_ID].Any(x => !double.IsNaN(new Expression(keyWord.wordString + "(" + x + ")").calculate()));
                Assert.True(calculated, keyWord.wordString);
            }
            // Constants, units and random variables take no arguments; [NaN] is exempt because NaN
            // is its defined value.
            foreach (KeyWord keyWord in new Expression("").getKeyWords().Where(k => k.wordTypeId == ConstantValue.TYPE_ID || k.wordTypeId == Unit.TYPE_ID || k.wordTypeId == RandomVariable.TYPE_ID))
                Assert.True(keyWord.wordString == "[NaN]" || !double.IsNaN(calc(keyWord.wordString)), keyWord.wordString);
        }
    }
}
