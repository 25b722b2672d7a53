/*
 * Lets the user choose, from assembly files, which classes implementing IMovableControl are
 * registered, and stores those choices in the database. The constructor reads the stored rows and
 * builds one entry per row; files dropped on the explorer bar add more entries through the same
 * AddControl path. Each entry is a ComboPopupButton in explorerBarGroupItem1, linked both ways to
 * a ComboPickerItem that lists the eligible types and ends with a removal item. Saving runs one
 * command and then one insert per remaining entry in a single transaction. The Loaded, Saved and
 * checkModif flags decide whether closing asks for confirmation.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Dialogs2;
using MercatorApi;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using System.Data.SqlClient;

namespace RennoRio.Forms.Param
{
    public class ParamCustomMovableObjectForm : _BaseClasses.BaseForm, IExternalForm
    {

        /// <summary>
        /// Set only after the constructor has added the stored entries, so those additions do not
        /// count as user changes.
        /// </summary>
        internal bool Loaded;
        /// <summary>
        /// Set after a committed save so FormClosing skips the unsaved-changes prompt.
        /// </summary>
        internal bool Saved;
        /// <summary>
        /// Becomes true on a file drop, or on any change to the group's items after loading.
        /// </summary>
        private bool checkModif = false;

        private IContainer components;
        private ExplorerBar explorerBar1;
        private ExplorerBarGroupItem explorerBarGroupItem1;
        private ButtonXPro btnValider;
        private ButtonXPro btnAnnuler;
        private BleuPro blueMenuButton2;

        public ParamCustomMovableObjectForm()
        {
            InitializeComponent();

            if (!Globals.DesignModeFlag)
                MinimumSize = new Size(749, 383);

            explorerBarGroupItem1.ExpandButtonVisible = false;

            // Runs the resize logic once so the buttons are placed for the initial width; with
            // width 749 this puts Annuler at 464 and Valider at 596.
            ParamCustomMovableObjectForm_Resize(null, null);

            DataSet ds = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1436408));

            // With no query result, the bottom button panel is disabled and Loaded stays false, so
            // later item changes never set checkModif.
            if (ds == null)
            {
                blueMenuButton2.Enabled = false;
                return;
            }

            Api.TrimDataTable(ds.Tables[0]);

            foreach (DataRow drow in ds.Tables[0].Rows)
            {
                // The first column gives the file path and the second the type to preselect.
                AddControl(drow[StringPool.GetString(1436457)].ToString().Trim(), drow[StringPool.GetString(1436474)].ToString().Trim());
            }

            Loaded = true;

        }

        /// <summary>
        /// Asks for confirmation only when nothing was saved, a change was made and the Valider
        /// button is enabled; answering no cancels the close.
        /// </summary>
        private void ParamCustomMovableObjectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!Saved)
            {
                if (checkModif)
                {
                    if (btnValider.Enabled)
                    {
                        if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                            e.Cancel = true;
                    }
                }
            }
        }

        private void ParamCustomMovableObjectForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; other data leaves the effect unchanged and the drop is
            // refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.All;
        }

        private void ParamCustomMovableObjectForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = ((string[])e.Data.GetData(DataFormats.FileDrop));

            foreach (string file in files)
            {
                AddControl(file);

                checkModif = true;
            }

        }

        private void AddControl(string path)
        {
            AddControl(path, null);
        }

        /// <summary>
        /// If some types fail to load, the ones that did load are returned instead of failing the
        /// whole assembly.
        /// </summary>
        private static Type[] GetLoadableTypes(Assembly dll)
        {
            try { return dll.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { return Array.FindAll(ex.Types, t => t != null); }
        }

        private void AddControl(string path, string selected)
        {
            // Files whose upper-cased extension differs from the pooled string are ignored without
            // any message.
            if (Api.JustExt(path).ToUpper() != StringPool.GetString(27718))
                return;

            Assembly dll = null;

            try
            {
                // A file that cannot be loaded is skipped silently, as is every other failure in
                // this method.
                dll = Assembly.LoadFrom(_Divers.ResolveFilePath(path));
            }
            catch { }

            if (dll == null)
                return;

            ComboPickerItem comboBoxControl = new ComboPickerItem();
            comboBoxControl.DropDownHeight = 1060;
            comboBoxControl.Name = Api.GetGuid();
            comboBoxControl.ComboWidth = explorerBar1.Width - 50;
            comboBoxControl.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBoxControl.DisplayName = _Divers.StripBasePath(path);

            string selText = null;

            foreach (Type type in GetLoadableTypes(dll))
            {

                object mvc = null;

                try
                {
                    // Each type is probed by creating an instance with its parameterless
                    // constructor; types that cannot be created this way are left out.
                    mvc = Activator.CreateInstance(type);
                }
                catch
                {
                }

                if (mvc is IMovableControl)
                {
                    ComboItem comboItem = new ComboItem();
                    comboItem.Text = type.FullName;

                    // With no preselection the first matching type is chosen; otherwise only the
                    // type whose full name equals the stored one is chosen, and if none matches
                    // selText stays null.
                    if (selected == null && selText == null)
                    {
                        selText = type.FullName;
                    }
                    else if (selected != null && type.FullName == selected)
                    {
                        selText = type.FullName;
                    }

                    int j = comboBoxControl.Items.Add(comboItem);
                }

                // The probe instance is needed only for the interface test, so it is disposed
                // right away.
                if (mvc is IDisposable)
                    ((IDisposable)mvc).Dispose();
            }

            // An assembly with no eligible type adds no entry.
            if (comboBoxControl.Items.Count == 0)
            {
                comboBoxControl.Dispose();
                return;
            }

            comboBoxControl.BeginGroup = true;

            // The removal item must stay last, because the selection handler treats the last index
            // as a request to remove the entry.
            ComboItem eComboItem = new ComboItem();
            eComboItem.Text = StringPool.GetString(525477) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(21518), StringPool.GetString(21531), StringPool.GetString(21499));
            eComboItem.Image = Resources2.wdel16;
            int i = comboBoxControl.Items.Add(eComboItem);

            comboBoxControl.SelectedIndexChanged += new EventHandler(comboBoxControl_SelectedIndexChanged);

            // This can raise SelectedIndexChanged while PopupButton is still unassigned, which is
            // why the handler returns when it is null.
            if (selText != null) comboBoxControl.Text = selText;

            ComboPopupButton buttonItem = new ComboPopupButton();
            comboBoxControl.PopupButton = buttonItem;
            buttonItem.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItem.Cursor = Cursors.Hand;
            buttonItem.Name = Api.GetGuid();
            // The type name sits between two delimiters in this caption; the save reads it back
            // from the caption, so changing this layout changes what is stored.
            buttonItem.Text = _Divers.StripBasePath(path) + StringPool.GetString(1436001) + selText + StringPool.GetString(1035296);
            i = buttonItem.SubItems.Add(comboBoxControl);
            buttonItem.ParentCombo = comboBoxControl;
            buttonItem.PopupShowing += new EventHandler(buttonItem_PopupShowing);
            buttonItem.MouseDown += new MouseEventHandler(buttonItem_MouseDown);
            buttonItem.MouseUp += new MouseEventHandler(buttonItem_MouseUp);

            explorerBarGroupItem1.SubItems.Add(buttonItem);
            explorerBarGroupItem1.RecalcSize();
            explorerBarGroupItem1.Refresh();
        }

        private void buttonItem_MouseUp(object sender, MouseEventArgs e)
        {
            // Makes every entry's combo visible again once the mouse is released.
            foreach (var item in explorerBarGroupItem1.SubItems)
            {
                if (item is ComboPopupButton)
                {
                    var bouton = (ComboPopupButton)item;
                   
                    bouton.CanCustomize = true;
                    bouton.ParentCombo.Visible = true;

                }
            }
        }

        private void buttonItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            foreach (var item in explorerBarGroupItem1.SubItems)
            {
                if (item is ComboPopupButton)
                {
                    var bouton = (ComboPopupButton)item;

                    // A left press within 32 pixels of the form's right edge shows every combo and
                    // turns off customizing; a press anywhere else hides them.
                    if (e.X > this.Width - 32)
                    {
                        bouton.CanCustomize = false;
                        bouton.ParentCombo.Visible = true;
                    }
                    else
                    {
                        bouton.ParentCombo.Visible = false;
                        bouton.CanCustomize = true;
                    }

                }
            }
        }

        private void buttonItem_PopupShowing(object sender, EventArgs e)
        {
            var button = (ComboPopupButton)sender;

            // The width is recomputed on each popup because the bar may have been resized since
            // the entry was created.
            button.ParentCombo.ComboWidth = explorerBar1.Width - 50;
        }

        private void comboBoxControl_SelectedIndexChanged(object sender, EventArgs e)
        {

            var cbx = (ComboPickerItem)sender;

            if (cbx.PopupButton == null) return;

            // Removing the entry raises SubItemsChanged, which marks the form as modified.
            if (cbx.SelectedIndex == cbx.Items.Count - 1)
            {
                cbx.PopupButton.Visible = false;
                cbx.Visible = false;
                explorerBarGroupItem1.SubItems.Remove(cbx.PopupButton);
                explorerBarGroupItem1.RecalcSize();
                explorerBar1.Invalidate();
            }
            else
            {
                ComboItem comboItem = (ComboItem)cbx.Items[cbx.SelectedIndex];
                // Rebuilds the caption in the same layout as AddControl so that the save extracts
                // the newly chosen type name.
                cbx.PopupButton.Text = cbx.DisplayName + StringPool.GetString(1436001) + comboItem.Text + StringPool.GetString(1035296);
            }

        }

        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            // Keeps the group expanded when its title is clicked, since the expand button is
            // hidden in the constructor.
            explorerBarGroupItem1.Expanded = true;
        }

        private void explorerBarGroupItem1_SubItemsChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (Loaded) checkModif = true;
        }

        private void ParamCustomMovableObjectForm_Resize(object sender, EventArgs e)
        {
            // Both buttons are anchored to the right edge by fixed offsets from the form's width.
            btnAnnuler.Left = this.Width - 285;
            btnValider.Left = this.Width - 153;
        }

        private void btnAnnuler_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnValider_Click(object sender, EventArgs e)
        {

            MercatorSqlConnection cn = new MercatorSqlConnection(Globals.RepDataValue, true);

            // Without an open connection the form stays open and nothing is saved.
            if (cn.Connection == null) return;

            using (var strans = cn.Connection.BeginTransaction())
            {

                // This command runs first in the same transaction, so if any later insert fails it
                // is rolled back as well.
                using (var cmd1 = new SqlCommand(StringPool.GetString(1436010), cn.Connection, strans))
                {
                    if (!Api.SqlExec(cmd1))
                    {
                        Api.SafeRollback(strans);
                        cn.Connection.Close(); cn.Connection.Dispose();
                        return;
                    }
                }

                using (var cmd = new SqlCommand(StringPool.GetString(1436055), cn.Connection, strans))
                {
                    // Every subitem is cast to ComboPopupButton; removed entries are no longer in
                    // the collection and are not saved.
                    foreach (ComboPopupButton buttonItem in explorerBarGroupItem1.SubItems)
                    {
                        cmd.Parameters.Add(StringPool.GetString(716787), SqlDbType.Char).Value = buttonItem.ParentCombo.DisplayName;
                        cmd.Parameters.Add(StringPool.GetString(1436187), SqlDbType.Char).Value = Api.StrExtract(buttonItem.Text, StringPool.GetString(1035289), StringPool.GetString(1035296));

                        // Names the entry being written so that an error reported during the
                        // insert refers to it.
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(709814), StringPool.GetString(709875), StringPool.GetString(709950)) + buttonItem.ParentCombo.DisplayName + StringPool.GetString(9625) + Api.StrExtract(buttonItem.Text, StringPool.GetString(1035289), StringPool.GetString(1035296));

                        if (!Api.SqlExec(cmd))
                        {
                            Api.SafeRollback(strans);
                            cn.Connection.Close(); cn.Connection.Dispose();
                            return;
                        }

                        // Parameters are cleared so the same names can be added again for the next
                        // entry.
                        cmd.Parameters.Clear();
                    }
                }

                strans.Commit();
                cn.Connection.Close(); cn.Connection.Dispose();
            }

            // Saved is set only after a commit, because the error paths return before reaching it.
            Saved = true;

            this.Close();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParamCustomMovableObjectForm));
            this.explorerBar1 = new ExplorerBar();
            this.explorerBarGroupItem1 = new ExplorerBarGroupItem();
            this.btnValider = new ButtonXPro();
            this.btnAnnuler = new ButtonXPro();
            this.blueMenuButton2 = new BleuPro();
            ((ISupportInitialize)(this.explorerBar1)).BeginInit();
            this.blueMenuButton2.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBar1
            // 
            this.explorerBar1.AccessibleRole = AccessibleRole.ToolBar;
            this.explorerBar1.AllowDrop = true;
            this.explorerBar1.BackColor = Color.Transparent;
            this.explorerBar1.BackStyle.BackColor = Color.Transparent;
            this.explorerBar1.BackStyle.BackColor2 = Color.Transparent;
            this.explorerBar1.BackStyle.BackColorGradientAngle = 90;
            this.explorerBar1.BackStyle.Class = "";
            this.explorerBar1.BackStyle.CornerType = eCornerType.Square;
            this.explorerBar1.Dock = DockStyle.Fill;
            this.explorerBar1.GroupImages = null;
            this.explorerBar1.Groups.AddRange(new BaseItem[] { this.explorerBarGroupItem1 });
            this.explorerBar1.Images = null;
            this.explorerBar1.Location = new Point(0, 0);
            this.explorerBar1.Name = StringPool.GetString(1436198);
            this.explorerBar1.Size = new Size(741, 291);
            this.explorerBar1.StockStyle = eExplorerBarStockStyle.SystemColors;
            this.explorerBar1.TabIndex = 1;
            this.explorerBar1.Text = StringPool.GetString(1436198);
            this.explorerBar1.ThemeAware = true;
            this.explorerBar1.DragDrop += new DragEventHandler(this.ParamCustomMovableObjectForm_DragDrop);
            this.explorerBar1.DragEnter += new DragEventHandler(this.ParamCustomMovableObjectForm_DragEnter);
            // 
            // explorerBarGroupItem1
            // 
            this.explorerBarGroupItem1.BackStyle.BackColor = Color.FromArgb(214, 223, 247);
            this.explorerBarGroupItem1.BackStyle.BorderBottom = eStyleBorderType.Solid;
            this.explorerBarGroupItem1.BackStyle.BorderBottomWidth = 1;
            this.explorerBarGroupItem1.BackStyle.BorderColor = Color.White;
            this.explorerBarGroupItem1.BackStyle.BorderLeft = eStyleBorderType.Solid;
            this.explorerBarGroupItem1.BackStyle.BorderLeftWidth = 1;
            this.explorerBarGroupItem1.BackStyle.BorderRight = eStyleBorderType.Solid;
            this.explorerBarGroupItem1.BackStyle.BorderRightWidth = 1;
            this.explorerBarGroupItem1.BackStyle.Class = "";
            this.explorerBarGroupItem1.BackStyle.CornerType = eCornerType.Square;
            this.explorerBarGroupItem1.Cursor = Cursors.Default;
            this.explorerBarGroupItem1.ExpandBorderColor = Color.FromArgb(174, 182, 216);
            this.explorerBarGroupItem1.Expanded = true;
            this.explorerBarGroupItem1.ExpandForeColor = Color.FromArgb(0, 60, 165);
            this.explorerBarGroupItem1.ExpandHotBorderColor = Color.FromArgb(174, 182, 216);
            this.explorerBarGroupItem1.ExpandHotForeColor = Color.FromArgb(66, 142, 255);
            this.explorerBarGroupItem1.Name = StringPool.GetString(1436223);
            this.explorerBarGroupItem1.Text = StringPool.GetString(1436266);
            this.explorerBarGroupItem1.TitleHotStyle.BackColor = Color.White;
            this.explorerBarGroupItem1.TitleHotStyle.BackColor2 = Color.FromArgb(199, 211, 247);
            this.explorerBarGroupItem1.TitleHotStyle.Class = "";
            this.explorerBarGroupItem1.TitleHotStyle.CornerDiameter = 3;
            this.explorerBarGroupItem1.TitleHotStyle.CornerType = eCornerType.Square;
            this.explorerBarGroupItem1.TitleHotStyle.CornerTypeTopLeft = eCornerType.Rounded;
            this.explorerBarGroupItem1.TitleHotStyle.CornerTypeTopRight = eCornerType.Rounded;
            this.explorerBarGroupItem1.TitleHotStyle.TextColor = Color.FromArgb(66, 142, 255);
            this.explorerBarGroupItem1.TitleStyle.BackColor = Color.White;
            this.explorerBarGroupItem1.TitleStyle.BackColor2 = Color.FromArgb(199, 211, 247);
            this.explorerBarGroupItem1.TitleStyle.Class = "";
            this.explorerBarGroupItem1.TitleStyle.CornerDiameter = 3;
            this.explorerBarGroupItem1.TitleStyle.CornerType = eCornerType.Square;
            this.explorerBarGroupItem1.TitleStyle.CornerTypeTopLeft = eCornerType.Rounded;
            this.explorerBarGroupItem1.TitleStyle.CornerTypeTopRight = eCornerType.Rounded;
            this.explorerBarGroupItem1.TitleStyle.TextColor = Color.FromArgb(33, 93, 198);
            this.explorerBarGroupItem1.Click += new EventHandler(this.btnExpandAll_Click);
            this.explorerBarGroupItem1.SubItemsChanged += new CollectionChangeEventHandler(this.explorerBarGroupItem1_SubItemsChanged);
            // 
            // btnValider
            // 
            this.btnValider.AccessibleRole = AccessibleRole.PushButton;
            this.btnValider.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnValider.Image = Resources2.saveclose32;
            this.btnValider.Location = new Point(334, 5);
            this.btnValider.Name = StringPool.GetString(935955);
            this.btnValider.Size = new Size(120, 48);
            this.btnValider.SubItemsExpandWidth = 16;
            this.btnValider.TabIndex = 4;
            this.btnValider.Text = StringPool.GetString(352808);
            this.btnValider.TextE = StringPool.GetString(352831);
            this.btnValider.TextN = StringPool.GetString(352840);
            this.btnValider.Click += new EventHandler(this.btnValider_Click);
            // 
            // btnAnnuler
            // 
            this.btnAnnuler.AccessibleRole = AccessibleRole.PushButton;
            this.btnAnnuler.DialogResult = DialogResult.Cancel;
            this.btnAnnuler.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnAnnuler.Image = Resources2.cancelclose32;
            this.btnAnnuler.Location = new Point(200, 5);
            this.btnAnnuler.Name = StringPool.GetString(1436293);
            this.btnAnnuler.Size = new Size(120, 48);
            this.btnAnnuler.SubItemsExpandWidth = 16;
            this.btnAnnuler.TabIndex = 3;
            this.btnAnnuler.Text = StringPool.GetString(8831);
            this.btnAnnuler.TextE = StringPool.GetString(22144);
            this.btnAnnuler.TextN = StringPool.GetString(352888);
            this.btnAnnuler.Click += new EventHandler(this.btnAnnuler_Click);
            // 
            // blueMenuButton2
            // 
            this.blueMenuButton2.Controls.Add(this.btnValider);
            this.blueMenuButton2.Controls.Add(this.btnAnnuler);
            this.blueMenuButton2.Dock = DockStyle.Bottom;
            this.blueMenuButton2.Location = new Point(0, 291);
            this.blueMenuButton2.MaximumSize = new Size(0, 0);
            this.blueMenuButton2.MinimumSize = new Size(0, 0);
            this.blueMenuButton2.Name = StringPool.GetString(352758);
            this.blueMenuButton2.PrefUserName = null;
            this.blueMenuButton2.Size = new Size(741, 58);
            this.blueMenuButton2.TabIndex = 1;
            // 
            // ParamCustomMovableObjectForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(741, 349);
            this.Controls.Add(this.explorerBar1);
            this.Controls.Add(this.blueMenuButton2);
            this.DoubleBuffered = true;
            this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = StringPool.GetString(1436306);
            this.Text = StringPool.GetString(1436363);
            this.FormClosing += new FormClosingEventHandler(this.ParamCustomMovableObjectForm_FormClosing);
            this.Resize += new EventHandler(this.ParamCustomMovableObjectForm_Resize);
            ((ISupportInitialize)(this.explorerBar1)).EndInit();
            this.blueMenuButton2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Forwards the interface call to Form.Close, so FormClosing runs here too.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        string IExternalForm.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Popup button for one assembly entry; ParentCombo points to the combo that lists its
        /// types.
        /// </summary>
        [DesignerCategory("")]
        internal class ComboPopupButton : DevComponents.DotNetBar.ButtonItem
        {
            internal ComboPickerItem ParentCombo;
            public ComboPopupButton() { }
        }

        /// <summary>
        /// Combo for one assembly entry; PopupButton points back to its button, and DisplayName
        /// holds the stripped path that is used in the caption and saved.
        /// </summary>
        [DesignerCategory("")]
        internal class ComboPickerItem : DevComponents.DotNetBar.ComboBoxItem
        {
            internal DevComponents.DotNetBar.ButtonItem PopupButton;
            internal string DisplayName = "";
            public ComboPickerItem() { }
        }
    }
}
