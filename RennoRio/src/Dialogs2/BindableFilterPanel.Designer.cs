using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using RennoRio;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
namespace Dialogs2
{
    internal class BindableFilterPanel : System.Windows.Forms.UserControl, RennoRio.Interfaces.IBindableControl, RennoRio.Interfaces.IControl
    {
        private System.Data.DataSet dsCWizard;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gpMain;
        private RennoRio._BaseClasses.BindableComboBox cmStatA;
        private RennoRio._BaseClasses.BindableComboBox cmStat;
        private RennoRio._BaseClasses.TorlevikLabelX lblStat;
        private RennoRio._BaseClasses.BindableComboTree cmSystemeCoteZ;
        private RennoRio._BaseClasses.BindableComboTree cmFiltre;
        private RennoRio._BaseClasses.BindableComboBox cmValue3B;
        private RennoRio._BaseClasses.BindableComboBox cmValue3A;
        private RennoRio._BaseClasses.TorlevikLabelX lblValue3;
        private RennoRio._BaseClasses.BindableComboBox cmValue2B;
        private RennoRio._BaseClasses.BindableComboBox cmValue2A;
        private RennoRio._BaseClasses.TorlevikLabelX lblValue2;
        private RennoRio._BaseClasses.BindableComboBox cmValue1B;
        private RennoRio._BaseClasses.BindableComboBox cmValue1A;
        private RennoRio._BaseClasses.TorlevikLabelX lblValue1;
        private RennoRio._BaseClasses.BindableTextBoxTargetSig txtTargetSigB;
        private RennoRio._BaseClasses.BindableTextBoxTargetSig txtTargetSigA;
        private RennoRio._BaseClasses.TorlevikLabelX lblTargetSig;
        private RennoRio._BaseClasses.TorlevikLabelX lblFiltre;
        private RennoRio._BaseClasses.BindableSwitchButton swArea;

        #region personalisé
        public BindableFilterPanel()
        {
            //Initialisation des variables
            InitializeComponent();
        }
        public BindableFilterPanel(int nVues, DataTable dtTypeElement, DataSet dsCombo)
        {
            //Initialisation des variables
            dsCWizard = dsCombo;
            InitializeComponent();
            gpMain.Text = nVues.ToString();
            
            foreach (System.Windows.Forms.Control c in gpMain.Controls)
            {
                if (c is IBindableControl)
                {
                    IBindableControl ctrl = (IBindableControl)c;
                    ctrl.Source += StringPool.GetString(5731) + nVues;
                }

            }
        }
        #endregion

        #region IBindableControl Membres

        public string Source
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public string BindedProperty
        {
            get
            {
                return "";
            }
            set
            {

            }
        }

        public void CreateBinding(System.Windows.Forms.BindingSource bindingSource)
        {
            throw new System.ApplicationException("Pas support");
        }


        public void CreateBinding(System.Data.DataTable dt)
        {
            //Ajout combobox type element
            CreateBindingTreeCtrl(cmFiltre);
            CreateBindingTreeCtrl(cmSystemeCoteZ);
            BindableComboBox cb;
            for (int i = 1; i <= 2; i++)
            {
                for (int j = 1; j <= 3; j++)
                {
                    cb = (BindableComboBox)gpMain.Controls[StringPool.GetString(1170728) + j.ToString() + i.ToString()];
                    cb.DisplayMember = "ID";
                    cb.ValueMember = "ID";
                    cb.DataSource = dsCWizard.Tables[j].Copy();
                }
                
            }
            #region ComboBox stat
            List<RennoRio._BaseClasses.TorlevikComboItem> l = new List<RennoRio._BaseClasses.TorlevikComboItem>();
            List<RennoRio._BaseClasses.TorlevikComboItem> lv = new List<RennoRio._BaseClasses.TorlevikComboItem>();
            l.Add(new RennoRio._BaseClasses.TorlevikComboItem("", ""));
            lv.Add(new RennoRio._BaseClasses.TorlevikComboItem("", ""));
            int k = 0;

            string[] lst = (_Divers.Iif_langue(Globals.Langue, "LST_STAT_F_e,LST_STAT_R_e,LST_STAT_P_e", "LST_STAT_F_d,LST_STAT_R_d,LST_STAT_P_d", "LST_STAT_F,LST_STAT_R,LST_STAT_P") + StringPool.GetString(1283) + MercatorApi.Api.Iif_langue(Globals.Langue, "Nouveau,Existant,Planifié", "Neu,Bestehend,Geplant", "New,Exiting,Plan", "NouveauEN,ExistantEN,PlanifiéEN")).Split(',');
            foreach (string i in lst)
            {
                l.Add(new RennoRio._BaseClasses.TorlevikComboItem(i, k.ToString()));
                lv.Add(new RennoRio._BaseClasses.TorlevikComboItem(i, k.ToString()));
                k++;
            }

            this.cmStat.DisplayMember = "TextL";
            this.cmStat.ValueMember = "valueL";
            this.cmStat.DataSource = l;

            this.cmStatA.DisplayMember = "TextL";
            this.cmStatA.ValueMember = "valueL";
            this.cmStatA.DataSource = lv;
            #endregion


            foreach (System.Windows.Forms.Control c in gpMain.Controls)
            {
                if (c is IBindableControl)
                {
                    ((IBindableControl)c).CreateBinding(dt);
                }
            }
        }

