/*
 * Validates a commercial document before it moves on, builds a structured payment reference from
 * an amount, clears transfer fields on new documents, and compares the current footer with a saved
 * snapshot. Validate runs its checks in a fixed order and stops at the first failure. On failure
 * it sets lastError, and when a form is attached it focuses the control that holds the bad value.
 * All methods read and write the shared footer row PIEDS and the LIGNES table. IsUnchanged also
 * compares PIEDS against the snapshot row PIEDS2[0].
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using System.Text;
using RennoRio.Forms.Billing;
using Mercator;
using MercatorHtml;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;
using RennoRio.Forms;
using RennoRio.Validators;
using RennoRio.MovableControls.Tools;

using MercatorTunnel;


namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Moteur des pièces commerciales
    /// - Controles et validations
    /// </summary>
    public partial class BillingEngine
    {
        #region méthodes

        /// <summary>
        /// Controle si la pièce est valide
        /// - les tables de la source de données sont présentes
        /// - la pièce n'est pas verrouillée ni déjà sauvegardée
        /// - les dates sont valides
        /// - le client, le client de livraison et le fournisseur sont présents
        /// - les taux de TVA des lignes sont connus
        /// - le taux de change de la devise de base vaut 1
        /// - les comptes comptables sont cohérents
        /// </summary>
        internal bool Validate()
        {
            // Both error fields are cleared first so that no message or flag from an earlier call
            // survives. Only the first failing check's message is kept, because every check
            // returns false at once.
            lastError = null;
            hasError = false;
            // The documents and feet tables are looked up by their base name plus the typeVa enum
            // text, so sales and purchases each need their own pair. The footers table has no
            // suffix. This failure sets lastError but leaves hasError false.
            if (WorkingData==null || !WorkingData.Tables.Contains(Billing.TABLE_DOCUMENTS + typeVa.ToString()) || !WorkingData.Tables.Contains(Billing.TABLE_PIEDS + typeVa.ToString()) || !WorkingData.Tables.Contains(Billing.TABLE_FOOTERS))
            {
                lastError = "Corruption de la source de données !";
                return false ;
            }
            // The state checks (closed, read-only, already saved on the form) report only through
            // lastError. They leave hasError false, unlike the data checks further down, which set
            // it to true.
            if (isClosed)
            {
                lastError = "La facture doit être sauvegardée avant d'être importée dans un document client !";
                return false;
            }
            if (isReadOnly)
            {
                // The message text is read from the string table rather than passed through
                // Iif_langue like the other messages.
                lastError = Resources2.StringTable.GetString(122428);
                return false;
            }
            // When the engine runs without a form, this saved-state check is skipped entirely.
            if (billingForm != null)
            {
                if (billingForm.Saved)
                {
                    lastError = _Divers.Iif_langue(Globals.Langue, "la facture doit être sauvegardé avant toutes modifications !", "Save the invoice before any modification!", "Гарантии выставленного счета должны быть спасением, прежде чем какие-либо изменения!");
                    return false;
                }   
            }

            //Controle la validité des dates de la pièce 
            if (Convert.ToDateTime(PIEDS[Billing.PIEDS.DATE_PIECE.ToString()])<=new DateTime(1900,1,1))
            {
                // Any piece date on or before 1 January 1900 is treated as not filled in. When a
                // form is attached, the first control bound to DATE_PIECE gets focus so the user
                // lands on the field to correct.
                if (billingForm != null)
                {
                    // FindMovableControlsBySource returns a list. Only its first element is
                    // focused, and an empty list just skips the focusing, with the error still
                    // reported.
                    List<Control> datepiece = billingForm.FindMovableControlsBySource(Billing.PIEDS.DATE_PIECE.ToString());
                    if (datepiece.Count > 0)
                    {
                        MovableStatic.SuperFocus((IMovableControl)datepiece[0], true);
                    }
                    
                }
                lastError = _Divers.Iif_langue(Globals.Langue, "La date de la pièce n'est pas correctement renseignée !", "The date of the piece is incorrect!", "Дата стало право!");
                hasError = true;
                return false;
            }
            //Controle l'existance d'un client
            if (typeVa == Billing.TypeVAEnum.Sale && Client == null)
            {
                // A client is required only for sales. The control bound to CLEMAINEXT is the one
                // focused.
                if (billingForm != null)
                {
                    List<Control> controls = billingForm.FindMovableControlsBySource(Billing.PIEDS.CLEMAINEXT.ToString());
                    if (controls.Count > 0)
                    {
                        MovableStatic.SuperFocus((IMovableControl)controls[0], true);
                    }
                }
                lastError = _Divers.Iif_langue(Globals.Langue, "Pas de client pour la facture !", "No customer for the invoice!", "Клиент не имеет право на выставление счета!");
                hasError = true;
                return false;
            }

            //Controle de l'existance d'un client de livraison
            if (typeVa == Billing.TypeVAEnum.Sale && Globals.CliLivInPiedsFlag)
            {
                // A delivery client is required only for sales when Globals.CliLivInPiedsFlag is
                // set. Its control is found by the literal source name "CLI_LIV" rather than by an
                // enum member.
                if (CLI_LIV == null)
                {
                    if (billingForm != null)
                    {
                        List<Control> controls = billingForm.FindMovableControlsBySource("CLI_LIV");
                        if (controls.Count > 0)
                        {
                            MovableStatic.SuperFocus((IMovableControl)controls[0], true);
                        }
                    }
                    lastError = _Divers.Iif_langue(Globals.Langue, "Pas de client de liaison pour la facture !", "No client liaison for the invoice!", "Пополнения использованием и доходов!");
                    hasError = true;
                    return false;
                }
            }
            //Controle l'existance d'un fournisseur
            if (typeVa == Billing.TypeVAEnum.Purchase && Header==null)
            {
                // For purchases, the supplier is read from Header, and focus goes to the control
                // bound to CLEMAINFOU.
                if (billingForm != null)
                {
                    List<Control> fournisseur = billingForm.FindMovableControlsBySource(Billing.PIEDS.CLEMAINFOU.ToString());
                    if (fournisseur.Count > 0)
                    {
                        MovableStatic.SuperFocus((IMovableControl)fournisseur[0], true);
                    }   
                }
                lastError = _Divers.Iif_langue(Globals.Langue, "Pas de fournisseur pour la facture !", "No supplier for the invoice!", "Нет поставщика по счету-фактуре!");
                hasError = true;
                return false;
            }
            //Controle les taux Tva utilisés
            foreach (DataRow _ligne in LIGNES.Rows)
            {
                // Every line's VAT rate is checked in row order, and the first line that fails
                // stops the whole validation.
                double TauxTva=Convert.ToDouble(_ligne[Billing.LIGNES.TAUXTVA.ToString()]);
                string TvaNonPercu = null;
                // The extra argument is filled only when the footer TYPE is 1 and the footer table
                // has the column named by the string table. Otherwise CheckTauxTva receives null
                // for it.
                if (Convert.ToInt32(PIEDS[Billing.PIEDS.TYPE.ToString()]) == 1 && PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(152209)))
                {
                    TvaNonPercu = PIEDS[Resources2.StringTable.GetString(152209)].ToString();
                }

                if (!ControlValidator.CheckTauxTva(TauxTva, TvaNonPercu))
                {
                    if (billingForm != null)
                    {
                        if (billingForm.LinesEditor != null)
                        {
                            // A bad rate has no single field to point at, so the whole lines
                            // editor is focused through the one-argument SuperFocus overload.
                            MovableStatic.SuperFocus((IMovableControl)billingForm.LinesEditor);
                        }
                    }
                    lastError = _Divers.Iif_langue(Globals.Langue, "Taux de TVA inconnu pour certaines lignes !\nVeuillez contrôler dans tableau Nature - Produits !", "Unknown taux for some lignes !\nPlease check the tableau Nature - Product!", "Неизвестный taux для некоторых LIGNES! Пожалуйста, проверьте таблицы природные - продукт!");
                    hasError = true;
                    return false;
                }
            }    
            
            // A footer field, named by the string table, is compared as text with a parameter
            // value. Only when they match must the conversion rate be 1. Conversion is rounded to
            // 7 decimals, so 0.99999999 rounds to 1 and passes, while 0.9999 fails.
            if (PIEDS[Resources2.StringTable.GetString(33167)].ToString() == Globals.ParamsMap[Resources2.StringTable.GetString(67324)])
            {
                if (Math.Round(Conversion, 7) != 1)
                {
                    if (billingForm != null)
                    {
                        // The first MCI control is focused and made editable so the user can
                        // change the rate. The cast assumes that this control is a
                        // MovableDoubleBox.
                        List<Control> controls = billingForm.FindMovableControlsBySource(Billing.PIEDS.MCI.ToString());
                        if (controls.Count > 0)
                        {
                            MovableStatic.SuperFocus((IMovableControl)controls[0], true);
                            ((MovableDoubleBox)controls[0]).ReadOnly=false;
                        }
                        
                    }
                    lastError = _Divers.Iif_langue(Globals.Langue, "Le Taux de change de la pièce devrait etre différent de 1 !", "Exchange rate of the room should be different from 1 !", "Обменный курс в номере должен быть отличен от 1!");
                    hasError = true;
                    return false;
                }
            }
            //Controle les compte comptables pour l'export en comptabilitées

            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(32914)))
            {
                // Account consistency is checked only when all of these hold: the option from the
                // string table is enabled, the footer TYPE is 4, the document is not a proforma,
                // and all three columns COMPGEN, COMPTIERS and COMPTVA exist.
                if (Convert.ToInt32(PIEDS[Billing.PIEDS.TYPE.ToString()])==4)
                {
                    if (TypeVAP != Billing.TypeVAPEnum.Proforma)
                    {
                        if (PIEDS.Table.Columns.Contains(Billing.PIEDS.COMPGEN.ToString()))
                        {
                            if (  PIEDS.Table.Columns.Contains(Billing.PIEDS.COMPTIERS.ToString()))
                            {
                                if (PIEDS.Table.Columns.Contains(Billing.PIEDS.COMPTVA.ToString()))
                                {
                                    // The general-account rule is skipped only when the parameter
                                    // equals "3.5" and the Istat format is XmlStandard. The
                                    // third-party and VAT rules below apply in either case.
                                    if (Globals.ParamsMap[Resources2.StringTable.GetString(249840)] != "3.5" || Globals.IstatFormatValue != IstatFormatEnum.XmlStandard)
                                    {
                                        // The general account must not be empty while either of
                                        // the other two is filled. For example, COMPGEN "" with
                                        // COMPTIERS "400000" fails here, with focus on COMPGEN.
                                        if (PIEDS[Billing.PIEDS.COMPGEN.ToString()].ToString() == "" && (PIEDS[Billing.PIEDS.COMPTIERS.ToString()].ToString() != "" || PIEDS[Billing.PIEDS.COMPTVA.ToString()].ToString() != ""))
                                        {
                                            if (billingForm != null)
                                            {
                                                List<Control> controls = billingForm.FindMovableControlsBySource(Billing.PIEDS.COMPGEN.ToString());
                                                if (controls.Count > 0)
                                                {
                                                    MovableStatic.SuperFocus((IMovableControl)controls[0], true);
                                                }
                                            }
                                            lastError = _Divers.Iif_langue(Globals.Langue, "Dans le cas ou une compte auxiliaire est utiliser il faut rentrée le compte général correspondant !", "In case an auxiliary account is to use it is necessary to enter the general account corresponding !", "В том случае, если дополнительный аккаунт не рекомендуется использовать его, необходимо ввести общий аккаунт соответствующим образом!");
                                            hasError = true;
                                            return false;
                                        }
                                    }
                                    // The third-party account must be filled whenever the general
                                    // or VAT account is filled. Three empty accounts pass all
                                    // three rules.
                                    if (PIEDS[Billing.PIEDS.COMPTIERS.ToString()].ToString() == "" )
                                    {
                                        if (PIEDS[Billing.PIEDS.COMPGEN.ToString()].ToString() != "" || PIEDS[Billing.PIEDS.COMPTVA.ToString()].ToString() != "")
                                        {
                                            if (billingForm != null)
                                            {
                                                List<Control> controls = billingForm.FindMovableControlsBySource(Billing.PIEDS.COMPTIERS.ToString());
                                                if (controls.Count > 0)
                                                {
                                                    MovableStatic.SuperFocus((IMovableControl)controls[0], true);
                                                }
                                            }
                                            lastError = _Divers.Iif_langue(Globals.Langue, "Si une compte auxiliaire est utiliser il faut rentrée le compte tiers correspondant !", "If an auxiliary account is used then the account should enter the corresponding third parties !", "Если в случае вспомогательной учетной записи используется, то аккаунт должен ввести соответствующую третью сторону!");
                                            hasError = true;
                                            return false;
                                        }
                                    }
                                    // The VAT account must be filled whenever the general or
                                    // third-party account is filled. With all three rules active,
                                    // the accounts must be either all empty or all filled. When
                                    // the first rule is skipped, COMPGEN may stay empty while the
                                    // other two are filled.
                                    if (PIEDS[Billing.PIEDS.COMPTVA.ToString()].ToString() == "")
                                    {
                                        if (PIEDS[Billing.PIEDS.COMPGEN.ToString()].ToString() != "" || PIEDS[Billing.PIEDS.COMPTIERS.ToString()].ToString() != "")
                                        {
                                            if (billingForm != null)
                                            {
                                                List<Control> controls = billingForm.FindMovableControlsBySource(Billing.PIEDS.COMPTVA.ToString());
                                                if (controls.Count > 0)
                                                {
                                                    MovableStatic.SuperFocus((IMovableControl)controls[0], true);
                                                }
                                            }
                                            lastError = _Divers.Iif_langue(Globals.Langue, "Si une compte auxiliaire est utiliser il faut rentrée le compte de tva correspondant !", "If an auxiliary account is used then the tva account should be enter corresponding !", "Если используется вспомогательный аккаунт, введите соответствующий счет за ДС!");
                                            hasError = true;
                                            return false;
                                        }
                                    }   
                                }
                            }
                        }
                    }
                }
                
            }
            
            // Reached only when every check passed, so lastError is still null and hasError is
            // still false.
            return true;
        }
        /// <summary>
        /// Calcule la communication structurée de la pièce à partir du montant
        /// </summary>
        internal void SetStructuredCommunication(Int64 montanttte)
        {
            // Only sale documents whose Type is 1 and whose footer has a REFRECOUVLTR column
            // receive a reference. Every other case leaves the footer untouched.
            switch (TypeVA)
            {
                case Billing.TypeVAEnum.Sale:
                    if (Type == 1)
                    {
                        if (PIEDS.Table.Columns.Contains(Billing.PIEDS.REFRECOUVLTR.ToString()))
                        {
                            // The base number joins the sequence number SENUMERO, padded on the
                            // left to at least two digits, with eight characters taken through
                            // Api.Right from the amount padded to ten digits. The slicing below
                            // expects this string to be at least ten characters long.
                            string REFCB = SEQUENC[Enum_Tables.Fields.SENUMERO.ToString()].ToString().PadLeft(2, '0') + MercatorApi.Api.Right(montanttte.ToString().PadLeft(10, '0'), 8);
                            // The check value is the base number modulo 97, and a remainder of 0
                            // is replaced by 97, so the check always falls between 01 and 97. For
                            // example, a base of "0500012345" gives 500012345 % 97 = 43, so the
                            // check is "43".
                            Int64 RESTE = Int64.Parse(REFCB) % 97;
                            if (RESTE == 0) RESTE = 97;
                            // The text is laid out as three digits, four digits, then three digits
                            // followed by the two check digits, with space runs before, between
                            // and after the groups. Substring throws if the base number is shorter
                            // than ten characters.
                            PIEDS[Billing.PIEDS.REFRECOUVLTR.ToString()] = "  " + MercatorApi.Api.Left(REFCB, 3) + "   " + REFCB.Substring(3, 4) + "   " + REFCB.Substring(7, 3) + RESTE.ToString().PadLeft(2, '0') + "  ";
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Remet à zero des valeurs si l'entete et ou les pieds sont en cours de suppression ou cours de modification
        /// </summary>
        private void ResetLines()
        {
                //Mise à zero des champs transformations
            
            if (isNew)
            {
                // A new document loses its control amounts on the footer and on every line. It
                // also loses its reference id and the PREFINV flag where those columns exist.
                PIEDS[Billing.PIEDS.CTRLMONTANTS.ToString()] = 0;
                foreach (DataRow _row in LIGNES.Rows)
                {
                    _row[Billing.LIGNES.CTRLMONTANTS.ToString()] = 0;
                }
                // REFERENCEID is named through the FOOTERS enum but is written into the PIEDS row,
                // and only when that column exists there.
                if (PIEDS.Table.Columns.Contains(Billing.FOOTERS.REFERENCEID.ToString()))
                {
                    PIEDS[Billing.FOOTERS.REFERENCEID.ToString()] = 0;
                }

                if (PIEDS.Table.Columns.Contains(Billing.PIEDS.PREFINV.ToString()))
                {
                    PIEDS[Billing.PIEDS.PREFINV.ToString()] = false;
                }

                // A saved installment object is disposed and the reference cleared so that later
                // work cannot reuse it. When isNew is false, ResetLines changes nothing.
                if (SavedInstallment != null)
                {
                    SavedInstallment.Dispose();
                    SavedInstallment = null;
                }
            }
            

        }
        #endregion

        /// <summary>
        /// Controle l'etat des montants en cours de modifications
        /// </summary>
        /// <returns>True si pas de modifications sinon False</returns>
        private bool IsUnchanged()
        {
            // The default overload runs the full comparison, including the party, piece date and
            // currency fields.
            return IsUnchanged(false);
        }

        /// <summary>
        /// Controle l'etat des montants en cours de modifications
        /// </summary>
        /// <returns>True si pas de modifications sinon False</returns>
        private bool IsUnchanged(bool checktype)
        {
            // A new document, or one without a saved footer snapshot in PIEDS2, always counts
            // as changed. This means the field-by-field comparison only runs when PIEDS2[0]
            // exists.
            if (isNew || PIEDS2 == null || PIEDS2.Count == 0)
            {
                return false;
            }
            // With checktype true, the party, piece-date and IDDEVHT comparisons are skipped, and
            // only amounts, rates and accounts are compared.
            if (!checktype)
            {
                if (TypeVA == Billing.TypeVAEnum.Sale)
                {
                    if (PIEDS[Billing.PIEDS.CLEMAINEXT.ToString()] != PIEDS2[0][Billing.PIEDS.CLEMAINEXT.ToString()])
                    {
                        return false;
                    }
                }
                if (TypeVA == Billing.TypeVAEnum.Purchase)
                {
                    if (PIEDS[Billing.PIEDS.CLEMAINFOU.ToString()] != PIEDS2[0][Billing.PIEDS.CLEMAINFOU.ToString()])
                    {
                        return false;
                    }
                }
                // Dates are compared after conversion to DateTime, and IDDEVHT after conversion to
                // string, so values stored with different boxed types still match when equal.
                if (Convert.ToDateTime(PIEDS[Billing.PIEDS.DATE_PIECE.ToString()]) != Convert.ToDateTime(PIEDS2[0][Billing.PIEDS.DATE_PIECE.ToString()]))
                {
                    return false;
                }
                if (Convert.ToString(PIEDS[Billing.PIEDS.IDDEVHT.ToString()]) != Convert.ToString(PIEDS2[0][Billing.PIEDS.IDDEVHT.ToString()]))
                {
                    return false;
                }
            }
            // Totals are compared at 5 decimals, so 100.000001 and 100.000004 count as unchanged.
            if (Math.Round(Convert.ToDouble(PIEDS[Billing.PIEDS.MONTANT.ToString()]), 5) != Math.Round(Convert.ToDouble(PIEDS2[0][Billing.PIEDS.MONTANT.ToString()]), 5))
            {
                return false;
            }
            // The field compared here has its name read from the string table and is compared as
            // text.
            if (Convert.ToString(PIEDS[Resources2.StringTable.GetString(33167)]) != Convert.ToString(PIEDS2[0][Resources2.StringTable.GetString(33167)]))
            {
                return false;
            }
            // In normal mode, MCI is compared directly at 7 decimals. In simplified mode it is
            // compared with the reciprocal of the saved value, so a saved 0.8 matches a current
            // 1.25.
            if (!IsSimplified)
            {
                if (Math.Round(Convert.ToDouble(PIEDS[Billing.PIEDS.MCI.ToString()]), 7) != Math.Round(Convert.ToDouble(PIEDS2[0][Billing.PIEDS.MCI.ToString()]), 7))
                {
                    return false;
                }
            }
            if (IsSimplified)
            {
                if (Math.Round(Convert.ToDouble(PIEDS[Billing.PIEDS.MCI.ToString()]), 7) != Math.Round(((double)1 / Convert.ToDouble(PIEDS2[0][Billing.PIEDS.MCI.ToString()])), 7))
                {
                    return false;
                }
            }
            // MONTANT2EGALZERO stays true only if MHT1 to MHT9 and MONTANT all round to zero at
            // NDec decimals. Only then is a change in TXTVANONPERC ignored.
            bool MONTANT2EGALZERO = true;
            string[] _listmontants = { Billing.PIEDS.MHT1.ToString(), Billing.PIEDS.MHT2.ToString(), Billing.PIEDS.MHT3.ToString(), Billing.PIEDS.MHT4.ToString(), Billing.PIEDS.MHT5.ToString(), Billing.PIEDS.MHT6.ToString(), Billing.PIEDS.MHT7.ToString(), Billing.PIEDS.MHT8.ToString(), Billing.PIEDS.MHT9.ToString(), Billing.PIEDS.MONTANT.ToString() };
            foreach (string _montant in _listmontants)
            {
                MONTANT2EGALZERO &= Math.Round(Convert.ToDouble(PIEDS[_montant]), NDec) == 0;
            }
            if (!MONTANT2EGALZERO)
            {
                if (Convert.ToInt32(PIEDS[Enum_Tables.Fields.TXTVANONPERC.ToString()]) != Convert.ToInt32(PIEDS2[0][Enum_Tables.Fields.TXTVANONPERC.ToString()]))
                {
                    return false;
                }
            }
            // Column names are built by appending the digit to the enum name, so TAUXTVA1 with i =
            // 2 gives "TAUXTVA12". VAT rates are compared after Convert.ToInt32, which rounds, so
            // a rate of 5.5 and one of 6 compare equal.
            for (Int32 i = 1; i <= 9; i++)
            {
                string n = i.ToString();
                if (Convert.ToInt32(PIEDS[Billing.PIEDS.TAUXTVA1.ToString() + n]) != Convert.ToInt32(PIEDS2[0][Billing.PIEDS.TAUXTVA1.ToString() + n]))
                {
                    return false;
                }
                if (Math.Round(Convert.ToDouble(PIEDS[Billing.PIEDS.MTVA1.ToString() + n]), 5) != Math.Round(Convert.ToDouble(PIEDS2[0][Billing.PIEDS.MTVA1.ToString() + n]), 5))
                {
                    return false;
                }
                // The account columns are compared only when the options contain "MSSQLServer" and
                // the column exists, so a missing column never counts as a change.
                if (Globals.OptionsValue.Contains("MSSQLServer"))
                {
                    if (PIEDS.Table.Columns.Contains(Billing.PIEDS.COMPTVA1.ToString()+n))
                    {
                        if (Convert.ToString(PIEDS[Billing.PIEDS.COMPTVA1.ToString()+n]) != Convert.ToString(PIEDS2[0][Billing.PIEDS.COMPTVA1.ToString()+n]))
                        {
                            return false;
                        }                        
                    }
                }
                if (Globals.OptionsValue.Contains("MSSQLServer"))
                {
                    if (PIEDS.Table.Columns.Contains(Billing.PIEDS.COMPTGEN1.ToString()+n))
                    {
                        // COMPTGEN values are converted to double and compared at 7 decimals,
                        // while COMPTVA values above are compared as text.
                        if (Math.Round(Convert.ToDouble(PIEDS[Billing.PIEDS.COMPTGEN1.ToString()+n]), 7) != Math.Round(Convert.ToDouble(PIEDS2[0][Billing.PIEDS.COMPTGEN1.ToString()+n]), 7))
                        {
                            return false;
                        }                        
                    }
                }
            }
            // Reached only when every compared footer field matches the snapshot.
            return true;
        }
    }

}
