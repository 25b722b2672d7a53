/*
 * Shows a two-column details list inside a host form and fills it from text that the host
 * evaluates through a tunnel to the host object. The constructor sets the font, size and style,
 * builds the columns and fills the rows. It then attaches the selection and key handlers and
 * selects the first row. PopulateItems splits the host's answer into segments and puts the first
 * five characters of each in the first column and the rest in the second. A selection change
 * recolours the rows through the base class and, when an interactive name was given, sends a
 * command built from the selected first-column text back to the host.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using MercatorApi;
using MercatorTunnel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

using Dialogs2;


namespace RennoRio.ComponentsForVfp
{
    /// <summary>
    /// Each instance talks to a single host object through its own Tunnel.
    /// </summary>
    [ToolboxItem(false)]
    public class HistListViewSeq : RennoRio._BaseClasses.TorlevikListViewEx
    {
        //Class used into a VFP Form, with an foxObject
        //it's a Listview type than can be integrate into a ControlObject
        private string _listbox_hist;
        private Tunnel _fox_object = null;
        private string _forinteractive;

        public HistListViewSeq(string listboxfox, object FoxObject, int width, int height)
            : this(listboxfox, FoxObject, width, height, null)
        {
        }

        public HistListViewSeq(string listboxfox, object FoxObject, int width, int height, string forinteractive)
        {
            // The prefixed name is placed inside the expression that PopulateItems asks the host
            // to evaluate.
            this._listbox_hist = StringPool.GetString(2247613) + listboxfox;
            this._fox_object = new Tunnel(FoxObject);

            //based font
            this.Font = new Font(StringPool.GetString(21598), 8.0F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            //format size
            this.Size = new Size(width, height);
            // A null value here turns off the command that selection changes would otherwise send
            // to the host.
            this._forinteractive = forinteractive;

            // The style is taken from a value the host evaluates, before any items are created.
            _Divers.ChangeStyle(_fox_object.EvalString(StringPool.GetString(2242549)));

            //init usercontrol component
            this.BeginUpdate();
            
            // The header is hidden, so the columns only shape the rows.
            base.View = View.Details;
            base.UseCompatibleStateImageBehavior = false;
            base.MultiSelect = false;
            base.FullRowSelect = true;
            base.GridLines = true;
            base.HeaderStyle = ColumnHeaderStyle.None;
            ColumnHeader header1 = base.Columns.Add(StringPool.GetString(24450), 50, HorizontalAlignment.Left);
            // The second column takes the width left after the first column and 21 more pixels: a
            // width of 300 gives 300 - 21 - 50 = 229.
            ColumnHeader header2 = base.Columns.Add(StringPool.GetString(24465), base.Width - 21 - 50, HorizontalAlignment.Left);

            //populate item of listviex
            this.PopulateItems();
            this.EndUpdate();

            // The handlers are attached after the list is filled but before the first row is
            // selected, so that first selection already reaches the selection handler and the
            // host.
            this.SelectedIndexChanged += new System.EventHandler( this._listView1_SelectedIndexChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this._listView1_KeyUp);

            //select the first item
            if (base.Items.Count > 0)
                base.Items[0].Selected = true;
        }

        void _listView1_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter sends its command whatever row is selected, and does not wait for the host to
            // finish.
            if (e.KeyCode == Keys.Return)
            {
                _fox_object.DoCmdAsync(StringPool.GetString(2247443));
            }
        }

        /// <summary>
        /// Can be called again to reload; the old rows are cleared first.
        /// </summary>
        public void PopulateItems()
        {
            if (base.Items != null)
            {
                base.Items.Clear();
            }
            string reponse = this._fox_object.EvalString(StringPool.GetString(2247500) + this._listbox_hist + StringPool.GetString(2247537));
            // Empty segments are dropped, so an empty answer leaves the list empty.
            string[] sessions = reponse.Split(new string[] { StringPool.GetString(2532)}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string session in sessions)
            {
                // Each segment must be at least five characters long, e.g. "00012Hello" becomes
                // "00012" and "Hello".
                string[] arg = { session.Substring(0, 5), session.Substring(5, session.Length - 5) };
                ListViewItem ll = new ListViewItem (arg);
                ListViewItem item = base.Items.Add(ll);
            }
        }

        /// <summary>
        /// The index n counts from 1, so n = 1 selects the first row.
        /// </summary>
        public void SelectItem(int n)
        {
            if (n <= base.Items.Count)
            {
                base.Items[n-1].Selected = true;
                base.Items[n-1].Focused = true;
            }
        }

        public void Unload()
        {
            // Detaching first means the handler cannot send commands to the host while the rows
            // are cleared.
            this.SelectedIndexChanged -= new System.EventHandler(this._listView1_SelectedIndexChanged);
            if (base.Items != null)
                base.Items.Clear();
        }

        private void _listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Repaints the new selection with the base class colour before anything is sent to the
            // host.
            this.ResetItemColors();
            if (this._forinteractive != null)
            {
                string retour = this.GetValue();
                // A blank value, with no row selected, sends nothing.
                if (retour.Trim() != "")
                {
                    // The interactive name appears twice, around the selected code.
                    string cmdfox = this._forinteractive + StringPool.GetString(2247548) + retour + StringPool.GetString(2247565) + this._forinteractive  + StringPool.GetString(2247576);
                    _fox_object.DoCmd(cmdfox);
                }
            }
        }

        /// <summary>
        /// Returns the first-column text of the first selected row, or an empty string when there
        /// is none.
        /// </summary>
        public string GetValue()
        {
           if (base.SelectedItems != null)
            {
                if (base.SelectedItems.Count > 0)
                {
                    return base.SelectedItems[0].Text;                    
                }
            }
            return "";
        }
        /// <summary>
        /// Uses the same colour choice as the base class constructor, returned as an ARGB integer;
        /// the style checked here decides between a fixed value and the renderer's selection
        /// colour.
        /// </summary>
        public int GetBbColor()
        {
            //Variable pour la gestion de la couleur de fond de la sélection
            if (Globals.StyleManagerInstance.ManagerStyle == eStyle.OfficeMobile2014)
            {
                return 15781287;
            }

            Office2007Renderer mOffice2007Renderer = GlobalManager.Renderer as Office2007Renderer;
            Office2007ColorTable mOffice2007ColorTable = mOffice2007Renderer.ColorTable;
            return mOffice2007ColorTable.ListViewEx.SelectionBackground.Start.ToArgb();
        }
    }
}
