using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using Xunit;

namespace Tests.Stubs
{
    public class EvaluatorTests
    {
        [Fact]
        public void EvalComputesADefaultValueExpressionThroughTheScriptEngine()
        {
            // The expression runs in the evaluator's own domain and comes back as its text.
            Assert.Equal("Dose: 7.5", Evaluator.Eval("'Dose: ' + (2 * 3.75)"));
        }
    }
}
