/*
 * Wraps one DataRow so its columns can be read and written through typed properties named after
 * the columns. The constructor hands the row to the Record base, and every property after it goes
 * through the inherited DataRow member: a getter reads the row's current value, and a setter
 * writes straight back into the row, with no copy or cache in this class. A missing column is only
 * found when its property is used, because the indexer then throws ArgumentException. Most getters
 * unbox the stored value exactly, so the column's runtime type must match the property type, and a
 * DBNull value throws InvalidCastException.
 */
using System;
using System.Data;
namespace PelnoVik{public class PIEDS_V:Record
{
	/// <summary>
	/// Only passes the row to Record. The column names are not checked here, so a row from a table
	/// without some of these columns still constructs, and fails later only on those properties.
	/// </summary>
	public PIEDS_V(DataRow dataRow):base(dataRow)
	{
	}

	/// <summary>
	/// Every string getter casts the stored object, so a DBNull value (a database NULL) throws
	/// InvalidCastException instead of returning null or an empty string. Callers that may meet
	/// NULLs have to test the row with IsNull before they read.
	/// </summary>
	public string ID
	{
		get
		{
			// The read goes through the row's current version each time, so a value set earlier on
			// this same row is seen at once.
			return (string) DataRow["ID"];
		}
		set
		{
			// Writing through the DataRow indexer checks the value against the column's type and
			// changes the row's state. Updates made through these setters therefore show up in the
			// table's change tracking, like direct edits to the row.
			DataRow["ID"]=value;
		}
	}

	public string JOURNAL
	{
		get
		{
			return (string) DataRow["JOURNAL"];
		}
		set
		{
			DataRow["JOURNAL"]=value;
		}
	}

	/// <summary>
	/// Unlike most properties here, the getter uses Convert.ToInt64 rather than an unboxing cast,
	/// so the column may hold any convertible type. For example, a boxed Int32 42 gives 42L, and a
	/// decimal 42.6 is rounded to 43. DBNull still throws.
	/// </summary>
	public long PIECE
	{
		get
		{
			return System.Convert.ToInt64(DataRow["PIECE"]);
		}
		set
		{
			DataRow["PIECE"]=value;
		}
	}

	/// <summary>
	/// The direct (int) cast needs a boxed Int32 exactly, and a column of any other numeric type
	/// throws InvalidCastException even when the number fits.
	/// </summary>
	public int SPIDLOCK
	{
		get
		{
			return (int) DataRow["SPIDLOCK"];
		}
		set
		{
			DataRow["SPIDLOCK"]=value;
		}
	}

	public string ID_CLI
	{
		get
		{
			return (string) DataRow["ID_CLI"];
		}
		set
		{
			DataRow["ID_CLI"]=value;
		}
	}

	/// <summary>
	/// A (short) unbox only works if the column really holds Int16. A boxed int 3, for instance,
	/// throws InvalidCastException even though 3 fits in a short. The same holds for every other
	/// short property in this class.
	/// </summary>
	public short TYPE
	{
		get
		{
			return (short) DataRow["TYPE"];
		}
		set
		{
			DataRow["TYPE"]=value;
		}
	}

	/// <summary>
	/// The DateTime getters cannot represent a NULL column, so a DBNull value throws here rather
	/// than yielding DateTime.MinValue.
	/// </summary>
	public DateTime DATE
	{
		get
		{
			return (DateTime) DataRow["DATE"];
		}
		set
		{
			DataRow["DATE"]=value;
		}
	}

	/// <summary>
	/// Kept as a plain string, separate from DATE. Neither getter parses or combines the two, so
	/// any joining of the two values is left to callers.
	/// </summary>
	public string HEURE
	{
		get
		{
			return (string) DataRow["HEURE"];
		}
		set
		{
			DataRow["HEURE"]=value;
		}
	}

	public DateTime ECHEANCE
	{
		get
		{
			return (DateTime) DataRow["ECHEANCE"];
		}
		set
		{
			DataRow["ECHEANCE"]=value;
		}
	}

