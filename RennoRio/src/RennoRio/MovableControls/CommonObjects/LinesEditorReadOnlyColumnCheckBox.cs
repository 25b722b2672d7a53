/*
 * Builds a read-only, unsortable check-box grid column from one Column configuration for use
 * through ILinesEditorReadOnlyColumn. The constructor maps Column.SourceReadOnly to an SQL select
 * expression. A set of fixed names (IStock, IDispo, IControleHuit, ICoutRevientValo) become
 * aliased expressions, and other sources are passed through or trimmed. Stock, settlement-line and
 * photo sources are flagged to refresh on a depot change. Alignment and format come from the
 * configuration, and the grid Name comes from the SQL expression so that query results and grid
 * columns can be matched.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using MercatorExporter;
using System.Drawing.Design;

namespace RennoRio.MovableControls.CommonObjects
{
    public class LinesEditorReadOnlyColumnCheckBox : DataGridViewCheckBoxXColumn, RennoRio.MovableControls.Interfaces.ILinesEditorReadOnlyColumn
    {
        private Column _column;
        private string _sqlMember;
        private bool _refreshWhenDepotChange;

        public LinesEditorReadOnlyColumnCheckBox(Column column)
        {
            _column = column;
            // Branch order matters: a source starting "F_REGLEMENT_LIGNE.|refreshField|" fails
            // this test and reaches the next one. A null SourceReadOnly throws here.
            if (column.SourceReadOnly.StartsWith("|refreshField|"))
            {
                _sqlMember = column.SourceReadOnly;
            }
            else if (column.SourceReadOnly.StartsWith("F_REGLEMENT_LIGNE.|refreshField|"))
            {
                // Used unchanged, like the plain marker, but this one also refreshes on a depot
                // change.
                _sqlMember = column.SourceReadOnly;
                _refreshWhenDepotChange = true;
            }
            else if (column.SourceReadOnly == "IStock")
            {
                // A missing stock row yields 0. The alias keeps the result column named IStock.
                _sqlMember = "isnull(F_ARTSTOCK.AS_Stock,0) as IStock";
                _refreshWhenDepotChange = true;
            }
            else if (column.SourceReadOnly == "IDispo")
            {
                // Available quantity with nulls treated as 0, e.g. stock 10, QteAAppro 2,
                // QteAllouee 3, QteReserve null gives 10-2-3-0 = 5.
                _sqlMember = "isnull(F_ARTSTOCK.AS_Stock,0)-isnull(F_ARTSTOCK.AS_QteAAppro,0)-isnull(F_ARTSTOCK.AS_QteAllouee,0)-isnull(F_ARTSTOCK.AS_QteReserve,0) as IDispo";
                _refreshWhenDepotChange = true;
            }
            else if (column.SourceReadOnly == "IControleHuit")
            {
                // Not depot-dependent, so no refresh flag is set.
                _sqlMember = "L_DE.DE_ControleHuitJours as IControleHuit";
            }
            else if (column.SourceReadOnly == "ICoutRevientValo")
            {
                _sqlMember = "F_ARTVALO.AV_CoutRevient as ICoutRevientValo";
            }
            else if (!column.SourceReadOnly.EndsWith(".Photo"))
            {
                // Generic fallback: trim any other non-photo source on both sides.
                _sqlMember = "ltrim(rtrim(" + column.SourceReadOnly + "))";
            }
            else
            {
                // Every ".Photo" is removed before PhoRefA is appended, e.g. "F_ARTICLE.Photo"
                // becomes "ltrim(rtrim(F_ARTICLE.PhoRefA))".
                _sqlMember = "ltrim(rtrim(" + column.SourceReadOnly.Replace(".Photo", "") + ".PhoRefA))";
                _refreshWhenDepotChange = true;
            }
            ReadOnly = true;
            SortMode = DataGridViewColumnSortMode.NotSortable;
            HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
            Width = column.Width;
            DefaultCellStyle.Alignment = column.Alignment;
            // An empty or null mask keeps the default cell format.
            if (!string.IsNullOrEmpty(column.InputMask))
            {
                DefaultCellStyle.Format = column.InputMask;
            }
            // Boolean true shows as checked and false as unchecked.
            CheckValueChecked = true;
            CheckValueUnchecked = false;
            // The name depends only on _sqlMember, so columns with the same expression share a
            // name.
            Name = "LinesEditorReadOnly_" + Api.Xsha1(_sqlMember).ToLower();
        }

        public Column Column
        {
            get
            {
                return _column;
            }
        }

        public string SqlMember
        {
            get
            {
                return _sqlMember;
            }
        }

        /// <summary>
        /// Exposes the configured source, not the SQL expression.
        /// </summary>
        public string Text
        {
            get
            {
                return _column.SourceReadOnly;
            }
        }

        public bool RefreshWhenDepotChange
        {
            get
            {
                return _refreshWhenDepotChange;
            }
        }

        /// <summary>
        /// Explicit interface members forward to the inherited grid column properties.
        /// </summary>
        string Interfaces.ILinesEditorReadOnlyColumn.Name
        {
            get
            {
                return Name;
            }
        }

        Type Interfaces.ILinesEditorReadOnlyColumn.ValueType
        {
            get
            {
                return ValueType;
            }
            set
            {
                ValueType = value;
            }
        }

        int Interfaces.ILinesEditorReadOnlyColumn.Index
        {
            get
            {
                return Index;
            }
        }
    }
}
