/*
 * Wraps a callback as an IDisposable: a constructor stores the handler, and Dispose runs it with
 * this object as sender, so the handler can read whichever tag was set. Each constructor sets at
 * most one of the three tags.
 */
using System;

namespace RennoRio._BaseClasses
{
    public class Disposable : IDisposable
    {
        public EventHandler Disposing;

        public Disposable()
        {
        }

        public Disposable(EventHandler disposing)
        {
            Disposing = disposing;
        }

        public Disposable(object tag, EventHandler disposing)
        {
            Tag = tag;
            Disposing = disposing;
        }

        public Disposable(int tagInt, EventHandler disposing)
        {
            TagInt = tagInt;
            Disposing = disposing;
        }

        public Disposable(string tagString, EventHandler disposing)
        {
            TagString = tagString;
            Disposing = disposing;
        }

        public object Tag { get; set; }
        public int TagInt { get; set; }
        public string TagString { get; set; }

        public void Dispose()
        {
            Disposing?.Invoke(this, EventArgs.Empty);
            // Clearing the handler after it runs means a second Dispose call does nothing.
            Disposing = null;
        }
    }
}
