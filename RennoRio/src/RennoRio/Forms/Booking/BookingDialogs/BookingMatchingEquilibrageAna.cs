/*
 * Shows a row editor for analytic entries that fills the window, with a bottom strip of four small
 * buttons that pass clicks to the editor's add, insert, delete and clear-all row methods. The
 * constructor stores the data set, the matching id and the counter, builds the layout and then the
 * editor, and subscribes to the editor's back-to-general event. When that event fires, the handler
 * writes one reference built from the id and counter into every row and closes the form.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;

using RennoRio.Forms.Booking.BookingObjects;
using _BaseClasses = RennoRio._BaseClasses;
using DevComponents.DotNetBar;
using System.ComponentModel;
using RennoRio._BaseClasses;
using System.Drawing;

using Dialogs2;

#endregion

namespace RennoRio.Forms.Booking.BookingDialogs
{
    public class BookingMatchingEquilibrageAna : _BaseClasses.BaseForm2007
    {
        UserControlAna UsrAna;
        /// <summary>
        /// Read only by the back-to-general handler, which walks all of its tables.
        /// </summary>
        DataSet _DS;
        /// <summary>
        /// Together with _N, this forms the stamped value; neither is reassigned after
        /// construction.
        /// </summary>
        string _IdEquil;
        int _N;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.ButtonX buttonX10;
        private DevComponents.DotNetBar.ButtonX buttonX5;
        private DevComponents.DotNetBar.ButtonX buttonX14;

        public BookingMatchingEquilibrageAna(bool[] isPlanVisible, DataSet ds, string initialDisplayFormat,
                                                double amountGen, string id_gen, string lib_gen, double conversion, int n_dec, string dl_id_equil, int n_equil)
        {
            _DS = ds;
            _IdEquil = dl_id_equil;
            _N = n_equil;

            // This has to run before the next lines, because it creates panel1 and the buttons
            // they set.
            InitializeComponent();

            panel1.BackColor = Globals.FormBackColorValue;
            ((Form)this).Text = (StringPool.GetString(21378));

            // Each tooltip is chosen by the current language from three pooled strings.
            buttonX1.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(21378), StringPool.GetString(674097), StringPool.GetString(21363));
            buttonX10.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1413756), StringPool.GetString(1413769), StringPool.GetString(1413786));
            buttonX14.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(21518), StringPool.GetString(577044), StringPool.GetString(577057));
            buttonX5.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(577072), StringPool.GetString(577093), StringPool.GetString(577118));

            // The data set is shared by reference with the editor, so edits made there are the
            // rows stamped later when the user goes back to the general entry.
            UsrAna = new UserControlAna(isPlanVisible, ds, 3, initialDisplayFormat, initialDisplayFormat,
                amountGen, id_gen, lib_gen, 0, "", 0, "", conversion, false, n_dec, false, null, null, 22, Keys.None);


            this.Controls.Add(UsrAna);
            // Docking is laid out from the back of the z-order, so bringing the editor to the
            // front docks it last and makes it fill the space above the bottom panel instead of
            // sitting under it.
            UsrAna.BringToFront();
            UsrAna.Dock = System.Windows.Forms.DockStyle.Fill;
            // Going back to the general entry is the only path in this class that writes the
            // reference; closing the form any other way leaves the rows unstamped.
            UsrAna.BackToGenClicked += new EventHandler(UsrAna_BackToGenClicked);
        }




        /// <summary>
        /// Stamps every row of every table in the data set, not just the rows shown in the editor,
        /// with the same value, then closes. An empty data set is simply closed without change.
        /// </summary>
        void UsrAna_BackToGenClicked(object sender, EventArgs e)
        {
            foreach (DataTable dt in _DS.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The value is the matching id, a separator, then the counter padded to at
                    // least two digits: with _N = 7 the suffix is "07". Values of 100 or more are
                    // not truncated and give three digits.
                    dr[StringPool.GetString(62105)] = _IdEquil + StringPool.GetString(2532) + _N.ToString().PadLeft(2, '0');
                }
            }

            // Closing comes after every row is written, so a row assignment that throws, such as
            // for a table without that column, leaves the form open.
            this.Close();
        }

        /// <summary>
        /// Wired to buttonX1, which carries the add image and tooltip; the handler name does not
        /// match that button.
        /// </summary>
        private void buttonX12_Click(object sender, EventArgs e)
        {
            UsrAna.addRow(sender, e);
        }



        /// <summary>
        /// Like the other button handlers, this passes its own sender and arguments straight on to
        /// the editor.
        /// </summary>
        private void buttonX10_Click(object sender, EventArgs e)
        {
            UsrAna.insertRow(sender, e);
        }

        private void buttonX14_Click(object sender, EventArgs e)
        {
            UsrAna.deleteRow(sender, e);
        }

        private void buttonX5_Click(object sender, EventArgs e)
        {
            // Clearing rows writes no reference; only going back to the general entry stamps rows.
            UsrAna.clearAllRows(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never assigns components, so this check is what prevents a
                // null dereference.
                if (components != null)
                {
                    ((IDisposable)components).Dispose();
                }
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// The four 25-pixel buttons sit 31 pixels apart at x 12, 43, 74 and 105 in a 38-pixel
        /// panel docked at the bottom, and their tab order follows that same left-to-right order.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonX5 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX14 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX10 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonX5);
            this.panel1.Controls.Add(this.buttonX14);
            this.panel1.Controls.Add(this.buttonX10);
            this.panel1.Controls.Add(this.buttonX1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 304);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(742, 38);
            this.panel1.TabIndex = 0;
            // 
            // buttonX5
            // 
            this.buttonX5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX5.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.buttonX5.Image = global::Dialogs2.Resources2.wdel16;
            this.buttonX5.Location = new System.Drawing.Point(105, 7);
            this.buttonX5.Name = "buttonX5";
            this.buttonX5.Size = new System.Drawing.Size(25, 25);
            this.buttonX5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonX5.TabIndex = 3;
            this.buttonX5.Click += new System.EventHandler(this.buttonX5_Click);
            // 
            // buttonX14
            // 
            this.buttonX14.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX14.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.buttonX14.Image = global::Dialogs2.Resources2.wrem16;
            this.buttonX14.Location = new System.Drawing.Point(74, 7);
            this.buttonX14.Name = "buttonX14";
            this.buttonX14.Size = new System.Drawing.Size(25, 25);
            this.buttonX14.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonX14.TabIndex = 2;
            this.buttonX14.Click += new System.EventHandler(this.buttonX14_Click);
            // 
            // buttonX10
            // 
            this.buttonX10.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX10.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.buttonX10.Image = global::Dialogs2.Resources2.wins16;
            this.buttonX10.Location = new System.Drawing.Point(43, 7);
            this.buttonX10.Name = "buttonX10";
            this.buttonX10.Size = new System.Drawing.Size(25, 25);
            this.buttonX10.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonX10.TabIndex = 1;
            this.buttonX10.Click += new System.EventHandler(this.buttonX10_Click);
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.buttonX1.Image = global::Dialogs2.Resources2.wadd16;
            this.buttonX1.Location = new System.Drawing.Point(12, 7);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(25, 25);
            this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonX1.TabIndex = 0;
            this.buttonX1.Click += new System.EventHandler(this.buttonX12_Click);
            // 
            // BookingMatchingEquilibrageAna
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 342);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.ForceLicenceTooltipIfModal = true;
            this.Name = "BookingMatchingEquilibrageAna";
            this.ShowIcon = false;
            this.Text = "BookingMatchingEquilibrageAna";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
