/*
 * Gathers the list, refresh and filter helpers that SigBase runs against every open SigForm of its
 * own module. ShowBrowseListesForm reads the module's list data. It adds category rows to the
 * second table according to moduleKind and opens the browse dialog on the result.
 * RefreshOpenForms, SelectFilter and CheckOpenSigForm each scan Application.OpenForms and keep
 * only SigForm instances whose SigData.Module equals moduleKind, so that field is their shared
 * matching key. AddDeptNiveauInWhereClause extends a caller's SQL condition string with
 * restrictions read from Globals.CurrentUser.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;
using MercatorApi;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig.Tools;
using RennoRio.GridPro;
using MercatorHtml;
using Dialogs2;
using Localizer = Dialogs2.StringPool;

namespace RennoRio.Sig
{
    /// <summary>
    /// Classe abstraite de tous les objets SIGXXX
    /// </summary>
    public abstract partial class SigBase
    {

        /// <summary>
        /// Affiche la fenêtre de consultation des listes du SIG
        /// </summary>
        public void ShowBrowseListesForm()
        {
            // The query text comes from the string pool and is bound to this object's Module
            // through the @P_Module Char parameter.
            string sqlSource = StringPool.GetString(1919007);

            DataSet dsSource = Api.Zselect(Globals.RepData, sqlSource, new MercatorSqlParam("@P_Module", Module, SqlDbType.Char));

            // A null result ends the method quietly, with no dialog shown.
            if (dsSource == null)
            {
                return;
            }

            Api.TrimEndDataSet(dsSource, true, "ID");

            // Table 0 holds the list rows, whose A_COLHEA values are matched later. Table 1
            // collects category rows and is indexed directly, so it must exist by this point.
            DataTable dtSource = dsSource.Tables[0];
            SignatureTables.SeedDetailRows(dtSource, Module);

            // Each branch appends fixed category rows to table 1 for its module kind. Every row
            // has two values: the first from _Divers.Iif_langue, with null turned into an empty
            // string before ToString, and the second a localized label.
            if (moduleKind == _SigEnum.CLI)
            {
                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10004, 3004, 7004) ?? "").ToString(),
                    Localizer.GetString(917614)
                    );

                dsSource.Tables[1].Rows.Add(
                    Localizer.GetString(10001),
                    Localizer.GetString(917613));

                // This row is added only when Globals.MercatorComptaAvailable is true; the FOU
                // branch below follows the same rule.
                if (Globals.MercatorComptaAvailable)
                {
                    dsSource.Tables[1].Rows.Add(
                        (_Divers.Iif_langue(Globals.Langue, 10016, 3016, 7016) ?? "").ToString(),
                        Localizer.GetString(917604)
                        );
                }
            }
            else if (moduleKind == _SigEnum.FOU)
            {
                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10004, 3004, 7004) ?? "").ToString(),
                    Localizer.GetString(917601)
                    );

                if (Globals.MercatorComptaAvailable)
                {
                    dsSource.Tables[1].Rows.Add(
                        (_Divers.Iif_langue(Globals.Langue, 10016, 3016, 7016) ?? "").ToString(),
                        Localizer.GetString(917826)
                        );
                }
            }
            else if (moduleKind == _SigEnum.STOCK)
            {
                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10020, 3020, 7020) ?? "").ToString(),
                    Localizer.GetString(12020));

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10006, 3006, 7006) ?? "").ToString(),
                    Localizer.GetString(12031)
                    );

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10028, 3028, 7028) ?? "").ToString(),
                    Localizer.GetString(12042)
                    );


                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10031, 3031, 7031) ?? "").ToString(),
                    Localizer.GetString(12053)
                    );

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10029, 3029, 7029) ?? "").ToString(),
                    Localizer.GetString(12064)
                    );

                // Free columns 1 to 5 are optional in ST_DESC. Each index gets its rows only when
                // the matching columns exist, and the index is appended to both the key and the
                // label.
                for (int i = 1; i <= 5; i++)
                {
                    if (Api.ZfieldExists("ST_DESC", "ST_LIBRETABLE" + i.ToString()))
                    {
                        dsSource.Tables[1].Rows.Add(
                            (_Divers.Iif_langue(Globals.Langue, 10008, 3008, 7008) ?? "").ToString() + i.ToString(),
                            Localizer.GetString(12075) + " " + i.ToString()
                            );
                    }
                    if (Api.ZfieldExists("ST_DESC", "ST_LIBREVALEUR" + i.ToString()))
                    {
                        // A value row needs both ST_LIBREVALEURi and ST_LIBRETABLEi to exist. For
                        // example, if only ST_LIBREVALEUR3 exists, index 3 adds no row at all.
                        if (Api.ZfieldExists("ST_DESC", "ST_LIBRETABLE" + i.ToString()))
                        {
                            dsSource.Tables[1].Rows.Add(
                                (_Divers.Iif_langue(Globals.Langue, 10010, 3010, 7010) ?? "").ToString() + i.ToString(),
                                Localizer.GetString(12008) + " " + i.ToString()
                                );
                        }
                    }
                }

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10030, 3030, 7030) ?? "").ToString(),
                    Localizer.GetString(12075)
                    );

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10000, 3000, 7000) ?? "").ToString(),
                    Localizer.GetString(917604));

                // In the first language position this call uses 10018, as in the other rows.
                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10018, 3018, 7018) ?? "").ToString(),
                    Localizer.GetString(12086));

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10021, 3021, 7021) ?? "").ToString(),
                    Localizer.GetString(12097));

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10022, 3022, 7022) ?? "").ToString(),
                    Localizer.GetString(12108));

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10023, 3023, 7023) ?? "").ToString(),
                    Localizer.GetString(12118));

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10024, 3024, 7024) ?? "").ToString(),
                    Localizer.GetString(12128));

                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10025, 3025, 7025) ?? "").ToString(),
                    Localizer.GetString(12138));
            }
            else if (moduleKind == _SigEnum.GEN)
            {
                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10004, 3004, 7004) ?? "").ToString(),
                    Localizer.GetString(917604));
            }
            else if (moduleKind == _SigEnum.ANA)
            {
                dsSource.Tables[1].Rows.Add(
                    (_Divers.Iif_langue(Globals.Langue, 10004, 3004, 7004) ?? "").ToString(),
                    Localizer.GetString(917604));
            }


            // Every column heading in table 0 must end up with a category row in table 1. A
            // heading counts as present when it equals either RC_CATEGORDESC or RC_CATEGOR of an
            // existing row.
            foreach (DataRow drSource in dsSource.Tables[0].Rows)
            {
                bool found = false;
                foreach (DataRow drColor in dsSource.Tables[1].Rows)
                {
                    if (drColor["RC_CATEGORDESC"].ToString() == drSource["A_COLHEA"].ToString() ||
                        drColor["RC_CATEGOR"].ToString() == drSource["A_COLHEA"].ToString())
                    {
                        found = true;
                        break;
                    }
                }

                // An unmatched heading such as "XYZ" gets a new row with "XYZ" in both columns. A
                // later row with the same heading then finds it, so repeated headings add only one
                // row.
                if (!found)
                {
                    DataRow drNew = dsSource.Tables[1].NewRow();
                    drNew["RC_CATEGORDESC"] = (drSource["A_COLHEA"]);
                    drNew["RC_CATEGOR"] = drSource["A_COLHEA"];
                    dsSource.Tables[1].Rows.Add(drNew);
                }
            }

            SigBrowseListesForm f = new SigBrowseListesForm(this, dsSource);

            try
            {
                f.ShowDialog(Globals.ScreenWindow);
            }
            finally
            {
                // Disposal sits in finally so the dialog is released even when ShowDialog throws.
                if (f != null) ((IDisposable)f).Dispose();
            }
        }

        /// <summary>
        /// Contrôle des états modification/consultation des objets contenu dans le sig
        /// </summary>
        /// <param name="form">Fiche SIG</param>
        /// <param name="userMode">Etat désiré</param>
        internal void SetUserMode(SigForm form, bool userMode)
        {
            // Every control in ControlsByName is cast to IMovableControl, so each one must
            // implement it or the cast throws.
            foreach (Control ctrl in form.ControlsByName.Values)
            {
                IMovableControl ctrlMovable = (IMovableControl)ctrl;
                ctrlMovable.UserMode = userMode;
            }
        }


        /// <summary>
        /// Rafraichit la grille pour toutes les instances ouvertes du SIG
        /// </summary>
        /// <param name="type">Type des contrôles à rafraichir</param>
        internal void RefreshOpenForms(Type type)
        {
            // Snapshotting the open forms first means a refresh that opens or closes a form does
            // not alter the collection being enumerated.
            Form[] forms = new Form[Application.OpenForms.Count];
            int index = 0;

            foreach (Form form in Application.OpenForms)
            {
                forms[index] = form;
                index++;
            }

            foreach (Form f in forms)
            {
                if (f is SigForm)
                {
                    SigForm form = (SigForm)f;
                    // A form is refreshed only when it is in Normal mode, its filter button is
                    // hidden and it shows the same module. Within it, only controls of the
                    // requested type that implement IRefreshContent are refreshed.
                    if (form.FormMode == SigFormMode.Normal)
                    {
                        if (!form.FilterButton.Visible)
                        {
                            if (form.SigData.Module == moduleKind)
                            {
                                List<Control> movableControls = form.FindMovableControlsByType(type);
                                foreach (Control c in movableControls)
                                {
                                    if (c is IRefreshContent)
                                    {
                                        ((IRefreshContent)c).RefreshContent();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Renvoie le filtre sauvegardé sur la grille du SIG
        /// </summary>
        public string SelectFilter()
        {
            return SelectFilter(false);
        }

        /// <summary>
        /// Renvoie le filtre sauvegardé sur la grille du SIG et donne la possibilité de renvoyer "Null" en cas d'annulation de selection
        /// </summary>
        /// <param name="returnNullIfCancel">true pour que la fonction renvoie "Null", sinon renvoie ""</param>
        public string SelectFilter(bool returnNullIfCancel)
        {
            // Each entry pairs a display label with the form's Filter text. The label reads the
            // column made of the module name's first letter plus "_NOM" and a code column: CLI
            // gives C_NOM and C_CODE, while STOCK gives S_NOM and ART.
            List<string[]> filterList = new List<string[]>();

            foreach (Form f in Application.OpenForms)
            {
                if (f is SigForm)
                {
                    SigForm form = (SigForm)f;
                    if (form.SigData.Module == moduleKind)
                    {
                        if (form.Filter != "")
                        {
                            filterList.Add(
                                new string[] {
                                    form.DataSourceRow[moduleKind.ToString().Substring(0, 1) + "_NOM"].ToString() + " (" + form.DataSourceRow[moduleKind == _SigEnum.STOCK ? "ART" : moduleKind.ToString().Substring(0, 1) + "_CODE"].ToString(),
                                    form.Filter });
                        }
                    }
                }
            }

            // With no filters the result is "". With exactly one, its filter is returned without
            // asking. Only two or more open the selection dialog.
            if (filterList.Count == 0)
            {
                return "";
            }
            else if (filterList.Count == 1)
            {
                return filterList[0][1];
            }

            using (var frm = new TreeSelectionForm(filterList))
            {
                frm.Text = Caption[Globals.Langue];

                frm.ShowDialog(Globals.ScreenWindow);

                // OK returns the chosen value. On cancel the overload flag decides between null
                // and "", and the parameterless SelectFilter always takes "".
                if (frm.DialogResult == DialogResult.OK)
                {
                    return frm.selectedValue;
                }
                else if (returnNullIfCancel)
                {
                    return null;
                }
                else
                {
                    return "";
                }
            }
        }

        //ajoute le filtre sur le service de l'utilisateur et sur son niveau si les champs existent
        public void AddDeptNiveauInWhereClause(ref string reqSql)
        {
            //Service forcé
            if (_fieldList.ContainsKey(Letter1 + "_SERVICE"))
            {
                // The service clause is added only when the field exists and the user's USERSERV
                // is not empty. It matches the user's service or a single space, with quotes
                // doubled so the value fits inside the SQL literal.
                if (Globals.CurrentUser["USERSERV"].ToString() != "")
                {
                    // " AND " is inserted only when reqSql already holds a condition, so an empty
                    // string becomes just this clause.
                    reqSql += Api.Iif(reqSql == "", "", " AND ") + $"({Letter1}_SERVICE = '{Globals.CurrentUser["USERSERV"].ToString().Replace("'", "''")}' OR {Letter1}_SERVICE=' ')";
                }
            }
            //Niveau de sécurité forcé
            if (_fieldList.ContainsKey(Letter1 + "_NIVEAU"))
            {
                // A USERTRAC of 99 or more adds nothing. For example, USERTRAC 5 on an empty
                // reqSql with Letter1 "C" yields "(C_NIVEAU <=5)".
                if (Convert.ToInt32(Globals.CurrentUser["USERTRAC"]) < 99)
                    reqSql +=
                        Api.Iif(reqSql == "", "", " AND ") +
                        $"({Letter1}_NIVEAU <=" + Globals.CurrentUser["USERTRAC"].ToString() + ")";
            }
        }

        /// <summary>
        /// Returns true and shows a stop message naming this SIG's caption when any open SigForm of
        /// the same module is not in Param mode. Otherwise it returns false without showing
        /// anything.
        /// </summary>
        public bool CheckOpenSigForm()
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is SigForm)
                {
                    SigForm form = (SigForm) f;
                    if (form.SigData.Module == moduleKind)
                    {
                        if (form.Mode!=SigFormMode.Param)
                        {
                            // The first matching form ends the scan, so at most one message is
                            // shown.
                            Dialogs.Stop(string.Format(
                                (_Divers.Iif_langue(Globals.Langue, 19040, 19041, 19043) ?? "").ToString(),
                                Caption[Globals.Langue]));
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
