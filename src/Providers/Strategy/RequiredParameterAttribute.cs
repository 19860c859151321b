/*
 * Names one parameter a strategy class expects and the control type it should have; AllowMultiple
 * lets a class declare several.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequiredParameterAttribute : Attribute
    {
        public string ParameterName { get; private set; }
        public Type ControlType { get; private set; }

        public RequiredParameterAttribute(string parameterName, Type controlType)
        {
            ParameterName = parameterName;
            ControlType = controlType;
        }
    }
}
