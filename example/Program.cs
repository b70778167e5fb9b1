/*
 * The library's start: runs each public job once on its own input and prints the results.
 */
using System;
using org.mariuszgromada.math.mxparser;

namespace Example {
    internal static class Program {
        private static void Main() {
            // With x = 3 the engine traces this as f(3) = 3^2 + 1 = 10, so the value printed for e
            // below is 10 / 2 = 5.
            Argument x = new Argument("x", 3);
            Function f = new Function("f", "x^2+1", "x");
            Expression e = new Expression("f(x)/2", x, f);
            Console.WriteLine("calculate: " + e.getExpressionString() + " = " + e.calculate());
            Console.WriteLine("MathJSON export: " + MathJSON.exportExpression(e));
            Console.WriteLine("MathJSON program: " + MathJSON.exportProgram(e));
            // x is passed so that the name in the imported tree resolves to the argument above,
            // which gives 3^2 + 1 = 10.
            MathJSON.Result<Expression> imported = MathJSON.importExpression("[\"Add\",[\"Power\",\"x\",2],1]", x);
            Console.WriteLine("MathJSON import: " + imported.getValue().getExpressionString() + " = " + imported.getValue().calculate());
            Console.WriteLine("MathJSON definition: " + MathJSON.exportDefinition(f));
            string latex = LaTeX.exportExpression(e);
            Console.WriteLine("LaTeX export: " + latex);
            // x and f are passed again so that the names in the exported LaTeX text can resolve to
            // these same definitions.
            LaTeX.Result<Expression> back = LaTeX.importExpression(latex, x, f);
            Console.WriteLine("LaTeX import: " + back.getValue().getExpressionString() + " = " + back.getValue().calculate());
            Console.WriteLine("LaTeX definition: " + LaTeX.importFunction("g(x, y) = x\\cdot y").getValue().functionExpression.getExpressionString());
            // The unterminated "[" makes the import fail. Its error message is printed in Korean,
            // and then English is set again for any later output.
            StringModel.setLanguageKorean();
            Console.WriteLine("Korean: " + MathJSON.importExpression("[").getError().getMessage());
            StringModel.setLanguageEnglish();
        }
    }
}
