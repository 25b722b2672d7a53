/*
 * Exposes the billing document held in one DataSet as single rows, tables and scalar values,
 * returning null, zero or an empty string whenever the dataset, table, column row or form they
 * need is absent. Most scalar getters read a column of PIEDS, the first row of a table whose name
 * ends with the TypeVA enum name, so they depend on WorkingData being assigned and on typeVa.
 * WorkingData's setter hooks OnRowDeleted onto the RowDeleted event of selected tables, and
 * OnRowDeleted sets IsEditable, which IsModified checks before it scans row states. ReadOnly can
 * only move from writable to read-only while no form is attached, and for a new document it also
 * runs a SQL command keyed by DocLockIdent and the session id. The three events use lock-free
 * compare-exchange loops for subscription, and RaiseChanged and RaiseAfterAppendLine invoke their
 * handler lists.
 */
namespace RennoRio.Engine.Gescom
{
    using RennoRio.Forms.Billing;
    using RennoRio.Interfaces;
    using RennoRio.Sig;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Deleted rows are in neither the Added nor the Modified state, so IsModified's row scan
        /// would miss them; setting IsEditable here makes IsModified report true after any deletion
        /// in a hooked table.
        /// </summary>
        private void OnRowDeleted(object sender, DataRowChangeEventArgs e)
        {
            this.IsEditable = true;
        }

