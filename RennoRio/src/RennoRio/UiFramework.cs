using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using RennoRio.MovableControls;
using RennoRio.Sig;
using System.Runtime.CompilerServices;
using System.Data;
using MercatorApi;
using MercatorController;
using MercatorPayTerm;
using System.ComponentModel;
using Dialogs2;

namespace RennoRio
{
    namespace _BaseClasses
    {


        /// <summary>
        /// A class that provides the functionality of a <see cref="RennoRio._BaseClasses.MenuElement">MenuElement</see> plus a lazyness function and giving feedback if a <see cref="RennoRio.Forms.FormFunctionParent">FormFunctionParent</see> should be opened.
        /// </summary>
        [DesignerCategory("")]
        public class MenuElement : ButtonItem, IMenuElement
        {
            /// <summary>
            /// Holds the delegate that determins if the <see cref="RennoRio._BaseClasses.MenuElement">MenuElement</see> instance should be enabled.
            /// </summary>
            IsMenuElementEnabled _isMenuElementEnabled;

            EventHandler _clickHandler;

            bool _useInMainForm;

            /// <summary>
            /// Indeterminate means the parent's Enabled state has not been read yet. Checked and
            /// Unchecked hold the value seen at the current popup open.
            /// </summary>
            CheckState _cachedContainerIsNotNull = CheckState.Indeterminate;

            /// <summary>
            /// Constructor without clickHandler but only with a text.
            /// </summary>
            /// <param name="text">Menu text.</param>
            public MenuElement(string text)
            {
                this.PopupAnimation = ePopupAnimation.SystemDefault;
                this.Text = text;
                if (Globals.StyleName == "tile")
                    this.ApplyTilestyle();
            }

            /// <summary>
            /// Constructor with delegates.
            /// </summary>
            /// <param name="text">Text of the Menu element.</param>
            /// <param name="imageName">Name of the menu image.</param>
            /// <param name="isMenuElementEnabled">Delegate to determine whether the menu element should be shown in <see cref="Enabled"/> color or <see cref="DisabledImage"/> colors.</param>
            /// <param name="clickHandler">Delegate for the click function of the menu element.</param>
            public MenuElement(string text, string imageName, IsMenuElementEnabled isMenuElementEnabled, EventHandler clickHandler)
                : this(text, Globals.StarterMainFormInstance.MajuroMenuImageFromName(imageName), isMenuElementEnabled, clickHandler)
            { }

            /// <summary>
            /// Constructor with delegates.
            /// </summary>
            /// <param name="text">Text of the Menu element.</param>
            /// <param name="imageName">Name of the menu image.</param>
            /// <param name="isMenuElementEnabled">Delegate to determine whether the menu element should be shown in <see cref="Enabled"/> color or <see cref="DisabledImage"/> colors.</param>
            /// <param name="clickHandler">Delegate for the click function of the menu element.</param>
            /// <param name="useInMainForm">Flag that determies if the FormFunction should be opened in the main form.</param>
            public MenuElement(string text, string imageName, IsMenuElementEnabled isMenuElementEnabled, EventHandler clickHandler, bool useInMainForm)
                : this(text, Globals.StarterMainFormInstance.MajuroMenuImageFromName(imageName), isMenuElementEnabled, clickHandler, useInMainForm)
            { }


            /// <summary>
            /// Constructor with delegates.
            /// </summary>
            /// <param name="text">Text of the Menu element.</param>
            /// <param name="image">Menu image. If null not image is shown.</param>
            /// <param name="isMenuElementEnabled">Delegate to determine whether the menu element should be shown in <see cref="Enabled"/> color or <see cref="DisabledImage"/> colors.</param>
            /// <param name="clickHandler">Delegate for the click function of the menu element.</param>
            public MenuElement(string text, Image image, IsMenuElementEnabled isMenuElementEnabled, EventHandler clickHandler)
                : this(text, image, isMenuElementEnabled, clickHandler, false)
            { }


            /// <summary>
            /// Constructor with delegates.
            /// </summary>
            /// <param name="text">Text of the Menu element.</param>
            /// <param name="image">Menu image. If null not image is shown.</param>
            /// <param name="isMenuElementEnabled">Delegate to determine whether the menu element should be shown in <see cref="Enabled"/> color or <see cref="DisabledImage"/> colors.</param>
            /// <param name="clickHandler">Delegate for the click function of the menu element.</param>
            /// <param name="useInMainForm">Flag that determies if the FormFunction should be opened in the main form.</param>
            public MenuElement(string text, Image image, IsMenuElementEnabled isMenuElementEnabled, EventHandler clickHandler, bool useInMainForm)
            {
                this._isMenuElementEnabled = isMenuElementEnabled;
                this._clickHandler = clickHandler;
                this._useInMainForm = useInMainForm;
                this.PopupAnimation = ePopupAnimation.SystemDefault;
                this.Text = text; // Set this, _before_ setting image, so that _image_ has priority...
                if (image != null)
                    this.Image = image;
                // Tile styling is applied last so its colours win over anything set earlier in the
                // constructor.
                if (Globals.StyleName == "tile")
                    this.ApplyTilestyle();
            }

