/*
 * The MathJSON jobs through the public API: expression, program and definition export, and
 * expression and definition import, each with a harmless mistake giving its diagnostic code.
 */
using org.mariuszgromada.math.mxparser;
using Xunit;

namespace Expressions.Tests {
    public class MathJSONTests {
        [Fact]
        public void exportExpressionWritesUserAndOpenNames() {
            // c and x are exported as user names, pi as "Pi" and sin as "Sin". The unknown z is
            // written as an open name, and the diagnostics are not empty. Subtract nests inside
            // Add.
            Argument x = new Argument("x", 3);
            Constant c = new Constant("c", 2);
            Expression e = new Expression("c*x^2-sin(pi*x)+z", x, c);
            MathJSON.Result<string> result = MathJSON.exportExpressionWithDiagnostics(e);
            Assert.True(result.isSuccess());
            Assert.Equal("[\"Add\",[\"Subtract\",[\"Multiply\",\"c\",[\"Power\",\"x\",2]],[\"Sin\",[\"Multiply\",\"Pi\",\"x\"]]],\"z\"]", result.getValue());
            Assert.NotEmpty(result.getDiagnostics());
            Assert.Contains("\"Sin\"", MathJSON.exportExpression(e));
            // A unary minus becomes Negate. Tetration uses the MxParserTetration head, and the +
            // before x is dropped.
            Assert.Equal("[\"Add\",1,[\"Multiply\",2,[\"Negate\",\"Pi\"]],[\"Multiply\",\"x\",[\"MxParserTetration\",2,\"x\"]]]", MathJSON.exportExpression(new Expression("1+2*-pi+x*2^^+x", x)));
        }

        [Fact]
        public void exportProgramDeclaresDefinitionsInDependencyOrder() {
            // The Block declares c before f because f uses c, then a, then the call. The constant
            // carries "constant":"True". An unknown g gives UNRESOLVED_FUNCTION.
            Constant c = new Constant("c", 2);
            Function f = new Function("f", "x*y+c", "x", "y");
            f.addDefinitions(c);
            Argument a = new Argument("a", 3);
            string json = MathJSON.exportProgram(new Expression("f(a,2)", a, f));
            Assert.Equal("[\"Block\",[\"Declare\",\"c\",[\"Dictionary\",[\"KeyValuePair\",\"value\",2],[\"KeyValuePair\",\"constant\",\"True\"]]],"
                + "[\"DefineFunction\",\"f\",[\"Function\",[\"Add\",[\"Multiply\",\"x\",\"y\"],\"c\"],\"x\",\"y\"]],"
                + "[\"Declare\",\"a\",[\"Dictionary\",[\"KeyValuePair\",\"value\",3]]],[\"f\",\"a\",2]]", json);
            Assert.Equal("UNRESOLVED_FUNCTION", MathJSON.exportProgramWithDiagnostics(new Expression("g(1)")).getError().getCode());
        }

        [Fact]
        public void importExpressionGivesCheckedCalculatorText() {
            Argument x = new Argument("x", 3);
            // Import wraps each operand in parentheses, and -3 gets two pairs. The result passes
            // checkSyntax. Broken JSON, wrong arity and Quantity each have their own code. An
            // unknown head is reported in the diagnostics.
            MathJSON.Result<Expression> result = MathJSON.importExpression("[\"Add\",1,[\"Multiply\",2,\"x\"],-3,[\"Sum\",\"i\",[\"Limits\",\"i\",1,3]]]", x);
            Assert.True(result.isSuccess());
            Expression e = result.getValue();
            Assert.Equal("(1)+((2)*(x))+((-3))+(sum(i,1,3,i))", e.getExpressionString());
            Assert.True(e.checkSyntax(), e.getErrorMessage());
            Assert.Equal("INVALID_JSON", MathJSON.importExpression("[\"Add\",1").getError().getCode());
            Assert.Equal("INVALID_ARITY", MathJSON.importExpression("[\"Sin\",1,2]").getError().getCode());
            Assert.Equal("UNSUPPORTED_NODE", MathJSON.importExpression("[\"Quantity\",2,\"'km'\"]").getError().getCode());
            Assert.Equal("UNRESOLVED_FUNCTION", MathJSON.importExpression("[\"Frobnicate\",1]").getDiagnostics()[0].getCode());
        }

        [Fact]
        public void importExpressionWithKilometresOption() {
            // With kilometres as scalar, a km quantity becomes 2*1000 along with a projection
            // diagnostic.
            MathJSON.ImportOptions options = MathJSON.ImportOptions.defaults().withKilometresAsScalar(true);
            MathJSON.Result<Expression> result = MathJSON.importExpressionWithOptions("[\"Quantity\",2,\"'km'\"]", options);
            Assert.Equal("2*1000", result.getValue().getExpressionString());
            Assert.Equal("UNIT_PROJECTED_TO_SCALAR", result.getDiagnostics()[0].getCode());
        }

        [Fact]
        public void importDefinitionBuildsArgumentsConstantsAndFunctions() {
            // Declare gives an Argument, or a Constant when flagged constant. DefineFunction gives
            // a Function with parameters u and v. Declaring the name sin collides with the
            // built-in.
            Argument a = (Argument) MathJSON.importDefinition("[\"Declare\",\"a\",[\"Dictionary\",[\"KeyValuePair\",\"value\",2]]]").getValue();
            Assert.Equal(2, a.argumentValue);
            Constant k = (Constant) MathJSON.importDefinition("[\"Declare\",\"k\",[\"Dictionary\",[\"KeyValuePair\",\"value\",2],[\"KeyValuePair\",\"constant\",\"True\"]]]").getValue();
            Assert.Equal(2, k.getConstantValue());
            Function g = (Function) MathJSON.importDefinition("[\"DefineFunction\",\"g\",[\"Function\",[\"Add\",\"u\",\"v\"],\"u\",\"v\"]]").getValue();
            Assert.Equal("(u)+(v)", g.functionExpression.getExpressionString());
            Assert.Equal(2, g.getParametersNumber());
            Assert.Equal("NAME_COLLISION", MathJSON.importDefinition("[\"Declare\",\"sin\",[\"Dictionary\",[\"KeyValuePair\",\"value\",2]]]").getError().getCode());
        }

        [Fact]
        public void exportDefinitionWritesDeclarations() {
            Assert.Equal("[\"Declare\",\"x\",[\"Dictionary\",[\"KeyValuePair\",\"value\",3]]]", MathJSON.exportDefinition(new Argument("x", 3)));
            Function f = new Function("f", "2*x", "x");
            Assert.Equal("[\"DefineFunction\",\"f\",[\"Function\",[\"Multiply\",2,\"x\"],\"x\"]]", MathJSON.exportDefinitionWithDiagnostics(f).getValue());
            // An argument defined by an expression rather than a value gives UNSUPPORTED_PROGRAM.
            Assert.Equal("UNSUPPORTED_PROGRAM", MathJSON.exportDefinitionWithDiagnostics(new Argument("y", "2*x")).getError().getCode());
        }

        [Fact]
        public void koreanDiagnosticMessage() {
            try {
                // The language is global and English is restored in the finally block.
                StringModel.setLanguageKorean();
                Assert.Equal("잘못된 JSON 구문", MathJSON.importExpression("[\"Add\",1").getError().getMessage());
            } finally {
                StringModel.setLanguageEnglish();
            }
        }
    }
}
