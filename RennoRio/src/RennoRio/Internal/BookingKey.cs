/*
 * Holds five values for a booking: the ints type and num_ex, a journal string, a long piece and a
 * dl_id string. Each is a private field hidden from debugger views and exposed through an internal
 * read-write property. Any caller may set them in any order after construction. The constructor
 * only runs RuntimeGuard.Instance.Check() and leaves every field at its default.
 */
using System.Security.Cryptography;

namespace RennoRio.Internal {
    internal class BookingKey {
        /// <summary>
        /// DebuggerBrowsable Never hides the backing field, so debugger windows show each value
        /// once, through its property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _type;
        internal int type { get => _type; set => _type = value; }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _numEx;
        internal int num_ex { get => _numEx; set => _numEx = value; }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _journal;
        internal string journal { get => _journal; set => _journal = value; }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _piece;
        internal long piece { get => _piece; set => _piece = value; }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _dlId;
        internal string dl_id { get => _dlId; set => _dlId = value; }

        public BookingKey() {
            RuntimeGuard.Instance.Check();
        }
    }
}
