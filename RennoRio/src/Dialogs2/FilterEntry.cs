/*
 * Holds a filter's display text, built from a caption and the row's SqlOp value, and, from version
 * 860 on, its optional ValideSql text.
 */
using System;

namespace Dialogs2
{
	class FilterEntry
	{
		internal string DisplayText;
		internal string SecondaryText;

		internal FilterEntry(string caption, System.Data.DataRow r) : base()
		{
			this.DisplayText = "(" + caption + " " + r["SqlOp"].ToString();
			if (RennoRio.Globals.VersionNumber >= 860)
				if (r.Table.Columns.Contains("ValideSql"))
					this.SecondaryText = r["ValideSql"].ToString();
		}
	}
}
