/*
 * Declares hook interfaces that each receive an object together with an opaque context argument.
 * The void methods return nothing, so any change has to be made on the SqlCommand,
 * MercatorSqlCommand or XmlDocument that is passed in. StringUpdate instead returns the resulting
 * string.
 */
using MercatorApi;
using System;
using System.ServiceModel;
using System.Xml;
using Microsoft.Data.SqlClient;

namespace RennoRio.ICustomizers
{
    public interface IMercatorSqlCommandUpdaterWithContextInfo
    {
        void MercatorSqlCommandUpdateWithContextInfo(MercatorSqlCommand mercatorSqlCommandToModify, Object contextInfo);
    }

    public interface ISqlCommandUpdaterWithContextInfo
    {
        void SqlCommandUpdateWithContextInfo(SqlCommand sqlCommandToModify, Object contextInfo);
    }

    public interface IMercatorSqlCommandUpdater
    {
        void MercatorSqlCommandUpdate(MercatorSqlCommand mercatorSqlCommandToModify, Object notUsed);
    }

    public interface IStringUpdaterWithContextInfo
    {
        string StringUpdate(string StringToModify, Object contextInfo);
    }

    public interface IXmlDocumentUpdaterWithContextInfo
    {
        void XmlDocumentUpdateWithContextInfo(XmlDocument xmlDocument, Object contextInfo);
    }
 }
