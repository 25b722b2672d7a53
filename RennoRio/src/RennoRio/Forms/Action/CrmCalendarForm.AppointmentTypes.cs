/*
 * Nested types for a CRM calendar form. CrmAppointment extends the scheduler's appointment with
 * CRM identifiers and a link to its owning form. It writes its own edits back to the database:
 * moving a start or end time updates the action's date and hour columns, then copies the new times
 * to every appointment in the view with the same AutoId. Changing the owner key runs a delete
 * against the group to-do table. MultipleDaysPosition tells which segment of a multi-day
 * appointment an instance is, so each segment only reports the edge it owns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Action
{
    public partial class CrmCalendarForm : BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
    {
        #region --------------==============================< AddingAppointment >==============================--------------

        /// <summary>
        /// Signature for handlers told that an appointment is being added along with its action
        /// row.
        /// </summary>
        public delegate void AddingAppointmentEventHandler(object sender, AddingAppointmentEventArgs e);

        /// <summary>
        /// Carries the appointment and the action data row; both are set once by the internal
        /// constructor and exposed read-only.
        /// </summary>
        public class AddingAppointmentEventArgs : EventArgs
        {
            private CrmAppointment appointmentValue;
            private DataRow actionRow;
            internal AddingAppointmentEventArgs(CrmAppointment appointment, DataRow drAction)
			{
				appointmentValue = appointment;
				actionRow  = drAction;
			}
			public CrmAppointment Appointment
			{
				get
				{
					return appointmentValue;
				}
			}
			public DataRow DrAction
			{
				get
				{
					return actionRow;
				}
			}
		}

        #endregion

        #region --------------==============================< MultipleDaysPosition >==============================--------------

        /// <summary>
        /// Marks an appointment's place within a span of days: First owns the start time, Last owns
        /// the end time, Between owns neither, and _none owns both.
        /// </summary>
        public enum MultipleDaysPosition
        {
            _none,
            First,
            Last,
            Between
        }

        #endregion

        #region --------------==============================< CrmCalendarForm >==============================--------------

        /// <summary>
        /// Explicit IExternalForm members forward to the form's own Close and Name.
        /// </summary>
        void IExternalForm.Close()
		{
			Close();
		}

		string IExternalForm.Name
		{
			get
			{
				return Name;
			}
			set
			{
				Name = value;
			}
		}

		#endregion

        #region --------------==============================< CrmAppointment >==============================--------------

        public class CrmAppointment : DevComponents.Schedule.Model.Appointment
		{
			internal string IdText;
			internal string ModuleName;
			internal string SignatureId;
			internal string ActemplateId;
			internal string PeriodId;
			internal CrmCalendarForm OwnerForm;
			internal CrmAppointment StartLink;
			internal MultipleDaysPosition DaysPosition;
			internal bool IsFlagged;

			/// <summary>
			/// The form argument is cast to CrmCalendarForm, so passing any other form type throws.
			/// </summary>
			internal CrmAppointment(string id, string module,
									string idSig, string idActempl, string idPeriod,
									Form form)
			{
				IdText = id;
				ModuleName = module;
				SignatureId = idSig;
				ActemplateId = idActempl;
				PeriodId = idPeriod;
				OwnerForm = (CrmCalendarForm) form;
                // read-only calendars
                if (module != "")
                {
                    // Rights are looked up by the first five characters of the module. When the
                    // current user's row has no matching "Calendar.<key>.Create" column, or the
                    // module is empty, Locked keeps its default.
                    string moduleKey = Api.Left(module, 5);
                    if (Globals.CurrentUser.Table.Columns.Contains("Calendar." + moduleKey + ".Create") == true)
                    {
                        Locked = !Convert.ToBoolean(Globals.CurrentUser[ "Calendar." + moduleKey + ".Create" ]);
                    }
                }
			}
			public string Id
			{
				get
				{
					return IdText;
				}
			}
			public string Module
			{
				get
				{
					return ModuleName;
				}
			}
			public string IdSig
			{
				get
				{
					return SignatureId;
				}
			}
			public string IdActempl
			{
				get
				{
					return ActemplateId;
				}
			}
			public string IdPeriod
			{
				get
				{
					return PeriodId;
				}
			}
			public CrmCalendarForm CrmCalendarForm
			{
				get
				{
					return OwnerForm;
				}
			}
			public CrmAppointment StartAppointment
			{
				get
				{
					return StartLink;
				}
			}
			public MultipleDaysPosition MultipleDaysPosition
			{
				get
				{
					return DaysPosition;
				}
			}
			#region Private methods

			protected override void OnPropertyChanged( PropertyChangedEventArgs e )
			{
				base.OnPropertyChanged( e );
				if ( Calendar != null )
				{
					// .StartTime & .EndTime
					if ( e.PropertyName == "StartTime" || e.PropertyName == "EndTime" )
					{
						// Start changes on Between or Last segments, and end changes on Between or
						// First segments, are ignored because those edges belong to another
						// segment.
						if ( e.PropertyName == "StartTime" && ( MultipleDaysPosition == MultipleDaysPosition.Between || MultipleDaysPosition == MultipleDaysPosition.Last ) ) { return; }
						if ( e.PropertyName == "EndTime"   && ( MultipleDaysPosition == MultipleDaysPosition.Between || MultipleDaysPosition == MultipleDaysPosition.First ) ) { return; }
						// The "DATEFIN=@day," fragment is a placeholder replaced below by the date
						// and hour assignments for whichever edge changed. IDCRM is matched
						// against Module and IDACTION against IdSig.
						string sql = "UPDATE E_ACTION SET DATEFIN=@day, WHERE IDCRM=@module AND IDACTION=@id;";
						using ( SqlCommand cmd = new SqlCommand( sql ) )
						{
							string action = null;
							cmd.Parameters.AddWithValue( "@day" , Id    ).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue( "@module"   , Module   ).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue( "@id"  , IdSig ).SqlDbType = SqlDbType.Char;
							if ( e.PropertyName == "StartTime" ) { cmd.Parameters.AddWithValue( "@jour", StartTime.Date ); cmd.Parameters.AddWithValue( "@time", StartTime ); action = @"DATEDEB = @jour, HEUREDEB = @time"; }
							else if ( e.PropertyName == "EndTime"   ) { cmd.Parameters.AddWithValue( "@jour", EndTime.Date ); cmd.Parameters.AddWithValue( "@time", EndTime ); action = @"DATEFIN = @jour, HEUREFIN = @time"; }
							if ( action != null )
							{
								cmd.CommandText = cmd.CommandText.Replace( "DATEFIN=@day," , action );
								Api.SqlExec( Globals.RepDataValue , cmd );
								// Copies the new times to every appointment in the view with the
								// same AutoId, keeping the other day segments of the same action
								// in step. Each model entry is cast to CrmAppointment.
								foreach ( CrmAppointment appointment in CrmCalendarForm.calendarView.CalendarModel.Appointments )
								{
									if ( appointment.AutoId == AutoId )
									{
										appointment.StartTime = StartTime;
										appointment.EndTime = EndTime;
									}
								}
							}
						}
					}
				}
				if ( Calendar != null )
				{
					// .OwnerKey
					if ( e.PropertyName == "OwnerKey" )
					{
						// Rows are matched on Module as IDCRM, IdSig as IDACTION and Id as IDUSER.
						string sql = @"DELETE FROM E_TODOGR WHERE IDCRM=@crm AND IDACTION=@action AND IDUSER=@id;";
						using ( SqlCommand cmd = new SqlCommand( sql ) )
						{
							cmd.Parameters.AddWithValue( "@id",    Id       ).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue( "@crm",  Module   ).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue( "@action", IdSig ).SqlDbType = SqlDbType.Char;
							// The owner is found by its AUTOID in the form's owner table. An empty
							// OwnerKey, or no matching row, falls back to the current user's id.
							DataRow[] drs = string.IsNullOrEmpty( OwnerKey ) ? new DataRow[ 0 ] : CrmCalendarForm.OwnerTable.Select( string.Format( "AUTOID = {0}", OwnerKey ) );
							string user;
							if ( drs.Length == 0 ) { user = Globals.UserIdValue; }
							else { user = drs[ 0 ][ "IDUSER" ].ToString(); }
							cmd.Parameters.AddWithValue( "@todo",  "!EA" + user + "!" ).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue( "@old",    user           ).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue( "@autoid", OwnerKey       ).SqlDbType = SqlDbType.Char;
							bool rc = Api.SqlExec( Globals.RepDataValue , cmd );
						}
					}
				}
			}
			#endregion Private methods
		}

		#endregion
	}
}
