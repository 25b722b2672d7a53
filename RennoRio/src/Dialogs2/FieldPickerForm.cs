/*
 * A dialog that lets the user pick one value, or a primary and a secondary value, of a given field
 * from the records of the module described by the passed SigBase. The constructor builds the
 * title, adjusts the layout, and builds a per-user row filter. It then chooses a label expression
 * and display mode, and finally calls LoadData. LoadData runs one or two queries and binds the
 * result tables to the combo trees. For the ANA module a plan combo is shown; changing the plan
 * rebuilds the filter and reloads. OK copies the selections into public fields that the caller
 * reads after the dialog closes.
 */
namespace Dialogs2
{
	using _Divers = global::RennoRio._Divers;
    using RennoRio.Sig;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Text;
	using System.Drawing;
	using System.Windows.Forms;
	using DevComponents.DotNetBar;
	using DevComponents.DotNetBar.Controls;
	using MercatorApi;
	using RennoRio;
	using RennoRio._BaseClasses;

	/// <summary>
	/// The private fields carry state from the constructor into BuildUserFilter, LoadData and
	/// OkButton_Click.
	/// </summary>
	internal class FieldPickerForm : BaseForm2007
	{
		/// <summary>
		/// Read by BuildUserFilter and LoadData, so it must be assigned before the first
		/// BuildUserFilter call in the constructor.
		/// </summary>
		private global::RennoRio.Sig.SigBase SigRecordService;

		private string _fieldName;

		/// <summary>
		/// Rebuilt from scratch on every BuildUserFilter call and pasted unchanged into the query
		/// text by LoadData.
		/// </summary>
		private string _filter = "";

		/// <summary>
		/// Stays empty unless the constructor picks a label column; LoadData inserts it right after
		/// the field name in each select.
		/// </summary>
		private string _labelExpression = "";

		/// <summary>
		/// When true, only PrimaryTree is used: LoadData builds a single query and SecondaryTree is
		/// hidden.
		/// </summary>
		private bool _singleValue;

		/// <summary>
		/// Set from planId only in the ANA branch when the plan is accepted, then updated by the
		/// combo handler.
		/// </summary>
		internal short SelectedId;

		/// <summary>
		/// 1 shows only the value column in the trees; 2 also shows a label column.
		/// </summary>
		private int _displayMode = 1;

		/// <summary>
		/// Filled only by OkButton_Click, so both selected values stay "" when the dialog is
		/// cancelled.
		/// </summary>
		internal string SelectedPrimaryValue = "";

		internal string SelectedSecondaryValue = "";

		private IContainer components = null;

		private PictureBox iconPicture;

		private ButtonX okButton;

		internal PanelEx TitlePanel;

		internal ComboBoxEx ModuleCombo;

		private ButtonX cancelButton;

		internal global::DevComponents.DotNetBar.Controls.ComboTree PrimaryTree;

		internal global::DevComponents.DotNetBar.Controls.ComboTree SecondaryTree;

