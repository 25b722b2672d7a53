/*
 * A tree node for the DevComponents AdvTree that carries the DataRow it shows.
 */
using System.ComponentModel;
using DevComponents.AdvTree;
using System.Data;

namespace Dialogs2
{
	[DesignerCategory("")]
	[ToolboxItem(false)]
	internal class DataRowNode2 : Node
	{
		public DataRowNode2(DataRow dataRow) : base()
		{
			row = dataRow;
		}

		internal DataRow row;
	}
}