            /// <summary>
            /// Read only property that determines if the <see cref="RennoRio.Forms.FormFunctionParent">FormFunctionParent</see> the FormFunction of the delegate instance should be opened in the main form.
            /// </summary>
            public bool UseInMainForm
            {
                get { return _useInMainForm; }
            }

            void ApplyTilestyle()
            {
                this.ColorTable = eButtonColor.Office2007WithBackground;
                this.Flat = true;
                this.ForeColor = ColorTranslator.FromHtml("#000000");
                this.FlatBackColor = ColorTranslator.FromHtml("#FFFFFF");
                this.FlatDisabledBackColor = ColorTranslator.FromHtml("#CCCCCC");
                // Hover colour follows the shared flat base colour rather than a fixed value.
                this.FlatHoverBackColor = Globals.FlatBaseColor;
            }

            /// <summary>
            /// Overridden OnClick method. First calls the base OnClick method and foremost calls the delegate clickHandler.
            /// </summary>
            protected override void OnClick()
            {
                // The base click logic runs first, then the handler supplied at construction. An
                // element built with text only adds nothing beyond the base behaviour.
                base.OnClick();
                if (_clickHandler != null)
                    _clickHandler(this, new System.EventArgs());
            }

            /// <summary>
            /// Overridden OnPopupOpen method. Determines - through defined delegates - whether SubItems should be <see cref="BaseItem.Enabled">enabled</see> or not.
            /// </summary>
            /// <param name="e">EventArgs</param>
            protected override void OnPopupOpen(PopupOpenEventArgs e)
            {
                base.OnPopupOpen(e);
                this._cachedContainerIsNotNull = CheckState.Indeterminate;
                foreach (BaseItem bi in this.SubItems)
                {
                    if (bi is MenuElement)
                    {
                        MenuElement me = (MenuElement)bi;
                        // The parent's Enabled state is read once per popup open and cached for
                        // the remaining sub items of that open. If the parent is disabled, the
                        // children's delegates are not consulted for that open.
                        if (this._cachedContainerIsNotNull == CheckState.Indeterminate)
                            this._cachedContainerIsNotNull = this.Enabled ? CheckState.Checked : CheckState.Unchecked;
                        // Sub items without a delegate, such as those created by Add, keep the
                        // Enabled value they were given.
                        if (me._isMenuElementEnabled != null && this._cachedContainerIsNotNull == CheckState.Checked)
                            me.Enabled = me._isMenuElementEnabled(me);
                    }
                }
            }

            /// <summary>
            /// Overridden Dispose method. Cleans up the delegates saved as wellas the base class.
            /// </summary>
            /// <param name="disposing"></param>
            protected override void Dispose(bool disposing)
            {
                // The delegates are dropped after disposal. A later InvokeByCode then falls back
                // to the Enabled check and runs nothing.
                base.Dispose(disposing);
                this._isMenuElementEnabled = null;
                this._clickHandler = null;
            }


            /// <summary>
            /// Method to invoke the MenuElement's functionality from code.
            /// </summary>
            public void InvokeByCode()
            {
                // Without a delegate, the current Enabled state gates the call. With a delegate,
                // only its result counts, so a disabled element still runs if the delegate returns
                // true.
                if (this._isMenuElementEnabled == null)
                    if (this.Enabled == false)
                        return;
                bool enabled = true;
                if (this._isMenuElementEnabled != null)
                    enabled = this._isMenuElementEnabled(this);
                if (enabled && this._clickHandler != null)
                    this._clickHandler(this, new System.EventArgs());
            }

            #region IMenuElement Member

            public IMenuElement Add(string text, EventHandler clickHandler, bool enabled)
            {
                // The child has no enabled delegate, so the enabled argument stays its state until
                // code changes it.
                MenuElement me = new MenuElement(text, (Image)null, null, clickHandler);
                me.Enabled = enabled;
                int ret = this.SubItems.Add(me);
                return me;
            }

            public IMenuElement AddWithBeginGroup(string text, EventHandler clickHandler, bool enabled)
            {
                // Same as Add, but the child starts a new visual group in the popup.
                MenuElement me = new MenuElement(text, (Image)null, null, clickHandler);
                me.Enabled = enabled;
                me.BeginGroup = true;
                int ret = this.SubItems.Add(me);
                return me;
            }

