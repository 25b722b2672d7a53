/*
 * Builds a dialog for picking within the time window of one object. It looks up the object's type
 * letter and nature, sets the title and adjusts the requested window to the slot for that type. It
 * then runs a query and shows the result as up to two chart controls, each created by reflection.
 * The second tab gets a chart only when the query returns five tables. The OK button follows a
 * read-only range text box. The constructor stops early on a lookup error, a null data set or a
 * failed instantiation, leaving any later tabs empty.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using MercatorApi;

namespace RennoRio.Forms.Sig.SigDialogs.Ress
{
    public class RessSelect : _BaseClasses.BaseForm2007
    {
        /// <summary>
        /// The enum name is the lookup table, and its first letter prefixes the columns. A name
        /// starting with X reads X_nat keyed by X_X_Sig.
        /// </summary>
        public RennoRio.Sig._SigEnum Module;
        private Interfaces.ITorlevikGantt t1;
        private Interfaces.ITorlevikGantt t2;

        /// <summary>
        /// Declared but not assigned anywhere in this class.
        /// </summary>
        public string ReturnIdSig = "";

        // -----------------------------

        public DateTime ret_moment1;

        public DateTime ret_moment2;

        public RessSelect(RennoRio.Sig._SigEnum module, string id_sig, DateTime moment1_for_select, DateTime moment2_for_select)
            : base("RessSelect")
        {
            // Module must be set before InitializeComponent and the lookups, since its name builds
            // the table and column names.
            this.Module = module;

            InitializeComponent();

            // The Cancel caption is replaced at runtime with text from Api.Iif_langue for the
            // current language, overriding the designer text.
            this.ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);

            // Recupération du type de l'objet (P.., G.. ou B..)

            object Obj = MercatorController.xFunctions.xLookUp(
                this.Module.ToString(), this.Module.ToString()[0] + "_nat", id_sig, this.Module.ToString()[0] + "_" + this.Module.ToString()[0] + "_Sig");

            // A lookup error ends the constructor early, leaving the dialog without title or
            // charts.
            if (MercatorController.xFunctions.LastErrorXLookUp != "")
            {
                Dialogs.Stop(MercatorController.xFunctions.LastErrorXLookUp);
                return;
            }

            // The looked-up value packs the type letter first and the nature after it, so "Pxyz"
            // gives type "P" and nature "xyz". An empty or null lookup result would throw here.
            string ObjType = Obj.ToString().Substring(0, 1); // Type (G,P ou B)

            string ObjNat = Obj.ToString().Substring(1, Obj.ToString().Length - 1); // Nature

            // The title joins the trimmed id, the trimmed nature and the designation that xDesign
            // returns for the id.
            this.Text = id_sig.Trim() + " " + ObjNat.Trim() + " " + MercatorController.xFunctions.xDesign(id_sig);

            // -------------------------------------------
            // Arrondi des bornes
            // -------------------------------------------

            if (moment1_for_select == new DateTime(1900,1,1))
            {
                // A 1900-01-01 bound means no bound was given, so the current time rounded for the
                // object type is used instead.
                moment1_for_select = Api.RoundTime(DateTime.Now, ObjType);
            }

            // The end bound is defaulted on its own, so a caller may give one bound and leave the
            // other to default. With both defaulted, the window is the current rounded slot,
            // widened by the end adjustment below.
            if (moment2_for_select == new DateTime(1900, 1, 1))
            {
                moment2_for_select = Api.RoundTime(DateTime.Now, ObjType);
            }
            
            // The window end is pushed to the last second of the rounded slot for the object type:
            // G adds 43199 s (e.g. 08:00:00 becomes 19:59:59), P adds 86399 s (00:00:00 becomes
            // 23:59:59), B adds 3540 s (14:00 becomes 14:59). Any other type leaves the end
            // unchanged.
            if(ObjType == "G") moment2_for_select = moment2_for_select.AddSeconds(43199); // fin de demie journée
            else if (ObjType == "P") moment2_for_select = moment2_for_select.AddSeconds(86399); // fin de la journée
            else if (ObjType == "B") moment2_for_select = moment2_for_select.AddSeconds(3540); // fin de l'heure

            // -------------------------------------------

            // Recuperer  la liste des signalisations
            string query = SigObjects.Resources.BuildLookupSql(
                this.Module.ToString(), id_sig, ObjNat, ObjType
                );

            // The query runs against Globals.RepData. A null result is the only failure checked
            // here, and the table count later decides whether the second chart is built.
            DataSet ds = Api.Zselect(Globals.RepData, query);
            // With no data the dialog shows no chart and OK stays disabled.
            if (ds == null) return;

            Api.TrimEndDataSet(ds);

            // The chart control is created by reflection from the assembly and type name and used
            // through the chart interface. A null result ends construction before any chart is
            // added.
            t1 = (Interfaces.ITorlevikGantt)_Divers.InstanciateObjectWithReflection("RennoRio", "Forms.Sig.SigDialogs.Ress.RessSelectGantt");
            if (t1 == null) return;

            // The hidden designer placeholder supplies the chart's position, size and anchoring,
            // so the layout is edited on the placeholder rather than on the chart.
            t1.Name = "RessSelectGantt1";
            t1.Location = t1_TorlevikRectangle.Location;
            t1.Size = t1_TorlevikRectangle.Size;
            t1.Anchor = t1_TorlevikRectangle.Anchor;

            // The chart receives the dialog itself along with the type, the data and the adjusted
            // window.
            t1.BuildSelectGantt1(this, ObjType, ds, moment1_for_select, moment2_for_select);

            this.tabPage1.Controls.Add((Control)t1);

            // Items 3 and 4 of the chart's context menu are hidden in this dialog. This relies on
            // the menu having at least five items.
            t1.ContextMenuStrip.Items[3].Visible = false;
            t1.ContextMenuStrip.Items[4].Visible = false;

            // -------------------------------------------

            if (ds.Tables.Count == 5)
            {
                // The second chart uses the same control type, but BuildSelectGantt2 also receives
                // the object id.
                t2 = (Interfaces.ITorlevikGantt)_Divers.InstanciateObjectWithReflection("RennoRio", "Forms.Sig.SigDialogs.Ress.RessSelectGantt");
                if (t2 == null) return;

                t2.Name = "RessSelectGantt2";
                // The second chart copies its layout from the placeholder on the second tab.
                t2.Location = tabPage2_TorlevikRectangle.Location;
                t2.Size = tabPage2_TorlevikRectangle.Size;
                t2.Anchor = tabPage2_TorlevikRectangle.Anchor;

                t2.BuildSelectGantt2(this, ObjType, ds, id_sig, moment1_for_select, moment2_for_select);

                this.tabPage2.Controls.Add((Control)t2);

                t2.ContextMenuStrip.Items[3].Visible = false;
                t2.ContextMenuStrip.Items[4].Visible = false;
            }
        }

        /// <summary>
        /// The box is read-only, so only code changes its text, and with it the OK button.
        /// </summary>
        private void textBoxFourchette_TextChanged(object sender, EventArgs e)
        {
            // OK is enabled only for a non-empty range that does not end in ".1".
            if (textBoxFourchette.Text != "" && !textBoxFourchette.Text.EndsWith(".1"))
                this.ButtonOk.Enabled = true;
            else
                this.ButtonOk.Enabled = false;
        }

        /// <summary>
        /// Disposes the component container when called from Dispose rather than a finalizer, then
        /// lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        // -------------- Auto-gen du designer

        private void InitializeComponent()
        {
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.base_tabControl = new RennoRio._BaseClasses.TabControlClassic();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.t1_TorlevikRectangle = new RennoRio._BaseClasses.MercatorRectangle();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage2_TorlevikRectangle = new RennoRio._BaseClasses.MercatorRectangle();
            this.textBoxFourchette = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.base_tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;

            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(373, 386);
            this.ButtonCancel.Name = "ButtonX2";
            this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
            this.ButtonCancel.TabIndex = 3;
            this.ButtonCancel.Text = "Annuler";
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;

            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.Enabled = false;
            this.ButtonOk.Location = new System.Drawing.Point(290, 386);
            this.ButtonOk.Name = "ButtonX1";
            this.ButtonOk.Size = new System.Drawing.Size(77, 24);
            this.ButtonOk.TabIndex = 2;
            this.ButtonOk.Text = "Valider";
            // 
            // base_tabControl
            // 
            this.base_tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.base_tabControl.Controls.Add(this.tabPage1);
            this.base_tabControl.Controls.Add(this.tabPage2);
            this.base_tabControl.Location = new System.Drawing.Point(3, 12);
            this.base_tabControl.Name = "base_tabControl";
            this.base_tabControl.SelectedIndex = 0;
            this.base_tabControl.Size = new System.Drawing.Size(736, 363);
            this.base_tabControl.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.t1_TorlevikRectangle);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "t1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(728, 337);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = null;
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // t1_TorlevikRectangle
            // 
            this.t1_TorlevikRectangle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.t1_TorlevikRectangle.Location = new System.Drawing.Point(7, 6);
            this.t1_TorlevikRectangle.Name = "t1_TorlevikRectangle";
            this.t1_TorlevikRectangle.Size = new System.Drawing.Size(715, 325);
            this.t1_TorlevikRectangle.TabIndex = 1;
            this.t1_TorlevikRectangle.Text = "t1_TorlevikRectangle";
            this.t1_TorlevikRectangle.Visible = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tabPage2_TorlevikRectangle);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "t2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(728, 337);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "RessSelect.tabPage2_RessSelectGantt2.Size = tabPage2_RessSelectGantt2.Size;";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage2_TorlevikRectangle
            // 
            this.tabPage2_TorlevikRectangle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabPage2_TorlevikRectangle.Location = new System.Drawing.Point(7, 6);
            this.tabPage2_TorlevikRectangle.Name = "tabPage2_TorlevikRectangle";
            this.tabPage2_TorlevikRectangle.Size = new System.Drawing.Size(715, 325);
            this.tabPage2_TorlevikRectangle.TabIndex = 2;
            this.tabPage2_TorlevikRectangle.Text = "tabPage2_TorlevikRectangle";
            this.tabPage2_TorlevikRectangle.Visible = false;
            // 
            // textBoxFourchette
            // 
            this.textBoxFourchette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.textBoxFourchette.Border.Class = "TextBoxBorder";
            this.textBoxFourchette.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxFourchette.Location = new System.Drawing.Point(9, 387);
            this.textBoxFourchette.Name = "textBoxFourchette";
            this.textBoxFourchette.ReadOnly = true;
            this.textBoxFourchette.Size = new System.Drawing.Size(216, 20);
            this.textBoxFourchette.TabIndex = 1;
            this.textBoxFourchette.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxFourchette.TextChanged += new System.EventHandler(this.textBoxFourchette_TextChanged);
            // 
            // RessSelect
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(742, 414);
            this.Controls.Add(this.textBoxFourchette);
            this.Controls.Add(this.base_tabControl);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RessSelect";
            this.ShowIcon = false;
            this.base_tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer Components = null;
        protected internal DevComponents.DotNetBar.ButtonX ButtonCancel;
        /// <summary>
        /// OK is the accept button with DialogResult.OK and starts disabled until the range text
        /// allows it.
        /// </summary>
        protected internal DevComponents.DotNetBar.ButtonX ButtonOk;
        private _BaseClasses.TabControlClassic base_tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private _BaseClasses.MercatorRectangle t1_TorlevikRectangle;
        private _BaseClasses.MercatorRectangle tabPage2_TorlevikRectangle;
        /// <summary>
        /// Public so that code outside the dialog can set the range text, which in turn drives the
        /// OK button.
        /// </summary>
        public DevComponents.DotNetBar.Controls.TextBoxX textBoxFourchette;
    }
}
