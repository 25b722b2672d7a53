/*
 * A list view item that keeps an enabled flag and paints its text light grey when the flag is set
 * to false.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
	internal class GreyableListViewItem : ListViewItem
	{
		private bool enabled = true;

		public GreyableListViewItem(string text)
			: base(text)
		{
		}

		public GreyableListViewItem(string[] items)
			: base(items)
		{
		}

		/// <summary>
		/// The attribute matches the field's starting value of true.
		/// </summary>
		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
				if (!Enabled)
				{
					base.ForeColor = Color.LightGray;
				}
			}
		}
	}
}
