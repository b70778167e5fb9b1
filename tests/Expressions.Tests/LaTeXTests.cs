/*
 * The LaTeX jobs through the public API: export (throwing and with diagnostics), import of
 * expressions and of definitions, the diagnostics of harmless mistakes, Korean messages, and the
 * round trip export then import for each construct the renderer writes.
 */
using org.mariuszgromada.math.mxparser;
using Xunit;

namespace Expressions.Tests {
    public class LaTeXTests {
        /// <summary>
        /// Shared x=0.7 and f(x,y)=x^2+y are passed to both export and import, so names resolve on
        /// both sides.
        /// </summary>
        private static readonly Argument X = new Argument("x", 0.7);
        private static readonly Function F = new Function("f", "x^2+y", "x", "y");

        /// <summary>
        /// Each row's exact LaTeX. A negative mixed fraction is written as -(1+1/2), while a
        /// positive one uses a thin space. "3*x" becomes "3x". \ becomes the floor of a fraction
        /// and # becomes rem.
        /// </summary>
        [Theory]
        [InlineData("x^2-3*x+1", "x^{2}-3x+1")]
        [InlineData("-1_1_2+1_1_2", "-\\left(1+\\frac{1}{2}\\right)+1\\,\\frac{1}{2}")]
        [InlineData("sin(x)^2+sqrt(x)+root(3,x)+abs(x-3)", "\\sin^{2} x+\\sqrt{x}+\\sqrt[3]{x}+\\left|x-3\\right|")]
        [InlineData("if(x>0,1,2)", "\\begin{cases} 1 & \\text{if } x>0 \\\\ 2 & \\text{otherwise} \\end{cases}")]
        [InlineData("sum(i,1,10,i^2)", "\\sum_{i=1}^{10} i^{2}")]
        [InlineData("7\\2+10#3", "\\left\\lfloor\\frac{7}{2}\\right\\rfloor+\\operatorname{rem}\\left(10, 3\\right)")]
        public void exportExpressionWritesLaTeX(string text, string latex) {
            Assert.Equal(latex, LaTeX.exportExpression(new Expression(text, X)));
        }

        /// <summary>
        /// Each row is exported, imported again and compared by value to 12 places. The rows cover
        /// each construct the renderer writes, including signs directly after operators in the last
        /// row.
        /// </summary>
        [Theory]
        [InlineData("(x+1)/(x-1)-x^2+5!+x%+C(5,2)")]
        [InlineData("-7\\2+(-7#3)+2^^3+[NaN]??x+coalesce([NaN],3)")]
        [InlineData("iff(x<0,1,x<1,2,1,3)+prod(i,1,5,i)+int(t^2,t,0,x)")]
        [InlineData("der(x^3,x)+der(x^3,x,2)+dern(x^3,2,x)+der-(x^2,x)")]
        [InlineData("log(2,8)+log2(x)+log10(x)+ln(x)+exp(x)+floor(x)+ceil(x)")]
        [InlineData("asin(x)+sech(x)+asinh(x)+erf(x)+Gamma(4)+GammaU(2,1)+ctan(x)+arcsec(2)")]
        [InlineData("((x<1)&(2>1))+(~(x<1)|(1>2))+(x@&3)+@~5+(3<>2)")]
        [InlineData("h.FF+b.101+b1.+1.5e-3*2+7.7e300/1E+300+8/2E1+[km]+[m/s]+[gall]+[%]")]
        [InlineData("pi+e+[gam]+[true]+2x+2*pi+x*(-x)+f(x,2)+ConFrac(1,2,3)+add(1,2)+mean(1,2,3)")]
        [InlineData("min(x,3)+gcd(12,18)+avg(i,1,4,i)+solve(t^2-2,t,0,2)+del(x^2,x)+√x+∛x+∜x")]
        [InlineData("1+2*-pi+x/-cos(1.5)/-e+x*2#-x+-(3)!+(x/-x)/-x*2")]
        public void exportThenImportKeepsTheValue(string text) {
            Expression e = new Expression(text, X, F);
            LaTeX.Result<Expression> imported = LaTeX.importExpression(LaTeX.exportExpression(e), X, F);
            Assert.True(imported.isSuccess());
            Assert.Equal(e.calculate(), imported.getValue().calculate(), 12);
        }

        [Fact]
        public void exportDiagnosticsCarryTheTokenIndex() {
            // "2+*3" fails. The diagnostic carries token index 1, the '+' counted from 0. The
            // throwing variant raises InvalidOperationException for the same input.
            LaTeX.Diagnostic error = LaTeX.exportExpressionWithDiagnostics(new Expression("2+*3")).getError();
            Assert.Equal("INVALID_MXPARSER_SOURCE", error.getCode());
            Assert.Equal(1, error.getTokenIndex());
            Assert.Throws<System.InvalidOperationException>(() => LaTeX.exportExpression(new Expression("2+*3")));
        }

