using System;
using System.Data;
using System.Globalization;
using System.Text;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;

namespace RennoRio
{
    /// <summary>The list a billing form's next/prev arrows walk through.</summary>
    public enum BackgroundRequeteType { CACHE_TABLE_STANDARD }

    public partial class Main
    {
        /// <summary>
        /// Signature of a footer row, compared with the one stored in it: the SHA1 (Api.Xsha1, as
        /// ComputeRowHash) of every other value of the row, trimmed and joined by "|", then "|" and
        /// the purchase/sale type, computed from what the callers pass.
        /// </summary>
        internal string GetPiedsSignature(DataRow pieds, Billing.TypeVAEnum type)
        {
            string stored = Dialogs2.StringPool.GetString(122179);
            StringBuilder concat = new StringBuilder();
            foreach (DataColumn column in pieds.Table.Columns)
                if (column.ColumnName != stored)
                    concat.Append(Convert.ToString(pieds[column], CultureInfo.InvariantCulture).Trim()).Append('|');
            return Api.Xsha1(concat.ToString() + type);
        }

        /// <summary>
        /// Key of the next or previous billing document in the open list whose UniqueId is uniqueId,
        /// as "|type VA|type|journal|id|piece|"; "" when there is none. found is true when that list
        /// is a documents selection dialog.
        /// </summary>
        internal string QueryNextPrevRecord(string uniqueId, NextPrevDir dir, BackgroundRequeteType list, out bool found)
        {
            return FindNextPrevInOpenForm(uniqueId, dir, BillingNextPrevKeys, out found);
        }

        /// <summary>Same for the documents list of a project (affaire).</summary>
        internal string QueryNextPrevAffaire(string uniqueId, NextPrevDir dir, string list)
        {
            return FindNextPrevInOpenForm(uniqueId, dir, BillingNextPrevKeys);
        }

        // The columns of the history grid that ShowBillingExisting is called with.
        private static string BillingNextPrevKeys => "|" + Dialogs2.StringPool.GetString(1667295) + "|Format|LabFisc|NomTier|NumFac|";
    }
}
