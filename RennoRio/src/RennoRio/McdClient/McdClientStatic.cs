/*
 * Holds static state shared by every instance of this partial class: a string-keyed table of long
 * counts and four handler fields typed for before and after export and import.
 */
using System.Collections.Generic;

namespace RennoRio.McdClient
{
    public partial class McdClientStatic
    {
        /// <summary>
        /// Starts null, and since it is static, one table serves the whole process.
        /// </summary>
        private static Dictionary<string, long> ItemCounts;

        private static McdClientStatic.BeforeExportEventHandler beforeExport;

        private static McdClientStatic.AfterExportEventHandler afterExport;

        private static McdClientStatic.BeforeImportEventHandler beforeImport;

        private static McdClientStatic.AfterImportEventHandler afterImport;

        public McdClientStatic()
        {
        }
    }
}
