/*
 * Pairs an SQL text with its list of MercatorSqlParam values so both travel together as one
 * object.
 */
using System.Collections.Generic;
using MercatorApi;

namespace Dialogs2
{
    internal class SqlQuery2
    {
        internal string Sql;
        internal List<MercatorSqlParam> Parameters;

        public SqlQuery2(string sql, List<MercatorSqlParam> parameters)
        {
            this.Sql = sql;
            this.Parameters = parameters;
        }
    }
}
