/*
 * Typed property view over one System.Data.DataRow, using the DataRow handed to the base
 * constructor. Every getter reads its column by name and casts the boxed value to the property
 * type, and every setter writes the value back into that same row. No values are copied or cached,
 * so reads always reflect the row's current contents. Column names are fixed strings, so the row's
 * table must define each column a caller touches.
 */
using MercatorTunnel;
using System;
using System.Data;

namespace PelnoVik
{
    /// <summary>
    /// A column holding DBNull makes the matching getter throw InvalidCastException, because the
    /// casts expect a real value of the exact type.
    /// </summary>
    public class ACTTEMPL : Record
    {
        /// <summary>
        /// Construction only attaches the row; no column is read or checked until a property is
        /// used.
        /// </summary>
        public ACTTEMPL(DataRow dataRow) : base(dataRow) { }

        public string ID { get { return (string)DataRow["ID"]; } set { DataRow["ID"] = value; } }
        /// <summary>
        /// Unboxing must match the stored type exactly, so this getter works only if the column
        /// holds decimal values; for example, a boxed double 1.0 fails the cast.
        /// </summary>
        public decimal ORDRE { get { return (decimal)DataRow["ORDRE"]; } set { DataRow["ORDRE"] = value; } }
        public string MODULE { get { return (string)DataRow["MODULE"]; } set { DataRow["MODULE"] = value; } }
        public bool DO_NEXT { get { return (bool)DataRow["DO_NEXT"]; } set { DataRow["DO_NEXT"] = value; } }
        public string ID_NEXT { get { return (string)DataRow["ID_NEXT"]; } set { DataRow["ID_NEXT"] = value; } }
        public string LIB_F { get { return (string)DataRow["LIB_F"]; } set { DataRow["LIB_F"] = value; } }
        public string LIB_N { get { return (string)DataRow["LIB_N"]; } set { DataRow["LIB_N"] = value; } }
        public string LIB_E { get { return (string)DataRow["LIB_E"]; } set { DataRow["LIB_E"] = value; } }
        public string MODULINIT { get { return (string)DataRow["MODULINIT"]; } set { DataRow["MODULINIT"] = value; } }
        public string MODULVALID { get { return (string)DataRow["MODULVALID"]; } set { DataRow["MODULVALID"] = value; } }
        public string MODULFIN { get { return (string)DataRow["MODULFIN"]; } set { DataRow["MODULFIN"] = value; } }
        public string MODELE_IMP { get { return (string)DataRow["MODELE_IMP"]; } set { DataRow["MODELE_IMP"] = value; } }
        public string ID_DROITSM { get { return (string)DataRow["ID_DROITSM"]; } set { DataRow["ID_DROITSM"] = value; } }
        public string ID_DROITSV { get { return (string)DataRow["ID_DROITSV"]; } set { DataRow["ID_DROITSV"] = value; } }
        /// <summary>
        /// The Int16 getters here also require columns typed as Int16; a stored Int32 value of 3
        /// would throw on unboxing rather than convert to 3.
        /// </summary>
        public Int16 TYPE_DROIT { get { return (Int16)DataRow["TYPE_DROIT"]; } set { DataRow["TYPE_DROIT"] = value; } }
        public string PAR_DEF { get { return (string)DataRow["PAR_DEF"]; } set { DataRow["PAR_DEF"] = value; } }
        public Int16 IMPRESSION { get { return (Int16)DataRow["IMPRESSION"]; } set { DataRow["IMPRESSION"] = value; } }
        public Int16 N_COPIE { get { return (Int16)DataRow["N_COPIE"]; } set { DataRow["N_COPIE"] = value; } }
        public Int16 TYPE_PIM { get { return (Int16)DataRow["TYPE_PIM"]; } set { DataRow["TYPE_PIM"] = value; } }
        public string SEQUENC { get { return (string)DataRow["SEQUENC"]; } set { DataRow["SEQUENC"] = value; } }
        public bool SHOW_NEXT { get { return (bool)DataRow["SHOW_NEXT"]; } set { DataRow["SHOW_NEXT"] = value; } }
        public string FREQ_NEXT { get { return (string)DataRow["FREQ_NEXT"]; } set { DataRow["FREQ_NEXT"] = value; } }
        public string FIDU { get { return (string)DataRow["FIDU"]; } set { DataRow["FIDU"] = value; } }
        public string LIB_D { get { return (string)DataRow["LIB_D"]; } set { DataRow["LIB_D"] = value; } }
        public string COLOR { get { return (string)DataRow["COLOR"]; } set { DataRow["COLOR"] = value; } }
        public Int16 NIVEAU { get { return (Int16)DataRow["NIVEAU"]; } set { DataRow["NIVEAU"] = value; } }

        public string DEPT { get { return (string)DataRow["DEPT"]; } set { DataRow["DEPT"] = value; } }
        /// <summary>
        /// Setting any property on a row already in a table marks that row Modified if it was
        /// Unchanged.
        /// </summary>
        public Guid ID_BUNDLE_NOTIF { get { return (Guid)DataRow["ID_BUNDLE_NOTIF"]; } set { DataRow["ID_BUNDLE_NOTIF"] = value; } }
        public string CAT { get { return (string)DataRow["CAT"]; } set { DataRow["CAT"] = value; } }
    }
}