	/// <summary>
	/// The enum goes through Convert.ToInt32 first, so the column can hold any integer-like type. A
	/// stored short 2 becomes the enum value 2 whether or not RegimesEnum names a member for it,
	/// because the cast does not check that the value is defined.
	/// </summary>
	public RegimesEnum REGIME
	{
		get
		{
			return (RegimesEnum) System.Convert.ToInt32(DataRow["REGIME"]);
		}
		set
		{
			// Stores the enum value itself. Any conversion to the column's storage type is left to
			// the DataRow indexer, not done here.
			DataRow["REGIME"]=value;
		}
	}

	/// <summary>
	/// The RED_GEN and ESCPTE properties come in _PC, _FB and _DV triples. Each one is an
	/// independent double column, and none of these accessors derives one value from another.
	/// </summary>
	public double RED_GEN_PC
	{
		get
		{
			return (double) DataRow["RED_GEN_PC"];
		}
		set
		{
			DataRow["RED_GEN_PC"]=value;
		}
	}

	public double RED_GEN_FB
	{
		get
		{
			return (double) DataRow["RED_GEN_FB"];
		}
		set
		{
			DataRow["RED_GEN_FB"]=value;
		}
	}

	public double RED_GEN_DV
	{
		get
		{
			return (double) DataRow["RED_GEN_DV"];
		}
		set
		{
			DataRow["RED_GEN_DV"]=value;
		}
	}

	public double ESCPTE_PC
	{
		get
		{
			return (double) DataRow["ESCPTE_PC"];
		}
		set
		{
			DataRow["ESCPTE_PC"]=value;
		}
	}

	public double ESCPTE_FB
	{
		get
		{
			return (double) DataRow["ESCPTE_FB"];
		}
		set
		{
			DataRow["ESCPTE_FB"]=value;
		}
	}

	public double ESCPTE_DV
	{
		get
		{
			return (double) DataRow["ESCPTE_DV"];
		}
		set
		{
			DataRow["ESCPTE_DV"]=value;
		}
	}

	/// <summary>
	/// A bool unbox needs a real Boolean in the column, so a numeric 0 or 1 stored there throws
	/// rather than converting.
	/// </summary>
	public bool ESC_DEDUIT
	{
		get
		{
			return (bool) DataRow["ESC_DEDUIT"];
		}
		set
		{
			DataRow["ESC_DEDUIT"]=value;
		}
	}

	public string ID_DEV
	{
		get
		{
			return (string) DataRow["ID_DEV"];
		}
		set
		{
			DataRow["ID_DEV"]=value;
		}
	}

	/// <summary>
	/// The only decimal property here, while the amounts around it are double. Arithmetic that
	/// mixes CONVERSION with them needs an explicit conversion in the caller's code.
	/// </summary>
	public decimal CONVERSION
	{
		get
		{
			return (decimal) DataRow["CONVERSION"];
		}
		set
		{
			DataRow["CONVERSION"]=value;
		}
	}

	public short TARIF
	{
		get
		{
			return (short) DataRow["TARIF"];
		}
		set
		{
			DataRow["TARIF"]=value;
		}
	}

	/// <summary>
	/// None of the TOT_ and NET_ values is computed from the per-rate columns or from each other.
	/// Each simply returns what was last stored, so a caller that changes one amount has to keep
	/// the related columns in step itself.
	/// </summary>
	public double TOT_BAS_FB
	{
		get
		{
			return (double) DataRow["TOT_BAS_FB"];
		}
		set
		{
			DataRow["TOT_BAS_FB"]=value;
		}
	}

	public double TOT_TVA_FB
	{
		get
		{
			return (double) DataRow["TOT_TVA_FB"];
		}
		set
		{
			DataRow["TOT_TVA_FB"]=value;
		}
	}

	public double TOT_TTC_FB
	{
		get
		{
			return (double) DataRow["TOT_TTC_FB"];
		}
		set
		{
			DataRow["TOT_TTC_FB"]=value;
		}
	}

	public double TOT_BAS_DV
	{
		get
		{
			return (double) DataRow["TOT_BAS_DV"];
		}
		set
		{
			DataRow["TOT_BAS_DV"]=value;
		}
	}

	public double TOT_TVA_DV
	{
		get
		{
			return (double) DataRow["TOT_TVA_DV"];
		}
		set
		{
			DataRow["TOT_TVA_DV"]=value;
		}
	}

