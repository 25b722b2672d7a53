/*
 * A touch-screen control for entering cash deposit lines. LoadData builds a column of account
 * buttons from the uncashedGroupsDetails rows and a column of denomination buttons from the
 * cashCategories rows, plus a numeric keyboard. Each line is a tree node hosting a
 * CashAmountEditor. Clicking a button changes the selected line and stores the choice in fields
 * that AddAccountNode reads when it creates later lines. EnsureBlankNode keeps one zero-amount
 * line open for entry, so LoadData must run before any click, because the handlers and
 * SelectDefaultAccount read remittanceData.
 */
namespace RennoRio.Forms.Gescom.GescomClasses
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Dialogs2;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using RennoRio._BaseClasses;

    /// <summary>
    /// Keeps the control out of the designer toolbox; it is built in code, and its buttons only
    /// exist after LoadData.
    /// </summary>
    [ToolboxItem(false)]
    public class GescomCashDepositBankRemittingLignesTouch : UserControl
    {
        /// <summary>
        /// Assigned only in LoadData; SelectDefaultAccount and AddAccountNode read its tables, so
        /// they fail with a null reference before LoadData runs.
        /// </summary>
        internal DataSet remittanceData;

        private string _repartLibelle;
        private string _defReglement;
        private string _lineLibelle;
        private string _lineDisplayFormat;
        internal string lineCountText;
        internal int lineCount;
        private DevComponents.DotNetBar.Keyboard.KeyboardControl kbdCDegre;
        internal bool showControls;
        private IContainer components;
        private Panel panel3;
        private TorlevikLabelX labelTotalCount;
        internal BindableIntegerInput countInput;
        private Panel panelBottom;
        private DevComponents.AdvTree.NodeConnector NodeConnector4;
        private DevComponents.DotNetBar.ElementStyle ElementStyle4;
        private Panel panelMiddle;
        internal DevComponents.AdvTree.AdvTree tree;
        /// <summary>
        /// A value of -1 means no account is selected yet; SelectDefaultAccount treats any value
        /// not above zero the same way.
        /// </summary>
        private int _currentRepart = -1;
        /// <summary>
        /// The decimal count handed to new lines until a denomination button is clicked.
        /// </summary>
        private int _lineDecimals = 2;

        public GescomCashDepositBankRemittingLignesTouch()
        {
            this.InitializeComponent();
        }

        private void _UserControl_BackColorChanged(object sender, EventArgs e)
        {
            this.panelMiddle.BackColor = BackColor;
            this.panel3.BackColor = BackColor;
            this.panelBottom.BackColor = BackColor;
        }

        internal void LoadData(DataSet ds, bool showTotalCount)
        {
            remittanceData = ds;
            // Finds the cash category whose code equals the caisse parameter; results[0] throws if
            // no row matches, so that parameter must name an existing category.
            DataRow[] results = remittanceData.Tables["cashCategories"].Select(string.Format("code = {0}", MercatorApi.Api.UnquoteSql(Globals.ParamsMap["caisse"])));
            this.lineCount = Convert.ToInt32(results[0]["decimales"]);
            // Builds the display mask from the category's decimal count with the same formula
            // RemittanceLineButton uses, so a line on the till's own currency is shown the same
            // way as a line picked by button.
            this.lineCountText = "1." + MercatorApi.Api.Iif(lineCount > 0, "0", "") +
                                 MercatorApi.Api.Replicate("0", this.lineCount);
            // The account that gets no button defaults to 1. From version 860 the
            // toDateDefaultTemplate parameter can replace it; if that value does not parse,
            // TryParse leaves 0, which the loop below already skips, so every non-zero account
            // then gets a button.
            int iToDateDefaultTemplate = 1;
            if (Globals.VersionNumber >= 860)
                if (Globals.ParamsMap.ContainsKey("toDateDefaultTemplate"))
                    int.TryParse(Globals.ParamsMap["toDateDefaultTemplate"], out iToDateDefaultTemplate);


            var iIndex = 0;
            // Stacks one button per account in uncashedGroupsDetails, leaving a 5-pixel gap under
            // the 46-pixel top band. For example, the third button (iIndex 2) lands at y = 46 + 2
            // × 35 = 116.
            foreach (DataRow dr in remittanceData.Tables["uncashedGroupsDetails"].Rows)
            {
                if (Convert.ToInt32(dr["repartition"]) != 0)
                {
                    if (Convert.ToInt32(dr["repartition"]) != iToDateDefaultTemplate)
                    {
                        var btnRepart = new AccountButton(Convert.ToInt32(dr["repartition"]))
                                            {
                                                AccessibleRole = AccessibleRole.PushButton,
                                                ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground,
                                                Name = "btnRepart" + iIndex,
                                                Size = new Size(200, 30),
                                                Text = dr["localLocale"].ToString(),
                                                Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled,
                                                TabIndex = iIndex
                                            };
                        btnRepart.Location = new Point(5, 46 + iIndex*(btnRepart.Size.Height + 5));
                        // The first button shown becomes the selected account, which gives
                        // EnsureBlankNode and SelectDefaultAccount a starting account.
                        if (iIndex == 0)
                        {
                            btnRepart.Image = Resources2.selected;
                            _currentRepart = btnRepart.accountId;
                            _repartLibelle = btnRepart.Text;
                        }
                        btnRepart.Click += btnRepart_Click;
                        panel3.Controls.Add(btnRepart);
                        if (iIndex == 0)
                            panel3.Width = btnRepart.Size.Width + 8;
                        iIndex++;
                    }
                }
            }
            iIndex = 0;

            // Same stacking as the account buttons, but at x = 0 in panelBottom and with one
            // button per cash category.
            foreach (DataRow dr in remittanceData.Tables["cashCategories"].Rows)
            {
                var btnDegre = new RemittanceLineButton(dr["value"].ToString(), Convert.ToInt32(dr["decimales"]))
                                   {
                                       AccessibleRole = AccessibleRole.PushButton,
                                       ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground,
                                       Name = "btnDegre" + iIndex,
                                       Size = new Size(80, 30),
                                       Text = dr["libelle"].ToString(),
                                       Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled,
                                       TabIndex = iIndex
                                   };
                btnDegre.Location = new Point(0, 46 + iIndex*(btnDegre.Size.Height + 5));
                // Marks the denomination that matches the till parameter as selected. _defReglement
                // stays null, so until a button is clicked new lines are the default currency line
                // that CashAmountEditor builds from the global parameters and the till's decimals.
                if (dr["value"].ToString() == Globals.ParamsMap["caisse"])
                {
                    btnDegre.Image = Resources2.selected;
                }
                btnDegre.Click += btnDegre_Click;
                panelBottom.Controls.Add(btnDegre);
                iIndex++;
            }

            this.labelTotalCount.Visible = showTotalCount;
            this.countInput.Visible = showTotalCount;
            // Binds the count box to the uncashedGroups table. It is shown only when
            // showTotalCount is true.
            this.countInput.CreateBinding(ds.Tables["uncashedGroups"]);
            // Steps of 1, replacing the 0 set in InitializeComponent, so the up/down arrows change
            // the count.
            this.countInput.Increment = 1;
            this.countInput.MinValue = 0;
            this.kbdCDegre = new DevComponents.DotNetBar.Keyboard.KeyboardControl(DevComponents.DotNetBar.Keyboard.KbLayoutEnum.Numeric);
            // Placed 245 pixels in from the right edge of panelBottom. At its designed width of
            // 350 this puts it at x = 105, clear of the 80-pixel denomination buttons.
            this.kbdCDegre.Location = new Point(panelBottom.Width - 245, 46);
            this.kbdCDegre.Visible = true;
            this.kbdCDegre.Text = "kbdResultatEncais";
            this.kbdCDegre.IsTopBarVisible = false;
            this.kbdCDegre.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.panelBottom.Controls.Add(this.kbdCDegre);
            // Sends keystrokes on the control to the on-screen keyboard, so a physical keyboard
            // and the touch keys feed the same input.
            this.KeyDown += this.OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (this.kbdCDegre != null)
            {
                this.kbdCDegre.PostKey((int) e.KeyCode);
                e.Handled = true;
            }
        }

        private void btnRepart_Click(object sender, EventArgs e)
        {
            var btnRepart = (AccountButton) sender;
            // With an empty tree there is no selected line to relabel, so a blank line is created
            // first and then selected by EnsureBlankNode.
            if (tree.Nodes.Count == 0)
                EnsureBlankNode();
            if (tree.SelectedNode != null)
            {
                var item = (CashAmountEditor) tree.SelectedNode.HostedControl;
                // Relabels only the selected line. The loop below updates the marks and the stored
                // account that later lines inherit.
                item.SetLineLabel(btnRepart.accountId, btnRepart.Text);

                // Runs a type check because panel3 also holds the count label and the count input.
                foreach (Control control in panel3.Controls)
                {
                    if (control is AccountButton)
                    {
                        var button = (AccountButton) control;
                        if (button.accountId == btnRepart.accountId)
                        {
                            button.Image = Resources2.selected;
                            _currentRepart = btnRepart.accountId;
                            _repartLibelle = btnRepart.Text;
                        }
                        else
                        {
                            button.Image = null;
                        }
                    }
                }
                // Adds a new zero line only if relabelling left none.
                EnsureBlankNode();
                RefreshSelection();
            }
        }

        private void btnDegre_Click(object sender, EventArgs e)
        {
            var btnDegre = (RemittanceLineButton) sender;
            if (tree.Nodes.Count == 0)
                EnsureBlankNode();
            if (tree.SelectedNode != null)
            {
                var item = (CashAmountEditor)tree.SelectedNode.HostedControl;
                // Applies the denomination's code, label, decimals and mask to the selected line
                // only.
                item.LoadAmount(btnDegre.lineCode, btnDegre.Text, btnDegre.lineDecimals, btnDegre.lineDisplay);

                foreach (Control control in panelBottom.Controls)
                {
                    if (control is RemittanceLineButton)
                    {
                        var button = (RemittanceLineButton) control;
                        if (button.lineCode == btnDegre.lineCode)
                        {
                            button.Image = Resources2.selected;
                            // These four fields become the defaults that AddAccountNode passes to
                            // each new CashAmountEditor.
                            _defReglement = btnDegre.lineCode;
                            _lineLibelle = btnDegre.Text;
                            // The denomination's decimal count is stored in _lineDecimals and
                            // passed to each new line in that position.
                            _lineDecimals = btnDegre.lineDecimals;
                            _lineDisplayFormat = btnDegre.lineDisplay;
                        }
                        else
                        {
                            button.Image = null;
                        }
                    }
                }
                EnsureBlankNode();
                RefreshSelection();
            }
        }

        /// <summary>
        /// Prefers the account selected last. Otherwise it falls back to the first
        /// uncashedGroupsDetails row, which throws if that table is empty and may be an account
        /// that has no button.
        /// </summary>
        internal void SelectDefaultAccount()
        {
            if (_currentRepart > 0)
            {
                AddAccountNode(this._currentRepart, this._repartLibelle);
                return;
            }
            AddAccountNode(Convert.ToInt32(remittanceData.Tables["uncashedGroupsDetails"].Rows[0]["repartition"]),
                           remittanceData.Tables["uncashedGroupsDetails"].Rows[0]["localLocale"].ToString());
        }

        /// <summary>
        /// Creates a zero-amount line with the current denomination settings and marks the matching
        /// account button. The stored label is read from uncashedGroupsDetails for that
        /// repartition, not taken from repartLib.
        /// </summary>
        internal void AddAccountNode(int repart, string repartLib)
        {
            var item = new DevComponents.AdvTree.Node();

            item.HostedControl = new CashAmountEditor(this, item, 0d, lineCountText, repart, repartLib, _defReglement, _lineLibelle, _lineDecimals, _lineDisplayFormat);
            int iAddedTo = this.tree.Nodes.Add(item);

            foreach (Control control in panel3.Controls)
            {
                if (control is AccountButton)
                {
                    var button = (AccountButton) control;
                    if (button.accountId == repart)
                    {
                        button.Image = Resources2.selected;
                        _currentRepart = repart;
                        _repartLibelle = xFunctions.xLookupLocalString(remittanceData.Tables["uncashedGroupsDetails"],
                                                                       "repartition=" + repart.ToString(), "localLocale");
                    }
                    else
                    {
                        button.Image = null;
                    }
                }
            }
        }

        /// <summary>
        /// Treats a line as blank when its amount rounds to zero at 5 decimals, so 0.000001 counts
        /// as blank. Only when no line is blank does it add one at the end, select it, give it the
        /// current account and focus its amount, so each call adds at most one line.
        /// </summary>
        internal void EnsureBlankNode()
        {
            bool bNoResteFind = false;
            
            for (var i = 0; i < this.tree.Nodes.Count; i++)
            {
                var item = (CashAmountEditor) tree.Nodes[i].HostedControl;
                if (Math.Round(item.AmountValue, 5) == 0.0)
                {
                    bNoResteFind = true;
                    break;
                }
            }
            
            if (!bNoResteFind)
            {
                SelectDefaultAccount();
                // The new node is always last, because AddAccountNode appends.
                tree.SelectedNode = tree.Nodes[tree.Nodes.Count - 1];
                var newLine = (CashAmountEditor)tree.SelectedNode.HostedControl;
                if (this._currentRepart > 0)
                    newLine.SetLineLabel(this._currentRepart, this._repartLibelle);
                newLine.FocusAmount();
            }
        }

        internal void RefreshSelection()
        {
        }

        /// <summary>
        /// Moves input focus to the first line's amount. It does nothing when the tree is empty.
        /// </summary>
        internal void RefreshFirstNode()
        {
            if (tree.Nodes.Count > 0)
                ((CashAmountEditor) tree.Nodes[0].HostedControl).FocusAmount();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: two right-docked columns, panelBottom (350 wide) for denominations and the
        /// keyboard and panel3 (257 wide) for accounts and the count. A 46-pixel top band matches
        /// the y = 46 start of the button stacks, and the tree fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel3 = new Panel();
            this.panelMiddle = new Panel();
            this.tree = new DevComponents.AdvTree.AdvTree();
            this.NodeConnector4 = new DevComponents.AdvTree.NodeConnector();
            this.ElementStyle4 = new DevComponents.DotNetBar.ElementStyle();
            this.panelBottom = new Panel();
            this.labelTotalCount = new TorlevikLabelX();
            this.countInput = new BindableIntegerInput();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.tree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.countInput)).BeginInit();
            this.SuspendLayout();

            this.panel3.Controls.Add(this.labelTotalCount);
            this.panel3.Controls.Add(this.countInput);
            this.panel3.Dock = DockStyle.Right;
            this.panel3.Location = new Point(177, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(257, 315);
            this.panel3.TabIndex = 5;
            this.panelMiddle.Dock = DockStyle.Top;
            this.panelMiddle.Location = new Point(0, 0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new Size(177, 46);
            this.panelMiddle.TabIndex = 7;
            this.tree.AccessibleRole = AccessibleRole.Outline;
            this.tree.AllowDrop = true;
            this.tree.BackColor = SystemColors.Window;
            this.tree.BackgroundStyle.Class = "TreeBorderKey";
            this.tree.BackgroundStyle.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            this.tree.Dock = DockStyle.Fill;

            this.tree.LicenseKey = "YOUR-LICENSE-KEY";
            this.tree.Location = new Point(0, 46);
            this.tree.Name = "ItemsSource";

            this.tree.NodesConnector = this.NodeConnector4;
            this.tree.NodeStyle = this.ElementStyle4;
            this.tree.PathSeparator = ";";
            this.tree.Size = new Size(177, 269);
            this.tree.Styles.Add(this.ElementStyle4);
            this.tree.TabIndex = 8;
            this.tree.Text = "ItemsSource";
            this.tree.Click += new EventHandler(this.tree_Click);
            this.NodeConnector4.LineColor = SystemColors.ControlText;
            // elementStyle4
            this.ElementStyle4.Class = "";
            this.ElementStyle4.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            this.ElementStyle4.Name = "elementStyle4";
            this.ElementStyle4.TextColor = SystemColors.ControlText;

            // panelCDegre
            this.panelBottom.Dock = DockStyle.Right;
            this.panelBottom.Location = new Point(434, 0);
            this.panelBottom.Name = "panelCDegre";
            this.panelBottom.Size = new Size(350, 315);
            this.panelBottom.TabIndex = 4;
            this.labelTotalCount.Anchor = AnchorStyles.Bottom;
            this.labelTotalCount.AutoSize = true;
            this.labelTotalCount.BackgroundStyle.Class = "";
            this.labelTotalCount.BackgroundStyle.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            this.labelTotalCount.Location = new Point(66, 283);
            this.labelTotalCount.Name = "labelTotalCount";
            this.labelTotalCount.Size = new Size(54, 15);
            this.labelTotalCount.TabIndex = 3;
            this.labelTotalCount.Text = "Nb billets :";
            this.labelTotalCount.Text0 = "";
            this.labelTotalCount.TextAlignment = StringAlignment.Far;
            this.labelTotalCount.TextE = "deposit416";
            this.labelTotalCount.TextN = "labelTOTAL";
            this.countInput.Anchor = AnchorStyles.Bottom;
            this.countInput.BackgroundStyle.Class = "TextBoxBorder";
            this.countInput.BackgroundStyle.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            this.countInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.countInput.Increment = 0;
            this.countInput.Location = new Point(127, 282);
            this.countInput.Name = "numericTotalCount";
            this.countInput.ShowUpDown = true;
            this.countInput.Size = new Size(60, 20);
            this.countInput.Source = "caisse";
            this.countInput.TabIndex = 4;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panelBottom);
            this.Name = "GescomCashDepositBankRemittingLignesTouch";
            this.Size = new Size(784, 315);
            this.BackColorChanged += this._UserControl_BackColorChanged;
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.tree)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.countInput)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Links a button to a repartition id. Selection is matched by this id, not by the button
        /// text.
        /// </summary>
        internal class AccountButton : DevComponents.DotNetBar.ButtonX
        {
            internal int accountId;

            public AccountButton(int i)
            {
                accountId = i;
            }
        }

        /// <summary>
        /// Button for one cash category: lineCode is the category value, lineDecimals its decimal
        /// count, and lineDisplay the mask built from that count.
        /// </summary>
        internal class RemittanceLineButton : DevComponents.DotNetBar.ButtonX
        {
            internal string lineCode;
            internal int lineDecimals;
            internal string lineDisplay;

            /// <summary>
            /// Holds the same mask formula as lineCountText in LoadData, so two lines with equal
            /// decimals show the same mask.
            /// </summary>
            public RemittanceLineButton(string i, int dec)
            {
                lineCode = i;
                lineDecimals = dec;
                lineDisplay = "1." + MercatorApi.Api.Iif(dec > 0, "0", "") + MercatorApi.Api.Replicate("0", dec);
            }
        }

        /// <summary>
        /// Clicking an empty tree creates the first entry line.
        /// </summary>
        private void tree_Click(object sender, EventArgs e)
        {
            if (tree.Nodes.Count == 0)
                EnsureBlankNode();
        }

    }
}
