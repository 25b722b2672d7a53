/*
 * A property-grid category attribute that translates four French category names into the current
 * language. GetLocalizedString picks among French, English and German texts through
 * _Divers.Iif_langue and Globals.Langue. Any other name is returned unchanged.
 */
using System;
using System.ComponentModel;

namespace RennoRio.MovableControls.Tools
{
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	public class MovableControlsCategoryAttribute : CategoryAttribute
	{
		public MovableControlsCategoryAttribute(string name) : base(name)
		{
		}
		protected override string GetLocalizedString(string value)
		{
			// The match is exact and case-sensitive, so a name spelled differently is left
			// untranslated.
			if (value == "Comportement")
			{
				value = _Divers.Iif_langue(Globals.Langue, "Comportement", "Behavior", "Verhalten");
            }
			else if (value == "Design")
			{
				value = _Divers.Iif_langue(Globals.Langue, "Design", "Design", "Design");
            }
            else if (value == "Propriétés")
            {
				value = _Divers.Iif_langue(Globals.Langue, "Propriétés", "Properties", "Stammdaten");
            }
			else if (value == "Données")
			{
				value = _Divers.Iif_langue(Globals.Langue, "Données", "Data", "Dateneigenschaften");
            }
			return value;
		}
	}
}
