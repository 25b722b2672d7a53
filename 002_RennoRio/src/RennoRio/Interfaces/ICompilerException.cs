using Mercator;
using PelnoVik;
using JASPERDataSource;
using MercatorApi;
using Mercator.BO;
using System.Collections.Concurrent;
using Mercator.Xaml.Engines;
using Mercator.Xaml.Controls;
using System.Windows;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Internal;
using RennoRio.Interfaces;
using System.Net.Http;

namespace RennoRio.Interfaces
{
    /// <summary>
    /// Exposes both the error message and the source code that was compiled.
    /// </summary>
    public interface ICompilerException
    {
        string Message { get; }
        string SourceCode { get; }
    }

}
