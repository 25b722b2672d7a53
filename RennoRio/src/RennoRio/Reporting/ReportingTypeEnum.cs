/*
 * Lists four reporting types numbered from 1, so a default-initialised value (0) matches none of
 * them.
 */
using System.Data.SqlClient;
using System.IO;
using System.Windows;
using Mercator;
using MercatorApi;
using RennoRio.Engine.Gescom.Tools;
using RennoRio;
using RennoRio.Engine.Gescom;
using System.Windows.Controls;

namespace RennoRio.Reporting
{
    /// <summary>
    /// Reporting type enum
    /// </summary>
    public enum ReportingTypeEnum
    {
        Document = 1,
        File = 2,
        Map = 3,
        Window = 4
    }

}
