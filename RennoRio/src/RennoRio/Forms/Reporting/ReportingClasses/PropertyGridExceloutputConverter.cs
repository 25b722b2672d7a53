/*
 * Maps an integer output setting to a label such as "Fichier" or "Clipboard" and back, for a
 * property grid drop-down. The constructor picks the French list when Globals.Langue is
 * MercatorApi.ApiLangues.F and the English one otherwise, then stores an empty entry followed by
 * the split labels. The integer is the label's position, and both languages keep the same order,
 * so 1 is "Fichier" or "File" and 5 is "Fusion" or "Merge".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using RennoRio;
namespace RennoRio.Forms.Reporting.ReportingClasses
{
    public class PropertyGridExceloutputConverter : Int32Converter
    {
        ArrayList _standardValues;

        public PropertyGridExceloutputConverter()
        {
            string cote_str;
            if (Globals.Langue == MercatorApi.ApiLangues.F)
                cote_str = "Fichier|Clipboard|Mapdesk|Tab|Fusion";
            else
                cote_str = "File|Clipboard|Mapdesk|Tab|Merge";

            this._standardValues = new ArrayList();
            // The empty entry takes position 0, which shifts each label up by one.
            int index = this._standardValues.Add("");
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
                // Only the current language's list is searched, so a label from the other language
                // gives -1.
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
                        // Integers below 0, or at least the list size of 6, fall through to the
                        // plain Int32Converter formatting.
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
