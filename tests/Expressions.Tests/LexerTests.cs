/*
 * The lexer and syntax-check rules the converters rest on: levels, looksLike, sign folding,
 * number literal forms, the three modes, removed and renamed built-in tokens, overriding, and
 * the full check of names and argument counts.
 */
using System.Collections.Generic;
using System.Linq;
using org.mariuszgromada.math.mxparser;
using org.mariuszgromada.math.mxparser.parsertokens;
using Xunit;

namespace Expressions.Tests {
    public class LexerTests {
        /// <summary>
        /// Renders the initial tokens as text@level, separated by spaces.
        /// </summary>
        private static string tokens(Expression e) {
            return string.Join(" ", e.getCopyOfInitialTokens().Select(t => t.tokenStr + "@" + t.tokenLevel));
        }
        private static string tokens(string s) {
            return tokens(new Expression(s));
        }

        [Fact]
        public void levelsRaiseCallHeadsButNotUnknownNames() {
            // A known call head sits one level above its surroundings, and its parentheses and
            // contents one above that. An unknown name such as f stays at the outer level.
            Assert.Equal("1@0 +@0 sin@1 (@2 x@2 )@2", tokens("1+sin(x)"));
            Assert.Equal("2@0 *@0 (@1 x@1 +@1 1@1 )@1", tokens("2*(x+1)"));
            Assert.Equal("f@0 (@1 x@1 ,@1 y@1 )@1", tokens("f(x,y)"));
            Assert.Equal("(@1 sin@2 (@3 x@3 )@3 +@1 1@1 )@1 *@0 2@0", tokens("(sin(x)+1)*2"));
        }

        [Fact]
        public void unknownNamesLookLikeFunctionsOnlyBeforeParenthesis() {
            // An unknown name before a parenthesis looks like a function, even with a space before
            // it. A trailing name looks like an argument. So does x before "(+)", because "(+)" is
            // an operator, not a parenthesis.
            List<Token> list = new Expression("f (x) + g").getCopyOfInitialTokens();
            Assert.Equal("function", list[0].looksLike);
            Assert.Equal(Token.NOT_MATCHED, list[0].tokenTypeId);
            Assert.Equal("argument", list[list.Count - 1].looksLike);
            Assert.Equal("argument", new Expression("x(+)y").getCopyOfInitialTokens()[0].looksLike);
        }

        [Fact]
        public void signFoldsIntoNumberWhereItCannotBeBinary() {
            // A sign folds into the literal at the start or after an operator, as in -2 and ^-3.
            // It stays a binary minus after a number ("2 -3"), and is not folded when a name
            // follows ("-x").
            Token folded = new Expression("(-3)").getCopyOfInitialTokens()[1];
            Assert.Equal("-3", folded.tokenStr);
            Assert.Equal(-3, folded.tokenValue);
            Assert.Equal("-2@0 ^@0 2@0", tokens("-2^2"));
            Assert.Equal("2@0 ^@0 -3@0", tokens("2^-3"));
            Assert.Equal("2@0 -@0 3@0", tokens("2 -3"));
            Assert.Equal("-@0 x@0 ^@0 2@0", tokens("-x^2"));
        }

        /// <summary>
        /// Each literal must lex to one number token. b3.12 is base 3: 1*3+2=5. b1.111 counts three
        /// ones, giving 3, and b1. with no digits gives 0. "0.10000000000000001" reads as the same
        /// double as 0.1.
        /// </summary>
        [Theory]
        [InlineData("12.5", 12.5)]
        [InlineData(".5", 0.5)]
        [InlineData("1E+20", 1e20)]
        [InlineData("1.5e-3", 0.0015)]
        [InlineData("0.10000000000000001", 0.1)]
        [InlineData("3_4", 0.75)]
        [InlineData("-1_1_2", -1.5)]
        [InlineData("b.101", 5)]
        [InlineData("o.17", 15)]
        [InlineData("h.FF", 255)]
        [InlineData("b3.12", 5)]
        [InlineData("b1.111", 3)]
        [InlineData("b1.", 0)]
        public void numberLiterals(string literal, double value) {
            List<Token> list = new Expression(literal).getCopyOfInitialTokens();
            Assert.Single(list);
            Assert.Equal(ParserSymbol.NUMBER_TYPE_ID, list[0].tokenTypeId);
            Assert.Equal(value, list[0].tokenValue, 12);
        }

