/*
 * Turns one Column configuration into a read-only, unsortable image column that the lines editor
 * can treat through ILinesEditorReadOnlyColumn. The constructor works out the SQL select
 * expression from Column.SourceReadOnly and, for photo sources, sets a flag asking for a refresh
 * when the depot changes. The grid Name is built from that expression, so the query side and the
 * grid side can find the column from the same string. The explicit interface members just pass
 * through to the inherited grid column properties.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using MercatorExporter;
using RennoRio.GridPro;

namespace RennoRio.MovableControls.CommonObjects
{
    public class LinesEditorReadOnlyColumnBinaryImage : DataGridViewBinaryImageColumn, RennoRio.MovableControls.Interfaces.ILinesEditorReadOnlyColumn
    {
        private Column _column;
        private string _sqlMember;
        private bool _refreshWhenDepotChange;

        public LinesEditorReadOnlyColumnBinaryImage(Column column)
        {
            _column = column;
            // SourceReadOnly must not be null, because StartsWith on null throws. Sources with the
            // refresh marker are used as they are, without trimming.
            if (column.SourceReadOnly.StartsWith("|refreshField|"))
            {
                _sqlMember = column.SourceReadOnly;
            }
            else if (!column.SourceReadOnly.EndsWith(".Photo"))
            {
                // Any other non-photo source is trimmed on both sides, e.g. "F_ARTICLE.AR_Ref"
                // becomes "ltrim(rtrim(F_ARTICLE.AR_Ref))".
                _sqlMember = "ltrim(rtrim(" + column.SourceReadOnly + "))";
            }
            else
            {
                // Replace removes every ".Photo", not only the suffix, e.g. "F_ARTICLE.Photo"
                // becomes "ltrim(rtrim(F_ARTICLE.PhoRefA))".
                _sqlMember = "ltrim(rtrim(" + column.SourceReadOnly.Replace(".Photo", "") + ".PhoRefA))";
                _refreshWhenDepotChange = true;
            }
            ReadOnly = true;
            SortMode = DataGridViewColumnSortMode.NotSortable;
            HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
            Width = column.Width;
            // Columns with equal SQL expressions get equal names, because the name depends only on
            // _sqlMember.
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
        /// Returns the raw configured source, not the derived SQL expression.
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
        /// Explicit interface members forward to the DataGridViewColumn properties, so both views
        /// stay in step.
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
