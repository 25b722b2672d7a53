/*
 * A dockable panel shows comparison results in the billing form's tab strip, with three read-only
 * totals bound by source name and two action buttons in a bottom bar. One button runs the engine's
 * comparison and closes the tab if it returns true. The other closes the tab, asking first when
 * comparison lines hold added or modified rows. Closing redocks the panel, removes its tab and
 * page, drops the two comparison tables for the current TypeVA, and resets the form's active
 * editor and comparison reference. A barcode-terminal menu item imports items into the comparison
 * lines.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using MercatorApi;
using RennoRio.BarcodeTerm;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;

namespace RennoRio.Forms.Billing.BillingObjects
{
    [ToolboxItem(false)]
    public class Comparison : DetachableContainer
    {
        /// <summary>
        /// Assigned outside this class; every handler and IsModifie go through Editor.Engine, so it
        /// must be set before any of them runs.
        /// </summary>
        internal LinesEditor Editor;
        private IContainer components = null;
        #region UI elements
        private DevComponents.DotNetBar.ButtonX ButtonOnglet;
        private DevComponents.DotNetBar.ButtonX ButtonControle;
        private BleuPro PanelHaut;
        /// <summary>
        /// These three inputs are read-only and bound through their Source names; the constructor
        /// gives the two value inputs Globals.PictBase and the quantity input Globals.PictQ as
        /// display formats.
        /// </summary>
        internal BindableDoubleInput QuantityInput;
        internal BindableDoubleInput LeftValueInput;
        internal BindableDoubleInput MiddleValueInput;
        public ButtonXPro others;
        private ButtonItemPro itemPda;
        #endregion

        public Comparison()
        {
            InitializeComponent();
            // Runtime texts replace the designer texts according to Globals.Langue.
            ButtonOnglet.Text = Api.Iif_langue(Globals.Langue, 1);
            ButtonControle.Text = _Divers.Iif_langue(Globals.Langue, "Export CSV", "Comparer", "Comparison");
            LeftValueInput.DisplayFormat = Globals.PictBase;
            MiddleValueInput.DisplayFormat = Globals.PictBase;
            QuantityInput.DisplayFormat = Globals.PictQ;
            // The enabled check below reads itemPda after this call, so the two must stay in this
            // order.
            BarcodeTerm.BarcodeTerm.ConfigureBarcodeTermButton(itemPda, ViewComparePdaEdition, false);
            // itemPda is the only sub-item of others, so the menu button is hidden when it is
            // disabled.
            if (!itemPda.Enabled) others.Visible = false;
        }

        /// <summary>
        /// Read-only access to the same editor held in Editor.
        /// </summary>
        public LinesEditor LinesEditor
        {
            get { return Editor; }
        }

        /// <summary>
        /// Deleted or unchanged rows do not count as unsaved changes.
        /// </summary>
        private bool IsModifie
        {
            get
            {
                // Returns at the first Added or Modified row; an empty table, or one holding only
                // Deleted and Unchanged rows, gives false.
                foreach (DataRow dr in Editor.Engine.LIGNES_COMPARE.Rows)
                {
                    switch (dr.RowState)
                    {
                        case DataRowState.Added:
                        case DataRowState.Modified:
                                return true;
                    }
                }
                return false;
            }
        }

        private void PanelHaut_Resize(object sender, EventArgs e)
        {
            // Keeps both buttons at a fixed distance from the right edge, e.g. width 839 puts them
            // at 576 and 707.
            ButtonOnglet.Left = PanelHaut.Width - 263;
            ButtonControle.Left = PanelHaut.Width - 132;
        }

        /// <summary>
        /// Wired to ButtonOnglet's Click, not ButtonControle's. It asks for confirmation only when
        /// comparison lines hold added or modified rows; a No answer leaves the tab open.
        /// </summary>
        private void ButtonControle_Click(object sender, EventArgs e)
        {
            if (IsModifie)
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) return;
            }
            CloseComparisonTab();
        }

        internal void CloseComparisonTab()
        {
            // An undocked panel is redocked first, so its page is back on the form before it is
            // removed and disposed.
            if (DockState == DockStateEnum.Undocked) Redock();
            // Selecting the first tab before removal keeps the strip from having the removed tab
            // selected.
            Editor.Engine.BillingForm.tabStrip.Tabs[0].PerformClick();
            // Assumes the comparison tab is always the last tab in the strip.
            BillingTabItem tab = (BillingTabItem)Editor.Engine.BillingForm.tabStrip.Tabs[Editor.Engine.BillingForm.tabStrip.Tabs.Count - 1];
            Editor.Engine.BillingForm.tabStrip.Tabs.Remove(tab);
            Editor.Engine.BillingForm.Controls.Remove((Control)tab.Page);
            tab.Dispose();
            tab.Page.Dispose();
            // Tables.Remove(string) throws if no table of that name exists, so these names must
            // match the ones created for this TypeVA.
            Editor.Engine.DataSet.Tables.Remove(String.Format("TextsComparisons{0}", Editor.Engine.TypeVA));
            Editor.Engine.DataSet.Tables.Remove(String.Format("ActionsComparisons{0}", Editor.Engine.TypeVA));
            // Resetting to Standard sends later line actions back to the standard editor.
            Editor.Engine.BillingForm.ActiveEditor = BillingFormActiveLinesEditor.Standard;
            // Clearing the reference marks that no comparison is open.
            Editor.Engine.BillingForm.comparison = null;
        }

        /// <summary>
        /// Wired to ButtonControle's Click. The tab closes only when Compare returns true, so on
        /// false the tab and its tables stay in place.
        /// </summary>
        private void ButtonCompare_Click(object sender, EventArgs e)
        {
            // Compare's result alone decides whether the tab closes; nothing else is undone on
            // false.
            if (Editor.Engine.Compare())
            {
                CloseComparisonTab();
            }
        }

        private void ViewComparePdaEdition(BarcodeTerm.BarcodeTerm myBarcode)
        {
            BillingForm frm = Editor.Engine.BillingForm;
            // Switches the active editor first so the import goes into the comparison lines.
            if (frm.ActiveEditor != BillingFormActiveLinesEditor.Comparison)
            {
                // With this switch, ProcessImportItems receives the form while the comparison
                // editor is active.
                frm.ActiveEditor = BillingFormActiveLinesEditor.Comparison;
            }
            myBarcode.ProcessImportItems(frm);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never assigns components, so this check keeps Dispose from
                // touching a null container.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call runs for both disposing values, after any components are released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ButtonControle = new DevComponents.DotNetBar.ButtonX();
            ButtonOnglet = new DevComponents.DotNetBar.ButtonX();
            PanelHaut = new BleuPro();
            QuantityInput = new BindableDoubleInput();
            MiddleValueInput = new BindableDoubleInput();
            LeftValueInput = new BindableDoubleInput();
            others = new ButtonXPro();
            itemPda = new ButtonItemPro();
            PanelHaut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(QuantityInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(MiddleValueInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(LeftValueInput)).BeginInit();
            SuspendLayout();
            // 
            // ButtonControle
            // 
            ButtonControle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            ButtonControle.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            ButtonControle.Image = global::Dialogs2.Resources2.savecompare32;
            ButtonControle.Location = new System.Drawing.Point(709, 4);
            ButtonControle.Name = "ButtonControle";
            ButtonControle.Size = new System.Drawing.Size(120, 48);
            ButtonControle.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            ButtonControle.TabIndex = 1;
            ButtonControle.Text = "Comparer";
            ButtonControle.Click += ButtonCompare_Click;
            // 
            // ButtonOnglet
            // 
            ButtonOnglet.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            ButtonOnglet.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            ButtonOnglet.Image = global::Dialogs2.Resources2.cancelclose32;
            ButtonOnglet.Location = new System.Drawing.Point(578, 4);
            ButtonOnglet.Name = "ButtonOnglet";
            ButtonOnglet.Size = new System.Drawing.Size(120, 48);
            ButtonOnglet.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            ButtonOnglet.TabIndex = 0;
            ButtonOnglet.Text = "Exporter";
            ButtonOnglet.Click += ButtonControle_Click;
            // 
            // PanelHaut
            // 
            PanelHaut.Controls.Add(others);
            PanelHaut.Controls.Add(QuantityInput);
            PanelHaut.Controls.Add(MiddleValueInput);
            PanelHaut.Controls.Add(LeftValueInput);
            PanelHaut.Controls.Add(ButtonControle);
            PanelHaut.Controls.Add(ButtonOnglet);
            PanelHaut.Dock = System.Windows.Forms.DockStyle.Bottom;
            PanelHaut.Location = new System.Drawing.Point(0, 319);
            PanelHaut.MinimumSize = new System.Drawing.Size(0, 0);
            PanelHaut.MaximumSize = new System.Drawing.Size(0, 0);
            PanelHaut.Name = "PanelHaut";
            PanelHaut.PrefUserName = null;
            PanelHaut.Size = new System.Drawing.Size(839, 58);
            PanelHaut.TabIndex = 1;
            PanelHaut.Resize += new EventHandler(PanelHaut_Resize);
            // 
            // QuantityInput
            // 
            QuantityInput.Border.Class = "TextBoxBorder";
            QuantityInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            QuantityInput.Location = new System.Drawing.Point(318, 20);
            QuantityInput.Name = "zGroupHT";
            QuantityInput.ReadOnly = true;
            QuantityInput.Size = new System.Drawing.Size(103, 20);
            QuantityInput.Source = "zGroupHT";
            QuantityInput.TabIndex = 4;
            QuantityInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // MiddleValueInput
            // 
            MiddleValueInput.Border.Class = "TextBoxBorder";
            MiddleValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            MiddleValueInput.Location = new System.Drawing.Point(135, 20);
            MiddleValueInput.Name = "zDiffHT";
            MiddleValueInput.ReadOnly = true;
            MiddleValueInput.Size = new System.Drawing.Size(103, 20);
            MiddleValueInput.Source = "zDiffHT";
            MiddleValueInput.TabIndex = 3;
            MiddleValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LeftValueInput
            // 
            LeftValueInput.Border.Class = "TextBoxBorder";
            LeftValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LeftValueInput.Location = new System.Drawing.Point(26, 20);
            LeftValueInput.Name = "zDiffQ";
            LeftValueInput.ReadOnly = true;
            LeftValueInput.Size = new System.Drawing.Size(103, 20);
            LeftValueInput.Source = "zDiffQ";
            LeftValueInput.TabIndex = 2;
            LeftValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

            // others
            // 
            others.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            others.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { itemPda });
            others.SubItemsExpandWidth = 16;
            others.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            others.Image = global::Dialogs2.Resources2.pda32;
            others.Location = new System.Drawing.Point(452, 4);
            others.Name = "others";
            others.Size = new System.Drawing.Size(120, 48);
            others.TabIndex = 5;
            others.Text = "Autre";
            others.TextE = "";
            others.TextN = "";
            // itemPda
            // 
            itemPda.GlobalItem = false;
            itemPda.Image = global::Dialogs2.Resources2.pda16;
            itemPda.Image32 = global::Dialogs2.Resources2.pda32;
            itemPda.Name = "itemPda";
            itemPda.Text = "Autre";
            itemPda.TextE = "";
            itemPda.TextN = "";
            // 
            // Comparison
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelHaut);
            Name = "Comparaison";
            Size = new System.Drawing.Size(839, 377);
            PanelHaut.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(QuantityInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(MiddleValueInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(LeftValueInput)).EndInit();
            ResumeLayout(false);
        }
    }
}