	public double TOT_TTC_DV
	{
		get
		{
			return (double) DataRow["TOT_TTC_DV"];
		}
		set
		{
			DataRow["TOT_TTC_DV"]=value;
		}
	}

	public double NET_FB
	{
		get
		{
			return (double) DataRow["NET_FB"];
		}
		set
		{
			DataRow["NET_FB"]=value;
		}
	}

	public double NET_DV
	{
		get
		{
			return (double) DataRow["NET_DV"];
		}
		set
		{
			DataRow["NET_DV"]=value;
		}
	}

	public double ACOMPTE_FB
	{
		get
		{
			return (double) DataRow["ACOMPTE_FB"];
		}
		set
		{
			DataRow["ACOMPTE_FB"]=value;
		}
	}

	public double ACOMPTE_DV
	{
		get
		{
			return (double) DataRow["ACOMPTE_DV"];
		}
		set
		{
			DataRow["ACOMPTE_DV"]=value;
		}
	}

	/// <summary>
	/// Types and amounts are paired by their suffix digit from 1 to 9, as TYP_PAIEMn with
	/// TOT_PAIEMn. Each slot is a separate property, and no indexed access is offered, so code that
	/// loops over the slots must name each one.
	/// </summary>
	public short TYP_PAIEM1
	{
		get
		{
			return (short) DataRow["TYP_PAIEM1"];
		}
		set
		{
			DataRow["TYP_PAIEM1"]=value;
		}
	}

	public double TOT_PAIEM1
	{
		get
		{
			return (double) DataRow["TOT_PAIEM1"];
		}
		set
		{
			DataRow["TOT_PAIEM1"]=value;
		}
	}

	public short TYP_PAIEM2
	{
		get
		{
			return (short) DataRow["TYP_PAIEM2"];
		}
		set
		{
			DataRow["TYP_PAIEM2"]=value;
		}
	}

	public double TOT_PAIEM2
	{
		get
		{
			return (double) DataRow["TOT_PAIEM2"];
		}
		set
		{
			DataRow["TOT_PAIEM2"]=value;
		}
	}

	public short TYP_PAIEM3
	{
		get
		{
			return (short) DataRow["TYP_PAIEM3"];
		}
		set
		{
			DataRow["TYP_PAIEM3"]=value;
		}
	}

	public double TOT_PAIEM3
	{
		get
		{
			return (double) DataRow["TOT_PAIEM3"];
		}
		set
		{
			DataRow["TOT_PAIEM3"]=value;
		}
	}

	public short TYP_PAIEM4
	{
		get
		{
			return (short) DataRow["TYP_PAIEM4"];
		}
		set
		{
			DataRow["TYP_PAIEM4"]=value;
		}
	}

	public double TOT_PAIEM4
	{
		get
		{
			return (double) DataRow["TOT_PAIEM4"];
		}
		set
		{
			DataRow["TOT_PAIEM4"]=value;
		}
	}

	public short TYP_PAIEM5
	{
		get
		{
			return (short) DataRow["TYP_PAIEM5"];
		}
		set
		{
			DataRow["TYP_PAIEM5"]=value;
		}
	}

	public double TOT_PAIEM5
	{
		get
		{
			return (double) DataRow["TOT_PAIEM5"];
		}
		set
		{
			DataRow["TOT_PAIEM5"]=value;
		}
	}

	public short TYP_PAIEM6
	{
		get
		{
			return (short) DataRow["TYP_PAIEM6"];
		}
		set
		{
			DataRow["TYP_PAIEM6"]=value;
		}
	}

	public double TOT_PAIEM6
	{
		get
		{
			return (double) DataRow["TOT_PAIEM6"];
		}
		set
		{
			DataRow["TOT_PAIEM6"]=value;
		}
	}

	public short TYP_PAIEM7
	{
		get
		{
			return (short) DataRow["TYP_PAIEM7"];
		}
		set
		{
			DataRow["TYP_PAIEM7"]=value;
		}
	}

	public double TOT_PAIEM7
	{
		get
		{
			return (double) DataRow["TOT_PAIEM7"];
		}
		set
		{
			DataRow["TOT_PAIEM7"]=value;
		}
	}

