using System;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// Runs a handler once, from the UI message loop, after the current event has been processed
	/// (or after the given delay). The handler receives the timer as sender, with Tag set.
	/// </summary>
	public class TimerOneShot : Timer
	{
		private readonly EventHandler handler;

		public TimerOneShot(EventHandler handler) : this(1, handler, null)
		{
		}

		public TimerOneShot(EventHandler handler, object tag) : this(1, handler, tag)
		{
		}

		public TimerOneShot(int interval, EventHandler handler) : this(interval, handler, null)
		{
		}

		public TimerOneShot(int interval, EventHandler handler, object tag)
		{
			this.handler = handler;
			Tag = tag;
			Interval = Math.Max(1, interval);
			Enabled = true;
		}

		protected override void OnTick(EventArgs e)
		{
			Stop();
			try
			{
				base.OnTick(e);
				handler?.Invoke(this, e);
			}
			finally
			{
				Dispose();
			}
		}
	}
}
