/*
 * Handles the buttons and checkboxes of the action-type settings form: it opens the selected
 * action in parameter mode, deletes it, and manages the two ways of naming its code, either a
 * `.reps` file on disk or an `exe_` stored procedure in the database. Each row-based handler reads
 * the current row through the form's CurrencyManager on `dataTable`, so it acts on whatever row
 * the bound controls show. The handlers share the `gk_code` column with its first character
 * stripped as the module code. The file, database and layout handlers hand their target to the
 * prompt editor or the reporting instance, and do nothing further when none is available.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using MercatorTunnel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;

using System.IO;
using RennoRio.MovableControls.Tools;
using RennoRio.Reporting;
using RennoRio.MovableControls;
using RennoRio.Forms.Action;
using RennoRio.Forms.Action.ActionClasses;
using RennoRio.Interfaces;
using Dialogs2;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Formulaire servant à paramétrer les types d'actions
    /// </summary>
    public partial class ParamActionsForm : RennoRio._BaseClasses.BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        //************************************************************************************************************
        void OpenParamModeActionForm(object sender, EventArgs e)
        {
            // With no rows, the CurrencyManager position would not address a row, so nothing is
            // opened.
            if (dataTable.Rows.Count == 0)
            {
                return;
            }

            //Dérangement génant sinon
            if (MovableStatic.Form != null)
            {
                return;
            }

            // The binding context's position is the row currently shown in the form's bound
            // controls, so the action opened is the one the user sees.
            CurrencyManager cm2 = (CurrencyManager)BindingContext[dataTable];
            int f = cm2.Position;
            
            // The module code is `gk_code` without its first character; `askDevice` is called with
            // `false` here and with `true` in `DeleteParam`.
            if (!MovableStatic.askDevice(dataTable.Rows[f]["gk_code"].ToString().Substring(1), false))
            {
                return;
            }

            // The form is shown non-modally in `Param` mode under `Globals.iw`. Its
            // `OnActionFormClosed` handler is attached after `Show`, and the action button and
            // `FormClosable` are turned off while it is open.
            ActionForm smenu = new ActionForm(dataTable.Rows[f]["gk_code"].ToString().Substring(1), ActionFormMode.Param);
            smenu.BottomBar.Visible = false; //on ne peut pas valider depuis ici
            smenu.Show(Globals.iw);
            smenu.FormClosed += new FormClosedEventHandler(OnActionFormClosed); //on l'appelle à la fermeture
            actionButton.Enabled = false;
            FormClosable   = false;

        }
        //************************************************************************************************************
        void DeleteParam(object sender, EventArgs e)
        {
            // As in `OpenParamModeActionForm`, an empty table leaves no current row to delete.
            if (dataTable.Rows.Count == 0)
            {
                return;
            }

            CurrencyManager cm2 = (CurrencyManager)BindingContext[dataTable];
            int f = cm2.Position;

            //Dialog
            if (!Dialogs.AnswerYesNo(string.Format(
                _Divers.Iif_langue(Globals.Langue, "Confirmez-vous la suppression du code action {0} ? (Attention, aucun contrôle n'est fait sur l'utilisation dans les tickets et sur le paramétrage du planning)", 
                    "Do you agree with the suppression of the action code {0} ? (be sure, no check has been don for using into tickets and planning)", 
                    "Estas de acuerdo con la supreción del código de acción {0} ? (atención, ningún control se hace sobre la utilización dentro de los tickets y sobre el ajuste del programa)"),
                "" + dataTable.Rows[f]["gk_designation" + Globals.Langue].ToString().TrimEnd() + "")))
            {
                // Deletion requires three separate Yes answers. The first names the action by its
                // designation in the current language column, for example `gk_designation`
                // followed by the language suffix. A No at any of the three stops the handler with
                // nothing changed.
                return;
            }

            //Dialog
            if(!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                "Confirmez-vous vraiment la suppression de ce code action ?", 
                                "Please confirm action suppression ?", 
                                "Confirma la supresion de este código acción ?")))
            {
                return;
            }

            //Dialog
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                "Répondez-bien OUI une seconde fois ?", 
                                "Please confirm a second time ?", 
                                "Confirma la supresion de este código acción, segunda vez ?")))
            {
                return;
            }
            
            //Ouverture session
            if(!MovableStatic.askDevice(dataTable.Rows[f]["gk_code"].ToString().Substring(1), true))
            {
                return;
            }

            // The `DELETE` text is completed with the string returned by
            // `_Divers.GetDeviceStatus("", true)`. The code itself is passed as a parameter rather
            // than concatenated into the text.
            using (SqlCommand oCommand = new SqlCommand("delete from actions where gk_code=@gk_code" + _Divers.GetDeviceStatus("", true)))
            {
                // The parameter is typed as `Char` to match a fixed-width code, and the full
                // `gk_code` is used here, including the first character that the module code
                // drops.
                oCommand.Parameters.AddWithValue("@gk_code", dataTable.Rows[f]["gk_code"]).SqlDbType = SqlDbType.Char;
                bool retcode = Api.SqlExec(Globals.RepDataValue, oCommand);
            }

            // The closing message comes from the API's numbered language texts and is shown once
            // the command has run.
            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
        }
        //************************************************************************************************************

        void ToggleNameInputs(object sender, CheckBoxXChangeEventArgs e)
        {
            // The checkbox picks which name box is visible: checked shows the database procedure
            // name, unchecked shows the file path.
            dbNameBox.Visible   = e.NewChecked.Checked;
            filePathBox.Visible = !e.NewChecked.Checked;

            if (e.NewChecked.Checked)
            {
                // On switching to database mode, a name ending in `Globals.SI_MON_LANGAGE` is
                // cleared. On switching back to file mode, the path is cleared unless it ends with
                // that value.
                if (dbNameBox.Text.ToUpper().EndsWith(Globals.SI_MON_LANGAGE))
                {
                    dbNameBox.Text = "";
                }
            }
            if (!e.NewChecked.Checked)
            {
                if (!filePathBox.Text.ToUpper().EndsWith(Globals.SI_MON_LANGAGE))
                {
                    filePathBox.Text = "";
                }
            }
        }

        void UpdateFileButtonState(object sender, EventArgs e)
        {
            // An empty path offers creating a new code and is always clickable.
            if (filePathBox.Text.Trim() == "")
            {
                filePathBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "Nouveau code", "New code", "Nuevo código");
                filePathBox.ButtonCustom2.Enabled = true;
            }
            else
            {
                filePathBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "Editer le code", "Edit code", "Editar código");
                // A non-empty path enables editing only if the file, with its extension forced to
                // `reps`, exists either as given or relative to `Globals.MainDirectory`.
                filePathBox.ButtonCustom2.Enabled = (File.Exists(Api.ForceExt(filePathBox.Text, "reps")) || File.Exists(Globals.MainDirectory + Api.ForceExt(filePathBox.Text, "reps")));
            }
        }
        
        void UpdateDbButtonText(object sender, EventArgs e)
        {
            // Unlike the file box, the database button stays enabled in both states; only its
            // caption changes between new and edit.
            if (dbNameBox.Text.Trim() == "")
            {
                dbNameBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "Nouveau code", "New Code", "Nuevo código");
            }
            else
            {
                dbNameBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "Editer le code", "Edit Code", "Editar código");
            }
        }

        string ReadEmbeddedTemplate()
        {
            // Reads the embedded SQL template from the assembly's manifest resources. It serves as
            // the starting content for a new file in `BrowseFile` and for a new procedure in
            // `LoadDbContent`.
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Forms.Param.Creas.sql"))
            using (StreamReader sr = new StreamReader(stream))
            {
                return sr.ReadToEnd();
            }
        }
        void BrowseFile(object sender, EventArgs e)
        {
            // Marks a path that was filled in during this call, so it can be undone if no editor
            // is available.
            bool isTemp = false;

            filePathBox.Text = filePathBox.Text.Trim();
            string fil;

            if (filePathBox.Text == "")
            {
                // With no path yet, the user picks where to save a new `.reps` file, which is
                // first written with the embedded template.
                fil = Dialogs.PutFile("(*.reps)|*.reps", _Divers.Iif_langue(Globals.Langue, "Copier le nouveau code", "Copying the new code", "Copiar el nuevo código").Replace("...", ""), Globals.MainDirectory, "", Globals.Langue, Globals.VersionNumber, "");
                if (fil == "") return;
                Api.StrToFile(ReadEmbeddedTemplate(), fil);

                // A location inside `MainDirectory` is stored relative to it, matched
                // case-insensitively. For example, with `MainDirectory` set to `C:\App\` and the
                // chosen file `C:\App\rep\a.reps`, the box gets `rep\a.reps`.
                if (fil.ToUpper().StartsWith(Globals.MainDirectory.ToUpper()))
                {
                    int ln = Globals.MainDirectory.Length;
                    fil = fil.Substring(ln, fil.Length - ln);
                }
                filePathBox.Text = Api.ForceExt(fil, "reps");

                isTemp = true;
            }

            IPromptEditorForm ipe = _Divers.GetPromptEditorForm();
            if (ipe == null)
            {
                // Without an editor, a path filled in by this call is cleared again; a path the
                // user had typed is kept.
                if(isTemp)
                {
                    this.filePathBox.Text = "";
                }
                return;
            }
            ipe.PassFile("Reps", Api.ForceExt(filePathBox.Text, "reps"));
        }

        void PickFromList(object sender, EventArgs e)
        {
            // `[_]` makes the underscore literal in `LIKE`, so only names that start with `exe_`
            // are matched. `SUBSTRING(name, 5, ...)` removes that four-character prefix, turning
            // `exe_Total` into `Total`.
            DataSet ds = Api.Zselect(Globals.RepData, "SELECT SUBSTRING(name, 5, LEN(name)) AS name FROM SYS.objects WHERE name LIKE 'exe[_]%'");
            if (ds != null)
            {
                // A failed query (null) does nothing, while an empty result shows a message before
                // returning.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                    return;
                }
                string choice = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Choisissez un code", "Choose a code", "Elija un código"), "", Globals.Langue.ToString(), "", null, ds.Tables[0], false, true);
                if (string.IsNullOrEmpty(choice))
                {
                    return;
                }
                // Only the bare name is stored; `LoadDbContent` adds the `exe_` prefix back when
                // addressing the procedure.
                dbNameBox.Text = choice.TrimEnd();
            }
        }
        
        void LoadDbContent(object sender, EventArgs e)
        {
            dbNameBox.Text = dbNameBox.Text.TrimEnd();
            if (dbNameBox.Text != "")
            {
                // The typed name is looked up as `exe_` plus the name. A failed query aborts, and
                // a name with no matching object is cleared so the flow below offers creating a
                // code instead.
                DataSet hh = Api.Zselect(Globals.RepDataValue, "SELECT * FROM SYS.objects where name=@name", new MercatorSqlParam("@name", "exe_" + dbNameBox.Text, SqlDbType.Char));
                if (hh == null)
                {
                    return;
                }
                if (hh.Tables[0].Rows.Count == 0)
                {
                    dbNameBox.Text = "";
                }
            }

            if (dbNameBox.Text == "")
            {
                // `CodeEntryForm` is given the `exe_` prefix and returns a code together with
                // whether it is new. Cancelling, or getting a null result, leaves the box empty.
                using (CodeEntryForm boi = new CodeEntryForm("exe_"))
                {
                    DialogResult dl = boi.ShowDialog(Globals.iw);
                    if (boi.DialogResult == DialogResult.OK)
                    {
                        if (boi.result != null)
                        {
                            // The editor is requested before the box is filled, so a missing
                            // editor leaves the name unset.
                            IPromptEditorForm ipes = _Divers.GetPromptEditorForm();
                            if(ipes == null)
                            {
                                return; 
                            }
                            dbNameBox.Text = boi.result.Code;
                            // Procedures are always addressed with the "exe_" prefix, while the
                            // box shows the name without it; the template is passed as initial
                            // content only for a new entry.
                            ipes.PassDbContent("Reps", "exe_" + boi.result.Code, boi.result.IsNew ? ReadEmbeddedTemplate() : "");
                        }
                    }
                }
            }
            else
            {
                // An existing procedure is opened with empty initial content, so its current
                // definition is not replaced by the template.
                IPromptEditorForm ipe = _Divers.GetPromptEditorForm();
                if (ipe == null)
                {
                    return;
                }
                ipe.PassDbContent("Reps", "exe_" + dbNameBox.Text, "");
            }
        }

        void EditLayout(object sender, EventArgs e)
        {
            // The layout is tied to the current row's code and designation, so there must be a
            // row.
            if (dataTable.Rows.Count == 0)
            {
                return;
            }
            //Edition sur le client local
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];

            // An empty layout box does nothing. Otherwise, the name gets a `REPS` extension unless
            // it already ends with `REPS`, checked case-insensitively.
            if (layoutFileBox.Text.Trim() != "")
            {
                if (!layoutFileBox.Text.ToUpper().EndsWith("REPS"))
                {
                    layoutFileBox.Text = Api.ForceExt(layoutFileBox.Text, "REPS");
                }

                ActionForm mpf = null;
                // The layout needs the print data of a live engine, so an ActionForm already open
                // in Normal mode for this same code must be found; no other mode qualifies.
                foreach (Form f in Application.OpenForms)
                {
                    if (f is ActionForm)
                    {
                        ActionForm af = (ActionForm)f;
                        if (af.Mode == ActionFormMode.Normal ) 
                        {
                            // The form matches when its `Smodule` equals the current row's
                            // `gk_code` without its first character, the same module code used
                            // when opening the form in parameter mode.
                            if (af.Smodule == dataTable.Rows[cm.Position]["gk_code"].ToString().Substring(1))
                            {
                                mpf = af;
                                break;
                            }
                        }
                    }
                }

                // If no matching form is open, a message is shown and no layout editing happens.
                if (mpf == null)
                {
                    Dialogs.Stop( _Divers.Iif_langue(Globals.Langue,
                        "Il faut que l'icône action soit ouverte pour avoir les valeurs nécessaires aux rapports",
                        "Action must be browed to be sure to use field rules for report edition",
                        "Es necesario que la acción sea facil de explorar para estar seguro de utilizar las reglas de tipo de campo para la edición informe"));
                    return;
                }

                // The layout is looked for in three places in turn: as given, under
                // `MainDirectory`, and under `RepDataValue` followed by a backslash. Only when all
                // three miss is the user asked to create it.
                if (!Api.FileExists(layoutFileBox.Text))
                {
                    if (!File.Exists(Globals.MainDirectory + layoutFileBox.Text))
                    {
                        if (!File.Exists(Globals.RepDataValue + "\\" + layoutFileBox.Text))
                        {
                            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                                "Fichier non trouvé: {0}\nEcrire ?", 
                                "File not found: {0}\nWrite ?",
                                "File not found: {0}\nWrite ?"), layoutFileBox.Text)))
                            {
                                return;
                            }

                            // A new layout file is created under the title `Layout-` plus the
                            // current designation, using the dataset and print parameters that the
                            // open form's engine prepares.
                            ReportingStatic.MainReportingInstance.EditLayoutInNewFile(_Divers.Iif_langue(Globals.Langue, 
                                "Layout", "Layout", "Layout") + "-" + 
                                dataTable.Rows[cm.Position]["gk_designation" + Globals.Langue].ToString(),
                                 layoutFileBox.Text, mpf.CurrentEngine.prepareDataSetForPrint(), mpf.CurrentEngine.BuildPrintParameters());
                            return;
                        }
                    }
                }

                // When any of the three lookups finds the file, it is opened for editing with the
                // same title and data as a new layout.
                ReportingStatic.MainReportingInstance.EditLayout(_Divers.Iif_langue(Globals.Langue,
                                "Layout", "Layout", "Layout") + "-" +
                                dataTable.Rows[cm.Position]["gk_designation" + Globals.Langue].ToString(),
                                 layoutFileBox.Text, mpf.CurrentEngine.prepareDataSetForPrint(), mpf.CurrentEngine.BuildPrintParameters());
            }
        }

        void ToggleSelectionControls(object sender, CheckBoxXChangeEventArgs e)
        {
            // The choice combo, the active checkbox and the browse button all follow the checkbox
            // state together.
            choiceComboBox.Enabled = e.NewChecked.Checked;
            activeCheckBox.Enabled = e.NewChecked.Checked;
            browseButton.Enabled = e.NewChecked.Checked;

            // Disabling the selection also resets a non-empty selected value to an empty string,
            // so a disabled combo keeps no choice; a null or already-empty value is left alone.
            if (!choiceComboBox.Enabled)
            {
                if (choiceComboBox.SelectedValue != null)
                {
                    if (choiceComboBox.SelectedValue.ToString() != "")
                    {
                       choiceComboBox.SelectedValue = "";
                    }
                }
            }
        }

    }
}