	public short TYP_PAIEM8
	{
		get
		{
			return (short) DataRow["TYP_PAIEM8"];
		}
		set
		{
			DataRow["TYP_PAIEM8"]=value;
		}
	}

	public double TOT_PAIEM8
	{
		get
		{
			return (double) DataRow["TOT_PAIEM8"];
		}
		set
		{
			DataRow["TOT_PAIEM8"]=value;
		}
	}

	public short TYP_PAIEM9
	{
		get
		{
			return (short) DataRow["TYP_PAIEM9"];
		}
		set
		{
			DataRow["TYP_PAIEM9"]=value;
		}
	}

	public double TOT_PAIEM9
	{
		get
		{
			return (double) DataRow["TOT_PAIEM9"];
		}
		set
		{
			DataRow["TOT_PAIEM9"]=value;
		}
	}

	/// <summary>
	/// An independent double column. Nothing here ties it to the TOT_PAIEM amounts.
	/// </summary>
	public double RENDU
	{
		get
		{
			return (double) DataRow["RENDU"];
		}
		set
		{
			DataRow["RENDU"]=value;
		}
	}

	public string ID_DEPOT
	{
		get
		{
			return (string) DataRow["ID_DEPOT"];
		}
		set
		{
			DataRow["ID_DEPOT"]=value;
		}
	}

	public string REFERENCE
	{
		get
		{
			return (string) DataRow["REFERENCE"];
		}
		set
		{
			DataRow["REFERENCE"]=value;
		}
	}

	public string DO_REF
	{
		get
		{
			return (string) DataRow["DO_REF"];
		}
		set
		{
			DataRow["DO_REF"]=value;
		}
	}

	public string DO_COORD04
	{
		get
		{
			return (string) DataRow["DO_COORD04"];
		}
		set
		{
			DataRow["DO_COORD04"]=value;
		}
	}

	public DateTime DO_DATLIVR
	{
		get
		{
			return (DateTime) DataRow["DO_DATLIVR"];
		}
		set
		{
			DataRow["DO_DATLIVR"]=value;
		}
	}

	public bool SERIE
	{
		get
		{
			return (bool) DataRow["SERIE"];
		}
		set
		{
			DataRow["SERIE"]=value;
		}
	}

	/// <summary>
	/// Returns the stored count as a short only. These accessors do not apply it to any amount, so
	/// rounding with it is up to callers.
	/// </summary>
	public short N_DEC
	{
		get
		{
			return (short) DataRow["N_DEC"];
		}
		set
		{
			DataRow["N_DEC"]=value;
		}
	}

	/// <summary>
	/// N_LIGNES and N_LIGNES2 are int columns that these accessors never recompute. They stay
	/// correct only if whoever edits the row updates them as well.
	/// </summary>
	public int N_LIGNES
	{
		get
		{
			return (int) DataRow["N_LIGNES"];
		}
		set
		{
			DataRow["N_LIGNES"]=value;
		}
	}

	public int N_LIGNES2
	{
		get
		{
			return (int) DataRow["N_LIGNES2"];
		}
		set
		{
			DataRow["N_LIGNES2"]=value;
		}
	}

	public bool CENTRALISE
	{
		get
		{
			return (bool) DataRow["CENTRALISE"];
		}
		set
		{
			DataRow["CENTRALISE"]=value;
		}
	}

	public string PIECE_LIEE
	{
		get
		{
			return (string) DataRow["PIECE_LIEE"];
		}
		set
		{
			DataRow["PIECE_LIEE"]=value;
		}
	}

	public string PIECE_LIE2
	{
		get
		{
			return (string) DataRow["PIECE_LIE2"];
		}
		set
		{
			DataRow["PIECE_LIE2"]=value;
		}
	}

	public short NIVEAU_BO
	{
		get
		{
			return (short) DataRow["NIVEAU_BO"];
		}
		set
		{
			DataRow["NIVEAU_BO"]=value;
		}
	}

	public short MAESTRIA
	{
		get
		{
			return (short) DataRow["MAESTRIA"];
		}
		set
		{
			DataRow["MAESTRIA"]=value;
		}
	}

	public short CUBIC
	{
		get
		{
			return (short) DataRow["CUBIC"];
		}
		set
		{
			DataRow["CUBIC"]=value;
		}
	}

