/*
 * Saves and reloads a restock as an XML file, keeps the window title in step with the open file,
 * and guards closing and reverting while edits are pending. Saving writes a copy of the form's
 * data set without the details table and stamps it with a marker name. Loading accepts only a file
 * carrying that marker, refills RestockTable from it and merges its header row into the current
 * header. Both save and load end with AcceptChanges, so the saved or loaded state becomes the
 * baseline that RevertChanges returns to. currentFilePath is shared by all of these, and while it
 * is empty the restock has not been saved to or loaded from a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using RennoRio.Forms;
using MercatorApi;
using RennoRio.GridPro;
using static RennoRio.Forms.Gescom.GescomDialogs.GescomAskRestock;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomRestockForm : RennoRio._BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Builds the caption from a language-dependent prefix, the RESTOCK_NUMBER of the first
        /// header row and jouPrefix. Once a file is known it adds the file name without folder or
        /// extension. The header table must hold a row, or Rows[0] throws.
        /// </summary>
        void UpdateTitle()
        {
            if (string.IsNullOrEmpty(currentFilePath))
            {
                Text = (Globals.Langue.ToString() == "F" ? "???" : Globals.Langue.ToString() == "N" ? "Red." : "Restock ")
                    + " " + dataSet.Tables[GescomRestock.TABLE_RESTOCK].Rows[0]["RESTOCK_NUMBER"].ToString() + " Status " + jouPrefix;
            }
            else
            {
                Text = (Globals.Langue.ToString() == "F" ? "???" : Globals.Langue.ToString() == "N" ? "Red." : "Restock ")
                    + " " + dataSet.Tables[GescomRestock.TABLE_RESTOCK].Rows[0]["RESTOCK_NUMBER"].ToString() + " Status " + jouPrefix + " - " + Api.JustStem(currentFilePath);
            }
        }

        void SaveRestockFile(object sender, EventArgs e)
        {
            string newSqlFilePath;

            // With no file yet, the user picks a destination. PutSqlFile is used when the
            // UseXmlFileList parameter is present and set to "1", and PutFile in every other case.
            if (string.IsNullOrEmpty(currentFilePath))
            {
                if (Globals.ParamsMap.ContainsKey("UseXmlFileList"))
                {
                    if (Globals.Params["UseXmlFileList"] == "1")
                    {
                        newSqlFilePath = Dialogs.PutSqlFile(
                            Api.Iif_langue(Globals.Langue, 216, 15, 69),
                            Api.SqlFilePathRoots.PrintTemplate,
                            "ORDER"
                            );
                    }
                    else
                    {
                        newSqlFilePath = Dialogs.PutFile(
                            "*.xml",
                                                       Api.Iif_langue(Globals.Langue, 216, 15, 69),
                            Globals.RepDataValue,
                            "",
                                                        Globals.Langue,
                            Globals.VersionNumber, ""
                            );
                    }
                }
                else
                {
                    newSqlFilePath = Dialogs.PutFile(
                            "*.xml",
                                                        Api.Iif_langue(Globals.Langue, 216, 15, 69),
                            Globals.RepDataValue,
                            "",
                                                        Globals.Langue,
                            Globals.VersionNumber, ""
                            );
                }

                // An empty path means the dialog was cancelled, so nothing is written.
                if (newSqlFilePath == "") return;
            }
            else
            {
                newSqlFilePath = currentFilePath;
            }

            // Works on a copy so the details table can be left out of the file without removing it
            // from the live data set.
            DataSet dsCopy = dataSet.Copy();
            dsCopy.Tables.Remove(GescomRestock.TABLE_RESTOCK_DETAILS);
            // This name is the marker that LoadRestockFile checks before accepting a file.
            dsCopy.DataSetName = GescomRestock.REPORT_FLAG_NAME;
            Api.DataSetToXmlFile(dsCopy, newSqlFilePath);

            // Only a file that exists after the write counts as saved; otherwise the path, title
            // and pending state stay as they were.
            if (Api.FileExists(newSqlFilePath))
            {
                currentFilePath = newSqlFilePath;
                UpdateTitle();
                hasPendingChanges = false;
                dataSet.AcceptChanges();
            }
        }

        void LoadRestockFile(object sender, EventArgs e)
        {
            string sqlFile;

            // The same parameter rule as saving picks between GetSqlFile and GetFile.
            if (Globals.ParamsMap.ContainsKey("UseXmlFileList"))
            {
                if (Globals.Params["UseXmlFileList"] == "1")
                {
                    sqlFile = Dialogs.GetSqlFile(
                        Api.Iif_langue(Globals.Langue, 216, 15, 69),
                        Api.SqlFilePathRoots.PrintTemplate,
                        new string[] { "XML" }
                        );
                }
                else
                {
                    sqlFile = Dialogs.GetFile(
                        "*.xml",
                                               Api.Iif_langue(Globals.Langue, 216, 15, 69),
                        Globals.RepDataValue,
                        true,
                                                Globals.Langue,
                        Globals.MercatorVersion,
                        "",
                        ""
                        );
                }
            }
            else
            {
                sqlFile = Dialogs.GetFile(
                    "*.xml",
                                       Api.Iif_langue(Globals.Langue, 216, 15, 69),
                    Globals.RepDataValue,
                    true,
                                        Globals.Langue,
                    Globals.MercatorVersion,
                    "",
                    ""
                    );
            }

            if (sqlFile == "") return;

            var ds = Api.DataSetFromXmlFile(sqlFile);
            // A file that fails to load or lacks the marker name is ignored, and the form is left
            // unchanged.
            if (ds == null || ds.DataSetName != GescomRestock.REPORT_FLAG_NAME) return;

            currentFilePath = sqlFile;
            // This reads SUPPLIER from the loaded file's header, so it holds the value from the
            // file that was loaded.
            askRestockResult.IdDepotValue = ds.Tables[GescomRestock.TABLE_RESTOCK].Rows[0]["SUPPLIER"].ToString();

            // The grid's current cell is cleared before the rows under it are removed.
            itemsGrid.CurrentCell = null;
            RestockTable.Rows.Clear();
            // ImportRow copies each row's values and row state into RestockTable's existing schema.
            foreach (DataRow dr in ds.Tables[0].Rows) RestockTable.ImportRow(dr);

            // Header values from the file are merged into the existing header row, which stays in
            // place, so UpdateTitle still finds Rows[0].
            Api.DataRowMerge(dataSet.Tables[GescomRestock.TABLE_RESTOCK].Rows[0], ds.Tables[GescomRestock.TABLE_RESTOCK].Rows[0]);

            hasPendingChanges = false;
            // Accepting changes makes the imported rows the baseline, so a later revert returns to
            // the file as loaded.
            dataSet.AcceptChanges();

            UpdateTitle();
        }

        void ConfirmClose(object sender, FormClosingEventArgs e)
        {
            // Declining the first question cancels the close. In the second round ConfirmGenerate
            // is still asked, whatever the first answer was, and it can also cancel.
            if (HasPendingChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }

                if (isSecondRound)
                {
                    if (!ConfirmGenerate())
                    {
                        e.Cancel = true;
                    }

                }
            }
        }

        void NotifyFormClosed(object sender, FormClosedEventArgs e)
        {
            // Gives an installed customizer that implements IFormClosedCustomizer a hook after the
            // form has closed.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IFormClosedCustomizer)
            {
                var c = (IFormClosedCustomizer)Globals.MainInstance.Customizer;
                c.FormClosedCustomize(this);
            }
        }

        void RevertChanges(object sender, EventArgs e)
        {
            if (HasPendingChanges())
            {
                if (Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    itemsGrid.CurrentCell = null;
                    // RejectChanges rolls every table back to its state at the last AcceptChanges,
                    // such as the one after each save or load.
                    dataSet.RejectChanges();
                }
            }
        }

        void CloseForm(object sender, EventArgs e)
        {
            // Close raises FormClosing, so a pending-changes check hooked there still gets a
            // chance to cancel.
            Close();
        }
    }

}
