/*
 * Saves and restores the state of one wrapped control as a tag-like text fragment named after the
 * control. SerializeState appends "<Name>value</Name>" to a shared StringBuilder, and combo boxes
 * also record the runtime type of their selected value in a SelectedValueType attribute.
 * RestoreState later finds that fragment in the collected text by control name and parses the
 * value back into the same control, so both methods must keep the same format for each control
 * type. Unknown control types throw ApplicationException in either method, though RestoreState
 * returns first when no fragment is found.
 */
using System;
using System.Windows.Forms;
using MercatorApi;
using System.Text;
using System.Globalization;
using DevComponents.Editors;
using DevComponents.DotNetBar.Controls;
using RennoRio;
using RennoRio._BaseClasses;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;

namespace Dialogs2 {
    class ControlStateSerializer {
        /// <summary>
        /// The control both methods read and write, fixed at construction.
        /// </summary>
        Control m_control;

        public ControlStateSerializer(Control c) {
            m_control = c;
        }

        /// <summary>
        /// A null SelectedValue is written as type "VoidType" with empty content. A selected Int32
        /// of 5 on a combo named ddX gives &lt;ddX
        /// SelectedValueType="System.Int32"&gt;5&lt;/ddX&gt;.
        /// </summary>
        internal void SerializeState(StringBuilder sb) {
            if(m_control is ComboBoxExReadOnly) {
                ComboBoxExReadOnly cb=(ComboBoxExReadOnly)m_control;
                sb.Append("<" + cb.Name + " SelectedValueType=\"" + (cb.SelectedValue!=null?cb.SelectedValue.GetType().ToString():"VoidType") + "\">" + (cb.SelectedValue!=null?cb.SelectedValue.ToString():"") + "</" + cb.Name + ">");
            } else if(m_control is ComboTree) {
                ComboTree cb=(ComboTree)m_control;
                sb.Append("<" + cb.Name + " SelectedValueType=\"" + (cb.SelectedValue != null ? cb.SelectedValue.GetType().ToString() : "VoidType") + "\">" + (cb.SelectedValue != null ? cb.SelectedValue.ToString() : "") + "</" + cb.Name + ">");
            } else if(m_control is CheckBoxXReadOnly) {
                CheckBoxXReadOnly cb=(CheckBoxXReadOnly)m_control;
                sb.Append("<" + cb.Name + ">" + (cb.Checked ? "true" : "false") + "</" + cb.Name + ">");
            } else if(m_control is MercatorDateTimeInput) {
                MercatorDateTimeInput dt=(MercatorDateTimeInput)m_control;
                // Written in key.DATE_FORMAT with the invariant culture so ParseExact in
                // RestoreState reads it back under any user locale.
                sb.Append("<" + dt.Name + ">" + dt.Value.ToString(key.DATE_FORMAT, DateTimeFormatInfo.InvariantInfo)+ "</" + dt.Name + ">");
            } else if(m_control is RadioButton) {
                RadioButton cbb=(RadioButton)m_control;
                sb.Append("<" + cbb.Name + ">" + (cbb.Checked ? "true" : "false") + "</" + cbb.Name + ">");
            } else if(m_control is TextBoxX) {
                TextBoxX tb=(TextBoxX)m_control;
                sb.Append("<" + tb.Name + ">" + tb.Text.TrimEnd() + "</" + tb.Name + ">");
            } else if(m_control is TorlevikListViewEx) {
                TorlevikListViewEx lv=(TorlevikListViewEx)m_control;
                // Only the first selected index is saved, and no tag at all is written when
                // nothing is selected.
                if(lv.SelectedIndices.Count>0)
                    sb.Append("<" + lv.Name + ">" + lv.SelectedIndices[0]+ "</" + lv.Name + ">");
            } else if(m_control is IntegerInput) {
                IntegerInput ii=(IntegerInput)m_control;
                sb.Append("<" + ii.Name + ">" + ii.Value.ToString() + "</" + ii.Name + ">");
            } else if(m_control is Integer64InputReadOnlyPro) {
                Integer64InputReadOnlyPro ii=(Integer64InputReadOnlyPro)m_control;
                sb.Append("<" + ii.Name + ">" + ii.Value.ToString() + "</" + ii.Name + ">");
            } else throw new ApplicationException(String.Format("Unknown contrl type {0}",m_control.GetType()));
        }

