/*
 * Defines the location module: its captions, icon, shortcut key, delete statement, a default row
 * for the depot column, and the script that creates its tables. The class passes the MPLACE value
 * and the shared connection and control table to SigBase and overrides base members.
 * CreateTableQuery builds one T-SQL batch in which each step first tests whether its table, column
 * or constraint already exists, so a second run skips whatever is already present. Optional lot
 * and purchase sections are added depending on Globals values, which are read each time the
 * property is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MercatorApi;


namespace RennoRio.Sig
{
    /// <summary>
    /// GESTION, définition DE LA TABLE MPLACE
    /// </summary>
    public class SigMplace : SigBase
    {
        private string m_CaptionChild;

        /// <summary>
        /// Registers this class as the MPLACE module with the base class.
        /// </summary>
        public SigMplace(MercatorSqlConnection conn, DataTable dt_ctl) : base(_SigEnum.MPLACE, conn, dt_ctl)
        {
            this.m_CaptionChild = null;
        }

        /// <summary>
        /// Builds a new dictionary on every get. A customizer that implements ISigCaptionsChanger
        /// receives it by ref, so it can edit the captions or substitute another dictionary before
        /// it is returned.
        /// </summary>
        public override  Dictionary<ApiLangues, string> Caption
        {
            get
            {
                Dictionary<ApiLangues, string> captions = new Dictionary<ApiLangues,string>();
                captions.Add(ApiLangues.F, "Emplacements");
                captions.Add(ApiLangues.N, "Locaties");
                captions.Add(ApiLangues.E, "Locations");
                captions.Add(ApiLangues.D, "Standorte");
                if (this.customizer != null && this.customizer is RennoRio.ICustomizers.ISigCaptionsChanger)
                    (this.customizer as RennoRio.ICustomizers.ISigCaptionsChanger).ChangeCaptions(ref captions);
                return captions;
            }
        }

        private DevComponents.DotNetBar.eShortcut _shortcutKey;

        public override System.Drawing.Image Image16
        {
            // Reuses the stock item icon resource.
            get { return StringTable.Resources2.stock16; }
        }

        /// <summary>
        /// Plain get/set over _shortcutKey; nothing in this class assigns it.
        /// </summary>
        public override DevComponents.DotNetBar.eShortcut ShortCutKey
        {
            get { return _shortcutKey; }
            set { _shortcutKey = value; }
        }

        /// <summary>
        /// Deletes the location whose key is bound as @M_ID.
        /// </summary>
        public override string RecordDeleteReqSql()
        {
            // Under the schema created below, the cascade removes this location's ARTMPLACE rows.
            // A location still referenced from LIGNES_V, LIGNES_A, LIGNES_D, ARTLOT or NUMSERIES
            // makes the delete fail, because those foreign keys do not cascade on delete. The
            // trailing newline keeps any statement appended after this text on its own line.
            return " Delete MPLACE from MPLACE where M_ID = @M_ID" + Environment.NewLine;
        }

        internal override void ApplyToForm(RennoRio.Forms.Sig.SigForm sigForm)
        {
        }

        public override void AfterLeaveControl(RennoRio.Forms.Sig.SigForm sigForm, System.Windows.Forms.Control control)
        {
        }

        public override string SearchDefaultWhereClause
        {
            get
            {
                // An empty string, so this module contributes no default search condition.
                return "";
            }
        }

        /// <summary>
        /// Creates a throwaway one-column table on every get and returns its single row, with
        /// M_ID_DEPOT set to Globals.DepotDefault. The row stays attached to that table, so its
        /// column set is exactly M_ID_DEPOT.
        /// </summary>
        internal DataRow ExtraColumnsDataRow
        {
            get
            {
                // Initialisation de l'enregistrement
                DataTable dtMAGASINS = new DataTable("Table");
                dtMAGASINS.Columns.Add("M_ID_DEPOT", typeof(string));
                // Rows.Add with one value fills the only column, M_ID_DEPOT.
                dtMAGASINS.Rows.Add(Globals.DepotDefault);
                return dtMAGASINS.Rows[0];
            }
        }

        public override string CreateTableQuery
        {
            get
            {
                // MPLACE is keyed by M_ID, which must not be empty, and belongs to a depot in
                // MAGASINS. Updates and deletes there cascade, so deleting a depot removes its
                // locations. The unique index on (m_id, m_id_depot) is what lets ARTLOT and
                // NUMSERIES reference the pair as a composite foreign key. ARTMPLACE holds a DISPO
                // value for each (location, article) pair and cascades from both STOCK and MPLACE.
                // The script then adds STOCK.S_MPLACE and a nullable ID_MPLACE on LIGNES_V,
                // LIGNES_A and LIGNES_D, each only if the table exists and the column is missing.
                string sql = MercatorExtensions.MercatorExtensionsClass.UnIndent(@"
                        if dbo.table_exists('MPLACE')=0
                        begin
                           CREATE TABLE [dbo].[MPLACE](
	                            [M_NOM] [char](100) NOT NULL DEFAULT (''),
	                            [M_CLE1] [char](20) NOT NULL DEFAULT (''),
	                            [M_CLE2] [char](20) NOT NULL DEFAULT (''),
	                            [M_CLE3] [char](20) NOT NULL DEFAULT (''),
	                            [M_ID] [char](10) NOT NULL DEFAULT (''),
	                            [M_CREATION] [datetime] NOT NULL DEFAULT ('01/01/1900'),
	                            [M_MODIF] [datetime] NOT NULL DEFAULT ('01/01/1900'),
	                            [M_SOMMEIL] [bit] NOT NULL DEFAULT(0),
	                            [M_MEMO] varchar(MAX) NOT NULL DEFAULT (''),
                                [M_ID_DEPOT] [char](10) NOT NULL DEFAULT (''),
                                [M_CAT1] [char](50) NOT NULL DEFAULT (''),
                                [M_CAT2] [char](50) NOT NULL DEFAULT (''),
                                [M_CAT3] [char](50) NOT NULL DEFAULT (''),
                             CONSTRAINT [MPLACE_id] PRIMARY KEY CLUSTERED 
                            (
	                            [M_ID] ASC
                            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                            ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]

                            ALTER TABLE [dbo].[MPLACE]  WITH CHECK ADD  CONSTRAINT [CHECK_MPLACE_M_ID_NOT_EMPTY] CHECK  ([m_id]<>'')
                            ALTER TABLE [dbo].[MPLACE] CHECK CONSTRAINT [CHECK_MPLACE_M_ID_NOT_EMPTY]
                            ALTER TABLE [dbo].[MPLACE]  WITH CHECK ADD  CONSTRAINT [FK_MPLACE_MAGA] FOREIGN KEY([M_ID_DEPOT]) REFERENCES [dbo].[MAGASINS] ([ID]) ON UPDATE CASCADE ON DELETE CASCADE
                            ALTER TABLE [dbo].[MPLACE] CHECK CONSTRAINT [FK_MPLACE_MAGA]
                            create index M_CLE1 on dbo.MPLACE (M_CLE1)
                            create index M_CLE1_ID on dbo.MPLACE (M_CLE1, M_ID)
                            create index M_CLE2 on dbo.MPLACE (M_CLE2)  
                            create index M_CLE2_ID on dbo.MPLACE (M_CLE2, M_ID)  
                            create index M_CLE3 on dbo.MPLACE (M_CLE3)  
                            create index M_CLE3_ID on dbo.MPLACE (M_CLE3, M_ID)  
                            create index M_NOM on dbo.MPLACE (M_NOM)  
                            create index M_NOM_ID on dbo.MPLACE (M_NOM, M_ID)  
                            create index M_CAT1 on dbo.MPLACE (M_CAT1)
                            create index M_CAT2 on dbo.MPLACE (M_CAT2)
                            create index M_CAT3 on dbo.MPLACE (M_CAT3)
                            CREATE NONCLUSTERED INDEX SOMMEIL ON dbo.MPLACE (M_SOMMEIL) INCLUDE (M_NOM,M_CLE1,M_CLE2,M_CLE3,M_ID)   
                            create unique index UNIQUE_ID_AND_DEPOT on dbo.MPLACE (m_id, m_id_depot)
                        end

                        if dbo.table_exists('ARTMPLACE')=0
                        begin
                            CREATE TABLE [dbo].[ARTMPLACE](
	                            [ID_MPLACE] [char](10) NOT NULL DEFAULT (''),
	                            [ID_ART] [char](10) NOT NULL DEFAULT (''),
	                            [DISPO] [float] NOT NULL DEFAULT (0),
                             CONSTRAINT [ARTMPLACE_id] PRIMARY KEY CLUSTERED 
                            (
	                            ID_MPLACE,ID_ART ASC
                            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                            ) ON [PRIMARY]
                            ALTER TABLE [dbo].[ARTMPLACE]  WITH CHECK ADD  CONSTRAINT [FK_ARTMPLACE_ART] FOREIGN KEY([ID_ART]) REFERENCES [dbo].[STOCK] ([S_ID]) ON UPDATE CASCADE ON DELETE CASCADE
                            ALTER TABLE [dbo].[ARTMPLACE] CHECK CONSTRAINT [FK_ARTMPLACE_ART]
                            ALTER TABLE [dbo].[ARTMPLACE]  WITH CHECK ADD  CONSTRAINT [FK_ARTMPLACE_MPLACE] FOREIGN KEY([ID_MPLACE]) REFERENCES [dbo].[MPLACE] ([M_ID]) ON UPDATE CASCADE ON DELETE CASCADE
                            ALTER TABLE [dbo].[ARTMPLACE] CHECK CONSTRAINT [FK_ARTMPLACE_MPLACE]
                            create index ID_MPLACE on dbo.ARTMPLACE (ID_MPLACE)  
                            create index ID_ART on dbo.ARTMPLACE (ID_ART)   
                        end

                        if (dbo.table_exists('STOCK')=1) and (dbo.FIELD_EXISTS('STOCK','S_MPLACE')=0)
                            alter table STOCK add S_MPLACE bit not null default 0
                        if (dbo.table_exists('LIGNES_V')=1) and (dbo.FIELD_EXISTS('LIGNES_V','ID_MPLACE')=0)
                        begin
                            alter table LIGNES_V add ID_MPLACE char(10) null
                            alter table LIGNES_V ADD CONSTRAINT [FK_LIGNES_V_MPLACE] FOREIGN KEY([ID_MPLACE]) REFERENCES [dbo].[MPLACE] ([M_ID]) ON UPDATE CASCADE
                            alter table LIGNES_V CHECK CONSTRAINT [FK_LIGNES_V_MPLACE]
                        end
                        if (dbo.table_exists('LIGNES_A')=1) and (dbo.FIELD_EXISTS('LIGNES_A','ID_MPLACE')=0)
                        begin
                            alter table LIGNES_A add ID_MPLACE char(10) null
                            alter table LIGNES_A ADD CONSTRAINT [FK_LIGNES_A_MPLACE] FOREIGN KEY([ID_MPLACE]) REFERENCES [dbo].[MPLACE] ([M_ID]) ON UPDATE CASCADE
                            alter table LIGNES_A CHECK CONSTRAINT [FK_LIGNES_A_MPLACE]
                        end
                        if (dbo.table_exists('LIGNES_D')=1) and (dbo.FIELD_EXISTS('LIGNES_D','ID_MPLACE')=0)
                        begin
                            alter table LIGNES_D add ID_MPLACE char(10) null
                            alter table LIGNES_D ADD CONSTRAINT [FK_LIGNES_D_MPLACE] FOREIGN KEY([ID_MPLACE]) REFERENCES [dbo].[MPLACE] ([M_ID]) ON UPDATE CASCADE
                            alter table LIGNES_D CHECK CONSTRAINT [FK_LIGNES_D_MPLACE]
                        end   ", 6);

                // The lot section is appended only when Globals.m_strAllChampLignes contains
                // "LOT". Its statements run through exec, so each one is compiled only when it
                // executes. By then, earlier steps in the same batch have added the ID_MPLACE
                // columns it names.
                if (Globals.m_strAllChampLignes.Contains("LOT"))
                {
                    // Each CHECK forbids a line that carries both a lot and a location. The ARTLOT
                    // foreign key on (ID_MPLACE, ID_DEPOT) means a lot's location must belong to
                    // that lot's depot. A NULL ID_MPLACE skips the check.
                    sql += @"

declare @sqlMplace varchar(8000)
if not exists(select * from sysobjects where name='CHECK_LIGNES_V_LOT_OR_MPLACE') 
begin 
    set @sqlMplace='ALTER TABLE [dbo].[LIGNES_V] WITH CHECK ADD CONSTRAINT [CHECK_LIGNES_V_LOT_OR_MPLACE] CHECK (not(id_lot is not null and id_mplace is not null))' 
    exec(@sqlMplace) 
end 
if not exists(select * from sysobjects where name='CHECK_LIGNES_D_LOT_OR_MPLACE') 
begin 
    set @sqlMplace='ALTER TABLE [dbo].[LIGNES_D] WITH CHECK ADD CONSTRAINT [CHECK_LIGNES_D_LOT_OR_MPLACE] CHECK (not(id_lot is not null and id_mplace is not null))' 
    exec(@sqlMplace) 
end 
if (dbo.FIELD_EXISTS('STOCK','S_LOT')=0) 
begin 
    set @sqlMplace='alter table STOCK add S_LOT bit not null default (0)' 
    exec(@sqlMplace) 
end 
if (dbo.table_exists('ARTLOT')=1) and (dbo.FIELD_EXISTS('ARTLOT','ID_MPLACE')=0) 
begin 
    set @sqlMplace='alter table ARTLOT add ID_MPLACE char(10) null' 
    set @sqlMplace=@sqlMplace+char(13)+'create index ID_MPLACE on dbo.ARTLOT (ID_MPLACE)' 
    set @sqlMplace=@sqlMplace+char(13)+'alter table ARTLOT ADD CONSTRAINT [FK_ARTLOT_MPLACE] FOREIGN KEY(ID_MPLACE,ID_DEPOT) REFERENCES [dbo].[MPLACE] (M_ID,M_ID_DEPOT) on delete no action on update no action' 
    exec(@sqlMplace) 
end 
";

                    // The purchase-line constraint is added only when Globals.PurchasesAvailable.
                    // It reuses @sqlMplace, which the lot section above has already declared.
                    if (Globals.PurchasesAvailable)
                        sql += @"if not exists(select * from sysobjects where name='CHECK_LIGNES_A_LOT_OR_MPLACE') 
begin 
    set @sqlMplace='ALTER TABLE [dbo].[LIGNES_A] WITH CHECK ADD CONSTRAINT [CHECK_LIGNES_A_LOT_OR_MPLACE] CHECK (not(id_lot is not null and id_mplace is not null))' 
    exec(@sqlMplace) 
end 
";
                }

                // T-SQL rejects a second declaration of the same variable in one batch, so the
                // declare is added only if the lot section did not already emit it. Without LOT
                // the script has no declare, so it is prepended here; with LOT it is skipped. The
                // NUMSERIES key applies the same location-within-depot rule as ARTLOT.
                sql += "\r\n\r\n" + (sql.Contains("declare @sqlMplace varchar(8000)") ? "" : "declare @sqlMplace varchar(8000)\r\n") +
@"if (dbo.table_exists('NUMSERIES')=1) and (dbo.FIELD_EXISTS('NUMSERIES','ID_MPLACE')=0) 
begin 
    set @sqlMplace='alter table NUMSERIES add ID_MPLACE char(10) null' 
    set @sqlMplace=@sqlMplace+char(13)+'create index ID_MPLACE on dbo.NUMSERIES (ID_MPLACE)' 
    set @sqlMplace=@sqlMplace+char(13)+'alter table NUMSERIES ADD CONSTRAINT [FK_NUMSERIES_MPLACE] FOREIGN KEY(ID_MPLACE,ID_DEPOT) REFERENCES [dbo].[MPLACE] (M_ID,M_ID_DEPOT) on delete no action on update no action' 
    exec(@sqlMplace) 
end 
";
                return sql;
            }
        }
    }
}