	public string ID_USER
	{
		get
		{
			return (string) DataRow["ID_USER"];
		}
		set
		{
			DataRow["ID_USER"]=value;
		}
	}

	public string ID_REP
	{
		get
		{
			return (string) DataRow["ID_REP"];
		}
		set
		{
			DataRow["ID_REP"]=value;
		}
	}

	public short CONDIT
	{
		get
		{
			return (short) DataRow["CONDIT"];
		}
		set
		{
			DataRow["CONDIT"]=value;
		}
	}

	/// <summary>
	/// The TAUX_TVA, BASE_TVA, TOT_TVA and TOT_EUR groups each run from 1 to 9 and line up by their
	/// trailing digit. Nothing here checks that a total matches its base and rate, so the values
	/// are only as consistent as the code that writes them.
	/// </summary>
	public double TAUX_TVA_1
	{
		get
		{
			return (double) DataRow["TAUX_TVA_1"];
		}
		set
		{
			DataRow["TAUX_TVA_1"]=value;
		}
	}

	public double TAUX_TVA_2
	{
		get
		{
			return (double) DataRow["TAUX_TVA_2"];
		}
		set
		{
			DataRow["TAUX_TVA_2"]=value;
		}
	}

	public double TAUX_TVA_3
	{
		get
		{
			return (double) DataRow["TAUX_TVA_3"];
		}
		set
		{
			DataRow["TAUX_TVA_3"]=value;
		}
	}

	public double TAUX_TVA_4
	{
		get
		{
			return (double) DataRow["TAUX_TVA_4"];
		}
		set
		{
			DataRow["TAUX_TVA_4"]=value;
		}
	}

	public double TAUX_TVA_5
	{
		get
		{
			return (double) DataRow["TAUX_TVA_5"];
		}
		set
		{
			DataRow["TAUX_TVA_5"]=value;
		}
	}

	public double TAUX_TVA_6
	{
		get
		{
			return (double) DataRow["TAUX_TVA_6"];
		}
		set
		{
			DataRow["TAUX_TVA_6"]=value;
		}
	}

	public double TAUX_TVA_7
	{
		get
		{
			return (double) DataRow["TAUX_TVA_7"];
		}
		set
		{
			DataRow["TAUX_TVA_7"]=value;
		}
	}

	public double TAUX_TVA_8
	{
		get
		{
			return (double) DataRow["TAUX_TVA_8"];
		}
		set
		{
			DataRow["TAUX_TVA_8"]=value;
		}
	}

	public double TAUX_TVA_9
	{
		get
		{
			return (double) DataRow["TAUX_TVA_9"];
		}
		set
		{
			DataRow["TAUX_TVA_9"]=value;
		}
	}

	public double BASE_TVA_1
	{
		get
		{
			return (double) DataRow["BASE_TVA_1"];
		}
		set
		{
			DataRow["BASE_TVA_1"]=value;
		}
	}

	public double BASE_TVA_2
	{
		get
		{
			return (double) DataRow["BASE_TVA_2"];
		}
		set
		{
			DataRow["BASE_TVA_2"]=value;
		}
	}

	public double BASE_TVA_3
	{
		get
		{
			return (double) DataRow["BASE_TVA_3"];
		}
		set
		{
			DataRow["BASE_TVA_3"]=value;
		}
	}

	public double BASE_TVA_4
	{
		get
		{
			return (double) DataRow["BASE_TVA_4"];
		}
		set
		{
			DataRow["BASE_TVA_4"]=value;
		}
	}

	public double BASE_TVA_5
	{
		get
		{
			return (double) DataRow["BASE_TVA_5"];
		}
		set
		{
			DataRow["BASE_TVA_5"]=value;
		}
	}

	public double BASE_TVA_6
	{
		get
		{
			return (double) DataRow["BASE_TVA_6"];
		}
		set
		{
			DataRow["BASE_TVA_6"]=value;
		}
	}

	public double BASE_TVA_7
	{
		get
		{
			return (double) DataRow["BASE_TVA_7"];
		}
		set
		{
			DataRow["BASE_TVA_7"]=value;
		}
	}

