/*
 * Equality operator for rules, comparing two values with object.Equals.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.RuleOperators
{
    public class EqualsRuleOperator : RuleOperator
    {
        /// <summary>
        /// Two nulls are equal, and a null left side never equals a non-null right side. Otherwise
        /// the left side's Equals decides, so a boxed int 1 does not equal a decimal 1.
        /// </summary>
        public override bool DoComperison(object leftHandSide, object rightHandSide)
        {
            if (null == leftHandSide && null == rightHandSide) { return true; }
            if (null != leftHandSide) { return leftHandSide.Equals(rightHandSide); }
            return false;
        }
    }
}
