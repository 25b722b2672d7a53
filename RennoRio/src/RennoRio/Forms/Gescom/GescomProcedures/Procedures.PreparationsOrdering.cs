/*
 * Exposes five stock-check query texts taken from a shared string pool, a SimulationDone event
 * kept in a multicast delegate field, and two entry points for ordered preparations of quotes,
 * orders and delivery notes. The shorter overloads fill in defaults and forward to the
 * three-argument version.
 */
using System;
using static RennoRio.Engine.Gescom.Billing;
using static RennoRio.Forms.Gescom.GescomDialogs.GescomAskPreparationsOrdering;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        #region Textes localisés

        /// <summary>
        /// Each stock-check query is fetched from the string pool per call.
        /// </summary>
        private static string CheckStock2Query()
        {
            return StringTable.StringPool.GetString(638073);
        }

        private static string CheckStock3Query()
        {
            return StringTable.StringPool.GetString(647239);
        }

        private static string CheckStock1Query()
        {
            return StringTable.StringPool.GetString(656193);
        }

        private static string CheckStock5Query()
        {
            return StringTable.StringPool.GetString(663991);
        }

        private static string CheckStock4Query()
        {
            return StringTable.StringPool.GetString(666093);
        }

        #endregion Textes localisés

        #region Déclaration des événements

        /// <summary>
        /// Custom accessors store subscribers in the simulationDoneHandler field rather than a
        /// compiler-generated backing field.
        /// </summary>
        public static event SimulationDoneEventHandler SimulationDone
        {
            add
            {
                // Combine appends to the invocation list, so a handler added twice runs twice.
                simulationDoneHandler = (SimulationDoneEventHandler)Delegate.Combine(simulationDoneHandler, value);
            }
            remove
            {
                // Remove drops the last matching entry; once every handler is gone the field
                // becomes null.
                simulationDoneHandler = (SimulationDoneEventHandler)Delegate.Remove(simulationDoneHandler, value);
            }
        }

        #endregion Déclaration des événements
     
        #region Préparations ordonnées de devis/commande/BL

        public static void PreparationsOrdering(TypeVAEnum typeVA)
        {
            // Forwards with a null askRet as the default.
            Procedures.PreparationsOrdering(typeVA, null);
        }

        public static void PreparationsOrdering(TypeVAEnum typeVA, GescomAskPreparationsOrderingRet askRet)
        {
            // Forwards with false as the third argument.
            Procedures.PreparationsOrdering(typeVA, askRet, false);
        }

        #endregion Préparations ordonnées de devis/commande/BL
    }
}
