/*
 * A fixed-size dialog with two large picture buttons that choose where to store data. The hard
 * drive button, also triggered by Enter, closes it with DialogResult.OK, and the database button
 * closes it with DialogResult.Yes, so callers branch on the ShowDialog result.
 */
using System.Windows.Forms;
using System.Drawing;
using RennoRio;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar;

namespace Dialogs2 {
    internal class StorageChoiceDialog : BaseForm2007 {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX HardDriveButton;
        private DevComponents.DotNetBar.ButtonX DatabaseButton;

        public StorageChoiceDialog():base(){

            //Cet appel est requis par le concepteur.
            InitializeComponent();

            // Replaces the French designer captions with one of three strings, chosen by
            // _Divers.Iif_langue from Globals.Langue. This must follow InitializeComponent, which
            // sets Text itself.
            HardDriveButton.Text = _Divers.Iif_langue(Globals.Langue,  "Go to hard drive", "Aller au disque dur", "Guardar en el disco duro" );
            DatabaseButton.Text = _Divers.Iif_langue(Globals.Langue,  "Go to the SQL Server data base", "Aller à la base SQL Server", "Guardar en la base de datos" );
        }

        //La méthode substituée Dispose du formulaire pour nettoyer la liste des composants.
        protected override void Dispose(bool disposing){
            if (disposing){
                if (components != null){
                    components.Dispose();
                }

            }
            base.Dispose(disposing);

        }


        //REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        //Elle peut être modifiée en utilisant le Concepteur Windows Form.
        //Ne la modifiez pas en utilisant l'éditeur de code.
        private void InitializeComponent() {
            this.HardDriveButton = new DevComponents.DotNetBar.ButtonX();
            this.DatabaseButton = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // HardDriveButton
            this.HardDriveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.HardDriveButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.HardDriveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.HardDriveButton.Image = Resources2.vistadrive128;
            this.HardDriveButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.HardDriveButton.Location = new System.Drawing.Point(36, 29);
            this.HardDriveButton.Name = "c7b53bd277b664689bec6d5314712f93a";
            this.HardDriveButton.Size = new System.Drawing.Size(170, 170);
            this.HardDriveButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.HardDriveButton.TabIndex = 0;
            this.HardDriveButton.Text = "Aller au disque dur";
            // DatabaseButton
            this.DatabaseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.DatabaseButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.DatabaseButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.DatabaseButton.Image = Resources2.database128;
            this.DatabaseButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.DatabaseButton.Location = new System.Drawing.Point(237, 29);
            this.DatabaseButton.Name = "c217479e11fddca78965fb00565dba1f2";
            this.DatabaseButton.Size = new System.Drawing.Size(170, 170);
            this.DatabaseButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DatabaseButton.TabIndex = 1;
            this.DatabaseButton.Text = "Aller à la base SQL Server";
            // StorageChoiceDialog
            this.AcceptButton = this.HardDriveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(06F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(443, 228);
            this.Controls.Add(this.DatabaseButton);
            this.Controls.Add(this.HardDriveButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "c7bd71e545b7a9806bebe3b3df1c53758";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }

    }

}
