/*
 * Shows three radio buttons for one part, and reports the choice as a MexRadioValues value. The
 * constructor builds the buttons, then replaces their texts with language variants chosen through
 * Iif_langue and Globals.Langue. RadioValue reads and writes the choice, and Enabled gates both.
 * OnEnabledChanged clears or restores the only-new button when the panel is turned off or on. Part
 * is only held for the caller; nothing in this class reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2{

    internal class MexRadioControl : UserControl {

        /// <summary>
        /// Disabled matches no button; only the getter returns it, and the setter treats it like
        /// All through its final else branch.
        /// </summary>
        internal enum MexRadioValues{ Disabled, OnlyNew, OnlyExisting, All }
        internal enum MexPart{ Gen, Customer, Supplier, VatCodes, Sequenc, Bookings, Analytical };

        MexPart part;

        System.ComponentModel.IContainer components;
        RadioButton radioOnlyNew, radioOnlyExisting, radioAll;

        public MexRadioControl(){
            // The English texts set in InitializeComponent are only defaults, overwritten by the
            // three assignments below.
            InitializeComponent();
            radioOnlyNew.Text=RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,"نتيجة جديدة","New results","Only new");
            radioOnlyExisting.Text=RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,"النتيجة الموجودة","Existing result","Only existing");
            radioAll.Text=RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,"جميع النتائج","All results","Total");
        }

        internal MexRadioValues RadioValue{
            get{
                // A disabled panel reports Disabled whatever button is checked, so callers can
                // skip this part without reading the buttons.
                if(!this.Enabled)return MexRadioValues.Disabled;
                if(radioOnlyNew.Checked)return MexRadioValues.OnlyNew;
                if(radioOnlyExisting.Checked)return MexRadioValues.OnlyExisting;
                // No button checked also reads as All.
                return MexRadioValues.All;
            }
            set{
                // Writes are ignored while disabled, so set the value after enabling the panel,
                // not before.
                if(this.Enabled){
                    if(value==MexRadioValues.OnlyNew)radioOnlyNew.Checked=true;
                    else if(value==MexRadioValues.OnlyExisting)radioOnlyExisting.Checked=true;
                    else radioAll.Checked=true;
                }
            }
        }
        internal MexPart Part{
            get{ return part; } set{ part=value; } }
        /// <summary>
        /// The back color goes on the panel, while the fore color goes on each button separately.
        /// </summary>
        internal void SetColors(Color backColor,Color foreColor){
            this.BackColor=backColor;
            radioOnlyNew.ForeColor=foreColor;
            radioOnlyExisting.ForeColor=foreColor;
            radioAll.ForeColor=foreColor;
        }
        /// <summary>
        /// Runs after the base handler so Enabled already holds the new state.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e){
            base.OnEnabledChanged(e);
            // Only-new is unchecked on disable and checked again on re-enable when no other
            // button holds the choice.
            if(!this.Enabled) radioOnlyNew.Checked=false;
            else if(!radioOnlyExisting.Checked && !radioAll.Checked) radioOnlyNew.Checked=true;
        }
        protected override void Dispose( bool disposing ) {
            if( disposing ){
                if(components != null)components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// radioOnlyNew starts checked, so a new enabled panel reads OnlyNew. The Name strings
        /// differ from the field names, so find the buttons by field rather than by Name.
        /// </summary>
        private void InitializeComponent(){
            
            radioOnlyNew=new RadioButton();
            radioOnlyExisting=new RadioButton();
            radioAll=new RadioButton();
            
            SuspendLayout();
            
            radioOnlyNew.AutoSize=true;
            radioOnlyNew.Checked=true;
            radioOnlyNew.Location=new Point(16,4);
            radioOnlyNew.Name="radioFileExists";
            radioOnlyNew.Size=new Size(101,17);
            radioOnlyNew.TabIndex=0;
            radioOnlyNew.TabStop=true;
            radioOnlyNew.Text="Only new";
            radioOnlyNew.UseVisualStyleBackColor=true;
            
            radioOnlyExisting.AutoSize=true;
            radioOnlyExisting.Location=new Point(158,4);
            radioOnlyExisting.Name="radioOnlyNew";
            radioOnlyExisting.Size=new Size(103,17);
            radioOnlyExisting.TabIndex=1;
            radioOnlyExisting.Text="Only existing";
            radioOnlyExisting.UseVisualStyleBackColor=true;
            
            radioAll.AutoSize=true;
            radioAll.Location=new Point(308,4);
            radioAll.Name="radioBoth";
            radioAll.Size=new Size(49, 17);
            radioAll.TabIndex=2;
            radioAll.Text="Total";
            radioAll.UseVisualStyleBackColor=true;
            
            AutoScaleDimensions=new SizeF(6F, 13F);
            AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(radioAll); Controls.Add(radioOnlyExisting);
            Controls.Add(radioOnlyNew);
            Name="FrRadioFileExists";
            Size=new Size(380,26);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
