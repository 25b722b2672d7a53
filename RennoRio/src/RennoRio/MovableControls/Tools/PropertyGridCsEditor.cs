/*
 * Edits C# code strings from a property grid in a modal dialog. An empty value is first replaced
 * by a code template, which depends on whether the edited object is an ExpressionPropExposer. The
 * text is then opened in PropertyGridCsForm, and the edited text is returned only when the dialog
 * ends with OK. MovableStatic.editorIsLoading is set just before the form is built and is cleared
 * by the form's Shown handler. While the flag is set, further calls return the value untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Editor of C# expressions and code for buttons
    /// </summary>
    internal class PropertyGridCsEditor : UITypeEditor
    {
        public PropertyGridCsEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (MovableStatic.editorIsLoading)
                return value;
            IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Note: an empty string is passed as value sometimes.
            var prop = value as string;
            // Any value that is not a string, including null, leaves prop null, so the dialog is
            // skipped and the original value is returned at the end.
            if (prop == "")
            {
                if (context.Instance is ExpressionPropExposer)
                    using (var sr = new StringReader(Resources2.class_expression_code))
                        prop = sr.ReadToEnd();
                else
                    using (var sr = new StringReader(Resources2.class_button_code))
                        prop = sr.ReadToEnd();
            }
            if (editorService != null && prop != null)
            {
                MovableStatic.editorIsLoading = true;
                // Only a ButtonPropExposer gets Button mode. Every other instance is checked as an
                // Expression, and that mode decides which override syntaxCheck requires.
                using (var f = new PropertyGridCsForm(context.Instance is ButtonPropExposer ? PropertyGridCsForm.PropertyGridCsFormEnum.Button : PropertyGridCsForm.PropertyGridCsFormEnum.Expression))
                {
                    f.Value = prop;
                    if (editorService.ShowDialog(f) == System.Windows.Forms.DialogResult.OK)
                        return f.Value;
                }
            }
            return value;
        }
    }
}