            #endregion
        }

    }
}




namespace Dialogs2
{
    [ToolboxItem(false)]
    internal class CheckBoxColumn : DevComponents.DotNetBar.Controls.DataGridViewCheckBoxXColumn
    {
        public CheckBoxColumn()
            : base()
        { }
    }
}

namespace RennoRio
{

    namespace Forms.Sig.SigClasses
    {
        [ToolboxItem(false)]
        [DesignerCategory("")]
        public class LabelTargetSig : RennoRio._BaseClasses.LabelX
        {
            _SigEnum _targetSig;
            MovableTextBox _movableTextBox;
            string _previousIdValue;

            /// <summary>
            /// UseMnemonic is off so an ampersand in a looked-up description shows literally.
            /// TabStop is off so focus skips the label.
            /// </summary>
            public LabelTargetSig(MovableTextBox movableTextBox)
                : base()
            {
                this._movableTextBox = movableTextBox;
                this.BackgroundStyle.Class = "";
                this.BackgroundStyle.CornerType = eCornerType.Square;
                this.AutoSize = true;
                this.TabStop = false;
                this.UseMnemonic = false;
            }

            [DefaultValue("_none")]
            public _SigEnum TargetSig
            {
                get { return _targetSig; }
                set { _targetSig = value; }
            }

            public void UpdateContent()
            {
                UpdateContent(null, null);
            }

            public void UpdateContent(string forcedIdValue)
            {
                UpdateContent(forcedIdValue, null);
            }

            public void UpdateContent(string forcedIdValue, string forcedTextValue)
            {
                // A forced text leaves _previousIdValue untouched. The null id then differs from
                // "" at the image step, so the custom button shows _catch.
                if (forcedTextValue != null)
                    this.Text = forcedTextValue;
                else
                {
                    // Without a forced id, the trimmed text of the linked input box is used as the
                    // code to describe.
                    if (forcedIdValue == null)
                        forcedIdValue = this._movableTextBox.Text.Trim();

                    // An unchanged id returns here before the button image is set, so both the
                    // text and the image keep whatever the previous call left.
                    if (forcedIdValue == this._previousIdValue)
                        return;
                    else
                        this._previousIdValue = forcedIdValue;

                    // An empty id clears the label. For the other branches, a failed lookup leaves
                    // the old text in place.
                    if (forcedIdValue == "")
                        this.Text = "";
                    else if (_targetSig == _SigEnum.STOCK)
                        this.Text = xFunctions.xDesign(forcedIdValue);
                    else if (_targetSig != _SigEnum._none)
                    {
                        SigBase sig = _SigsStatic.SigByModule(_targetSig);
                        // The key column is the enum name's first letter plus "SearchKey". For
                        // example, a value named "Abc" looks up "ASearchKey". TrimEnd with an
                        // empty array strips trailing white space.
                        this.Text = xFunctions.xLookUpString(_targetSig.ToString(), _targetSig.ToString().Substring(0, 1) + "SearchKey", forcedIdValue, sig.LabelTargetSigSource).TrimEnd(new char[] { });
                    }
                    else if ((_movableTextBox.Source == "NK" || _movableTextBox.Source == "DEBI" || _movableTextBox.Source == "DK" || _movableTextBox.Source == "KRED") && Globals.ExternalGenTable != null)
                    {
                        // Apostrophes are doubled so the filter stays a valid quoted literal. For
                        // example, O'Neil becomes 'O''Neil'.
                        DataRow[] rows = Globals.ExternalGenTable.Select(string.Format("SocSecId = '{0}'", forcedIdValue.Replace("'", "''")));
                        // With zero or several matches, the label keeps the text it showed before.
                        if (rows.Length == 1)
                            this.Text = rows[0]["Name"].ToString();
                    }
                    else if (_movableTextBox.Source.Length == 9)
                    {
                        if (_movableTextBox.Source.EndsWith("NOskatter") && Globals.MultiDossiersTable != null)
                        {
                            DataRow[] rows = Globals.MultiDossiersTable.Select(string.Format("Ref = {0}", Api.UnquoteSql(forcedIdValue)));
                            if (rows.Length == 1)
                                this.Text = rows[0]["Faggruppe"].ToString();
                        }
                    }
                }

                // The custom button image tells the user whether an id is present.
                if (forcedIdValue != "")
                    _movableTextBox.ButtonCustom.Image = Resources2._catch;
                else
                    _movableTextBox.ButtonCustom.Image = Resources2.zoom;
            }
        }

    }
}
