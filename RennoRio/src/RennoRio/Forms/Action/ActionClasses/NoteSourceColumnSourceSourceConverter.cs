/*
 * Gives a string property a closed drop-down list built from the keys of the CRM engine's action
 * field list, leaving out NOACTION and byte fields; because the values are exclusive, free text is
 * refused.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MercatorApi;
using RennoRio.Engine.Crm.Tools;

namespace RennoRio.Forms.Action.ActionClasses
{
	public class NoteSourceColumnSourceSourceConverter : StringConverter
	{
		public NoteSourceColumnSourceSourceConverter()
		{
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<string> PList = new List<string>();

			foreach (KeyValuePair<string, FieldDescriptor> d in Globals.EngineCrmInstance.FieldListActions )
			{
				if (d.Key != "NOACTION" && ! d.Value.IsBytes )
				{
					// The switch only has a default branch, so every key that passes the filter is
					// added.
					switch (d.Key)
					{
						default:
							PList.Add(d.Key);
							break;
					}
				}
			}

			return new StandardValuesCollection(PList);
		}

	}

}
