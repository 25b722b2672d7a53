/*
 * Declares named delegate types for callbacks that take or return data rows, tables, strings,
 * booleans, an int, a StringBuilder, a SqlCommand or an Smtp, plus one that returns Task<bool>.
 * They only fix signatures, and the behaviour comes from whichever methods are bound to them.
 */
using System.Data;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using MercatorApi;
using IneoSmtp;

namespace RennoRio.Delegates
{
    public delegate DataRow GenericDelegateDataRowNoParam();

    public delegate bool DelegateBoolNoParam();

    public delegate string DelegateStringNoParam();

    public delegate string DelegateStringDataRow(DataRow dr);

    public delegate void DelegateVoidDataRow(DataRow dr);

    public delegate void DelegateVoidDataTable(DataTable dt);

    /// <summary>
    /// Callers may omit isError; the declared default, false, is supplied at the call site.
    /// </summary>
    public delegate void GenericDelegateVoid1StringIsError(string s, bool isError = false);

    public delegate void GenericDelegateVoid1String(string s);

    public delegate void GenericDelegateVoid1StringBuilder(StringBuilder sb);

    public delegate void GenericDelegateVoid2Booleans(bool b1, bool b2);

    public delegate void GenericDelegateVoidNoParam();

    public delegate void GenericDelegateVoid1Int(int i);

    public delegate string GenericDelegateString1String(string s);

    public delegate void GenericDelegateVoidSqlCommand(SqlCommand cmd);

    public delegate Smtp DelegateStmpNoParam();

    public delegate Task<bool> DelegateBoolNoParamAsync();

}
