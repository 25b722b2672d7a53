/*
 * Copies one module's control rows and their assembly rows into another module, keeps the property
 * grid's selection in step with orange highlighting on the selected controls, and loads a form's
 * movable controls. duplicateCtl reads a three-table dataset, gives the rows new idents in memory,
 * and then inserts them inside one transaction. Begin fills the shared static fields Form, dbConn
 * and dicoComboDataSources before calling ReadFromCtl and clears them afterwards. It then links
 * combo or tree parents to their children and links controls to the expressions they refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Data;
using System.Security.Cryptography;
using System.Xml.Schema;
using Microsoft.Win32;
using RennoRio.MovableControls.Interfaces;
using System.Data.SqlClient;
using System.CodeDom;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;

namespace RennoRio.MovableControls.Tools
{
    static partial class MovableStatic
    {

        /// <summary>
        /// deviceOrig selects the source rows: "" applies no device filter, null matches rows whose
        /// dev is null, and any other value matches that dev. The method returns false when the
        /// read, the connection or any insert fails.
        /// </summary>
        static internal bool duplicateCtl(string moduleOrig, string deviceOrig, string moduleDest, string deviceDest, string[] allowedSources)
        {
            // With no device filter, a destination device would be meaningless, so a non-null
            // deviceDest throws ApplicationException.
            if (deviceOrig=="")
            {
                if (deviceDest != null) throw new ApplicationException("DeviceOrig est vide; le paramètre deviceDest devrait être null");
            }
            // The table name is built from moduleOrig without its first character, passed through
            // Right with 6. The {1} and {2} slots receive the device condition chosen above.
            string sql = @"select * from {0} where (portefeuille=@module){1}{2} order by ident";

            sql = string.Format(sql,
                MercatorApi.Api.Right(moduleOrig.Substring(1), 6),
                deviceOrig == "" ? "" : (deviceOrig != null ? (" and (dev='" + deviceOrig.Replace("'", "''") + "')") : " and (dev is null)"),
                deviceOrig == "" ? "" : (deviceOrig != null ? (" and (dev='" + deviceOrig.Replace("'", "''") + "')") : " and (dev is null)")
                );

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("module", moduleOrig, SqlDbType.Char));
            // A null dataset means the read failed, and nothing is copied.
            if (ds == null) return false;
            // Removing this column keeps it out of the per-column parameters built for the insert.
            if (ds.Tables[0].Columns.Contains("xyScreenVariable")) ds.Tables[0].Columns.Remove("xyScreenVariable");
            // The third table holds, in its first row, the statement used to insert each control
            // row. It is taken out so that only the control and assembly tables remain.
            string query = ds.Tables[2].Rows[0]["query"].ToString().Replace("{", "{{").Replace("}", "}}");
            ds.Tables.RemoveAt(2);

            // Each control row gets a fresh ident, and ctl is set to the same value. Every row
            // whose ctlParent contains the old ident is then rewritten, so parent links follow
            // their parent whatever the row order.
            foreach (DataRow rw in ds.Tables[0].Rows)
            {
                string idOri = rw["ident"].ToString();
                string idDest = MercatorApi.Api.Ident();
                rw["ident"] = rw["ctl"] = idDest;
                rw["portefeuille"] = moduleDest;
                foreach (DataRow rwRub in ds.Tables[0].Rows)
                {
                    // The match is by substring: a ctlParent holding several idents has each one
                    // replaced as its row is visited.
                    if (rwRub["ctlParent"].ToString().Contains(idOri))
                    {
                        rwRub["ctlParent"] = rwRub["ctlParent"].ToString().Replace(idOri, idDest);
                    }
                }

                // Only assembly rows tied to the old control ident and matching the short origin
                // module pattern are moved to the new control.
                foreach (DataRow rwAss in ds.Tables[1].Select(string.Format("idAssembly like '{0}_%' and idControl='{1}'", ShortModuleForAssemblies(moduleOrig.Substring(1)), idOri)))
                {
                    // The first four characters of idAssembly are kept, then the short destination
                    // module name and the new control ident are added, for example "ABCD" + short
                    // module + idDest.
                    rwAss["idAssembly"] = rwAss["idAssembly"].ToString().Substring(0, 4) + ShortModuleForAssemblies(moduleDest.Substring(1)) + idDest;
                    rwAss["idControl"] = idDest;
                }
            }

            // This connection is separate from the shared dbConn. Without a connection, the method
            // returns false before writing anything.
            using (MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection == null) return false;
                // Both tables are written in one transaction. The first failed insert rolls back
                // and returns false, so a partial copy is never committed.
                using (SqlTransaction tran = conn.Connection.BeginTransaction())
                using (SqlCommand cmd = new SqlCommand(query, conn.Connection, tran))
                {
                    //insert in table0
                    foreach (DataRow rw in ds.Tables[0].Rows)
                    {
                        // A null allowedSources copies every control row. Otherwise, a row with a
                        // non-blank source is skipped unless that source is in the list, and a row
                        // with a blank source is always copied.
                        if (allowedSources != null)
                        {
                            string rowSource = rw["source"].ToString().TrimEnd();
                            if ((rowSource != "")) //NOT empty
                            {
                                if (!MercatorApi.Api.StringArrayContains(allowedSources, rowSource)) continue;
                            }
                        }
                        // Parameters are rebuilt for each row, one named @column for each column
                        // left in the table.
                        cmd.Parameters.Clear();
                        foreach (DataColumn dc in ds.Tables[0].Columns)
                        {
                            // A non-empty deviceDest replaces the row's dev value as a Char
                            // parameter. Otherwise, dev is copied unchanged.
                            if (!string.IsNullOrEmpty(deviceDest))
                            {
                                if (dc.ColumnName == "dev")
                                {
                                    cmd.Parameters.AddWithValue("@" + dc.ColumnName, deviceDest).SqlDbType = SqlDbType.Char;
                                    continue;
                                }
                            }
                            cmd.Parameters.AddWithValue("@" + dc.ColumnName, rw[dc]);
                        }
                        if (!MercatorApi.Api.SqlExec(cmd))
                        {
                            MercatorApi.Api.SafeRollback(tran);
                            return false;
                        }
                    }

                    //insert in table1: with other statement
                    cmd.CommandText = "INSERT INTO TacTableAssemblies (idAssembly, idControl, codeVB, codeJscript, codeCSharp, debugCodeVB, debugCodeJscript, debugCodeCSharp) VALUES (@idAssembly, @idControl, @codeVB, @codeJscript, @codeCSharp, @debugCodeVB, @debugCodeJscript, @debugCodeCSharp)";
                    // The assembly rows reuse the same command and transaction, with one parameter
                    // for each column of the assembly table.
                    foreach (DataRow rw in ds.Tables[1].Rows)
                    {
                        cmd.Parameters.Clear();
                        foreach (DataColumn dc in ds.Tables[1].Columns)
                        {
                            cmd.Parameters.AddWithValue("@" + dc.ColumnName, rw[dc]);
                        }
                        MercatorApi.Api.ZstoperrorString1 = "Erreur lors de la copie des assemblies";
                        if (!MercatorApi.Api.SqlExec(cmd))
                        {
                            MercatorApi.Api.SafeRollback(tran);
                            return false;
                        }
                    }
                    // The commit is reached only after every control and assembly insert has
                    // succeeded.
                    tran.Commit();
                    return true;
                }
            }
        }

        /// <summary>
        /// The getter returns null when there is no grid. The setter assumes that every selected
        /// object is a PropExposer, because the cast throws for any other type.
        /// </summary>
        static internal object[] PropertyGridSelectedObjects
        {
            get
            {
                if (PropertyGrid == null) return null;
                return PropertyGrid.SelectedObjects;
            }
            set
            {
                // Without a grid, the assignment is silently dropped.
                if (PropertyGrid == null) return;
                if ((object[])PropertyGrid.SelectedObjects != null)
                {
                    // Highlighting is removed from the old selection before the grid changes, so
                    // only the new selection ends up orange.
                    foreach (object obj in (object[])PropertyGrid.SelectedObjects)
                    {
                        PropExposer PE = (PropExposer)obj;
                        if (PE.Control != null)
                        {
                            Control ctl = (Control)PE.Control;
                            highlighter.SetHighlightColor(ctl, eHighlightColor.None);
                        }
                    }
                }

                PropertyGrid.SelectedObjects = value;

                if ((object[])PropertyGrid.SelectedObjects != null)
                {
                    foreach (object obj in (object[])PropertyGrid.SelectedObjects)
                    {
                        PropExposer PE = (PropExposer)obj;
                        if (PE.Control != null)
                        {
                            Control ctl = (Control)PE.Control;
                            // The container is set per control, so with several selections it ends
                            // as the parent of the last selected control.
                            highlighter.ContainerControl = ctl.Parent;
                            highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
                            highlighter.SetHighlightColor(ctl, eHighlightColor.Orange);
                        }
                    }
                }

                // Toolbox buttons are updated only while the layout exists, is not disposing and
                // is visible.
                if (toolBoxLayout != null)
                {
                    if (!toolBoxLayout.Disposing)
                    {
                        if (toolBoxLayout.Visible)
                        {
                            // For example, two selected objects enable all buttons, while one or
                            // none gives false.
                            toolBoxLayout.EnableAllButtons(((object[])PropertyGrid.SelectedObjects != null) && (((object[])PropertyGrid.SelectedObjects).Length > 1));
                        }
                    }
                }


                // The remove button is enabled whenever anything is selected.
                PropertyGrid.buttonRemove.Enabled = PropertyGrid.SelectedObject != null || (object[])PropertyGrid.SelectedObjects != null;
            }
        }

        static internal void Begin(IFormForMovableControls f)
        {
            // If no connection opens, Begin returns at once and leaves Form, the message flag and
            // the control links untouched.
            dbConn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            if (dbConn.Connection == null)
            {
                dbConn = null;
                return;
            }
            // Message buffering is paused here and resumed by the one-shot timer started at the
            // end of Begin.
            Dialogs.StopBufferMessages = true;
            Form = f;
            dicoComboDataSources = new Dictionary<string, DataTable>();
            // ReadFromCtl runs while Form, dbConn and dicoComboDataSources are set. They and
            // dtLignes are cleared right after it returns.
            ReadFromCtl(false, null);
            Form = null;
            dicoComboDataSources = null;
            dtLignes = null;

            try
            {
                // Errors while closing the shared connection are ignored, and dbConn is cleared in
                // any case.
                dbConn.Connection.Close();
                dbConn.Connection.Dispose();
            }
            catch { }

            dbConn = null;

            //complete the childs of all combos - child can be a tree or another combo
            foreach (Control ctl in f.MovableControls.Values)
            {

                // Each combo or tree with a ParentField is added to the child list of every combo
                // or tree whose Source equals that field. Because each pair is compared, several
                // matching parents each receive the child.
                if (ctl is IMovableComboBoxOrTree)
                {
                    IMovableComboBoxOrTree icb = (IMovableComboBoxOrTree)ctl;
                    if (icb.ParentField != null)
                    {
                        foreach (Control ctlCombo in f.MovableControls.Values)
                        {
                            if (ctlCombo is IMovableComboBoxOrTree)
                            {
                                IMovableComboBoxOrTree ic = (IMovableComboBoxOrTree)ctlCombo;
                                if (ic.Source == icb.ParentField)
                                {
                                    // Child lists are created only when a first child is found, so
                                    // a control with no children keeps a null list.
                                    if (ic.ChildComboBoxesOrTrees == null) ic.ChildComboBoxesOrTrees = new List<IMovableComboBoxOrTree>();
                                    ic.ChildComboBoxesOrTrees.Add(icb);
                                }
                            }
                        }
                    }
                }
                else if (ctl is MovableExpression)
                {
                    // Each expression registers with every control named in RefreshedBy. Empty
                    // idents and idents missing from MovableControls are skipped, and a found
                    // control is cast to IMovableControl.
                    MovableExpression mex = (MovableExpression)ctl;
                    if (mex.RefreshedBy != null)
                    {
                        foreach (string ident in mex.RefreshedBy)
                        {
                            if (ident != "" && f.MovableControls.ContainsKey(ident))
                            {
                                IMovableControl imc = (IMovableControl)f.MovableControls[ident];
                                if (imc.ExpressionsToRefresh == null) imc.ExpressionsToRefresh = new List<MovableExpression>();
                                imc.ExpressionsToRefresh.Add(mex);
                            }
                        }
                    }
                }
            }

            // The timer calls timerStopBufferMessages_Tick once, which turns message buffering
            // back on.
            new _BaseClasses.TimerOneShot(timerStopBufferMessages_Tick);
        }

        private static void timerStopBufferMessages_Tick(object sender, EventArgs e)
        {
            // This resets the flag that Begin set to true.
            Dialogs.StopBufferMessages = false;
        }

    }
}