        [Fact]
        public void impliedMultiplicationModeWritesOrRejectsJuxtaposition() {
            // Implied multiplication inserts * between 2, x and the parenthesis. With the mode
            // off, the lex check fails with a message that points to the mode.
            Expression e = new Expression("2x(x+1)", new Argument("x", 1));
            Assert.Equal("2@0 *@0 x@0 *@0 (@1 x@1 +@1 1@1 )@1", tokens(e));
            e.disableImpliedMultiplicationMode();
            Assert.False(e.checkLexSyntax());
            Assert.Contains(StringModel.getStringResources().MULTIPLICATION_OPERATOR_MISSING_TRY_IMPLIED_MULTIPLICATION_MODE, e.getErrorMessage());
        }

        [Fact]
        public void unicodeModeAddsSymbolAliases() {
            // Unicode mode makes π a constant and accepts ∑. With the mode off, π is unmatched,
            // yet √ still lexes as the square-root operator.
            Expression e = new Expression("π+∑(i,1,2,i)");
            Assert.Equal(ConstantValue.TYPE_ID, e.getCopyOfInitialTokens()[0].tokenTypeId);
            Assert.True(e.checkSyntax(), e.getErrorMessage());
            e.disableUnicodeBuiltinKeyWordsMode();
            Assert.Equal(Token.NOT_MATCHED, e.getCopyOfInitialTokens()[0].tokenTypeId);
            e.setExpressionString("√4");
            Assert.Equal(Operator.SQUARE_ROOT_ID, e.getCopyOfInitialTokens()[0].tokenId);
        }

        [Fact]
        public void attemptToFixCollapsesSignRunsOnly() {
            // Sign runs collapse: "--" becomes "+" and "+-" becomes "-". The implication operator
            // "-->" is kept whole. With fixing off, "2--3" is a minus followed by the folded -3.
            Assert.Equal("2@0 +@0 3@0", tokens("2--3"));
            Assert.Equal("2@0 -@0 3@0", tokens("2+-3"));
            Assert.Equal("a@0 -->@0 b@0", tokens("a-->b"));
            Expression e = new Expression("2--3");
            e.disableAttemptToFixExpStrMode();
            Assert.Equal("2@0 -@0 -3@0", tokens(e));
        }

        [Fact]
        public void removedAndRenamedBuiltinTokens() {
            try {
                // Both changes are global. In the token list, index 0 is sin, 5 is kos and 10 is
                // cos. So kos takes COS_ID, while removed sin and renamed cos are unmatched.
                mXparser.removeBuiltinTokens("sin");
                mXparser.modifyBuiltinToken("cos", "kos");
                Assert.True(mXparser.getBuiltinTokensConfig().hasTokenChanges());
                List<Token> list = new Expression("sin(1)+kos(1)+cos(1)").getCopyOfInitialTokens();
                Assert.Equal(Token.NOT_MATCHED, list[0].tokenTypeId);
                Assert.Equal(Function1Arg.COS_ID, list[5].tokenId);
                Assert.Equal(Token.NOT_MATCHED, list[10].tokenTypeId);
            } finally {
                mXparser.unremoveAllBuiltinTokens();
                mXparser.unmodifyAllBuiltinTokens();
            }
            Assert.False(mXparser.getBuiltinTokensConfig().hasTokenChanges());
            Assert.Equal(Function1Arg.TYPE_ID, new Expression("sin(1)").getCopyOfInitialTokens()[0].tokenTypeId);
        }

