/*
 * Supplies the drop-down choices for a module property of a ReportingExposer in a property grid,
 * as caption text in Globals.Langue; being a StringConverter, the caption itself is the stored
 * value.
 */
using System.ComponentModel;
using RennoRio.Sig;

namespace RennoRio.Forms.Reporting.ReportingClasses
{
    public class PropertyGridModulesConverter : StringConverter 
    {
        public PropertyGridModulesConverter()
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive choices keep the grid from accepting typed text outside the list.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The grid's selected object must be a ReportingExposer, or the cast throws
            // InvalidCastException.
            ReportingExposer dxxr1 = (ReportingExposer)context.Instance ;
            string[] modulesNoms;
            // A set defaultModule narrows the list to that one module's caption. With
            // _SigEnum._none, every entry of _SigsStatic.SigRegistry is listed, in enumeration
            // order.
            if (dxxr1.defaultModule != _SigEnum._none)
            {
 	            SigBase module = _SigsStatic.SigByModule(dxxr1.defaultModule);
                modulesNoms = new string[] { module.Caption[Globals.Langue] };
            }
           else
            {
                    modulesNoms = new string[_SigsStatic.SigRegistry.Count];
                    int i = 0;
                    foreach (SigBase sig in _SigsStatic.SigRegistry)
                    {
                        modulesNoms[i] = sig.Caption[Globals.Langue];
                        i++;
                    }
            }
            return new StandardValuesCollection(modulesNoms);
        }
    }
}
