/*
 * Base for rule comparisons between a left and right value.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.RuleOperators
{
    public abstract class RuleOperator
    {
        public abstract bool DoComperison(object leftHandSide, object rightHandSide);
    }
}
