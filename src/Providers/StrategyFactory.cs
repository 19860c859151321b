/*
 * Resolves strategy identifiers to IStrategy objects through one shared factory instance built
 * over the IStrategy type. It loads each new strategy's parameter controls into it, lists the
 * known identifiers, and reads the custom attributes declared on a strategy's class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Velneto.RISr2.Lib;
using Velneto.RISr2.DataWindow.DataWindowBase.Helpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers
{
    public class StrategyFactory: BaseFactory
    {
        protected StrategyFactory():base(typeof(IStrategy)){
        }

        private static readonly StrategyFactory mInstance = new StrategyFactory();

        public static IStrategy getStrategy(String wIdentifier, Dictionary<String, Control> parameters)
        {
            try
            {
                // The cast fails if the factory returns something that is not an IStrategy, and
                // any failure from the lookup, the cast or LoadParameters reaches the catch below.
                IStrategy strategy = (IStrategy)mInstance.getObject(wIdentifier);
                strategy.LoadParameters(parameters);
                return strategy;
            }
            catch (Exception ex)
            {
                // Logs which identifier failed, then rethrows so the caller still sees the error.
                StrategyProvider.Logger.Error(string.Format("Error while loading parameters for strategy {0}", wIdentifier));
                throw ex; //Rethrow the exception
            }
        }

        public static List<String> getStrategies()
        {
            return mInstance.GetObjectsIds();
        }

        /// <summary>
        /// Returns the custom attribute of a strategy class
        /// </summary>
        /// <param name="strategyName">Name of strategy</param>
        /// <returns>An array of Attribute objects for the specified strategy or null for errors</returns>
        public static Attribute[] getStrategyControlAttributes(String strategyName)
        {
            Object o = null;
            try
            {
                // An instance is obtained only to read its class attributes; any lookup failure
                // yields null instead of throwing.
                o = mInstance.getObject(strategyName);
            }
            catch (Exception)
            {
                return null;
            }

            if (o is IStrategy)
            {
                IStrategy strategy = (IStrategy)o;
                return Attribute.GetCustomAttributes(strategy.GetType());
            }
            return null;
        }
    }
}