        /// <summary>
        /// Invokes the Changed handlers with empty EventArgs, and does nothing when no handler is
        /// subscribed.
        /// </summary>
        internal void RaiseChanged()
        {
            if (this.changedHandler != null)
            {
                this.changedHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Wraps the appended line row in AfterAppendLineEventArgs for the subscribers, and does
        /// nothing when none are subscribed.
        /// </summary>
        internal void RaiseAfterAppendLine(DataRow row)
        {
            if (this.afterAppendLineHandler != null)
            {
                this.afterAppendLineHandler(this, new AfterAppendLineEventArgs(row));
            }
        }

        /// <summary>
        /// The getter shares its backing field with ReadOnly. The setter applies the flag to all of
        /// WorkingData through the API helper first, and only then reopens one column of LIGNES
        /// when turning read-only on, so that column's setting is applied last and the column stays
        /// writable.
        /// </summary>
        internal bool DataReadOnly
        {
            get
            {
                return this.isReadOnly;
            }
            set
            {
                MercatorApi.Api.DataReadOnly(this.WorkingData, value);
                if (value && (this.LIGNES != null))
                {
                    this.LIGNES.Columns[StringTable.StringPool.GetString(0x6582)].ReadOnly = false;
                }
                this.isReadOnly = value;
            }
        }

        /// <summary>
        /// Assigning the current value does nothing. Any real change throws if a BillingForm is
        /// attached, and throws if the engine is already read-only. As a result, the only
        /// transition this setter performs is from writable to read-only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.isReadOnly;
            }
            set
            {
                if (value != this.isReadOnly)
                {
                    if (this.BillingForm != null)
                    {
                        throw new ApplicationException(StringTable.StringPool.GetString(0x22afd));
                    }
                    if (this.isReadOnly)
                    {
                        throw new ApplicationException(StringTable.StringPool.GetString(0x22bbd));
                    }
                    this.DataReadOnly = value;
                    // This step runs only for a document still flagged IsNew2. The command text is
                    // built from the database name, a suffix and TypeVA. It takes DocLockIdent and
                    // the session id as parameters. IsNew2 is cleared only when the helper reports
                    // success, so a failed execution leaves the flag set.
                    if (value && this.IsNew2)
                    {
                        using (SqlCommand command = new SqlCommand(string.Format(StringTable.StringPool.GetString(0x22c8f), Globals.DatabaseNameValue + StringTable.StringPool.GetString(0x676e), this.TypeVA)))
                        {
                            // DocLockIdent is a fixed-width, padded key, so the parameter is typed
                            // as Char instead of the type that AddWithValue infers from a .NET
                            // string.
                            command.Parameters.AddWithValue(StringTable.StringPool.GetString(0x6779), this.DocLockIdent).SqlDbType = SqlDbType.Char;
                            SqlParameter x = command.Parameters.AddWithValue(StringTable.StringPool.GetString(0x6786), Globals.SpIdValue);
                            if (MercatorApi.Api.SqlExec(Globals.RepDataValue, command))
                            {
                                this.IsNew2 = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read-only view of a field that is set elsewhere in the class.
        /// </summary>
        public bool MultiUserLocked
        {
            get
            {
                return this.multiUserLocked;
            }
        }

        public string LibDev
        {
            get
            {
                return this.currencyLabel;
            }
        }

        public string UserName
        {
            get
            {
                return this.userName;
            }
        }

        public string VarQ
        {
            get
            {
                return this.quantityColumn;
            }
        }

        /// <summary>
        /// Returns true only when a specific option code is present in Globals.OptionsValue and
        /// Type is within a threshold. For proforma documents the threshold is 2. For other
        /// documents it is 3 when a Params entry, chosen by sale or purchase, equals a given
        /// string, and 2 otherwise. For example, Type 3 passes only in that second case. With no
        /// PIEDS, Type is 0, so the result is true whenever the option is present.
        /// </summary>
        public bool LotsRequired
        {
            get
            {
                if (this.TypeVAP == Billing.TypeVAPEnum.Proforma)
                {
                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(0xc79)))
                    {
                        return (this.Type <= 2);
                    }
                }
                else if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(0xc79)))
                {
                    string key = StringTable.StringPool.GetString(0x22ce6) + ((this.typeVa == Billing.TypeVAEnum.Sale) ? StringTable.StringPool.GetString(0x7386) : StringTable.StringPool.GetString(0x27d2));
                    return (this.Type <= ((Globals.Params[key] == StringTable.StringPool.GetString(0x756)) ? 3 : 2));
                }
                return false;
            }
        }

        /// <summary>
        /// Type at or below 2 (including 0 when there is no PIEDS) always requires serials. Type 3
        /// defers to a boolean column of SEQUENC and gives false when there is no SEQUENC row; a
        /// DBNull value in that column makes Convert.ToBoolean throw. Any higher Type gives false.
        /// </summary>
        public bool SerialsRequired
        {
            get
            {
                if (this.Type <= 2)
                {
                    return true;
                }
                if (this.Type != 3)
                {
                    return false;
                }
                if (this.SEQUENC != null)
                {
                    return Convert.ToBoolean(this.SEQUENC[StringTable.StringPool.GetString(0x22cf9)]);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns 0 when there is no PIEDS row. The DataRow indexer throws if the column is
        /// missing, and Convert.ToInt32 throws on DBNull. LotsRequired and SerialsRequired compare
        /// this value against thresholds.
        /// </summary>
        public int Type
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return 0;
                }
                return Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x2636)]);
            }
        }

        /// <summary>
        /// Reads the same column that DisplayFormat uses to decide how many placeholders to add;
        /// returns 0 without PIEDS.
        /// </summary>
        public int NDec
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return 0;
                }
                return Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x67cb)]);
            }
        }

        /// <summary>
        /// Reads the same column that DisplayFormatPu uses; returns 0 without PIEDS.
        /// </summary>
        public int NDecPu
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return 0;
                }
                return Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x22d00)]);
            }
        }

        /// <summary>
        /// Integer column of PIEDS; returns 0 without a row, and throws if the column is absent or
        /// null.
        /// </summary>
        public int NiveauBO
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return 0;
                }
                return Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x2120b)]);
            }
        }

        /// <summary>
        /// Unlike the other PIEDS getters, this one also checks that the column exists, so a table
        /// without it yields 0 instead of throwing.
        /// </summary>
        public int Tiroir
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return 0;
                }
                if (!pIEDS.Table.Columns.Contains(StringTable.StringPool.GetString(0x22d11)))
                {
                    return 0;
                }
                return Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x22d11)]);
            }
        }

        /// <summary>
        /// Returns an empty string without PIEDS; a DBNull value also turns into an empty string
        /// through ToString.
        /// </summary>
        public string Id
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return "";
                }
                return pIEDS[StringTable.StringPool.GetString(0x1202)].ToString();
            }
        }

        /// <summary>
        /// Same pattern as Id, reading a different PIEDS column; DocLockIdent pads this value to 5
        /// characters.
        /// </summary>
        public string Journal
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return "";
                }
                return pIEDS[StringTable.StringPool.GetString(0x5c31)].ToString();
            }
        }

        /// <summary>
        /// Returns 0 without PIEDS, so Text and DocLockIdent still produce a value for an empty
        /// dataset.
        /// </summary>
        public long Piece
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return 0L;
                }
                return Convert.ToInt64(pIEDS[StringTable.StringPool.GetString(0x67c0)]);
            }
        }

        /// <summary>
        /// Prefers the attached form's caption. Otherwise it joins Journal and Piece with a
        /// separator; with no PIEDS row this gives the separator followed by "0".
        /// </summary>
        public string Text
        {
            get
            {
                if (this.billingForm != null)
                {
                    return this.billingForm.Text;
                }
                return (this.Journal + StringTable.StringPool.GetString(0x147b) + this.Piece.ToString());
            }
        }

        /// <summary>
        /// Builds a fixed-width lock key: Id right-padded to 10 characters, Journal right-padded to
        /// 5, and Piece left-padded to 10. Id "AB", Journal "V1" and Piece 42 give "AB", 8 spaces,
        /// "V1", 3 spaces, 8 spaces, then "42", for 25 characters in all. Longer values are not
        /// truncated, so the key can then exceed 25 characters.
        /// </summary>
        public string DocLockIdent
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return "";
                }
                return (pIEDS[StringTable.StringPool.GetString(0x1202)].ToString().PadRight(10) + pIEDS[StringTable.StringPool.GetString(0x5c31)].ToString().PadRight(5) + pIEDS[StringTable.StringPool.GetString(0x67c0)].ToString().PadLeft(10));
            }
        }

        /// <summary>
        /// Builds a format string from a fixed prefix, a separator piece added only when the
        /// decimal count is positive, and one placeholder string repeated that many times. With 2
        /// decimals it is the prefix, the separator and two placeholders; with 0 decimals it is the
        /// prefix alone.
        /// </summary>
        public string DisplayFormat
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return "";
                }
                int num = Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x67cb)]);
                return (StringTable.StringPool.GetString(0x126d) + MercatorApi.Api.Iif((num > 0), StringTable.StringPool.GetString(0x1288), "") + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(0x128b), num));
            }
        }

        /// <summary>
        /// Same construction as DisplayFormat, but driven by the unit-price decimal column that
        /// NDecPu reads.
        /// </summary>
        public string DisplayFormatPu
        {
            get
            {
                DataRow pIEDS = this.PIEDS;
                if (pIEDS == null)
                {
                    return "";
                }
                int num = Convert.ToInt32(pIEDS[StringTable.StringPool.GetString(0x22d00)]);
                return (StringTable.StringPool.GetString(0x126d) + MercatorApi.Api.Iif((num > 0), StringTable.StringPool.GetString(0x1288), "") + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(0x128b), num));
            }
        }

        /// <summary>
        /// First row of a named table, or null when the dataset is unset, the table is absent or
        /// the table has no rows. Later rows, if any, are never exposed here.
        /// </summary>
        public DataRow Client
        {
            get
            {
                if (this.dataSet == null)
                {
                    return null;
                }
                if (!this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x67d6)))
                {
                    return null;
                }
                if (this.dataSet.Tables[StringTable.StringPool.GetString(0x67d6)].Rows.Count == 0)
                {
                    return null;
                }
                return this.dataSet.Tables[StringTable.StringPool.GetString(0x67d6)].Rows[0];
            }
        }

        /// <summary>
        /// Same null-guarded first-row lookup as Client, on another named table.
        /// </summary>
        public DataRow CLI_LIV
        {
            get
            {
                if (this.dataSet == null)
                {
                    return null;
                }
                if (!this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22d1e)))
                {
                    return null;
                }
                if (this.dataSet.Tables[StringTable.StringPool.GetString(0x22d1e)].Rows.Count == 0)
                {
                    return null;
                }
                return this.dataSet.Tables[StringTable.StringPool.GetString(0x22d1e)].Rows[0];
            }
        }

        /// <summary>
        /// Same first-row lookup pattern. TIERS falls back to this row for every document that is
        /// not a sale.
        /// </summary>
        public DataRow Header
        {
            get
            {
                if (this.dataSet == null)
                {
                    return null;
                }
                if (!this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x67dd)))
                {
                    return null;
                }
                if (this.dataSet.Tables[StringTable.StringPool.GetString(0x67dd)].Rows.Count == 0)
                {
                    return null;
                }
                return this.dataSet.Tables[StringTable.StringPool.GetString(0x67dd)].Rows[0];
            }
        }

        /// <summary>
        /// Chooses the third-party row by document type: Client for Sale, Header for any other
        /// TypeVA value.
        /// </summary>
        public DataRow TIERS
        {
            get
            {
                if (this.typeVa == Billing.TypeVAEnum.Sale)
                {
                    return this.Client;
                }
                return this.Header;
            }
        }

        /// <summary>
        /// The table name is a fixed prefix plus the enum name of TypeVA, so each document type
        /// reads its own table. Nearly every scalar getter above depends on this row.
        /// </summary>
        public DataRow PIEDS
        {
            get
            {
                if (this.dataSet == null)
                {
                    return null;
                }
                if (!this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x1dd56) + this.TypeVA.ToString()))
                {
                    return null;
                }
                if (this.dataSet.Tables[StringTable.StringPool.GetString(0x1dd56) + this.TypeVA.ToString()].Rows.Count == 0)
                {
                    return null;
                }
                return this.dataSet.Tables[StringTable.StringPool.GetString(0x1dd56) + this.TypeVA.ToString()].Rows[0];
            }
        }

        /// <summary>
        /// The table name is PIEDS's name plus a suffix; the getter applies the same null and empty
        /// guards and returns the first row.
        /// </summary>
        public DataRow PIEDS_COMPARE
        {
            get
            {
                if (this.dataSet == null)
                {
                    return null;
                }
                if (!this.dataSet.Tables.Contains((StringTable.StringPool.GetString(0x1dd56) + this.TypeVA.ToString()) + StringTable.StringPool.GetString(0x22d2d)))
                {
                    return null;
                }
                if (this.dataSet.Tables[(StringTable.StringPool.GetString(0x1dd56) + this.TypeVA.ToString()) + StringTable.StringPool.GetString(0x22d2d)].Rows.Count == 0)
                {
                    return null;
                }
                return this.dataSet.Tables[(StringTable.StringPool.GetString(0x1dd56) + this.TypeVA.ToString()) + StringTable.StringPool.GetString(0x22d2d)].Rows[0];
            }
        }

        /// <summary>
        /// Exposes the LineRows binding list directly, not a copy.
        /// </summary>
        public BindingList<DataRow> PIEDS2
        {
            get
            {
                return this.LineRows;
            }
        }

        /// <summary>
        /// The table name is a prefix plus TypeVA's enum name, like PIEDS. DataReadOnly reopens one
        /// of this table's columns after making the data read-only.
        /// </summary>
        public DataTable LIGNES
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x1de2d) + this.TypeVA.ToString()))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x1de2d) + this.TypeVA.ToString()];
                }
                return null;
            }
        }

        /// <summary>
        /// Companion of LIGNES, with the same suffix that PIEDS_COMPARE uses; null when the table
        /// is absent.
        /// </summary>
        public DataTable LIGNES_COMPARE
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains((StringTable.StringPool.GetString(0x1de2d) + this.TypeVA.ToString()) + StringTable.StringPool.GetString(0x22d2d)))
                {
                    return this.dataSet.Tables[(StringTable.StringPool.GetString(0x1de2d) + this.TypeVA.ToString()) + StringTable.StringPool.GetString(0x22d2d)];
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the LineTable field as it stands, unrelated to the dataset lookups around it.
        /// </summary>
        public DataTable LIGNES2
        {
            get
            {
                return this.LineTable;
            }
        }

        /// <summary>
        /// First row of a named table. SerialsRequired and TypeVAP read boolean flags from it and
        /// treat a missing row as false.
        /// </summary>
        public DataRow SEQUENC
        {
            get
            {
                if (this.dataSet == null)
                {
                    return null;
                }
                if (!this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x6836)))
                {
                    return null;
                }
                if (this.dataSet.Tables[StringTable.StringPool.GetString(0x6836)].Rows.Count == 0)
                {
                    return null;
                }
                return this.dataSet.Tables[StringTable.StringPool.GetString(0x6836)].Rows[0];
            }
        }

        /// <summary>
        /// Named table lookup that returns null when the dataset or the table is missing; PAIEM,
        /// MAGASINS and TARIFS follow the same pattern.
        /// </summary>
        public DataTable COD_TVA
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22d3e)))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x22d3e)];
                }
                return null;
            }
        }

        public DataTable PAIEM
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22d4d)))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x22d4d)];
                }
                return null;
            }
        }

        public DataTable MAGASINS
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22d58)))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x22d58)];
                }
                return null;
            }
        }

        public DataTable TARIFS
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22d69)))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x22d69)];
                }
                return null;
            }
        }

        /// <summary>
        /// Besides the table being present, this also requires Globals.VersionNumber to be at least
        /// 860; below that it returns null even when the table exists.
        /// </summary>
        public DataTable COMPARISON
        {
            get
            {
                if ((this.dataSet != null) && this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22d76)) && (Globals.VersionNumber >= 860))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x22d76)];
                }
                return null;
            }
        }

        /// <summary>
        /// The getter returns the raw dataset. The setter keeps the RowDeleted subscriptions in
        /// step with the dataset being assigned.
        /// </summary>
        internal DataSet WorkingData
        {
            get
            {
                return this.dataSet;
            }
            set
            {
                // Only assigning null detaches handlers, and then only from tables named in a
                // fixed comma-separated list that are present in the current dataset.
                if ((value == null) && (this.dataSet != null))
                {
                    string[] oldTables = StringTable.StringPool.GetString(0x22d8b).Split(new char[] { ',' });
                    foreach (string tableName in oldTables)
                    {
                        if (this.WorkingData.Tables.Contains(tableName))
                        {
                            this.dataSet.Tables[tableName].RowDeleted -= new DataRowChangeEventHandler(this.OnRowDeleted);
                        }
                    }
                }
                this.dataSet = value;
                if (this.dataSet != null)
                {
                    // Subscribes OnRowDeleted on the tables named in a comma list formatted with
                    // typeVa. Names missing from the new dataset are skipped, so a partial dataset
                    // does not throw.
                    string[] newTables = string.Format(StringTable.StringPool.GetString(0x22dae), this.typeVa).Split(new char[] { ',' });
                    foreach (string tableName in newTables)
                    {
                        if (this.WorkingData.Tables.Contains(tableName))
                        {
                            this.dataSet.Tables[tableName].RowDeleted += new DataRowChangeEventHandler(this.OnRowDeleted);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Public read-only alias of WorkingData's getter.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return this.dataSet;
            }
        }

        public SigBase SigCliFou
        {
            get
            {
                return this.signature;
            }
        }

        /// <summary>
        /// Reads and writes FirstPieceNumber unchanged.
        /// </summary>
        public long ForcedNumber
        {
            get
            {
                return this.FirstPieceNumber;
            }
            set
            {
                this.FirstPieceNumber = value;
            }
        }

        /// <summary>
        /// Read-only view of LastPieceNumber.
        /// </summary>
        public long SavedNumber
        {
            get
            {
                return this.LastPieceNumber;
            }
        }

        public Billing.TypeVAEnum TypeVA
        {
            get
            {
                return this.typeVa;
            }
        }

        /// <summary>
        /// Every type other than Purchase maps to Sale. A purchase becomes Proforma only when an
        /// option code is present and a SEQUENC flag is true; without a SEQUENC row it stays
        /// Purchase. LotsRequired branches on this result.
        /// </summary>
        public Billing.TypeVAPEnum TypeVAP
        {
            get
            {
                if (this.typeVa == Billing.TypeVAEnum.Purchase)
                {
                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(0x22dc3)) && ((this.SEQUENC != null) && Convert.ToBoolean(this.SEQUENC[StringTable.StringPool.GetString(0x22dcc)])))
                    {
                        return Billing.TypeVAPEnum.Proforma;
                    }
                    return Billing.TypeVAPEnum.Purchase;
                }
                return Billing.TypeVAPEnum.Sale;
            }
        }

        public bool IsNew
        {
            get
            {
                return this.isNew;
            }
        }

        public bool CreatedForExistingBilling
        {
            get
            {
                return this.createdForExistingBilling;
            }
        }

        /// <summary>
        /// Commits pending edits first: it ends the form's current binding edit and the grid's row
        /// edit, so values still being typed reach the rows before they are checked. This getter
        /// therefore has side effects on an open form. A null WorkingData returns false before the
        /// form is touched.
        /// </summary>
        public bool IsModified
        {
            get
            {
                if (this.WorkingData == null)
                {
                    return false;
                }
                if (this.billingForm != null)
                {
                    this.billingForm.BindingContext[this.billingForm.DataSource].EndCurrentEdit();
                    if (this.billingForm.LinesEditor != null)
                    {
                        this.billingForm.LinesEditor.Grid.EndEditCurrentRow();
                    }
                }
                // IsEditable, which OnRowDeleted sets, short-circuits the scan, so a deletion
                // counts as a change without any row being Added or Modified.
                if (this.IsEditable)
                {
                    return true;
                }
                // Scans the tables named in a comma list formatted with typeVa and returns on the
                // first Added or Modified row. Tables absent from the dataset are skipped, and
                // Unchanged or Deleted rows do not count here.
                string[] textArray1 = string.Format(StringTable.StringPool.GetString(0x22dd5), this.typeVa).Split(new char[] { ',' });
                for (int i = 0; i < textArray1.Length; i++)
                {
                    string str = textArray1[i];
                    if (!this.WorkingData.Tables.Contains(str))
                    {
                        continue;
                    }
                    foreach (DataRow row in this.WorkingData.Tables[str].Rows)
                    {
                        if ((row.RowState == DataRowState.Added) || (row.RowState == DataRowState.Modified))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns IsSimplified unchanged.
        /// </summary>
        public bool ConverInv
        {
            get
            {
                return this.IsSimplified;
            }
        }

        public ContextEnum Context
        {
            get
            {
                return this.context;
            }
        }

        internal bool CashAccessControl
        {
            get
            {
                return this.cashAccessControl;
            }
        }

        /// <summary>
        /// Exposes the MethodInfo held in CallDefinitionPiedMethod without invoking it.
        /// </summary>
        public MethodInfo FormulaL
        {
            get
            {
                return this.CallDefinitionPiedMethod;
            }
        }

        /// <summary>
        /// Dereferences dataSet without a null check, so WorkingData must be assigned first. When
        /// the named table is absent, it falls back to the shared Globals.CptaPeriodesTable.
        /// </summary>
        internal DataTable ResolvedTable
        {
            get
            {
                if (this.dataSet.Tables.Contains(StringTable.StringPool.GetString(0x22e18)))
                {
                    return this.dataSet.Tables[StringTable.StringPool.GetString(0x22e18)];
                }
                return Globals.CptaPeriodesTable;
            }
        }

        /// <summary>
        /// Each accessor reads the field, builds a combined delegate and swaps it in only if the
        /// field still holds what was read, retrying otherwise, so concurrent subscriptions are not
        /// lost.
        /// </summary>
        public event InitializedEventHandler Initialized
        {
            add
            {
                InitializedEventHandler previous;
                InitializedEventHandler current = this.initializedHandler;
                do
                {
                    previous = current;
                    InitializedEventHandler combined = (InitializedEventHandler) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<InitializedEventHandler>(ref this.initializedHandler, combined, previous);
                }
                while (current != previous);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {
                InitializedEventHandler previous;
                InitializedEventHandler current = this.initializedHandler;
                do
                {
                    previous = current;
                    InitializedEventHandler remaining = (InitializedEventHandler) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<InitializedEventHandler>(ref this.initializedHandler, remaining, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Same lock-free add and remove loops as Initialized, on the field that RaiseChanged
        /// reads.
        /// </summary>
        internal event EventHandler Changed
        {
            add
            {
                EventHandler previous;
                EventHandler current = this.changedHandler;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.changedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler previous;
                EventHandler current = this.changedHandler;
                do
                {
                    previous = current;
                    EventHandler remaining = (EventHandler) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.changedHandler, remaining, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Same lock-free accessors, on the field that RaiseAfterAppendLine reads.
        /// </summary>
        internal event AfterAppendLineEventHandler AfterAppendLine
        {
            add
            {
                AfterAppendLineEventHandler previous;
                AfterAppendLineEventHandler current = this.afterAppendLineHandler;
                do
                {
                    previous = current;
                    AfterAppendLineEventHandler combined = (AfterAppendLineEventHandler) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<AfterAppendLineEventHandler>(ref this.afterAppendLineHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                AfterAppendLineEventHandler previous;
                AfterAppendLineEventHandler current = this.afterAppendLineHandler;
                do
                {
                    previous = current;
                    AfterAppendLineEventHandler remaining = (AfterAppendLineEventHandler) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<AfterAppendLineEventHandler>(ref this.afterAppendLineHandler, remaining, previous);
                }
                while (current != previous);
            }
        }
    }
}