        /// <summary>
        /// Rows hold LaTeX, the expected calculator text and the value with x=0.7 and y=2. In the
        /// first row, 0.5+0.7*2=1.9. In "2\times 10^{1}!" the factorial takes the whole power:
        /// 2*(10^1)! = 2*3628800 = 7257600. x⊕0 gives 1 because x is nonzero.
        /// </summary>
        [Theory]
        [InlineData("\\frac{1}{2}+x\\cdot y", "1/2+x*y", 1.9)]
        [InlineData("\\sin x+\\sin^{-1} 1+\\log_{2} 8+\\log_{3}\\left(9\\right)", "sin(x)+asin(1)+log2(8)+log(3,9)", 0.6442176872376911 + 1.5707963267948966 + 3 + 2)]
        [InlineData("\\left|-2\\right|+\\lfloor 2.5\\rfloor+\\binom{4}{2}+\\sqrt[3]{8}", "abs(-2)+floor(2.5)+C(4,2)+root(3,8)", 12)]
        [InlineData("\\sum_{i=1}^{3} i+1", "sum(i,1,3,i)+1", 7)]
        [InlineData("\\int_{0}^{1} t\\,\\mathrm{d}t+\\frac{d}{dx}(x^{2})", "int(t,t,0,1)+der(x^2,x)", 0.5 + 1.4)]
        [InlineData("\\begin{cases} 1 & x<0 \\\\ 2 & \\text{otherwise} \\end{cases}", "if(x<0,1,2)", 2)]
        [InlineData("8/2\\times 10^{1}+2\\times 10^{1}!", "8/2*10^1+2*(10^1)!", 40 + 7257600)]
        [InlineData("1\\,\\frac{3}{4}\\cdot(\\mathrm{FF})_{16}+3!+50\\%-\\neg 0", "1_3_4*b16.FF+3!+50%-(~0)", 446.25 + 6 + 0.5 - 1)]
        [InlineData("-3!", "-(3!)", -6)]
        [InlineData("x\\oplus 0", "x(+)0", 1)]
        public void importExpressionReadsEachConstruct(string latex, string text, double value) {
            // y=2 is supplied only here, so rows that use y resolve.
            Expression e = LaTeX.importExpression(latex, X, new Argument("y", 2)).getValue();
            Assert.Equal(text, e.getExpressionString());
            Assert.Equal(value, e.calculate(), 9);
        }

        [Fact]
        public void importDefinitionsWork() {
            Function f = LaTeX.importFunction("f(x, y) = x^{2}+y").getValue();
            Assert.Equal(10, new Expression("f(3,1)", f).calculate());
            // The \ldots header makes g variadic, so g(5,6,7) gives par(1)+[npar] = 5+3 = 8.
            Function g = LaTeX.importFunction("g(\\ldots) = \\operatorname{par}\\left(1\\right)+[\\mathrm{npar}]").getValue();
            Assert.Equal(8, new Expression("g(5,6,7)", g).calculate());
            Argument y = LaTeX.importArgument("y = 3x+1", new Argument("x", 2)).getValue();
            Assert.Equal(7, new Expression("y", y).calculate());
            // bitNot(5) gives -6.
            Argument z = LaTeX.importArgument("z = \\operatorname{bitNot}(5)").getValue();
            Assert.Equal(-6, new Expression("z", z).calculate());
            Constant c = LaTeX.importConstant("[\\mathrm{c}] = 2").getValue();
            Assert.Equal(6, new Expression("[c]*3", c).calculate());
            Assert.Equal(0.0015, LaTeX.importConstant("[d] = 1.5\\times 10^{-3}").getValue().getConstantValue());
            Assert.IsType<Function>(LaTeX.importDefinition("h(t) = \\sin t").getValue());
            // The name lacks the square brackets that the successful constant imports use, so the
            // import is rejected as INVALID_SYNTAX.
            Assert.Equal("INVALID_SYNTAX", LaTeX.importConstant("x = 2").getError().getCode());
        }

        [Fact]
        public void importMistakesGiveCodesAndOffsets() {
            // Offset 10 is the full length of "1+\frac{2}", which is 2+1+4+3 characters. The
            // offset therefore points to the end, where the second argument is missing.
            LaTeX.Diagnostic syntax = LaTeX.importExpression("1+\\frac{2}").getError();
            Assert.Equal("INVALID_SYNTAX", syntax.getCode());
            Assert.Equal(10, syntax.getOffset());
            LaTeX.Diagnostic ambiguous = LaTeX.importExpression("\\log x").getError();
            Assert.Equal("AMBIGUOUS_NOTATION", ambiguous.getCode());
            Assert.Equal(0, ambiguous.getOffset());
            Assert.Equal(5, ambiguous.getEndOffset());
            LaTeX.Diagnostic unsupported = LaTeX.importExpression("\\begin{matrix} 1 \\end{matrix}").getError();
            Assert.Equal("UNSUPPORTED_NOTATION", unsupported.getCode());
            // End offset 14 is the length of "\begin{matrix}", the unsupported environment's
            // opening.
            Assert.Equal(14, unsupported.getEndOffset());
            try {
                StringModel.setLanguageKorean();
                Assert.Equal("여러 가지로 해석할 수 있는 LaTeX 표기", LaTeX.importExpression("\\log x").getError().getMessage());
            } finally {
                StringModel.setLanguageEnglish();
            }
        }

        [Fact]
        public void importResolvesRenamedBuiltins() {
            try {
                // The renamed built-in is global. Import writes its new name SIN. After the rename
                // is undone and sin is removed, \sin has no target and gives UNSUPPORTED_NOTATION.
                // The finally block undoes both changes.
                mXparser.modifyBuiltinToken("sin", "SIN");
                Expression e = LaTeX.importExpression("\\sin 0").getValue();
                Assert.Equal("SIN(0)", e.getExpressionString());
                Assert.Equal(0, e.calculate());
                mXparser.unmodifyAllBuiltinTokens();
                mXparser.removeBuiltinTokens("sin");
                Assert.Equal("UNSUPPORTED_NOTATION", LaTeX.importExpression("\\sin 0").getError().getCode());
            } finally {
                mXparser.unmodifyAllBuiltinTokens();
                mXparser.unremoveAllBuiltinTokens();
            }
        }
    }
}
