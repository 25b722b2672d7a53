/*
 * Maps an integer setting, which says whether details and totals are shown, to a localized label
 * and back, for a property grid drop-down. The constructor stores an empty entry followed by the
 * five labels split from the string _Divers.Iif_langue returns for Globals.Langue, chosen here
 * among four lists. An integer is an entry's position. ConvertFrom, ConvertTo and
 * GetStandardValues share that one list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using RennoRio;
namespace RennoRio.Forms.Reporting.ReportingClasses
{
    public class PropertyGridWebviewConverter : Int32Converter
    {
        /// <summary>
        /// With the first list split, 0 is the empty entry, 1 is "Do not display details" and 5 is
        /// "Display vertical details and totals".
        /// </summary>
        ArrayList _standardValues;
        public PropertyGridWebviewConverter()
        {
            string cote_str = _Divers.Iif_langue<string>(Globals.Langue, "Do not display details|Display details|Do not display details and totals|Display details and totals|Display vertical details and totals", "Ne pas afficher les lignes|Montrer les lignes|Cacher les lignes et totaux|Montrer les lignes et totaux|Montrer les lignes et totaux à la verticale", "Non show the lines|Show the lines|Non show the lines and the totals|Show the lines and the totals|Show the lines and the totals in the vertical", "Details niet tonen|Details tonen|Details en totalen niet tonen|Details en totalen tonen|Details en totalen verticaal tonen");

            this._standardValues = new ArrayList();
            this._standardValues.Add("");
            this._standardValues.AddRange(cote_str.Split('|'));
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Matching is on exact text, so a label from a list other than the current one
                // returns -1.
                return this._standardValues.IndexOf((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string))
            {
                if (value is int)
                {
                    int index = (int)value;
                    // Both bounds are checked together: with six entries, only 0 to 5 give a
                    // label, and anything else gets the base Int32Converter's text.
                    if (index >= 0 && index < this._standardValues.Count)
                    {
                        return this._standardValues[index];
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (_standardValues == null)
            {
                this._standardValues = new ArrayList();
            }

            return new StandardValuesCollection(this._standardValues);
        }
    }
}
