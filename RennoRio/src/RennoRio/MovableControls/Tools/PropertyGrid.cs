/*
 * A property grid for movable controls that adds a delete button to its toolbar and records undo
 * entries for property edits and deletions, plus the string converters and the modal SQL editor
 * that its properties can use. OnPropertyValueChanging snapshots the edited property of every
 * selected object through reflection. OnPropertyValueChanged turns that snapshot into an
 * UndoRedoProperties entry on the selected tab's undo list and then clears it. The delete button
 * removes the selected controls from their containers, or removes the selected tab, and records an
 * UndoRedoControl entry when only controls were removed. PropertyGridSqlEditor opens
 * PropertyGridSqlForm; MovableStatic.editorIsLoading is set before the form is built and is
 * cleared by the form's Shown handler.
 */
using System;
using System.Collections.Generic;
using MercatorApi;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Interfaces;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;


namespace RennoRio.MovableControls.Tools
{
    //-----------------------------------------------------------------------
    #region PropertyGrid
    [DesignerCategory("")]
    [ToolboxItem(false)]
    class PropertyGrid : TorlevikPropertyGrid
    {
        /// <summary>
        /// Delete button appended to the inherited toolbar; it starts disabled.
        /// </summary>
        internal ButtonItem buttonRemove;
        /// <summary>
        /// Old values keyed by selected object, filled just before an edit and reset to null after
        /// it; null means no snapshot exists.
        /// </summary>
        Dictionary<object, object> valuesBeforeChange = null;

        public PropertyGrid()
        {
            buttonRemove = new ButtonItem("ButtonPropGridDelete", "");
            buttonRemove.ButtonStyle = eButtonStyle.ImageAndText;
            // The button image is read from an embedded resource of the executing assembly.
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
            @"TorlevikSiteV2.Images.Movables.delete1.bmp");
            buttonRemove.Image = System.Drawing.Image.FromStream(stream);
            // Iif_langue picks the French, English or German tooltip according to Globals.Langue.
            buttonRemove.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer l'objet sélectionné", "Remove the selected object", "Beseitigen Sie das ausgewählte Objekt");
            buttonRemove.Enabled = false;
            // Far alignment places the button at the end of the toolbar, away from the inherited
            // items.
            buttonRemove.ItemAlignment = eItemAlignment.Far;
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            int i = Toolbar.Items.Add(buttonRemove);
            // Recalculating the layout makes the toolbar take the added item into account.
            Toolbar.RecalcLayout();
        }


        #region PropertyValueChanging/-Changed
        /// <summary>
        /// Runs before the new value is applied, so each getter call still returns the old value.
        /// </summary>
        protected override void OnPropertyValueChanging(PropertyValueChangingEventArgs e)
        {
            if (e.PropertyName != null)
            {
                // A fresh dictionary per edit, so entries from an earlier selection never carry
                // over.
                valuesBeforeChange = new Dictionary<object, object>();
                foreach (object o in this.SelectedObjects)
                {
                    // An object whose property cannot be read is skipped and gets no entry; the
                    // undo step then treats its old value as equal to the new one.
                    try
                    {
                        //ne marche pas pour les PropExposers des controls non positionnables qui sont sur les onglets non-TabItemFree
                        //=> pas bien grave
                        valuesBeforeChange.Add(o, getPropertyValue(o, e.PropertyName));
                    }
                    catch {}
                }
            }
            else
                valuesBeforeChange = null;

            // The snapshot is complete before the base class raises its changing notification.
            base.OnPropertyValueChanging(e);
        }

