/*
 * A calculated field that hands its whole calculation to a CalculationRule. The dependency list is
 * taken from the rule once, at construction.
 */
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
    public class StandardCalculatedField : CalculatedField
    {
        #region Data Member Properties

        protected CalculationRule _calculationRule = null;
        protected CalculationRule CalculationRule
        {
            get { return this._calculationRule; }
            set { this._calculationRule = value; }
        }

        protected List<string> _controllerFieldsNamesForCalculation = new List<string>();
        protected List<string> ControllerFieldsNamesForCalculation
        {
            get { return this._controllerFieldsNamesForCalculation; }
            set { this._controllerFieldsNamesForCalculation = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The rule must not be null, since its dependency names are read at once; later changes to
        /// the rule's dependencies are not picked up.
        /// </summary>
        public StandardCalculatedField(string controllerFieldName, Controller currentController, CalculationRule calculationRule)
            :base(controllerFieldName, currentController)
        {
            this.CalculationRule = calculationRule;
            this.ControllerFieldsNamesForCalculation = this.CalculationRule.GetControllerFieldsNamesForCalculation();
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Delegates entirely to the rule; the result is whatever DoCalculation returns.
        /// </summary>
        protected override object CalculateValue()
        {
            return CalculationRule.DoCalculation();
        }

        protected override List<string> GetControllerFieldsNamesForCalculation()
        {
            return this.ControllerFieldsNamesForCalculation;
        }

        #endregion

    }
}
