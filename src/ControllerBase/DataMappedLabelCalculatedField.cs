using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class stands for a 'label' control that has a dynamic content that is composed from other controls data (these other data are in the DSC or in another files
	/// (in case the form is a "Table Form"
	/// </summary>
	public class DataMappedLabelCalculatedField: CalculatedField
	{
		/// <summary>
		/// array of BindMappingFormats,each is the place where the dependent control binds its value to
		/// </summary>
		protected IBindMappingFormat[] _bindMappingFormatArray;

		/// <summary>
		/// _displayFormatString is a string in some special syntax instructing how to dynamically "construct" 
		//  the value that will be shown, based on the dependent controllers data.
		/// </summary>
		protected string _displayFormatString;

		/// <summary>
		/// _boundedField is an array of BoundedFields we will be creating at runtime
		/// </summary>
		protected BoundedField[] _boundedFieldArray;

		/// <summary>
		/// get.set the BoundedFields of the class
		/// </summary>
		protected BoundedField[] BoundedFieldArray
		{
			get { return _boundedFieldArray;}
			set { _boundedFieldArray = value;}
		}
		/// <summary>
		/// get.set the BindMappingFormats of the class
		/// </summary>
		protected IBindMappingFormat[] BindMappingFormatArray
		{
			get { return _bindMappingFormatArray; }
			set { _bindMappingFormatArray = value; }
		}


		/// <summary>
		/// get.set the DisplayFormatString of the class
		/// </summary>
		protected string DisplayFormatString
		{
			get { return _displayFormatString; }
			set { _displayFormatString = value; }
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName"></param>
		/// <param name="currentController"></param>
		/// <param name="bindMappingFormatArray"></param>
		/// <param name="displayFormatString"></param>
		public DataMappedLabelCalculatedField(string controllerFieldName, Controller currentController, IBindMappingFormat[] bindMappingFormatArray, string displayFormatString)
			: base(controllerFieldName, currentController)
		{
            // GetControllerFieldsNamesForCalculation returns null, so this field never registers
            // by name; it observes the bounded fields it creates inside CalculateValue.
            DisplayFormatString = displayFormatString;
			BindMappingFormatArray = bindMappingFormatArray;
		}


		/// <summary>
		/// This function is a way for implementing the "Observer behavior": 
		/// it collects current value of all other fields the dependent field is bounded to , and labels the field with the current results
		/// (according to the display format string)
		/// </summary>
		/// <returns>currentValue to show</returns>
		protected override object CalculateValue()
		{
			//Removing this class from the bindings of its previously-known dependent controllers, if I was in this position in the past
			if (BoundedFieldArray != null)
			{
				foreach (BoundedField seenToEverywhereField in BoundedFieldArray)
				{
					// Each recalculation unregisters the previous helper fields from the binder,
					// so the binder keeps only the current set.
					CurrentController.DataBinder.RemoveControllerFieldFromBinder(seenToEverywhereField.BindMappingFormat, seenToEverywhereField);
				}

				//Now running thru the array to help garbage collection do its job
				for(int j = 0; j < BoundedFieldArray.Length; ++j)
				{
					// The old helper fields are not unregistered from their own dependent lists;
					// they only lose this array's reference.
					BoundedFieldArray[j] = null;
				}
			}

			// Helper fields are rebuilt on every calculation, so their number always equals the
			// number of mappings.
			BoundedFieldArray = new BoundedField[BindMappingFormatArray.Length];

			for (int i = 0; i < BindMappingFormatArray.Length; ++i)
			{
				//Each time , when creting a new "bounded" the filter value is checked and changed according to the relevant control field
				//If a control field wasn't found incase that a filterValue was configured to be one is a dirty and clean way to point
                //to an empty value instead of returning null
                DSCBindMappingFormat transformedDSCBindMappingFormatAsBounded = GetDSCBindMappingFormatForNewBounded((DSCBindMappingFormat)BindMappingFormatArray[i]);

				
				// Helper names are this field's name plus the index, for example "Label0" and
				// "Label1". They are not added to the controller's fields.
				BoundedFieldArray[i] = new BoundedField(ControllerFieldName + i, CurrentController, transformedDSCBindMappingFormatAsBounded);
				// Initialize reads the value while the helper is still loading, so reading does
				// not write it back.
				BoundedFieldArray[i].Initialize();

				//Binding the boundedField as a way to observer it
				CurrentController.DataBinder.AddControllerFieldtoBinder(transformedDSCBindMappingFormatAsBounded, BoundedFieldArray[i]);

				//"this" class is registing the new bounded field in order to get update when the relevant data is changed
				BoundedFieldArray[i].RegisterToChanges(this);
			}

			// Uses the helper fields just built; the format indexes must be smaller than the
			// mapping count.
			return CalculateResultString();
		}

		/// <summary>
		/// Recieves a DSCBindMappingFormat, parses it , and if it finds relevant PatternsToSearch - i.e. {1}, then  
		/// checks its BoundField array and substitues the relevant filter
		/// </summary>
		/// <param name="DSCBindMappingFormatToParse">assumes that first and second ObjectIdentifiers of the object are nonempty</param>
		/// <returns></returns>
		protected DSCBindMappingFormat GetDSCBindMappingFormatForNewBounded(DSCBindMappingFormat DSCBindMappingFormatToParse)
		{
			string patternToSearch = @"{(\d+)}";

            // A null filter, or one without a placeholder such as "{1}", keeps the mapping
            // unchanged.
            if(DSCBindMappingFormatToParse.FilterValue == null || Regex.IsMatch(DSCBindMappingFormatToParse.FilterValue, patternToSearch) == false)
            {
                return DSCBindMappingFormatToParse;
            }

            // Only the first placeholder is used, and the filter becomes that value in full. With
            // the filter "{1}", the filter value becomes the current value of helper field 1.
            string result = Regex.Match(DSCBindMappingFormatToParse.FilterValue, patternToSearch).Value;

            result = result.Substring(1, result.Length - 2);
            // The index refers to a helper field built earlier in this same pass. An index that is
            // equal to or greater than the current position gives a null entry and a
            // NullReferenceException. A value that is not a string makes the cast throw.
            object foundValue = BoundedFieldArray[int.Parse(result)].CurrentValue;
            // A copy of the mapping is changed, so the configured filter keeps its placeholder for
            // later recalculations.
            DSCBindMappingFormat newDSCBindMappingFormatToParseAsBounded = new DSCBindMappingFormat(DSCBindMappingFormatToParse);
            newDSCBindMappingFormatToParseAsBounded.FilterValue = (string)foundValue;

            return newDSCBindMappingFormatToParseAsBounded;

		}

		/// <summary>
		/// This function uses the display format sting and the bounded fields values to calculate a value that is "equal" to the display format string
		/// the display format string is a special format, that represents a regular value or a "observed" values
		/// e.g. - {1} is an observation of the first bounded field "updated element"
		/// </summary>
		/// <returns></returns>
		protected string CalculateResultString()
		{
			string resultString = string.Empty;


			// Same placeholder syntax as the filter: braces around decimal digits, zero-based.
			string patternToSearch = @"{(\d+)}";
                             
			//Got relevant matches
			MatchCollection increments = Regex.Matches(DisplayFormatString, patternToSearch);

			//Means where is a relevant replacement
			int lastMatchEndIndex = 0;
			if(increments.Count>0)
			{
			    for (int i=0; i <increments.Count; i++)
			    {

				    string foundString = increments[i].Value;
			        int foundStringLength = foundString.Length;
				    foundString = foundString.Substring(1, foundString.Length - 2);
				    int foundIndex = int.Parse(foundString);
				    // A value that is not a string makes this cast throw; a null value joins as
				    // empty text.
				    string foundFieldProperValue = (string)BoundedFieldArray[foundIndex].CurrentValue;

					// Text between placeholders is copied through as it is. For "{0} - {1}" with
					// values "A" and "B", the result is built as "A", then "A - B".
					resultString =  resultString + DisplayFormatString.Substring(lastMatchEndIndex, increments[i].Index - lastMatchEndIndex) + foundFieldProperValue;
					lastMatchEndIndex = increments[i].Index + foundStringLength;
			    }
			    // Text after the last placeholder ends the result: "Dr {0}." gives "Dr X.".
			    resultString = resultString + DisplayFormatString.Substring(lastMatchEndIndex);
			}
			else
			{
			    // A format without placeholders is shown as it is.
			    resultString = DisplayFormatString;
			}

			return resultString;
		}

		/// <summary>
		/// Implementation of the ControllerField class abstract dependancy
		/// </summary>
		/// <returns>null, as this class doesn't depend on any controller field</returns>
		protected override List<string> GetControllerFieldsNamesForCalculation()
		{
			// Returning null skips name-based registration in CalculatedField.Initialize.
			return null;
		}
	}
}