        public void ClearBinding()
        {
            throw new System.ApplicationException("Pas support");
        }

        #endregion




        private void CreateBindingTreeCtrl(BindableComboTree cmTree)
        {
            cmTree.ValueMember = "ID";
            cmTree.DisplayMembers = "ID;Text";
            cmTree.GroupingMembers = "Grouping";
            cmTree.DataSource = dsCWizard.Tables[0].Copy();

            cmTree.AdvTree.Columns[0].Width.Absolute = 50;
            cmTree.AdvTree.Columns[1].Width.Absolute = cmTree.Width - cmTree.AdvTree.Columns[0].Width.Absolute - 25;
            cmTree.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "Code", "Kode", "Code");
            cmTree.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "Nom", "Name", "Nom");
        }

        private void cmTree_Resize(object sender, System.EventArgs e)
        {
            //calcul dynamique de la taille des colonnes du CtrlCombotree	
            BindableComboTree ctrl = (BindableComboTree)sender;
            if (ctrl.AdvTree != null)
            {
                if (ctrl.AdvTree.Columns != null)
                {
                    if (ctrl.AdvTree.Columns.Count > 1)
                    {
                        ctrl.AdvTree.Columns[1].Width.Absolute = ctrl.Width - ctrl.AdvTree.Columns[0].Width.Absolute - 25;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BindableFilterPanel));
            this.gpMain = new System.Windows.Forms.GroupBox();
            this.swArea = new RennoRio._BaseClasses.BindableSwitchButton();
            this.cmStatA = new RennoRio._BaseClasses.BindableComboBox();
            this.cmStat = new RennoRio._BaseClasses.BindableComboBox();
            this.lblStat = new RennoRio._BaseClasses.TorlevikLabelX();
            this.cmSystemeCoteZ = new RennoRio._BaseClasses.BindableComboTree();
            this.cmFiltre = new RennoRio._BaseClasses.BindableComboTree();
            this.cmValue3B = new RennoRio._BaseClasses.BindableComboBox();
            this.cmValue3A = new RennoRio._BaseClasses.BindableComboBox();
            this.lblValue3 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.cmValue2B = new RennoRio._BaseClasses.BindableComboBox();
            this.cmValue2A = new RennoRio._BaseClasses.BindableComboBox();
            this.lblValue2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.cmValue1B = new RennoRio._BaseClasses.BindableComboBox();
            this.cmValue1A = new RennoRio._BaseClasses.BindableComboBox();
            this.lblValue1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.txtTargetSigB = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
            this.txtTargetSigA = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
            this.lblTargetSig = new RennoRio._BaseClasses.TorlevikLabelX();
            this.lblFiltre = new RennoRio._BaseClasses.TorlevikLabelX();
            this.gpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpMain
            // 
            this.gpMain.Controls.Add(this.swArea);
            this.gpMain.Controls.Add(this.cmStatA);
            this.gpMain.Controls.Add(this.cmStat);
            this.gpMain.Controls.Add(this.lblStat);
            this.gpMain.Controls.Add(this.cmSystemeCoteZ);
            this.gpMain.Controls.Add(this.cmFiltre);
            this.gpMain.Controls.Add(this.cmValue3B);
            this.gpMain.Controls.Add(this.cmValue3A);
            this.gpMain.Controls.Add(this.lblValue3);
            this.gpMain.Controls.Add(this.cmValue2B);
            this.gpMain.Controls.Add(this.cmValue2A);
            this.gpMain.Controls.Add(this.lblValue2);
            this.gpMain.Controls.Add(this.cmValue1B);
            this.gpMain.Controls.Add(this.cmValue1A);
            this.gpMain.Controls.Add(this.lblValue1);
            this.gpMain.Controls.Add(this.txtTargetSigB);
            this.gpMain.Controls.Add(this.txtTargetSigA);
            this.gpMain.Controls.Add(this.lblTargetSig);
            this.gpMain.Controls.Add(this.lblFiltre);
            this.gpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpMain.Location = new System.Drawing.Point(0, 0);
            this.gpMain.Name = StringPool.GetString(1171301);
            this.gpMain.Size = new System.Drawing.Size(390, 434);
            this.gpMain.TabIndex = 0;
            this.gpMain.TabStop = false;
            this.gpMain.Text = StringPool.GetString(81429);
            // 
            // swArea
            // 
            this.swArea.BackgroundStyle.Class = "";
            this.swArea.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.swArea.Location = new System.Drawing.Point(34, 402);
            this.swArea.Name = StringPool.GetString(1171318);
            this.swArea.OffText = StringPool.GetString(100433);
            this.swArea.OnText = StringPool.GetString(1280);
            this.swArea.Size = new System.Drawing.Size(66, 22);
            this.swArea.Source = StringPool.GetString(860189);
            this.swArea.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.swArea.TabIndex = 38;
            // 
            // cmStatA
            // 
            this.cmStatA.DisplayMember = StringPool.GetString(9748);
            this.cmStatA.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmStatA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmStatA.FormattingEnabled = true;
            this.cmStatA.ItemHeight = 14;
            this.cmStatA.Location = new System.Drawing.Point(114, 112);
            this.cmStatA.Name = StringPool.GetString(1171361);
            this.cmStatA.Size = new System.Drawing.Size(123, 20);
            this.cmStatA.Source = StringPool.GetString(1171386);
            this.cmStatA.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmStatA.TabIndex = 25;
            // 
            // cmStat
            // 
            this.cmStat.DisplayMember = StringPool.GetString(9748);
            this.cmStat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmStat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmStat.FormattingEnabled = true;
            this.cmStat.ItemHeight = 14;
            this.cmStat.Location = new System.Drawing.Point(114, 86);
            this.cmStat.Name = StringPool.GetString(1171401);
            this.cmStat.Size = new System.Drawing.Size(123, 20);
            this.cmStat.Source = StringPool.GetString(1171426);
            this.cmStat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmStat.TabIndex = 24;
            // 
            // lblStat
            // 
            this.lblStat.BackgroundStyle.Class = "";
            this.lblStat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblStat.Location = new System.Drawing.Point(12, 83);
            this.lblStat.Name = StringPool.GetString(704538);
            this.lblStat.Size = new System.Drawing.Size(88, 23);
            this.lblStat.TabIndex = 23;
            this.lblStat.Text = StringPool.GetString(1171441);
            this.lblStat.Text0 = "";
            this.lblStat.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblStat.TextE = StringPool.GetString(1171466);
            this.lblStat.TextN = StringPool.GetString(1171491);
            // 
            // cmSystemeCoteZ
            // 
            this.cmSystemeCoteZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmSystemeCoteZ.BackColor = System.Drawing.SystemColors.Window;
            this.cmSystemeCoteZ.BackgroundStyle.Class = StringPool.GetString(9106);
            this.cmSystemeCoteZ.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cmSystemeCoteZ.ButtonDropDown.Visible = true;
            this.cmSystemeCoteZ.Location = new System.Drawing.Point(114, 51);
            this.cmSystemeCoteZ.Name = StringPool.GetString(1171516);
            this.cmSystemeCoteZ.Size = new System.Drawing.Size(229, 20);
            this.cmSystemeCoteZ.Source = StringPool.GetString(1171537);
            this.cmSystemeCoteZ.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmSystemeCoteZ.TabIndex = 22;
            this.cmSystemeCoteZ.Resize += new System.EventHandler(this.cmTree_Resize);
            // 
            // cmFiltre
            // 
            this.cmFiltre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmFiltre.BackColor = System.Drawing.SystemColors.Window;
            this.cmFiltre.BackgroundStyle.Class = StringPool.GetString(9106);
            this.cmFiltre.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cmFiltre.ButtonDropDown.Visible = true;
            this.cmFiltre.Location = new System.Drawing.Point(114, 25);
            this.cmFiltre.Name = StringPool.GetString(1171548);
            this.cmFiltre.Size = new System.Drawing.Size(229, 20);
            this.cmFiltre.Source = StringPool.GetString(1171569);
            this.cmFiltre.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmFiltre.TabIndex = 21;
            this.cmFiltre.Resize += new System.EventHandler(this.cmTree_Resize);
            // 
            // cmValue3B
            // 
            this.cmValue3B.DisplayMember = StringPool.GetString(9748);
            this.cmValue3B.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmValue3B.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmValue3B.FormattingEnabled = true;
            this.cmValue3B.ItemHeight = 14;
            this.cmValue3B.Location = new System.Drawing.Point(114, 361);
            this.cmValue3B.Name = StringPool.GetString(1171580);
            this.cmValue3B.Size = new System.Drawing.Size(229, 20);
            this.cmValue3B.Source = StringPool.GetString(1171601);
            this.cmValue3B.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmValue3B.TabIndex = 37;
            // 
            // cmValue3A
            // 
            this.cmValue3A.DisplayMember = StringPool.GetString(9748);
            this.cmValue3A.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmValue3A.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmValue3A.FormattingEnabled = true;
            this.cmValue3A.ItemHeight = 14;
            this.cmValue3A.Location = new System.Drawing.Point(114, 335);
            this.cmValue3A.Name = StringPool.GetString(1171614);
            this.cmValue3A.Size = new System.Drawing.Size(229, 20);
            this.cmValue3A.Source = StringPool.GetString(1171635);
            this.cmValue3A.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmValue3A.TabIndex = 36;
            // 
            // lblValue3
            // 
            this.lblValue3.BackgroundStyle.Class = "";
            this.lblValue3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblValue3.Location = new System.Drawing.Point(12, 334);
            this.lblValue3.Name = StringPool.GetString(12517);
            this.lblValue3.Size = new System.Drawing.Size(88, 23);
            this.lblValue3.TabIndex = 35;
            this.lblValue3.Text = StringPool.GetString(1171648);
            this.lblValue3.Text0 = "";
            this.lblValue3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblValue3.TextE = StringPool.GetString(1171675);
            this.lblValue3.TextN = StringPool.GetString(1171700);
            // 
            // cmValue2B
            // 
            this.cmValue2B.DisplayMember = StringPool.GetString(9748);
            this.cmValue2B.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmValue2B.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmValue2B.FormattingEnabled = true;
            this.cmValue2B.ItemHeight = 14;
            this.cmValue2B.Location = new System.Drawing.Point(114, 300);
            this.cmValue2B.Name = StringPool.GetString(1171727);
            this.cmValue2B.Size = new System.Drawing.Size(229, 20);
            this.cmValue2B.Source = StringPool.GetString(1171748);
            this.cmValue2B.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmValue2B.TabIndex = 34;
            // 
            // cmValue2A
            // 
            this.cmValue2A.DisplayMember = StringPool.GetString(9748);
            this.cmValue2A.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmValue2A.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmValue2A.FormattingEnabled = true;
            this.cmValue2A.ItemHeight = 14;
            this.cmValue2A.Location = new System.Drawing.Point(114, 274);
            this.cmValue2A.Name = StringPool.GetString(1171761);
            this.cmValue2A.Size = new System.Drawing.Size(229, 20);
            this.cmValue2A.Source = StringPool.GetString(1171782);
            this.cmValue2A.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmValue2A.TabIndex = 33;
            // 
            // lblValue2
            // 
            this.lblValue2.BackgroundStyle.Class = "";
            this.lblValue2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblValue2.Location = new System.Drawing.Point(12, 273);
            this.lblValue2.Name = StringPool.GetString(12353);
            this.lblValue2.Size = new System.Drawing.Size(88, 23);
            this.lblValue2.TabIndex = 32;
            this.lblValue2.Text = StringPool.GetString(1171795);
            this.lblValue2.Text0 = "";
            this.lblValue2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblValue2.TextE = StringPool.GetString(1171822);
            this.lblValue2.TextN = StringPool.GetString(1171847);
            // 
            // cmValue1B
            // 
            this.cmValue1B.DisplayMember = StringPool.GetString(9748);
            this.cmValue1B.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmValue1B.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmValue1B.FormattingEnabled = true;
            this.cmValue1B.ItemHeight = 14;
            this.cmValue1B.Location = new System.Drawing.Point(114, 238);
            this.cmValue1B.Name = StringPool.GetString(1171874);
            this.cmValue1B.Size = new System.Drawing.Size(229, 20);
            this.cmValue1B.Source = StringPool.GetString(1171895);
            this.cmValue1B.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmValue1B.TabIndex = 31;
            // 
            // cmValue1A
            // 
            this.cmValue1A.DisplayMember = StringPool.GetString(9748);
            this.cmValue1A.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmValue1A.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmValue1A.FormattingEnabled = true;
            this.cmValue1A.ItemHeight = 14;
            this.cmValue1A.Location = new System.Drawing.Point(114, 212);
            this.cmValue1A.Name = StringPool.GetString(1171908);
            this.cmValue1A.Size = new System.Drawing.Size(229, 20);
            this.cmValue1A.Source = StringPool.GetString(1171929);
            this.cmValue1A.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmValue1A.TabIndex = 30;
            // 
            // lblValue1
            // 
            this.lblValue1.BackgroundStyle.Class = "";
            this.lblValue1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblValue1.Location = new System.Drawing.Point(12, 211);
            this.lblValue1.Name = StringPool.GetString(9387);
            this.lblValue1.Size = new System.Drawing.Size(88, 23);
            this.lblValue1.TabIndex = 29;
            this.lblValue1.Text = StringPool.GetString(1171942);
            this.lblValue1.Text0 = "";
            this.lblValue1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblValue1.TextE = StringPool.GetString(1171969);
            this.lblValue1.TextN = StringPool.GetString(1171994);
            // 
            // txtTargetSigB
            // 
            this.txtTargetSigB.Border.Class = StringPool.GetString(9106);
            this.txtTargetSigB.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTargetSigB.ButtonCustom.Enabled = false;
            this.txtTargetSigB.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(1172021))));
            this.txtTargetSigB.ButtonCustom.Visible = true;
            this.txtTargetSigB.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTargetSigB.Location = new System.Drawing.Point(114, 176);
            this.txtTargetSigB.Name = StringPool.GetString(1172088);
            this.txtTargetSigB.Size = new System.Drawing.Size(100, 20);
            this.txtTargetSigB.Source = StringPool.GetString(1172117);
            this.txtTargetSigB.TabIndex = 28;
            this.txtTargetSigB.TargetSig = RennoRio.Sig._SigEnum.GEN;
            // 
            // txtTargetSigA
            // 
            this.txtTargetSigA.Border.Class = StringPool.GetString(9106);
            this.txtTargetSigA.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTargetSigA.ButtonCustom.Enabled = false;
            this.txtTargetSigA.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(1172132))));
            this.txtTargetSigA.ButtonCustom.Visible = true;
            this.txtTargetSigA.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTargetSigA.Location = new System.Drawing.Point(114, 150);
            this.txtTargetSigA.Name = StringPool.GetString(1172199);
            this.txtTargetSigA.Size = new System.Drawing.Size(100, 20);
            this.txtTargetSigA.Source = StringPool.GetString(1172228);
            this.txtTargetSigA.TabIndex = 27;
            this.txtTargetSigA.TargetSig = RennoRio.Sig._SigEnum.GEN;
            // 
            // lblTargetSig
            // 
            this.lblTargetSig.BackgroundStyle.Class = "";
            this.lblTargetSig.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTargetSig.Location = new System.Drawing.Point(12, 148);
            this.lblTargetSig.Name = StringPool.GetString(9022);
            this.lblTargetSig.Size = new System.Drawing.Size(88, 23);
            this.lblTargetSig.TabIndex = 26;
            this.lblTargetSig.Text = StringPool.GetString(1172243);
            this.lblTargetSig.Text0 = "";
            this.lblTargetSig.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblTargetSig.TextE = StringPool.GetString(1172262);
            this.lblTargetSig.TextN = StringPool.GetString(1172283);
            // 
            // lblFiltre
            // 
            this.lblFiltre.BackgroundStyle.Class = "";
            this.lblFiltre.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblFiltre.Location = new System.Drawing.Point(12, 23);
            this.lblFiltre.Name = StringPool.GetString(8926);
            this.lblFiltre.Size = new System.Drawing.Size(88, 23);
            this.lblFiltre.TabIndex = 20;
            this.lblFiltre.Text = StringPool.GetString(1172308);
            this.lblFiltre.Text0 = "";
            this.lblFiltre.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblFiltre.TextE = StringPool.GetString(1172331);
            this.lblFiltre.TextN = StringPool.GetString(1172358);
            // 
            // BindableFilterPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpMain);
            this.Name = StringPool.GetString(1172383);
            this.Size = new System.Drawing.Size(390, 434);
            this.gpMain.ResumeLayout(false);
            this.gpMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #region IControl
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return AccessibleDefaultActionDescription;
            }
            set
            {
                AccessibleDefaultActionDescription = value;
            }
        }

        string RennoRio.Interfaces.IControl.AccessibleDescription
        {
            get
            {
                return AccessibleDescription;
            }
            set
            {
                AccessibleDescription = value;
            }
        }

        string RennoRio.Interfaces.IControl.AccessibleName
        {
            get
            {
                return AccessibleName;
            }
            set
            {
                AccessibleName = value;
            }
        }

        System.Windows.Forms.AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
        {
            get
            {
                return AccessibleRole;
            }
            set
            {
                AccessibleRole = value;
            }
        }

        int RennoRio.Interfaces.IControl.Bottom
        {
            get
            {
                return Bottom;
            }
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
        {
            set
            {
                Bounds = value;
            }
        }

        bool RennoRio.Interfaces.IControl.Capture
        {
            get
            {
                return Capture;
            }
            set
            {
                Capture = value;
            }
        }

        bool RennoRio.Interfaces.IControl.CausesValidation
        {
            get
            {
                return CausesValidation;
            }
            set
            {
                CausesValidation = value;
            }
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get
            {
                return ClientRectangle;
            }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
        {
            get
            {
                return ClientSize;
            }
            set
            {
                ClientSize = value;
            }
        }

        string RennoRio.Interfaces.IControl.CompanyName
        {
            get
            {
                return CompanyName;
            }
        }

        bool RennoRio.Interfaces.IControl.CanFocus
        {
            get
            {
                return CanFocus;
            }
        }

        bool RennoRio.Interfaces.IControl.CanSelect
        {
            get
            {
                return CanSelect;
            }
        }

        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get
            {
                return ContainsFocus;
            }
        }

        ControlCollection RennoRio.Interfaces.IControl.Controls
        {
            get
            {
                return Controls;
            }
        }

        bool RennoRio.Interfaces.IControl.Created
        {
            get
            {
                return Created;
            }
        }

        bool RennoRio.Interfaces.IControl.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }

        bool RennoRio.Interfaces.IControl.Disposing
        {
            get
            {
                return Disposing;
            }
        }

        bool RennoRio.Interfaces.IControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        bool RennoRio.Interfaces.IControl.HasChildren
        {
            get
            {
                return HasChildren;
            }
        }

        int RennoRio.Interfaces.IControl.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        bool RennoRio.Interfaces.IControl.IsHandleCreated
        {
            get
            {
                return IsHandleCreated;
            }
        }

        bool RennoRio.Interfaces.IControl.IsAccessible
        {
            get
            {
                return IsAccessible;
            }
            set
            {
                IsAccessible = value;
            }
        }

        bool RennoRio.Interfaces.IControl.IsMirrored
        {
            get
            {
                return IsMirrored;
            }
        }

        int RennoRio.Interfaces.IControl.Left
        {
            get
            {
                return Left;
            }
            set
            {
                Left = value;
            }
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = value;
            }
        }

        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin
        {
            get
            {
                return Margin;
            }
            set
            {
                Margin = value;
            }
        }

        string RennoRio.Interfaces.IControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        string RennoRio.Interfaces.IControl.ProductName
        {
            get
            {
                return ProductName;
            }
        }

        string RennoRio.Interfaces.IControl.ProductVersion
        {
            get
            {
                return ProductVersion;
            }
        }

        bool RennoRio.Interfaces.IControl.RecreatingHandle
        {
            get
            {
                return RecreatingHandle;
            }
        }

        System.Drawing.Region RennoRio.Interfaces.IControl.Region
        {
            get
            {
                return Region;
            }
            set
            {
                Region = value;
            }
        }

        int RennoRio.Interfaces.IControl.Right
        {
            get
            {
                return Right;
            }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.Size
        {
            get
            {
                return Size;
            }
            set
            {
                Size = value;
            }
        }

        int RennoRio.Interfaces.IControl.TabIndex
        {
            get
            {
                return TabIndex;
            }
            set
            {
                TabIndex = value;
            }
        }

        bool RennoRio.Interfaces.IControl.TabStop
        {
            get
            {
                return TabStop;
            }
            set
            {
                TabStop = value;
            }
        }

        object RennoRio.Interfaces.IControl.Tag
        {
            get
            {
                return Tag;
            }
            set
            {
                Tag = value;
            }
        }

        int RennoRio.Interfaces.IControl.Top
        {
            get
            {
                return Top;
            }
            set
            {
                Top = value;
            }
        }

        System.Windows.Forms.Control RennoRio.Interfaces.IControl.TopLevelControl
        {
            get
            {
                return TopLevelControl;
            }
        }

        bool RennoRio.Interfaces.IControl.UseWaitCursor
        {
            get
            {
                return UseWaitCursor;
            }
            set
            {
                UseWaitCursor = value;
            }
        }

        bool RennoRio.Interfaces.IControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        int RennoRio.Interfaces.IControl.Width
        {
            get
            {
                return Width;
            }
            set
            {
                Width = value;
            }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize
        {
            get
            {
                return PreferredSize;
            }
        }

        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding
        {
            get { return Padding; }
            set { Padding = value; }
        }

        System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode
        {
            get { return ImeMode; }
            set { ImeMode = value; }
        }

        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            ResetBindings();
        }

        System.IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        void RennoRio.Interfaces.IControl.BringToFront()
        {
            BringToFront();
        }

        bool RennoRio.Interfaces.IControl.Contains(System.Windows.Forms.Control ctl)
        {
            return Contains(ctl);
        }

        System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return CreateGraphics();
        }

        void RennoRio.Interfaces.IControl.CreateControl()
        {
            CreateControl();
        }

        System.Windows.Forms.DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }

        void RennoRio.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }

        System.Windows.Forms.Form RennoRio.Interfaces.IControl.FindForm()
        {
            return FindForm();
        }

        bool RennoRio.Interfaces.IControl.Focus()
        {
            return Focus();
        }

        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skipValue)
        {
            return GetChildAtPoint(pt, skipValue);
        }

        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt)
        {
            return GetChildAtPoint(pt);
        }

        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return GetContainerControl();
        }

        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }

        void RennoRio.Interfaces.IControl.Hide()
        {
            Hide();
        }

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region)
        {
            Invalidate(region);
        }

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
        {
            Invalidate(region, invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate()
        {
            Invalidate();
        }

        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc)
        {
            Invalidate(rc);
        }

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            Invalidate(rc, invalidateChildren);
        }

        object RennoRio.Interfaces.IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }

        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            PerformLayout();
        }

        void RennoRio.Interfaces.IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.PointToClient(System.Drawing.Point p)
        {
            return PointToClient(p);
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.PointToScreen(System.Drawing.Point p)
        {
            return PointToScreen(p);
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r)
        {
            return RectangleToClient(r);
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r)
        {
            return RectangleToScreen(r);
        }

        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }

        void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF ratio)
        {
            Scale(ratio);
        }

        void RennoRio.Interfaces.IControl.Select()
        {
            Select();
        }

        bool RennoRio.Interfaces.IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void RennoRio.Interfaces.IControl.SendToBack()
        {
            SendToBack();
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }

        void RennoRio.Interfaces.IControl.Show()
        {
            Show();
        }

        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            SuspendLayout();
        }

        void RennoRio.Interfaces.IControl.Update()
        {
            Update();
        }

        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            ResetImeMode();
        }

        event System.EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
        {
            add
            {
                AutoSizeChanged += value;
            }
            remove
            {
                AutoSizeChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BackColorChanged
        {
            add
            {
                BackColorChanged += value;
            }
            remove
            {
                BackColorChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
        {
            add
            {
                BackgroundImageChanged += value;
            }
            remove
            {
                BackgroundImageChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add
            {
                BackgroundImageLayoutChanged += value;
            }
            remove
            {
                BackgroundImageLayoutChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
        {
            add
            {
                BindingContextChanged += value;
            }
            remove
            {
                BindingContextChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
        {
            add
            {
                CausesValidationChanged += value;
            }
            remove
            {
                CausesValidationChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
        {
            add
            {
                ClientSizeChanged += value;
            }
            remove
            {
                ClientSizeChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
        {
            add
            {
                ContextMenuChanged += value;
            }
            remove
            {
                ContextMenuChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
        {
            add
            {
                ContextMenuStripChanged += value;
            }
            remove
            {
                ContextMenuStripChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.CursorChanged
        {
            add
            {
                CursorChanged += value;
            }
            remove
            {
                CursorChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.DockChanged
        {
            add
            {
                DockChanged += value;
            }
            remove
            {
                DockChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.EnabledChanged
        {
            add
            {
                EnabledChanged += value;
            }
            remove
            {
                EnabledChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.FontChanged
        {
            add
            {
                FontChanged += value;
            }
            remove
            {
                FontChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
        {
            add
            {
                ForeColorChanged += value;
            }
            remove
            {
                ForeColorChanged -= value;
            }
        }


        event System.EventHandler RennoRio.Interfaces.IControl.LocationChanged
        {
            add
            {
                LocationChanged += value;
            }
            remove
            {
                LocationChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MarginChanged
        {
            add
            {
                MarginChanged += value;
            }
            remove
            {
                MarginChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.RegionChanged
        {
            add
            {
                RegionChanged += value;
            }
            remove
            {
                RegionChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
        {
            add
            {
                RightToLeftChanged += value;
            }
            remove
            {
                RightToLeftChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.SizeChanged
        {
            add
            {
                SizeChanged += value;
            }
            remove
            {
                SizeChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
        {
            add
            {
                TabIndexChanged += value;
            }
            remove
            {
                TabIndexChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.TabStopChanged
        {
            add
            {
                TabStopChanged += value;
            }
            remove
            {
                TabStopChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.TextChanged
        {
            add
            {
                TextChanged += value;
            }
            remove
            {
                TextChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.VisibleChanged
        {
            add
            {
                VisibleChanged += value;
            }
            remove
            {
                VisibleChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Click
        {
            add
            {
                Click += value;
            }
            remove
            {
                Click -= value;
            }
        }

        event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
        {
            add
            {
                ControlAdded += value;
            }
            remove
            {
                ControlAdded -= value;
            }
        }

        event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
        {
            add
            {
                ControlRemoved += value;
            }
            remove
            {
                ControlRemoved -= value;
            }
        }

        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragDrop
        {
            add
            {
                DragDrop += value;
            }
            remove
            {
                DragDrop -= value;
            }
        }

        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragEnter
        {
            add
            {
                DragEnter += value;
            }
            remove
            {
                DragEnter -= value;
            }
        }

        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragOver
        {
            add
            {
                DragOver += value;
            }
            remove
            {
                DragOver -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.DragLeave
        {
            add
            {
                DragLeave += value;
            }
            remove
            {
                DragLeave -= value;
            }
        }

        event System.Windows.Forms.GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
        {
            add
            {
                GiveFeedback += value;
            }
            remove
            {
                GiveFeedback -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.HandleCreated
        {
            add
            {
                HandleCreated += value;
            }
            remove
            {
                HandleCreated -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
        {
            add
            {
                HandleDestroyed += value;
            }
            remove
            {
                HandleDestroyed -= value;
            }
        }

        event System.Windows.Forms.HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
        {
            add
            {
                HelpRequested += value;
            }
            remove
            {
                HelpRequested -= value;
            }
        }

        event System.Windows.Forms.InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
        {
            add
            {
                Invalidated += value;
            }
            remove
            {
                Invalidated -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.PaddingChanged
        {
            add { PaddingChanged += value; }
            remove { PaddingChanged -= value; }
        }

        event System.Windows.Forms.PaintEventHandler RennoRio.Interfaces.IControl.Paint
        {
            add
            {
                Paint += value;
            }
            remove
            {
                Paint -= value;
            }
        }

        event System.Windows.Forms.QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
        {
            add
            {
                QueryContinueDrag += value;
            }
            remove
            {
                QueryContinueDrag -= value;
            }
        }

        event System.Windows.Forms.QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
        {
            add
            {
                QueryAccessibilityHelp += value;
            }
            remove
            {
                QueryAccessibilityHelp -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.DoubleClick
        {
            add
            {
                DoubleClick += value;
            }
            remove
            {
                DoubleClick -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Enter
        {
            add
            {
                Enter += value;
            }
            remove
            {
                Enter -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.GotFocus
        {
            add
            {
                GotFocus += value;
            }
            remove
            {
                GotFocus -= value;
            }
        }

        event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
        {
            add
            {
                KeyDown += value;
            }
            remove
            {
                KeyDown -= value;
            }
        }

        event System.Windows.Forms.KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
        {
            add
            {
                KeyPress += value;
            }
            remove
            {
                KeyPress -= value;
            }
        }

        event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
        {
            add
            {
                KeyUp += value;
            }
            remove
            {
                KeyUp -= value;
            }
        }

        event System.Windows.Forms.LayoutEventHandler RennoRio.Interfaces.IControl.Layout
        {
            add
            {
                Layout += value;
            }
            remove
            {
                Layout -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Leave
        {
            add
            {
                Leave += value;
            }
            remove
            {
                Leave -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.LostFocus
        {
            add
            {
                LostFocus += value;
            }
            remove
            {
                LostFocus -= value;
            }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
        {
            add
            {
                MouseClick += value;
            }
            remove
            {
                MouseClick -= value;
            }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
        {
            add
            {
                MouseDoubleClick += value;
            }
            remove
            {
                MouseDoubleClick -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
        {
            add
            {
                MouseCaptureChanged += value;
            }
            remove
            {
                MouseCaptureChanged -= value;
            }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
        {
            add
            {
                MouseDown += value;
            }
            remove
            {
                MouseDown -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseEnter
        {
            add
            {
                MouseEnter += value;
            }
            remove
            {
                MouseEnter -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseLeave
        {
            add
            {
                MouseLeave += value;
            }
            remove
            {
                MouseLeave -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseHover
        {
            add
            {
                MouseHover += value;
            }
            remove
            {
                MouseHover -= value;
            }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
        {
            add
            {
                MouseMove += value;
            }
            remove
            {
                MouseMove -= value;
            }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
        {
            add
            {
                MouseUp += value;
            }
            remove
            {
                MouseUp -= value;
            }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
        {
            add
            {
                MouseWheel += value;
            }

            remove
            {
                MouseWheel -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Move
        {
            add
            {
                Move += value;
            }
            remove
            {
                Move -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Resize
        {
            add
            {
                Resize += value;
            }
            remove
            {
                Resize -= value;
            }
        }

        event System.Windows.Forms.UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
        {
            add
            {
                ChangeUICues += value;
            }
            remove
            {
                ChangeUICues -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.StyleChanged
        {
            add
            {
                StyleChanged += value;
            }
            remove
            {
                StyleChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
        {
            add
            {
                SystemColorsChanged += value;
            }
            remove
            {
                SystemColorsChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Validated
        {
            add
            {
                Validated += value;
            }
            remove
            {
                Validated -= value;
            }
        }

        event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
        {
            add
            {
                Validating += value;
            }
            remove
            {
                Validating -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ParentChanged
        {
            add
            {
                ParentChanged += value;
            }
            remove
            {
                ParentChanged -= value;
            }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
        {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }
        #endregion

    }

}
