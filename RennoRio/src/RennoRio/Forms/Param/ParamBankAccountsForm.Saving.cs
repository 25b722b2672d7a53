/*
 * Saves the counter grid's edits to ZSTOCOMPTEUR inside one SQL transaction and then closes the
 * form. SaveAccounts first deletes the keys in deletedKeys, then runs the defaultValue command
 * once for each added or modified row of accountTable. Both commands reuse a single SqlCommand,
 * clearing its parameters after each run. SplitOnSeparator splits a counter type string at its
 * first bracket.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using Microsoft.Win32;

namespace RennoRio.Forms.Param
{
    public partial class ParamBankAccountsForm : BaseForm, RennoRio.Interfaces.IExternalForm,
    RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Fonction qui enregistre les corrections faites dans les compteurs
        /// </summary>
        /// <param name="sender">L'objet qui envoie l'évènement</param>
        /// <param name="e">Les arguments de l'évènement</param>
        private void SaveAccounts(object sender, EventArgs e)
        {
            // If CanNavigate refuses, nothing is saved and the form stays open.
            if (!CanNavigate())
                return;

            // With no pending changes, the form closes without opening a connection.
            if (!HasPendingChanges())
            {
                Close();
                return;
            }

            MercatorSqlConnection xcn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            // When no connection could be opened, the method returns and the form stays open.
            if (xcn.Connection == null) return;

            // All deletes and updates share this transaction. Any failed SqlExec rolls it back,
            // closes and disposes the connection, and returns before Commit, leaving the form
            // open.
            using (SqlTransaction trans = xcn.Connection.BeginTransaction())
            {
                using (SqlCommand cmd = new SqlCommand("DELETE from ZSTOCOMPTEUR where stcp_type = @stcp_type", xcn.Connection, trans))
                {
                    foreach (string type_compte in deletedKeys)
                    {
                        // The parameter is added fresh on each pass, which is why it is cleared
                        // after each run.
                        cmd.Parameters.Add("@stcp_type", SqlDbType.Char).Value = type_compte;
                        // Sets the current-language context message for SqlExec before the
                        // statement runs.
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Suppression du compteur ", "Compteur deleting ", "Удaление счётчика ") + type_compte;
                        if (!Api.SqlExec(cmd))
                        { Api.SafeRollback(trans); xcn.Connection.Close(); xcn.Connection.Dispose(); return; }

                        cmd.Parameters.Clear();
                    }
                }

                using (SqlCommand cmd = new SqlCommand(defaultValue, xcn.Connection, trans))
                {
                    foreach (DataRow row in accountTable.Rows)
                    {
                        // Unchanged rows are skipped. Removed keys were already handled through
                        // deletedKeys above.
                        if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                        {
                            foreach (DataColumn colonne in accountTable.Columns)
                            {
                                // la clé primaire étant mise à jour différemment
                                if (colonne.ColumnName.ToLower() == "stcp_type")
                                    cmd.Parameters.Add(new SqlParameter("@stcp_type", row["stcp_no_afficher"]));
                                else if (colonne.ColumnName.ToLower() == "stcp_no_afficher")
                                    continue;
                                else if (defaultValue.ToUpper().IndexOf("[" + colonne.ColumnName.ToUpper() + "]") > -1
                                    || defaultValue.ToUpper().IndexOf("[" + colonne.ColumnName.ToUpper() + "]") > -1)
                                {
                                    // A parameter is added only when the column appears as [NAME]
                                    // in the command text, compared case-insensitively. Columns
                                    // the command does not reference are left unbound.
                                    SqlParameter param = cmd.Parameters.Add(new SqlParameter("@" + colonne.ColumnName, row[colonne.ColumnName]));
                                }
                            }
                            // A customizer implementing ISqlCommandUpdater can change the bound
                            // command just before it runs.
                            if (this.customizer != null && this.customizer is ICustomizers.ISqlCommandUpdater)
                            {
                                ICustomizers.ISqlCommandUpdater CustomizerUpdater = (ICustomizers.ISqlCommandUpdater)this.customizer;
                                CustomizerUpdater.SqlCommandUpdate(cmd, this);
                            }
                            Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Modification du compteur ", "Compteur changing ", "Изменение счётчика") + row["stcp_type"].ToString();
                            if (!Api.SqlExec(cmd))
                            { Api.SafeRollback(trans); xcn.Connection.Close(); xcn.Connection.Dispose(); return; }

                            cmd.Parameters.Clear();
                        }
                    }
                }

                // Reached only after every delete and row update has succeeded.
                trans.Commit();
                xcn.Connection.Close(); xcn.Connection.Dispose();


                isInitialized = true;
                Close();
            }
        }

        /// <summary>
        /// Fonction qui sépare le type du compteur suivant son format qui est de la forme
        /// [Type Compteur][Année][Mois][Jour]
        /// </summary>
        /// <param name="o">La chaîne constituant le type du compteur</param>
        /// <param name="type">Le paramètre de sortie contenant le type du compteur</param>
        /// <param name="format">Les paramètres de sortie contenant les paramètres du format, par exemple[YYYYMMDD]</param>
        private void SplitOnSeparator(object o, ref string type, ref string format)
        {
            string s = o.ToString();
            // A bracket at index 0 or 1 fails this test, so "A[YYYY]" is returned whole as the
            // type with an empty format.
            if (s.IndexOf("[") > 1)
            {
                int i = s.IndexOf("[");
                // For "FAC[YYYY]", i is 3, so type is "FAC" and format is everything after the
                // bracket, "YYYY]".
                format = s.Substring(i + 1, s.Length - i - 1);
                type = s.Substring(0, i);
            }
            else
            {
                type = s;
                format = "";
            }
        }

        /// <summary>
        /// Used for the Forms
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
