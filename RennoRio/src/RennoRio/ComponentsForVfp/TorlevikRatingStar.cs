/*
 * Shows a star rating from -1 to 5 in a host form, where -1 is the null value and is drawn as a
 * flat line, and writes each change back to the host as a command. The Rating setter clamps the
 * value and copies it to the inner star control. Before each copy it raises a flag, so the
 * RatingChanged event caused by that copy is skipped. Changes made by the user go through the
 * setter and then through _savevalue. A context menu sets the rating to -1 or to 0, and
 * SetReadOnly turns editing and the menu on or off together.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using MercatorApi;
using MercatorTunnel;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar.Controls;

using Dialogs2;


namespace RennoRio.ComponentsForVfp
{
    [ToolboxItem(false)]
    public class TorlevikRatingStar : System.Windows.Forms.UserControl
    {
        public RatingStar ratingStar1;
        private string _controlsource;
        private string _varmodif;
        private Tunnel _fox_object;        
        /// <summary>
        /// Set only when the inner value is about to change, so the RatingChanged event raised by
        /// that change can clear it.
        /// </summary>
        private bool _settingByProgram;
        /// <summary>
        /// Kept in the range -1 to 5 by the setter; -1 is the null value.
        /// </summary>
        private int _rating;
        /// <summary>
        /// The same menu instance is removed and put back by SetReadOnly.
        /// </summary>
        private ContextMenu _mcm = new ContextMenu();

        public TorlevikRatingStar(string controlsource, object FoxObject, string varmodif, string langue)
        {
            this._controlsource = controlsource;

            this._varmodif = varmodif;
            this._fox_object = new Tunnel(FoxObject);

            this.InitializeComponent();

            // The caption is picked from three strings according to the language.
            MenuItem mmi_supprimer = new OwnerDrawMenuItem(_Divers.Iif_langue(langue , StringPool.GetString(1380645), StringPool.GetString(577044), StringPool.GetString(577057)), new EventHandler(this._supprimer_Click), (Image)Resources2.gomme);
            int y = _mcm.MenuItems.Add(mmi_supprimer);
            MenuItem mmi_ignorer = new OwnerDrawMenuItem(_Divers.Iif_langue(langue , StringPool.GetString(1541896), StringPool.GetString(1541905), StringPool.GetString(1541912)), new EventHandler(this._ignorer_Click));
            _mcm.MenuItems.Add(mmi_ignorer);
            ratingStar1.ContextMenu = _mcm;
            
        }

        public int Rating
        {
            get
            {
                return _rating;
            }
            set
            {
                // Clamped: 7 becomes 5 and -3 becomes -1.
                if (value < -1)
                {
                    this._rating = -1;
                }
                else if (value > 5)
                {
                    this._rating = 5;
                }
                else
                {
                    this._rating = value;
                }

                // The null value shows as zero stars in the inner control, while _rating keeps -1.
                if (this._rating == -1)
                {
                    if (ratingStar1.Rating != 0)
                    {
                        this._settingByProgram = true;
                        ratingStar1.Rating = 0;
                    }
                }
                else
                {
                    if (ratingStar1.Rating != this._rating)
                    {
                        this._settingByProgram = true;
                        ratingStar1.Rating = this._rating;
                    }
                }
            }
        }

        private void InitializeComponent()
        {
            this.ratingStar1 = new DevComponents.DotNetBar.Controls.RatingStar();
            this.SuspendLayout();
            // 
            // ratingStar1
            // 
            this.ratingStar1.BackColor = System.Drawing.Color.White;
            this.ratingStar1.Location = new System.Drawing.Point(2, 0);
            this.ratingStar1.Name = StringPool.GetString(2247654);
            this.ratingStar1.Size = new System.Drawing.Size(68, 20);
            this.ratingStar1.TabIndex = 0;
            this.ratingStar1.TextColor = System.Drawing.Color.Empty;
            this.ratingStar1.Visible = false;
            this.ratingStar1.Paint += new System.Windows.Forms.PaintEventHandler(this.ratingStar1_Paint);
            this.ratingStar1.RatingChanged += new System.EventHandler(this.ratingStar1_RatingChanged);
            // 
            // TorlevikRatingStar
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ratingStar1);
            this.Name = StringPool.GetString(2247677);
            this.Size = new System.Drawing.Size(70, 19);
            this.ResumeLayout(false);

        }

        public void SetReadOnly(bool read_only)
        {
            if (read_only == true)
            {
                this.ratingStar1.IsEditable = false;
                this.ratingStar1.ContextMenu = null;
            }
            else
            {
                this.ratingStar1.IsEditable = true;
                this.ratingStar1.ContextMenu = this._mcm;
            }
        }

        private void ratingStar1_RatingChanged(object sender, System.EventArgs e)
        {
            // The event came from the setter's own copy, so the value is not saved again.
            if (this._settingByProgram == true)
            {
                this._settingByProgram = false;
                return;
            }
            // Going through the setter clamps the value; the inner control already holds it, so no
            // second event is raised.
            this.Rating = this.ratingStar1.Rating;
            this._savevalue();
        }
        /// <summary>
        /// Builds one command: a piece from _varmodif if it is set, a separator if both parts are
        /// present, then an assignment of Rating to _controlsource. If both are empty, nothing is
        /// sent.
        /// </summary>
        private void _savevalue()
        {
            string reponse = "";

            if (this._varmodif != "")
            {
                reponse = this._varmodif + StringPool.GetString(2247714);
            }

            if (this._controlsource != "")
            {
                reponse = reponse + MercatorApi.Api.Iif(reponse != "" , StringPool.GetString(5503), "");

                // _controlsource must be at least two characters long; the case-insensitive check
                // on its prefix decides which form of assignment is used.
                if (this._controlsource.Substring(0, 2).ToUpper() == StringPool.GetString(2247723))
                {
                    reponse = reponse + this._controlsource + StringPool.GetString(21550) + this.Rating.ToString();
                }
                else
                {
                    // For a dotted source, the part before the first dot is put before the
                    // assignment, e.g. "orders.qty" gives "orders".
                    if (this._controlsource.IndexOf('.') > -1)
                    {
                        reponse = reponse + StringPool.GetString(34756) + this._controlsource.Substring(0, this._controlsource.IndexOf('.')) + StringPool.GetString(5503);
                    }
                    reponse = reponse + StringPool.GetString(2247728) + this._controlsource + StringPool.GetString(2247745) + this.Rating.ToString();
                }
            }
            if (reponse != "")
            {
                _fox_object.DoCmd(reponse);
            }
        }
        private void ratingStar1_Paint(object sender, PaintEventArgs e)
        {
            if (this.Rating == -1)
            {
                //only paint rectangle in black on null value
                Graphics g = e.Graphics;
                Pen myPen = new Pen(Color.Black);
                // The line runs across the 68-pixel star area at mid-height.
                g.DrawLine(myPen, new Point(0, 10), new Point(65, 10));
                myPen.Dispose();
            }
        }
        /// <summary>
        /// Sets the null value, and the repaint then draws the line in place of the stars.
        /// </summary>
        private void _supprimer_Click(object sender, EventArgs e)
        {
            if (this.Rating != -1)
            {
                this.Rating = -1;
                this.ratingStar1.Invalidate();
                this._savevalue();
            }
        }
        /// <summary>
        /// Sets zero, and the repaint removes a line drawn earlier for the null value.
        /// </summary>
        private void _ignorer_Click(object sender, EventArgs e)
        {
            if (this.Rating != 0)
            {
                this.Rating = 0;
                this.ratingStar1.Invalidate();
                this._savevalue();
            }
        }
    }
}