        protected override void OnPropertyValueChanged(string propertyName)
        {
            // Flags the layout as modified for every change, even when no undo entry is recorded
            // below.
            base.OnPropertyValueChanged(propertyName);
            MovableStatic.Modif = true;

            IMovableTabItem tabItem = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;
            if (tabItem != null)
            {
                if (SelectedObjects != null)
                {
                    if (SelectedObjects.Length > 0 && propertyName != null)
                    {
                        // Renames are never recorded for undo. Without a snapshot of the first
                        // selected object, nothing is recorded either.
                        if (propertyName != "Name" && valuesBeforeChange != null && valuesBeforeChange.ContainsKey(SelectedObjects[0]))
                        {
                            //ne marche pas pour les PropExposers des controls non positionnables qui sont sur les onglets non-TabItemFree
                            //=> pas bien grave
                            object oNew = getPropertyValue(SelectedObjects[0], propertyName);
                            // Example: three objects A, B, C with old values 5, 7 and no snapshot,
                            // set to 10: newData is [10,10,10] and oldData is [5,7,10], so undo
                            // leaves C as it is.
                            object[] oldData = new object[SelectedObjects.Length];
                            object[] newData = new object[SelectedObjects.Length];
                            for (int i = 0; i < SelectedObjects.Length; i++)
                            {
                                // The new value is read only from the first object, because the
                                // grid writes the same value to the whole selection.
                                newData[i] = oNew;
                                oldData[i] = valuesBeforeChange.ContainsKey(SelectedObjects[i]) ? valuesBeforeChange[SelectedObjects[i]] : oNew;
                            }
                            tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, SelectedObjects, propertyName, newData, oldData));
                        }
                    }
                }
            }
            // Clearing the snapshot keeps a later change without a matching changing call from
            // reusing stale old values.
            valuesBeforeChange = null;
        }

        /// <summary>
        /// Reads a public instance property by name on the runtime type; a missing property or a
        /// missing public getter makes GetProperty or GetGetMethod return null, and the next call
        /// then throws a NullReferenceException.
        /// </summary>
        private object getPropertyValue(object target, string propName)
        {
            MethodInfo m = target.GetType().GetProperty(propName).GetGetMethod();
            return m.Invoke(target, null);
        }
        #endregion


        //-----------------------------------------------------------
        internal void buttonRemove_Click(object sender, EventArgs e)
        {
            // With one object selected, confirmation is asked only when its PropExposer still has
            // a TabItem; answering no cancels the whole deletion.
            if (SelectedObject != null)
            {
                PropExposer po = (PropExposer)SelectedObject;
                if (po.TabItem != null) //cas d'un onglet détruit: ConfigTab.AttachedControl==null
                {
                    if (!Dialogs.AnswerYesNo(
                         _Divers.Iif_langue(Globals.Langue,
                         "Etes-vous sûr ?", "Are you ok ?", "Be you ok ?")
                        ))
                        return;
                }
            }
            if (SelectedObjects != null)
            {
                MovableStatic.Modif = true;
                // The selection is copied so the loop works on a fixed array after the shared
                // selection is cleared.
                object[] removeObjs = new object[SelectedObjects.Length];
                SelectedObjects.CopyTo(removeObjs, 0);
                MovableStatic.PropertyGridSelectedObjects = null; //évite de remettre dans le cache des objects déjà deleted !!!!!!!!!!!
                MovableStatic.PropertyGridSelectedObject = null;

                // Parallel arrays for the undo entry: controls[i] was removed from containers[i].
                Control[] controls = new Control[removeObjs.Length];
                IContainerForMovableControls[] containers = new IContainerForMovableControls[removeObjs.Length];
                int i = 0;
                foreach (object o in removeObjs)
                {
                    PropExposer po = (PropExposer)o;
                    if (po.Control != null)
                    {
                        Control ctrl = (Control)po.Control;
                        // A parameter rectangle that is grouped is ungrouped before removal.
                        if (ctrl is MovableRectangleParam && ((MovableRectangleParam)ctrl).rectanglesAttach!=null)
                            ((MovableRectangleParam)ctrl).rectanglesAttach.Ungroup();
                        // The parent must implement IContainerForMovableControls; the cast throws
                        // for any other parent.
                        IContainerForMovableControls container = (IContainerForMovableControls)ctrl.Parent;
                        // Only removing the highest tab index lowers the maximum, by one: with
                        // indexes 1 to 5, removing 5 gives 4, while removing 3 leaves it at 5.
                        if (ctrl.TabIndex == container.MaxTabIndex)
                            container.MaxTabIndex--;
                        if (controls != null)
                        {
                            controls[i] = ctrl;
                            containers[i] = container;
                        }
                        // Removing the control from its container's Controls takes it off the
                        // screen; the arrays keep it for undo.
                        container.Controls.Remove(ctrl);
                    }
                    else
                    {
                        //onglet
                        MovableStatic.Form.Controls.Remove(MovableStatic.Form.TabStrip.SelectedTab.AttachedControl);
                        // A PropExposer without a Control stands for the selected tab: the form
                        // drops the tab's attached control, and then the tab itself is removed.
                        MovableStatic.Form.TabStrip.Tabs.Remove(MovableStatic.Form.TabStrip.SelectedTab);
                        // The first remaining tab is clicked so that a tab is selected again.
                        if (MovableStatic.Form.TabStrip.Tabs.Count > 0)
                            MovableStatic.Form.TabStrip.Tabs[0].PerformClick();
                        // Nulling both arrays turns off undo recording for the whole deletion,
                        // including controls removed earlier in this loop; later controls are
                        // still removed, but they are not stored.
                        controls = null;
                        containers = null;
                    }
                    i++;
                }
                // The undo entry goes to the tab that is selected after the deletion.
                if (controls != null && controls.Length>0 )
                {
                    IMovableTabItem tabItem = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;
                    tabItem.ListUndo.Add(new UndoRedoControl(tabItem, controls, containers, false));
                }
            }
        }
    }
    #endregion


    //-----------------------------------------------------------------------
    #region PropertyGridFieldBoolConverter
    public class PropertyGridFieldBoolConverter : StringConverter
    {
        public PropertyGridFieldBoolConverter()
            : base()
        {

        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive means the grid accepts only list values, not free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is read again on each call, so changes to MovableStatic.ListFieldsBool
            // appear the next time the dropdown opens.
            return new StandardValuesCollection(MovableStatic.ListFieldsBool);
        }
    }
    #endregion

    //-----------------------------------------------------------------------
    #region PropertyGridObjects
    class PropertyGridObjects : StringConverter
    {
        public PropertyGridObjects()
            : base()
        {

        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Same pattern as the bool field converter, with values from
            // MovableStatic.ListObjects.
            return new StandardValuesCollection(MovableStatic.ListObjects);
        }
    }
    #endregion

    //-----------------------------------------------------------------------
    #region PropertyGridSqlEditor
    class PropertyGridSqlEditor : UITypeEditor
    {
        public PropertyGridSqlEditor()
            : base()
        {

        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show a button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Re-entry guard: while a SQL form is still loading, the value is returned unchanged.
            if (MovableStatic.editorIsLoading) return value;
            IWindowsFormsEditorService service =
               provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
               as IWindowsFormsEditorService;
            // A combo box whose source already has a list query is not edited here: the user gets
            // a message and the value becomes an empty string.
            if (context.Instance is ComboBoxPropExposer)
            {
                //combobox
                ComboBoxPropExposer pe = (ComboBoxPropExposer)context.Instance;
                string query = ComboBoxSatic.QueryForList(MovableStatic.Form.Smodule, pe.Source);
                if (query != "")
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Ca veut dire que vous devez cliquer sur le signe +\nse trouvant au début de cette ligne", "That means you have to click on the + sign \nwhich start this line", "Das bedeutet Sie müssen auf dem + Zeichen klicken, nogmals in dieser Linie"));
                    return "";
                }
            }
            else if (context.Instance is GridPropExposer)
            {
                //VGrid
                GridPropExposer pe = (GridPropExposer)context.Instance;
                // A grid with a StandardGridId keeps its query: a message is shown and the value
                // becomes an empty string.
                if (pe.StandardGridId != "")
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Ca veut dire que vous ne pouvez pas modifier sa requete\nVous pouvez par contre personnaliser les colonnes du grid", "That means that you cannot change its query\nHowever you can customize its columns", "Das bedeutet dass Sie sein Abfrage nicht können sie ändern\nSie können allerdings sein Spalten individuell anpassen"));
                    return "";
                }
            }

            string query1 = value as string;
            // Without the editor service, or with a value that is not a string, the value comes
            // back unchanged.
            if (service != null && query1 != null)
            {
                // Set before the form is constructed; the form's Shown handler clears it.
                MovableStatic.editorIsLoading = true;
                using (PropertyGridSqlForm form = new PropertyGridSqlForm())
                {
                    form.Value = query1;
                    // Cancel or any other result keeps the original value.
                    if (service.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                        value = form.Value;
                    return value;
                }
            }
            return value;
        }
    }
    #endregion


    //-----------------------------------------------------------------------
    #region PropertyGridSqlForm
    class PropertyGridSqlForm : BaseForm
    {
        /// <summary>
        /// Created through reflection; it stays null when instantiation fails.
        /// </summary>
        private IEditor sqlEditor = null;
        private System.ComponentModel.IContainer components;
        ButtonX buttonCancel;
        ButtonX buttonOk;


        public PropertyGridSqlForm()
            : this(null)
        {
        }


        public PropertyGridSqlForm(string formText)
            : base("PropertyGridSqlInterface")
        {
            InitializeComponent();

            // When the editor type cannot be instantiated, OK is disabled, so the dialog can only
            // be cancelled.
            object o = _Divers.InstanciateObjectWithReflection("TorlevikSqlEditor", "TorlevikSqlEditor.InternalSqlEditor");
            if (o != null)
            {
                sqlEditor = (IEditor)o;
                sqlEditor.Dock = DockStyle.Top;
                sqlEditor.Location = new Point(0, 0);
                sqlEditor.Name = "editorSQL";
                sqlEditor.Size = new Size(284, 223);
                sqlEditor.TabIndex = 0;
                this.Controls.Add((Control)sqlEditor);
            }
            else
                buttonOk.Enabled = false;
            // The Cancel caption set by InitializeComponent is replaced with localized text.
            buttonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            if (!string.IsNullOrEmpty(formText))
                this.Text = formText;
        }

        internal string Value
        {
            get { return sqlEditor.Text; }
            // The setter does nothing when no editor was created.
            set { if (sqlEditor != null) sqlEditor.Text = value; }
        }

        /// <summary>
        /// Example: with Width 300, OK goes to x=65 and Cancel to x=166, both 66 pixels above the
        /// bottom; the editor fills the height minus 75.
        /// </summary>
        private void PropertyGridSqlForm_Resize(object sender, EventArgs e)
        {
            if (sqlEditor != null)
                sqlEditor.Size = new Size(sqlEditor.Size.Width, Height - 75);
            buttonOk.Location = new Point(Width / 2 - 85, Height - 66);
            buttonCancel.Location = new Point(Width / 2 + 16, Height - 66);
        }

        private void PropertyGridSqlForm_Shown(object sender, EventArgs e)
        {
            // Clearing the flag here ends the re-entry guard in PropertyGridSqlEditor.EditValue.
            MovableStatic.editorIsLoading = false;
        }

        private void PropertyGridSqlForm_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton map Enter and Escape to the OK and Cancel DialogResults
        /// that ShowDialog returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(146, 232);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(65, 232);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            // 
            // PropertyGridSqlForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "PropertyGridSqlInterface";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.PropertyGridSqlForm_Load);
            this.Shown += new System.EventHandler(this.PropertyGridSqlForm_Shown);
            this.Resize += new System.EventHandler(this.PropertyGridSqlForm_Resize);
            this.ResumeLayout(false);

        }
    }
    #endregion


    //-----------------------------------------------------------------------
    #region PropertyGridFieldNonBoolConverter
    public class PropertyGridFieldNonBoolConverter : StringConverter
    {
        public PropertyGridFieldNonBoolConverter()
            : base()
        {

        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Same pattern, with values from MovableStatic.ListFieldsNonBool.
            return new StandardValuesCollection(MovableStatic.ListFieldsNonBool);
        }
    }
    #endregion

    //-----------------------------------------------------------------------
    #region PropertyGridMaskConverter

    public class PropertyGridMaskConverter : StringConverter
    {
        public PropertyGridMaskConverter()
            : base()
        {

        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Not exclusive, so the list only suggests values and free text is still accepted.
            return false;
        }

        /// <summary>
        /// Example: with HPRIM, a nonzero ApplicationKind and accounting available, there are ten
        /// entries ending in sites; with none of these there are five: four base names plus sites.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string[] ar;
            if (Globals.OptionsValue.Contains("HPRIM"))
            {
                ar = new string[] { "requerant", "responsable", "expediteur", "contact", "facturation" };
            }
            else
            {
                ar = new string[] { "requerant", "responsable", "expediteur", "facturation" };
            }
            if (Globals.ApplicationKind != 0)
            {
                ar = Api.StringArrayAdd(ar, "affaires");
                ar = Api.StringArrayAdd(ar, "utilisateurs");
            }
            if (Globals.MercatorComptaAvailable)
            {
                ar = Api.StringArrayAdd(ar, "livrets");
                ar = Api.StringArrayAdd(ar, "comptes");
            }
            ar = Api.StringArrayAdd(ar, "sites");
            return new StandardValuesCollection(ar);
        }
    }

    #endregion
}
