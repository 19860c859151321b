using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Helpers
{
    /// <summary>
    /// Creates the implementations of a base type by their short class name. The classes are found
    /// by reflection in the loaded assemblies, internal and nested ones included; each getObject call
    /// returns a new instance.
    /// </summary>
    public abstract class BaseFactory
    {
        private readonly Type mBaseType;
        private Dictionary<string, Type> mTypes;

        protected BaseFactory(Type baseType)
        {
            mBaseType = baseType;
        }

        private Dictionary<string, Type> Types
        {
            get
            {
                if (mTypes == null)
                    mTypes = Scan();
                return mTypes;
            }
        }

        private Dictionary<string, Type> Scan()
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                Type[] candidates;
                try
                {
                    candidates = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    candidates = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in candidates)
                {
                    if (t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && mBaseType.IsAssignableFrom(t)
                        && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        && !types.ContainsKey(t.Name))
                    {
                        types.Add(t.Name, t);
                    }
                }
            }
            return types;
        }

        /// <summary>
        /// A new instance of the implementation named id. An unknown name is looked up once more after
        /// a rescan (an assembly may have been loaded since), then throws ArgumentException.
        /// </summary>
        public object getObject(string id)
        {
            Type t;
            if (id == null || (!Types.TryGetValue(id, out t) && !(mTypes = Scan()).TryGetValue(id, out t)))
                throw new ArgumentException(string.Format("No {0} named '{1}'", mBaseType.Name, id));
            return Activator.CreateInstance(t, true);
        }

        /// <summary>
        /// The names of all implementations, sorted.
        /// </summary>
        public List<string> GetObjectsIds()
        {
            mTypes = Scan();
            List<string> ids = mTypes.Keys.ToList();
            ids.Sort(StringComparer.Ordinal);
            return ids;
        }
    }
}
