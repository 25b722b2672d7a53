/*
 * Loads the barcode terminal's setup table when the form opens, binds every bindable control on
 * the form to it, and on OK writes pending edits into the table, checks that the two text fields
 * are filled, then saves through the terminal object. After a successful save it stores the
 * barcode number as the stem parameter, announces it over the tunnel if one exists, and closes
 * with OK. The table is created in Form_Load, so OkBtn_Click and ItemTable depend on the form
 * having loaded.
 */
using System;
using System.Collections .Generic;
using System.Windows .Forms ;

using RennoRio;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BarcodeTerm;
using RennoRio .Interfaces ;
using RennoRio .BarcodeTerm .BarcodeTermClasses ;
using RennoRio.Forms.Param;

namespace Dialogs2
{
    internal partial class BarcodeTermSetupForm2 : BaseForm2007 , RennoRio.BarcodeTerm.BarcodeTermInterfaces .IBarcodeTermSetUpForm
    {
        private BarcodeTerm barcodeTerm;
        private System .Data .DataTable itemTable;

        public BarcodeTermSetupForm2(BarcodeTerm C_Barcodeterm,BarcodeTermSetupEnum C_SetupWhen )
        {
            barcodeTerm=C_Barcodeterm;
            InitializeComponent();
            CancelButton.Text =MercatorApi.Api .Iif_langue (RennoRio.Globals .Langue, 1);
            Text = _Divers.Iif_langue(RennoRio.Globals.Langue, Api.const_Language_NLD, Api.const_Language_NLD, Api.const_Language_FRA) + Api.const_Fleche + C_Barcodeterm.Text;
        }
      
       
   
        /// <summary>
        /// Stays null until Form_Load has read the setup data.
        /// </summary>
        public System.Data.DataTable  ItemTable
        {
            get
            {
                return itemTable;
            }
        }
        void Form_Load (object s, EventArgs e)
        {
            // Init. du compte barcode
            BarcodeNoNb .Increment =1;
            PosStemNumNb.Increment = 1;

            // lit parametrage du compte Barcode 
            itemTable = barcodeTerm.SetupDataRead (true);
            // Marks the freshly read rows as unchanged, so only edits made through this form show
            // up as row changes.
            itemTable.AcceptChanges (); 

            foreach (System .Windows.Forms .Control ctrl  in Controls)
            {
                // Only direct children of the form are checked; bindable controls nested inside
                // containers would not be bound.
                if (ctrl is RennoRio.Interfaces.IBindableControl)
                {
                    ((RennoRio.Interfaces .IBindableControl ) ctrl ).CreateBinding(itemTable);
                }
            }
            
        }

        void OkBtn_Click (object s, EventArgs e)
        {

            // Commits the value still being edited in the current control to the table before the
            // checks and the save read it.
            BindingContext[itemTable].EndCurrentEdit();

            // si page addresse LT pas vide
                if (BarcodeDirTxT.Text.Trim ()=="")
                {
                    _Divers.FocusError(BarcodeDirTxT);
                    return;
                }

           
            // si page parametre OK lt pas vide
                if (BarcodePosTxt.Text.Trim ()=="")
                {
                    _Divers.FocusError(BarcodePosTxt);
                    return;
                }

            // Controle parametre stem/nb 
            String cx_ErrorMsg=null ;
            // Without the flag, a null message is passed to the save.
            if (RennoRio.Globals.IsMajuroFlag)
            {
                cx_ErrorMsg =String.Format (Api.const_GuiModifBarcodeTermINIT,MercatorApi .Api .UnquoteSql (RennoRio.Forms.Param .ParamOptionsForm .ParamPosStem ()),BarcodeNoNb.Value );
            }

            // If the save fails, nothing below runs and the dialog stays open.
            if (barcodeTerm.SaveSetupDataTable (itemTable,cx_ErrorMsg ))
            {

                // Mise a jour du stem 
                    RennoRio .Globals .MainInstance .UpdateParamPos(Api .const_GuiPosIdStem ,BarcodeNoNb.Value .ToString ());

                        if (RennoRio.Globals.TunnelInstance != null)
                        {
                            string zz_doQuery = String.Format(Api.const_DoQuery_AnonnceTcp,
                                BarcodeNoNb.Value);

                            RennoRio.Globals.TunnelInstance.UseBeginInvoke = true;
                            RennoRio.Globals.TunnelInstance.DoCmd(zz_doQuery);

                        }

                 // Resets row states after the save so the table again matches what was stored.
                 itemTable.AcceptChanges ();
                DialogResult =DialogResult.OK ;
                
            }
         
        }

       


        
    }
}
