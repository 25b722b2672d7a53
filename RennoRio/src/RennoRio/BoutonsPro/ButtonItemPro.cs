using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace RennoRio.BoutonsPro
{
    /// <summary>
    /// Subclass of ButtonItem, to be used inside a ButtonXPro
    /// </summary>
    [DesignerCategory("")]//Exclure de l'editor de DotNetBar
    public partial class ButtonItemPro : ButtonItem
    {
        /// <summary>
        /// Index of this in the ButtonXPro's list
        /// </summary>
        public int Cmd;

        /// <summary>
        /// Reference to parent ButtonXPro
        /// </summary>
        internal ButtonXPro parentButton;


        private string _TextN = "";
        /// <summary>
        /// NL text
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [Description("Text en NL")]
        public string TextN
        {
            get { return _TextN; }
            set { _TextN = value; }
        }


        private string _TextE = "";
        /// <summary>
        /// EN Text
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [Description("Text en EN")]
        public string TextE
        {
            get { return _TextE; }
            set { _TextE = value; }
        }

        private Image _Image32;
        /// <summary>
        /// Image 32*32
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [Description("Image 32x32")]
        public Image Image32
        {
            get { return _Image32; }
            set
            {
                _Image32 = value;
                // Image32 replaces the small Image only on a touch device and outside the
                // designer. In any other case Image keeps its 16x16 value.
                if(value!=null)
                    if(Globals.IsVirtualTouchDevice)
                        if(!Globals.DesignMode)//Dans le designer, on utilise la version 16x16 sinon, c'est trop grand
                            Image=value;
            }
        }

        private bool _IgnoreThisItemInUpdateFromChild;
        /// <summary>
        /// Le ButtonXPro doit ignorer cet item lors de l'updateFromChild
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Description("Le ButtonXPro doit ignorer cet item lors de l'updateFromChild")]
        public bool IgnoreThisItemInUpdateFromChild
        {
            get { return _IgnoreThisItemInUpdateFromChild; }
            set { _IgnoreThisItemInUpdateFromChild = value; }
        }

        /// <summary>
        /// Construct a new ButtonItem with default properties
        /// </summary>
        public ButtonItemPro()
        {
            //Ajouter des properties génériques
            if(Globals.StyleName == "DeviceType7Pouces")
                SetProperties7Pouces();
        }
        /// <summary>
        /// These fixed colours apply only under the "DeviceType7Pouces" style. The constructor
        /// checks this once, so a style change made after creation is not picked up.
        /// </summary>
        void SetProperties7Pouces()
        {
            ColorTable = eButtonColor.Mercator;
            Flat = true;
            ForeColor = ColorTranslator.FromHtml("#404040");
            FlatBackColor = ColorTranslator.FromHtml("#64C8F0");
            FlatDisabledBackColor = ColorTranslator.FromHtml("#FAFAFA");
            FlatHoverBackColor = DevComponents.DotNetBar.Rendering.ColorScheme.GetColor(0xF46100);
        }


        protected override void OnClick()
        {
            if (parentButton != null)
            {
                // The item can still hold parentButton after it has left SubItems, for example
                // once it is hidden. In that case the parent's command is not changed, but Execute
                // is still raised.
                if(parentButton.SubItems.Contains(this))
                    parentButton.UpdateFromChild(this);
                RaiseExecute(new EventArgs());
            }

            base.OnClick();
        }

        protected override void OnParentChanged()
        {
            base.OnParentChanged();

            // The owner is checked here and not the direct parent, because a ButtonXPro holds its
            // sub-items through its SubItems list.
            object owner = GetOwner();
            if (owner != null)
                if (owner is ButtonXPro)
                    if (parentButton == null)
                    {
                        parentButton = (ButtonXPro)owner;
                        // Cmd is the count of sub-items at the moment the owner is first found.
                        // When this item is not yet in the list, the first item gets 0, the second
                        // 1, and so on. It is set once only, because parentButton is assigned here
                        // and never cleared.
                        Cmd = parentButton.SubItems.Count;
                    }
        }

        protected override void OnEnabledChanged()
        {
            base.OnEnabledChanged();

            // Items that have no ButtonXPro parent, or have been removed from its list, leave the
            // parent's state alone.
            if (parentButton == null)
                return;
            if (!parentButton.SubItems.Contains(this))
                return;

            //Si toutes les options sont disable, je donne un enable to the parent et la premiere option (ne fonctionne qu'avec TORLEVIK)
            if (parentButton.CommandId == Cmd && !Enabled)
            {
                ButtonItemPro OneItemEnabled = parentButton.FirstEnabledSubItem();
                if (OneItemEnabled != null)
                    parentButton.UpdateFromChild(OneItemEnabled);
                else if(parentButton.Name != "btnName")
                    parentButton.Enabled = false;
            }
            //Sinon si le parent est disabled (meme si cet item est enabled)
            else if (!parentButton.Enabled)
            {
                //Si l'option est enable et toutes les autres options sont disable
                if (Enabled)
                {
                    // Any other enabled ButtonItemPro leaves the parent as it is. Only the last
                    // item to become enabled turns the parent back on and becomes its command.
                    foreach (BaseItem b2 in parentButton.SubItems)
                    {
                        if (b2 is ButtonItemPro && b2 != this)
                            if (b2.Enabled)
                                return;
                    }

                    //Enabled the parent button et get this item
                    parentButton.Enabled = true;
                    parentButton.UpdateFromChild(this);
                }
            }
        }

        protected override void OnVisibleChanged(bool bVisible)
        {
            base.OnVisibleChanged(bVisible);

            // Hiding the item removes it from the parent's list for good. Showing it again does
            // not add it back. The remaining items are renumbered to their 1-based list positions,
            // except a Cmd 0 item (the Edition menu), which keeps 0.
            if (bVisible == false)
            {
                if (parentButton != null)
                {
                    bool wasCurrent = parentButton.SubItems.Contains(this) && parentButton.CommandId == Cmd;
                    ButtonItemPro current = null;
                    foreach (BaseItem b in parentButton.SubItems)
                        if (b is ButtonItemPro && b != this && ((ButtonItemPro)b).Cmd == parentButton.CommandId)
                            current = (ButtonItemPro)b;
                    parentButton.SubItems.Remove(this);
                    for (int i = 0; i < parentButton.SubItems.Count; i++)
                        if (parentButton.SubItems[i] is ButtonItemPro && ((ButtonItemPro)parentButton.SubItems[i]).Cmd != 0)
                            ((ButtonItemPro)parentButton.SubItems[i]).Cmd = i + 1;
                    if (wasCurrent)
                    {
                        ButtonItemPro first = parentButton.FirstEnabledSubItem();
                        if (first != null)
                            parentButton.UpdateFromChild(first);
                    }
                    else if (current != null)
                        parentButton.CommandId = current.Cmd;
                }
            }
        }

        /// <summary>
        /// Event raised when this subitem or parent button is clicked
        /// </summary>
        [Browsable(true), Category("Torlevik"), Description("Command executed when subitem or parent button is clicked")]
        public event ExecuteHandler Execute;

        /// <summary>
        /// Delegate for the execute Event
        /// </summary>
        public delegate void ExecuteHandler(object sender, EventArgs e);

        /// <summary>
        /// Click on this subitem
        /// </summary>
        internal virtual void RaiseExecute(EventArgs e)
        {
            // When the parent sits in a panel, a click while the panel is collapsed raises
            // nothing. Otherwise the panel is collapsed before Execute is raised.
            if (parentButton != null && parentButton.ParentPanel != null)
            {
                if (!parentButton.ParentPanel.Expanded)
                    return;
                else
                    parentButton.ParentPanel.unexpand();
            }
            // A disabled item never raises Execute, even when reached through the parent button.
            if (Execute != null)
                if (Enabled)
                    Execute(this, e);
        }
    }
}
