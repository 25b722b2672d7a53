/*
 * Shows a dialog where the user picks a number from 1 to 40 and five option values from drop-down
 * lists. The constructor takes a map from number to a comma-separated option string. Form_Load
 * fills the five combos and then runs NumberInput_ValueChanged. That handler loads the saved
 * choice for the current number into the combos and enables the delete button only if such an
 * entry exists. The caller reads the result from the dialog result and GetSelectedOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
    internal partial class ParamOptionPickerDialog : BaseForm2007
    {
        /// <summary>
        /// Stored as the caller's own reference, so changes the caller makes to the map after
        /// construction are seen here. Each value is expected to split on ',' into five parts, one
        /// per combo in order.
        /// </summary>
        private Dictionary<int, string> optionsByNumber;
        /// <summary>
        /// Button and title texts are chosen by Globals.Langue through Iif_langue, after
        /// InitializeComponent has set the defaults.
        /// </summary>
        public ParamOptionPickerDialog(Dictionary<int, string> definitions)
        {
            this.optionsByNumber = definitions;
            this.InitializeComponent();
            this.btnCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            this.pbxIcon.Image = _Divers.GetSystemImage(MessageBoxIcon.Question);
            this.pnlTitle.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1436823), StringPool.GetString(1436823), StringPool.GetString(1436866));
            this.btnDelete.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(21518), StringPool.GetString(21531), StringPool.GetString(21499));
        }
        private void Form_Load(object sender, EventArgs e)
        {
            // Option lists 1 to 4 are built the same way: a pooled string is split on ',' and each
            // part becomes both the shown text and the stored value.
            List<TorlevikComboItem> comboItems = new List<TorlevikComboItem>();
            string[] array = StringPool.GetString(951605).Split(new char[]
            {
                ','
            });
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                comboItems.Add(new TorlevikComboItem(text, text));
            }
            this.cbOption1.DisplayMember = StringPool.GetString(9685);
            this.cbOption1.ValueMember = StringPool.GetString(9708);
            // DataSource is assigned after DisplayMember and ValueMember, replacing the
            // DisplayMember set in InitializeComponent.
            this.cbOption1.DataSource = comboItems;
            List<TorlevikComboItem> comboItems2 = new List<TorlevikComboItem>();
            array = StringPool.GetString(951727).Split(new char[]
            {
                ','
            });
            for (int j = 0; j < array.Length; j++)
            {
                string text2 = array[j];
                comboItems2.Add(new TorlevikComboItem(text2, text2));
            }
            this.cbOption2.DisplayMember = StringPool.GetString(9685);
            this.cbOption2.ValueMember = StringPool.GetString(9708);
            this.cbOption2.DataSource = comboItems2;
            List<TorlevikComboItem> comboItems3 = new List<TorlevikComboItem>();
            array = StringPool.GetString(951745).Split(new char[]
            {
                ','
            });
            for (int k = 0; k < array.Length; k++)
            {
                string text3 = array[k];
                comboItems3.Add(new TorlevikComboItem(text3, text3));
            }
            this.cbOption3.DisplayMember = StringPool.GetString(9685);
            this.cbOption3.ValueMember = StringPool.GetString(9708);
            this.cbOption3.DataSource = comboItems3;
            List<TorlevikComboItem> comboItems4 = new List<TorlevikComboItem>();
            array = StringPool.GetString(951752).Split(new char[]
            {
                ','
            });
            for (int l = 0; l < array.Length; l++)
            {
                string text4 = array[l];
                comboItems4.Add(new TorlevikComboItem(text4, text4));
            }
            this.cbOption4.DisplayMember = StringPool.GetString(9685);
            this.cbOption4.ValueMember = StringPool.GetString(9708);
            this.cbOption4.DataSource = comboItems4;
            // The fifth list is fixed at two items, each with its own display text and value.
            List<TorlevikComboItem> comboItems5 = new List<TorlevikComboItem>();
            comboItems5.Add(new TorlevikComboItem(StringPool.GetString(951969), StringPool.GetString(952029)));
            comboItems5.Add(new TorlevikComboItem(StringPool.GetString(951986), StringPool.GetString(951966)));
            this.cbOption5.DisplayMember = StringPool.GetString(9685);
            this.cbOption5.ValueMember = StringPool.GetString(9708);
            this.cbOption5.DataSource = comboItems5;
            // Runs last because NumberInput_ValueChanged and ContainsValue read each combo's
            // DataSource, which exists only after the lines above.
            this.NumberInput_ValueChanged(null, null);
        }
        /// <summary>
        /// Expects every combo to have a selected value. It joins them in combo order 1 to 5 with
        /// the pooled separator, the same order NumberInput_ValueChanged uses when it reads an
        /// entry.
        /// </summary>
        internal string GetSelectedOptions()
        {
            return this.cbOption1.SelectedValue.ToString() + StringPool.GetString(1283) + this.cbOption2.SelectedValue.ToString() + StringPool.GetString(1283) + this.cbOption3.SelectedValue.ToString() + StringPool.GetString(1283) + this.cbOption4.SelectedValue.ToString() + StringPool.GetString(1283) + this.cbOption5.SelectedValue.ToString();
        }
        /// <summary>
        /// Example: if the map holds 3 → "A,B,C,D,E" and the user picks 3, "A" is selected in
        /// cbOption1 if it is in that list, "B" in cbOption2, and so on. A part that is not in its
        /// list leaves that combo as it was. If the entry does not split into five parts, no combo
        /// changes, but delete is still enabled.
        /// </summary>
        private void NumberInput_ValueChanged(object sender, EventArgs e)
        {
            if (this.optionsByNumber.ContainsKey(this.numberInput.Value))
            {
                string[] array = this.optionsByNumber[this.numberInput.Value].Split(new char[]
                {
                    ','
                });
                if (array.Length == 5)
                {
                    int i = 0;
                    ComboBoxEx[] combos = new ComboBoxEx[]
                    {
                        this.cbOption1,
                        this.cbOption2,
                        this.cbOption3,
                        this.cbOption4,
                        this.cbOption5
                    };
                    for (int j = 0; j < array.Length; j++)
                    {
                        string text = array[j];
                        if (this.ContainsValue(combos[i], text))
                        {
                            combos[i].SelectedValue = text;
                        }
                        i++;
                    }
                }
                // Delete is enabled only for a number that has a stored entry. The button closes
                // the dialog with DialogResult.No.
                this.btnDelete.Enabled = true;
                return;
            }
            this.btnDelete.Enabled = false;
        }
        /// <summary>
        /// A linear search of the combo's bound list that compares each item's Id with the value.
        /// It is used so that only values already in the list are assigned to SelectedValue.
        /// </summary>
        private bool ContainsValue(ComboBoxEx comboBox, string value)
        {
            List<TorlevikComboItem> list = (List<TorlevikComboItem>)comboBox.DataSource;
            List<TorlevikComboItem>.Enumerator enumerator = list.GetEnumerator();
            while (enumerator.MoveNext())
            {
                TorlevikComboItem current = enumerator.Current;
                if (current.Id == value)
                {
                    return true;
                }
            }
            return false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Limits numberInput to the range 1 to 40. The ValueChanged handler is attached after the
        /// initial Value = 1 is set, so that setting does not run the handler before the combos
        /// have their data.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOk = new DevComponents.DotNetBar.ButtonX();
            this.pnlTitle = new DevComponents.DotNetBar.PanelEx();
            this.pbxIcon = new System.Windows.Forms.PictureBox();
            this.lblNumber = new RennoRio._BaseClasses.LabelX();
            this.lblOption1 = new RennoRio._BaseClasses.LabelX();
            this.cbOption1 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lblOption2 = new RennoRio._BaseClasses.LabelX();
            this.lblOption3 = new RennoRio._BaseClasses.LabelX();
            this.lblOption4 = new RennoRio._BaseClasses.LabelX();
            this.lblOption5 = new RennoRio._BaseClasses.LabelX();
            this.numberInput = new DevComponents.Editors.IntegerInput();
            this.cbOption2 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.cbOption3 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.cbOption4 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.cbOption5 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.btnDelete = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)this.pbxIcon).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numberInput).BeginInit();
            base.SuspendLayout();
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(114, 259);
            this.btnCancel.Name = StringPool.GetString(8806);
            this.btnCancel.Size = new System.Drawing.Size(77, 24);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = StringPool.GetString(8831);
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(31, 259);
            this.btnOk.Name = StringPool.GetString(8846);
            this.btnOk.Size = new System.Drawing.Size(77, 24);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = StringPool.GetString(8863);
            this.pnlTitle.AntiAlias = false;
            this.pnlTitle.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlTitle.Location = new System.Drawing.Point(55, 19);
            this.pnlTitle.Name = StringPool.GetString(22087);
            this.pnlTitle.Size = new System.Drawing.Size(342, 32);
            this.pnlTitle.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlTitle.Style.BorderWidth = 0;
            this.pnlTitle.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlTitle.Style.GradientAngle = 90;
            this.pnlTitle.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.pnlTitle.Style.WordWrap = true;
            this.pnlTitle.TabIndex = 15;
            this.pbxIcon.BackColor = System.Drawing.Color.Transparent;
            this.pbxIcon.Location = new System.Drawing.Point(12, 12);
            this.pbxIcon.Name = StringPool.GetString(22106);
            this.pbxIcon.Size = new System.Drawing.Size(32, 32);
            this.pbxIcon.TabIndex = 5;
            this.pbxIcon.TabStop = false;
            this.lblNumber.BackgroundStyle.Class = "";
            this.lblNumber.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblNumber.Location = new System.Drawing.Point(14, 65);
            this.lblNumber.Name = StringPool.GetString(725100);
            this.lblNumber.Size = new System.Drawing.Size(106, 23);
            this.lblNumber.TabIndex = 0;
            this.lblNumber.Text = StringPool.GetString(1436485);
            this.lblNumber.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblOption1.BackgroundStyle.Class = "";
            this.lblOption1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOption1.Location = new System.Drawing.Point(14, 91);
            this.lblOption1.Name = StringPool.GetString(1436498);
            this.lblOption1.Size = new System.Drawing.Size(106, 23);
            this.lblOption1.TabIndex = 2;
            this.lblOption1.Text = StringPool.GetString(1436513);
            this.lblOption1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.cbOption1.DisplayMember = StringPool.GetString(9748);
            this.cbOption1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOption1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOption1.FormattingEnabled = true;
            this.cbOption1.ItemHeight = 14;
            this.cbOption1.Location = new System.Drawing.Point(137, 94);
            this.cbOption1.Name = StringPool.GetString(1436526);
            this.cbOption1.Size = new System.Drawing.Size(102, 20);
            this.cbOption1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbOption1.TabIndex = 3;
            this.lblOption2.BackgroundStyle.Class = "";
            this.lblOption2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOption2.Location = new System.Drawing.Point(14, 120);
            this.lblOption2.Name = StringPool.GetString(1436545);
            this.lblOption2.Size = new System.Drawing.Size(106, 23);
            this.lblOption2.TabIndex = 4;
            this.lblOption2.Text = StringPool.GetString(1436560);
            this.lblOption2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblOption3.BackgroundStyle.Class = "";
            this.lblOption3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOption3.Location = new System.Drawing.Point(14, 149);
            this.lblOption3.Name = StringPool.GetString(1436577);
            this.lblOption3.Size = new System.Drawing.Size(106, 23);
            this.lblOption3.TabIndex = 6;
            this.lblOption3.Text = StringPool.GetString(1436592);
            this.lblOption3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblOption4.BackgroundStyle.Class = "";
            this.lblOption4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOption4.Location = new System.Drawing.Point(14, 178);
            this.lblOption4.Name = StringPool.GetString(1436603);
            this.lblOption4.Size = new System.Drawing.Size(106, 23);
            this.lblOption4.TabIndex = 8;
            this.lblOption4.Text = StringPool.GetString(1436618);
            this.lblOption4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblOption5.BackgroundStyle.Class = "";
            this.lblOption5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOption5.Location = new System.Drawing.Point(14, 203);
            this.lblOption5.Name = StringPool.GetString(1436631);
            this.lblOption5.Size = new System.Drawing.Size(106, 23);
            this.lblOption5.TabIndex = 10;
            this.lblOption5.Text = StringPool.GetString(1436646);
            this.lblOption5.TextAlignment = System.Drawing.StringAlignment.Far;
            this.numberInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.numberInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.numberInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.numberInput.Location = new System.Drawing.Point(137, 67);
            this.numberInput.MaxValue = 40;
            this.numberInput.MinValue = 1;
            this.numberInput.Name = StringPool.GetString(9291);
            this.numberInput.ShowUpDown = true;
            this.numberInput.Size = new System.Drawing.Size(55, 20);
            this.numberInput.TabIndex = 1;
            this.numberInput.Value = 1;
            this.numberInput.ValueChanged += new System.EventHandler(this.NumberInput_ValueChanged);
            this.cbOption2.DisplayMember = StringPool.GetString(9748);
            this.cbOption2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOption2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOption2.FormattingEnabled = true;
            this.cbOption2.ItemHeight = 14;
            this.cbOption2.Location = new System.Drawing.Point(137, 123);
            this.cbOption2.Name = StringPool.GetString(1436673);
            this.cbOption2.Size = new System.Drawing.Size(102, 20);
            this.cbOption2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbOption2.TabIndex = 5;
            this.cbOption3.DisplayMember = StringPool.GetString(9748);
            this.cbOption3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOption3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOption3.FormattingEnabled = true;
            this.cbOption3.ItemHeight = 14;
            this.cbOption3.Location = new System.Drawing.Point(137, 152);
            this.cbOption3.Name = StringPool.GetString(1436696);
            this.cbOption3.Size = new System.Drawing.Size(102, 20);
            this.cbOption3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbOption3.TabIndex = 7;
            this.cbOption4.DisplayMember = StringPool.GetString(9748);
            this.cbOption4.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOption4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOption4.FormattingEnabled = true;
            this.cbOption4.ItemHeight = 14;
            this.cbOption4.Location = new System.Drawing.Point(137, 179);
            this.cbOption4.Name = StringPool.GetString(1436713);
            this.cbOption4.Size = new System.Drawing.Size(102, 20);
            this.cbOption4.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbOption4.TabIndex = 9;
            this.cbOption5.DisplayMember = StringPool.GetString(9748);
            this.cbOption5.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOption5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOption5.FormattingEnabled = true;
            this.cbOption5.ItemHeight = 14;
            this.cbOption5.Location = new System.Drawing.Point(137, 206);
            this.cbOption5.Name = StringPool.GetString(1436732);
            this.cbOption5.Size = new System.Drawing.Size(102, 20);
            this.cbOption5.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbOption5.TabIndex = 11;
            this.btnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnDelete.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnDelete.Location = new System.Drawing.Point(197, 259);
            this.btnDelete.Name = StringPool.GetString(1436765);
            this.btnDelete.Size = new System.Drawing.Size(77, 24);
            this.btnDelete.TabIndex = 14;
            this.btnDelete.Text = StringPool.GetString(21499);
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(304, 302);
            base.Controls.Add(this.btnDelete);
            base.Controls.Add(this.cbOption5);
            base.Controls.Add(this.cbOption4);
            base.Controls.Add(this.cbOption3);
            base.Controls.Add(this.cbOption2);
            base.Controls.Add(this.numberInput);
            base.Controls.Add(this.lblOption5);
            base.Controls.Add(this.lblOption4);
            base.Controls.Add(this.lblOption3);
            base.Controls.Add(this.lblOption2);
            base.Controls.Add(this.cbOption1);
            base.Controls.Add(this.lblOption1);
            base.Controls.Add(this.lblNumber);
            base.Controls.Add(this.pnlTitle);
            base.Controls.Add(this.pbxIcon);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            this.DoubleBuffered = true;
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = StringPool.GetString(1436790);
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            base.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)this.pbxIcon).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numberInput).EndInit();
            base.ResumeLayout(false);
        }
    }
}
