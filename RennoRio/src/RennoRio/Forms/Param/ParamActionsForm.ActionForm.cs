/*
 * Loads and checks the zipped action-type model and drives the editors for the current action row:
 * a non-modal action form built from the row's saved ParamAction XML, a recurrence picker and a
 * background colour picker. Each handler reads the current row through the form's CurrencyManager
 * on dataTable. OpenActionForm disables actionButton and form closing, and
 * OnDefaultModeActionFormClosed turns them back on when that form closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorZipper;
using MercatorApi;
using System.Data;
using RennoRio.Forms.Action;
using DevComponents.Editors;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Action.ActionClasses;
using RennoRio.Forms.Param.ParamClasses;
using System.Drawing;
using RennoRio.BoutonsPro;
using System.Xml.Linq;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Param
{
    public partial class ParamActionsForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Returns the unzipped DataSet, or null after a stop dialog when the archive cannot be
        /// read, yields empty text, or fails the structure check; a null from
        /// Api.DataSetFromXmlString returns null with no dialog.
        /// </summary>
        internal static DataSet LoadDataSetFromZip(string xmlfilepath)
        {
            string xml = "";
            try
            {
                xml = Unzipper.UnzipToString(xmlfilepath);
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended after " [" only when one exists.
                Dialogs.Stop(xmlfilepath + " : 404 " + ex.Message + (ex.InnerException != null ? (" [" + ex.InnerException.Message) : ""));
                return null;
            }
            if (xml == "")
            {
                Dialogs.Stop(xmlfilepath + " : 404 " + _Divers.Iif_langue(Globals.Langue, "Modèle ActionTypes inexistant", "Actiontypes inexistant", "") + " [P1434168]");
                return null;
            }
            DataSet ds = Api.DataSetFromXmlString(xml);
            if (ds == null)
            {
                return null;
            }
            // Requires the ActionTypes, ParamActionDefaults and ResultTypes tables, exactly one
            // ResultTypes row, and the listed columns, including "SousType" followed by the
            // current Globals.Langue value.
            if (ds.Tables.Count < 3 || !ds.Tables.Contains("ActionTypes") || !ds.Tables.Contains("ParamActionDefaults") || !ds.Tables.Contains("ResultTypes")
                || ds.Tables["ResultTypes"].Rows.Count != 1 || !ds.Tables["ResultTypes"].Columns.Contains("Champ")
                || !ds.Tables["ActionTypes"].Columns.Contains("Champ") || !ds.Tables["ActionTypes"].Columns.Contains("Alias")
                || !ds.Tables["ParamActionDefaults"].Columns.Contains("CaptionShort") || !ds.Tables["ResultTypes"].Columns.Contains("SousType" + Globals.Langue))
            {
                Dialogs.Stop(xmlfilepath + " : 404 " + _Divers.Iif_langue(Globals.Langue, "Modèle ActionTypes inexistant", "Actiontypes inexistant", "") + " [P1434205]");
                return null;
            }
            return ds;
        }

        private void OpenActionForm(object sender, EventArgs e)
        {
            // Does nothing with an empty table or no current row.
            if (dataTable.Rows.Count == 0 || HasCurrentRow() == false)
            {
                return;
            }
            // Only one such form may be open; while MovableStatic.Form is set the click is
            // ignored.
            if (MovableStatic.Form != null) return;

            // cm.Position is the index of the bound current row, used for every read below.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[dataTable];
            DataSet ds = Api.Zselect(Globals.RepDataValue, "P1434216");
            if (ds == null) return;
            // The column is added before NewRow so the blank row also carries it.
            DataColumn dtc = ds.Tables[0].Columns.Add("RecId", typeof(bool));
            if (ds.Tables[0].Columns.Contains("Rights")) ds.Tables[0].Columns.Remove("Rights");
            DataRow dr = ds.Tables[0].NewRow();
            // The blank row is reset first, so fields missing from the saved XML keep reset values
            // rather than nulls.
            Api.DataRowResetContent(dr);
            ds.Tables[0].Rows.Add(dr);

            string xml = dataTable.Rows[cm.Position]["ParamAction"].ToString();
            if (xml != "")
            {
                DataSet ds2 = Api.DataSetFromXmlString(xml);
                if (ds2 != null)
                {
                    if (ds2.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row of the saved XML is merged into the blank row.
                        Api.DataRowMerge(ds.Tables[0].Rows[0], ds2.Tables[0].Rows[0], true);
                    }
                }
            }
            // Accepting changes makes the merged values the row's baseline, so they do not show up
            // as pending edits.
            ds.Tables[0].AcceptChanges();
            ds.DataSetName = "Local";
            // Substring(1) drops the first character of ActionType; an empty ActionType would
            // throw ArgumentOutOfRangeException here.
            ActionForm af = new ActionForm(dataTable.Rows[cm.Position]["ActionType"].ToString().Substring(1), dataTable.Rows[cm.Position], ActionFormMode.Default, ds.Tables[0]);
            af.BottomBar.Visible = false;

            af.PopupHost = new ActionButtonsForm(af);

            af.PopupHost.Dock = DockStyle.Bottom;
            af.PopupHost.Location = new System.Drawing.Point(0, 506);
            af.PopupHost.Name = "panSubmitCancel";
            af.PopupHost.PrefUserName = null;
            af.PopupHost.Size = new System.Drawing.Size(784, 58);
            af.PopupHost.TabIndex = 0;

            af.Controls.Add(af.PopupHost);
            // The form is shown non-modally, so the closed handler below is what restores this
            // form's state.
            af.Show(Globals.iw);
            af.FormClosed += new FormClosedEventHandler(OnDefaultModeActionFormClosed);
            // Button and form closing stay disabled until OnDefaultModeActionFormClosed runs.
            actionButton.Enabled = false;
            FormClosable = false;
        }

        private void OnDefaultModeActionFormClosed(object sender, FormClosedEventArgs e)
        {
            ActionForm af = (ActionForm)sender;
            // Unsubscribing keeps the closed form from holding a reference to this handler.
            af.FormClosed -= new FormClosedEventHandler(OnDefaultModeActionFormClosed);
            actionButton.Enabled = true;
            FormClosable = true;
        }

        private void OnEditTextClick(object sender, EventArgs e)
        {
            if (dataTable.Rows.Count == 0) return;
            CurrencyManager cm = (CurrencyManager)this.BindingContext[dataTable];
            using (PanelChooserForm f = new PanelChooserForm(dataTable.Rows[cm.Position]["Recurrence"].ToString()))
            {
                DialogResult dr = f.ShowDialog(Globals.ScreenWindow);
                // No clears Recurrence, OK stores the picked value, and Cancel leaves the row and
                // icon untouched.
                if (f.DialogResult == DialogResult.No)
                {
                    Api.SmartReplace(dataTable.Rows[cm.Position], "Recurrence", "");
                }
                else if (f.DialogResult == DialogResult.OK)
                {
                    Api.SmartReplace(dataTable.Rows[cm.Position], "Recurrence", f.SelectedValue);
                }
                if (f.DialogResult != DialogResult.Cancel)
                {
                    // The icon shows whether the row now has a recurrence: recurr when empty,
                    // recurr2 otherwise.
                    if (dataTable.Rows[cm.Position]["Recurrence"].ToString() == "")
                    {
                        browseButton.Image = Resources2.recurr;
                    }
                    else
                    {
                        browseButton.Image = Resources2.recurr2;
                    }
                }
            }
        }

        private void OnColorChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ColorPickerButton c = (DevComponents.DotNetBar.ColorPickerButton)sender;
            if (dataTable.Rows.Count == 0) return;
            CurrencyManager cm = (CurrencyManager)this.BindingContext[dataTable];
            // The colour is stored as HTML text, so a named colour is saved by name and an unnamed
            // Color.FromArgb(255, 0, 0) is saved as "#FF0000".
            Api.SmartReplace(dataTable.Rows[cm.Position], "BackColor", System.Drawing.ColorTranslator.ToHtml(c.SelectedColor));
        }
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose call, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
