/*
 * A panel of six option checkboxes, a label and a read-only amount field. The constructor builds
 * the controls, then outside design mode formats the label from a resource string and sets the
 * amount's display format. Ticking the deliveries box disables and clears both subordinate boxes,
 * and unticking re-enables them. Dispose releases the component container before the base control.
 */
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using System.Xml.Serialization;
using System.Management;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
  /// <summary>
  /// Keeps the panel out of the designer toolbox, so it is only created from code.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class GescomAskDeliveriesInvoicingPanel : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    private RennoRio._BaseClasses.LabelX LblPanelAskDeliveries;
    /// <summary>
    /// Internal, like the checkboxes below, so code in the same assembly can read or set these
    /// controls directly.
    /// </summary>
    internal RennoRio._BaseClasses.DoubleInputReadOnlyPro AmountInput;
    internal RennoRio._BaseClasses.BindableCheckBox DeliveriesCheckBox;
    internal RennoRio._BaseClasses.BindableCheckBox InvoicesCheckBox;
    internal RennoRio._BaseClasses.BindableCheckBox DeliveryDatesCheckBox;
    internal RennoRio._BaseClasses.BindableCheckBox InvoiceDatesCheckBox;
    internal RennoRio._BaseClasses.BindableCheckBox SubordinateCheckBox;
    internal RennoRio._BaseClasses.BindableCheckBox SubordinateDatesCheckBox;

    public GescomAskDeliveriesInvoicingPanel()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();

        // Globals is not set up in the designer, so the label text and amount format are only
        // applied at run time.
        if (!Globals.DesignModeFlag)
        {
            // Construction du label
            this.LblPanelAskDeliveries.Text = string.Format(MercatorStrings.ResGescomDialog.GetString("BlockInvoicingAskDeliveriesA"), Globals.ParamsMap[EvenementsConstantes.CODE]);

            // Shows the amount with the base display format used for the company's currency.
            this.AmountInput.DisplayFormat = Globals.PictBase;
        }
    }

    #region Method to manage actions on controles

    // Event raised when the deliveries checkbox changes => enable or disable the subordinate checkboxes
    private void OnStateChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
    {
        // Disabling follows the new state of the deliveries box: checked disables the subordinate
        // box, unchecked enables it again without restoring its former value.
        SubordinateCheckBox.Enabled = !e.NewChecked.Checked;
        // A disabled box is always cleared, so callers never read a checked value from a box the
        // user can't change.
        if (!SubordinateCheckBox.Enabled)
        {
            // A disabled subordinate box is always left unchecked, so a value ticked before
            // deliveries was chosen is not carried over; the guard skips the assignment when it is
            // already clear.
            if (SubordinateCheckBox.Checked)
                SubordinateCheckBox.Checked = false;
        }

        // Same rule as the subordinate box, applied to the subordinate dates box.
        SubordinateDatesCheckBox.Enabled = !e.NewChecked.Checked;
        if (!SubordinateDatesCheckBox.Enabled)
        {
            if (SubordinateDatesCheckBox.Checked)
                SubordinateDatesCheckBox.Checked = false;
        }
    }

    #endregion

    #region Code généré par le Concepteur Windows Form
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        // The null check keeps Dispose from throwing when no container was ever created.
        if(components != null)
        {
          components.Dispose();
        }
      }
      // The base call runs after the container is freed, on both the disposing and finalizer
      // paths.
      base.Dispose( disposing );
    }

    /// <summary>
    /// Only DeliveriesCheckBox has a handler wired here, so only its changes run OnStateChanged.
    /// </summary>
    private void InitializeComponent()
    {
            this.SubordinateDatesCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.SubordinateCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.AmountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.LblPanelAskDeliveries = new RennoRio._BaseClasses.LabelX();
            this.InvoiceDatesCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.DeliveryDatesCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.InvoicesCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.DeliveriesCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.AmountInput)).BeginInit();
            this.SuspendLayout();
            // 
            // SubordinateDatesCheckBox
            // 
            this.SubordinateDatesCheckBox.BackgroundStyle.Class = "";
            this.SubordinateDatesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SubordinateDatesCheckBox.Location = new System.Drawing.Point(185, 61);
            this.SubordinateDatesCheckBox.Name = "IgnoreCsv";
            this.SubordinateDatesCheckBox.Size = new System.Drawing.Size(184, 23);
            this.SubordinateDatesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.SubordinateDatesCheckBox.TabIndex = 5;
            this.SubordinateDatesCheckBox.Text = "IgnoreCsv";
            this.SubordinateDatesCheckBox.TextE = "IgnoreCsvE";
            this.SubordinateDatesCheckBox.TextN = "IgnoreCsvF";
            // 
            // SubordinateCheckBox
            // 
            this.SubordinateCheckBox.BackgroundStyle.Class = "";
            this.SubordinateCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SubordinateCheckBox.Location = new System.Drawing.Point(27, 61);
            this.SubordinateCheckBox.Name = "SelectNonGroupedLines";
            this.SubordinateCheckBox.Size = new System.Drawing.Size(152, 23);
            this.SubordinateCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.SubordinateCheckBox.TabIndex = 4;
            this.SubordinateCheckBox.Text = "SelectNonGroupedLines";
            this.SubordinateCheckBox.TextE = "SelectNonGroupedLinesE";
            this.SubordinateCheckBox.TextN = "SelectNonGroupedLinesN";
            // 
            // AmountInput
            // 
            this.AmountInput.Border.Class = "TextBoxBorder";
            this.AmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AmountInput.Location = new System.Drawing.Point(166, 97);
            this.AmountInput.Name = "QteBaseDeviseEbr";
            this.AmountInput.Size = new System.Drawing.Size(108, 20);
            this.AmountInput.TabIndex = 7;
            this.AmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LblPanelAskDeliveries
            // 
            this.LblPanelAskDeliveries.BackgroundStyle.Class = "";
            this.LblPanelAskDeliveries.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblPanelAskDeliveries.Location = new System.Drawing.Point(55, 94);
            this.LblPanelAskDeliveries.Name = "LblPanelAskDeliveries";
            this.LblPanelAskDeliveries.Size = new System.Drawing.Size(90, 23);
            this.LblPanelAskDeliveries.TabIndex = 6;
            this.LblPanelAskDeliveries.Text = "A";
            this.LblPanelAskDeliveries.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // InvoiceDatesCheckBox
            // 
            this.InvoiceDatesCheckBox.BackgroundStyle.Class = "";
            this.InvoiceDatesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.InvoiceDatesCheckBox.Location = new System.Drawing.Point(185, 32);
            this.InvoiceDatesCheckBox.Name = "AskEbrInvoicingByPersonInCharge";
            this.InvoiceDatesCheckBox.Size = new System.Drawing.Size(127, 23);
            this.InvoiceDatesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.InvoiceDatesCheckBox.TabIndex = 3;
            this.InvoiceDatesCheckBox.Text = "AskEbrInvoicingByPersonInCharge";
            this.InvoiceDatesCheckBox.TextE = "AskEbrInvoicingByPersonInChargeE";
            this.InvoiceDatesCheckBox.TextN = "AskEbrInvoicingByPersonInChargeN";
            // 
            // DeliveryDatesCheckBox
            // 
            this.DeliveryDatesCheckBox.BackgroundStyle.Class = "";
            this.DeliveryDatesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DeliveryDatesCheckBox.Location = new System.Drawing.Point(27, 32);
            this.DeliveryDatesCheckBox.Name = "AskEbrInvoicingByKeyAccount";
            this.DeliveryDatesCheckBox.Size = new System.Drawing.Size(127, 23);
            this.DeliveryDatesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DeliveryDatesCheckBox.TabIndex = 2;
            this.DeliveryDatesCheckBox.Text = "AskEbrInvoicingByKeyAccount";
            this.DeliveryDatesCheckBox.TextE = "AskEbrInvoicingByKeyAccountE";
            this.DeliveryDatesCheckBox.TextN = "AskEbrInvoicingByKeyAccountN";
            // 
            // InvoicesCheckBox
            // 
            this.InvoicesCheckBox.BackgroundStyle.Class = "";
            this.InvoicesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.InvoicesCheckBox.Location = new System.Drawing.Point(185, 3);
            this.InvoicesCheckBox.Name = "GroupEbrTypeByEmailAddress";
            this.InvoicesCheckBox.Size = new System.Drawing.Size(170, 23);
            this.InvoicesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.InvoicesCheckBox.TabIndex = 1;
            this.InvoicesCheckBox.Text = "GroupEbrTypeByEmailAddress";
            this.InvoicesCheckBox.TextE = "GroupEbrTypeByEmailAddressE";
            this.InvoicesCheckBox.TextN = "GroupEbrTypeByEmailAddressN";
            // 
            // DeliveriesCheckBox
            // 
            this.DeliveriesCheckBox.BackgroundStyle.Class = "";
            this.DeliveriesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DeliveriesCheckBox.Location = new System.Drawing.Point(27, 3);
            this.DeliveriesCheckBox.Name = "DetailedDelivery";
            this.DeliveriesCheckBox.Size = new System.Drawing.Size(127, 23);
            this.DeliveriesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DeliveriesCheckBox.TabIndex = 0;
            this.DeliveriesCheckBox.Text = "DetailedDelivery";
            this.DeliveriesCheckBox.TextE = "DetailedDeliveryE";
            this.DeliveriesCheckBox.TextN = "DetailedDeliveryN";
            this.DeliveriesCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.OnStateChanged);
            // 
            // GescomAskDeliveriesInvoicingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SubordinateDatesCheckBox);
            this.Controls.Add(this.SubordinateCheckBox);
            this.Controls.Add(this.AmountInput);
            this.Controls.Add(this.LblPanelAskDeliveries);
            this.Controls.Add(this.InvoiceDatesCheckBox);
            this.Controls.Add(this.DeliveryDatesCheckBox);
            this.Controls.Add(this.InvoicesCheckBox);
            this.Controls.Add(this.DeliveriesCheckBox);
            this.Name = "GescomAskDeliveriesInvoicingPanel";
            this.Size = new System.Drawing.Size(369, 130);
            ((System.ComponentModel.ISupportInitialize)(this.AmountInput)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion
  }

}