		public FieldPickerForm(global::RennoRio.Sig.SigBase sig, string fieldName, bool singleValue, short planId)
		{
			SigRecordService = sig;
			// Upper-cased so the comparisons below do not depend on the caller's casing; the error
			// message further down still uses the parameter as passed.
			_fieldName = fieldName.ToUpper();
			_singleValue = singleValue;
			// Runs before InitializeComponent because it reads only SigRecordService and the
			// globals, never a control; the ANA branch may rebuild it with a plan condition.
			BuildUserFilter("");
			InitializeComponent();
			// The base title is a language-chosen text plus the module caption in the current
			// language; the chain below appends a suffix chosen by which field is being picked.
			TitlePanel.Text = _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1615251), StringPool.GetString(1615272), StringPool.GetString(1615291)) + sig.Caption[global::RennoRio.Globals.Langue] + StringPool.GetString(1615312);
			if (_fieldName == StringPool.GetString(119682))
			{
				Control panel = TitlePanel;
				panel.Text = panel.Text + _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(9685), StringPool.GetString(1615321), StringPool.GetString(844750));
			}
			else if (_fieldName == sig.Letter1 + StringPool.GetString(716470))
			{
				TitlePanel.Text += StringPool.GetString(33219);
			}
			else if (_fieldName == sig.Letter1 + StringPool.GetString(119699))
			{
				Control panel = TitlePanel;
				panel.Text = panel.Text + _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991), StringPool.GetString(571984));
			}
			else if (_fieldName == sig.Letter1 + StringPool.GetString(1615346))
			{
				// For this field and the next two, the suffix comes from a ParamsMap entry keyed
				// by a prefix, the module letter and the language; an empty entry falls back to a
				// generic language text plus a fixed suffix.
				if (global::RennoRio.Globals.ParamsMap[StringPool.GetString(1615357) + sig.Letter1 + StringPool.GetString(115331) + global::RennoRio.Globals.Langue] == "")
				{
					Control panel = TitlePanel;
					panel.Text = panel.Text + _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1567356), StringPool.GetString(1615368), StringPool.GetString(1615383)) + StringPool.GetString(1615390);
				}
				else
				{
					Control panel = TitlePanel;
					panel.Text = panel.Text + global::RennoRio.Globals.ParamsMap[StringPool.GetString(1615357) + sig.Letter1 + StringPool.GetString(115331) + global::RennoRio.Globals.Langue];
				}
			}
			else if (_fieldName == sig.Letter1 + StringPool.GetString(1615395))
			{
				if (global::RennoRio.Globals.ParamsMap[StringPool.GetString(1615406) + sig.Letter1 + StringPool.GetString(115331) + global::RennoRio.Globals.Langue] == "")
				{
					Control panel = TitlePanel;
					panel.Text = panel.Text + _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1567356), StringPool.GetString(1615368), StringPool.GetString(1615383)) + StringPool.GetString(1558920);
				}
				else
				{
					Control panel = TitlePanel;
					panel.Text = panel.Text + global::RennoRio.Globals.ParamsMap[StringPool.GetString(1615406) + sig.Letter1 + StringPool.GetString(115331) + global::RennoRio.Globals.Langue];
				}
			}
			else if (_fieldName == sig.Letter1 + StringPool.GetString(1615417))
			{
				if (global::RennoRio.Globals.ParamsMap[StringPool.GetString(1615428) + sig.Letter1 + StringPool.GetString(115331) + global::RennoRio.Globals.Langue] == "")
				{
					Control panel = TitlePanel;
					panel.Text = panel.Text + _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1567356), StringPool.GetString(1615368), StringPool.GetString(1615383)) + StringPool.GetString(1615439);
				}
				else
				{
					Control panel = TitlePanel;
					panel.Text = panel.Text + global::RennoRio.Globals.ParamsMap[StringPool.GetString(1615428) + sig.Letter1 + StringPool.GetString(115331) + global::RennoRio.Globals.Langue];
				}
			}
			iconPicture.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(TitlePanel);
			cancelButton.Text = global::MercatorApi.Api.Iif_langue(global::RennoRio.Globals.Langue, 1);
			// Width 429 keeps PrimaryTree (x 74 to 364) inside the form while cutting off
			// SecondaryTree, which starts at x 383.
			if (singleValue)
			{
				Width = 429;
				SecondaryTree.Visible = false;
			}
			// Outside ANA the combo is hidden and everything below moves up 37 pixels: the trees
			// go from top 113 to 76, exactly where the combo was.
			if (sig.Module != _SigEnum.ANA)
			{
				ModuleCombo.Visible = false;
				PrimaryTree.Top -= 37;
				SecondaryTree.Top -= 37;
				Height = Height - 37;
			}
			else
			{
				// Plan names are read for 1 to 9 and the loop stops at the first missing or empty
				// entry, so entries for 1, 2 and 4 yield only plans 1 and 2; an item with value 0
				// is always appended last.
				List<TorlevikComboItem> items = new List<TorlevikComboItem>();
				for (int i = 1; i <= 9; i++)
				{
					if (!global::RennoRio.Globals.ParamsMap.ContainsKey(StringPool.GetString(60348) + i.ToString()))
					{
						break;
					}
					if (global::RennoRio.Globals.ParamsMap[StringPool.GetString(60348) + i.ToString()] == "")
					{
						break;
					}
					items.Add(new TorlevikComboItem(global::RennoRio.Globals.ParamsMap[StringPool.GetString(60348) + i.ToString()], (short)i));
				}
				items.Add(new TorlevikComboItem(_Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1430235), StringPool.GetString(1430246), StringPool.GetString(1430261)), (short)0));
				ModuleCombo.ValueMember = StringPool.GetString(10197);
				ModuleCombo.DisplayMember = StringPool.GetString(9685);
				ModuleCombo.DataSource = items;
				// A planId larger than the item count disables OK and returns early, so no label
				// expression is set and no data is loaded.
				if (items.Count >= planId)
				{
					// The handler is attached only after this assignment, so setting the initial
					// value does not trigger an extra LoadData.
					ModuleCombo.SelectedValue = planId;
					if (planId > 0)
					{
						// A positive plan id adds a condition formatted with that id; 0 means no
						// plan restriction.
						BuildUserFilter(string.Format(StringPool.GetString(1614952), planId));
					}
					else
					{
						BuildUserFilter("");
					}
					SelectedId = planId;
					ModuleCombo.SelectedValueChanged += ModuleCombo_SelectedValueChanged;
				}
				else
				{
					okButton.Enabled = false;
					return;
				}
			}
			// Picks a label column: the language-specific one when it exists in FieldList, else a
			// fallback, and switches to display mode 2; outside STOCK this is skipped when the
			// picked field is that label field itself.
			if (sig.Module == _SigEnum.STOCK && _fieldName != StringPool.GetString(119682))
			{
				if (sig.FieldList.ContainsKey(StringPool.GetString(119682) + global::RennoRio.Globals.Langue))
				{
					_labelExpression = string.Format(StringPool.GetString(1615444), global::RennoRio.Globals.Langue);
				}
				else
				{
					_labelExpression = StringPool.GetString(1615582);
				}
				_displayMode = 2;
			}
			else if (sig.Module != _SigEnum.STOCK)
			{
				if (_fieldName != sig.Letter1 + StringPool.GetString(119699))
				{
					if (sig.FieldList.ContainsKey(sig.Letter1 + StringPool.GetString(119699) + global::RennoRio.Globals.Langue))
					{
						_labelExpression = string.Format(StringPool.GetString(1615615), global::RennoRio.Globals.Langue, sig.Letter1);
					}
					else
					{
						_labelExpression = string.Format(StringPool.GetString(1615747), sig.Letter1);
					}
					_displayMode = 2;
				}
			}
			// The picked field must exist in FieldList; otherwise an error is shown, OK is
			// disabled and no query runs.
			if (!sig.FieldList.ContainsKey(_fieldName))
			{
				okButton.Enabled = false;
				global::RennoRio.Dialogs.Stop(sig.Module.ToString() + StringPool.GetString(4744) + fieldName + _Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(31004), StringPool.GetString(1615778), StringPool.GetString(1615811)));
				return;
			}
			LoadData();
		}

		/// <summary>
		/// Converts the combo value to a short, rebuilds the filter with or without the plan
		/// condition, and reloads both trees.
		/// </summary>
		private void ModuleCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			SelectedId = Convert.ToInt16(ModuleCombo.SelectedValue);
			if (SelectedId > 0)
			{
				BuildUserFilter(string.Format(StringPool.GetString(1614952), ModuleCombo.SelectedValue));
			}
			else
			{
				BuildUserFilter("");
			}
			LoadData();
		}

		/// <summary>
		/// Resets the filter to baseFilter, then appends up to three conditions from the current
		/// user. Each is added only when the user value applies and the module has the matching
		/// field. Single quotes in text values are doubled, so a'b becomes a''b inside the literal.
		/// </summary>
		private void BuildUserFilter(string baseFilter)
		{
			_filter = baseFilter;
			if (global::RennoRio.Globals.CurrentUser[StringPool.GetString(571266)].ToString() != "")
			{
				if (SigRecordService.FieldList.ContainsKey(SigRecordService.Letter1 + StringPool.GetString(1358379)))
				{
					FieldPickerForm form = this;
					string current = form._filter;
					string updated = current + StringPool.GetString(938914) + global::RennoRio.Globals.CurrentUser[StringPool.GetString(571266)].ToString().Replace("'", "''") + StringPool.GetString(1358390) + SigRecordService.Letter1.ToLower() + StringPool.GetString(1358395);
					form._filter = updated;
				}
			}
			// A numeric user level below 99 adds a condition; 99 or more adds none.
			if (Convert.ToInt32(global::RennoRio.Globals.CurrentUser[StringPool.GetString(24437)]) < 99)
			{
				if (SigRecordService.FieldList.ContainsKey(SigRecordService.Letter1 + StringPool.GetString(1358414)))
				{
					FieldPickerForm form = this;
					string current = form._filter;
					string updated = current + StringPool.GetString(256766) + SigRecordService.Letter1.ToLower() + StringPool.GetString(1358429) + global::RennoRio.Globals.CurrentUser[StringPool.GetString(24437)].ToString() + StringPool.GetString(16911);
					form._filter = updated;
				}
			}
			if (global::RennoRio.Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
			{
				if (SigRecordService.FieldList.ContainsKey(SigRecordService.Letter1 + StringPool.GetString(814134)))
				{
					FieldPickerForm form = this;
					string current = form._filter;
					form._filter = current + StringPool.GetString(1614989) + SigRecordService.Letter1.ToLower() + StringPool.GetString(1615022) + global::RennoRio.Globals.CurrentUser[StringPool.GetString(24301)].ToString().Replace("'", "''") + StringPool.GetString(24373);
				}
			}
			// When the filter opens with the given prefix, its first four characters are dropped
			// and replaced by another fixed text.
			if (_filter.StartsWith(StringPool.GetString(140003)))
			{
				_filter = StringPool.GetString(578395) + _filter.Substring(4);
			}
		}

		private void LoadData()
		{
			// The field name appears twice, and the module name and filter are spliced between
			// fixed fragments.
			string sql = StringPool.GetString(1615041) + _fieldName + StringPool.GetString(1615074) + _labelExpression + StringPool.GetString(37802) + SigRecordService.Module.ToString() + StringPool.GetString(1615093) + _filter + StringPool.GetString(608469) + _fieldName;
			string firstQuery = sql;
			// Unless single-valued, a second query of the same shape with an extra tail is
			// appended, so Zselect returns two tables; Tables[1] feeds SecondaryTree.
			sql = ((!_singleValue) ? (firstQuery + StringPool.GetString(1615114) + _fieldName + StringPool.GetString(1615074) + _labelExpression + StringPool.GetString(37802) + SigRecordService.Module.ToString() + StringPool.GetString(1615093) + _filter + StringPool.GetString(608469) + _fieldName + StringPool.GetString(1615151)) : firstQuery);
			DataSet ds = global::MercatorApi.Api.Zselect(global::RennoRio.Globals.RepData, sql);
			// On a null result OK is disabled and the trees keep whatever data they were bound to
			// before.
			if (ds == null)
			{
				okButton.Enabled = false;
				return;
			}
			// Trims trailing blanks, so the values later read from SelectedValue carry no padding.
			global::MercatorApi.Api.TrimEndDataSet(ds);
			// The value column is always displayed; mode 2 appends the label column.
			PrimaryTree.DisplayMembers = StringPool.GetString(1615162) + ((_displayMode != 2) ? "" : StringPool.GetString(1615173));
			PrimaryTree.ValueMember = StringPool.GetString(1615162);
			PrimaryTree.DataSource = ds.Tables[0];
			if (!_singleValue)
			{
				SecondaryTree.DisplayMembers = StringPool.GetString(1615162) + ((_displayMode != 2) ? "" : StringPool.GetString(1615173));
				SecondaryTree.ValueMember = StringPool.GetString(1615162);
				SecondaryTree.DataSource = ds.Tables[1];
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// Returning without setting DialogResult keeps the dialog open and focuses the tree
			// that lacks a selection.
			if (PrimaryTree.SelectedValue == null)
			{
				_Divers.FocusError(PrimaryTree);
				return;
			}
			if (!_singleValue && SecondaryTree.SelectedValue == null)
			{
				_Divers.FocusError(SecondaryTree);
				return;
			}
			SelectedPrimaryValue = PrimaryTree.SelectedValue.ToString();
			if (!_singleValue)
			{
				SelectedSecondaryValue = SecondaryTree.SelectedValue.ToString();
			}
			// Setting DialogResult closes the modal dialog; Cancel closes through the DialogResult
			// assigned to cancelButton in InitializeComponent.
			DialogResult = DialogResult.OK;
		}

		private void FieldPickerForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Unbinds both trees from the data tables when the form closes.
			PrimaryTree.DataSource = null;
			SecondaryTree.DataSource = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the widest form (client area 720 by 226) with the combo and both trees; the
		/// constructor later narrows or shortens it.
		/// </summary>
		private void InitializeComponent()
		{
			TitlePanel = new global::DevComponents.DotNetBar.PanelEx();
			iconPicture = new PictureBox();
			cancelButton = new ButtonX();
			okButton = new ButtonX();
			ModuleCombo = new ComboBoxEx();
			PrimaryTree = new global::DevComponents.DotNetBar.Controls.ComboTree();
			SecondaryTree = new global::DevComponents.DotNetBar.Controls.ComboTree();
			((System.ComponentModel.ISupportInitialize)iconPicture).BeginInit();
			SuspendLayout();
			TitlePanel.AntiAlias = false;
			TitlePanel.CanvasColor = SystemColors.Control;
			TitlePanel.Location = new System.Drawing.Point(53, 17);
			TitlePanel.Name = StringPool.GetString(22087);
			TitlePanel.Size = new System.Drawing.Size(306, 53);
			TitlePanel.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
			TitlePanel.Style.BorderWidth = 0;
			TitlePanel.Style.ForeColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelText;
			TitlePanel.Style.GradientAngle = 90;
			TitlePanel.Style.LineAlignment = StringAlignment.Near;
			TitlePanel.Style.WordWrap = true;
			TitlePanel.TabIndex = 0;
			iconPicture.BackColor = System.Drawing.Color.Transparent;
			iconPicture.Location = new System.Drawing.Point(10, 10);
			iconPicture.Name = StringPool.GetString(22106);
			iconPicture.Size = new System.Drawing.Size(32, 32);
			iconPicture.TabIndex = 7;
			iconPicture.TabStop = false;
			cancelButton.AccessibleRole = AccessibleRole.PushButton;
			cancelButton.Anchor = AnchorStyles.Bottom;
			cancelButton.ColorTable = global::DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(376, 182);
			cancelButton.Name = StringPool.GetString(8806);
			cancelButton.Size = new System.Drawing.Size(77, 24);
			cancelButton.TabIndex = 5;
			cancelButton.Text = StringPool.GetString(8831);
			okButton.AccessibleRole = AccessibleRole.PushButton;
			okButton.Anchor = AnchorStyles.Bottom;
			okButton.ColorTable = global::DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			okButton.Location = new System.Drawing.Point(293, 182);
			okButton.Name = StringPool.GetString(8846);
			okButton.Size = new System.Drawing.Size(77, 24);
			okButton.TabIndex = 4;
			okButton.Text = StringPool.GetString(8863);
			okButton.Click += OkButton_Click;
			ModuleCombo.DisplayMember = StringPool.GetString(9748);
			ModuleCombo.DrawMode = DrawMode.OwnerDrawFixed;
			ModuleCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			ModuleCombo.FormattingEnabled = true;
			ModuleCombo.ItemHeight = 14;
			ModuleCombo.Location = new System.Drawing.Point(74, 76);
			ModuleCombo.Name = StringPool.GetString(1615182);
			ModuleCombo.Size = new System.Drawing.Size(160, 20);
			ModuleCombo.TabIndex = 1;
			PrimaryTree.BackColor = SystemColors.Window;
			PrimaryTree.BackgroundStyle.Class = StringPool.GetString(9106);
			PrimaryTree.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
			PrimaryTree.ButtonDropDown.Visible = true;
			PrimaryTree.ColumnsVisible = false;
			PrimaryTree.FormattingEnabled = true;
			PrimaryTree.LicenseKey = StringPool.GetString(22605);
			PrimaryTree.Location = new System.Drawing.Point(74, 113);
			PrimaryTree.Name = StringPool.GetString(22678);
			PrimaryTree.Size = new System.Drawing.Size(290, 20);
			PrimaryTree.TabIndex = 2;
			SecondaryTree.BackColor = SystemColors.Window;
			SecondaryTree.BackgroundStyle.Class = StringPool.GetString(9106);
			SecondaryTree.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
			SecondaryTree.ButtonDropDown.Visible = true;
			SecondaryTree.ColumnsVisible = false;
			SecondaryTree.FormattingEnabled = true;
			SecondaryTree.LicenseKey = StringPool.GetString(22605);
			SecondaryTree.Location = new System.Drawing.Point(383, 113);
			SecondaryTree.Name = StringPool.GetString(1615207);
			SecondaryTree.Size = new System.Drawing.Size(290, 20);
			SecondaryTree.TabIndex = 3;
			base.AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(720, 226);
			Controls.Add(SecondaryTree);
			Controls.Add(PrimaryTree);
			Controls.Add(ModuleCombo);
			Controls.Add(TitlePanel);
			Controls.Add(iconPicture);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			DoubleBuffered = true;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringPool.GetString(1615228);
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterScreen;
			FormClosed += FieldPickerForm_FormClosed;
			((System.ComponentModel.ISupportInitialize)iconPicture).EndInit();
			ResumeLayout(false);
		}
	}

}
