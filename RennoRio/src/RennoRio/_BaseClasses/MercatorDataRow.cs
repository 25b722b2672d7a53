using System;
using System.Data;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// Basic Row 
	/// </summary>
	public abstract class MercatorDataRow
	{

		#region Field Declarations

		/// <summary>
		/// Protected Row
		/// </summary>
		protected System.Data.DataRow _dr = null;

		#endregion

		#region Contructor Definition

		/// <summary>
		/// Basic Row 
		/// </summary>
		public MercatorDataRow(System.Data.DataRow dr)

		{
			// The row is stored as given with no null check; a null row fails only later, on the
			// first member access, with a NullReferenceException.
			_dr = dr;

		}
		#endregion

		/// <summary>
		/// Indicates whether there are errors in any of the columns.
		/// </summary>
		public bool HasErrors
		{
			// Every member below forwards straight to the wrapped DataRow, so its state, versions
			// and exceptions are exactly those of ADO.NET with no extra validation.
			get{return _dr.HasErrors;}
		}

		/// <summary>
		/// Gets or sets all of the values for this row through an array.
		/// </summary>
		public object[] ItemArray
		{
			get{return _dr.ItemArray;}
			// The assigned array replaces values column by column in order; a longer array than
			// the column count throws, and a null entry leaves that column's value unchanged.
			set{_dr.ItemArray = value;}
		}

		/// <summary>
		/// Gets the current state of the row considering all of the changes
		/// that have been made since the last time <see cref="AcceptChanges "/> was called.
		/// </summary>
		public System.Data.DataRowState RowState
		{
			get{return _dr.RowState;}
		}

		/// <summary>
		/// Gets the parent storage table.
		/// </summary>
		public System.Data.DataTable Table
		{
			// Null when the wrapped row has been removed from its table; a row that is only
			// deleted keeps its table until changes are accepted.
			get{return _dr.Table;}
		}

        /// <summary>
		/// Gets or sets the data stored in the column specified. 
		/// </summary>
		public object this[System.Data.DataColumn column]
		{
			get{return _dr[column];}

			// Setting a value on a row in an edit opened with BeginEdit keeps the change as
			// Proposed until EndEdit; outside an edit it goes straight into the Current version.
			set{_dr[column] = value;}
		}

        /// <summary>
		/// Gets or sets the data stored in the column specified by index.
		/// </summary>
		public object this[int columnIndex]
		{
			get{return _dr[columnIndex];}

			set{_dr[columnIndex] = value;}
		}

		/// <summary>
		/// Gets or sets the data stored in the column specified by name.
		/// </summary>
		public object this[string columnName]
		{
			get{return _dr[columnName];}

			set{_dr[columnName] = value;}
		}

		/// <summary>
		/// Gets the data stored in the column, specified by index and version.
		/// </summary>
		public object this[System.Data.DataColumn column, System.Data.DataRowVersion version]
		{
			// Asking for a version the row does not have throws; call HasVersion first, for
			// example Original on an Added row or Current on a Deleted row.
			get{return _dr[column, version];}
		}

		/// <summary>
		/// Gets the data stored in the column, specified by column index and version of data.
		/// </summary>
		public object this[int columnIndex, System.Data.DataRowVersion version]
		{
			get{return _dr[columnIndex, version];}
		}

		/// <summary>
		/// Gets the data stored in the column, specified by name and version.
		/// </summary>
		public object this[string columnName, System.Data.DataRowVersion version]
		{
			get{return _dr[columnName, version];}
		}

		/// <summary>
		/// Commits all the changes made to this row since the last time <see cref="AcceptChanges"/> was called.
		/// </summary>
		public void AcceptChanges()
		{
			// For a Deleted row this removes it from its table for good, so the wrapper then
			// refers to a detached row.
			_dr.AcceptChanges();
		}
		
		/// <summary>
		/// Starts an edit operation on a <see cref="MercatorDataRow"/> object.
		/// </summary>
		public void BeginEdit()
		{
			// BeginEdit inside a table's RowChanging event throws InRowChangingEventException.
			_dr.BeginEdit();
		}

		/// <summary>
		/// Cancels the current edit on the row.
		/// </summary>
		public void CancelEdit()
		{
			// Discards only the Proposed values of the current edit; changes already committed by
			// EndEdit remain until RejectChanges.
			_dr.CancelEdit();
		}

		/// <summary>
		/// Clears the errors for the row, including the <see cref="_dr.RowError "/> and errors set with <see cref="SetColumnError "/>.
		/// </summary>
		public void ClearErrors()
		{
			_dr.ClearErrors();
		}

		/// <summary>
		/// Deletes the <see cref="DataRow"/>.
		/// </summary>
		public void Delete()
		{
			// An Added row is removed from its table at once, while other rows stay in the table
			// as Deleted until changes are accepted; reading Current values afterwards throws.
			_dr.Delete();
		}

		/// <summary>
		/// Ends the edit of the current row.
		/// </summary>
		public void EndEdit()
		{
			// Constraints and change events run here, so a failing constraint surfaces from
			// EndEdit rather than from the individual setter.
			_dr.EndEdit();
		}

		/// <summary>
		/// Gets the child rows of this <see cref="MercatorDataRow "/> using the specified <see cref="DataRelation"/>.
		/// </summary>
		public System.Data.DataRow[] GetChildRows(System.Data.DataRelation relation)
		{
			// The relation must belong to this row's table, otherwise ADO.NET throws; an empty
			// array is returned when there are no children.
			return _dr.GetChildRows(relation);
		}

		/// <summary>
		/// Gets the child rows of this <see cref="MercatorDataRow "/> using the specified relation name.
		/// </summary>
		public System.Data.DataRow[] GetChildRows(string relationName)
		{
			return _dr.GetChildRows(relationName);
		}

		/// <summary>
		/// Gets the child rows of the <see cref="MercatorDataRow "/> using the <see cref="DataRelation "/> object and <see cref="DataRowVersion"/>.
		/// </summary>
		public System.Data.DataRow[] GetChildRows(System.Data.DataRelation relation, System.Data.DataRowVersion version)
		{
			return _dr.GetChildRows(relation, version);
		}

		/// <summary>
		/// Gets the child rows of the <see cref="MercatorDataRow"/> using the relation name, relation name, and <see cref="DataRowVersion"/>.
		/// </summary>
		public System.Data.DataRow[] GetChildRows(string relationName, System.Data.DataRowVersion version)
		{
			return _dr.GetChildRows(relationName, version);
		}

		/// <summary>
		/// Gets the error description for the specified <see cref="DataColumn"/>.
		/// </summary>
		public string GetColumnError(System.Data.DataColumn column)
		{
			return _dr.GetColumnError(column);
		}

		/// <summary>
		/// Gets the error description for the column specified by index.
		/// </summary>
		public string GetColumnError(int columnIndex)
		{
			return _dr.GetColumnError(columnIndex);
		}

		/// <summary>
		/// Gets the error description for the specified column name.
		/// </summary>
		public string GetColumnError(string columnName)
		{
			return _dr.GetColumnError(columnName);
		}

		/// <summary>
		/// Gets an array of columns that have errors.
		/// </summary>
		public System.Data.DataColumn[] GetColumnsInError()
		{
			return _dr.GetColumnsInError();
		}

		/// <summary>
		/// Gets the parent row of a <see cref="MercatorDataRow"/> using the specified <see cref="DataRelation"/>.
		/// </summary>
		public System.Data.DataRow GetParentRow(System.Data.DataRelation relation)
		{
			// Returns null when no parent matches; when several parent rows match, only one of
			// them comes back, so use GetParentRows to see them all.
			return _dr.GetParentRow(relation);
		}

		/// <summary>
		/// Gets the parent row of a <see cref="MercatorDataRow"/> using the specified relation name.
		/// </summary>
		public System.Data.DataRow GetParentRow(string relationName)
		{
			return _dr.GetParentRow(relationName);
		}

		/// <summary>
		/// Gets the parent row of a <see cref="MercatorDataRow"/> using the specified <see cref="DataRelation"/> and <see cref="DataRowVersion"/>.
		/// </summary>
		public System.Data.DataRow GetParentRow(System.Data.DataRelation relation, System.Data.DataRowVersion version)
		{
			return _dr.GetParentRow(relation, version);
		}

		/// <summary>
		/// Gets the parent row of a <see cref="MercatorDataRow"/> using the specified relation name and <see cref="DataRowVersion"/> column.
		/// </summary>
		public System.Data.DataRow GetParentRow(string relationName, System.Data.DataRowVersion version)
		{
			return _dr.GetParentRow(relationName, version);
		}

		/// <summary>
		/// Gets the parent rows of a <see cref="MercatorDataRow"/> using the specified <see cref="DataRelation"/>.
		/// </summary>
		public System.Data.DataRow[] GetParentRows(System.Data.DataRelation relation)
		{
			return _dr.GetParentRows(relation);
		}

		/// <summary>
		/// Gets the parent rows of the <see cref="MercatorDataRow"/> using the specified relation name.
		/// </summary>
		public System.Data.DataRow[] GetParentRows(string relationName)
		{
			return _dr.GetParentRows(relationName);
		}

		/// <summary>
		/// Gets the parent rows of the <see cref="MercatorDataRow"/> using the specified <see cref="DataRelation"/> and <see cref="DataRowVersion"/>.
		/// </summary>
		public System.Data.DataRow[] GetParentRows(System.Data.DataRelation relation, System.Data.DataRowVersion version)
		{
			return _dr.GetParentRows(relation, version);
		}

		/// <summary>
		/// Gets the parent rows of the row using the specified relation name and <see cref="DataRowVersion"/>.
		/// </summary>
		public System.Data.DataRow[] GetParentRows(string relationName, System.Data.DataRowVersion version)
		{
			return _dr.GetParentRows(relationName, version);
		}

		/// <summary>
		/// Gets a value indicating whether a specified version exists.
		/// </summary>
		public bool HasVersion(System.Data.DataRowVersion version)
		{
			return _dr.HasVersion(version);
		}

        /// <summary>
		/// Gets a value indicating whether the specified column contains a <see cref="DBNull"/> value.
		/// </summary>
		public bool IsNull(System.Data.DataColumn column)
		{
			return _dr.IsNull(column);
		}

		/// <summary>
		/// Gets a value indicating whether the specified column contains a <see cref="DBNull "/> value using an index.
		/// </summary>
		public bool IsNull(int columnIndex)
		{
			return _dr.IsNull(columnIndex);
		}

		/// <summary>
		/// Gets a value indicating whether the specified column contains a <see cref="DBNull"/> value using the name of the column.
		/// </summary>
		public bool IsNull(string columnName)
		{
			return _dr.IsNull(columnName);
		}

		/// <summary>
		/// Gets a value indicating whether the specified column, <see cref="DataRowVersion"/>, contains a <see cref="DBNull "/> value.
		/// </summary>
		public bool IsNull(System.Data.DataColumn column, System.Data.DataRowVersion version)
		{
			return _dr.IsNull(column, version);
		}

		/// <summary>
		/// Rolls back all changes made since the last call to <see cref="AcceptChanges"/>.
		/// </summary>
		public void RejectChanges()
		{
			// Reverts to the Original values; an Added row is removed from its table and a Deleted
			// row comes back.
			_dr.RejectChanges();
		}

		/// <summary>
		/// Sets the <see cref="RowState"/> of a row to <see cref="DataRowState.Added"/>.
		/// </summary>
		public void SetAdded()
		{
			// Works only on an Unchanged row; any other state throws InvalidOperationException, so
			// call AcceptChanges first if needed.
			_dr.SetAdded();
		}

		/// <summary>
		/// Sets the error description for a column specified as a <see cref="DataColumn" />.
		/// </summary>
		public void SetColumnError(System.Data.DataColumn column, string error)
		{
			_dr.SetColumnError(column, error);
		}

		/// <summary>
		/// Sets the error description for a column specified by an index.
		/// </summary>
		public void SetColumnError(int columnIndex, string error)
		{
			_dr.SetColumnError(columnIndex, error);
		}

		/// <summary>
		/// Sets the error description for a column specified by name.
		/// </summary>
		public void SetColumnError(string columnName, string error)
		{
			_dr.SetColumnError(columnName, error);
		}

		/// <summary>
		/// Sets the <see cref="DataRow.RowState"/> of a <see cref="MercatorDataRow"/> as <see cref="DataRowState.Modified"/>.
		/// </summary>
		public void SetModified()
		{
			// Same precondition as SetAdded: the row must be Unchanged.
			_dr.SetModified();
		}

		/// <summary>
		/// Sets the parent row of a <see cref="MercatorDataRow"/>.
		/// </summary>
		public void SetParentRow(System.Data.DataRow parentRow)
		{
			// With no relation given, the table must have exactly one parent relation to the
			// parent row's table, otherwise ADO.NET throws; passing null clears the parent link.
			_dr.SetParentRow(parentRow);
		}

		/// <summary>
		/// Sets the parent row based on the specified <see cref="DataRelation"/>.
		/// </summary>
		public void SetParentRow(System.Data.DataRow parentRow, System.Data.DataRelation relation)
		{
			_dr.SetParentRow(parentRow, relation);
		}
	}
}
