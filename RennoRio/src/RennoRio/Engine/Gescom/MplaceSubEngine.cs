using MercatorApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using typectx = RennoRio.Engine.Gescom.MplaceSubEngine.MplaceTypeEnumVADI;

using RennoRio;

namespace RennoRio.Engine.Gescom {
    /// <summary>
    /// Engine de gestion du mode multiple place (à créer impérativement à l'intérieur des engines concernés)
    /// Utilisé dans le BillingEngine, TransferEngine et InventoryEngine pour affecter les ligne à des depots en mode gestion multiplace
    /// Le MplaceSubEngine.Type est spécifié à la creation en fonction du type de document. A la création le MplaceSubEngine est initialisé avec
    /// la Source de donnée (Billing.LIGNES, Transfer.LIGNES_D ou Inventory.LIGNES_D); la methode ReplaceInsert filtre ensuite les lignes sur les articles et les quantités
    /// et réécrit dans DOCTMP uniquement les lignes concernées par le MplaceSubEngine.Type
    /// </summary>
    public class MplaceSubEngine {
        /// <summary>
        /// This engine may be initialized in V Type and A Type to manage respectively Sale Doc or Return Doc or must be initialized to void on Inventory
        /// </summary>
        public enum MplaceTypeEnumVADI {
            /// <summary>
            /// Sale Doc
            /// </summary>
            V,
            /// <summary>
            /// Return Doc
            /// </summary>
            A, 
            /// <summary>
            /// Transfer Doc
            /// </summary>
            D,
            /// <summary>
            /// None
            /// </summary>
            I
        };
        /// <summary>
        /// This engine may be initialized in V Type and A Type to manage respectively Sale Doc or Return Doc or must be initialized to void on Inventory
        /// </summary>
        public enum MplaceTypeEnumVAPDI {
            /// <summary>
            /// Sale Doc
            /// </summary>
            V, 
            /// <summary>
            /// Return Doc
            /// </summary>
            A, 
            /// <summary>
            /// Preparation Doc
            /// </summary>
            P,
            /// <summary>
            /// Transfer Doc
            /// </summary>
            D,
            /// <summary>
            /// None
            /// </summary>
            I
        };
        /// <summary>
        /// This engine may be initialized in V Type and A Type to manage respectively Sale Doc or Return Doc or must be initialized to void on Inventory
        /// </summary>
        public MplaceTypeEnumVADI TypeVADI { get { return typeVadi; } }
        /// <summary>
        /// This engine may be initialized in V Type and A Type to manage respectively Sale Doc or Return Doc or must be initialized to void on Inventory
        /// </summary>
        public MplaceTypeEnumVAPDI TypeVAPDI { get { return typeVapdi; } }
        /// <summary>
        /// The Parent Gescom Engine may be a Billing Engine, a Transfert Engine or a Inventory Engine
        /// </summary>
        public IEngineGescom ParentEngine { get { return parentGescomEngine; } }
        /// <summary>
        /// Return True if a Mplace is setted in the Billing or Transfert lines
        /// </summary>
        public bool MplacesUsed { get { return mplacesUsed; } }
        internal MplaceTypeEnumVAPDI typeVapdi;
        internal MplaceTypeEnumVADI typeVadi;
        private IEngineGescom parentGescomEngine;
        internal bool mplacesUsed=false;
        /// <summary>
        /// Initialize a new MultipleUnivertalPlace Engine to manage Multiple Universal Place from a given Source;
        /// may be used in Billing, Transfert or Inventory, the DOCTMP content being replaced by the ReplaceInsert method
        /// </summary>
        /// <param name="type">V : Accepted Quantity over 0 in a Sale Doc, A : Accepted Quantity under 0 in a Return Doc, D : Transfer Doc</param>
        /// <param name="parentEngine">The Parent Gescom Engine may be a Billing Engine, a Transfert Engine or a Inventory Engine</param>
        public MplaceSubEngine(MplaceTypeEnumVADI type, IEngineGescom parentEngine) {
            // The VAPDI value is found by matching the member name, so every VADI member needs a
            // VAPDI member of the same name or Enum.Parse throws; a billing parent whose TypeVAP
            // is P then overrides the result to P.
            this.typeVadi = type; typeVapdi = (MplaceTypeEnumVAPDI)Enum.Parse(typeof(MplaceTypeEnumVAPDI), typeVadi.ToString());
            if (parentEngine is BillingEngine && ((BillingEngine)parentEngine).TypeVAP == Billing.TypeVAPEnum.Proforma) typeVapdi = MplaceTypeEnumVAPDI.P;
            this.parentGescomEngine = parentEngine;
            var LignesSource = default(DataTable); BillingEngine be=null; TransferEngine te=null;InventoryEngine ie=null;
            if (parentGescomEngine is BillingEngine) {
                be=(BillingEngine)parentGescomEngine;
                LignesSource=be.LIGNES;
                // A row counts as using a place only when id_mplace is a non-empty string; the
                // inventory branch never sets mplacesUsed, so it stays false there.
                mplacesUsed=LignesSource.Select("id_mplace<>''").Length != 0;
            } else if (parentGescomEngine is TransferEngine) {
                te=(TransferEngine)parentGescomEngine;
                LignesSource=te.LIGNES_D;
                // Transfer lines carry a source and a destination place, and either one being set
                // is enough to mark places as used.
                mplacesUsed = LignesSource.Select("(id_mplace1<>'') or (id_mplace2<>'')").Length != 0;
            }
            else if(parentGescomEngine is InventoryEngine) {
                ie=(InventoryEngine)parentGescomEngine;
                LignesSource=ie.LIGNES_D;
            }
            else throw new NotImplementedException("MplaceSubEngine only for BillingEngine or TransferEngine or InventoryEngine !");
        }

