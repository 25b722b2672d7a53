/*
 * Opens an inventory document for editing or viewing, or gates the creation of a new one. InitNew
 * checks a version number and an options flag before calling Create. OpenDocument checks the
 * caller's rights, loads header, lines and sequence rows in one batched query, and shapes them
 * into the engine's working data set. It then merges any origin lines held as XML on the header,
 * builds the header binding list and a copy of the lines, and writes a docpass_lock row before
 * calling Reload. Each refusal returns an engine carrying a message or last error rather than
 * null, so callers inspect the result.
 */
namespace RennoRio.Engine.Gescom
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Data;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Data.SqlClient;

    using RennoRio;
    using MercatorApi;
    using RennoRio.Interfaces;

    public partial class InventoryEngine : IEngineGescom, IEngine, IDisposable
    {
        /// <summary>
        /// Returns an engine holding only a message when the version number is under 830 or the
        /// options string lacks the inventory flag; Create is reached only when both checks pass,
        /// always with the Other context.
        /// </summary>
        static public InventoryEngine InitNew(int type)
        {
            if (Globals.VersionNumber < 830)
            {
                InventoryEngine E = new InventoryEngine(false, ContextEnum.Other);
                E.SetMessage(AppLocalStrings.msgInitInventory9);
                return E;
            }
            else if (Globals.OptionsValue.Contains("###S_INVENTORY###") == false)
            {
                InventoryEngine E = new InventoryEngine(false, ContextEnum.Other);
                E.SetMessage(AppLocalStrings.msgInitInventory8);
                return E;

            }
            else
            {
                return Create(type, ContextEnum.Other);
            }
        }

        internal static InventoryEngine OpenDocument(int type, string docIdent, long user, bool readOnly, ContextEnum context)
        {
            InventoryEngine Inv = new InventoryEngine(false, context);
            if (Inv.DiversData == null || Inv.DiversData.firstLabel == null || Inv.DiversData.secondLabel == null)
            {
                Inv.SetMessage(AppLocalStrings.msgInitInventory1);
                return Inv;
            }
            if (type < 0 || type > 1)
            {
                Inv.SetMessage(AppLocalStrings.msgInternalError3);
                return Inv;
            }

            // Either the general prohibition flag or the one for this type, e.g.
            // r_interdit_inventaire1 when type is 1, is enough to refuse.
            if (Convert.ToBoolean(Globals.CurrentUser["r_interdit_inventaire"]) || Convert.ToBoolean(Globals.CurrentUser["r_interdit_inventaire" + type.ToString()]))
            {
                Inv.SetMessage(_Divers.Iif_langue(Globals.Langue, AppLocalStrings.msgInResetSales2, AppLocalStrings2.msgInResetSales2, AppLocalStrings3.msgInResetSales2));
                return Inv;
            }

            // AppendLine returns the same builder, so sb, sb1 and sbp all refer to sbquery; the
            // four SELECTs go out as one batch and come back as tables 0 to 3 in this order.
            StringBuilder sbquery = new StringBuilder();
            StringBuilder sb = sbquery.AppendLine("select " + Globals.EngineDiverseInstance.FieldsListPiedsForSelectRtrim + Resources2.StringTable.GetString(282743));
            sbquery.AppendLine("select " + Globals.EngineDiverseInstance.FieldsListLignesForSelectRtrim + Resources2.StringTable.GetString(282997));
            StringBuilder sb1 = sbquery.AppendLine("select " + Globals.HelperInstance[TableName.SEQUENC.ToString()] + Resources2.StringTable.GetString(283587));
            // An empty user domain is compared with the literal '' and no parameter is referenced;
            // otherwise @domaine carries the value.
            StringBuilder sbp = sbquery.AppendLine(@"
select 
	top 1 sroot.sequenc 
from 
	sequenc sroot 
where 
	sroot.[Code_de _travail] = ''
and
	sroot.domaine = " +
   (Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() == "" ? "''" : "@domaine") + @"
");

            // StringBuilder.Replace changes every occurrence of a marker, so when this block has
            // replaced --STOCKS--, the STK3 block below finds nothing left to replace and this one
            // wins.
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58306)))
            {
                if (Inv.DiversData.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(58315)))
                {
                    sbquery.Replace("--STOCKS--", Resources2.StringTable.GetString(284328));
                    sbquery.Replace("--DEPOTS_SELECT--", " ,magasins.depot");
                }
            }

            if (Globals.OptionsValue.Contains("###S_INVENTORY_STK3###"))
            {
                if (Inv.DiversData.FieldListLignes.ContainsKey("stock_l2"))
                {
                    sbquery.Replace("--STOCKS--", ",stock_l2 = coalesce(ISNULL(stf_d_q_ld_3.mag_quantite,0),'') ");
                    System.Text.StringBuilder xU5 = sbquery.Replace("--DEPOTS_SELECT--", " ,magasins.depot");
                }
            }

            // The valuation option adds PR_actuel and PUMP_ws as floats, with 0 in place of nulls.
            if (Globals.OptionsValue.Contains("###S_AVOIRVALO###"))
            {
                sbquery.Replace("--CMUPMP--", ",PR_actuel = coalesce(cast(ISNULL(LIGNES.PR_actuel,0) as float),'') ,PUMP_ws= coalesce(CAST(ISNULL(LIGNES.PUMP_ws,0) as float),'') ");
            }

            if (Globals.ParamsMap[Resources2.StringTable.GetString(2608)] != Resources2.StringTable.GetString(2627))
            {
                sbquery.Replace("--TRAN_SCRIPT--", "--TRAN_SCRITPT_2--");
            }

            // @domaine is passed even when the query text uses '' instead, and @docident is typed
            // as Char.
            DataSet XDataSet = Api.Zselect(Globals.RepDataValue, sbquery.ToString(),
                new MercatorSqlParam("context", type),
                new MercatorSqlParam("docident", docIdent, SqlDbType.Char),
                new MercatorSqlParam("user", user),
                new MercatorSqlParam("domaine", Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString())
                );

            // A null data set means the query failed and the API's last error is kept; an empty
            // header table means no header row matched, which gives a localized message.
            if (XDataSet == null)
            {
                Inv.lastError = Api.GetLastError();
                return Inv;
            }
            else if (XDataSet.Tables[0].Rows.Count == 0)
            {
                Inv.SetMessage(Api.Iif_langue(Globals.Langue, 10));
                return Inv;
            }
            else
            {
                // Tables are renamed by position so later code can reach them by TableName; this
                // relies on the batch order above.
                Api.TrimEndDataSet(XDataSet);
                XDataSet.Tables[0].TableName = TableName.PIEDS_D.ToString();
                XDataSet.Tables[1].TableName = TableName.LIGNES_D.ToString();
                XDataSet.Tables[2].TableName = TableName.SEQUENC.ToString();
                XDataSet.Tables[3].TableName = TableName.SOURCE_PIED.ToString();

                Inv.WorkingDataSet = XDataSet;


                // Without a sequence row, the message embeds the type, e.g.
                // esocW1_1_Sequence_inexistante for type 1.
                if (XDataSet.Tables[TableName.SEQUENC.ToString()].Rows.Count == 0)
                {
                    Inv.SetMessage("esocW1_" + type + "_Sequence_inexistante");
                    return Inv;
                }
                // The user's inventory level must reach the sequence's level; e.g. a user at 2 is
                // refused by a sequence at 3.
                if (Convert.ToInt32(Globals.CurrentUser["r_inventaire"]) < Convert.ToInt32(Inv.SEQUENC["r_inventaire"]))
                {
                    Inv.SetMessage(_Divers.Iif_langue(Globals.Langue, AppLocalStrings.msgInResetSales2, AppLocalStrings2.msgInResetSales2, AppLocalStrings3.msgInResetSales2));
                    return Inv;
                }
                Inv.WorkingDataSet = XDataSet;


                // The header ident is kept in userName before its column is removed from the
                // working table.
                Inv.userName = Inv.PIEDS_D["ident"].ToString();
                Inv.PIEDS_D.Table.Columns.Remove("ident");
                XDataSet.Tables[TableName.PIEDS_D.ToString()].Columns.Remove(Resources2.StringTable.GetString(285107));

                // Code reading the header after this point must use SourceIdent, not
                // mag_num_origine.
                XDataSet.Tables[TableName.PIEDS_D.ToString()].Columns["mag_num_origine"].ColumnName = "SourceIdent";

                // The user's domain string is searched for the header's souche followed by a
                // space: "A B " accepts souche B, while "A B" does not, since "B " is not found.
                if (Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() != "")
                {
                    if (!Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString().Contains(XDataSet.Tables[TableName.PIEDS_D.ToString()].Rows[0]["souche"].ToString() + " "))
                    {
                        Inv.SetMessage(_Divers.Iif_langue(Globals.Langue, AppLocalStrings.msgInitInventory6, AppLocalStrings2.msgInitInventory6, AppLocalStrings3.msgInitInventory6));
                        return Inv;
                    }
                }
            }

            #region Convert Grid and Order Datatables
            // Only lines already in the document get salq copied here; origin lines merged below
            // keep what DataRowMerge puts in mag_format_modif.
            foreach (DataRow tr in Inv.LIGNES_D.Rows)
            {
                tr["mag_format_modif"] = tr["salq"];
            }
            #endregion


            #region Reach the origin lines
            // The header's mag_format_modif can carry origin lines as XML; it is cleared after
            // parsing so the header no longer holds that XML.
            if (XDataSet.Tables[TableName.PIEDS_D.ToString()].Rows[0]["mag_format_modif"].ToString() != "")
            {
                DataSet BInfoLignesDataSet = Api.DataSetFromXmlString(XDataSet.Tables[TableName.PIEDS_D.ToString()].Rows[0]["mag_format_modif"].ToString());
                XDataSet.Tables[TableName.PIEDS_D.ToString()].Rows[0]["mag_format_modif"] = "";
                if (BInfoLignesDataSet != null)
                {
                    // Onlynew records whether the document had no lines before merging; sorting by
                    // fold_id desc is only done when merged rows join existing ones.
                    bool Onlynew = XDataSet.Tables[TableName.LIGNES_D.ToString()].Rows.Count == 0;

                    if (Globals.ParamsMap[Resources2.StringTable.GetString(2608)] != Resources2.StringTable.GetString(2627))
                    {
                        // Select returns an array, so removing rows while looping over it does not
                        // disturb the loop; under this parameter, origin rows with salq 0 are
                        // dropped.
                        foreach (DataRow tr in BInfoLignesDataSet.Tables[0].Select("salq=0"))
                        {
                            BInfoLignesDataSet.Tables[0].Rows.Remove(tr);
                        }
                    }

                    foreach (DataRow tr in BInfoLignesDataSet.Tables[0].Rows)
                    {
                        // Each origin row goes into a fresh row of the lines table, reset first
                        // and then merged, so the row has the lines table's columns whatever the
                        // origin holds.
                        DataRow new_i = XDataSet.Tables[TableName.LIGNES_D.ToString()].NewRow();
                        Api.DataRowResetContent(new_i);
                        Api.DataRowMerge(new_i, tr);
                        XDataSet.Tables[TableName.LIGNES_D.ToString()].Rows.Add(new_i);
                    }

                    if (!Onlynew)
                    {
                        Api.DataTableSort(XDataSet.Tables[TableName.LIGNES_D.ToString()], "fold_id desc");
                    }
                }
            }
            #endregion

            // Tables 0 and 1 are the header and lines tables renamed above.
            InitializeTables(Inv, XDataSet.Tables[0], XDataSet.Tables[1]);

            #region Update docPassLock for multiuser management and Exit if immposible
            // Locking is only tried for a writable open, and is dropped when the user has
            // r_extinvsto, has a level below the sequence's r_io_stock, or when any line's
            // dispo_livrable is not 1; in that last case a desktop session also sees a stop
            // dialog.
            bool lockDoc = !readOnly;
            if (lockDoc)
            {
                if (Convert.ToBoolean(Globals.CurrentUser["r_extinvsto"]) || Convert.ToInt32(Globals.CurrentUser["r_inventaire"]) < Convert.ToInt32(Inv.SEQUENC["r_io_stock"]))
                {
                    lockDoc = false;
                }
            }
            if (lockDoc)
            {
                if (XDataSet.Tables[TableName.LIGNES_D.ToString()].Select("dispo_livrable <> 1").Length > 0)
                {
                    lockDoc = false;
                    if (!Api.IsWeb)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, AppLocalStrings.msginitOperation4, AppLocalStrings2.msginitOperation4, AppLocalStrings3.msginitOperation4));
                    }
                }
            }
            if (lockDoc)
            {
                // The script refreshes this document's lock row, or inserts one, with empkey set
                // to the session id and an expiration offset from the server time.
                string fUpdateDocLocked = string.Format(@"
						if exists(select top 1 * from sys.objects where type = 'U' and name = 'docpass_lock') and exists(select top 1 * from docpass_lock where idDoc=@docident)
							update [docpass_lock] set expiration=getdate()+0.083333, empkey=@user where idDoc=@docident
						else
							insert into [docpass_lock] (foldId, expiration, empkey, idDoc) values (90,getdate()+0.083333,@user,@docident)
", string.Concat(Globals.DatabaseNameValue, "_pseudotrans"));

                using (SqlCommand cmd = new SqlCommand(fUpdateDocLocked))
                {
                    cmd.Parameters.AddWithValue("@docident", Inv.DocLockIdent).SqlDbType = SqlDbType.Char;
                    SqlParameter uuser = cmd.Parameters.AddWithValue("@user", Globals.SpIdValue);
                    bool IsWeb = Api.IsWeb;
                    // Api.IsWeb is forced to true for the SqlExec call only, and its previous
                    // value is restored afterward.
                    Api.IsWeb = true;
                    // A failed write cancels the lock; an error containing msgInControl1 sets
                    // LockConflict so the caller can tell it apart from other failures.
                    if (Api.SqlExec(Globals.RepDataValue, cmd) == false)
                    {
                        lockDoc = false;
                        if (Api.GetLastError().Contains(AppLocalStrings.msgInControl1))
                        {
                            Inv.LockConflict = true;
                        }
                    }
                    Api.IsWeb = IsWeb;
                }
                Inv.IsDocLocked = true;
            }
            // Reload receives lockDoc, which is false after any refusal above or a failed write.
            Inv.Reload(lockDoc);
            #endregion
            return Inv;
        }

        #region BindingList
        /// <summary>
        /// Acts only on additions: the added row is taken to be the last item, and its table loses
        /// the NewPUHP column if it has one.
        /// </summary>
        private static void OnListChanged(Object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                BindingList<DataRow> list = (BindingList<DataRow>)sender;
                if (list[list.Count - 1].Table.Columns.Contains("NewPUHP"))
                {
                    list[list.Count - 1].Table.Columns.Remove(list[list.Count - 1].Table.Columns["NewPUHP"]);
                }
            }
        }
        #endregion BindingList

        /// <summary>
        /// The handler is attached before Add so it sees the header row being added. That row comes
        /// from a copy of source, so NewPUHP is removed from the copy and source keeps it. The
        /// lines are copied too, so edits to LineItemsCopy do not reach the working data set.
        /// </summary>
        internal static void InitializeTables(InventoryEngine engine, DataTable source, DataTable details)
        {
            engine.HeaderBindingList = new BindingList<DataRow>();
            engine.HeaderBindingList.ListChanged += new System.ComponentModel.ListChangedEventHandler(OnListChanged);
            engine.HeaderBindingList.Add(source.Copy().Rows[0]);
            engine.LineItemsCopy = details.Copy();
        }
    }
}
