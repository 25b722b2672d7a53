/*
 * Turns an integer orientation setting into a localized label and back, for a property grid
 * drop-down. The constructor builds a single list: an empty entry followed by the labels split
 * from the pipe-separated string that _Divers.Iif_langue returns for Globals.Langue. A value's
 * integer is its position in that list. ConvertFrom looks text up in the list, ConvertTo indexes
 * into it, and GetStandardValues hands the same list to the grid as its only allowed choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using RennoRio;
using System.Globalization;
namespace RennoRio.Forms.Reporting.ReportingClasses
{
    public class PropertyGridExcelorientConverter : Int32Converter
    {
        /// <summary>
        /// Position 0 is the empty entry, so when the split string is "Portrait|Landscape" the list
        /// is "", "Portrait", "Landscape" and 2 stands for "Landscape".
        /// </summary>
        ArrayList _standardValues;

        public PropertyGridExcelorientConverter()
        {
            string cote_str = _Divers.Iif_langue<string>(Globals.Langue, "Portrait|Landscape", "Portrait|Landscape", "Horizontal|Vertical");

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
                // IndexOf gives -1 for text not in the list and 0 for the empty entry.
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
                    if (index >= 0)
                    {
                        if (index < this._standardValues.Count)
                        {
                            return this._standardValues[index];
                        }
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
