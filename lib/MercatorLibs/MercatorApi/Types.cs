using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;

namespace MercatorApi
{
    /// <summary>Languages of the texts; the names are the suffixes of the language columns (LIB_F, LIB_N, ...).</summary>
    public enum ApiLangues { F, N, E, D, S, I, P, C, Albanais, Kosovar, Suisse, RU, International, none }

    /// <summary>Stock texts of Iif_langue.</summary>
    public enum IifLangueEnum { IdNotFound = 16, ProcessingSuccessfulRestart = 17, SessionLocked = 18 }

    /// <summary>Direction of a parameter (the values of ParameterDirection).</summary>
    public enum EnumDirection { Input = 1 }

    /// <summary>A named parameter for the SQL helpers: pSql, the parameter with its value, type and size.</summary>
    public class MercatorSqlParam
    {
        /// <summary>Parameter of the lot lines' key.</summary>
        public const string LCK_IDLOT = "@LCK_IDLOT";

        public MercatorSqlParam(string sqlName, object obj)
        {
            pSql = new SqlParameter(sqlName.StartsWith("@") ? sqlName : "@" + sqlName, obj is Enum ? obj.ToString() : obj ?? DBNull.Value);
        }

        public MercatorSqlParam(string sqlName, object obj, SqlDbType type) : this(sqlName, obj)
        {
            pSql.SqlDbType = type;
        }

        public MercatorSqlParam(string sqlName, object obj, SqlDbType type, int len) : this(sqlName, obj, type)
        {
            pSql.Size = len;
        }

        public MercatorSqlParam(string sqlName, EnumDirection direction, object obj, SqlDbType type) : this(sqlName, obj, type)
        {
            pSql.Direction = (ParameterDirection)direction;
        }

        public SqlParameter pSql { get; }
    }

    /// <summary>Outcome of ZselectDirectAsync: the first value, or Error.</summary>
    public class RetZselectDirectAsync
    {
        public object Result { get; set; }
        public string Error { get; set; }
    }

    /// <summary>Declarations generated for a table: ScriptBegin, and each column's C# type by name.</summary>
    public class DataTableToScriptRet
    {
        public string ScriptBegin { get; set; }
        public IDictionary<string, string> Dictionnary { get; set; }
    }

    /// <summary>A saved window placement.</summary>
    public class RetPrefUserOpen
    {
        public Point location;
        public Size size;
    }

    /// <summary>Names of SQL parameters (without the @).</summary>
    public static class SqlParams
    {
        public const string Dat_Debut = "Dat_Debut";
        public const string Dat_Fin = "Dat_Fin";
        public const string Codlangue = "Codlangue";
        public const string DecimalesDev = "DecimalesDev";
        public const string Ref_Affaire = "Ref_Affaire";
    }

    /// <summary>Names of tables, schemas and columns used in SQL text.</summary>
    public static class SqlTables
    {
        public static class Registre
        {
            public const string COD_START = "COD_START";
            public const string COD_STATE = "COD_STATE";
            public const string DAT_MATRIX = "DAT_MATRIX";
            public const string ID_REGISTRE = "ID_REGISTRE";
            public const string NUM_COMMANDE = "NUM_COMMANDE";
            public const string REF_AFFAIR = "REF_AFFAIR";
            public const string TYPE_MODULE = "TYPE_MODULE";
        }
        public static class Controls { public const string COD_TYPE = "COD_TYPE"; }
        public static class DocumentsBlobs { public const string GUID_FILE = "GUID_FILE"; }
        public static class Facility { public const string FACTURES = "FACTURES"; }
        public static class Mods
        {
            public const string MOD_PROJECTS = "MOD_PROJECTS";
            public const string MOD_CESA_PLUS = "MOD_CESA_PLUS";
            public const string MOD_TORLEVIK_COMPTA = "MOD_TORLEVIK_COMPTA";
        }
        public static class Params_Users { public const string INTITULE = "INTITULE"; }
        public static class Procedures { public const string LAB_STATE = "LAB_STATE"; }
        public static class SavedObjs { public const string CHOMA = "CHOMA"; }
        public static class Schemas
        {
            public const string TIMEEG = "TIMEEG";
            public const string TORLEVIK_GMAO = "TORLEVIK_GMAO";
        }
        public static class UserGroup { public const string ADMINISTRATEUR = "ADMINISTRATEUR"; }
        public static class UserOptions
        {
            public const string DATE_1 = "DATE_1";
            public const string PROJECTS_INTERRO_SAVE_OPTIONS = "PROJECTS_INTERRO_SAVE_OPTIONS";
        }
        public static class UsersWithCabc
        {
            public const string C = "C";
            public const string E_MAIL = "E_MAIL";
            public const string M_INTERCAF = "M_INTERCAF";
            public const string M_INTERCAPROJ = "M_INTERCAPROJ";
            public const string M_INTERCASERV = "M_INTERCASERV";
        }
    }

    /// <summary>Column names of the documents' tables.</summary>
    public static class DataBase
    {
        public static class LIGNES_Names
        {
            public const string ACC = "ACC";
            public const string AMOUNT1 = "AMOUNT1";
            public const string AMOUNT2 = "AMOUNT2";
            public const string AMOUNT3 = "AMOUNT3";
            public const string DAMOUNT = "DAMOUNT";
            public const string IDEV = "IDEV";
            public const string NAMEA = "NAMEA";
            public const string TAXIND = "TAXIND";
            public const string TBASE = "TBASE";
            public const string TVACODE = "TVACODE";
            public const string TYPE = "TYPE";
            public const string XAXIS = "XAXIS";
            public const string XHISTID = "XHISTID";
            public const string XLET = "XLET";
            public const string XTXRATE = "XTXRATE";
            public const string XTXRATE2 = "XTXRATE2";
        }
        public static class PIEDS_Names
        {
            public const string BOOK = "BOOK";
            public const string BOOKNUM = "BOOKNUM";
            public const string DSECT = "DSECT";
        }
        public static class F_DOCENTETE
        {
            public const string DO_Depot = "DO_Depot";
            public const string DO_Parity = "DO_Parity";
            public const string DO_TotalHT = "DO_TotalHT";
            public const string DO_Type = "DO_Type";
        }
        public static class F_DOCLIGNE
        {
            public const string DL_Depot = "DL_Depot";
            public const string DL_Parity = "DL_Parity";
        }
        public static class AdbEnums
        {
            public enum Tables { Rates }
        }
        public static class AdbStructure
        {
            public static string TableName(AdbEnums.Tables table) => table.ToString().ToUpperInvariant();
        }
    }
}
