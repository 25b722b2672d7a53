/*
 * A filter row for one field: a caption label plus either a free-text box or, when a lookup table
 * is supplied, a drop-down bound to that table. Several of these controls sit as hosted controls
 * in the nodes of one shared AdvTree. Choosing a value in some drop-downs narrows the rows offered
 * by a dependent sibling, found by scanning the tree, and resets that sibling to its blank entry.
 * The caller then collects each control's contribution to one query condition through
 * AppendFilterClause, passing a shared StringBuilder and a separator.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio;

namespace Dialogs2
{
    internal class LinkedLookupControl : System.Windows.Forms.UserControl
	{
		#region Local

       /// <summary>
       /// Tree shared with the sibling controls; FindControl looks through its top-level nodes to
       /// reach a dependent control.
       /// </summary>
       private DevComponents.AdvTree.AdvTree _tree;
       private string _fieldName;
       /// <summary>
       /// A null table puts the control in free-text mode, and AppendFilterClause reads the text
       /// box instead of the combo. A non-null table gets a blank row at index 0 in the
       /// constructor.
       /// </summary>
       private System.Data.DataTable _lookupTable;
       private ToolTip _toolTip = new ToolTip();

		#endregion

		#region Constructeur

       public LinkedLookupControl(DevComponents.AdvTree.AdvTree tree, string fieldName, System.Data.DataTable lookupTable)
		{
            _tree = tree;
            _fieldName = fieldName;
            _lookupTable = lookupTable;

			InitializeComponent();

			labelCaption.Text = GetFieldCaption(fieldName);
			labelCaption.TextN = labelCaption.Text;
			labelCaption.TextE = labelCaption.Text;

            _toolTip.SetToolTip(labelCaption, _fieldName);
			// The caller's table is changed in place: a blank row goes first, so the list opens on
			// an empty choice. The filtering code later copies Rows[0] on the assumption that it
			// is this blank row.
			if (_lookupTable != null)
			{
				DataRow CLastRow = lookupTable.NewRow();
				Api.DataRowResetContent(CLastRow);
				if (lookupTable.Rows.Count > 0)
				{
					lookupTable.Rows.InsertAt(CLastRow, 0);
				}
				else
				{
					lookupTable.Rows.Add(CLastRow);
				}

				comboBoxValue.Visible = true;
				textBoxValue.Visible = false;

				// Column 0 gives the value and column 1 the displayed text, so the table needs at
				// least two columns.
				comboBoxValue.ValueMember = lookupTable.Columns[0].ColumnName;
				comboBoxValue.DisplayMember = lookupTable.Columns[1].ColumnName;
				comboBoxValue.DataSource = lookupTable;

                if (fieldName == StringPool.GetString(152082))
				{
					comboBoxValue.Width = 65;
				}
				else
				{
					comboBoxValue.Width = textBoxValue.Width;
				}

				// The handler is attached only after DataSource is set, so the initial binding
				// does not start a cascade into sibling controls.
				comboBoxValue.SelectedValueChanged += new EventHandler(ComboBoxValue_SelectedValueChanged);
			}
		}
		#endregion

		#region Méthodes Privées
       internal void FocusSearch()
		{
			textBoxValue.Focus();
		}

		/// <summary>
		/// Tests run in order and the first match wins. A name that matches none falls back to
		/// Api.Proper of the name plus the common suffix.
		/// </summary>
		internal static string GetFieldCaption(string fieldName)
		{
            if (fieldName == StringPool.GetString(150178) ||
                (fieldName == StringPool.GetString(978620) || fieldName == StringPool.GetString(978633)))
            {
                // The parameter key is built from the field's last character and the current
                // language. A missing or empty parameter does not return here; the name continues
                // through the checks below.
                string paramKey = StringPool.GetString(978646) + Api.Right(fieldName, 1) + StringPool.GetString(978653) + Globals.Langue;

				if (Globals.ParamsMap.ContainsKey(paramKey))
				{
                    if (Globals.ParamsMap[paramKey] != "")
					{
                        return Globals.ParamsMap[paramKey] + StringPool.GetString(518576);
					}
				}
			}

            if (fieldName == StringPool.GetString(119682))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(978660), StringPool.GetString(978687), StringPool.GetString(978702));
			}

            if (fieldName.StartsWith(StringPool.GetString(119682)))
			{
                // Only a name of exactly 9 characters gets the numbered caption; its last
                // character is placed in the caption text.
                if (fieldName.Length == 9)
				{
                    return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(9685), StringPool.GetString(978719), StringPool.GetString(978730)) + StringPool.GetString(5243) + Api.Right(fieldName, 1) + StringPool.GetString(518576);
				}
			}

            if (fieldName == StringPool.GetString(213817))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(978743), StringPool.GetString(978774), StringPool.GetString(978811));
			}

            if (fieldName == StringPool.GetString(78922))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(978848), StringPool.GetString(978875), StringPool.GetString(978908)) + StringPool.GetString(518576);
			}

            if (fieldName == StringPool.GetString(978941))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(978962), StringPool.GetString(978962), StringPool.GetString(978962)) + StringPool.GetString(518576);
			}

            if (fieldName == StringPool.GetString(978973))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(978994), StringPool.GetString(979009), StringPool.GetString(979024)) + StringPool.GetString(518576);
			}

            if (fieldName == StringPool.GetString(979039))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(979060), StringPool.GetString(979083), StringPool.GetString(979106)) + StringPool.GetString(518576);
			}

            if (fieldName == StringPool.GetString(1989))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(670383), StringPool.GetString(670383), StringPool.GetString(670383)) + StringPool.GetString(979131);
			}
            // This needs both length 9 and a numeric last character; otherwise the name goes on to
            // the next test.
            if (fieldName.StartsWith(StringPool.GetString(979146)) && fieldName.Length == 9)
			{
				if (Api.IsNumeric(Api.Right(fieldName, 1)))
				{
                    return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(979163), StringPool.GetString(979184), StringPool.GetString(979205)) + StringPool.GetString(5243) + Api.Right(fieldName, 1) + StringPool.GetString(518576);
				}
			}
            if (fieldName.StartsWith(StringPool.GetString(979226)))
			{
				if (fieldName.Length == 10)
				{
					if (Api.IsNumeric(Api.Right(fieldName, 1)))
					{
                        return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(979245), StringPool.GetString(979266), StringPool.GetString(979293)) + StringPool.GetString(5243) + Api.Right(fieldName, 1) + StringPool.GetString(518576);
					}
				}
			}
            if (fieldName == StringPool.GetString(152082))
			{
                return _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880597), StringPool.GetString(880614), StringPool.GetString(880627)) + StringPool.GetString(518576);
			}
			return Api.Proper(fieldName) + StringPool.GetString(518576);
		}

		/// <summary>
		/// Refilters the drop-down of one dependent sibling control. There are two fixed pairs of
		/// field names, plus numbered pairs whose names share the same digit 1 to 9.
		/// </summary>
		private void ComboBoxValue_SelectedValueChanged(object sender, EventArgs e)
		{
			// SelectedValue can be null while the list is being rebound, and nothing is filtered
			// then.
			if (comboBoxValue.SelectedValue == null)
			{
				return;
			}

            if (_fieldName == StringPool.GetString(978941))
			{
                LinkedLookupControl targetControl = FindControl(StringPool.GetString(978973));
				if (targetControl != null)
				{
					DataTable filteredTable;
					// An empty value means the blank row was chosen, so the dependent control gets
					// its full table back.
					if (comboBoxValue.SelectedValue.ToString() == "")
					{
						filteredTable = targetControl._lookupTable;
					}
					else
					{
						// Clone copies only the schema. The blank row is imported first so the
						// narrowed list still starts with an empty choice.
						filteredTable = targetControl._lookupTable.Clone();
						filteredTable.ImportRow(targetControl._lookupTable.Rows[0]);
                        foreach (DataRow dataRow in targetControl._lookupTable.Select(string.Format(StringPool.GetString(979320), Api.UnquoteSql(comboBoxValue.SelectedValue.ToString()))))
						{
							filteredTable.ImportRow(dataRow);
						}
					}

					targetControl.comboBoxValue.DataSource = filteredTable;
					// Resetting the target to its blank entry can raise the target's own handler,
					// which carries the reset further down a chain of linked controls.
					targetControl.comboBoxValue.SelectedValue = "";
				}
			}
            else if (_fieldName == StringPool.GetString(978973))
			{
                LinkedLookupControl targetControl = FindControl(StringPool.GetString(979039));
				if (targetControl != null)
				{
					DataTable filteredTable;
					if (comboBoxValue.SelectedValue.ToString() == "")
					{
						filteredTable = targetControl._lookupTable;
					}
					else
					{
						filteredTable = targetControl._lookupTable.Clone();
						filteredTable.ImportRow(targetControl._lookupTable.Rows[0]);
                        foreach (DataRow dataRow2 in targetControl._lookupTable.Select(string.Format(StringPool.GetString(979375), Api.UnquoteSql(comboBoxValue.SelectedValue.ToString()))))
						{
							filteredTable.ImportRow(dataRow2);
						}
					}

					targetControl.comboBoxValue.DataSource = filteredTable;
					targetControl.comboBoxValue.SelectedValue = "";
				}
			}
			else
			{
				// Tries suffixes 1 to 9 against this control's field name. The first match ends
				// the loop whether or not a target is found, and a name with no match does
				// nothing.
				int index = 1;
				while (index <= 9)
				{
					string suffix = index.ToString();

                    if (_fieldName == StringPool.GetString(979146) + suffix)
					{
                        LinkedLookupControl targetControl = FindControl(StringPool.GetString(979226) + suffix);
						if (targetControl == null)
						{
							break;
						}
						DataTable filteredTable;
						if (comboBoxValue.SelectedValue.ToString() == "")
						{
							filteredTable = targetControl._lookupTable;
						}
						else
						{
							filteredTable = targetControl._lookupTable.Clone();
							filteredTable.ImportRow(targetControl._lookupTable.Rows[0]);
                            foreach (DataRow dataRow3 in targetControl._lookupTable.Select(string.Format(StringPool.GetString(979434), Api.UnquoteSql(comboBoxValue.SelectedValue.ToString()))))
							{
								filteredTable.ImportRow(dataRow3);
							}
						}
						targetControl.comboBoxValue.DataSource = filteredTable;
						targetControl.comboBoxValue.SelectedValue = "";
						break;
					}
					else
					{
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Searches only the tree's top-level nodes and skips the node hosting this control. The
		/// cast is unchecked, so every other top-level node is expected to host a
		/// LinkedLookupControl. The first control whose field name matches is returned, or null if
		/// none matches.
		/// </summary>
		private LinkedLookupControl FindControl(string fieldName)
		{
			foreach (DevComponents.AdvTree.Node CNode1 in _tree.Nodes)
			{
                if (!ReferenceEquals(CNode1.HostedControl, this) && ((LinkedLookupControl)CNode1.HostedControl)._fieldName == fieldName)
				{
                    return (LinkedLookupControl)CNode1.HostedControl;
				}
			}
			return null;
		}

        /// <summary>
        /// Adds at most one condition for this field. The separator goes in only when the builder
        /// already holds text, so the first clause carries no leading separator.
        /// </summary>
        internal void AppendFilterClause(StringBuilder filter, string separator)
		{
			if (_lookupTable == null)
			{
				// If the text starts with the marker, the text after its first character plus a
				// suffix becomes the pattern.
				if (textBoxValue.Text.StartsWith(StringPool.GetString(21550)))
				{
					string pattern = textBoxValue.Text.Substring(1, textBoxValue.Text.Length - 1) + StringPool.GetString(836164);

					if (filter.Length > 0)
					{
						filter.Append(separator);
					}

					filter.AppendFormat(StringPool.GetString(979487), _fieldName, Api.UnquoteSql(pattern));
				}
				else if (textBoxValue.Text.IndexOf(StringPool.GetString(4518)) > -1)
				{
					// The text is split at the first occurrence of the range separator, and the
					// upper value starts three characters after that point. For example, with the
					// separator at index 4 in a 12-character text, fromValue is characters 0 to 3
					// and toValue is characters 7 to 11, a length of 12 - 4 - 3 = 5.
					string fromValue = textBoxValue.Text.Substring(0, textBoxValue.Text.IndexOf(StringPool.GetString(4518)));
					string toValue = textBoxValue.Text.Substring(textBoxValue.Text.IndexOf(StringPool.GetString(4518)) + 3, textBoxValue.Text.Length - textBoxValue.Text.IndexOf(StringPool.GetString(4518)) - 3);

					if (filter.Length > 0)
					{
						filter.Append(separator);
					}

					filter.AppendFormat(StringPool.GetString(979520), _fieldName, Api.UnquoteSql(fromValue), Api.UnquoteSql(toValue));
				}
				else if (textBoxValue.Text.Trim() != "")
				{
					string pattern = StringPool.GetString(836164) + textBoxValue.Text + StringPool.GetString(836164);

					if (filter.Length > 0)
					{
						filter.Append(separator);
					}

					filter.AppendFormat(StringPool.GetString(979487), _fieldName, Api.UnquoteSql(pattern));
				}
			}
			else if (comboBoxValue.SelectedValue != null)
			{
				if (comboBoxValue.SelectedValue.ToString() != "")
				{
					if (filter.Length > 0)
					{
						filter.Append(separator);
					}

					filter.AppendFormat(StringPool.GetString(721866), _fieldName, Api.UnquoteSql(comboBoxValue.SelectedValue.ToString()));
				}
			} 
		}
		#endregion

		#region Méthodes protégées

		/// <summary>
		/// InitializeComponent never assigns components, so the null check prevents a call on an
		/// unset container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants
		private System.ComponentModel.IContainer components;
		private RennoRio._BaseClasses.TorlevikLabelX labelCaption;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxValue;
		private RennoRio._BaseClasses.ComboBoxExReadOnly comboBoxValue;

        /// <summary>
        /// The combo box is placed at the same point as the text box and starts hidden. The
        /// constructor shows it and hides the text box only when a lookup table is given.
        /// </summary>
        private void InitializeComponent()
		{
			this.labelCaption = new RennoRio._BaseClasses.TorlevikLabelX();
            this.textBoxValue = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.comboBoxValue = new RennoRio._BaseClasses.ComboBoxExReadOnly();
			this.SuspendLayout();
			this.labelCaption.Anchor = AnchorStyles.Left;
			this.labelCaption.BackgroundStyle.Class = "";
			this.labelCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelCaption.Location = new System.Drawing.Point(3, 6);
            this.labelCaption.Name = StringPool.GetString(725089);
			this.labelCaption.Size = new System.Drawing.Size(126, 23);
			this.labelCaption.TabIndex = 0;
			this.labelCaption.Text = StringPool.GetString(979579);
			this.labelCaption.Text0 = "";
			this.labelCaption.TextAlignment = System.Drawing.StringAlignment.Far;
			this.textBoxValue.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.textBoxValue.Border.Class = StringPool.GetString(9106);
			this.textBoxValue.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.textBoxValue.Location = new System.Drawing.Point(137, 8);
            this.textBoxValue.Name = StringPool.GetString(914271);
			this.textBoxValue.Size = new System.Drawing.Size(263, 20);
			this.textBoxValue.TabIndex = 1;
            this.comboBoxValue.DisplayMember = StringPool.GetString(9748);
			this.comboBoxValue.DrawMode = DrawMode.OwnerDrawFixed;
			this.comboBoxValue.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxValue.FormattingEnabled = true;
			this.comboBoxValue.ItemHeight = 14;
			this.comboBoxValue.Location = new System.Drawing.Point(137, 8);
            this.comboBoxValue.Name = StringPool.GetString(979594);
			this.comboBoxValue.Size = new System.Drawing.Size(121, 20);
			this.comboBoxValue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxValue.TabIndex = 2;
			this.comboBoxValue.Visible = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.comboBoxValue);
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.labelCaption);
            this.Name = StringPool.GetString(979611);
			this.Size = new System.Drawing.Size(415, 35);
			this.ResumeLayout(false);

		}//InitializeComponent
		#endregion

		#endregion
	}
}
