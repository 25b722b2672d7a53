/*
 * Describes one journal: type, account, description, start and end dates, and a lettering flag,
 * all fixed at construction. It also carries two values that can change later through setters: the
 * current bookmark date and the journals-list signature. The constructor runs
 * RuntimeGuard.Instance.Check(), then stores all eight arguments as given. The bookmark and
 * signature go through their setters. Nothing here checks that the dates are ordered, that the
 * bookmark lies between them, or that the strings are non-null.
 */
using System;
using PelnoVik;

namespace RennoRio.Internal {
    internal class JournalBookmark {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int _type;
        internal int Type { get => _type; }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string _journalAccount;
        [System.Runtime.CompilerServices.SpecialName]
        internal string GetJournalAccount() => _journalAccount;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string _description;
        [System.Runtime.CompilerServices.SpecialName]
        internal string GetDescription() => _description;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly DateTime _startDate;
        [System.Runtime.CompilerServices.SpecialName]
        internal DateTime GetStartDate() => _startDate;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly DateTime _endDate;
        [System.Runtime.CompilerServices.SpecialName]
        internal DateTime GetEndDate() => _endDate;

        /// <summary>
        /// One of the two fields without readonly, so SetCurrentBookmark can move it after
        /// construction.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _currentBookmark;
        [System.Runtime.CompilerServices.SpecialName]
        internal DateTime GetCurrentBookmark() => _currentBookmark;

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetCurrentBookmark(DateTime value) => _currentBookmark = value;

        /// <summary>
        /// The other writable field, replaced as a whole string by SetJournalsListSignature.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _journalsListSignature;
        [System.Runtime.CompilerServices.SpecialName]
        internal string GetJournalsListSignature() => _journalsListSignature;

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetJournalsListSignature(string value) => _journalsListSignature = value;

        /// <summary>
        /// Fixed at construction; this class only stores and returns it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly bool _withLettering;
        [System.Runtime.CompilerServices.SpecialName]
        internal bool GetWithLettering() => _withLettering;

        public JournalBookmark(int type, string JournalAccount, string Description, DateTime StartDate, DateTime EndDate, DateTime CurrentBookmark, string JournalsListSignature, bool WithLettering) {
            RuntimeGuard.Instance.Check();
            _type = type;
            _journalAccount = JournalAccount;
            _description = Description;
            _startDate = StartDate;
            _endDate = EndDate;
            // Using the setter here gives the same result as a direct assignment.
            SetCurrentBookmark(CurrentBookmark);
            SetJournalsListSignature(JournalsListSignature);
            _withLettering = WithLettering;
        }
    }
}
