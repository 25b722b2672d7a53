/*
 * Builds a read-only, non-sortable grid column from a Column description. The column's
 * SourceReadOnly text becomes an SQL fragment exposed through SqlMember, and a flag records
 * whether the value must be refreshed when the depot changes. Header text is chosen by
 * Globals.Langue from the four texts on the Column. The column name is derived from the fragment,
 * so columns with the same fragment get the same name.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using MercatorExporter;

namespace RennoRio.MovableControls.CommonObjects
{
	public class LinesEditorReadOnlyColumnTextBox : DataGridViewTextBoxColumn, RennoRio.MovableControls.Interfaces.ILinesEditorReadOnlyColumn
	{
		private Column _column;
		private string _sqlMember;
		private bool _refreshWhenDepotChange = false;

		public LinesEditorReadOnlyColumnTextBox(Column column)
		{
			this._column = column;
			// The cases are tested in order. A "(SELECT " source or a depot-prefixed source is
			// kept verbatim. Three "#" keys map to fixed Api fragments. A plain field such as
			// "code" becomes "sa.code from N01 sa". A field ending in "_g", such as "prix_g",
			// loses those two characters and becomes "sa.prix from N33 sa", which also needs a
			// depot refresh. A null SourceReadOnly throws at the first StartsWith.
			if (column.SourceReadOnly.StartsWith("(SELECT "))
			{
				this._sqlMember = column.SourceReadOnly;
			}
			else if (column.SourceReadOnly.StartsWith(Api.Str_art_nomen_depotPrinWhere))
			{
				this._sqlMember = column.SourceReadOnly;
				this._refreshWhenDepotChange = true;
			}
			else if (column.SourceReadOnly == "#taux_remise_gene")
			{
				this._sqlMember = Api.Str_ent_devis_novis_taux_remise_gener;
			}
			else if (column.SourceReadOnly == "#ttc_mar")
			{
				this._sqlMember = Api.Str_Lot_ttc_mar;
			}
			else if (column.SourceReadOnly == "#sharp_ecotaxe_deee")
			{
				this._sqlMember = Api.Str_DevisLot_EcotaxeDeee;
			}
			else if (!column.SourceReadOnly.EndsWith("_g"))
			{
				this._sqlMember = "sa." + column.SourceReadOnly + " from N01 sa";
			}
			else
			{
				this._sqlMember = "sa." + column.SourceReadOnly.Substring(0, column.SourceReadOnly.Length - 2) + " from N33 sa";
				this._refreshWhenDepotChange = true;	
			}
			this.ReadOnly = true;
			this.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
			this.Width = column.Width;
			this.DefaultCellStyle.Alignment = column.Alignment;
			if (!string.IsNullOrEmpty(column.InputMask))
			{
				this.DefaultCellStyle.Format = column.InputMask;
			}
			// Built from the lowercased Api.Xsha1 result over the final fragment, not over the raw
			// source text.
			this.Name = "RdOnly_" + Api.Xsha1(this._sqlMember).ToLower();
		}

		public Column Column
		{
			get
			{
				return this._column;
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
		/// Returns the raw SourceReadOnly, not the translated SqlMember.
		/// </summary>
		public string Text
		{
			get
			{
				return this._column.SourceReadOnly;
			}
		}

		public bool RefreshWhenDepotChange
		{
			get { return _refreshWhenDepotChange; }
		}

		#region ILinesEditorReadOnlyColumn Members

		/// <summary>
		/// The explicit interface members forward to the inherited column Name, ValueType and
		/// Index.
		/// </summary>
		string RennoRio.MovableControls.Interfaces.ILinesEditorReadOnlyColumn.Name
		{
			get { return this.Name; }
		}

		Type RennoRio.MovableControls.Interfaces.ILinesEditorReadOnlyColumn.ValueType
		{
			get { return this.ValueType; }
			set { this.ValueType = value; }
		}

		int RennoRio.MovableControls.Interfaces.ILinesEditorReadOnlyColumn.Index
		{
			get { return this.Index; }
		}

		#endregion
	}
}
