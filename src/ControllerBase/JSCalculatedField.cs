/*
 * Computes a field's value from a table of conditional rows held in a DefaultValuesDS. Initialize
 * collects the {cf:Name} placeholders in the rows so the dependencies are known. CalculateValue
 * builds a JScript if/else-if chain from the rows sorted by key, replaces each placeholder with
 * the field's current value as a number, a DateTime(...) call or quoted text, adds helper
 * functions in front and passes the script to Evaluator.Eval. UpdateDefaultValuesDSxml unregisters
 * the old dependencies and sets IsLoading, so the next Initialize rebuilds them from the new rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using System.Runtime.Serialization;
using System.Globalization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// Both the rules dataset and the dependency name list are DataMembers, so they are serialized
	/// with the field.
	/// </summary>
	[DataContractAttribute]
	public class JSCalculatedField : CalculatedField
	{
		#region Data Member Properties

		protected DefaultValuesDS _currentDefaultValuesDS;
		[DataMember]
		protected DefaultValuesDS CurrentDefaultValuesDS
		{
			get { return this._currentDefaultValuesDS; }
            set { this._currentDefaultValuesDS = value; }
		}

        [DataMember]
        protected List<string> ControllerFieldsNamesForCalculation
        {
            get { return this._controllerFieldsNamesForCalculation; }
            set { this._controllerFieldsNamesForCalculation = value; }
        }
        /// <summary>
        /// Holds the names taken from {cf:...} placeholders, with no duplicates; it is cleared and
        /// refilled each time Initialize runs while IsLoading is set.
        /// </summary>
        protected List<string> _controllerFieldsNamesForCalculation = new List<string>();

		#endregion

		#region Constructors
	
		/// <summary>
		/// Parses the rules XML into a new dataset; null or empty XML leaves CurrentDefaultValuesDS
		/// unset, and CalculateValue then returns null.
		/// </summary>
		public JSCalculatedField(string controllerFieldName, Controller currentController, string deafultValuesDSxml)
			: base(controllerFieldName, currentController)
		{
			if (deafultValuesDSxml != null && deafultValuesDSxml != string.Empty)
			{
				using (StringReader sr = new StringReader(deafultValuesDSxml))
				{
					this.CurrentDefaultValuesDS = new DefaultValuesDS();
					this.CurrentDefaultValuesDS.ReadXml(sr);
					sr.Close();

					this.ConstructorInitializeRefreshOnDependentControlsFlag();
				}
			}
		}

		public JSCalculatedField(string controllerFieldName, Controller currentController, DefaultValuesDS defaultValuesDS)
			: base(controllerFieldName, currentController)
		{
			this.CurrentDefaultValuesDS = defaultValuesDS;
            this.ConstructorInitializeRefreshOnDependentControlsFlag();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns an empty string when no dataset is loaded; the XML it returns is the form
		/// UpdateDefaultValuesDSxml accepts back.
		/// </summary>
		public string GetCurrentDefaultValueDSXml()
		{
			if (this.CurrentDefaultValuesDS != null)
				return this.CurrentDefaultValuesDS.GetXml();
			else
				return string.Empty;
		}

		/// <summary>
		/// If the field is already initialized (IsLoading false), it first unregisters from every
		/// dependency and sets IsLoading so the next Initialize rebuilds the list; null or empty
		/// XML keeps the current rows.
		/// </summary>
		public void UpdateDefaultValuesDSxml(string defaultValuesDSxml)
		{
			if (!this.IsLoading)
			{
				//First we need to clear the data registration.
				if (this.ControllerFieldsNamesForCalculation != null &&
					   this.ControllerFieldsNamesForCalculation.Count > 0 &&
					   this.CurrentController != null)
				{
					foreach (string controllerFieldName in this.ControllerFieldsNamesForCalculation)
					{
						ControllerField cf = this.CurrentController.GetControllerField(controllerFieldName);
						if (cf != null) { cf.UnRegisterToChanges(this); }
					}
				}
				this.IsLoading = true;
			}

			// Fix for issue with some fields which were calculated so were coming empty in XML.
			if (defaultValuesDSxml != null && defaultValuesDSxml != string.Empty)
			{
				using (StringReader sr = new StringReader(defaultValuesDSxml))
				{
					this.CurrentDefaultValuesDS = new DefaultValuesDS();
					this.CurrentDefaultValuesDS.ReadXml(sr);
					sr.Close();

					this.ConstructorInitializeRefreshOnDependentControlsFlag();
				}
			}
		}

        /// <summary>
        /// Only the first FLAGS row is read; with no FLAGS rows the refresh flag keeps its current
        /// value.
        /// </summary>
        protected void ConstructorInitializeRefreshOnDependentControlsFlag()
        {
            if (this.CurrentDefaultValuesDS != null)
            {
                if (CurrentDefaultValuesDS.FLAGS.Count > 0)
                {
                    this.IsRefreshOnDepenedentControls = CurrentDefaultValuesDS.FLAGS[0].REFRESH_ON_DEPENDENT_CONTROL_CHANGES;
                }
            }
        }

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Runs only while IsLoading is set. Null LHS, RHS, VALUE and OPERATOR are set to empty
		/// strings in the dataset itself, and PrepareJScriptString relies on this when it reads
		/// OPERATOR.Length. Only LHS, RHS and VALUE are scanned for placeholders.
		/// </summary>
		public override void Initialize()
		{
			//Check if this field is under construstion
			if (!this.IsLoading) { return; }

			//Create a single Jscript string
			string calculationString = "";
			if (this.CurrentDefaultValuesDS != null)
			foreach (DefaultValuesDS.DEFAULT_VALUERow dfr in this.CurrentDefaultValuesDS.DEFAULT_VALUE.Rows)
			{
				if (dfr.IsLHSNull())
				{
					dfr.LHS = "";
				}
				if (dfr.IsRHSNull())
				{
					dfr.RHS = "";
				}
				if (dfr.IsVALUENull())
				{
					dfr.VALUE = "";
				}
				if (dfr.IsOPERATORNull())
					dfr.OPERATOR = "";
				calculationString += dfr.LHS + dfr.RHS + dfr.VALUE.Trim();
			}

			//Create a List<string> of ControllerFiledNames
			this.ControllerFieldsNamesForCalculation.Clear();
			// The list is filled before base.Initialize runs; the
			// GetControllerFieldsNamesForCalculation override returns this same list instance.
			this.CreateControllerFieldsNamesForCalculationList(calculationString);

			//Call the base method.
			base.Initialize();
		}

		/// <summary>
		/// Each call rebuilds the script from the current field values and evaluates it; returns
		/// null when no dataset is loaded.
		/// </summary>
		protected override object CalculateValue()
		{
			object returnValue = null;
			if (this.CurrentDefaultValuesDS != null)
			{
				string calculationString = this.ProcessJScriptString();
				returnValue = Evaluator.Eval(calculationString);
			}
			return returnValue;
		}


		#endregion

		#region Private Methods

		/// <summary>
		/// Builds an if/else-if chain with one branch per row, each operand and value first passed
		/// through ResolveStr. For example, take row 1 as {cf:AGE} &gt; 65 with VALUE 'Senior' and
		/// row 2 with no operator and VALUE 'Adult'. With AGE at 70 this gives if (70 &gt; 65)
		/// {'Senior'} else { 'Adult' }, with line breaks between the parts.
		/// </summary>
		private string PrepareJScriptString()
		{
			//Create a map between the ControllerFiledName and the current value of that field.
			Dictionary<string, string> valuesByControlText = this.CreateControllerFieldNameVsCurrentValueMapping();

			//Then we need to go through the resultsDS and create the Jscript used for the validation.
			string jScriptStringWithControllerFieldsValues = "";
			string strNewLine = "\n";
			// Select with an empty filter and the key column as the sort returns all rows ordered
			// by DEFAULT_VALUE_KEY, and that order fixes the order of the branches.
			foreach (DefaultValuesDS.DEFAULT_VALUERow dfr in this.CurrentDefaultValuesDS.DEFAULT_VALUE.Select("", this.CurrentDefaultValuesDS.DEFAULT_VALUE.DEFAULT_VALUE_KEYColumn.ColumnName))
			{
				string lHS = dfr.LHS;
				string rHS = dfr.RHS;
				string value = dfr.VALUE;
				lHS = this.ResolveStr(dfr.LHS, valuesByControlText)  ;
				rHS = this.ResolveStr(dfr.RHS, valuesByControlText) ;
				value = this.ResolveStr(dfr.VALUE, valuesByControlText) ;

                decimal convertEd = default(decimal);
                // Operands that parse as decimals become string literals, so 70 becomes '70',
                // except with an ordering operator, where they stay numbers.
                bool isOrdering = dfr.OPERATOR.StartsWith("<") || dfr.OPERATOR.StartsWith(">");
                if (!isOrdering && decimal.TryParse(lHS, out convertEd))
                { lHS = "'" + lHS + "'"; }

                if (!isOrdering && decimal.TryParse(rHS, out convertEd))
                { rHS = "'" + rHS + "'"; }

				if (jScriptStringWithControllerFieldsValues.Length > 0)
				{
					jScriptStringWithControllerFieldsValues = jScriptStringWithControllerFieldsValues + strNewLine + "else ";
				}
				if (dfr.OPERATOR.Length > 0)
				{
					// An operator that starts with '.' is appended as a member call on the left
					// operand, with the right operand as its argument in parentheses.
					if (dfr.OPERATOR.StartsWith("."))
					{
						jScriptStringWithControllerFieldsValues = jScriptStringWithControllerFieldsValues + "if (" + lHS + dfr.OPERATOR + "(" + rHS + ")) " + strNewLine + "{" + value + strNewLine + "}";
					}
					else
					{
						//Fix for when values are both Decimals, so it doesn't compare 01 = 1.
						if (dfr.OPERATOR == "==")
						{
							decimal dec = default(decimal);
							if (decimal.TryParse(lHS, out dec))
							{ lHS = "'" + lHS + "'"; }

							if (decimal.TryParse(rHS, out dec))
							{ rHS = "'" + rHS + "'"; }
						}

						jScriptStringWithControllerFieldsValues = jScriptStringWithControllerFieldsValues + "if (" + lHS + " " + dfr.OPERATOR + " " + rHS + ") " + strNewLine + "{" + value + strNewLine + "}";
					}
				}
				else
				{
					// A row with no operator becomes an unconditional block; after an earlier row
					// it forms the final else branch.
					jScriptStringWithControllerFieldsValues = jScriptStringWithControllerFieldsValues + " " + strNewLine + "{ " + value + " " + strNewLine + "} ";
				}
			}

			return jScriptStringWithControllerFieldsValues;
		}

		/// <summary>
		/// Replaces each {cf:Name} in one operand with that field's current value, then normalizes
		/// the whole result with FormatStringForJScript. The value's own surrounding quotes are
		/// dropped first. A date becomes a DateTime(...) call, a number is written in invariant
		/// culture, and anything else goes in as escaped text. A field is picked when its name
		/// occurs anywhere in the text, but only the full placeholder is replaced.
		/// </summary>
		private string ResolveStr(string p, Dictionary<string, string> valuesByControlText)
		{
			string returnStr = p;
			foreach (string fieldName in valuesByControlText.Keys)
			{
				if (returnStr.Contains(fieldName))
				{
					string valueStr = valuesByControlText[fieldName];

					string valueWithoutQuotesStr = valueStr;
					decimal decimalValue = default(decimal);
					// Surrounding single quotes are stripped only when something lies between
					// them, so a bare '' stays as it is.
					if (valueWithoutQuotesStr.StartsWith("'") && valueWithoutQuotesStr.EndsWith("'") && valueWithoutQuotesStr.Length > 2)
					{ valueWithoutQuotesStr = valueWithoutQuotesStr.Substring(1, valueWithoutQuotesStr.Length - 2); }

					DateTime dt = DateTime.MinValue;
					bool isText = false;
					if (TypeHelper.DateTimeParse(valueWithoutQuotesStr, ref dt))
					{
						// Dates become a call to the DateTime helper that
						// PrepareJScriptStringForEvaluation adds; the month is written counting
						// from 1.
						valueStr = dt.ToString("yyyy,M,dd,HH,mm,ss");
						valueStr = "DateTime(" + valueStr.Trim() + ")";
					}
					else if (decimal.TryParse(valueWithoutQuotesStr, out decimalValue))
					{
						valueStr = decimalValue.ToString(CultureInfo.InvariantCulture); //Changed for Arabic Charcterset. In Arabic Characterset value in particular example it was giving 1,0 insted of 1.0..Bug 49999
					}
					else
					{
						isText = true;
					}

					if (isText)
					{
						// Text goes in as an escaped literal and is quoted only where the
						// placeholder sits outside an existing quoted string.
						returnStr = ReplaceFieldWithTextValue(returnStr, "{cf:" + fieldName + "}", EscapeForJScriptLiteral(valueWithoutQuotesStr));
					}
					else
					{
						returnStr = returnStr.Replace("{cf:" + fieldName + "}", valueStr);
					}
				}
			}
			return this.FormatStringForJScript(returnStr);
		}

		/// <summary>
		/// The backslash is escaped first, so the backslashes added for quotes and line breaks are
		/// not doubled.
		/// </summary>
		private static string EscapeForJScriptLiteral(string text)
		{
			return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		/// <summary>
		/// Scans the template once and tracks whether it is inside a '...' or "..." literal. A
		/// placeholder outside any literal is replaced by the text wrapped in single quotes; inside
		/// a literal the text goes in bare. For example, with it\'s as the escaped text, {cf:N} + '
		/// {cf:N}' becomes 'it\'s' + ' it\'s'.
		/// </summary>
		private static string ReplaceFieldWithTextValue(string template, string placeholder, string escapedText)
		{
			StringBuilder sb = new StringBuilder();
			char quote = '\0';
			int i = 0;
			while (i < template.Length)
			{
				if (string.CompareOrdinal(template, i, placeholder, 0, placeholder.Length) == 0)
				{
					sb.Append(quote == '\0' ? "'" + escapedText + "'" : escapedText);
					i += placeholder.Length;
					continue;
				}
				char ch = template[i];
				if (quote != '\0')
				{
					// Inside a literal, a backslash and the character after it are copied
					// together, so an escaped quote does not end the literal.
					if (ch == '\\' && i + 1 < template.Length)
					{
						sb.Append(ch).Append(template[i + 1]);
						i += 2;
						continue;
					}
					if (ch == quote) { quote = '\0'; }
				}
				else if (ch == '\'' || ch == '"')
				{
					quote = ch;
				}
				sb.Append(ch);
				i++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Turns one resolved operand or value into a JScript expression, trying the cases in
		/// order. Empty input becomes '', and short numbers are normalized. Text that is already
		/// quoted, or is plain and word-like, ends up as a quoted literal. Anything else is kept as
		/// code only if a trial evaluation succeeds. Finally, date strings are turned into
		/// DateTime(...) calls.
		/// </summary>
		private string FormatStringForJScript(string str)
		{
			if (string.IsNullOrEmpty(str) || str.Trim() == "''")
			{
				return "''";
			}

			//Check if it is a decimal value.
			if (str.Length < 10 && !str.Trim().Contains(" "))
			{
				decimal decimalValue = default(decimal);
				if (decimal.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
				{
					return decimalValue.ToString(CultureInfo.InvariantCulture);
				}
			}

			//Check if it has been surrounded with quotes.
			string newValue = str.Trim();
			if (newValue.Trim().Length > 2 &&
				((newValue.StartsWith("\"") && newValue.EndsWith("\"")) ||
				(newValue.StartsWith("'") && newValue.EndsWith("'"))) &&
				IsOnlyAlphNumeric(newValue.Substring(1, newValue.Length - 2)))
			{
				return str;
			}

			//If non of the above are true then assume it is some alpha numeric string.
			if (IsOnlyAlphNumeric(str))
			{
				return "'" + str + "'";
			}

			string newStr = str.Trim();
			// Placeholders left unresolved, because their field had no value, end up quoted as
			// text, so {cf:X} becomes '{cf:X}'.
			if (newStr.StartsWith("{") && newStr.EndsWith("}"))
			{
				return "'" + str + "'";
			}


			//Need to determine if this is a calculation or just a string.
			bool couldCalculate = true;

			// A trial evaluation decides between code and text: 3+4 evaluates and is returned
			// unchanged, while input that throws is escaped and wrapped in single quotes.
			try
			{
				//Find the controller field values
				string expressionStr = this.PrepareJScriptStringForEvaluation(str) + str;
				object convertStre = Evaluator.Eval(expressionStr);
			}
			catch
			{
				couldCalculate = false;
			}
			if (!couldCalculate)
			{
				str = "'" + str.Replace("\r", "\\r").Replace("\n", "\\n").Replace("'", "\\'") + "'";
			}

			DateTime dtTest = DateTime.MinValue;

			//this is a fix for JS utc- date failing format validation
			if (str.ToString().Contains(@"UTC-") && str.IndexOf(' ', str.IndexOf(@"UTC-")) >= 0) //unique to string generated from JS
			{
				int startStr = str.IndexOf(@"UTC-");
				int endStr = str.IndexOf(' ', startStr);
				string replaceStr = str.Substring(startStr, endStr - startStr + 1);
				str = str.Replace(replaceStr, string.Empty);
				str = DateTime.ParseExact(str, @"ddd MMM d HH:mm:ss yyyy", USFormatProvider).ToString();
			}

			// Anything that now parses as a date becomes a DateTime(y,M,dd,HH,mm,ss) call.
			if (TypeHelper.DateTimeParse(str, ref dtTest))
			{
				str = dtTest.ToString("yyyy,M,dd,HH,mm,ss");
				str = "DateTime(" + str.Trim() + ")";
			}

			return str;
		}

        /// <summary>
        /// Shared en-US culture used to read the English day and month names in JScript date
        /// strings.
        /// </summary>
        public static IFormatProvider USFormatProvider = new CultureInfo("en-US");

		/// <summary>
		/// Letters include any Unicode letter; an empty string returns true.
		/// </summary>
		private static bool IsOnlyAlphNumeric(string str)
		{
			foreach (char ch in str)
			{
				//If it is not a letter or a digit then it is not all alpha num.
				if (!char.IsLetterOrDigit(ch) && ch != ' ' && ch != '.' && ch != '@' && ch != ',')
				{
					return false;
				}
			}

			//It must be all alpha numeric.
			return true;
		}

		/// <summary>
		/// Fields missing from the controller, or whose value is null, get no entry, so their
		/// placeholders stay unresolved; values are turned into text with ToString.
		/// </summary>
		private Dictionary<string, string> CreateControllerFieldNameVsCurrentValueMapping()
		{
			//Create a map between the ControllerFiledName and the current value of that field.
			Dictionary<string, string> valuesByControlText = new Dictionary<string, string>();

			foreach (string controllerFieldName in this.ControllerFieldsNamesForCalculation)
			{
				//The valuesByControlText map will already contain the field so no need to carry on.
				if (valuesByControlText.ContainsKey(controllerFieldName)) { continue; }

				ControllerField cf = this.CurrentController.GetControllerField(controllerFieldName);
				if (null == cf) { continue; } //no point in carrying on with this iteration

				//Value is in correct type already since we take it directly from the field
				object currentValue = cf.CurrentValue;


				if (null == currentValue)
				{
					continue;
				}

				valuesByControlText[controllerFieldName] = currentValue.ToString();
			}

			return valuesByControlText;
		}

		/// <summary>
		/// The helper functions go in front of the chain so they are defined when it runs.
		/// </summary>
		private string ProcessJScriptString()
		{
			string jScriptStringWithControllerFieldsValues = this.PrepareJScriptString();
			string functionsStr = this.PrepareJScriptStringForEvaluation(jScriptStringWithControllerFieldsValues);


			return functionsStr + jScriptStringWithControllerFieldsValues;
		}

		/// <summary>
		/// Splitting on "{cf" turns "{cf:AGE} &gt; {cf:SEX}" into ":AGE} &gt; " and ":SEX}", which
		/// gives AGE and SEX. Pieces that do not start with ':' are ignored, and each name ends at
		/// the first '}'.
		/// </summary>
		private void CreateControllerFieldsNamesForCalculationList(string jScriptString)
		{
			string[] aa = jScriptString.Split(new string[] { "{cf" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string str in aa)
			{
				if (str.StartsWith(":") && str.Contains("}"))
				{
					string controllerFieldName = str.Substring(1, str.IndexOf("}") - 1);
					if (!this.ControllerFieldsNamesForCalculation.Contains(controllerFieldName))
						this.ControllerFieldsNamesForCalculation.Add(controllerFieldName);
				}
			}
		}

		private string PrepareJScriptStringForEvaluation(string jScriptStringWithControllerFieldsValues)
		{

			// This exact text is what one '==' row and one fallback row produce when all their
			// operands and values are empty; no helpers are added for it.
			if (jScriptStringWithControllerFieldsValues == "if ('' == '') " + "\n" + "{''" + "\n" + "}" + "\n" + "else  " + "\n" + "{ '' " + "\n" + "} ")
			{ return ""; }

			string returnStr = string.Empty;
			// DateTime is defined only when the script uses it. It subtracts 1 from the month
			// because JavaScript Date months count from 0, and with no year it returns the current
			// time.
			if (jScriptStringWithControllerFieldsValues.Contains("DateTime")) { returnStr += @"function DateTime(y,m,d,h,min,s) { if (y == null) return new Date(); else if (h == null) return new Date(y,m-1,d); else if (s == null) return new Date(y,m-1,d, h,min,0);  else return new Date(y,m-1,d,h,min,s);} " + "\n"; }

			// Adds whatever further functions the controller's DataBinder supplies for this
			// script.
			returnStr += CurrentController.DataBinder.JSMethodsToAddList(jScriptStringWithControllerFieldsValues);

			return returnStr;
		}

        protected override List<string> GetControllerFieldsNamesForCalculation()
        {
            return this.ControllerFieldsNamesForCalculation;
        }

		#endregion
	}
}
