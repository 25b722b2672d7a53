/*
 * Extends a DotNetBar combo box with a read-only mode, a reset to a blank item on Back or Delete,
 * and custom drawing of disabled, italic and "----" separator TorlevikComboItem entries. It also
 * raises an event at validation when the value differs from the one held on focus entry.
 * _selectedValue tracks the last accepted value so that picking a disabled item can be reverted.
 * _beforeChangeValue is captured in OnEnter and compared in OnValidated. Read-only mode swallows
 * key events, swaps in an empty context menu, shrinks the drop-down to height 1 and turns
 * autocomplete off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

namespace RennoRio._BaseClasses
{
	[ToolboxItem(false), DesignerCategory("")]
	public partial class ComboBoxExReadOnly : DevComponents.DotNetBar.Controls.ComboBoxEx
	{
		private bool _readOnly = false;
		/// <summary>
		/// Holds the menu replaced while read-only, so it can be put back when read-only is
		/// cleared.
		/// </summary>
		private ContextMenu _attacedContextMenu;
		/// <summary>
		/// Last real drop-down height, saved so the height of 1 used in read-only mode can be
		/// undone.
		/// </summary>
		private int _dropDownHeight;
		private bool _allowDelete = true;
		private bool _autoComplete = true;
		/// <summary>
		/// Last value accepted by OnSelectedValueChanged, and the value restored when a disabled
		/// item is picked.
		/// </summary>
		private object _selectedValue;
		internal object cachedValue;
		/// <summary>
		/// Set during the revert assignment so the nested OnSelectedValueChanged returns at once.
		/// </summary>
		private bool _changingValue = false;
		/// <summary>
		/// Value held when focus entered, compared against the current value in OnValidated.
		/// </summary>
		private object _beforeChangeValue;

		private SelectedValueChangedAfterValidatedHandler _selectedValueChangedAfterValidated;

		public ComboBoxExReadOnly()
			: base()
		{
			// Captures the base height before any read-only switch can change it.
			_dropDownHeight = base.DropDownHeight;
			this.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
		}

		[DefaultValue(typeof(bool), "False")]
		public bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				if (_readOnly != value)
				{
					_readOnly = value;
					if (value)
					{
						_attacedContextMenu = this.ContextMenu;
						this.ContextMenu = new ContextMenu();
						// Skips saving when the height is already 1, so the saved real height is
						// not overwritten with 1.
						if (base.DropDownHeight != 1)
						{
							_dropDownHeight = base.DropDownHeight;
							base.DropDownHeight = 1;
						}
					}
					else
					{
						this.ContextMenu = _attacedContextMenu;
						// Restores only if the height is still 1, leaving alone a height set by
						// other code while read-only.
						if (base.DropDownHeight == 1)
						{
							base.DropDownHeight = _dropDownHeight;
						}
					}
					// Clearing read-only sets AutoComplete to true whatever it was before
					// read-only was set.
					AutoComplete = !value;
				}
			}
		}

		[DefaultValue(typeof(bool), "True")]
		public bool AllowDelete
		{
			get { return _allowDelete; }
			set { _allowDelete = value; }
		}

		[DefaultValue(typeof(bool), "True")]
		public bool AutoComplete
		{
			get { return _autoComplete; }
			set
			{
				if (_autoComplete != value)
				{
					_autoComplete = value;
					if (value)
					{
						this.AutoCompleteSource = AutoCompleteSource.ListItems;
						this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
					}
					else
					{
						this.AutoCompleteMode = AutoCompleteMode.None;
						this.AutoCompleteSource = AutoCompleteSource.None;
					}
				}
			}
		}

		protected override void OnSelectedValueChanged(EventArgs e)
		{
			base.OnSelectedValueChanged(e);
			// The nested call from a revert returns here, so _selectedValue keeps the earlier
			// value.
			if (_changingValue) return;
			// Only an index above 0 is checked, so the first item is always accepted. No check
			// runs while _selectedValue is null, so the first selection after entering with no
			// value is accepted as is.
			if (this.DataSource is List<TorlevikComboItem> && _selectedValue != null)
			{
				if (this.SelectedValue != null)
				{
					if (this.SelectedIndex > 0)
					{
						if (this.SelectedIndex < this.Items.Count)
						{
							TorlevikComboItem mci = ((List<TorlevikComboItem>)this.DataSource)[this.SelectedIndex];
							if (!mci.Enabled)
							{
								_changingValue = true;
								this.SelectedValue = _selectedValue;
								_changingValue = false;
								return;
							}
						}
					}
				}
			}
			else if (this.DataSource is BindingList<TorlevikComboItem> && _selectedValue != null)
			{
				if (this.SelectedValue != null)
				{
					if (this.SelectedIndex > 0)
					{
						if (this.SelectedIndex < this.Items.Count)
						{
							TorlevikComboItem mci = ((BindingList<TorlevikComboItem>)this.DataSource)[this.SelectedIndex];
							if (!mci.Enabled)
							{
								_changingValue = true;
								this.SelectedValue = _selectedValue;
								_changingValue = false;
								return;
							}
						}
					}
				}
			}
			// Records the value as accepted.
			_selectedValue = this.SelectedValue;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_readOnly == true)
			{
				e.Handled = true;
				return;
			}
			// Back or Delete first moves the selection to a blank item if one exists, then base
			// handling runs.
			if (_allowDelete)
			{
				if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
				{
					ComboBoxExReadOnly.ResetBlankSelection(this);
				}
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// The branch is chosen by the runtime type of SelectedValue (string, short or byte) and by
		/// the data source, either an IList of TorlevikComboItem or a DataTable holding the
		/// ValueMember column. The blank value is selected only if an item with it exists. For
		/// example, a value of (short)5 with a list holding an item whose ShortNumber is 0 becomes
		/// (short)0. A null value or any other type leaves the selection unchanged.
		/// </summary>
		internal static void ResetBlankSelection(ComboBox cb)
		{
			if (cb.SelectedValue is String && cb.DataSource is IList<TorlevikComboItem>)
			{
				bool found = false;
				foreach (TorlevikComboItem mci in ((IList<TorlevikComboItem>)cb.DataSource))
				{
					if (mci.Id == "")
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					cb.SelectedValue = "";
				}
			}
			else if (cb.SelectedValue is short && cb.DataSource is IList<TorlevikComboItem>)
			{
				bool found = false;
				foreach (TorlevikComboItem mci in ((IList<TorlevikComboItem>)cb.DataSource))
				{
					if (mci.ShortNumber == 0)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					cb.SelectedValue = (short)0;
				}
			}
			else if (cb.SelectedValue is byte && cb.DataSource is IList<TorlevikComboItem>)
			{
				bool found = false;
				foreach (TorlevikComboItem mci in ((IList<TorlevikComboItem>)cb.DataSource))
				{
					if (mci.ByteNumber == 0)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					cb.SelectedValue = (byte)0;
				}
			}
			else if (cb.SelectedValue is String && cb.DataSource is DataTable
				&& !string.IsNullOrEmpty(cb.ValueMember) && ((DataTable)cb.DataSource).Columns.Contains(cb.ValueMember))
			{
				DataTable dt = (DataTable)cb.DataSource;
				// ValueMember is placed unquoted into the DataTable filter expression.
				if (dt.Select(cb.ValueMember + "=''").Length > 0)
				{
					cb.SelectedValue = "";
				}
			}
			else if (cb.SelectedValue is short && cb.DataSource is DataTable
				&& !string.IsNullOrEmpty(cb.ValueMember) && ((DataTable)cb.DataSource).Columns.Contains(cb.ValueMember))
			{
				DataTable dt = (DataTable)cb.DataSource;
				if (dt.Select(cb.ValueMember + "=0").Length > 0)
				{
					cb.SelectedValue = (short)0;
				}
			}
			else if (cb.SelectedValue is byte && cb.DataSource is DataTable
				&& !string.IsNullOrEmpty(cb.ValueMember) && ((DataTable)cb.DataSource).Columns.Contains(cb.ValueMember))
			{
				DataTable dt = (DataTable)cb.DataSource;
				if (dt.Select(cb.ValueMember + "=0").Length > 0)
				{
					cb.SelectedValue = (byte)0;
				}
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (_readOnly == true)
			{
				e.Handled = true;
				return;
			}
			base.OnKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (_readOnly == true)
			{
				e.Handled = true;
				return;
			}
			base.OnKeyPress(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Both snapshots start from the value held at focus entry.
			_selectedValue = this.SelectedValue;
			_beforeChangeValue = this.SelectedValue;
		}

		/// <summary>
		/// For disabled or italic items, Description is blanked so the base draws no text, then it
		/// is restored and drawn here. An item described as "----" is permanently marked disabled
		/// and drawn as a gray line at mid-height. Other disabled items are painted white and then
		/// drawn in gray text. Items in other data sources are drawn by the base alone.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			bool active = true;
			bool italique = false;
			string itemText = null;
			TorlevikComboItem mci = null;
			if (this.DataSource is List<TorlevikComboItem> || this.DataSource is BindingList<TorlevikComboItem>)
			{
				if (e.Index >= 0)
				{
					if (e.Index < (this.DataSource is List<TorlevikComboItem> ? ((List<TorlevikComboItem>)this.DataSource).Count : ((BindingList<TorlevikComboItem>)this.DataSource).Count))
					{
						if (this.DataSource is List<TorlevikComboItem>)
						{
							mci = ((List<TorlevikComboItem>)this.DataSource)[e.Index];
						}
						else
						{
							mci = ((BindingList<TorlevikComboItem>)this.DataSource)[e.Index];
						}
						if (mci.Description == "----")
						{
							mci.Enabled = false;
						}
						if (!mci.Enabled)
						{
							active = false;
							itemText = mci.Description;
							mci.Description = "";
						}
						else if (mci.Italic)
						{
							italique = true;
							itemText = mci.Description;
							mci.Description = "";
						}
					}
				}
			}
			base.OnDrawItem(e);
			if (!active)
			{
				using (SolidBrush br = new SolidBrush(Color.White))
				{
					Rectangle rectB = e.Bounds;
					Rectangle rect = new Rectangle(rectB.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
					e.Graphics.FillRectangle(br, rect);
				}
				// Restores the text that was blanked before the base draw.
				mci.Description = itemText;
				if (itemText != "----")
				{
					using (SolidBrush brush = new SolidBrush(Color.Gray))
					{
						e.Graphics.DrawString(mci.Description, e.Font, brush, e.Bounds.Left, e.Bounds.Top);
					}
				}
				else
				{
					using (Pen pen = new Pen(Color.Gray))
					{
						e.Graphics.DrawLine(pen, e.Bounds.Left + 4, e.Bounds.Top + (e.Bounds.Height / 2), e.Bounds.Width - 8, e.Bounds.Top + (e.Bounds.Height / 2));
					}
				}
			}
			else if (italique)
			{
				using (SolidBrush br = new SolidBrush(Color.Black))
				{
					mci.Description = itemText;
					e.Graphics.DrawString(mci.Description, new Font(e.Font, FontStyle.Italic), br, e.Bounds.Left, e.Bounds.Top);
				}
			}

		}

		/// <summary>
		/// Adds and removes subscribers without a lock: the CompareExchange loop retries whenever
		/// another thread changed the delegate between the read and the swap.
		/// </summary>
		public event SelectedValueChangedAfterValidatedHandler SelectedValueChangedAfterValidated
		{
			add
			{
				SelectedValueChangedAfterValidatedHandler tmp = this._selectedValueChangedAfterValidated;
				SelectedValueChangedAfterValidatedHandler a;
				do
				{
					a = tmp;
					SelectedValueChangedAfterValidatedHandler b = (SelectedValueChangedAfterValidatedHandler)Delegate.Combine(a, value);
					tmp = System.Threading.Interlocked.CompareExchange<SelectedValueChangedAfterValidatedHandler>(
						ref this._selectedValueChangedAfterValidated, b, a);
				}
				while (tmp != a);
			}
			remove
			{
				SelectedValueChangedAfterValidatedHandler tmp = this._selectedValueChangedAfterValidated;
				SelectedValueChangedAfterValidatedHandler a;
				do
				{
					a = tmp;
					SelectedValueChangedAfterValidatedHandler b = (SelectedValueChangedAfterValidatedHandler)Delegate.Remove(a, value);
					tmp = System.Threading.Interlocked.CompareExchange<SelectedValueChangedAfterValidatedHandler>(
						ref this._selectedValueChangedAfterValidated, b, a);
				}
				while (tmp != a);
			}
		}

		public delegate void SelectedValueChangedAfterValidatedHandler(Object sender, SelectedValueChangedAfterValidatedEventArgs e);

		public class SelectedValueChangedAfterValidatedEventArgs : EventArgs
		{
			private Object _selectedValueBeforeChange;

			public SelectedValueChangedAfterValidatedEventArgs(Object selectedValueBeforeChange)
				: base()
			{
				_selectedValueBeforeChange = selectedValueBeforeChange;
			}

			public Object SelectedValueBeforeChange
			{
				get { return _selectedValueBeforeChange; }
			}
		}

		protected override void OnValidated(EventArgs e)
		{
			base.OnValidated(e);
			if (_selectedValueChangedAfterValidated != null)
			{
				// A change from a value to null counts, and null to null does not. Equals compares
				// boxed values, so (short)3 matches (short)3. If the box was entered with "A" and
				// validated with "B", the event carries "A".
				if (this.SelectedValue != null && this.SelectedValue.Equals(_beforeChangeValue) == false ||
					this.SelectedValue == null && _beforeChangeValue != null)
				{
					_selectedValueChangedAfterValidated(this, new SelectedValueChangedAfterValidatedEventArgs(_beforeChangeValue));
				}
			}
		}
	}
}
