/*
 * Shows a fixed-size dialog with up to four drop-down lists. Each list offers the same entries,
 * read in key order from Globals.ParamsMap, after an empty entry with value 0. The constructor
 * hides the unused rows from the bottom up, binds a separate list to each shown combo, preselects
 * entry n for level n and shrinks the window by the hidden rows. Combo_KeyUp is shared by all four
 * combos and resets one to the empty entry. Dispose unbinds the lists. The combos are internal
 * fields, so code in the same assembly can read their SelectedValue, and OK and Cancel close the
 * form through their DialogResult.
 */
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using RennoRio._BaseClasses;
using RennoRio;

namespace Dialogs2
{
    internal class SelectionDialog3 : BaseForm2007
    {
        IContainer components;
        System.Windows.Forms.PictureBox IconPictureBox;
        DevComponents.DotNetBar.ButtonX OkBtn;
        internal DevComponents.DotNetBar.PanelEx HeaderPanel;
        internal DevComponents.DotNetBar.ButtonX CancelBtn;
        /// <summary>
        /// Level1Combo is never hidden and is always bound, whatever visibleCount is.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.ComboBoxEx Level1Combo;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx Level2Combo;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx Level3Combo;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx Level4Combo;

        /// <summary>
        /// visibleCount is the number of levels shown, from 1 to 4; values below 1 still leave
        /// Level1Combo visible.
        /// </summary>
        public SelectionDialog3(int visibleCount)
        {
            InitializeComponent();
            IconPictureBox.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(HeaderPanel);
            // Replaces the Cancel caption set in InitializeComponent with the text returned for
            // Globals.Langue.
            CancelBtn.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            // The checks cascade. For example, visibleCount 1 passes all three tests and hides
            // combos 4, 3 and 2, while visibleCount 3 hides only Level4Combo.
            if (visibleCount < 4)
            {
                Level4Combo.Visible = false;
            }
            if (visibleCount < 3)
            {
                Level3Combo.Visible = false;
            }
            if (visibleCount < 2)
            {
                Level2Combo.Visible = false;
            }
            // Each combo needs its own list: sharing one DataSource would make bound combos share
            // a currency position and move together. Entry 0 with empty text means "no choice".
            List<TorlevikComboItem> items1 = new List<TorlevikComboItem>();
            items1.Add(new TorlevikComboItem("", (short)0));
            List<TorlevikComboItem> items2 = new List<TorlevikComboItem>();
            items2.Add(new TorlevikComboItem("", (short)0));
            List<TorlevikComboItem> items3 = new List<TorlevikComboItem>();
            items3.Add(new TorlevikComboItem("", (short)0));
            List<TorlevikComboItem> items4 = new List<TorlevikComboItem>();
            items4.Add(new TorlevikComboItem("", (short)0));
            // Items are read in key order 1 to 9 and the loop stops at the first missing or empty
            // entry, so a gap hides every later entry even if it is set.
            for (int index = 1; index <= 9; index++)
            {
                // The key is a fixed StringPool prefix followed by the index digits, so entry 3 is
                // looked up under the prefix plus "3".
                if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(60348) + index.ToString()))
                    break;
                // Attention, si la colonne sélectionnée est vide, la boucle s'arête
                if (string.IsNullOrEmpty(Globals.ParamsMap[StringPool.GetString(60348) + index.ToString()].ToString()))
                    break;
                // The parameter value becomes the shown text and the index becomes the value. It
                // is cast to short here and in every SelectedValue assignment, so stored and
                // looked-up values have the same type.
                items1.Add(new TorlevikComboItem(Globals.ParamsMap[StringPool.GetString(60348) + index.ToString()], (short)index));
                items2.Add(new TorlevikComboItem(Globals.ParamsMap[StringPool.GetString(60348) + index.ToString()], (short)index));
                items3.Add(new TorlevikComboItem(Globals.ParamsMap[StringPool.GetString(60348) + index.ToString()], (short)index));
                items4.Add(new TorlevikComboItem(Globals.ParamsMap[StringPool.GetString(60348) + index.ToString()], (short)index));
            }
            // ValueMember and DisplayMember are set before DataSource, so the binding uses them at
            // once. This replaces the DisplayMember set in InitializeComponent.
            Level1Combo.ValueMember = StringPool.GetString(10197);
            Level1Combo.DisplayMember = StringPool.GetString(9685);
            Level1Combo.DataSource = items1;
            // Defaults to level n picking entry n. If fewer entries are configured, the value is
            // not in the list and nothing useful is selected.
            Level1Combo.SelectedValue = (short)1;
            // Hidden combos get no DataSource, so reading their SelectedValue gives no chosen
            // entry.
            if (visibleCount >= 2)
            {
                Level2Combo.ValueMember = StringPool.GetString(10197);
                Level2Combo.DisplayMember = StringPool.GetString(9685);
                Level2Combo.DataSource = items2;
                Level2Combo.SelectedValue = (short)2;
            }
            if (visibleCount >= 3)
            {
                Level3Combo.ValueMember = StringPool.GetString(10197);
                Level3Combo.DisplayMember = StringPool.GetString(9685);
                Level3Combo.DataSource = items3;
                Level3Combo.SelectedValue = (short)3;
            }
            if (visibleCount >= 4)
            {
                Level4Combo.ValueMember = StringPool.GetString(10197);
                Level4Combo.DisplayMember = StringPool.GetString(9685);
                Level4Combo.DataSource = items4;
                Level4Combo.SelectedValue = (short)4;
            }
            // Each hidden level removes one 26-pixel row (row pitch between combos is 26, 76 to
            // 102). Example: visibleCount 2 takes 2 * 26 = 52 off the height. A value above 4
            // would make the window grow instead.
            Height = Height - (4 - visibleCount) * 26;
        }

        /// <summary>
        /// Delete or Backspace selects entry 0, the empty item, because a DropDownList combo cannot
        /// be cleared by typing.
        /// </summary>
        private void Combo_KeyUp(object sender, KeyEventArgs e)
        {
            // Other keys are ignored. The sender is cast to ComboBoxEx, so only the four combos
            // should have this handler attached.
            if ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back))
            {
                ((DevComponents.DotNetBar.Controls.ComboBoxEx)sender).SelectedValue = (short)0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the bound lists before the controls are disposed.
                Level1Combo.DataSource = null;
                // Level2Combo to Level4Combo may never have been bound if they were hidden.
                // Clearing them is still done for all four.
                Level2Combo.DataSource = null;
                Level3Combo.DataSource = null;
                Level4Combo.DataSource = null;
            }
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the combos at x 131, with y from 76 to 154 in 26-pixel steps. OK and Cancel are
        /// anchored to the bottom, so they move up when the constructor lowers Height and stay
        /// below the last shown combo.
        /// </summary>
        private void InitializeComponent()
        {
            this.HeaderPanel = new DevComponents.DotNetBar.PanelEx();
            this.IconPictureBox = new System.Windows.Forms.PictureBox();
            this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
            this.OkBtn = new DevComponents.DotNetBar.ButtonX();
            this.Level1Combo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Level2Combo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Level3Combo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Level4Combo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.AntiAlias = false;
            this.HeaderPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.HeaderPanel.Location = new System.Drawing.Point(53, 17);
            this.HeaderPanel.Name = StringPool.GetString(22087);
            this.HeaderPanel.Size = new System.Drawing.Size(306, 53);
            this.HeaderPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.HeaderPanel.Style.BorderWidth = 0;
            this.HeaderPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.HeaderPanel.Style.GradientAngle = 90;
            this.HeaderPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.HeaderPanel.Style.WordWrap = true;
            this.HeaderPanel.TabIndex = 0;
            // 
            // IconPictureBox
            // 
            this.IconPictureBox.Location = new System.Drawing.Point(10, 10);
            this.IconPictureBox.Name = StringPool.GetString(22106);
            this.IconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.IconPictureBox.TabIndex = 7;
            this.IconPictureBox.TabStop = false;
            this.IconPictureBox.BackColor = System.Drawing.Color.Transparent;
            
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(201, 206);
            this.CancelBtn.Name = StringPool.GetString(22157);
            this.CancelBtn.Size = new System.Drawing.Size(77, 24);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = StringPool.GetString(8831);
            // 
            // OkBtn
            // 
            this.OkBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OkBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkBtn.Location = new System.Drawing.Point(118, 206);
            this.OkBtn.Name = StringPool.GetString(22179);
            this.OkBtn.Size = new System.Drawing.Size(77, 24);
            this.OkBtn.TabIndex = 5;
            this.OkBtn.Text = StringPool.GetString(8863);
            // 
            // Level1Combo
            // 
            this.Level1Combo.DisplayMember = StringPool.GetString(9748);
            this.Level1Combo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Level1Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level1Combo.FormattingEnabled = true;
            this.Level1Combo.ItemHeight = 14;
            this.Level1Combo.Location = new System.Drawing.Point(131, 76);
            this.Level1Combo.Name = StringPool.GetString(1035713);
            this.Level1Combo.Size = new System.Drawing.Size(130, 20);
            this.Level1Combo.TabIndex = 1;
            this.Level1Combo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Combo_KeyUp);
            // 
            // Level2Combo
            // 
            this.Level2Combo.DisplayMember = StringPool.GetString(9748);
            this.Level2Combo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Level2Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level2Combo.FormattingEnabled = true;
            this.Level2Combo.ItemHeight = 14;
            this.Level2Combo.Location = new System.Drawing.Point(131, 102);
            this.Level2Combo.Name = StringPool.GetString(1035740);
            this.Level2Combo.Size = new System.Drawing.Size(130, 20);
            this.Level2Combo.TabIndex = 2;
            this.Level2Combo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Combo_KeyUp);
            // 
            // Level3Combo
            // 
            this.Level3Combo.DisplayMember = StringPool.GetString(9748);
            this.Level3Combo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Level3Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level3Combo.FormattingEnabled = true;
            this.Level3Combo.ItemHeight = 14;
            this.Level3Combo.Location = new System.Drawing.Point(131, 128);
            this.Level3Combo.Name = StringPool.GetString(1035767);
            this.Level3Combo.Size = new System.Drawing.Size(130, 20);
            this.Level3Combo.TabIndex = 3;
            this.Level3Combo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Combo_KeyUp);
            // 
            // Level4Combo
            // 
            this.Level4Combo.DisplayMember = StringPool.GetString(9748);
            this.Level4Combo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Level4Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level4Combo.FormattingEnabled = true;
            this.Level4Combo.ItemHeight = 14;
            this.Level4Combo.Location = new System.Drawing.Point(131, 154);
            this.Level4Combo.Name = StringPool.GetString(1035794);
            this.Level4Combo.Size = new System.Drawing.Size(130, 20);
            this.Level4Combo.TabIndex = 4;
            this.Level4Combo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Combo_KeyUp);
            // 
            // SelectionDialog3
            // 
            this.AcceptButton = this.OkBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(371, 250);
            this.Controls.Add(this.Level4Combo);
            this.Controls.Add(this.Level3Combo);
            this.Controls.Add(this.Level2Combo);
            this.Controls.Add(this.Level1Combo);
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.IconPictureBox);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1035821);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
