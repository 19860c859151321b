using System.ComponentModel;
using System.Reflection;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>Copies named properties from one object to another, and the values an extender provider keeps for them.</summary>
    public static class ReflectionHelper
    {
        /// <summary>Copies each named property that both objects have, readable on the source and writable on the target.</summary>
        public static void CopyProperties(object source, object target, string[] propertyNames)
        {
            foreach (string name in propertyNames)
            {
                PropertyInfo from = source.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo to = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (from == null || to == null || !from.CanRead || !to.CanWrite || !to.PropertyType.IsAssignableFrom(from.PropertyType))
                    continue;
                to.SetValue(target, from.GetValue(source, null), null);
            }
        }

        /// <summary>For each named extender property (GetX/SetX on the provider), gives the target the source's value.</summary>
        public static void CopyExProp(IExtenderProvider provider, string[] propertyNames, object source, object target)
        {
            foreach (string name in propertyNames)
            {
                MethodInfo get = provider.GetType().GetMethod("Get" + name, BindingFlags.Public | BindingFlags.Instance);
                MethodInfo set = provider.GetType().GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Instance);
                if (get == null || set == null || get.GetParameters().Length != 1 || set.GetParameters().Length != 2)
                    continue;
                set.Invoke(provider, new[] { target, get.Invoke(provider, new[] { source }) });
            }
        }
    }
}