        internal void RestoreState(string savedText) {
            // The start marker leaves off ">" so that tags carrying the SelectedValueType
            // attribute match as well as plain ones.
            string s = Api.StrExtract(savedText, "<" + m_control.Name , "</" + m_control.Name + ">");
            // Nothing saved for this control, so it keeps its current state.
            if (s == "") return;
            if (m_control is ComboBoxExReadOnly) {
                ComboBoxExReadOnly cb = (ComboBoxExReadOnly)m_control;
                string type = Api.StrExtract(s, @"SelectedValueType=""","\">");
                string val = Api.StrExtract(s, "\">", "<");

                // For ddFleet an empty, untyped value clears the selection through SelectedItem.
                // Other controls fall through and get the empty string as SelectedValue.
                if (type == "VoidType" && val == "") {
                    if (cb.Name == "ddFleet") { ((ComboBox)cb).SelectedItem = null; return; }
                }
                if (type == "VoidType") { cb.SelectedValue = val; return; }
                // Parsing to the recorded type gives SelectedValue the same runtime type it had
                // when saved.
                if (type == "System.Int16") { cb.SelectedValue = Int16.Parse(val); return; }
                if (type == "System.Int32") { cb.SelectedValue = Int32.Parse(val); return; }
                if (type == "System.Byte") { cb.SelectedValue = Byte.Parse(val); return; }
                // Any other recorded type, such as System.String, ends here.
                throw new ApplicationException("Unkmonwm data atype");
            } else if (m_control is ComboTree) {
                ComboTree cb=(ComboTree)m_control;
                string type=Api.StrExtract(s, @"SelectedValueType=""", "\">");
                string val=Api.StrExtract(s, "\">", "<");

                if(type=="VoidType") { cb.SelectedValue=val; return; }
                if(type=="System.Int16") { cb.SelectedValue=Int16.Parse(val); return; }
                if(type=="System.Int32") { cb.SelectedValue=Int32.Parse(val); return; }
                if(type=="System.Byte") { cb.SelectedValue=Byte.Parse(val); return; }
                throw new ApplicationException("Unkmonwm data atype");
            } else if (m_control is CheckBoxXReadOnly) {
                CheckBoxXReadOnly cb=(CheckBoxXReadOnly)m_control;
                string text=Api.StrExtract(s, ">","<");
                // Any text other than exactly "true" leaves the box unchecked.
                cb.Checked=text=="true";
            } else if (m_control is MercatorDateTimeInput) {
                MercatorDateTimeInput dt=(MercatorDateTimeInput)m_control;
                string text=Api.StrExtract(s, ">","<");
                dt.Value=DateTime.ParseExact(text, key.DATE_FORMAT,DateTimeFormatInfo.InvariantInfo);
            } else if(m_control is RadioButton) {
                RadioButton cbb=(RadioButton)m_control;
                string text=Api.StrExtract(s, ">","<");
                cbb.Checked=text=="true";
            } else if(m_control is TextBoxX) {
                TextBoxX tb=(TextBoxX)m_control;
                tb.Text=Api.StrExtract(s, ">","<");
            } else if(m_control is TorlevikListViewEx) {
                TorlevikListViewEx lv=(TorlevikListViewEx)m_control;
                // An index at or beyond the current item count is ignored. Items already selected
                // stay selected.
                int i=int.Parse(Api.StrExtract(s, ">","<"));
                if (i < lv.Items.Count) lv.Items[i].Selected=true;
            } else if(m_control is IntegerInput) {
                IntegerInput ii=(IntegerInput)m_control;
                string text=Api.StrExtract(s, ">","<");
                // int.Parse throws on empty or non-numeric text.
                ii.Value=int.Parse(text);
            } else if(m_control is Integer64InputReadOnlyPro) {
                Integer64InputReadOnlyPro ii=(Integer64InputReadOnlyPro)m_control;
                string text=Api.StrExtract(s, ">","<");
                // Parsed as long to match the 64-bit value written by SerializeState.
                ii.Value=long.Parse(text);
            } else throw new ApplicationException(String.Format("Control {0} not found",m_control.GetType()));
        }
    }
}
