/*
 * Modal dialog around a C# editor control that is loaded from a plugin by reflection. The caller
 * sets Value and shows the dialog, then reads Value, Guid and CompiledAssembly once it returns OK.
 * The OK and Check buttons both call the static syntaxCheck. That method requires fixed text
 * markers in the code, derives a guid from a hash of the code, writes the guid into the code and
 * compiles it to bytes with MercatorCompiler. The Shown handler clears the shared loading flag
 * that PropertyGridCsEditor sets before it creates this form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using MercatorApi;
using MercatorCompiler;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    public class PropertyGridCsForm : BaseForm
    {
        //--------------
        #region ENUM
        //--------------
        
        /// <summary>
        /// Type of compile: as an expression or as a button (or grid, or ribbon).
        /// </summary>
        public enum PropertyGridCsFormEnum
        {
            Expression,
            Button,
            Ribbon,

            /// <summary>
            /// special type which requires OnInputTouch
            /// </summary>
            Touch
        }
        
        //-----------------
        #endregion
        #region VARIABLES
        //-----------------

        string _guid;
        /// <summary>
        /// Set only by buttonOk_Click after a successful compile, as is _guid. After Cancel both
        /// stay null.
        /// </summary>
        byte[] _compiledAssembly;
        /// <summary>
        /// Compile mode passed to syntaxCheck. It chooses which override signature the code must
        /// contain.
        /// </summary>
        PropertyGridCsFormEnum IsButton;
        
        /// <summary>
        /// Created by reflection in the constructor and may stay null when the plugin type cannot
        /// be instantiated.
        /// </summary>
        private IEditor csEditor;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.ButtonX buttonCheck;
        private System.Windows.Forms.SplitContainer splitContainer1;
        internal System.Windows.Forms.TextBox textBoxErrors;
        
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public PropertyGridCsForm(PropertyGridCsFormEnum isButton)
            : base( "PropertyGridCsForm" )
        {
            IsButton = isButton;
            this.InitializeComponent();

            // When this returns null, the form still opens but OK and Check are disabled, so the
            // dialog can only be cancelled.
            object value = _Divers.InstanciateObjectWithReflection("RennoRio/CsEditor", "RennoRio.BasePluins.Editor.Client.CsEditor");

            if (value != null)
            {
                csEditor = (IEditor)value;
                csEditor.Dock = DockStyle.Top;
                csEditor.Location = new System.Drawing.Point(0, 0);
                csEditor.Name = "csEditor";
                csEditor.Size = new System.Drawing.Size(284, 223);
                csEditor.TabIndex = 0;
                // The last Dock assignment wins, so the editor fills the upper split panel. The
                // lower panel holds textBoxErrors.
                csEditor.Dock = DockStyle.Fill;
                splitContainer1.Panel1.Controls.Add((Control)csEditor);
            }
            else
            {
                buttonOk.Enabled = false;
                buttonCheck.Enabled = false;
            }

            // The Cancel caption is looked up by language and index; the tooltip below chooses one
            // of three literal translations according to Globals.Langue.
            buttonCancel.Text = Api.Iif_langue(Globals.Langue, 1);

            buttonCheck.Tooltip = _Divers.Iif_langue(Globals.Langue,
                @"Check the syntax of your code in C#",
                @"Verifique la sintaxis de su código en C#",
                @"Контроль синтаксиса вашего кода на языке C#");
        }

        //----------
        #region PROP
        //----------
        
        /// <summary>
        /// Code of the expression or of the button.
        /// </summary>
        public string Value
        {
            get
            {
                return this.csEditor.Text;
            }

            set
            {
                // Setting the value is skipped when no editor was loaded, so the text is then
                // simply lost.
                if (csEditor != null)
                    this.csEditor.Text = value;
            }
        }

        /// <summary>
        /// Guid is based on the SHA1 hash of <see cref="Value"/>.
        /// </summary>
        public string Guid
        {
            get
            {
                return _guid;
            }
        }

        /// <summary>
        /// Assembly that represents compilation of <see cref="Value"/>.
        /// </summary>
        public byte[] CompiledAssembly
        {
            get
            {
                return _compiledAssembly;
            }
        }

        #endregion

        //--------------
        #region EVENTS
        //--------------

        private void PropertyGridCsForm_Resize(object sender, EventArgs e)
        {
            // Button
            this.buttonOk.Location = new Point(this.Width / 2 - 85, this.Height - 66);
            // Keeps OK and Cancel centred near the bottom. OK's left edge sits 85 px left of the
            // middle and Cancel starts 16 px right of it. For a width of 660 that gives x = 245
            // and x = 346, a gap of 26 px after the 75 px wide OK button.
            this.buttonCancel.Location = new Point(this.Width / 2 + 16, this.Height - 66);
        }

        /// <summary>
        /// Check only validates. The guid and assembly it produces are thrown away, and success
        /// clears the error box and shows a message from Dialogs.Stop.
        /// </summary>
        private void buttonCheck_Click(object sender, EventArgs e)
        {
            string errstring = "";
            string guid = "";
            byte[] assembly = new byte[0];

            bool ok = syntaxCheck(this.Value, false, ref errstring, ref guid, ref assembly, IsButton, false);
            if (errstring == "")
            {
                textBoxErrors.Text = "";
                Dialogs.Stop(@"Torlevik/Plugins/MovableControls/Tools/Expression/Void");
            }
            else
                textBoxErrors.Text = errstring;
        }

        /// <summary>
        /// The dialog closes with OK only after a successful compile, and only then are Guid and
        /// CompiledAssembly stored. On failure the form stays open with the compiler messages shown
        /// below the editor.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            string errstring = "";
            string guid = "";
            byte[] assembly = new byte[0];

            bool ok = syntaxCheck(this.Value, false, ref errstring, ref guid, ref assembly, IsButton, false);

            if (ok)
            {
                _guid = guid;
                _compiledAssembly = assembly;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                textBoxErrors.Text = errstring;
        }

        #endregion

        //-------------
        #region STATIC
        //-------------

        /// <summary>
        /// Checks the syntax.
        /// </summary>
        internal static bool syntaxCheck(string code, bool showErrors, ref string errstring, ref string guid, ref byte[] assembly, PropertyGridCsFormEnum isButton, bool ignoreMandatoryString)
        {
            // Both tests are plain text searches for exact strings. A signature written with other
            // spacing or other parameter names fails even if it would compile.
            if (code.IndexOf("override Exposer()") == -1)
            {
                errstring = _Divers.Iif_langue(Globals.Langue, "The override Exposer() function is missing", "Falta la función override Exposer()", "Отсутствует Exposer функции свойства") + " !";
                return false;
            }

            // For each mode, the code has to contain one fixed declaration text. Touch requires
            // only the start of OnInputTouch's signature, so its parameters are free. Button and
            // any unlisted value fall to ClickOnButton.
            if (!ignoreMandatoryString)
            {
                var s = "";
                if (isButton == PropertyGridCsFormEnum.Touch)
                    s = "public override void OnInputTouch(";
                else if (isButton == PropertyGridCsFormEnum.Ribbon)
                    s = "public override RibbonTape OnLoadRibbon(Object sender, RibbonEventArgs e)";
                else if (isButton == PropertyGridCsFormEnum.Expression)
                    s = "public override string OnAssignStringValue(object Value, bool firstTime)";
                else
                    s = "public override void ClickOnButton(object sender, EventArgs e)";

                if (code.IndexOf(s) == -1)
                {
                    errstring = _Divers.Iif_langue(Globals.Langue, "The override Exposer() function is missing", "Falta la función override Exposer()", "Отсутствует Exposer функции свойства") + ": " + s + ".";
                    return false;
                }
            }

            // The guid is the first 36 characters of the string returned by Api.Xsha1 for the
            // code, in lower case. It is computed before the injection below, so identical source
            // always gives the same guid.
            guid = MercatorApi.Api.Xsha1(code).Substring(0, 36).ToLower();
            // Every occurrence of the marker gets an opening brace plus the start of a string
            // literal holding the guid. The text that follows the marker in the source must
            // complete that statement, or compilation fails.
            code = code.Replace("override Exposer()", "override Exposer() { mixedGuid=\"" + guid);

            MercatorCompilerResult cresult = MercatorCompiler.MercatorCompiler.CompileToBytes(code, "");

            if (cresult.IsOk)
            {
                assembly = cresult.Assembly;
                return true;
            }
            else
            {
                // With showErrors set, errors go to a results form created by reflection, and
                // errstring is left unchanged. If that form cannot be created, nothing is
                // reported. Both callers in this class pass false.
                if (showErrors)
                {
                    object value = _Divers.InstanciateObjectWithReflection("RennoRio/CsEditor", "PropertyGridCsEditorForm");
                    if (value != null)
                    {
                        IEditorResultsForm frm = (IEditorResultsForm)value;

                        // Sets the table of errors to <code>frm</code>.
                        frm.PassParam(code, cresult.MsgErrors);
                        // Displays the form.
                        DialogResult dialogResult = ((IExternalModalForm)frm).ShowDialog(Globals.ScreenWindow);

                        frm.Dispose();
                    }
                }
                else
                {
                    errstring = cresult.MsgErrors;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Resets the flag set in PropertyGridCsEditor.EditValue, so the property grid can open the
        /// editor again.
        /// </summary>
        private void PropertyGridCsForm_Shown(object sender, EventArgs e)
        {
            MovableStatic.editorIsLoading = false;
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
        /// The split container puts the code editor above a read-only error box. Panel 1 takes 398
        /// px of the container's 453 px height.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonCheck = new DevComponents.DotNetBar.ButtonX();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.textBoxErrors = new System.Windows.Forms.TextBox();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(329, 472);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.Location = new System.Drawing.Point(248, 472);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCheck
            // 
            this.buttonCheck.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCheck.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
            this.buttonCheck.Image = Resources2.calculatoraccept16;
            this.buttonCheck.Location = new System.Drawing.Point(12, 472);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(25, 25);
            this.buttonCheck.Style = (DevComponents.DotNetBar.eDotNetBarStyle)8;
            this.buttonCheck.TabIndex = 7;
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(1, 2);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textBoxErrors);
            this.splitContainer1.Size = new System.Drawing.Size(649, 453);
            this.splitContainer1.SplitterDistance = 398;
            this.splitContainer1.TabIndex = 8;
            // 
            // textBoxErrors
            // 
            this.textBoxErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxErrors.Location = new System.Drawing.Point(7, 7);
            this.textBoxErrors.Multiline = true;
            this.textBoxErrors.Name = "textBoxErrors";
            this.textBoxErrors.ReadOnly = true;
            this.textBoxErrors.Size = new System.Drawing.Size(636, 37);
            this.textBoxErrors.TabIndex = 4;
            this.textBoxErrors.TabStop = false;
            // 
            // PropertyGridCsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 504);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "PropertyGridCsForm";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.PropertyGridCsForm_Shown);
            this.Resize += new System.EventHandler(this.PropertyGridCsForm_Resize);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
