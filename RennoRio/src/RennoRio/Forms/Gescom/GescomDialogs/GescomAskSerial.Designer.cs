using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using RennoRio.Engine.Gescom;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public class GescomAskSerial : RennoRio._BaseClasses.BaseForm2007
    {
        internal RetGescomAskSerial Result = null;
        private DataSet DataSet = null;
        private DataTable DtListeSeries = null;
        private string JournalPi = null;
        private string PositionPi = null;
        private bool SortieStock = false;
        private string CodeArticle = null;
        private IEngineGescom engineGescom = null;

        private System.ComponentModel.IContainer components = null;
        private GroupBox GroupBoxAction;
        private RadioButton RadioButtonAjouter;
        private RadioButton RadioButtonEnlever;
        private Dialogs2.SerialPickerControl PanelListViewGrid;
        private DevComponents.DotNetBar.ButtonX ButtonCancel;
        internal DevComponents.DotNetBar.ButtonX okButton;
        private Dialogs2.SerialNumberPanel PanelListViewGridBis;

        internal GescomAskSerial(string VsTitre, DataSet VoDataSet, bool VoJumelage, DataTable VoDtListeSeries, string VsJournalPi, string VsPositionPi, string VsCodeArticle, bool VbSortieStock, bool VbModeSaisie, IEngineGescom VoEngineGescom)
            : base()
        {
            this.DataSet = VoDataSet;
            this.DtListeSeries = VoDtListeSeries;
            this.JournalPi = VsJournalPi;
            this.PositionPi = VsPositionPi;
            this.SortieStock = VbSortieStock;
            this.CodeArticle = VsCodeArticle;
            this.engineGescom = VoEngineGescom;

            InitializeComponent();

            Text = VsTitre.Replace("[PI] ", "");

            ButtonCancel.Text        = MercatorApi.Api.Iif_langue(Globals.Langue, 1);

            RadioButtonAjouter.Text = _Divers.Iif_langue(Globals.Langue, "&Ajouter",  "&Ajouter",     "&Afegeix");
            RadioButtonEnlever.Text = _Divers.Iif_langue(Globals.Langue, "&Enlever",  "&delete",      "&Elimina");    

            PanelListViewGridBis.Location = PanelListViewGrid.Location;

            //========================
            // Article jumelé actuel
            if (VoJumelage) 
            {
                RadioButtonAjouter.Checked = true;
            }
            //========================
            
            GroupBoxAction.Enabled = !VbModeSaisie;

            //--------
            // INVENTAIRE
            if (VoEngineGescom is RennoRio.Engine.Gescom.InventoryEngine) 
            {
                RadioButtonAjouter.Text = _Divers.Iif_langue(Globals.Langue, "&Déclarer",   "&Add info",                "&Declara"      );
                RadioButtonEnlever.Text = _Divers.Iif_langue(Globals.Langue, "A&nnuler",     "Cance&l",       "Anul&la");    
            }           
            
        }
        public RetGescomAskSerial Ret
        {
            get
            {
                return Result;
            }
        }
        public IEngineGescom EngineGescom
        {
            get
            {
                return engineGescom;
            }
        }
        public RennoRio.GridPro.DataGridViewXPro GridIn
        {
            get
            {
                return PanelListViewGridBis.serialGrid;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewOut
        {
            get
            {
                return PanelListViewGrid.serialListView;
            }
        }

        private void P_Load(System.Object sender, System.EventArgs e)
        {
            // Chargemetn de la liste des series validé
            PanelListViewGrid.Initialize(this, DataSet.Tables[0], JournalPi, PositionPi, CodeArticle, SortieStock);
            // Chargemnet du grid à parcourir
            PanelListViewGridBis.Initialize(this, DataSet.Tables[1], DtListeSeries, JournalPi, SortieStock);

            // Bloque le choix de l'action si la réception du transfert a déjà été validée.
            if (engineGescom is TransferEngine) 
            {
                TransferEngine voTransferEngine = (TransferEngine)engineGescom;
                if (voTransferEngine.PIEDS_D["PT_DATERECEPTION"].ToString() != "")
                {
                    if (voTransferEngine.PIEDS_D["PT_LGNSVALIDEES"].ToString() != "")
                    {
                        GroupBoxAction.Enabled = false;
                    }
                }
            }

            // Evenement déclenché au chargement de la form
            engineGescom.SerialSubEngine.RaiseAskSerialLoaded(this);
        }

        private void P_Shown(object sender, System.EventArgs e)
        {
            if (RadioButtonEnlever.Checked)
            {
                PanelListViewGrid.SelectFirstAndFocus();
            }
            else
            {
                PanelListViewGridBis.FocusSerialInput();
            }
        }
        private void CocheAjouterEnlever_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            PanelListViewGrid.Visible = RadioButtonEnlever.Checked;
            PanelListViewGridBis.Visible = RadioButtonAjouter.Checked;
        }

        internal void OnOkClick(System.Object sender, System.EventArgs e)
        {
            // Le radio buttons "Enlever"?
            if (RadioButtonEnlever.Checked)
            {
                if (PanelListViewGrid.searchTextBox.Text != "") 
                {
                    PanelListViewGrid.ValidateSearchOnLeave(null, null);

                    if (PanelListViewGrid.serialListView.SelectedItems == null || PanelListViewGrid.serialListView.SelectedItems.Count == 0)
                    {
                        bool l = PanelListViewGrid.searchTextBox.Focus();
                    }
                }

            }


            // [APPEL DU TRIGGER] EVENEMENT SERIE - AVANT VALIDATION ------------------------------------------------------
            var evt = new SerialSubEngine.AskSerialBeforeOkEventArgs(this);
            engineGescom.SerialSubEngine.RaiseAskSerialBeforeOk(evt);
            if (evt.Cancel) return;
            //----------------------------------------------------------------------------------------------------------


            if (RadioButtonEnlever.Checked)
            {
                this.Result = PanelListViewGrid.GetResult();
            }
            else
            {
                this.Result = PanelListViewGridBis.BuildResult();
            }

            if (Result != null)
            {
                if (Result.Cancelled==false)
                {
                    // [APPEL DU TRIGGER] EVENEMENT SERIE - APRES VALIDATION ------------------------------------------------------
                    var evt2 = new SerialSubEngine.AskSerialAfterOkEventArgs(this);
                    engineGescom.SerialSubEngine.RaiseAskSerialAfterOk(evt2);
                    if (evt2.Cancel) return;
                    //----------------------------------------------------------------------------------------------------------


                    
                    this.DialogResult = DialogResult.OK;
                }
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.GroupBoxAction = new GroupBox();
            this.RadioButtonAjouter = new RadioButton();
            this.RadioButtonEnlever = new RadioButton();
            this.PanelListViewGrid = new Dialogs2.SerialPickerControl();
            this.PanelListViewGridBis = new Dialogs2.SerialNumberPanel();
            this.GroupBoxAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = AnchorStyles.Bottom;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new Point(280, 305);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(77, 24);
            this.ButtonCancel.TabIndex = 3;
            this.ButtonCancel.Text = "Annuler";
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = AccessibleRole.PushButton;
            this.okButton.Anchor = AnchorStyles.Bottom;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.okButton.Location = new Point(197, 305);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(77, 24);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "&Valider";
            this.okButton.Click += new EventHandler(this.OnOkClick);
            // 
            // GroupBoxAction
            // 
            this.GroupBoxAction.Controls.Add(this.RadioButtonAjouter);
            this.GroupBoxAction.Controls.Add(this.RadioButtonEnlever);
            this.GroupBoxAction.Location = new Point(12, 12);
            this.GroupBoxAction.Name = "GroupBoxAction";
            this.GroupBoxAction.Size = new Size(99, 75);
            this.GroupBoxAction.TabIndex = 1;
            this.GroupBoxAction.TabStop = false;
            // 
            // RadioButtonAjouter
            // 
            this.RadioButtonAjouter.AutoSize = true;
            this.RadioButtonAjouter.Location = new Point(22, 46);
            this.RadioButtonAjouter.Name = "RadioButtonAjouter";
            this.RadioButtonAjouter.Size = new Size(56, 17);
            this.RadioButtonAjouter.TabIndex = 1;
            this.RadioButtonAjouter.Text = "&Ajouter";
            this.RadioButtonAjouter.UseVisualStyleBackColor = true;
            this.RadioButtonAjouter.CheckedChanged += new EventHandler(this.CocheAjouterEnlever_CheckedChanged);
            // 
            // RadioButtonEnlever
            // 
            this.RadioButtonEnlever.AutoSize = true;
            this.RadioButtonEnlever.Checked = true;
            this.RadioButtonEnlever.Location = new Point(22, 20);
            this.RadioButtonEnlever.Name = "RadioButtonEnlever";
            this.RadioButtonEnlever.Size = new Size(52, 17);
            this.RadioButtonEnlever.TabIndex = 0;
            this.RadioButtonEnlever.TabStop = true;
            this.RadioButtonEnlever.Text = "&Enlever";
            this.RadioButtonEnlever.UseVisualStyleBackColor = true;
            this.RadioButtonEnlever.CheckedChanged += new EventHandler(this.CocheAjouterEnlever_CheckedChanged);
            // 
            // PanelListViewGrid
            // 
            this.PanelListViewGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.PanelListViewGrid.Location = new Point(117, 12);
            this.PanelListViewGrid.Name = "PanelListViewGrid";
            this.PanelListViewGrid.Size = new Size(442, 288);
            this.PanelListViewGrid.TabIndex = 0;
            // 
            // PanelListViewGridBis
            // 
            this.PanelListViewGridBis.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.PanelListViewGridBis.Location = new Point(222, 11);
            this.PanelListViewGridBis.Name = "PanelListViewGridBis";
            this.PanelListViewGridBis.Size = new Size(442, 288);
            this.PanelListViewGridBis.TabIndex = 0;
            this.PanelListViewGridBis.Visible = false;
            // 
            // GescomAskSerial
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new Size(555, 336);
            this.Controls.Add(this.PanelListViewGridBis);
            this.Controls.Add(this.PanelListViewGrid);
            this.Controls.Add(this.GroupBoxAction);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "GescomAskSerial";
            this.ShowIcon = false;
            this.Text = "GescomAskSerial";
            this.Load += new EventHandler(this.P_Load);
            this.Shown += new EventHandler(this.P_Shown);
            this.GroupBoxAction.ResumeLayout(false);
            this.GroupBoxAction.PerformLayout();
            this.ResumeLayout(false);
        }

        public class RetGescomAskSerial
        {
            internal bool Cancelled;
            internal List<RennoRio.Engine.Gescom.Tools.SerialDescriptor> SerialDescriptors;

            public RetGescomAskSerial()
            {
            }
        }
    }
}
