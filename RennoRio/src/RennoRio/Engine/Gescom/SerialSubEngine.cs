/*
 * Asks for and fills in serial numbers on the lines of a billing, transfer or inventory document,
 * whichever engine owns this sub-engine. The constructor takes the engine's line table and records
 * whether any line already has a serial. Complete then works through that table in three phases,
 * raising the BeforeComplete, DuringComplete and AfterComplete events around them; any handler
 * that sets Cancel stops the run. In the middle phase each serial line goes through
 * BuildSerialDescriptors, which returns one serial straight away, asks for a typed serial, or
 * opens the GescomAskSerial dialog. The AskSerial events are raised by callers through the
 * internal Raise methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Holds the parent engine and the serial kind. Every method that branches on the engine type
    /// throws NotImplementedException for engines other than BillingEngine, TransferEngine and
    /// InventoryEngine.
    /// </summary>
    public class SerialSubEngine
    {
        /// <summary>
        /// Type d'engin de série
        /// </summary>
        public enum SerialTypeEnum { None = 0, Sale, Delivery, Inventory }

        #region EventHandler SerialsForm

        /// <summary>
        /// Delegate on LoadSerialsForm Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AskSerialLoadedEventHandler(Object sender, AskSerialLoadedEventArgs e);

        /// <summary>
        /// Event args for the completeEvents
        /// </summary>
        public class AskSerialLoadedEventArgs : EventArgs
        {

            /// <summary>
            /// The dialog instance given to handlers. It is set once in the constructor and exposed
            /// read-only.
            /// </summary>
            GescomAskSerial _gescomAskSerial;

            /// <summary>
            /// Instancie des arguments à l'evenement avec l'objet courant à charger
            /// </summary>
            /// <param name="gescomAskSerial"></param>
            public AskSerialLoadedEventArgs(GescomAskSerial gescomAskSerial)
            {
                _gescomAskSerial = gescomAskSerial;
            }

            /// <summary>
            /// Retourne l'objet en cours de chargement style AjustStockForm
            /// </summary>
            public GescomAskSerial GescomAskSerial
            {
                get { return _gescomAskSerial; }
            }
        }

        /// <summary>
        /// Invocation list behind AskSerialLoaded. It stays null while no handler is attached.
        /// </summary>
        private AskSerialLoadedEventHandler LoadSerialsFormEV;

        /// <summary>
        /// Notification d'un evenement lors de l'affichage de la fenêtre GescomAskSerial
        /// </summary>
        public event AskSerialLoadedEventHandler AskSerialLoaded
        {
            // Delegate.Combine returns a new list, so the field is reassigned on each add.
            add { LoadSerialsFormEV = (AskSerialLoadedEventHandler)System.Delegate.Combine(LoadSerialsFormEV, value); }
            remove { LoadSerialsFormEV = (AskSerialLoadedEventHandler)System.Delegate.Remove(LoadSerialsFormEV, value); }
        }


        /// <summary>
        /// Lets code in the same assembly notify AskSerialLoaded subscribers, passing the dialog
        /// wrapped in fresh event args.
        /// </summary>
        internal void RaiseAskSerialLoaded(GescomAskSerial gescomAskSerial)
        {
            // The null check skips the call when no handler is attached.
            if (LoadSerialsFormEV != null)
                LoadSerialsFormEV(this, new AskSerialLoadedEventArgs(gescomAskSerial));
        }

        #endregion

        #region EventHandler SerialsFormBeforeOk

        /// <summary>
        /// Delegate on LoadSerialsForm Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AskSerialBeforeOkEventHandler(Object sender, AskSerialBeforeOkEventArgs e);

        /// <summary>
        /// Event args for the completeEvents
        /// </summary>
        public class AskSerialBeforeOkEventArgs : AskSerialLoadedEventArgs
        {
            /// <summary>
            /// Instancie des arguments à l'evenement avec l'objet courant à charger
            /// </summary>
            /// <param name="gescomAskSerial"></param>
            public AskSerialBeforeOkEventArgs(GescomAskSerial gescomAskSerial)
                : base(gescomAskSerial)
            {

            }

            /// <summary>
            /// Annuler la fermeture du formulaire
            /// </summary>
            public bool Cancel;
        }

        /// <summary>
        /// Invocation list behind AskSerialBeforeOk. It is null until a handler is added.
        /// </summary>
        private AskSerialBeforeOkEventHandler AskSerialBeforeOkEV;

        /// <summary>
        /// Notification d'un evenement lors de l'affichage de la fenêtre GescomAskSerial
        /// </summary>
        public event AskSerialBeforeOkEventHandler AskSerialBeforeOk
        {
            add { AskSerialBeforeOkEV = (AskSerialBeforeOkEventHandler)System.Delegate.Combine(AskSerialBeforeOkEV, value); }
            remove { AskSerialBeforeOkEV = (AskSerialBeforeOkEventHandler)System.Delegate.Remove(AskSerialBeforeOkEV, value); }
        }


        /// <summary>
        /// The args are supplied by the caller, not created here, so the caller can read Cancel
        /// after every handler has run.
        /// </summary>
        internal void RaiseAskSerialBeforeOk(AskSerialBeforeOkEventArgs e)
        {
            // With no subscribers nothing runs and e.Cancel keeps whatever value the caller gave
            // it.
            if (AskSerialBeforeOkEV != null)
                AskSerialBeforeOkEV(this, e);
        }

        #endregion

        #region EventHandler SerialsFormAfterOk

        /// <summary>
        /// Delegate on LoadSerialsForm Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AskSerialAfterOkEventHandler(Object sender, AskSerialAfterOkEventArgs e);

        /// <summary>
        /// Event args for the completeEvents
        /// </summary>
        public class AskSerialAfterOkEventArgs : AskSerialLoadedEventArgs
        {
            /// <summary>
            /// Instancie des arguments à l'evenement avec l'objet courant à charger
            /// </summary>
            /// <param name="gescomAskSerial"></param>
            public AskSerialAfterOkEventArgs(GescomAskSerial gescomAskSerial)
                : base(gescomAskSerial)
            {

            }

            /// <summary>
            /// Annuler la fermeture du formulaire
            /// </summary>
            public bool Cancel;
        }

        /// <summary>
        /// Invocation list behind AskSerialAfterOk, managed the same way as the other event fields.
        /// </summary>
        private AskSerialAfterOkEventHandler AskSerialAfterOkEV;

        /// <summary>
        /// Notification d'un evenement lors de l'affichage de la fenêtre GescomAskSerial
        /// </summary>
        public event AskSerialAfterOkEventHandler AskSerialAfterOk
        {
            add { AskSerialAfterOkEV = (AskSerialAfterOkEventHandler)System.Delegate.Combine(AskSerialAfterOkEV, value); }
            remove { AskSerialAfterOkEV = (AskSerialAfterOkEventHandler)System.Delegate.Remove(AskSerialAfterOkEV, value); }
        }


        /// <summary>
        /// As with BeforeOk, the caller keeps the args object and can inspect Cancel after the
        /// call.
        /// </summary>
        internal void RaiseAskSerialAfterOk(AskSerialAfterOkEventArgs e)
        {
            if (AskSerialAfterOkEV != null)
                AskSerialAfterOkEV(this, e);
        }

        #endregion

        #region EventHandler Complete

        /// <summary>
        /// Delegate on Complete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void CompleteEventHandler(Object sender, CompleteEventArgs e);

        /// <summary>
        /// Event args for the completeEvents
        /// </summary>
        public class CompleteEventArgs : EventArgs
        {
            /// <summary>
            /// Annuler le compltage
            /// </summary>
            public bool Cancel;
        }

        /// <summary>
        /// Handlers raised at the start of Complete, before any line is changed.
        /// </summary>
        private CompleteEventHandler CompleteBeforeEV;

        /// <summary>
        /// Notification d'un evenement juste avant ajout le la sleection ed serail dans la table
        /// </summary>
        public event CompleteEventHandler BeforeComplete
        {
            add { CompleteBeforeEV = (CompleteEventHandler)System.Delegate.Combine(CompleteBeforeEV, value); }
            remove { CompleteBeforeEV = (CompleteEventHandler)System.Delegate.Remove(CompleteBeforeEV, value); }
        }


        /// <summary>
        /// Handlers raised by Complete after quantities have been split into one-unit rows, but
        /// before serials are asked for.
        /// </summary>
        private CompleteEventHandler CompleteEV;

        /// <summary>
        /// Notification d'un evenement pendant l'ajout le la sleection ed serail dans la table
        /// </summary>
        public event CompleteEventHandler DuringComplete
        {
            add { CompleteEV = (CompleteEventHandler)System.Delegate.Combine(CompleteEV, value); }
            remove { CompleteEV = (CompleteEventHandler)System.Delegate.Remove(CompleteEV, value); }
        }


        /// <summary>
        /// Handlers raised at the end of Complete, once every serial line has been processed.
        /// </summary>
        private CompleteEventHandler CompleteAfterEV;

        /// <summary>
        /// Notification d'un evenement juste aprés ajout le la sleection ed serail dans la table
        /// </summary>
        public event CompleteEventHandler AfterComplete
        {
            add { CompleteAfterEV = (CompleteEventHandler)System.Delegate.Combine(CompleteAfterEV, value); }
            remove { CompleteAfterEV = (CompleteEventHandler)System.Delegate.Remove(CompleteAfterEV, value); }
        }


        #endregion

        /// <summary>
        /// Set by the constructor. Chooses the branches taken in ValidNegative and in Complete's
        /// depot lookup.
        /// </summary>
        internal SerialTypeEnum SerialType;
        IEngineGescom _parentEngine;
        /// <summary>
        /// Starts as "a line already carries a serial" and is set to true again in Complete
        /// whenever a serial is written. No shown code sets it back to false.
        /// </summary>
        internal bool HasSerials;

        /// <summary>
        /// constructeur d'un engin de série
        /// </summary>
        /// <param name="type"></param>
        /// <param name="parentEngine"></param>
        public SerialSubEngine(SerialTypeEnum type, IEngineGescom parentEngine)
        {
            SerialType = type;

            _parentEngine = parentEngine;

            DataTable tablem;

            // Only one of these locals is assigned, depending on the runtime type of the parent
            // engine.
            BillingEngine billingEngine = null;
            TransferEngine transferEngine = null;
            InventoryEngine inventoryEngine = null;

            // Billing engines keep their lines in LIGNES. Transfer and inventory engines use
            // LIGNES_D.
            if (_parentEngine is BillingEngine)
            {
                billingEngine = (BillingEngine)_parentEngine;
                tablem = billingEngine.LIGNES;
            }
            else if (_parentEngine is TransferEngine)
            {
                transferEngine = (TransferEngine)_parentEngine;
                tablem = transferEngine.LIGNES_D;
            }
            else if (_parentEngine is InventoryEngine)
            {
                inventoryEngine = (InventoryEngine)_parentEngine;
                tablem = inventoryEngine.LIGNES_D;
            }
            else
                throw new NotImplementedException("Invalid Engine typer");

            // Select with "NUM_SERIE <> ''" returns rows whose serial is non-empty. One such row
            // is enough to make HasSerials true.
            HasSerials = tablem.Select("NUM_SERIE <> ''").Length > 0;
        }
        /// <summary>
        /// type de numéro de série
        /// </summary>
        public SerialTypeEnum Type
        {
            get { return SerialType; }
        }

        /// <summary>
        /// enfin parent
        /// </summary>
        public IEngineGescom ParentEngine
        {
            get { return _parentEngine; }
        }
        /// <summary>
        /// utilisation de numéro de série pour cet enfin
        /// </summary>
        public bool SerialsUsed
        {
            get { return HasSerials; }
        }

        /// <summary>
        /// Fonction de l'engin gescom permettant de s'intéfacer avec les formulaires d'ajout de serials
        /// </summary>
        /// <param name="dr_a"></param>
        /// <param name="articleLabel"></param>
        /// <param name="dr_ad"></param>
        /// <param name="codeDepot"></param>
        /// <param name="isStockAjust"></param>
        /// <param name="existentSerial"></param>
        /// <returns></returns>
        internal List<SerialDescriptor> BuildSerialDescriptors(DataRow dr_a, string articleLabel, DataRow dr_ad, string codeDepot, bool isStockAjust, bool existentSerial)
        {
            #region Cas 1 seul serial

            //un serial non révisable unique
            if (dr_ad.Table.Columns.Contains("NUM_SERIE"))
            {
                //entrée en stock on met à +1 les achats et les v sont automatiquement à +1
                bool sens;
                // First case: the passed row's table has a NUM_SERIE column, so its serial is
                // returned as the single descriptor without any prompt. sens is the direction
                // flag. For a purchase it is true when the rounded quantity is positive; otherwise
                // it is true when the quantity is negative. For example, a sale line with qte -1
                // gives true and one with qte 1 gives false.
                if (_parentEngine is BillingEngine)
                {
                    if (((BillingEngine)_parentEngine).TypeVA == Billing.TypeVAEnum.Purchase)
                        sens = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) > 0;
                    else
                        sens = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) < 0;
                }
                else if (_parentEngine is TransferEngine)
                {
                    TransferEngine temp = (TransferEngine)_parentEngine;
                    // A transfer with both a current and a destination depot always gives true.
                    // With only a current depot the sign test is the purchase one (qty > 0); with
                    // neither depot it is the sale one (qty < 0).
                    if (temp.PIEDS_D["Dep_Cour"].ToString() != "" && temp.PIEDS_D["Dep_Dest"].ToString() != "")
                        sens = true;
                    else if (temp.PIEDS_D["Dep_Cour"].ToString() != "")
                        sens = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) > 0;
                    else
                        sens = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) < 0;
                }
                else if (_parentEngine is InventoryEngine)
                {
                    // Inventory lines always get true here.
                    sens = true;
                }
                else
                    throw new NotImplementedException();

                // Exactly one descriptor comes back in this case. Complete depends on that,
                // because it rejects any result whose count is not one.
                return new List<SerialDescriptor>() { new SerialDescriptor(dr_ad["NUM_SERIE"].ToString(), sens) };
            }

            #endregion

            #region Indexer

            //Options d'affichage dans les sorties ou autres
            int supprSerial = MercatorApi.Api.ValSafeInt(Globals.ParamsMap["TVA_PM"]);

            // typeDoc and comparison stay at 0 and false for transfer and inventory engines, so
            // for them only the parameter value can force simple input.
            int typeDoc = 0;
            bool comparison = false;
            if (_parentEngine is BillingEngine)
            {
                BillingEngine billingEngine = (BillingEngine)_parentEngine;
                typeDoc = billingEngine.Type;
                // comparison is true only when a billing form exists and its active lines editor
                // is the Comparison one.
                comparison = billingEngine.billingForm != null && billingEngine.billingForm.ActiveLinesEditor == BillingFormActiveLinesEditor.Comparison;
            }

            //le pet n'est pas en usage
            bool saisieSimple = supprSerial < 3 || typeDoc == 3 || comparison;

            //commencer une nouvelle entrée ; peut etre en saise automatique mais il faut que le fichier de paramètre 
            //définisse le nombre de numéro par défaut
            string desc = _Divers.Iif_langue(Globals.Langue, "Informations pour l'article : ", "Informations for product : ", "Informations für das Artikel : ") +
                            "\r\n" + articleLabel + " - " + dr_ad["LIB_NUM"].ToString() + "\r\n";

            // Sets how many serials to allow and the entry direction. The direction uses the same
            // sign rules as sens above, except that inventory uses false here where the
            // single-serial case used true.
            int nbreSerials;
            bool sensSaisie;
            if (_parentEngine is BillingEngine)
            {
                BillingEngine temp = (BillingEngine)_parentEngine;
                // The length of the "Qte" entry in the field list becomes nbreSerials, which is
                // passed to AskString as its last argument.
                nbreSerials = temp.billing.FieldListLignes["Qte"].Length;
                if (temp.TypeVA == Billing.TypeVAEnum.Purchase)
                    sensSaisie = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) > 0;
                else
                    sensSaisie = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) < 0;
            }
            else if (_parentEngine is TransferEngine)
            {
                TransferEngine temp = (TransferEngine)_parentEngine;
                string dep_cour = temp.PIEDS_D["Dep_Cour"].ToString();
                string dep_fut = temp.PIEDS_D["Dep_Dest"].ToString();

                // A transfer whose source and destination depots are equal is refused with a Stop
                // message and null, unless the depot equals Globals.DepotXFSerialBegin.
                if (dep_cour == dep_fut && dep_cour != Globals.DepotXFSerialBegin)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le dépôt de départ et d'arrivée sont identique.", "O depot de partida ea eh o mesmo que o depot de chegada.", "Die Anfangs- und Ende-Depot ist das gleiche."));
                    // A null result makes Complete return false.
                    return null;
                }

                nbreSerials = temp.ExtraData.FieldListLignes["Qte"].Length;

                if (dep_cour != "" && dep_fut != "")
                    sensSaisie = true;
                else if (dep_cour != "")
                    sensSaisie = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) > 0;
                else
                    sensSaisie = Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) < 0;
            }
            else if (_parentEngine is InventoryEngine)
            {
                // Inventory always sets sensSaisie to false, so the existence check in simple
                // input never runs for inventory lines.
                nbreSerials = ((InventoryEngine)_parentEngine).DiversData.FieldListLignes["Qte"].Length;
                sensSaisie = false;
            }
            else
                throw new NotImplementedException();

            // Simple input: the user types a single serial into a text prompt, seeded with the
            // line's current NUM_SERIE. A blank or cancelled answer returns null.
            if (saisieSimple)
            {
                string numSerie = Dialogs.AskString(desc, dr_a["NUM_SERIE"].ToString(), true, nbreSerials);

                if (string.IsNullOrEmpty(numSerie))
                    return null;

                // Only parameter values 1 and 2 check that the serial exists, and only when
                // sensSaisie is true. With 1 the user may confirm an unknown serial; with 2 it is
                // refused.
                if (supprSerial == 1 || supprSerial == 2)
                {
                    if (sensSaisie)
                    {
                        string commandD = "Select ComSer_Exist From CommL WHERE Mod=@mod and codeart=@art";

                        // The @art parameter receives the typed serial. Any other way of building
                        // the query than this parameter would bring the typed text into the SQL.
                        DataSet dsm = Api.Zselect(Globals.RepDataValue, commandD, new MercatorSqlParam("mod", dr_ad["mod"], SqlDbType.Char),
                            new MercatorSqlParam("art", numSerie, SqlDbType.Char));
                        // A null DataSet from the query aborts input with null.
                        if (dsm == null) return null;

                        // This reads the first row of the result. When the query returns no row
                        // for the article and serial entered, the serial counts as unknown.
                        bool existentSerial2 = dsm.Tables[0].Rows.Count > 0 && Convert.ToBoolean(dsm.Tables[0].Rows[0]["ComSer_Exist"]);

                        if (!existentSerial2 && supprSerial == 1)
                        {
                            if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Le N° de série saisi n'existe pas", "O numero de serie inserido nao existe", "Die eingegebene Seriennummer existiert nicht")))
                                return null;
                        }
                        if (!existentSerial2 && supprSerial == 2)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le N° de série saisi n'existe pas", "O numero de serie inserido nao existe", "Die eingegebene Seriennummer existiert nicht"));
                            return null;
                        }
                    }
                }

                // The typed serial is returned with the direction from ValidNegative, not with
                // sensSaisie.
                return new List<SerialDescriptor>() { new SerialDescriptor(numSerie, ValidNegative(dr_a)) };
            }

            //le pet est en usage
            string comLibre = "Select IIf(sec1=0,IIf(sec2=0,IIf(sec3=0,IIf(sec4=0,null,sec4),sec3),sec2),sec1) as Sec_Libre FROM (Select IIf(LEN([ComSer_Sec1])=0,0,1) AS sec1, IIf(LEN([ComSer_Sec2])=0,0,1) AS sec2, IIf(LEN([ComSer_Sec3])=0,0,1) AS sec3, IIf(LEN([ComSer_Sec4])=0,0,1) AS sec4 From CommL WHERE Mod=@mod and codeart=@art)";

            // The batch sends two statements. The first finds the first non-empty ComSer_Sec1 to
            // ComSer_Sec4 slot of the article; the second reads serial settings from PRei. Both
            // are given to the dialog in one DataSet.
            string pet_SP = comLibre + " ; Select ";

            SigStock stockSig = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);

            // The serial column is PET_Serial_Sp when the STOCK signature's field list has that
            // name, and PET_Serial_Pnc otherwise.
            if (stockSig.FieldList.ContainsKey("PET_Serial_Sp"))
                pet_SP += "PET_Serial_Sp";
            else
                pet_SP += "PET_Serial_Pnc";

            // The auto-load column suffix follows TypeVAP only for billing stock adjustments: A
            // for Purchase, P for Proforma, V for anything else. For example, a proforma stock
            // adjustment appends ",PET_Serial_AutoLoadP FROM PRei". All other cases use the V
            // column.
            if (isStockAjust && _parentEngine is BillingEngine)
            {
                BillingEngine temp = (BillingEngine)_parentEngine;
                pet_SP += string.Format(",PET_Serial_AutoLoad{0} FROM PRei", temp.TypeVAP == Billing.TypeVAPEnum.Purchase ? "A" : (temp.TypeVAP == Billing.TypeVAPEnum.Proforma ? "P" : "V"));
            }
            else
                pet_SP += ",PET_Serial_AutoLoadV FROM PRei";

            //depuis form signet => debut achat/vente
            string idLigne = "";

            // The line identifier is Cbm_Marq for billing lines and ID for transfer and inventory
            // lines. It is bound as @ser and also passed to the dialog.
            if (_parentEngine is BillingEngine)
                idLigne = dr_a["Cbm_Marq"].ToString();
            else if (_parentEngine is TransferEngine)
                idLigne = dr_a["ID"].ToString();
            else if (_parentEngine is InventoryEngine)
                idLigne = dr_a["ID"].ToString();
            else
                throw new NotImplementedException();


            // Parameters: @mod comes from the article row's mod, @ser is the line id, and @art is
            // codeDepot.
            DataSet dsp = Api.Zselect(Globals.RepDataValue, pet_SP, new MercatorSqlParam("mod", dr_ad["mod"], SqlDbType.Char), new MercatorSqlParam("ser", idLigne, SqlDbType.Char), new MercatorSqlParam("art", codeDepot, SqlDbType.Char));

            if (dsp == null)
                return null;

            // Trailing spaces are trimmed from the first result table before the dialog reads it.
            Api.TrimEndDataTable(dsp.Tables[0]);

            // When PET_Use_Prefs in the third result table is true, stock-adjust mode is turned
            // off before the dialog opens.
            if (Convert.ToBoolean(dsp.Tables[2].Rows[0]["PET_Use_Prefs"]))
                isStockAjust = false;


            // The dialog gets the inverse of ValidNegative as its direction flag. The using block
            // disposes it once its result has been read.
            using (GescomAskSerial winda = new GescomAskSerial(desc, dsp, !ValidNegative(dr_a), dr_a.Table, dr_ad["mod"].ToString(), idLigne, codeDepot, isStockAjust, existentSerial, _parentEngine))
            {
                DialogResult dr = winda.ShowDialog(Globals.ScreenWindow);

                // Null is returned unless the dialog closed with OK and produced a Result whose
                // SerialDescriptors list is not null. The list is returned as the dialog built it,
                // so it may hold more than one serial.
                if (winda.DialogResult != DialogResult.OK || winda.Result == null || winda.Result.SerialDescriptors == null)
                    return null;
                else
                    return winda.Result.SerialDescriptors;
            }

            #endregion
        }

        /// <summary>
        /// Gives the direction flag from the quantity rounded to Globals.N_DEC_Q and SerialType.
        /// Traced: qte -1 with Sale gives true; qte -1 with None gives false; any other Sale gives
        /// false; any other None gives true; Inventory always gives true.
        /// </summary>
        private bool ValidNegative(DataRow dr_a)
        {
            if (Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) == -1)
            {
                if (SerialType == SerialTypeEnum.Sale)
                    return true;
            }

            if (Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) == -1 && (SerialType == SerialTypeEnum.None))
                return false;

            if (SerialType == SerialTypeEnum.Sale)
                return false;

            if (SerialType == SerialTypeEnum.None)
                return true;

            // For Delivery the parent engine is cast to TransferEngine. Both depots set gives
            // true; qte -1 with no current depot gives true; qte -1 with a current depot gives
            // false; any other qte with no current depot gives false; otherwise true.
            if (SerialType == SerialTypeEnum.Delivery)
            {
                TransferEngine temp = (TransferEngine)_parentEngine;
                string dep_cour = temp.PIEDS_D["Dep_Cour"].ToString();
                string dep_fut = temp.PIEDS_D["Dep_Dest"].ToString();

                if (dep_cour != "" && dep_fut != "")
                    return true;

                else if (Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) == -1 && dep_cour == "")
                    return true;
                else if (Math.Round(Convert.ToDouble(dr_a["qte"]), Globals.N_DEC_Q) == -1 && dep_cour != "")
                    return false;
                else if (dep_cour == "")
                    return false;
                else
                    return true;
            }
            if (SerialType == SerialTypeEnum.Inventory)
            {
                return true;
            }

            // Only reached for a SerialType value outside the four handled cases.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Complétage du serial
        /// </summary>
        /// <returns></returns>
        public bool Complete()
        {
            // Complete runs in order: the BeforeComplete handlers; splitting of multi-unit serial
            // lines; the DuringComplete handlers; a serial request for each serial line; the
            // AfterComplete handlers. A Cancel in any of them, or a failed lookup or prompt,
            // returns false. Changes already made to the table are not undone.
            if (CompleteBeforeEV != null)
            {
                CompleteEventArgs e = new CompleteEventArgs();
                CompleteBeforeEV(this, e);

                if (e.Cancel)
                    return false;
            }

            // The quantity column is billingEngine.quantityColumn for billing and "qte" for
            // transfer and inventory.
            string numQte = "Qte";

            DataTable lignes;

            BillingEngine billingEngine = null;
            TransferEngine transferEngine = null;
            InventoryEngine inventoryEngine = null;


            // Fallback depot from the footer Dc_s for billing and inventory. Transfer leaves it
            // null and takes its depot from MainDepot instead.
            string depI;

            if (_parentEngine is BillingEngine)
            {
                billingEngine = (BillingEngine)_parentEngine;
                lignes = billingEngine.LIGNES;
                numQte = billingEngine.quantityColumn;
                depI = billingEngine.PIEDS["Dc_s"].ToString();
            }
            else if (_parentEngine is TransferEngine)
            {
                transferEngine = (TransferEngine)_parentEngine;
                lignes = transferEngine.LIGNES_D;
                numQte = "qte";
                depI = null;
            }
            else if (_parentEngine is InventoryEngine)
            {
                inventoryEngine = (InventoryEngine)_parentEngine;
                lignes = inventoryEngine.LIGNES_D;
                numQte = "qte";
                depI = inventoryEngine.PIEDS_D["Dc_s"].ToString();
            }
            else
                throw new NotImplementedException();


            //contre les articles sur multiple ligne => serials => articles sur une seule ligne
            Dictionary<DataRow, DataRow> insertDico = new Dictionary<DataRow, DataRow>();


            //avec serial initial on duplique la ligne en fonction de la quantité
            foreach (DataRow dr_a in lignes.Select("NUM_SERIE <> ''"))
            {
                //les lignes de forme ne comptent pas
                if (lignes.Columns.Contains("FORME_LIGNE"))
                    if (Convert.ToBoolean(dr_a["FORME_LIGNE"]))
                        continue;

                //on force à zéro les quantités
                dr_a[numQte] = Math.Round(Convert.ToDouble(dr_a[numQte]), 0);

                //une référence à zéro ne compte pas
                if (Math.Round(Convert.ToDouble(dr_a[numQte]), 0) == 0)
                    dr_a["NUM_SERIE"] = "";

                //cas particulier quand la quantité est supérieure à un
                else if (Math.Abs(Math.Round(Convert.ToDouble(dr_a[numQte]), 0)) > 1 && SerialType != SerialTypeEnum.Inventory)
                {
                    //on cumule le nombre
                    int nbre = Convert.ToInt32(Math.Abs(Math.Round(Convert.ToDouble(dr_a[numQte]), 0)));

                    //on force à un sinon les calculs peuvent êtres erronés
                    dr_a[numQte] = Math.Round(Convert.ToDouble(dr_a[numQte]), 0) < 0 ? -1 : 1;

                    //on réalise les copies
                    for (int i = 2; i <= nbre; i++)
                    {
                        // Each serial line with a whole quantity above one (except for inventory)
                        // has already been set to 1 or -1, and one copy per extra unit is made
                        // here with a fresh identifier. For example, qte 3 becomes 1 with two
                        // copies (i = 2 and 3), and -3 becomes -1 with two copies. Math.Round uses
                        // banker's rounding, so 2.5 rounds to 2 and 0.4 rounds to 0; a line that
                        // rounds to 0 loses its serial and is not split.
                        DataRow dr_ad = lignes.NewRow();
                        Api.DataRowMerge(dr_ad, dr_a);
                        if ((_parentEngine is TransferEngine) || (_parentEngine is InventoryEngine))
                            dr_ad["ID"] = Api.Ident();
                        else
                            dr_ad["Cbm_Marq"] = Api.Ident();
                        // The copies are collected rather than inserted at once, because adding
                        // rows to the table while its Select result is being looped over would
                        // change the set being split.
                        insertDico.Add(dr_ad, dr_a);
                    }
                }
            }

            //on ajoute sur le tableau les séries qui ont été découpé
            foreach (KeyValuePair<DataRow, DataRow> row in insertDico)
                lignes.Rows.InsertAt(row.Key, Api.DataRowIndexInDataTable(row.Value));

            // The DuringComplete handlers already see the split rows. A cancel here leaves those
            // rows in the table.
            if (CompleteEV != null)
            {
                CompleteEventArgs e = new CompleteEventArgs();
                CompleteEV(this, e);

                if (e.Cancel)
                    return false;
            }

            SigStock stockSig = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);

            // Serial lines are handled in ascending CBMARQ order, so the original rows and their
            // copies are each asked for in turn.
            foreach (DataRow dr_a in lignes.Select("NUM_SERIE <> ''", "CBMARQ ASC"))
            {
                //les lignes de forme ne comptent pas
                if (lignes.Columns.Contains("FORME_LIGNE"))
                    if (Convert.ToBoolean(dr_a["FORME_LIGNE"]))
                        continue;

                // The article record is read from CommL by module code. The column is "mode" for
                // transfer and inventory lines and "Mod" for billing lines. No article row stops
                // the whole run with false.
                DataSet dsm = Api.Zselect(Globals.RepDataValue, "Select * From CommL WHERE MOD=@mod and codeart=@art", new MercatorSqlParam("mod", dr_a[_parentEngine is TransferEngine || _parentEngine is InventoryEngine ? "mode" : "Mod"], SqlDbType.Char));

                if (dsm == null || dsm.Tables[0].Rows.Count == 0)
                    return false;

                Api.TrimEndDataTable(dsm.Tables[0]);

                string depot;

                // The depot comes from MainDepot on the transfer or inventory engine. Billing uses
                // the line's Dc_s when that column exists and is non-empty, and the footer depot
                // otherwise.
                if (SerialType == SerialTypeEnum.Delivery)
                    depot = transferEngine.MainDepot(dr_a);
                else if (SerialType == SerialTypeEnum.Inventory)
                    depot = inventoryEngine.MainDepot(dr_a);
                else
                    depot = lignes.Columns.Contains("Dc_s") && dr_a["Dc_s"].ToString() != "" ? dr_a["Dc_s"].ToString() : depI;

                // The CommL article row is passed as dr_ad with stock adjustment off and
                // existentSerial on. If that row's table has a NUM_SERIE column, the first case of
                // BuildSerialDescriptors answers without a prompt.
                List<SerialDescriptor> li = BuildSerialDescriptors(dr_a, stockSig.ResolveLocalizedText(dsm.Tables[0].Rows[0], Globals.Langue.ToString()),
                    dsm.Tables[0].Rows[0], depot, false, true);

                // Complete needs exactly one serial per line. A cancelled prompt (null) or a
                // dialog result of any other count stops the run with false, and lines already
                // handled keep their new serials.
                if (li == null || li.Count != 1)
                    return false;

                dr_a["NUM_SERIE"] = li[0].NumSerie;

                // Writing an empty serial does not clear HasSerials; only a non-empty one sets it.
                if (!string.IsNullOrEmpty(dr_a["NUM_SERIE"].ToString()))
                    HasSerials = true;
            }


            // AfterComplete is raised only when every serial line succeeded. Its Cancel changes
            // the return value to false but undoes nothing.
            if (CompleteAfterEV != null)
            {
                CompleteEventArgs e = new CompleteEventArgs();
                CompleteAfterEV(this, e);

                if (e.Cancel)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the existence row the user picks for an article and depot, or null. Null is also
        /// returned when the lookup finds nothing, the browse form returns blank, the query fails,
        /// or it returns no rows.
        /// </summary>
        internal DataRow FindSerialRow(string codeArticle, string codeDepot, string numSerie)
        {
            // Pre-check: xLookUpString reads a NUM_SERIE from EXIST_SERIE_AR for the article,
            // filtered on NUM_EXISTENCE_SERIE equal to the depot. The depot is passed through
            // Api.UnquoteSql because it is put inside a quoted filter string, not bound as a
            // parameter. A blank result skips the browse form.
            if (MercatorController.xFunctions.xLookUpString("EXIST_SERIE_AR", "NUM_SERIE", codeArticle, "NUM_SERIE", string.Format("NUM_EXISTENCE_SERIE = '{0}'", Api.UnquoteSql(codeDepot))).TrimEnd() != "")
            {
                string commandD = "Select NUM_EXISTENCE_SERIE,* From EXIST_SERIE_AR";

                // Opens the EXIST_SERIE_AR browse form with the full table query and a caption
                // naming the article and depot. The value returned from the NUM_EXISTENCE_SERIE
                // column becomes the selection.
                string selection = Globals.MainInstance.ShowSigBrowseForm("EXIST_SERIE_AR", commandD, "", "", "NUM_EXISTENCE_SERIE", "Article : " + codeArticle + " / Dépôt : " + codeDepot);

                if (selection.TrimEnd() != "")
                {
                    // The row is looked up by article, depot and the selection from the browse
                    // form. The numSerie argument and the user id are sent as parameters too,
                    // but the query text does not use them.
                    commandD = "Select NUM_EXISTENCE_SERIE,* From EXIST_SERIE_AR WHERE CodeArt=@art and Dep=@dep AND NUM_EXISTENCE_SERIE=@sel";

                    DataSet dse = Api.Zselect(Globals.RepDataValue, commandD, new MercatorSqlParam("art", codeArticle, SqlDbType.Char),
                        new MercatorSqlParam("dep", codeDepot, SqlDbType.Char),
                        new MercatorSqlParam("sel", selection, SqlDbType.Char),
                        new MercatorSqlParam("ser", numSerie, SqlDbType.Char), new MercatorSqlParam("Util", Globals.SpIdValue));
                    // Both a null DataSet and an empty first table end with null. Otherwise
                    // trailing spaces are trimmed and the first row is returned.
                    if (dse != null)
                        if (dse.Tables[0].Rows.Count > 0)
                        {
                            Api.TrimEndDataTable(dse.Tables[0]);
                            return dse.Tables[0].Rows[0];
                        }
                }
            }

            return null;
        }

    }
}
