/*
 * Runs a DoWorkEventHandler inline on the calling thread, entirely within the constructor, in the
 * shape of a BackgroundWorker run. The delegate receives the worker as sender and can leave its
 * output in the typed slots through the public setters; the completion handler then receives the
 * same worker as its result. While the delegate runs, Api.IsExclusiveBackgroundWorker is true. Any
 * exception it throws is logged through Globals.ApiLogDelegate, and so is any
 * Api.LastZstoperrorEventArgs raised meanwhile.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using MercatorApi;
using RennoRio;

namespace RennoRio.Internals;

internal class SynchronousWorker
{
	private StringBuilder messages;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object result;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataSet dataSet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool flag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int count;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Exception error;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object argument;

	public StringBuilder GetMessages()
	{
		return messages;
	}

	public void SetMessages(StringBuilder value)
	{
		messages = value;
	}

	public object GetResult()
	{
		return result;
	}

	public void SetResult(object value)
	{
		result = value;
	}

	public DataSet GetDataSet()
	{
		return dataSet;
	}

	public void SetDataSet(DataSet value)
	{
		dataSet = value;
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public bool GetFlag()
	{
		return flag;
	}

	public void SetFlag(bool value)
	{
		flag = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public Exception GetError()
	{
		return error;
	}

	/// <summary>
	/// Private because the error is recorded only by the constructor's catch block.
	/// </summary>
	private void SetError(Exception value)
	{
		error = value;
	}

	public object GetArgument()
	{
		return argument;
	}

	private void SetArgument(object value)
	{
		argument = value;
	}

	public SynchronousWorker(DoWorkEventHandler bgWorkerDelegate)
		: this(null, bgWorkerDelegate, null)
	{
	}

	public SynchronousWorker(object bgWorkerArguments, DoWorkEventHandler bgWorkerDelegate)
		: this(bgWorkerArguments, bgWorkerDelegate, null)
	{
	}

	public SynchronousWorker(object bgWorkerArguments, DoWorkEventHandler bgWorkerDelegate, RunWorkerCompletedEventHandler runWorkerCompleted)
	{
		messages = null;
		SetArgument(bgWorkerArguments);
		// Cleared first so that only an error raised during this run is logged and cleared below.
		MercatorApi.Api.LastZstoperrorEventArgs = null;
		MercatorApi.Api.IsExclusiveBackgroundWorker = true;
		SetError(null);
		DoWorkEventArgs doWorkEventArgs = new DoWorkEventArgs(bgWorkerArguments);
		try
		{
			// Runs synchronously; an exception is caught and stored rather than rethrown, so
			// construction still completes and the completion handler still fires.
			bgWorkerDelegate(this, doWorkEventArgs);
		}
		catch (Exception value)
		{
			SetError(value);
		}
		if (GetError() != null)
		{
			RennoRio.Globals.ApiLogDelegate?.Invoke(GetError()!.ToString());
		}
		if (MercatorApi.Api.LastZstoperrorEventArgs != null)
		{
			RennoRio.Globals.ApiLogDelegate?.Invoke(MercatorApi.Api.LastZstoperrorEventArgs!.Exception!.ToString());
			MercatorApi.Api.LastZstoperrorEventArgs = null;
		}
		MercatorApi.Api.IsExclusiveBackgroundWorker = false;
		if (runWorkerCompleted != null)
		{
			// The worker itself is passed as Result; under the standard
			// RunWorkerCompletedEventArgs rules, reading Result throws when Error is set or Cancel
			// is true, so handlers should check those first.
			runWorkerCompleted(this, new RunWorkerCompletedEventArgs(this, GetError(), doWorkEventArgs.Cancel));
		}
	}
}