        /// <summary>
        /// Moves this workstation's place rows of DOCTMP from ident1 to ident2; equal idents do
        /// nothing and count as success.
        /// </summary>
        internal bool UpdateDocTmpIdent(string ident1, string ident2, SqlConnection sql_conn, SqlTransaction sql_tran) {
            if (ident2 == ident1) return true;
            using (var sql_cmd = new SqlCommand("update DOCTMP set ident_doc=@ident2 where (ident_doc=@ident1) and (id_sql=@sql_id) and (id_mplace is not null)")) {
                if (sql_conn != null) sql_cmd.Connection = sql_conn;
                if (sql_tran != null) sql_cmd.Transaction = sql_tran;
                sql_cmd.Parameters.AddWithValue("@ident1", ident1).SqlDbType=SqlDbType.Char;
                sql_cmd.Parameters.AddWithValue("@ident2", ident2).SqlDbType=SqlDbType.Char;
                sql_cmd.Parameters.AddWithValue("@sql_id", Globals.SessionIdValue).SqlDbType=SqlDbType.Char;
                // Without a connection the command runs on the global connection; the transaction
                // is only attached when it is passed in.
                if (sql_conn==null) return MercatorApi.Api.SqlExec(Globals.GetSqlConnection(), sql_cmd);
                else return (MercatorApi.Api.SqlExec(sql_cmd));
            }
        }

