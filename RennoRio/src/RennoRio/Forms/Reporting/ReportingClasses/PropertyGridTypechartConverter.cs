/*
 * Maps an integer chart type to a localized label and back, for a property grid drop-down. The
 * constructor fills a fixed four-entry list: an empty entry, then three labels from
 * _Divers.Iif_langue for Globals.Langue. The integer is an entry's position, and ConvertFrom,
 * ConvertTo and GetStandardValues all read that one list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using RennoRio;
namespace RennoRio.Forms.Reporting.ReportingClasses
{
    public class PropertyGridTypechartConverter : Int32Converter
    {
        /// <summary>
        /// Entry 0 is empty, and 1, 2 and 3 hold the three labels in the order the constructor adds
        /// them; for the first argument set that gives "Line", "Full pie" and "Pie".
        /// </summary>
        ArrayList _standardValues;

        public PropertyGridTypechartConverter()
        {
            this._standardValues = new ArrayList();
            int index = this._standardValues.Add("");
            this._standardValues.Add(_Divers.Iif_langue<string>(Globals.Langue, "Line", "Covariance", "Ligne"));
            index = this._standardValues.Add(_Divers.Iif_langue<string>(Globals.Langue, "Full pie", "Tarte plein", "Tarte plein"));
            // This entry and the one before must show different text in every language, since
            // IndexOf always returns the first matching entry.
            index = this._standardValues.Add(_Divers.Iif_langue<string>(Globals.Langue, "Pie", "Tarte", "Tarte"));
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
                // A label that is not in the list returns -1.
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
                    // Only 0 to 3 map to a label; values such as 4 or -1 fall through to the base
                    // Int32Converter.
                    if (index >= 0) if (index < this._standardValues.Count) return this._standardValues[index];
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