	public double BASE_TVA_8
	{
		get
		{
			return (double) DataRow["BASE_TVA_8"];
		}
		set
		{
			DataRow["BASE_TVA_8"]=value;
		}
	}

	public double BASE_TVA_9
	{
		get
		{
			return (double) DataRow["BASE_TVA_9"];
		}
		set
		{
			DataRow["BASE_TVA_9"]=value;
		}
	}

	public double TOT_TVA_1
	{
		get
		{
			return (double) DataRow["TOT_TVA_1"];
		}
		set
		{
			DataRow["TOT_TVA_1"]=value;
		}
	}

	public double TOT_TVA_2
	{
		get
		{
			return (double) DataRow["TOT_TVA_2"];
		}
		set
		{
			DataRow["TOT_TVA_2"]=value;
		}
	}

	public double TOT_TVA_3
	{
		get
		{
			return (double) DataRow["TOT_TVA_3"];
		}
		set
		{
			DataRow["TOT_TVA_3"]=value;
		}
	}

	public double TOT_TVA_4
	{
		get
		{
			return (double) DataRow["TOT_TVA_4"];
		}
		set
		{
			DataRow["TOT_TVA_4"]=value;
		}
	}

	public double TOT_TVA_5
	{
		get
		{
			return (double) DataRow["TOT_TVA_5"];
		}
		set
		{
			DataRow["TOT_TVA_5"]=value;
		}
	}

	public double TOT_TVA_6
	{
		get
		{
			return (double) DataRow["TOT_TVA_6"];
		}
		set
		{
			DataRow["TOT_TVA_6"]=value;
		}
	}

	public double TOT_TVA_7
	{
		get
		{
			return (double) DataRow["TOT_TVA_7"];
		}
		set
		{
			DataRow["TOT_TVA_7"]=value;
		}
	}

	public double TOT_TVA_8
	{
		get
		{
			return (double) DataRow["TOT_TVA_8"];
		}
		set
		{
			DataRow["TOT_TVA_8"]=value;
		}
	}

	public double TOT_TVA_9
	{
		get
		{
			return (double) DataRow["TOT_TVA_9"];
		}
		set
		{
			DataRow["TOT_TVA_9"]=value;
		}
	}

	public double TOT_EUR1
	{
		get
		{
			return (double) DataRow["TOT_EUR1"];
		}
		set
		{
			DataRow["TOT_EUR1"]=value;
		}
	}

	public double TOT_EUR2
	{
		get
		{
			return (double) DataRow["TOT_EUR2"];
		}
		set
		{
			DataRow["TOT_EUR2"]=value;
		}
	}

	public double TOT_EUR3
	{
		get
		{
			return (double) DataRow["TOT_EUR3"];
		}
		set
		{
			DataRow["TOT_EUR3"]=value;
		}
	}

	public double TOT_EUR4
	{
		get
		{
			return (double) DataRow["TOT_EUR4"];
		}
		set
		{
			DataRow["TOT_EUR4"]=value;
		}
	}

	public double TOT_EUR5
	{
		get
		{
			return (double) DataRow["TOT_EUR5"];
		}
		set
		{
			DataRow["TOT_EUR5"]=value;
		}
	}

	public double TOT_EUR6
	{
		get
		{
			return (double) DataRow["TOT_EUR6"];
		}
		set
		{
			DataRow["TOT_EUR6"]=value;
		}
	}

	public double TOT_EUR7
	{
		get
		{
			return (double) DataRow["TOT_EUR7"];
		}
		set
		{
			DataRow["TOT_EUR7"]=value;
		}
	}

	public double TOT_EUR8
	{
		get
		{
			return (double) DataRow["TOT_EUR8"];
		}
		set
		{
			DataRow["TOT_EUR8"]=value;
		}
	}

	public double TOT_EUR9
	{
		get
		{
			return (double) DataRow["TOT_EUR9"];
		}
		set
		{
			DataRow["TOT_EUR9"]=value;
		}
	}

	public short N_LIEES
	{
		get
		{
			return (short) DataRow["N_LIEES"];
		}
		set
		{
			DataRow["N_LIEES"]=value;
		}
	}

	public short N_DEC_PU
	{
		get
		{
			return (short) DataRow["N_DEC_PU"];
		}
		set
		{
			DataRow["N_DEC_PU"]=value;
		}
	}