        [Fact]
        public void overrideLetsUserDefinitionsWin() {
            // While built-ins take precedence, a user function named sin fails the check. With
            // override on, setExpressionString lexes again and sin becomes the user Function. The
            // finally block turns override off.
            Expression e = new Expression("sin(2)", new Function("sin", "3*x", "x"));
            Assert.False(e.checkSyntax());
            try {
                mXparser.setToOverrideBuiltinTokens();
                e.setExpressionString("sin(2)");
                Assert.Equal(Function.TYPE_ID, e.getCopyOfInitialTokens()[0].tokenTypeId);
                Assert.True(e.checkSyntax(), e.getErrorMessage());
                Assert.Equal(Function.TYPE_ID, e.getKeyWords()[0].wordTypeId);
            } finally {
                mXparser.setNotToOverrideBuiltinTokens();
            }
        }

        [Fact]
        public void checkSyntaxResolvesNamesAndArgumentCounts() {
            // The sum index i exists only inside sum, so the outer i fails. z and g lex but fail
            // the full check. Arity is checked: sin takes one argument, iff needs condition/value
            // pairs, and sum needs a name as its index. par works only inside a variadic body.
            Assert.True(new Expression("sum(i,1,3,i)").checkSyntax());
            Assert.True(new Expression("der(x^2,x,1)+int(t,t,0,1)+dern(y^3,2,y)").checkSyntax());
            Assert.False(new Expression("i+sum(i,1,3,i)").checkSyntax());
            Assert.True(new Expression("z+1").checkLexSyntax());
            Assert.False(new Expression("z+1").checkSyntax());
            Assert.True(new Expression("g(1,2,3)").checkLexSyntax());
            Assert.False(new Expression("sin(1,2)").checkSyntax());
            Assert.False(new Expression("iff(1,2,3)").checkSyntax());
            Assert.False(new Expression("sum(1,1,3,1)").checkSyntax());
            Function f = new Function("f(x,y)=x*y");
            Assert.True(new Expression("f(1,2)", f).checkSyntax());
            Assert.False(new Expression("f(1)", f).checkSyntax());
            Function v = new Function("v(...)=par(1)+[npar]");
            Assert.True(v.isVariadic);
            Assert.True(v.functionExpression.checkSyntax(), v.functionExpression.getErrorMessage());
            Assert.True(new Expression("v(1,2,3)", v).checkSyntax());
            Assert.False(new Expression("par(1)").checkSyntax());
        }

        [Fact]
        public void checkLexSyntaxRejectsBrokenShapes() {
            // Rejected shapes: empty text, a bare list, a dangling operator, unbalanced
            // parentheses, a function without parentheses, an unknown character, empty parentheses
            // and an empty argument. The empty call f() passes.
            foreach (string text in new[] { "", "(1,2)", "1+", "(1", "1)", "sin 1", "2*$", "()", "f(,1)" })
                Assert.False(new Expression(text).checkLexSyntax(), text);
            Assert.True(new Expression("f()").checkLexSyntax());
        }

        [Fact]
        public void definitionsJoinRelatedExpressions() {
            Function f = new Function("f", "x+1", "x");
            Expression e = new Expression("f(1)", f);
            Assert.Equal(Function.TYPE_ID, e.getCopyOfInitialTokens()[0].tokenTypeId);
            // Linking e to f makes e follow f's changes, so setting two parameters breaks f(1).
            // The link is then removed.
            f.addRelatedExpression(e);
            Assert.True(e.checkSyntax());
            f.setParametersNumber(2);
            Assert.False(e.checkSyntax());
            f.removeRelatedExpression(e);
            // A recursive argument's own expression already lexes its name as a RecursiveArgument
            // token.
            RecursiveArgument a = new RecursiveArgument("a", "a(n-1)+1", "n");
            Assert.Equal(RecursiveArgument.TYPE_ID, a.argumentExpression.getCopyOfInitialTokens()[0].tokenTypeId);
            Assert.Equal(ParserSymbol.TYPE_ID, new Expression("1;2").getCopyOfInitialTokens()[1].tokenTypeId);
        }
    }
}