        /// <summary>
        /// Replaces the multiple place rows of DOCTMP for the current document by the quantities summed per article, depot and mplace
        /// </summary>
        /// <param name="ComponentSourceDataTable">Lines whose quantities are added</param>
        /// <param name="ComponentSourceElement">Depot used for the lines of ComponentSourceDataTable that have none</param>
        /// <param name="ComponentSourceDataTable2">Optional lines whose quantities are deducted or added depending on the type</param>
        /// <param name="ComponentSourceElement2">Depot used for the lines of ComponentSourceDataTable2 that have none</param>
        /// <param name="QuantityCount">Compared to the WARNING_Q parameters; 3 writes the ordered quantity columns for sale and return docs</param>
        /// <param name="DefaultFilter">Compared to the WARNING_Q parameters to decide whether ComponentSourceDataTable2 is used</param>
        /// <param name="sql_conn">Optional connection, used together with sql_tran</param>
        /// <param name="sql_tran">Optional transaction, used together with sql_conn</param>
        internal void ReplaceInsert(DataTable ComponentSourceDataTable, string ComponentSourceElement, DataTable ComponentSourceDataTable2, string ComponentSourceElement2, int QuantityCount, int DefaultFilter, MercatorApi.MercatorSqlConnection sql_conn = null,SqlTransaction sql_tran=null) {
            // Past the WARNING_Q threshold for its type nothing is written and DOCTMP is left
            // untouched; transfer documents use a fixed limit of 2 instead of a parameter.
            if (TypeVAPDI==MplaceTypeEnumVAPDI.V && QuantityCount>MercatorApi.Api.ValSafeInt(Globals.Params["WARNING_Q"])) return;
            if (TypeVAPDI==MplaceTypeEnumVAPDI.A && QuantityCount > MercatorApi.Api.ValSafeInt(Globals.Params["WARNING_QA"])) return;
            if (TypeVAPDI==MplaceTypeEnumVAPDI.P && QuantityCount > MercatorApi.Api.ValSafeInt(Globals.Params["WARNING_QP"])) return;
            if (TypeVAPDI==MplaceTypeEnumVAPDI.D && QuantityCount > 2) return;

            // Quantities are compared after rounding to N_DEC_Q decimals, so a value such as
            // 0.0004 with 3 decimals counts as zero and is skipped.
            int DecimalValue = Globals.N_DEC_Q;
            Dictionary<string, double> Components = new Dictionary<string, double>();
            foreach (DataRow rw in ComponentSourceDataTable.Rows) {
                var qty=Convert.ToDouble(rw["q"]);
                var id_article=rw[(TypeVADI==typectx.D)?"id_art":"id_article"].ToString();
                if(id_article=="") continue;
                // For transfers the place comes from the side that holds stock: id_mplace1 for a
                // positive quantity from depot1, id_mplace2 for a negative quantity when only
                // depot2 is set.
                string id_mplace = null; if (TypeVADI!=typectx.D) id_mplace=rw["id_mplace"].ToString(); else if(TypeVADI==typectx.D && rw["id_depot1"].ToString()!="" && Math.Round(qty,DecimalValue)>0) id_mplace=rw["id_mplace1"].ToString(); else if(TypeVADI==typectx.D && rw["id_depot1"].ToString()=="" && rw["id_depot2"].ToString()!="" && Math.Round(qty, DecimalValue)<0) id_mplace=rw["id_mplace2"].ToString();
                if (string.IsNullOrEmpty(id_mplace)) continue;
                if(TypeVADI==typectx.D && rw["id_depot1"].ToString()!="" && Math.Round(qty, DecimalValue)<=0) continue;
                if(TypeVADI==typectx.D && rw["id_depot1"].ToString()=="" && rw["id_depot2"].ToString()!="" && Math.Round(qty, DecimalValue)>=0) continue;
                // Sale documents keep only positive quantities and return documents only negative
                // ones; lines of the other sign are ignored.
                if ((TypeVADI==typectx.V) && Math.Round(qty, DecimalValue)<=0) continue;
                if (TypeVADI==typectx.A && Math.Round(qty, DecimalValue)>=0) continue;
                string id_depot = null;
                if (TypeVADI==typectx.D && (rw["id_depot1"].ToString()=="" && rw["id_depot2"].ToString()!="")) id_depot=rw["id_depot2"].ToString();
                else if (TypeVADI==typectx.D && rw["id_depot1"].ToString()!="") id_depot=rw["id_depot1"].ToString();
                else if ((TypeVADI==typectx.V || TypeVADI==typectx.A) && ComponentSourceDataTable.Columns.Contains("id_depot") && rw["id_depot"].ToString()!="") id_depot=rw["id_depot"].ToString();
                else if (TypeVADI==typectx.V || TypeVADI==typectx.A) id_depot=ComponentSourceElement;
                else continue;
                // Each part of the key is padded to 10 characters and cut back out by position
                // when the rows are written, so ids longer than 10 characters would shift the
                // fields; for example "A1", "D2", "M3" give a 30-character key.
                string ComponentKey = id_article.PadRight(10) + id_depot.PadRight(10) + id_mplace.PadRight(10);
                // The first table always adds the absolute quantity, so a return line of -5
                // contributes +5.
                if (Components.ContainsKey(ComponentKey)) Components[ComponentKey] += Math.Abs(qty); else Components.Add(ComponentKey, Math.Abs(qty));
            }

            if (!(ComponentSourceDataTable2 is null)) {
                bool SendMode3=true;
                // DefaultFilter over the warning threshold drops the second table entirely while
                // keeping the totals of the first.
                if (TypeVADI==typectx.V && DefaultFilter>MercatorApi.Api.ValSafeInt(Globals.Params["WARNING_Q"])) SendMode3=false;
                if (TypeVADI==typectx.A && DefaultFilter>MercatorApi.Api.ValSafeInt(Globals.Params["WARNING_QA"])) SendMode3=false;

                if (SendMode3 && !(ComponentSourceDataTable2 is null)) {
                    foreach (DataRow rw in ComponentSourceDataTable2.Rows) {
                        var qty=Convert.ToDouble(rw["q"]);
                        var id_article=rw[(TypeVADI==typectx.D)?"id_art":"id_article"].ToString();
                        if(id_article=="") continue;
                        string id_mplace = null; if (TypeVADI!=typectx.D) id_mplace=rw["id_mplace"].ToString(); else if(TypeVADI==typectx.D && rw["id_depot1"].ToString()!="" && Math.Round(qty,DecimalValue)>0) id_mplace=rw["id_mplace1"].ToString(); else if(TypeVADI==typectx.D && rw["id_depot1"].ToString()=="" && rw["id_depot2"].ToString()!="" && Math.Round(qty, DecimalValue)<0) id_mplace=rw["id_mplace2"].ToString();
                        if (string.IsNullOrEmpty(id_mplace)) continue;
                        if(TypeVADI==typectx.D && rw["id_depot1"].ToString()!="" && Math.Round(qty, DecimalValue)<=0) continue;
                        if(TypeVADI==typectx.D && rw["id_depot1"].ToString()=="" && rw["id_depot2"].ToString()!="" && Math.Round(qty, DecimalValue)>=0) continue;
                        if ((TypeVADI==typectx.V) && Math.Round(qty, DecimalValue)<=0) continue;
                        if (TypeVADI==typectx.A && Math.Round(qty, DecimalValue)>=0) continue;
                        string id_depot = null;
                        if (TypeVADI==typectx.D && (rw["id_depot1"].ToString()=="" && rw["id_depot2"].ToString()!="")) id_depot=rw["id_depot2"].ToString();
                        else if (TypeVADI==typectx.D && rw["id_depot1"].ToString()!="") id_depot=rw["id_depot1"].ToString();
                        else if ((TypeVADI==typectx.V || TypeVADI==typectx.A) && ComponentSourceDataTable2.Columns.Contains("id_depot") && rw["id_depot"].ToString()!="") id_depot=rw["id_depot"].ToString();
                        else if (TypeVADI==typectx.V || TypeVADI==typectx.A) id_depot=ComponentSourceElement2;
                        else continue;
                        string ComponentKey2 = id_article.PadRight(10) + id_depot.PadRight(10) + id_mplace.PadRight(10);
                        // For sales, and for transfers leaving depot1, second-table quantities are
                        // subtracted; return quantities, already negative, are added as they are,
                        // so a -2 line offsets +5 to 3.
                        if (TypeVADI==typectx.V) qty=-qty;
                        else if(TypeVADI==typectx.D && rw["id_depot1"].ToString()!="") qty=-qty;
                        if (Components.ContainsKey(ComponentKey2)) Components[ComponentKey2] += qty; else Components.Add(ComponentKey2, qty);
                    }
                }
            }

            StringBuilder sb = new StringBuilder();
            // The delete and all inserts go into one batch, so this workstation's place rows for
            // the document are fully replaced each time.
            sb.AppendLine("delete from DOCTMP where (ident_doc=@ident) and (id_sql=@sql_id) and (id_mplace is not null)");
            foreach (KeyValuePair<string, double> Component in Components) {
                // Totals that round to zero get no row; a document whose lines cancel out just
                // ends up with its place rows deleted.
                if (Math.Round(Component.Value, DecimalValue)==0) continue;
                // QuantityCount 3 writes to the ordered-quantity column, customer for sales and
                // supplier for returns; every other case writes to q_tmp.
                if (TypeVADI==typectx.V && QuantityCount==3)
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "insert into DOCTMP (id_art,id_depot,id_mplace,q_comm_cli_tmp,id_sql,ident_doc) values ('{0}','{1}','{2}',{3},@sql_id,@ident) \r\n",
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(0,10)),
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(10,10)),
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(20,10)),
                            Component.Value);
                else if (TypeVADI==typectx.A && QuantityCount == 3)
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "insert into DOCTMP (id_art,id_depot,id_mplace,q_comm_fou_tmp,id_sql,ident_doc) values ('{0}','{1}','{2}',{3},@sql_id,@ident) \r\n",
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(0,10)),
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(10,10)),
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(20,10)),
                            Component.Value);
                else
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "insert into DOCTMP (id_art,id_depot,id_mplace,q_tmp,id_sql,ident_doc) values ('{0}','{1}','{2}',{3},@sql_id,@ident) \r\n",
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(0,10)),
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(10,10)),
                        MercatorApi.Api.UnquoteSql(Component.Key.Substring(20,10)),
                            Component.Value);
            }
            using (var sql_cmd = new SqlCommand(sb.ToString())) {
                sql_cmd.Parameters.AddWithValue("@ident", parentGescomEngine.DocLockIdent).SqlDbType=SqlDbType.Char;
                sql_cmd.Parameters.AddWithValue("@sql_id", Globals.SessionIdValue).SqlDbType=SqlDbType.Char;
                // The transaction is used only when both the connection and the transaction are
                // given; otherwise the batch runs outside it on the global connection.
                if (sql_conn!=null && sql_tran!=null)
                {
                    sql_cmd.Connection=sql_conn.Connection;
                    sql_cmd.Transaction=sql_tran;
                    MercatorApi.Api.SqlExec(sql_cmd);
                }
                else
                {
                    MercatorApi.Api.SqlExec(Globals.GetSqlConnection(), sql_cmd);
                }
            }
        }
    }
}