	public double TOT_Q
	{
		get
		{
			return (double) DataRow["TOT_Q"];
		}
		set
		{
			DataRow["TOT_Q"]=value;
		}
	}

	public bool IMPRIME
	{
		get
		{
			return (bool) DataRow["IMPRIME"];
		}
		set
		{
			DataRow["IMPRIME"]=value;
		}
	}

	public bool BLOQUE
	{
		get
		{
			return (bool) DataRow["BLOQUE"];
		}
		set
		{
			DataRow["BLOQUE"]=value;
		}
	}

	/// <summary>
	/// Like the other string properties, these text columns are returned unchanged, with no
	/// trimming or length check. A value longer than the column's MaxLength is rejected by the
	/// DataRow on set.
	/// </summary>
	public string NOTE1
	{
		get
		{
			return (string) DataRow["NOTE1"];
		}
		set
		{
			DataRow["NOTE1"]=value;
		}
	}

	public string VCS
	{
		get
		{
			return (string) DataRow["VCS"];
		}
		set
		{
			DataRow["VCS"]=value;
		}
	}

	public string LIV_NOM
	{
		get
		{
			return (string) DataRow["LIV_NOM"];
		}
		set
		{
			DataRow["LIV_NOM"]=value;
		}
	}

	public string LIV_AD1
	{
		get
		{
			return (string) DataRow["LIV_AD1"];
		}
		set
		{
			DataRow["LIV_AD1"]=value;
		}
	}

	public string LIV_AD2
	{
		get
		{
			return (string) DataRow["LIV_AD2"];
		}
		set
		{
			DataRow["LIV_AD2"]=value;
		}
	}

	public string LIV_CP
	{
		get
		{
			return (string) DataRow["LIV_CP"];
		}
		set
		{
			DataRow["LIV_CP"]=value;
		}
	}

	public string LIV_VILLE
	{
		get
		{
			return (string) DataRow["LIV_VILLE"];
		}
		set
		{
			DataRow["LIV_VILLE"]=value;
		}
	}

	public string LIV_ISO_PAYS
	{
		get
		{
			return (string) DataRow["LIV_ISO_PAYS"];
		}
		set
		{
			DataRow["LIV_ISO_PAYS"]=value;
		}
	}

	public string LIV_PAYS
	{
		get
		{
			return (string) DataRow["LIV_PAYS"];
		}
		set
		{
			DataRow["LIV_PAYS"]=value;
		}
	}

	public string LIV_NOTES
	{
		get
		{
			return (string) DataRow["LIV_NOTES"];
		}
		set
		{
			DataRow["LIV_NOTES"]=value;
		}
	}

	/// <summary>
	/// Unlike PIECE, this getter unboxes Int64 directly without Convert, so the column must hold a
	/// boxed long. An Int32 value throws here even though PIECE would accept it.
	/// </summary>
	public Int64 PIECE_WEB
	{
		get
		{
			return (Int64) DataRow["PIECE_WEB"];
		}
		set
		{
			DataRow["PIECE_WEB"]=value;
		}
	}

	public DateTime DATE_WEB
	{
		get
		{
			return (DateTime) DataRow["DATE_WEB"];
		}
		set
		{
			DataRow["DATE_WEB"]=value;
		}
	}

	public bool WEB_PAID
	{
		get
		{
			return (bool) DataRow["WEB_PAID"];
		}
		set
		{
			DataRow["WEB_PAID"]=value;
		}
	}

	public string WEB_CLIENTIP
	{
		get
		{
			return (string) DataRow["WEB_CLIENTIP"];
		}
		set
		{
			DataRow["WEB_CLIENTIP"]=value;
		}
	}

	public string SMART_TAG
	{
		get
		{
			return (string) DataRow["SMART_TAG"];
		}
		set
		{
			DataRow["SMART_TAG"]=value;
		}
	}

	public string BPOST_TRACK
	{
		get
		{
			return (string) DataRow["BPOST_TRACK"];
		}
		set
		{
			DataRow["BPOST_TRACK"]=value;
		}
	}

	public string ENFANT
	{
		get
		{
			return (string) DataRow["ENFANT"];
		}
		set
		{
			DataRow["ENFANT"]=value;
		}
	}

