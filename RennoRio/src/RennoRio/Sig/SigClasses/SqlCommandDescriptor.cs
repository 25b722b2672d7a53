/*
 * Bundles a SQL statement with its parameter list; the constructor keeps the list reference it is
 * given rather than a copy.
 */
using System.Collections.Generic;
using MercatorApi;

namespace RennoRio.Sig.SigClasses
{
    internal class SqlCommandDescriptor
    {
        internal string Sql;
        internal List<MercatorSqlParam> Params;

        public SqlCommandDescriptor(string sql, List<MercatorSqlParam> sqlParams)
        {
            Sql = sql;
            Params = sqlParams;
        }
    }
}
