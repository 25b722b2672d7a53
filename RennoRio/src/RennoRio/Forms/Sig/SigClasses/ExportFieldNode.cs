/*
 * A checkable tree node for one export field: it keeps its display text, an SQL expression and an
 * icon kind, starts visible and checked, and turns the icon kind into an image index.
 */
using System;
using DevComponents.AdvTree;
using RennoRio;

namespace RennoRio.Forms.Sig.SigClasses
{
	[System.ComponentModel.ToolboxItem(false), System.ComponentModel.DesignerCategory("")]
	public class ExportFieldNode : Node
	{
		private string sqlExpr;
		private ExportFieldNodeIconEnum icon;
		
		public ExportFieldNode(string text, string sqlExpr, ExportFieldNodeIconEnum icon) : base()
		{
			this.Text = text;
			// Spaces become underscores in the node name; every other character is kept as it is.
			this.Name = text.Replace(" ", "_");
			this.sqlExpr = sqlExpr;
			this.icon = icon;
			
			this.CheckBoxVisible = true;
			this.Checked = true;

			// Any icon kind not listed here leaves ImageIndex as it was.
			if (icon == ExportFieldNodeIconEnum.PkString)
				this.ImageIndex = 10;
			else if (icon == ExportFieldNodeIconEnum.String)
				this.ImageIndex = 6;
			else if (icon == ExportFieldNodeIconEnum.PkInt)
				this.ImageIndex = 9;
			else if (icon == ExportFieldNodeIconEnum.Int)
				this.ImageIndex = 5;
			else if (icon == ExportFieldNodeIconEnum.DateTime)
				this.ImageIndex = 2;
			else if (icon == ExportFieldNodeIconEnum.Float)
				this.ImageIndex = 4;
			else if (icon == ExportFieldNodeIconEnum.Decimal)
				this.ImageIndex = 3;
			else if (icon == ExportFieldNodeIconEnum.Boolean)
				this.ImageIndex = 0;
			else if (icon == ExportFieldNodeIconEnum.Bytes)
				this.ImageIndex = 1;
		}
		
		/// <summary>
		/// Read-only; the constructor sets it once.
		/// </summary>
		public string SqlExpr
		{
			get {
				return this.sqlExpr;
			}
		}
		
		public ExportFieldNodeIconEnum Icon
		{
			get {
				return this.icon;
			}
		}
	}
}
