/*
 * Decides whether an open record form has unsaved changes, validates a record's content before it
 * is written, and builds or asks for identifier codes for new records. IsModified and ContentIsOk
 * both read the form's single bound row through column names made of Letter1 plus a suffix, so the
 * same checks serve every module whose table has those columns. ContentIsOk stops at the first
 * failing rule after showing a message, and only then moves on to the background prompt and to the
 * email and phone questions for a new customer. NewIdAuto and PromptForId share the per-module
 * prefix settings and take their maximum code length from NewIdLength.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MercatorApi;
using MercatorController;
using System.Data;
using System.Windows.Forms;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Validators;


namespace RennoRio.Sig {
    public abstract partial class SigBase {

        #region  Traits
        /// <summary>
        /// Returns true when the form holds changes worth saving. A missing source table, a
        /// disabled validate button, or a false user permission column each return false before any
        /// control is inspected.
        /// </summary>
        public bool IsModified(SigForm sigForm) {

            if (sigForm.SourceTable == null) return false;
            if (sigForm.valider.Enabled == false) return false;

            // Example: a moduleKind of CLI gives the column "CLIMod". If the current user's table
            // lacks that column, the permission check is skipped entirely.
            string column = this.moduleKind.ToString() + "Mod";
            if (Globals.CurrentUser.Table.Columns.Contains(column)) if (!Convert.ToBoolean(Globals.CurrentUser[column])) return false;

            // First pass: HTML boxes run their snapshot check first. Any control exposing
            // IMovableObjectWithIsModified that reports a change ends the method with true at
            // once, so neither EndCurrentEdit nor the second pass runs in that case.
            foreach (Control iComp in sigForm.ControlsByName.Values) {
                if (iComp is MovableHtmlBox) {
                    ((MovableHtmlBox)iComp).doCheckSnapshotBeforeWrite();
                }
                if (iComp is IMovableObjectWithIsModified) if (((IMovableObjectWithIsModified)iComp).IsModified) return true;
            }
            // Commits pending edits from bound controls into the row. Without this, the RowState
            // read next could still be Unchanged while a control holds an edit. Only the first row
            // of SourceTable is inspected.
            sigForm.BindingContext[sigForm.DataSource].EndCurrentEdit();
            Boolean isModified = (sigForm.SourceTable.Rows[0].RowState == DataRowState.Modified);
            // Second pass combines the row state with the controls' own flags. The chain is
            // else-if, so a control implementing IWritableMovableControl is never treated as a
            // CliFidel or an OutputSelector.
            foreach (Control iComp in sigForm.ControlsByName.Values) {
                // Short-circuit: once isModified is true, the IsModified property of later
                // writable controls is not read.
                if (iComp is IWritableMovableControl)
                    isModified = isModified || ((IWritableMovableControl)iComp).IsModified;
                else if (this.Module == _SigEnum.CLI && iComp is CliFidel) {
                    CliFidel cliFidel = (CliFidel)iComp;
                    // SaveModifiedRows is called before the ternary, so every CliFidel saves its
                    // rows even when isModified is already true. Folding the call into an || would
                    // skip that save.
                    Boolean isFidelMod = cliFidel.SaveModifiedRows();
                    isModified = (isModified) ? true : isFidelMod;
                }else if (this.Module == _SigEnum.CLI || this.Module == _SigEnum.FOU) {
                    if (iComp is OutputSelector) {
                        OutputSelector outSelector = (OutputSelector)iComp;
                        // Same reasoning: PushValue always runs, and its result only counts when
                        // nothing earlier was modified.
                        Boolean isSelectorMod = outSelector.PushValue();
                        isModified = (isModified) ? true : isSelectorMod;
                    }
                }
            }
            return isModified;
        }
        #endregion

        #region  Writing
        /// <summary>
        /// Validates the form's row before writing. Each failed rule shows a stop message and
        /// returns false, so the user sees only the first problem. Returns true once all checks and
        /// the confirmation prompts pass.
        /// </summary>
        public bool ContentIsOk(SigForm sigForm) {
            // Every module except STOCK needs a non-blank keyword column, while STOCK needs a
            // non-blank object column instead. Trimming means a value made only of spaces fails
            // too.
            if (moduleKind != _SigEnum.STOCK) if (sigForm.DataSourceRow[(Letter1) + ("Mot")].ToString().Trim() == "") {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Cette fiche n'a pas de mot-clef, ce n'est pas autorisé.",
                                                                    "This record has no keyword, this is not allowed.",
                                                                    "Esta ficha no tiene palabra clave, esto no está permitido."));
                    return false;
                }
            if (moduleKind == _SigEnum.STOCK) if (sigForm.DataSourceRow[(Letter1) + ("Obj")].ToString().Trim() == "") {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Cet article n'a pas d'objet, ce n'est pas autorisé.",
                                                                    "This item has no object, this is not allowed.",
                                                                    "Este artículo no tiene ningún objeto, esto no está permitido."));
                    return false;
                }
            // The category must lie in 1..6 for CLI and in 1..5 for every other module. For
            // example, a value of 6 passes for CLI but fails for FOU. The check runs only when the
            // table has the category column.
            if (sigForm.DataSource.Columns.Contains((Letter1) + ("Cat"))) if (Convert.ToInt32(sigForm.DataSourceRow[(Letter1) + ("Cat")]) < 1 || Convert.ToInt32(sigForm.DataSourceRow[(Letter1) + ("Cat")]) > ((moduleKind == _SigEnum.CLI)?(6):(5))) {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le niveau de catégorie est en dehors des limites autorisées.",
                                                                    "The category level is out of the allowed range.",
                                                                    "El nivel de categoría está fuera del rango permitido."));
                    return false;
                }
            // The missing-field warnings run only when the parameter for this prefix exists and
            // equals exactly "Yes". Any other value skips the name, address, city and postal code
            // checks.
            if (Globals.ParamsMap.ContainsKey("WarnOnMissingFields:" + Letter1)) if (Globals.ParamsMap["WarnOnMissingFields:" + Letter1] == "Yes") {
                    if (sigForm.DataSource.Columns.Contains((Letter1) + ("RS"))) if (sigForm.DataSourceRow[(Letter1) + ("RS")].ToString().Trim() == "") {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche n'a pas de raison sociale.",
                                                                            "Warning : This record has no name.",
                                                                            "Advertencia: Esta ficha no tiene ningún nombre."));
                            return false;
                        }
                    if (sigForm.DataSource.Columns.Contains((Letter1) + ("Adr"))) if (sigForm.DataSourceRow[(Letter1) + ("Adr")].ToString().Trim() == "") {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche n'a pas d'adresse.",
                                                                            "Warning : This record has no address.",
                                                                            "Advertencia: Esta ficha no tiene dirección."));
                            return false;
                        }
                    if (sigForm.DataSource.Columns.Contains((Letter1) + ("Vil"))) if (sigForm.DataSourceRow[(Letter1) + ("Vil")].ToString().Trim() == "") {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche n'a pas de ville.",
                                                                            "Warning : This record has no city.",
                                                                            "Advertencia: Esta ficha no tiene ciudad."));
                            return false;
                        }
                    if (sigForm.DataSource.Columns.Contains((Letter1) + ("CP"))) {
                        // An empty postal code is checked only when the category column also
                        // exists. Categories 2 and 3, or a true Periode flag, exempt the record.
                        // Example: category 4 with no Periode column leaves bonPeriode false and
                        // fails. An unparsable category gives 0 through TryParse, which is not
                        // exempt.
                        if (sigForm.DataSource.Columns.Contains((Letter1) + ("Cat"))) if (sigForm.DataSourceRow[(Letter1) + ("CP")].ToString().Trim() == "") {
                                Int32 P2_catNum = 0;
                                Boolean test = Int32.TryParse(sigForm.DataSourceRow[(Letter1) + ("Cat")].ToString(), out P2_catNum);
                                Boolean bonPeriode = false;
                                if (sigForm.DataSource.Columns.Contains((Letter1) + ("Periode"))) bonPeriode = Convert.ToBoolean(sigForm.DataSourceRow[(Letter1) + ("Periode")]);
                                if (P2_catNum != 2 && P2_catNum != 3 && !bonPeriode) {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche n'a pas de code postal.",
                                                                                    "Warning : This record has no zip code.",
                                                                                    "Advertencia: Esta ficha no tiene código postal."));
                                    return false;
                                }
                            }
                    }
                }

            // The rate is converted to double and judged by ControlValidator.CheckTauxTva. A false
            // result blocks the write.
            if (sigForm.DataSource.Columns.Contains(Letter1 + ("TVA"))) {
                if (!ControlValidator.CheckTauxTva(Convert.ToDouble(sigForm.DataSourceRow[Letter1 + ("TVA")]))) {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le taux de T.V.A. indiqué est erroné !",
                                                                    "The VAT rate seen is incorrect !",
                                                                    "La tasa de I.V.A. ver está equivocado !"));
                    return false;
                }
            }

            if (sigForm.DataSource.Columns.Contains((Letter1) + ("CP"))) if (sigForm.DataSourceRow[(Letter1) + ("CP")].ToString().Trim() == "") {
                    string P2_NouveauNum = sigForm.DataSourceRow[(Letter1) + ("CP")].ToString().Trim();
                    Boolean P2_ChargerNumero = ControlValidator.CheckVatNo(ref P2_NouveauNum);
                    if (P2_NouveauNum != sigForm.DataSourceRow[(Letter1) + ("CP")].ToString().Trim()) sigForm.DataSourceRow[(Letter1) + ("CP")] = P2_NouveauNum;

                    if (!P2_ChargerNumero) {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le numéro indiqué comme valide par le système est incorrect.",
                                                                        "The number seen as valid is incorrect.",
                                                                        "El número visto como válido es incorrecto."));
                        return false;
                    }
                }

            // The background prompt appears only when the user changed the form, the row's
            // HArrierePlan value is not 1, and the form holds at least one ImmButton.
            if (sigForm.ChangedByUser) {
                if (Convert.ToInt32(sigForm.DataSourceRow["HArrierePlan"]) != 1) {
                    List<Control> sButton = sigForm.FindMovableControlsByType(typeof(ImmButton));
                    if (sButton.Count > 0) {
                        int Quest1;
                        Quest1 = Dialogs.Answer3Buttons(
                                _Divers.Iif_langue(Globals.Langue, "Le document en arrière plan n'est pas un IMM. Voulez-vous générer l'IMM en fonction du formulaire actuel ?",
                                                        "This page background is not the correct IMM background. Do you want to generate the IMM from this layout ?",
                                                        "El documento de fondo no es un IMM que esté bien. ¿Desea generar el IMM a partir de este diseño?"),
                                                        MercatorApi.Api.Iif_langue(Globals.Langue, 2),
                                                        MercatorApi.Api.Iif_langue(Globals.Langue, 3),
                                                        MercatorApi.Api.Iif_langue(Globals.Langue, 1));
                        // Answer 3 aborts the write. Answer 1 generates data through the first
                        // ImmButton found and aborts if that generation fails. Any other answer
                        // continues without generating.
                        if (Quest1 == 3) {
                            return false;
                        } else if (Quest1 == 1) {
                            if (!((ImmButton)sButton[0]).GenerateImmData(true)) return false;
                        }
                    }
                }
            }

            // The contact prompts run once per new customer record: IsConfirmed is set at the end,
            // so a later call with the same form skips them. They are also skipped when the form
            // has no CustomerRecord.
            if (!sigForm.IsConfirmed&& sigForm.CustomerRecord != null)
               if( sigForm.CustomerRecord.IsNew){
                if (sigForm.CustomerRecord.HasEmail) {
                    // AllowEmail becomes true only if the row has the email column and the user
                    // says yes. When the column is missing, the question is never asked because &&
                    // stops first.
                    sigForm.CustomerRecord.AllowEmail = sigForm.DataSourceRow.Table.Columns.Contains(Letter1 + "Mel") && Dialogs.AnswerYesNo(
                            _Divers.Iif_langue(Globals.Langue, "Cette fiche contient un email ! Souhaitez-vous en faire votre cible de correspondance principale ?",
                                                                "This record contains an email ! Do you want to make it the main target of correspondence ?",
                                                                "¡Esta ficha contiene un email! ¿Quiere hacer de él su objetivo principal de correspondencia?"));
                } else if (sigForm.DataSourceRow[Letter1 + "Mel"].ToString() != "") {
                    // When no email is recorded, a non-empty email in the row is offered. On yes
                    // it is copied into the customer record; on no nothing changes.
                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche contient un email non vérifié ! Souhaitez-vous en faire votre cible de correspondance principale ?", "Warning : This record contains an unverified email ! Do you want to make it the main target of correspondence ?", "Atención : ¡Esta ficha contiene un email no verificado! ¿Quiere hacer de él su objetivo principal de correspondencia?"))) {
                        sigForm.CustomerRecord.Email = sigForm.DataSourceRow[Letter1 + "Mel"].ToString();
                    }
                }
                // Same pattern for the phone: AllowPhone needs the phone column and a yes.
                // Otherwise a non-empty phone in the row can be copied in after confirmation.
                if (sigForm.CustomerRecord.HasPhone) {
                    sigForm.CustomerRecord.AllowPhone = sigForm.DataSourceRow.Table.Columns.Contains(Letter1 + "Tel") &&  Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche contient un numéro de téléphone ! Souhaitez-vous utiliser ce numéro de téléphone pour notre propre système de rappel ?", "Warning : This record contains a Phone number ! Do you want to use this Phone number for a future system of call back ?", "Atención : ¡Esta ficha contiene un número de teléfono! ¿Desea utilizar este número para nuestro propio sistema de rellamada?"));
                } else if (sigForm.DataSourceRow[Letter1 + "Tel"].ToString() != "") {
                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Attention : cette fiche contient un numéro de téléphone non vérifié ! Souhaitez-vous utiliser ce numéro de téléphone pour notre propre système de rappel ?", "Warning : This record contains an unverified Phone number ! Do you want to use this Phone number for a future system of call back ?", "Atención : ¡Esta ficha contiene un número de teléfono no verificado! ¿Desea utilizar este número para nuestro propio sistema de rellamada?"))) {
                        sigForm.CustomerRecord.Phone = sigForm.DataSourceRow[Letter1 + "Tel"].ToString();
                    }
                }
                sigForm.IsConfirmed = true;
            }

            return true;
        }

        #endregion

        #region  *
        /// <summary>
        /// Gives the maximum length for generated or typed codes. The default is 10. For CLI and
        /// FOU, the AutoKeyBehaviour parameter lowers it to 8 or 9, depending on which of its two
        /// recognized values it holds; any other value keeps 10.
        /// </summary>
        public int NewIdLength() {
            if (moduleKind == _SigEnum.CLI || moduleKind == _SigEnum.FOU) {
                int P0_Taille = 10;
                if (Globals.ParamsMap.ContainsKey("AutoKeyBehaviour")) {
                    if (Globals.ParamsMap["AutoKeyBehaviour"] == "MercatorApp") P0_Taille = 8;
                    else if (Globals.ParamsMap["AutoKeyBehaviour"] == "AnotherMercatorApp") P0_Taille = 9;
                }
                return P0_Taille;
            } else {
                return 10;
            }
        }
        /// <summary>
        /// Builds a proposed code from the first four letters A–Z of the upper-cased name, the
        /// per-module prefix for CLI or FOU, and Api.Ident(), then cuts it to NewIdLength. Example:
        /// the name "de la Rue" gives "DELA". With prefix "C" and length 8, the result is "CDELA"
        /// followed by the first three characters from Ident.
        /// </summary>
        public string NewIdAuto(string name) {
            name = name.ToUpper();
            string P0_Lettres = "";
            foreach(char c in name){
                // Digits, spaces, punctuation and any letter outside A–Z after upper-casing are
                // skipped. A name with fewer than four such letters simply gives a shorter letter
                // part.
                if (c >= 'A' && c <= 'Z') P0_Lettres = P0_Lettres + c;
                if (P0_Lettres.Length == 4) break;
            }


            string P0_A_Mettre_Avant = "";
            if (this.Module == _SigEnum.CLI) {
                if (Globals.ParamsMap.ContainsKey("Module:CLI_PrefixeLettre")) P0_A_Mettre_Avant = Globals.ParamsMap["Module:CLI_PrefixeLettre"];
            }
            if (this.Module == _SigEnum.FOU) {
                if (Globals.ParamsMap.ContainsKey("Module:FOU_PrefixeLettre")) P0_A_Mettre_Avant = Globals.ParamsMap["Module:FOU_PrefixeLettre"];
            }

            string P0_ProposNum = P0_A_Mettre_Avant + P0_Lettres + Api.Ident();
            int P0_Taille = NewIdLength();
            // Proposals within the limit are returned unchanged; only longer ones are truncated.
            return (P0_ProposNum.Length > P0_Taille) ? (P0_ProposNum.Substring(0, P0_Taille)) : (P0_ProposNum);
        }
        /// <summary>
        /// Asks the user for a code for NewRow, repeating until the entry is unused and fits the
        /// module rules. Returns "" if the user cancels or enters nothing. CodeAntiDoublon is
        /// appended to the question text.
        /// </summary>
        private string PromptForId(string CodeAntiDoublon, DataRow NewRow) {
            // The default suggestion uses the whole name column, not the four-letter extract that
            // NewIdAuto uses. It is empty when the table has no name column.
            string P0_Lettres = NewRow.Table.Columns.Contains(Letter1 + ("RS")) ? NewRow[Letter1 + ("RS")].ToString() : "";

            string P0_A_Mettre_Avant = "";
            if (this.Module == _SigEnum.CLI) {
                if (Globals.ParamsMap.ContainsKey("Module:CLI_PrefixeLettre")) P0_A_Mettre_Avant = Globals.ParamsMap["Module:CLI_PrefixeLettre"];
            }
            if (this.Module == _SigEnum.FOU) {
                if (Globals.ParamsMap.ContainsKey("Module:FOU_PrefixeLettre")) P0_A_Mettre_Avant = Globals.ParamsMap["Module:FOU_PrefixeLettre"];
            }

            string P0_Titre;
            if (this.Module == _SigEnum.CLI) P0_Titre = _Divers.Iif_langue(Globals.Langue, "Veuillez indiquer le code à utiliser pour ce client-ci :", "How do you want to code this cutomer :", "Por favor, indique el código que va a utilizar para este cliente :");
            else if (this.Module == _SigEnum.FOU) P0_Titre = _Divers.Iif_langue(Globals.Langue, "Veuillez indiquer le code à utiliser pour ce fournisseur-ci :", "How do you want to code this supplier :", "Por favor, indique el código que va a utilizar para este proveedor :");
            else if (this.Module == _SigEnum.STOCK) P0_Titre = _Divers.Iif_langue(Globals.Langue, "Veuillez indiquer le code à utiliser pour cet article de stock-ci :", "How do you want to code this stock :", "Por favor, indique el código que va a utilizar para este artículo de stock :");
            else if (this.Module == _SigEnum.PROJ) P0_Titre = _Divers.Iif_langue(Globals.Langue, "Indiquez le code de ce projet :", "How do you want to code this project :", "Indiquez le code de ce projet :");
            else if (this.Module == _SigEnum.ANA || this.Module == _SigEnum.GEN) P0_Titre = _Divers.Iif_langue(Globals.Langue, "Indiquez le code de ce compte :", "How do you want to code this account :", "Indiquez le code de ce compte :");
            else P0_Titre = _Divers.Iif_langue(Globals.Langue, "Veuillez indiquer le code à utiliser pour cet objet-ci :", "How do you want to code this object :", "Por favor, indique el código que va a utilizar para este objeto :");

            string P0_Question = P0_Titre + CodeAntiDoublon + Environment.NewLine;
            string P0_ProposNum = "";
            // The loop runs while the proposal is empty; each rejection below clears it to force
            // another prompt.
            while (P0_ProposNum == "") {

                int P0_Taille = NewIdLength();
                string P0_NumDef = P0_A_Mettre_Avant.Trim() + P0_Lettres.Trim();

                if (this.Module == _SigEnum.GEN) {
                    // The GEN module uses a masked input dialog whose mode follows the row's
                    // Unicode flag. Every other module uses a plain string prompt, padded to and
                    // limited by the length from NewIdLength.
                    using (Dialogs2.MaskedInputDialog f = new Dialogs2.MaskedInputDialog(P0_Question, P0_NumDef, Convert.ToBoolean(NewRow[("Unicode")]))) {
                        f.ShowDialog(Globals.iw);
                        if (f.DialogResult == DialogResult.OK) P0_ProposNum = f.EnteredValue;
                        else return "";
                    }
                } else {
                    P0_ProposNum = Dialogs.AskString(P0_Question, P0_NumDef.PadRight(P0_Taille), true, P0_Taille).Trim();
                    if (P0_ProposNum == "") return "";
                }
                // An existing record with this code in the module's Kod column makes the lookup
                // non-empty. The code is then refused with a message and the user is asked again.
                if (MercatorController.xFunctions.xLookUp(this.Module.ToString(), Letter1 + ("Kod"), P0_ProposNum, Letter1 + ("Kod")).ToString() != "") {
                    P0_ProposNum = "";
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Ce numéro est déjà utilisé.",
                                                                    "This number is already in use.",
                                                                    "Este número ya se está utilizando."));
                } else {
                    // This applies to CLI or FOU with the 9-character AutoKeyBehaviour value and
                    // an open tunnel. The code must have a matching row in the buffer table for
                    // this module with the field value given in the query; a zero count clears it
                    // and re-prompts. The continue then re-tests the loop, so a code accepted here
                    // skips the prefix check below.
                    if (this.moduleKind == _SigEnum.CLI || moduleKind == _SigEnum.FOU) if (Globals.ParamsMap.ContainsKey("AutoKeyBehaviour")) if (Globals.ParamsMap["AutoKeyBehaviour"] == "AnotherMercatorApp" && Globals.TunnelInstance != null) {
                                // The code passes through Api.UnquoteFox before being placed in
                                // the query text.
                                if (Globals.TunnelInstance.EvalBool(String.Format("(Select Count(1) From TableTamponEnvoiApi As B Where B.Module='{0}' And B.NumOuCode='{1}' And B.ChampAModifier='PrefixeHorsMercator') = 0", this.Module, Api.UnquoteFox(P0_ProposNum)))) P0_ProposNum = "";
                                continue;
                            }
                    // When a prefix is configured, a code not starting with it is cleared without
                    // a message, so the prompt simply reappears.
                    if (P0_A_Mettre_Avant != "") {
                        if (P0_ProposNum.StartsWith(P0_A_Mettre_Avant) == false) P0_ProposNum = "";
                    }
                }
            }
            return P0_ProposNum;
        }
        #endregion


    }

}
