/*
 * Routes the form's navigation, browse and filter menu events to SigData, which does the actual
 * work. Each handler passes the form itself as the first argument. Handlers that start building a
 * filter differ only in the FilterMode they pass to FilterPrepare. The other handlers hand
 * FilterExpression a finished expression string.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BarcodeTerm;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
namespace RennoRio.Forms.Sig
{
	public partial class SigForm : BaseForm,IFormForMovableControls,IWin32Window, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete
	{
		private void OnNavigateBottomClick(object sender, EventArgs e)
		{
			bool flag = this.SigData.Naviguate(NavigateInSig.Bottom, this);
		}

		private void OnBrowseClick(object sender, EventArgs e)
		{
			this.SigData.Browse(this);
		}

		private void OnFilterNoneClick(object sender, EventArgs e)
		{
			this.SigData.FilterPrepare(this, FilterMode.None);
		}

		private void OnFilterClick(object sender, EventArgs e)
		{
			this.SigData.Filter(this);
		}

		private void OnFilterExpressionClick(object sender, EventArgs e)
		{
			this.SigData.FilterExpression(this, StringTable.StringPool.GetString(1293504) + this.FilterCriteria + StringTable.StringPool.GetString(16911));
		}

		private void OnFilterByLetterClick(object sender, EventArgs e)
		{
			// The column read is named by Letter1 plus a pooled suffix. Its value from the current
			// row is passed through Api.UnquoteSql and formatted, together with Letter1 and
			// Module, into a pooled template.
			string text = this.DataSourceRow[this.SigData.Letter1 + StringTable.StringPool.GetString(716470)].ToString();
			// An empty cell applies no filter.
			if (text != "")
			{
				this.SigData.FilterExpression(this, string.Format(StringTable.StringPool.GetString(1747986), this.SigData.Letter1, Api.UnquoteSql(text), this.SigData.Module));
			}
		}

		/// <summary>
		/// Requires SigData to be a SigStock, otherwise the cast throws InvalidCastException.
		/// </summary>
		private void FilterFromBarcode(BarcodeTerm.BarcodeTerm barcodeTerm)
		{
			((SigStock)this.SigData).FilterFromTerminal(this, barcodeTerm);
		}

		private void OnFilterResetClick(object sender, EventArgs e)
		{
			// Passes an empty expression, unlike FilterClear below.
			this.SigData.FilterExpression(this, "");
		}

		private void OnFilterClearClick(object sender, EventArgs e)
		{
			this.SigData.FilterClear(this);
		}

		private void OnFilterAndClick(object sender, EventArgs e)
		{
			this.SigData.FilterPrepare(this, FilterMode.And);
		}

		private void OnFilterAndNotClick(object sender, EventArgs e)
		{
			this.SigData.FilterPrepare(this, FilterMode.AndNot);
		}

		private void OnFilterOrClick(object sender, EventArgs e)
		{
			this.SigData.FilterPrepare(this, FilterMode.Or);
		}

		private void OnFilterMenuItemClick(object sender, EventArgs e)
		{
			ButtonItemPro buttonItemPro = (ButtonItemPro)sender;
			// The menu item's Tag must hold a FilterEntry, or the cast throws.
			StringTable.FilterEntry filterEntry = (StringTable.FilterEntry)buttonItemPro.Tag;
			string expression = filterEntry.DisplayText;
			decimal num = Globals.VersionNumber;
			// From version 860 on, ReplaceQueryPlaceholders rewrites the expression in place, and
			// a false result cancels the filter. Below 860 the display text is applied unchanged.
			if (num >= 860m && !this.ReplaceQueryPlaceholders(ref expression, filterEntry))
			{
				return;
			}
			this.SigData.FilterExpression(this, expression);
		}
	}
}
