using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.RuleOperators;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class represents a logical calculation that can be embedded as a paramter inside "CalculationRule class".
	/// </summary>
	public class CalculationRule
	{
		/// <summary>
		/// The left side of the comperison that will be done, this param can contain an instance of ControllerField, so when
		/// calculation will need to be done the controller field will be dealt 
		/// </summary>
		protected object _leftHandSide;

		/// <summary>
		/// The right side of the comperison that will be done, this param can contain an instance of ControllerField, so when
		/// calculation will need to be done the controller field will be dealt 
		/// </summary>
		protected object _rightHandSide;

		/// <summary>
		/// The Operator that will be used in the comperison, this param can contain an instance of ControllerField, so when
		/// calculation will need to be done the controller field will be dealt 
		/// </summary>
		protected object _ruleOperator;

		/// <summary>
		/// The returning value of the calculation if the result of the comperison is "True", this param can contain an instance of ControllerField or  "CalculationRule", so when
		/// calculation will need to be done the controller field will be dealt.
		/// In case of "CalculationRule" then recursive call wil be done in order to achieve a calculation in the embedded class
		/// </summary>
		protected object _equalValue;

		/// <summary>
		/// The returning value of the calculation if the result of the comperison is "False", this param can contain an instance of ControllerField or  "CalculationRule", so when
		/// calculation will need to be done the controller field will be dealt.
		/// In case of "CalculationRule" then recursive call wil be done in order to achieve a calculation in the embedded class
		/// </summary>
		protected object _notEqualValue;

		/// <summary>
		/// Protected gettter/setter for _leftHandSide param
		/// </summary>
		protected object LeftHandSide 
		{
			get
			{
				return _leftHandSide;
			}
			set
			{
				_leftHandSide = value;
			}
		}
		/// <summary>
		/// Protected gettter/setter for _rightHandSide param
		/// </summary>
		protected object RightHandSide 
		{
			get
			{
				return _rightHandSide;
			}
			set
			{
				_rightHandSide = value;
			}
		}
		/// <summary>
		/// Protected gettter/setter for _ruleOperator param
		/// </summary>
		protected object RuleOperator 
		{
			get
			{
				return _ruleOperator;
			}
			set
			{
				_ruleOperator = value;
			}
		}
		/// <summary>
		/// Protected gettter/setter for _equalValue param
		/// </summary>
		protected object EqualValue 
		{
			get
			{
				return _equalValue;
			}
			set
			{
				_equalValue = value;
			}
		}
		/// <summary>
		/// Protected gettter/setter for _notEqualValue param
		/// </summary>
		protected object NotEqualValue 
		{
			get
			{
				return _notEqualValue;
			}
			set
			{
				_notEqualValue = value;
			}
		}

		/// <summary>
		/// Constructor
		/// Initializes the class params
		/// </summary>
		/// <param name="leftHandSide">leftHandSide param.</param> 
		/// <param name="rightHandSide">rightHandSide param.</param> 
		/// <param name="ruleOperator">ruleOperator param.</param> 
		/// <param name="equalValue">equalValue param.</param> 
		/// <param name="notEqualValue">notEqualValue param.</param> 
		public CalculationRule(object leftHandSide,object rightHandSide,object ruleOperator,object equalValue,object notEqualValue)
		{
			LeftHandSide = leftHandSide;
			RightHandSide = rightHandSide;
			RuleOperator = ruleOperator;
			EqualValue = equalValue;
			NotEqualValue = notEqualValue;
		}
		/// <summary>
		/// Constructor
		/// Initializes the class params only with the resulting value assuming that the comperison will always be "True" 
		/// and thus the "EqualValue" is the one that will be calculated 
		/// (IE - there is no comperison that will occure)
		/// </summary>
		/// <param name="resultValue">param that will be deal as "EqualValue" paramater</param> 
		public CalculationRule(object resultValue):this(null,null,null,resultValue,null)
		{
			
		}

        /// <summary>
        /// This function does the calculation of the class,
        /// It Considers if there is an operator or not 
        /// If there is an operator then it calls "DoComperison()" returns the return value of "GetResultValue(...)" 
        /// wrapped term of the returned value (according if its "True" or "False"
        /// If there is no operator the the "EqualValue" 
        /// wrapped term use the "GetResultValue(...)" function to determine if the value, is a field value
        /// if so a dsc data is eventually returned
        /// </summary>
		/// <returns>returns the calculaated value</returns>
		public object DoCalculation()
		{
			// A rule without an operator, or whose operator is not a RuleOperator, always takes
			// the EqualValue branch.
			RuleOperator operatorObject = RuleOperator as RuleOperator;
					
			//Check if there is an operator 
			if(operatorObject!= null)
			{
				//Check for ControllerField in the LeftHandSide
				object valueToCalculate = LeftHandSide;
				// Field operands are compared by their current values at calculation time, not by
				// the values they had when the rule was built.
				if(valueToCalculate is ControllerField)
				{
					valueToCalculate =(LeftHandSide as ControllerField).CurrentValue;
				}

				//Check for ControllerField in the RightHandSide
				object valueToCalculate2 = RightHandSide;
				if(valueToCalculate2 is ControllerField)
				{
					valueToCalculate2 =(RightHandSide as ControllerField).CurrentValue;
				}

				// The comparison semantics, including how null operands are treated, belong to the
				// concrete RuleOperator.
				bool result = operatorObject.DoComperison(valueToCalculate,valueToCalculate2);		
				if(result)
				{
					// Only the chosen branch is evaluated, so a nested rule in the other branch is
					// never run.
					return GetResultValue(EqualValue);
				}
				else
				{
					return GetResultValue(NotEqualValue);
				}
			}
			else
			{
				// This is the branch used by the single-argument constructor: the result is a
				// constant, a field value or a nested rule.
				return GetResultValue(EqualValue);
			}
		}


		/// <summary>
		/// This function "handles" how the value that is being returned in the resultValue as a paramater,
		/// is set according if the value to return is a "Calculable" or it a "regular" value (according to my defnition)
		/// </summary>
		/// <param name="chosenResultValue">chosenResultValue</param>
		/// <returns></returns>
		protected object GetResultValue(object chosenResultValue)
		{
			if(chosenResultValue!=null)
			{
				if(chosenResultValue is CalculationRule)
				{
					// Nested rules are evaluated recursively; a rule that contains itself would
					// recurse until the stack overflows.
					return (chosenResultValue as CalculationRule).DoCalculation();
				}
				else if(chosenResultValue is ControllerField)
				{
					object tempResult = (chosenResultValue as ControllerField).CurrentValue;
					return tempResult;
					
				}
				else return chosenResultValue;
			}
			else return null;
		}

		/// <summary>
		/// This function returns list of controller field names that exists in underlying calculation params - LeftHandSide,RightHandSide,EqualValue and NotEqualValue
		/// calls a more general function that scans for a "General" param type
		/// </summary>
		/// <returns></returns>
		public List<string> GetControllerFieldsNamesForCalculation()
		{
			List<string> allControllersFieldsNamesOfClass = new List<string>();
		    // Names can appear more than once when the same field is used on several sides, and a
		    // caller that registers each name registers duplicates.
		    allControllersFieldsNamesOfClass.AddRange(GetControllerFieldsNamesForParam(LeftHandSide));
			allControllersFieldsNamesOfClass.AddRange(GetControllerFieldsNamesForParam(RightHandSide));
			allControllersFieldsNamesOfClass.AddRange(GetControllerFieldsNamesForParam(EqualValue));
			allControllersFieldsNamesOfClass.AddRange(GetControllerFieldsNamesForParam(NotEqualValue));
			return allControllersFieldsNamesOfClass;
		}

		/// <summary>
		/// This function returns list of controller field names that exists in underlying calculation for a specific param
		/// </summary>
		/// <param name="param">as a paramater</param>
		/// <returns>returns list of controller fields names</returns>
		protected List<string> GetControllerFieldsNamesForParam(object param)
		{
			List<string> allControllersFieldsNamesOfParam = new List<string>();
			if(param!=null)
			{
				// Direct ControllerField parameters and fields inside a nested CalculationRule are
				// reported. The operator is not collected, so changes to it do not
				// trigger recalculation.
				if(param is ControllerField)
				{
                    allControllersFieldsNamesOfParam.Add((param as ControllerField).ControllerFieldName);
				}
				else if(param is CalculationRule)
				{
					allControllersFieldsNamesOfParam.AddRange((param as CalculationRule).GetControllerFieldsNamesForCalculation());
				}
			}
			return allControllersFieldsNamesOfParam;
		}



	}
}