	public DateTime NAISSANCE
	{
		get
		{
			return (DateTime) DataRow["NAISSANCE"];
		}
		set
		{
			DataRow["NAISSANCE"]=value;
		}
	}

	/// <summary>
	/// The (byte) unbox needs a Byte column exactly, and any wider integer type throws
	/// InvalidCastException.
	/// </summary>
	public byte NIV_CART
	{
		get
		{
			return (byte) DataRow["NIV_CART"];
		}
		set
		{
			DataRow["NIV_CART"]=value;
		}
	}

	public string LISTE_NAISSANCE_ID
	{
		get
		{
			return (string) DataRow["LISTE_NAISSANCE_ID"];
		}
		set
		{
			DataRow["LISTE_NAISSANCE_ID"]=value;
		}
	}

	public string NOM_OFFRANT
	{
		get
		{
			return (string) DataRow["NOM_OFFRANT"];
		}
		set
		{
			DataRow["NOM_OFFRANT"]=value;
		}
	}

	public string EMAIL_OFFRANT
	{
		get
		{
			return (string) DataRow["EMAIL_OFFRANT"];
		}
		set
		{
			DataRow["EMAIL_OFFRANT"]=value;
		}
	}

	public bool LISTE_NOTE
	{
		get
		{
			return (bool) DataRow["LISTE_NOTE"];
		}
		set
		{
			DataRow["LISTE_NOTE"]=value;
		}
	}

	public string LISTE_NOTE_TEXTE
	{
		get
		{
			return (string) DataRow["LISTE_NOTE_TEXTE"];
		}
		set
		{
			DataRow["LISTE_NOTE_TEXTE"]=value;
		}
	}

	public string ID_CLI_LIV
	{
		get
		{
			return (string) DataRow["ID_CLI_LIV"];
		}
		set
		{
			DataRow["ID_CLI_LIV"]=value;
		}
	}

	public bool NEED_BILL
	{
		get
		{
			return (bool) DataRow["NEED_BILL"];
		}
		set
		{
			DataRow["NEED_BILL"]=value;
		}
	}

	public bool NOTIF_SENT
	{
		get
		{
			return (bool) DataRow["NOTIF_SENT"];
		}
		set
		{
			DataRow["NOTIF_SENT"]=value;
		}
	}

	/// <summary>
	/// The text is stored and returned as a raw string. Nothing here parses it or checks its
	/// format, so any parsing happens wherever it is used.
	/// </summary>
	public string MONDIALRELAY_JSON
	{
		get
		{
			return (string) DataRow["MONDIALRELAY_JSON"];
		}
		set
		{
			DataRow["MONDIALRELAY_JSON"]=value;
		}
	}

	public string MONDIALRELAY_ETIQ
	{
		get
		{
			return (string) DataRow["MONDIALRELAY_ETIQ"];
		}
		set
		{
			DataRow["MONDIALRELAY_ETIQ"]=value;
		}
	}

	public string MONDIALRELAY_EXPED
	{
		get
		{
			return (string) DataRow["MONDIALRELAY_EXPED"];
		}
		set
		{
			DataRow["MONDIALRELAY_EXPED"]=value;
		}
	}

	/// <summary>
	/// An exact Int32 unbox. DBNull throws, so a row without a value in this column cannot be read
	/// through this property.
	/// </summary>
	public int SENDCLOUD_PARCEL_ID
	{
		get
		{
			return (int) DataRow["SENDCLOUD_PARCEL_ID"];
		}
		set
		{
			DataRow["SENDCLOUD_PARCEL_ID"]=value;
		}
	}

	public string MOSS_CTRY
	{
		get
		{
			return (string) DataRow["MOSS_CTRY"];
		}
		set
		{
			DataRow["MOSS_CTRY"]=value;
		}
	}

	/// <summary>
	/// The last of the plain string columns, read and written like the others. A NULL throws on
	/// get, and the indexer checks the length on set.
	/// </summary>
	public string MULTISITESSUFFIX
	{
		get
		{
			return (string) DataRow["MULTISITESSUFFIX"];
		}
		set
		{
			DataRow["MULTISITESSUFFIX"]=value;
		}
	}
}}
