using System.Collections.Generic;
using TorlevikApi;

namespace Dialogs2
{
    /// <summary>
    /// Keeps the SQL text together with its parameter list.
    /// </summary>
    internal class SqlQuery2
    {
        internal string Sql;
        internal List<TorlevikSqlParam> Parameters;

        public SqlQuery2(string sql, List<TorlevikSqlParam> parameters)
        {
            this.Sql = sql;
            this.Parameters = parameters;
        }
    }
}
