using System;
using System.ComponentModel;

namespace RennoRio.Forms.Reporting.ReportingClasses
{
    // Summary:
    //     Categorizes a property or event, using the specified category name.
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ReportingCategoryAttribute : CategoryAttribute
    {
        // Summary:
        //     Initializes a new instance of the System.ComponentModel.CategoryAttribute class using the specified
        //     category name.
        //
        // Parameters:
        //   name:
        //     The name of an existing category, or the name of a new category.
        public ReportingCategoryAttribute(string name) :base(name)
        {
        }

        // Summary:
        //     Gets the localized name of the specified category.
        //
        // Parameters:
        //   value:
        //     The identifier of the category to localize.
        //
        // Returns:
        //     The display name of the category.
        protected override string GetLocalizedString(string value)
        {
            // The incoming value is the category name given to the constructor; matching is exact
            // and case-sensitive, so any other name is returned unchanged as the displayed
            // category.
            if (value == "Miscellaneous")
            {
                // Iif_langue takes the English text first, then French, then Spanish, following
                // the order used throughout these files.
                value=_Divers.Iif_langue(Globals.Langue, "Miscellaneous", "Divers", "Varios");
            }
            else if (value == "Behavior")
            {
                value = _Divers.Iif_langue(Globals.Langue, "Behavior", "Comportement", "Comportamientos");
            }
            else if (value == "Appearance")
            {
                value = _Divers.Iif_langue(Globals.Langue, "Appearance", "Apparence", "Apariencia");
            }
            else if (value == "Misc")
            {
                // The short "Misc" key is handled apart from "Miscellaneous" and maps to its own
                // texts.
                value = _Divers.Iif_langue(Globals.Langue, "Different", "Différent", "Cierre");
            }
            else if (value == "Report")
            {
                // This call passes a fourth text, unlike the other branches here.
                value = _Divers.Iif_langue(Globals.Langue, "Report", "Report", "Report", "Report");
            }
            else if (value == "Layout")
            {
                value = _Divers.Iif_langue(Globals.Langue, "Layout", "Présentation", "Layout");
            }
            else if (value == "Page")
            {
                value = _Divers.Iif_langue(Globals.Langue, "Page", "Pager", "Página");
            }
            else if (value == "Action")
            {
                value = _Divers.Iif_langue(Globals.Langue, "Action",  "Action", "Acción");
            }
            // Unmatched names fall through untouched, so adding a category only needs a new branch
            // above.
            return value;
        }
    }


}
