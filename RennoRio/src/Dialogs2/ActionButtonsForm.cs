/*
 * Builds the button bar for an ActionForm, with Help fixed on the left and Close and Save / Close
 * kept against the right edge. Close just closes the form. Save / Close marks the form saved,
 * closes it, and then writes the XML of the source table's DataSet into the form's initial row
 * under the Globals.Module column.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Action;

namespace Dialogs2
{
    /// <summary>
    /// Holds the ActionForm passed to the constructor, and every click handler calls back into that
    /// form.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    internal class ActionButtonsForm : BleuPro 
    {
        ButtonXPro btnClose;
        internal ButtonXPro SaveCloseButton;
        ButtonXPro btnHelp;
        ActionForm form;

        public ActionButtonsForm( ActionForm form ) 
        {
            this.form = form;

            btnClose = new ButtonXPro();
            btnClose.AccessibleRole = AccessibleRole.PushButton;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            btnClose.Image = Resources2.cancelnoclose32;
            // The right-hand buttons are placed from the current Width. With 120-pixel buttons,
            // Close spans Width-290 to Width-170 and Save / Close spans Width-148 to Width-28, so
            // at a width of 800 they start at 510 and 652.
            btnClose.Location = new System.Drawing.Point( Width - 290, 5 );
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size( 120, 48 );
            btnClose.SubItemsExpandWidth = 16;
            btnClose.TabIndex = 2;
            btnClose.Text = "F&erme";
            btnClose.TextE = "&Close";
            btnClose.TextN = "S&luiten";
            btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // btnSaveClose
            // 
            SaveCloseButton = new ButtonXPro();
            SaveCloseButton.AccessibleRole = AccessibleRole.PushButton;
            SaveCloseButton.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            SaveCloseButton.Image = Resources2.saveclose32;
            SaveCloseButton.Location = new System.Drawing.Point( Width - 148, 5 );
            SaveCloseButton.Name = "btnSaveClose";
            SaveCloseButton.Size = new System.Drawing.Size( 120, 48 );
            SaveCloseButton.SubItemsExpandWidth = 16;
            SaveCloseButton.TabIndex = 1;
            SaveCloseButton.Text = "Enregistrer / Fermer";
            SaveCloseButton.TextE = "Save / Close";
            SaveCloseButton.TextN = "Opslaan / Sluiten";
            SaveCloseButton.Click += new EventHandler(btnSaveClose_Click);
            // 
            // btnHelp
            // 
            btnHelp = new ButtonXPro();
            btnHelp.AccessibleRole = AccessibleRole.PushButton;
            btnHelp.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            btnHelp.Image = Resources2.datab32;
            btnHelp.Location = new System.Drawing.Point( 21, 5 );
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size( 120, 48 );
            btnHelp.SubItemsExpandWidth = 16;
            btnHelp.TabIndex = 0;
            btnHelp.Text = "Aide";
            btnHelp.TextE = "Help";
            btnHelp.TextN = "Help";
            btnHelp.Click += new EventHandler(btnHelp_Click);

            Controls.Add( SaveCloseButton );
            Controls.Add( btnClose );
            Controls.Add( btnHelp );
        }

        /// <summary>
        /// Re-applies the constructor's right-edge offsets on every resize, while Help keeps its
        /// fixed left position. The null checks cover a size change raised before the constructor
        /// body has created the buttons.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (btnClose != null)
                btnClose.Left = this.Width - 290;
            if (SaveCloseButton != null)
                SaveCloseButton.Left = this.Width - 148;
        }

        private void btnClose_Click( object sender, EventArgs e ) 
        {
            form.Close();
        }

        private void btnSaveClose_Click( object sender, EventArgs e ) 
        {
            // Saved is already true while Close runs, because it is set first. The DataSet
            // snapshot is taken only after Close returns.
            form.Saved = true;
            form.Close();
            // The whole DataSet that owns SourceTable, not only that table, is serialized and
            // stored in the column named by Globals.Module.
            form.InitialRow[Globals.Module] = Api.DataSetToXmlString(form.SourceTable.DataSet);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            // The help page is praxis.htm in the folder of the executing assembly, derived from
            // the assembly's file location by Api.JustPath and Api.AddBS.
            string applPath = Api.AddBS(Api.JustPath(asm.Location));
            string chemin = applPath + "praxis.htm";
            Globals.Main.ShowExternalForm(chemin, "Aide", "Aide", "800,600");
        }
    }
}
