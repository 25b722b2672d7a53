/*
 * Builds an audit record of an operation, endpoint and payload, then posts the record itself to a
 * web service. A caller sets fields such as LicenceId, Operation, EndPoint and PayLoad, may pass
 * the raw reply through SetResponse, then calls Send or SendAsync. Both send paths first stamp a
 * fresh Guid, a hash derived from it and the current user's identity from Globals, then refuse to
 * post without a LicenceId. Instances created in one application domain start with the same
 * session id.
 */
using ApplicationException = System.ApplicationException;
using Exception = System.Exception;
using Guid = System.Guid;
using OperationCanceledException = System.OperationCanceledException;
using String = System.String;
using Task = System.Threading.Tasks.Task;
using TaskAwaitable = System.Runtime.CompilerServices.TaskAwaiter;

using System;
using System.Threading.Tasks;
using System.Diagnostics;

namespace RennoRio.Forms.Accounting.AccountingMinFinBe
{
    public class AuditDescriptor
    {
        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }
        
        /// <summary>
        /// Backing fields are hidden from the debugger so each value appears once, under its
        /// property.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        Guid guid;
        
        public Guid SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        Guid sessionId;
        /// <summary>
        /// Set once by the static constructor and copied into each new instance's sessionId.
        /// </summary>
        static Guid currentSessionId;
        
        public String LicenceId
        {
            get { return licenceId; }
            set { licenceId = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String licenceId;
        
        public String UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String userName;
        
        public String UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String userId;
        
        public String UserIdApiMinFinBe
        {
            get { return userIdApiMinFinBe; }
            set { userIdApiMinFinBe = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String userIdApiMinFinBe;
        
        public String CompanyNo
        {
            get { return companyNo; }
            set { companyNo = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String companyNo;
        
        public String Operation
        {
            get { return operation; }
            set { operation = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String operation;
        
        public String EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String endPoint;
        
        public String PayLoad
        {
            get { return payLoad; }
            set { payLoad = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String payLoad;
        
        public String Response
        {
            get { return responseText; }
            set { responseText = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String responseText;
        
        public Boolean Debug
        {
            get { return debug; }
            set { debug = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        Boolean debug;
        
        public String Hash
        {
            get { return hash; }
            set { hash = value; }
        }
        
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        String hash;
        
        
        
        /// <summary>
        /// Overwrites these fields on every call, so a descriptor sent twice gets a new Guid and
        /// Hash each time. The hash covers the new Guid's text wrapped in fixed markers, with its
        /// first 9 characters dropped.
        /// </summary>
        void FillUserInfo()
        {
            Guid = Guid.NewGuid();
            Hash = MercatorApi.Api.Xsha256("/*" + Guid.ToString() + "#&", System.Text.Encoding.UTF8).Substring( 9 );
            UserName = Globals.CurrentUser["nom"].ToString();
            UserId = Globals.UserId;
            UserIdApiMinFinBe = Globals.UserIdApiMinFinBe;
        }
        /// <summary>
        /// The LicenceId check runs after FillUserInfo, so the fresh Guid, Hash and user fields are
        /// already set when the ApplicationException is thrown.
        /// </summary>
        internal void Send()
        {
            FillUserInfo();
            
            if ( LicenceId == null )
                throw new ApplicationException( "LicenceId is null in SendAsync" );
            
            // Passes this descriptor as the data for the call and blocks until the service
            // replies.
            String response = MercatorController.xFunctions.xCallWebServiceSync<String>( "https://restapi.sample.example/api/MinFinApiAudit", this );
        }
        
        /// <summary>
        /// Same steps as Send, but the call is awaited instead of blocking the caller's thread.
        /// </summary>
        internal async Task SendAsync()
        {
            FillUserInfo();
            
            if ( LicenceId == null )
                throw new ApplicationException( "LicenceId is null in SendAsync" );
            
            String response = await MercatorController.xFunctions.xCallWebService<String>( "https://restapi.sample.example/api/MinFinApiAudit", this );
        }

        /// <summary>
        /// Stores the reply in Response with access, refresh and id token values masked, yet
        /// returns the unmasked json. For {"access_token":"abc","x":1}, StrExtract finds abc
        /// between the start marker and the next quote, and Response becomes
        /// {"access_token":"...","x":1}.
        /// </summary>
        internal String SetResponse( String json )
        {
            Response = json;
            
            String[] keys = new[]{ "access_token", "refresh_token", "id_token" };
            foreach ( String key in keys )
            {
                String token = MercatorApi.Api.StrExtract( json, "\"" + key + "\":\"", "\"" );
                // An empty or blank result is skipped, which also keeps Replace from getting an
                // empty search string, which it rejects.
                if ( !String.IsNullOrWhiteSpace( token ) )
                    Response = Response.Replace( token, "..." );
            }
            
            return json;
        }
        /// <summary>
        /// Each new instance takes the shared session id; the SessionId setter can still override
        /// it.
        /// </summary>
        public AuditDescriptor()
        {
            sessionId = currentSessionId;
        }
        static AuditDescriptor()
        {
            // Runs once per application domain, before the first instance is built.
            currentSessionId = Guid.NewGuid();
        }
    }
}
