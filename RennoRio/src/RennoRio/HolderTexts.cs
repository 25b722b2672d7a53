using System;
using System.Collections.Generic;
using System.Resources;

namespace RennoRio
{
    /// <summary>
    /// The texts of the constant holders (labels, messages, SQL and format pieces) are
    /// kept in each holder's text resource, which is not shipped, so each reads as null;
    /// names (columns, tables, keys, parameters) are written in the holders as their own names.
    /// </summary>
    internal static class HolderTexts
    {
        private static readonly Dictionary<Type, ResourceManager> Managers = new Dictionary<Type, ResourceManager>();

        internal static string Get(Type holder, string name)
        {
            ResourceManager manager;
            lock (Managers)
            {
                if (!Managers.TryGetValue(holder, out manager))
                    Managers[holder] = manager = new ResourceManager(holder);
            }
            try
            {
                return manager.GetString(name);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
