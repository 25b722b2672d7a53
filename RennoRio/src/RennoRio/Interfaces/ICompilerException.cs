/*
 * Exposes a read-only error message together with the source code it relates to.
 */
using Mercator;
using PelnoVik;
using MercatorApi;
using System.Collections.Concurrent;
using System.Windows;
using Microsoft.Data.SqlClient;
using RennoRio.Interfaces;
using System.Net.Http;

namespace RennoRio.Interfaces
{
    public interface ICompilerException
    {
        string Message { get; }
        string SourceCode { get; }
    }

}
