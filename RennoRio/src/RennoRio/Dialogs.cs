/*
 * Shows the application's modal prompts: plain messages through the Stop overloads, OK/Cancel,
 * Yes/No and multi-button questions, typed value entry, pick lists filled from database queries or
 * caller tables, and file and folder pickers. A typical Ask method builds a Dialogs2 form, passes
 * the message through CleanMessageText, takes the cancel caption from Api.Iif_langue slot 1, shows
 * the form modally, reads its controls only after DialogResult.OK, disposes it, and returns null
 * or a sentinel value on cancel. Before any box is drawn, the Stop overloads choose between
 * console output, alternate dialogs, a move onto the UI thread, a buffer and the web error text.
 * Two pieces of static state are shared: the Stop buffer behind StopBufferMessages, and
 * c_oRegistry, which AxGetRegistry opens and AxSetRegistry closes within one GetFile, PutFile or
 * GetDir call. Several list prompts query Globals.RepData through Api.Zselect and throw
 * ApplicationException when the data directory is empty.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Data;
using MercatorApi;
using MercatorTunnel;
using Global = Microsoft.VisualBasic.Constants;
using System.Data.SqlClient;

namespace RennoRio
{
    /// <summary>
    /// The class is static, so the fields below are shared by every caller in the process. The
    /// nested event-args classes and DrivesEnum are reached through Dialogs.
    /// </summary>
    public static class Dialogs
    {
        #region packages et variables
        /// <summary>
        /// Holds the text gathered by Stop(string, string) while buffering is on. It is kept as an
        /// empty string rather than null, so the != "" tests in Stop and in the StopBufferMessages
        /// setter mean nothing has been gathered yet, and the first message goes in without a
        /// leading CRLF.
        /// </summary>
        private static string MessageBuffer = "";
        /// <summary>
        /// Backing field of StopBufferMessages. Stop(string, string) reads it right after clearing
        /// the wait indicator, so while it is true no box appears and Api.LastError is not touched
        /// either.
        /// </summary>
        private static bool WaitForBuffer = false;
        /// <summary>
        /// In this class it is read only by Stop(string), and only together with Globals.IsMajuro.
        /// When both are true, the one-argument Stop hands the text to Dialogs2.MessageHelper and
        /// skips buffering, styling and the thread check.
        /// </summary>
        internal static bool useAlternateDialogs = false;
        #endregion

        #region StopBufferMessages Stop
        /// <summary>
        /// While true, Stop messages are collected instead of shown. Setting it to true clears
        /// earlier content. Setting it to false shows everything gathered as one message, then
        /// empties the buffer.
        /// </summary>
        public static bool StopBufferMessages
        {
            get
            {
                return WaitForBuffer;
            }
            set
            {
                // The flag is stored before the flush below. The Stop call there therefore sees
                // WaitForBuffer as false and shows the combined text, instead of appending it back
                // into the buffer being emptied.
                WaitForBuffer = value;
                if (value == true)
                {
                    // Turning buffering on discards whatever is held. This includes text gathered
                    // when the property is set to true twice in a row with no release in between.
                    MessageBuffer = "";
                }
                else
                {
                    // An empty buffer on release shows nothing, so no blank dialog appears.
                    if (MessageBuffer != "")
                    {
                        // The flush goes through the one-argument Stop, so console mode, the
                        // alternate dialogs and the move onto the UI thread all apply to the
                        // joined text, which appears as a single box.
                        Stop(MessageBuffer);
                        // Emptied after the box closes, leaving the field ready for the next
                        // buffering period.
                        MessageBuffer = "";
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Dispatch order matters. Console mode wins, then the alternate dialogs, then a move onto
        /// the UI thread, and last the styled box shown by the two-argument overload.
        /// </summary>
        public static void Stop(string Message)
        {
            // Console mode prints the raw text and returns at once. CleanMessageText is not
            // applied, the wait indicator is not cleared and the buffering flag is ignored,
            // because all three happen only in the two-argument overload.
            if (Globals.ConsoleModeFlag)
            {
                Console.WriteLine(Message);
                return;
            }

            // Like the console branch, this returns before the two-argument overload, so neither
            // buffering nor web routing applies here.
            if (Globals.IsMajuro && useAlternateDialogs)
            {
                DialogResult dialogResult = Dialogs2.MessageHelper.ShowMessage(Message);
                return;
            }

            // Called from a worker thread, the call is moved onto the main form's thread through
            // Invoke, because a dialog must be shown on the UI thread. The delegate re-enters this
            // same overload, where InvokeRequired is then false.
            if (Globals.IsMajuro && (Globals.StarterMainFormInstance != null && Globals.StarterMainFormInstance.InvokeRequired) == true)
            {
                // The delegate type takes two strings, so it binds to Stop(string, string). With
                // the empty style passed here, the marshalled call shows the box on the UI thread
                // and does not pass back through the console and alternate-dialog checks above.
                Globals.StarterMainFormInstance.Invoke(new Delegates.GenericDelegateVoid2Strings(Stop), new string[] { Message, "" });
                return;
            }
            // Reached on the UI thread, or outside the IsMajuro case. The empty style keeps the
            // current look.
            Stop(Message, "");
        }

        /// <summary>
        /// Buffering is checked before the web case, so messages are held while buffering even on
        /// the web. On the web, messages are appended to Api.LastError, one per line, and no UI is
        /// shown.
        /// </summary>
        static public void Stop(string Message, string style)
        {
            // Clears any wait indicator first so it does not stay above the message box.
            RennoRio.Wait.WaitStatic.WaitClear();

            // Messages are joined with CRLF. For example, "A" then "B" gives "A\r\nB".
            if (WaitForBuffer) { MessageBuffer = MessageBuffer + (MessageBuffer != "" ? Global.vbCrLf : "") + Message; return; }
            // Api.LastError gains a CRLF only when it already holds text, so the first message
            // starts the text cleanly and each later one adds a line. Nothing in this class clears
            // it.
            if (Api.IsWeb) { Api.LastError = Api.LastError + (!string.IsNullOrEmpty(Api.LastError) ? Global.vbCrLf : "") + Message; return; }

            // ButtonsDividerVisible is set through the MessageBoxEx type itself, so it is a static
            // setting rather than one per box. It is therefore set before each show, and
            // AskExportFormat sets it in the same way.
            DevComponents.DotNetBar.MessageBoxEx.ButtonsDividerVisible = false;
            // An empty style keeps whatever look is current. Any other value goes to
            // _Divers.ChangeStyle before the box is built, so the box is drawn in that style.
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }
            try
            {
                // With IsMajuroFlag set, the box has no explicit owner, whatever
                // Globals.ScreenWindow holds. The text, empty caption, single OK button and
                // Asterisk icon are the same on every branch.
                if (Globals.IsMajuroFlag)
                {
                    DialogResult dialogResult = DevComponents.DotNetBar.MessageBoxEx.Show(CleanMessageText(Message), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Outside that case, Globals.ScreenWindow becomes the owner when it is set, so
                    // the box stays above that window. When it is null, the box is shown with no
                    // owner.
                    if (Globals.ScreenWindow != null)
                    {
                        DialogResult dialogResult = DevComponents.DotNetBar.MessageBoxEx.Show(Globals.ScreenWindow, CleanMessageText(Message), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        DialogResult dialogResult = DevComponents.DotNetBar.MessageBoxEx.Show(CleanMessageText(Message), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch
            {
                // Any exception from the library box is caught. The standard Windows Forms
                // MessageBox then shows the cleaned text, with no caption, icon or owner.
                DialogResult dialogResult = MessageBox.Show(CleanMessageText(Message));
            }

        }

        /// <summary>
        /// Shows the message over the given owner. This overload skips the buffer and the web
        /// routing used by Stop(string, string).
        /// </summary>
        static public void Stop(string Message, System.Windows.Forms.IWin32Window owner)
        {
            // The same move onto the UI thread as in the one-argument overload. This delegate
            // takes a string and an IWin32Window, so it binds back to this overload, and the owner
            // travels in the object array.
            if (Globals.IsMajuro && (Globals.StarterMainFormInstance != null && Globals.StarterMainFormInstance.InvokeRequired) == true)
            {
                Globals.StarterMainFormInstance.Invoke(new Delegates.GenericDelegateVoid1String1IWin32Window(Stop), new object[] { Message, owner });
                return;
            }

            // Cleared after the thread check, so in the marshalled case it runs on the UI thread
            // together with the box.
            RennoRio.Wait.WaitStatic.WaitClear();

            // This overload has no style argument, so the box uses whatever style is current.
            // Neither console mode nor the alternate dialogs are consulted.
            DevComponents.DotNetBar.MessageBoxEx.ButtonsDividerVisible = false;
            try
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(owner, CleanMessageText(Message), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch
            {
                // The fallback keeps the owner, unlike the fallback in Stop(string, string).
                DialogResult dialogResult = MessageBox.Show(owner, CleanMessageText(Message));
            }

        }

        #endregion

        #region ShowException, AnswerOkCancel, AnswerYesNo, AnswerYesNoCancel
        /// <summary>
        /// Wraps the caption and exception in _Dialogs.DialogException and shows it over
        /// Globals.ScreenWindow. The using block disposes the form even if ShowDialog throws. No
        /// wait clearing, style change or Before event happens here.
        /// </summary>
        static public void ShowException(string caption, System.Exception ex)
        {
            using (_Dialogs.DialogException f = new RennoRio._Dialogs.DialogException(caption, ex))
            {
                DialogResult dialogResult = f.ShowDialog(Globals.ScreenWindow);
            }
        }
        /// <summary>
        /// Raised by the full AnswerYesNo overload before any dialog is built. All handlers share
        /// one args object, so with several subscribers the Action value left after the last
        /// handler runs is the one acted on.
        /// </summary>
        public static event BeforeAnswerYesNoEventHandler BeforeAnswerYesNo;
        /// <summary>
        /// A fresh instance is made for each question, so an answer set by a handler for one prompt
        /// never carries over to the next. Message has only a getter; Action is the one property a
        /// handler can set.
        /// </summary>
        public class BeforeAnswerYesNoEventArgs
        {
            public BeforeAnswerYesNoEventArgs(string message)
            {
                _message = message;
            }
            private string _message;
            public string Message
            {
                get { return _message; }
            }
            /// <summary>
            /// Defaults to Ask. A handler that only inspects Message and leaves Action alone
            /// therefore lets the dialog appear as usual.
            /// </summary>
            private YesNoAskEnum _action = YesNoAskEnum.Ask;
            public YesNoAskEnum Action
            {
                get { return _action; }
                set { _action = value; }
            }
        }
        /// <summary>
        /// Handlers receive only the args object; there is no sender argument.
        /// </summary>
        public delegate void BeforeAnswerYesNoEventHandler(BeforeAnswerYesNoEventArgs e);

        /// <summary>
        /// Raised only by the two AnswerYesNoCancel overloads. Calling Answer3Buttons directly
        /// skips it.
        /// </summary>
        public static event BeforeAnswerYesNoCancelEventHandler BeforeAnswerYesNoCancel;
        /// <summary>
        /// Same shape as the Yes/No args, but its Action can also be Cancel, which
        /// AnswerYesNoCancel maps to 3.
        /// </summary>
        public class BeforeAnswerYesNoCancelEventArgs
        {
            public BeforeAnswerYesNoCancelEventArgs(string message)
            {
                _message = message;
            }
            private string _message;
            public string Message
            {
                get { return _message; }
            }
            /// <summary>
            /// Ask by default, which falls through to the three-button dialog.
            /// </summary>
            private YesNoCancelAskEnum _action = YesNoCancelAskEnum.Ask;
            public YesNoCancelAskEnum Action
            {
                get { return _action; }
                set { _action = value; }
            }
        }
        public delegate void BeforeAnswerYesNoCancelEventHandler(BeforeAnswerYesNoCancelEventArgs e);

        /// <summary>
        /// Raised by the full AnswerOkCancel overload after the wait indicator is cleared, so a
        /// handler runs with no indicator on screen.
        /// </summary>
        public static event BeforeAnswerOkCancelEventHandler BeforeAnswerOkCancel;
        public class BeforeAnswerOkCancelEventArgs
        {
            public BeforeAnswerOkCancelEventArgs(string message)
            {
                _message = message;
            }
            private string _message;
            public string Message
            {
                get { return _message; }
            }
            /// <summary>
            /// Ask by default. Only DontAsk and Cancel change the outcome in AnswerOkCancel; any
            /// other value shows the dialog.
            /// </summary>
            private OkCancelAskEnum _action = OkCancelAskEnum.Ask;
            public OkCancelAskEnum Action
            {
                get { return _action; }
                set { _action = value; }
            }
        }
        public delegate void BeforeAnswerOkCancelEventHandler(BeforeAnswerOkCancelEventArgs e);
        #endregion

        #region AnswerOkCancel
        /// <summary>
        /// Throws when no data directory is set, before any UI appears. The style and language then
        /// come from the globals.
        /// </summary>
        static public bool AnswerOkCancel(string Message)
        {
            // The RepDataValue check exists only in this overload. Callers that pass an explicit
            // style and language reach the dialog without it.
            if (Globals.RepDataValue == "") { throw new ApplicationException("RepData not defined"); }
            // Style, language and a null title come from the globals. Globals.Langue is turned
            // into its string form for Api.Iif_langue.
            return AnswerOkCancel(Message, Globals.StyleName, Globals.Langue.ToString(), null);
        }

        /// <summary>
        /// The enum is converted with ToString, so Api.Iif_langue receives the member name as its
        /// language string.
        /// </summary>
        static public bool AnswerOkCancel(string Message, string style, ApiLangues langue)
        {
            return AnswerOkCancel(Message, style, langue.ToString(), null);
        }
        static public bool AnswerOkCancel(string Message, string style, string langue)
        {
            return AnswerOkCancel(Message, style, langue, null);
        }
        static public bool AnswerOkCancel(string Message, string style, string langue, string title)
        {
            // Key handling is off for every overload that does not pass the flag.
            return AnswerOkCancel(Message, style, langue, title, false);
        }
        /// <summary>
        /// Every AnswerOkCancel overload ends here. Only this one raises BeforeAnswerOkCancel and
        /// builds the form.
        /// </summary>
        static public bool AnswerOkCancel(string Message, string style, string langue, string title, bool noBarCodeToCloseThisForm)
        {
            // Cleared before the event is raised, so the indicator goes away even when a handler
            // answers and no dialog appears.
            RennoRio.Wait.WaitStatic.WaitClear();

            // A subscriber can answer without showing the dialog. DontAsk counts as OK, Cancel as
            // refused, and Ask (the default) falls through to the dialog.
            if (BeforeAnswerOkCancel != null)
            {
                BeforeAnswerOkCancelEventArgs x = new BeforeAnswerOkCancelEventArgs(Message);
                // Raised directly through the event field. The null test above is needed because
                // invoking an event with no subscribers throws NullReferenceException.
                BeforeAnswerOkCancel(x);
                if (x.Action == OkCancelAskEnum.DontAsk) { return true; }
                if (x.Action == OkCancelAskEnum.Cancel) { return false; }
            }

            // The style is applied only after the handlers have run, so a prompt answered by a
            // handler leaves the current style unchanged.
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            // Only the cancel caption is localised. An empty first caption is passed, so the
            // dialog keeps its own OK text.
            string ok = Api.Iif_langue(langue, 1);
            // The third caption is null, as in AnswerYesNo and Answer2Buttons, while
            // Answer3Buttons passes a real third caption. The using block disposes the form once
            // the result has been read.
            using (Dialogs2.MessageDialog f = new Dialogs2.MessageDialog(CleanMessageText(Message), "", ok, null))
            {
                // The form's key handling follows the flag as given here. The Yes/No path switches
                // it on only when the flag is true.
                f.KeyHandlingEnabled = noBarCodeToCloseThisForm;
                // A null or empty title leaves the form's designed caption.
                if (string.IsNullOrEmpty(title) == false) { f.Text = title; }
                // Owned by Globals.iw. The ShowDialog return value is not kept, because
                // f.DialogResult holds the same outcome after the form closes.
                f.ShowDialog(Globals.iw);
                // True only for OK. Closing the window any other way counts as cancel.
                return (f.DialogResult == DialogResult.OK);
            }

        }

        #endregion

        #region AnswerYesNo
        /// <summary>
        /// The null owner passed on here makes the full overload show the form over Globals.iw.
        /// </summary>
        static public bool AnswerYesNo(string Message)
        {
            return AnswerYesNo(Message, (System.Windows.Forms.IWin32Window)null);
        }

        static public bool AnswerYesNo(string Message, System.Windows.Forms.IWin32Window owner)
        {
            // As in AnswerOkCancel, only the overloads that fall back to the globals check
            // RepDataValue. Those given a style and language explicitly do not.
            if (Globals.RepDataValue == "") { throw new ApplicationException("RepData not defined"); }
            // Key handling is off, and style and language come from the globals.
            return AnswerYesNo(Message, Globals.StyleName, Globals.Langue.ToString(), false, owner);
        }

        /// <summary>
        /// Same check and globals, but with the caller's key flag and no owner.
        /// </summary>
        static public bool AnswerYesNo(string Message, bool noBarCodeToCloseThisForm)
        {
            if (Globals.RepDataValue == "") { throw new ApplicationException("RepData not defined"); }
            return AnswerYesNo(Message, Globals.StyleName, Globals.Langue.ToString(), noBarCodeToCloseThisForm);
        }
        /// <summary>
        /// Explicit style and enum language, with no RepDataValue check and key handling off.
        /// </summary>
        static public bool AnswerYesNo(string Message, string style, ApiLangues langue)
        {
            return AnswerYesNo(Message, style, langue.ToString(), false);
        }
        static public bool AnswerYesNo(string Message, string style, string langue)
        {
            return AnswerYesNo(Message, style, langue, false);
        }
        static public bool AnswerYesNo(string Message, string style, string langue, bool noBarCodeToCloseThisForm)
        {
            return AnswerYesNo(Message, style, langue, noBarCodeToCloseThisForm, null);
        }
        /// <summary>
        /// Every AnswerYesNo overload ends here.
        /// </summary>
        static public bool AnswerYesNo(string Message, string style, string langue, bool noBarCodeToCloseThisForm, System.Windows.Forms.IWin32Window owner)
        {
            // Cleared before BeforeAnswerYesNo is raised, so the indicator is gone even when a
            // handler answers.
            RennoRio.Wait.WaitStatic.WaitClear();

            // DontAsk is taken as Yes, No as No. Any other value shows the dialog.
            if (BeforeAnswerYesNo != null)
            {
                BeforeAnswerYesNoEventArgs x = new BeforeAnswerYesNoEventArgs(Message);
                // The args object is new for each call, and its Message is the raw text before
                // CleanMessageText.
                BeforeAnswerYesNo(x);
                if (x.Action == YesNoAskEnum.DontAsk) { return true; }
                if (x.Action == YesNoAskEnum.No) { return false; }
            }

            // The style changes only when the dialog is actually going to be shown.
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            // Captions 2 and 3 are the localised Yes and No. The first button returns OK, which is
            // read as Yes.
            string yes = Api.Iif_langue(langue, 2);
            string no = Api.Iif_langue(langue, 3);

            // Yes takes the first caption slot and No the second. Pressing No therefore gives a
            // result other than OK, and the method returns false, the same as closing the window.
            using (Dialogs2.MessageDialog f = new Dialogs2.MessageDialog(CleanMessageText(Message), yes, no, null))
            {
                // When the flag is false, KeyPreview and KeyHandlingEnabled keep their designed
                // values. When it is true, KeyPreview lets the form see keystrokes before its
                // focused control, and KeyHandlingEnabled turns on the form's own handling.
                if (noBarCodeToCloseThisForm)
                {
                    f.KeyPreview = true;
                    f.KeyHandlingEnabled = true;
                }

                // A null owner falls back to Globals.iw, which is where every overload without an
                // owner ends up.
                if (owner == null)
                {
                    f.ShowDialog(Globals.iw);
                }
                else
                {
                    DialogResult dialogResult = f.ShowDialog(owner);
                }
                return (f.DialogResult == DialogResult.OK);
            }
        }
        #endregion

        #region AnswerYesNoCancel
        /// <summary>
        /// Returns 1 for yes, 2 for no, 3 for cancel. Subscriber answers map to the same codes
        /// without showing the dialog.
        /// </summary>
        static public int AnswerYesNoCancel(string Message)
        {
            // Unlike AnswerYesNo and AnswerOkCancel, this overload neither checks RepDataValue nor
            // clears the wait indicator before the event. The clearing happens inside
            // Answer3Buttons, when the dialog is about to be shown.
            if (BeforeAnswerYesNoCancel != null)
            {
                BeforeAnswerYesNoCancelEventArgs x = new BeforeAnswerYesNoCancelEventArgs(Message);
                BeforeAnswerYesNoCancel(x);
                if (x.Action == YesNoCancelAskEnum.DontAsk) { return 1; }
                if (x.Action == YesNoCancelAskEnum.No) { return 2; }
                // Any other Action, Ask included, falls through to the three-button dialog.
                if (x.Action == YesNoCancelAskEnum.Cancel) { return 3; }
            }

            // The third button uses caption 1, the same localised caption used for cancel in the
            // other dialogs.
            return Answer3Buttons(Message, "", Api.Iif_langue(Globals.Langue, 2), Api.Iif_langue(Globals.Langue, 3), Api.Iif_langue(Globals.Langue, 1));
        }

        /// <summary>
        /// Same event mapping and captions as the overload above. The parent is passed on, so the
        /// dialog is owned by it instead of Globals.ScreenWindow.
        /// </summary>
        static public int AnswerYesNoCancel(string Message, System.Windows.Forms.IWin32Window parent)
        {
            if (BeforeAnswerYesNoCancel != null)
            {
                BeforeAnswerYesNoCancelEventArgs x = new BeforeAnswerYesNoCancelEventArgs(Message);
                BeforeAnswerYesNoCancel(x);
                if (x.Action == YesNoCancelAskEnum.DontAsk) { return 1; }
                if (x.Action == YesNoCancelAskEnum.No) { return 2; }
                if (x.Action == YesNoCancelAskEnum.Cancel) { return 3; }
            }

            // Empty style, all three buttons enabled. Yes is captioned from slot 2 and closes with
            // OK, giving 1; No gives 2; Cancel or the close box gives 3.
            return Answer3Buttons(Message, "", Api.Iif_langue(Globals.Langue, 2), Api.Iif_langue(Globals.Langue, 3), Api.Iif_langue(Globals.Langue, 1), false, false, false, parent);
        }
        #endregion

        #region Answer2Buttons
        /// <summary>
        /// Returns 1 for the first button (OK), 2 for the second (Yes), and 0 for any other way of
        /// closing.
        /// </summary>
        static public int Answer2Buttons(string Message, string button1, string button2)
        {
            // Captions come straight from the caller. No Before event, style change or language
            // lookup happens here.
            RennoRio.Wait.WaitStatic.WaitClear();

            // The third caption is null, so the form is built with two captions only.
            using (Dialogs2.MessageDialog f = new Dialogs2.MessageDialog(CleanMessageText(Message), button1, button2, null))
            {
                // Shown over Globals.iw, whereas Answer3Buttons uses Globals.ScreenWindow.
                DialogResult dialogResult = f.ShowDialog(Globals.iw);
                if (f.DialogResult == DialogResult.OK)
                {
                    return 1;
                }
                else if (f.DialogResult == DialogResult.Yes)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }

        }
        #endregion

        #region Answer3Buttons
        /// <summary>
        /// Empty style, all buttons enabled and no parent, so the dialog appears over
        /// Globals.ScreenWindow.
        /// </summary>
        static public int Answer3Buttons(string Message, string button1, string button2, string button3)
        {
            return Answer3Buttons(Message, "", button1, button2, button3, false, false, false);
        }

        /// <summary>
        /// The style argument is not passed on. This overload always uses an empty style.
        /// </summary>
        static public int Answer3Buttons(string Message, string style, string button1, string button2, string button3)
        {
            return Answer3Buttons(Message, "", button1, button2, button3, false, false, false);
        }
        /// <summary>
        /// Adds per-button enabling. The parent is null, so Globals.ScreenWindow owns the dialog.
        /// </summary>
        static public int Answer3Buttons(string Message, string style, string button1, string button2, string button3, bool button1Disabled, bool button2Disabled, bool button3Disabled)
        {
            return Answer3Buttons(Message, style, button1, button2, button3, button1Disabled, button2Disabled, button3Disabled, null);
        }
        /// <summary>
        /// Every Answer3Buttons overload and both AnswerYesNoCancel overloads end here.
        /// </summary>
        static public int Answer3Buttons(string Message, string style, string button1, string button2, string button3, bool button1Disabled, bool button2Disabled, bool button3Disabled, System.Windows.Forms.IWin32Window parent)
        {
            // Cleared here rather than in AnswerYesNoCancel, so it happens only when the dialog is
            // really shown.
            RennoRio.Wait.WaitStatic.WaitClear();

            // An empty style keeps the current look. Any other value is applied before the form is
            // built.
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            // The using block disposes the form after the result is mapped, even if ShowDialog
            // throws.
            using (Dialogs2.MessageDialog f = new Dialogs2.MessageDialog(CleanMessageText(Message), button1, button2, button3))
            {
                // Each button can be disabled on its own. The button order maps OK, then Yes, then
                // Dismiss to results 1, 2 and 3.
                f.OkButton.Enabled = !button1Disabled;
                f.YesButton.Enabled = !button2Disabled;
                f.DismissButton.Enabled = !button3Disabled;
                // A null parent means Globals.ScreenWindow, unlike Answer2Buttons, which uses
                // Globals.iw.
                if (parent == null)
                {
                    DialogResult dialogResult = f.ShowDialog(Globals.ScreenWindow);
                }
                else
                {
                    DialogResult dialogResult = f.ShowDialog(parent);
                }

                // For example, with buttons 2 and 3 disabled the user can only press the first
                // button, giving 1, or close the window, giving 3.
                if (f.DialogResult == DialogResult.OK)
                {
                    return 1;
                }
                else if (f.DialogResult == DialogResult.Yes)
                {
                    return 2;
                }
                else
                {
                    // Any result other than OK or Yes, closing the window included, is reported as
                    // the third button.
                    return 3;
                }
            }

        }

        #endregion

        #region AskExportFormat
        /// <summary>
        /// Empty style, the global language and all choices enabled.
        /// </summary>
        static public MercatorExporter.ExporterFormats AskExportFormat(string Message)
        {
            return AskExportFormat(Message, "", Globals.Langue.ToString(), false);
        }
        /// <summary>
        /// Empty style and the global language; only the flag comes from the caller.
        /// </summary>
        static public MercatorExporter.ExporterFormats AskExportFormat(string Message, bool disableAsciiSdf)
        {
            return AskExportFormat(Message, "", Globals.Langue.ToString(), disableAsciiSdf);
        }
        /// <summary>
        /// The enum language is passed as its ToString name.
        /// </summary>
        static public MercatorExporter.ExporterFormats AskExportFormat(string Message, string style, ApiLangues langue)
        {
            return AskExportFormat(Message, style, langue.ToString(), false);
        }
        static public MercatorExporter.ExporterFormats AskExportFormat(string Message, string style, string langue)
        {
            return AskExportFormat(Message, style, langue, false);
        }
        /// <summary>
        /// Every AskExportFormat overload ends here. It clears no wait indicator and raises no
        /// event.
        /// </summary>
        static public MercatorExporter.ExporterFormats AskExportFormat(string Message, string style, string langue, bool disableAsciiSdf)
        {
            DevComponents.DotNetBar.MessageBoxEx.ButtonsDividerVisible = false;
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            // Caption 1 of the given language, the cancel caption used throughout this class, is
            // handed to the form as its cancel text.
            string CancelButton = Api.Iif_langue(langue, 1);
            Dialogs2.ExportChoiceForm f = new Dialogs2.ExportChoiceForm();
            // The fourth and fifth choices are both disabled by the same flag.
            f.choiceFourButton.Enabled = !disableAsciiSdf;
            f.choiceFiveButton.Enabled = !disableAsciiSdf;
            // ShowExportChoice both shows the form and returns the chosen format, so no
            // DialogResult test is made here. On cancel, the result is whatever the form returns.
            MercatorExporter.ExporterFormats r = f.ShowExportChoice(CleanMessageText(Message), "", MessageBoxIcon.Question, CancelButton);
            // Disposed after the choice has been returned, because the form is not in a using
            // block.
            f.Dispose();
            return r;

        }

        #endregion

        #region AskImportFormat
        /// <summary>
        /// Both states start as Indeterminate, so the form is told false for the second box. The
        /// states returned are dropped.
        /// </summary>
        static public MercatorImporter.ImporterFormats AskImportFormat(string Message)
        {
            System.Windows.Forms.CheckState c1 = CheckState.Indeterminate;
            System.Windows.Forms.CheckState c2 = CheckState.Indeterminate;
            return AskImportFormat(Message, ref c1, ref c2);
        }
        /// <summary>
        /// The caller's bulk state goes in and comes back updated; the second state stays local.
        /// </summary>
        static public MercatorImporter.ImporterFormats AskImportFormat(string Message, ref System.Windows.Forms.CheckState bulkCheckboxCheckState)
        {
            System.Windows.Forms.CheckState c1 = CheckState.Indeterminate;
            return AskImportFormat(Message, ref bulkCheckboxCheckState, ref c1);
        }
        /// <summary>
        /// This family has no style or language parameter: the cancel caption and language come
        /// from Globals.Langue.
        /// </summary>
        static public MercatorImporter.ImporterFormats AskImportFormat(string Message, ref System.Windows.Forms.CheckState bulkCheckboxCheckState, ref System.Windows.Forms.CheckState viewDataCheckBoxCheckState)
        {

            // Caption 1 is the cancel caption.
            string CancelButton = Api.Iif_langue(Globals.Langue, 1);
            // The second checkbox state is passed as a bool: any value other than Indeterminate
            // counts as true. The overloads without a second ref pass Indeterminate.
            Dialogs2.ImportChoiceForm f = new Dialogs2.ImportChoiceForm(bulkCheckboxCheckState, viewDataCheckBoxCheckState != CheckState.Indeterminate);
            // ShowImportChoice shows the form and returns the chosen format. The checkbox states
            // are read from the same form afterwards, whatever was chosen.
            MercatorImporter.ImporterFormats k = f.ShowImportChoice(CleanMessageText(Message), "", MessageBoxIcon.Question, CancelButton);
            // Both ref states come back as Checked or Unchecked only, never Indeterminate, cancel
            // included.
            if (f.FirstCheckBox.Checked)
            {
                bulkCheckboxCheckState = CheckState.Checked;
            }
            else
            {
                bulkCheckboxCheckState = CheckState.Unchecked;
            }
            if (f.SecondCheckBox.Checked)
            {
                viewDataCheckBoxCheckState = CheckState.Checked;
            }
            else
            {
                viewDataCheckBoxCheckState = CheckState.Unchecked;
            }
            // Disposed only after both checkboxes have been read, since their states live on the
            // form's controls.
            f.Dispose();
            return k;

        }
        #endregion

        #region AskDatetime
        /// <summary>
        /// Empty style and the global language.
        /// </summary>
        static public DateTime AskDatetime(string Message)
        {
            return AskDatetime(Message, "", Globals.Langue.ToString());
        }
        /// <summary>
        /// AskDatetime ends here. Unlike AskDatetimes, it takes a style and a language.
        /// </summary>
        static public DateTime AskDatetime(string Message, string style, string langue)
        {
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            // Created without a using block and disposed explicitly after the value is read.
            Dialogs2.DateTimeDialog f = new Dialogs2.DateTimeDialog();
            // With DateMdyFlag set, the picker's CustomFormat is replaced by a string from
            // Dialogs2.StringPool. Otherwise the form keeps its designed format.
            if (Globals.DateMdyFlag)
            {
                f.DateInput.CustomFormat = Dialogs2.StringPool.GetString(573672);
            }
            f.MessagePanel.Text = CleanMessageText(Message);
            f.CancelActionButton.Text = Api.Iif_langue(langue, 1);
            // The picker starts at DateTime.Now, time of day included, not at midnight.
            f.DateInput.Value = DateTime.Now;
            // 1 January 1900 is returned on cancel so callers can tell it apart from a chosen
            // date.
            DateTime valeurRet = new DateTime(1900, 1, 1);
            // Owned by Globals.ScreenWindow. Only OK replaces the 1900 marker.
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.DateInput.Value;
            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// For example, on a given day the range runs from 00:00 to 23:59 of that same day, because
        /// one day minus one minute is added to the start.
        /// </summary>
        static public DateTime[] AskDatetimes(string Message)
        {
            // The default range covers all of today, from midnight to 23:59.
            return AskDatetimes(Message, DateTime.Today, DateTime.Today.AddDays(1).AddMinutes(-1));
        }
        /// <summary>
        /// No style or language parameter; the cancel caption uses Globals.Langue.
        /// </summary>
        static public DateTime[] AskDatetimes(string Message, DateTime date1, DateTime date2)
        {

            Dialogs2.DateRangeDialog f = new Dialogs2.DateRangeDialog();
            // Both pickers get the same format switch as AskDatetime, so the start and end display
            // alike.
            if (Globals.DateMdyFlag)
            {
                f.StartDateInput.CustomFormat = Dialogs2.StringPool.GetString(573672);
                f.EndDateInput.CustomFormat = Dialogs2.StringPool.GetString(573672);
            }
            f.MessagePanel.Text = CleanMessageText(Message);
            f.StartDateInput.Value = date1;
            f.EndDateInput.Value = date2;
            f.CancelActionButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // Null marks cancel. OK gives a two-element array with the start first and the end
            // second, exactly as the pickers hold them.
            DateTime[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new DateTime[] { f.StartDateInput.Value, f.EndDateInput.Value };
            }
            f.Dispose();
            return valeurRet;

        }
        #endregion

        #region AskEmail
        /// <summary>
        /// The default is placed in the box, and on OK the box text is returned as typed. Cancel
        /// gives null rather than an empty string.
        /// </summary>
        static public string AskEmail(string Message, string defaultValue)
        {

            // The using block disposes the form once the return value has been taken.
            using (Dialogs2.MailInputDialog f = new Dialogs2.MailInputDialog())
            {
                f.MailTextBox.Text = defaultValue;
                f.MessagePanel.Text = CleanMessageText(Message);
                f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
                if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
                {
                    return f.MailTextBox.Text;
                }
                else
                {
                    return null;
                }
            }

        }
        #endregion

        #region AskTargetSig
        /// <summary>
        /// Renvoie le nom du module Mercator
        /// </summary>
        static public string AskTargetSig(string Message, Sig._SigEnum module)
        {
            // The module value goes to the dialog's constructor; the prompt and cancel caption are
            // filled in afterwards.
            using (Dialogs2.SignatureTargetDialog f = new Dialogs2.SignatureTargetDialog(module))
            {
                f.PanelPrompt.Text = CleanMessageText(Message);
                f.ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
                // The result is read from f.DialogResult after the form closes.
                f.ShowDialog(Globals.ScreenWindow);
                // Only an exactly empty target is refused, so text made only of spaces is returned
                // as entered.
                if (f.DialogResult == DialogResult.OK)
                {

                    // An empty target counts as no answer, the same as cancel.
                    if (f.TextTarget.Text == "") { return null; }

                }
                else
                {
                    return null;
                }
                // Reached only on OK with a non-empty target.
                return f.TextTarget.Text;
            }

        }
        #endregion

        #region AskString
        /// <summary>
        /// Empty style, global language, no upper-casing, and -1 for maxLength, which leaves the
        /// box's own limit. Cancel gives "".
        /// </summary>
        static public string AskString(string Message, string defaultValue)
        {
            return AskString(Message, "", Globals.Langue.ToString(), defaultValue, false, -1);
        }

        /// <summary>
        /// Same as above, but with the caller's upper-casing choice.
        /// </summary>
        static public string AskString(string Message, string defaultValue, bool upperCase)
        {
            return AskString(Message, "", Globals.Langue.ToString(), defaultValue, upperCase, -1);
        }

        /// <summary>
        /// Demande une chaine. Si maxLength est supérieur à zéro, la saisie est limité à maxLength. La valeur par défaut sera réduite à maxLength si nécessaire
        /// </summary>
        static public string AskString(string Message, string defaultValue, bool upperCase, int maxLength)
        {
            // nullIfCancel is false, so cancel returns an empty string.
            return AskString(Message, "", Globals.Langue.ToString(), defaultValue, upperCase, maxLength, false);
        }
        /// <summary>
        /// Global language and empty style; the caller decides whether cancel gives null or "".
        /// </summary>
        static public string AskString(string Message, string defaultValue, bool upperCase, int maxLength, bool nullIfCancel)
        {
            return AskString(Message, "", Globals.Langue.ToString(), defaultValue, upperCase, maxLength, nullIfCancel);
        }
        /// <summary>
        /// Demande une chaine. Si maxLength est supérieur à zéro, la saisie est limité à maxLength. La valeur par défaut sera réduite à maxLength si nécessaire
        /// </summary>
        static public string AskString(string Message, string style, string langue, string defaultValue, bool upperCase, int maxLength)
        {
            // Explicit style and language; cancel gives "".
            return AskString(Message, style, langue, defaultValue, upperCase, maxLength, false);
        }
        static public string AskString(string Message, string style, string langue, string defaultValue, bool upperCase, int maxLength, bool nullIfCancel)
        {
            // Char.MinValue is passed, so the input is not masked.
            return AskString(Message, style, langue, defaultValue, upperCase, maxLength, nullIfCancel, Char.MinValue);
        }
        static public string AskString(string Message, string style, string langue, string defaultValue, bool upperCase, int maxLength, bool nullIfCancel, char passwordChar)
        {
            // A width of -1 keeps the form's designed width.
            return AskString(Message, style, langue, defaultValue, upperCase, maxLength, nullIfCancel, passwordChar, -1);
        }
        /// <summary>
        /// Every AskString overload ends here.
        /// </summary>
        static public string AskString(string Message, string style, string langue, string defaultValue, bool upperCase, int maxLength, bool nullIfCancel, char passwordChar, int formWidth)
        {
            // The style is applied before the form is created.
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }
            // Created without a using block and disposed explicitly before returning.
            Dialogs2.QuestionDialog f = new Dialogs2.QuestionDialog();
            // Zero or a negative width skips the resize.
            if (formWidth > 0)
            {
                // The form is resized to the requested width and shifted left by half the change,
                // so it stays centred. For example, going from 400 to 600 moves it 100 pixels
                // left.
                int diff = formWidth - f.Width;
                f.Width += diff;
                // A smaller width gives a negative diff. Going from 400 to 300 lowers Width by 100
                // and raises Left by 50. Integer division drops the odd pixel, so going from 400
                // to 301 raises Left by 49.
                f.Left -= diff / 2;
            }
            // The default goes in before the length limit, so the Api.Left call below can cut it.
            f.InputTextBox.Text = defaultValue;
            // The header text is cleaned the same way as the other prompts.
            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelCommandButton.Text = Api.Iif_langue(langue, 1);
            if (upperCase)
            {
                // Upper casing is set on the box, so characters typed afterwards appear in upper
                // case.
                f.InputTextBox.CharacterCasing = CharacterCasing.Upper;
            }
            // Only a positive maxLength sets MaxLength. Zero or -1 keeps the designed limit and
            // leaves the default untouched.
            if (maxLength > 0)
            {
                f.InputTextBox.MaxLength = maxLength;
                // MaxLength does not shorten text already present, so the default is cut here. For
                // example, "ABCDEF" with a maximum of 4 becomes "ABCD".
                f.InputTextBox.Text = Api.Left(f.InputTextBox.Text, maxLength);
            }
            // Char.MinValue means no masking. Any other character turns on password mode and shows
            // the key icon.
            if (passwordChar != Char.MinValue)
            {
                // Any character other than Char.MinValue becomes the mask. For example, '*' shows
                // each typed character as an asterisk.
                f.InputTextBox.PasswordChar = passwordChar;
                // The icon is swapped to Resources2.key32 only for masked input.
                f.iconPictureBox.Image = Dialogs2.Resources2.key32;
            }
            string r = null;
            // On cancel the result is null when nullIfCancel is set, otherwise an empty string.
            if (nullIfCancel == false) { r = ""; }
            // Owned by Globals.ScreenWindow. Only OK replaces the cancel value chosen above.
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The box text is returned as it stands, already limited by MaxLength and casing.
                r = f.InputTextBox.Text;
            }
            f.Dispose();
            return r;

        }
        #endregion

        #region AskStrings
        /// <summary>
        /// No upper-casing, no length limit and no 'z' fill.
        /// </summary>
        static public string[] AskStrings(string Message, string defaultValue1, string defaultValue2)
        {
            return AskStrings(Message, defaultValue1, defaultValue2, false, -1);
        }
        /// <summary>
        /// The caller's casing and limit, but no 'z' fill.
        /// </summary>
        static public string[] AskStrings(string Message, string defaultValue1, string defaultValue2, bool upperCase, int maxLength)
        {
            return AskStrings(Message, defaultValue1, defaultValue2, upperCase, maxLength, false);
        }
        /// <summary>
        /// Every AskStrings overload ends here. There is no style or language parameter, and the
        /// cancel caption uses Globals.Langue.
        /// </summary>
        static public string[] AskStrings(string Message, string defaultValue1, string defaultValue2, bool upperCase, int maxLength, bool zzzz)
        {
            Dialogs2.InputDialog f = new Dialogs2.InputDialog();
            f.FirstTextBox.Text = defaultValue1;
            f.SecondTextBox.Text = defaultValue2;
            f.MessagePanel.Text = CleanMessageText(Message);
            f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);

            if (upperCase)
            {
                f.FirstTextBox.CharacterCasing = CharacterCasing.Upper;
                f.SecondTextBox.CharacterCasing = CharacterCasing.Upper;
            }

            // Both boxes share one limit. Their defaults are not shortened here, while AskString
            // trims its single default with Api.Left.
            if (maxLength > 0)
            {
                f.FirstTextBox.MaxLength = maxLength;
                f.SecondTextBox.MaxLength = maxLength;
                // With zzzz set, the second box is filled with 'z' up to the limit (15 when there
                // is no limit), which gives an upper bound for a range. This overwrites
                // defaultValue2.
                if (zzzz)
                {
                    // For example, maxLength 6 puts "zzzzzz" in the second box.
                    f.SecondTextBox.Text = Api.Replicate("z", maxLength);
                }
            }
            else
            {
                if (zzzz)
                {
                    // Without a positive limit, the second box gets fifteen 'z' characters.
                    f.SecondTextBox.Text = Api.Replicate("z", 15);
                }
            }

            string[] valeurRet = null;
            // Null on cancel. OK gives the first box and then the second.
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new string[] { f.FirstTextBox.Text, f.SecondTextBox.Text };
            }
            f.Dispose();
            return valeurRet;

        }
        #endregion

        #region AskTir
        /// <summary>
        /// No pseudo-entries for all parties or all customers.
        /// </summary>
        static public int AskTir()
        {
            return AskTir(false);
        }
        static public int AskTir(bool withAll)
        {
            // When the configured parameter matches and a cash drawer value above 0 is set, that
            // value is returned without querying or asking.
            if (Globals.ParamsMap[Dialogs2.StringPool.GetString(2248446)] == Dialogs2.StringPool.GetString(1878))
            {
                // The shortcut needs both the matching parameter and a positive value. Otherwise
                // the query below runs.
                if (Globals.CashDrawerValue > 0)
                {
                    return Globals.CashDrawerValue;
                }
            }

            // The query text is a pooled format string, completed with one of three pooled values
            // chosen by _Divers.Iif_langue. Its rows carry the tirnom and tircod columns used
            // below.
            DataSet dsTir = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format(Dialogs2.StringPool.GetString(2248467), _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(2248681), Dialogs2.StringPool.GetString(2248712), Dialogs2.StringPool.GetString(884073))));
            // With no rows, the global cash drawer value is returned as is. With exactly one row,
            // that row is returned without showing a dialog.
            if (dsTir == null || dsTir.Tables[0].Rows.Count == 0) { return Globals.CashDrawerValue; }
            // A single row skips the dialog even when withAll is set, because this test runs
            // before the pseudo-rows are added.
            if (dsTir.Tables[0].Rows.Count == 1)
            {
                // Convert.ToInt32 accepts whichever numeric type the tircod column holds.
                return Convert.ToInt32(dsTir.Tables[0].Rows[0]["tircod"]);
            }

            if (withAll)
            {
                // The added rows list the name first and the code second. The pseudo-codes -9 and
                // -8 stand for all parties and all customers.
                dsTir.Tables[0].Rows.Add(new object[] { _Divers.Iif_langue(Globals.Langue, "-- Tous les tiers --", "-- All parties --", "-- Todos los terceros --"), -9 });
                // Rows.Add with an object array fills columns by position, so these rows rely on
                // the query listing the name column before the code column.
                dsTir.Tables[0].Rows.Add(new object[] { _Divers.Iif_langue(Globals.Langue, "-- Tous les clients --", "-- All customers --", "-- Todos los clientes --"), -8 });
            }

            // AskCombo shows tirnom and returns tircod. An Int16 value keeps its numeric form
            // there, and NumericId is read from the result below.
            _Dialogs.DialogAskComboRet tir = AskCombo(_Divers.Iif_langue(Globals.Langue, "Recherche particulière relative à un tiers", @"Access to a particular party", "Recherche particulière relative à un tiers"), dsTir.Tables[0], "tirnom", "tircod");

            // Cancel returns -1, which differs from the pseudo-codes above.
            if (tir == null) { return -1; }
            // A chosen row returns its tircod, while the pseudo-rows return -9 or -8.
            return tir.NumericId;
        }
        #endregion

        #region AskMemo
        /// <summary>
        /// Keeps the cancel button.
        /// </summary>
        static public string AskMemo(string Message, string defaultValue)
        {
            return AskMemo(Message, defaultValue, false);
        }
        /// <summary>
        /// The memo form is created without a using block and disposed explicitly.
        /// </summary>
        static public string AskMemo(string Message, string defaultValue, bool hideCancelButton)
        {
            Dialogs2.TextViewerForm f = new Dialogs2.TextViewerForm();
            f.InputTextBox.Text = defaultValue;
            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelCommandButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // The cancel button is hidden when the message contains "[button2]" or the flag is
            // set, and OK is then centred on the form.
            if (Message.Contains("[button2]") || hideCancelButton)
            {
                // The test uses Message as passed, not the cleaned header text.
                f.CancelCommandButton.Visible = false;
                // For example, a form 500 wide with an OK button 80 wide puts the button at Left
                // 210, that is (500 - 80) / 2.
                f.OkButton.Left = (f.Width - f.OkButton.Width) / 2;
                f.iconPictureBox.Visible = false;
                // With the cancel button gone, the text box gets TabIndex 10.
                f.InputTextBox.TabIndex = 10;
            }
            string valeurRet = null;
            // Null on cancel, otherwise the text as edited.
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.InputTextBox.Text;
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskHtml
        /// <summary>
        /// No style or language parameter. The editor starts with defaultValue as its HtmlText; OK
        /// returns the edited HtmlText and cancel returns null.
        /// </summary>
        static public string AskHtml(string Message, string defaultValue)
        {
            Dialogs2.HtmlEditorDialog f = new Dialogs2.HtmlEditorDialog();
            f.HtmlEditorControl.HtmlText = defaultValue;
            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelCommandButton.Text = Api.Iif_langue(Globals.Langue, 1);
            string valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.HtmlEditorControl.HtmlText;
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskInt
        /// <summary>
        /// Free entry: ShowUpDown is off and no range is set, so the control's own limits apply.
        /// </summary>
        static public int AskInt(string Message, int defaultValue)
        {
            Dialogs2.IntegerInputDialog f = new Dialogs2.IntegerInputDialog();
            // The default is assigned before the control is shown.
            f.integerInput.Value = defaultValue;
            f.integerInput.ShowUpDown = false;
            f.messagePanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // The minimum value of each numeric type is the cancel marker, so callers cannot tell
            // it apart from a genuine entry of that value.
            int valeurRet = Int32.MinValue;
            // Only OK replaces Int32.MinValue.
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.integerInput.Value;
            }
            f.Dispose();
            return valeurRet;
        }
        /// <summary>
        /// Spin buttons step by 1 between minValue and maxValue. The default is assigned before the
        /// range.
        /// </summary>
        static public int AskInt(string Message, int defaultValue, int minValue, int maxValue)
        {
            Dialogs2.IntegerInputDialog f = new Dialogs2.IntegerInputDialog();
            f.integerInput.Value = defaultValue;
            f.integerInput.ShowUpDown = true;
            f.integerInput.Increment = 1;
            f.integerInput.MinValue = minValue;
            f.integerInput.MaxValue = maxValue;
            f.messagePanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // Cancel also gives Int32.MinValue here, whatever the range.
            int valeurRet = Int32.MinValue;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.integerInput.Value;
            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// Both inputs get the same range. Null on cancel, otherwise the first value and then the
        /// second.
        /// </summary>
        static public int[] AskInts(string Message, int defaultValue1, int defaultValue2, int minValue, int maxValue)
        {
            Dialogs2.TwoIntsDialog f = new Dialogs2.TwoIntsDialog();
            f.FirstNumberInput.Value = defaultValue1;
            f.FirstNumberInput.ShowUpDown = true;
            f.SecondNumberInput.Value = defaultValue2;
            f.SecondNumberInput.ShowUpDown = true;
            f.FirstNumberInput.MinValue = minValue;
            f.FirstNumberInput.MaxValue = maxValue;
            f.SecondNumberInput.MinValue = minValue;
            f.SecondNumberInput.MaxValue = maxValue;
            f.MessagePanel.Text = CleanMessageText(Message);
            f.CancelActionButton.Text = Api.Iif_langue(Globals.Langue, 1);
            int[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new int[] { f.FirstNumberInput.Value, f.SecondNumberInput.Value };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskInt64
        /// <summary>
        /// Same pattern as AskInt, for 64-bit values: free entry, with Int64.MinValue marking
        /// cancel.
        /// </summary>
        static public Int64 AskInt64(string Message, Int64 defaultValue)
        {
            Dialogs2.NumberInputDialog f = new Dialogs2.NumberInputDialog();
            f.NumericInput.Value = defaultValue;
            f.NumericInput.ShowUpDown = false;
            f.InfoPanel.Text = CleanMessageText(Message);
            f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            Int64 valeurRet = Int64.MinValue;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.NumericInput.Value;
            }
            f.Dispose();
            return valeurRet;
        }
        /// <summary>
        /// Bounded 64-bit entry with spin buttons. No Increment is set here, unlike the bounded
        /// AskInt.
        /// </summary>
        static public Int64 AskInt64(string Message, Int64 defaultValue, Int64 minValue, Int64 maxValue)
        {
            Dialogs2.NumberInputDialog f = new Dialogs2.NumberInputDialog();
            f.NumericInput.Value = defaultValue;
            f.NumericInput.ShowUpDown = true;
            f.NumericInput.MinValue = minValue;
            f.NumericInput.MaxValue = maxValue;
            f.InfoPanel.Text = CleanMessageText(Message);
            f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            Int64 valeurRet = Int64.MinValue;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.NumericInput.Value;
            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// Two 64-bit values sharing one range; null on cancel.
        /// </summary>
        static public Int64[] AskInt64s(string Message, Int64 defaultValue1, Int64 defaultValue2, Int64 minValue, Int64 maxValue)
        {
            Dialogs2.IntegerPairDialog f = new Dialogs2.IntegerPairDialog();
            f.FirstNumberInput.Value = defaultValue1;
            f.FirstNumberInput.ShowUpDown = true;
            f.SecondNumberInput.Value = defaultValue2;
            f.SecondNumberInput.ShowUpDown = true;
            f.FirstNumberInput.MinValue = minValue;
            f.FirstNumberInput.MaxValue = maxValue;
            f.SecondNumberInput.MinValue = minValue;
            f.SecondNumberInput.MaxValue = maxValue;
            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelCommandButton.Text = Api.Iif_langue(Globals.Langue, 1);
            Int64[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new Int64[] { f.FirstNumberInput.Value, f.SecondNumberInput.Value };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskHours
        /// <summary>
        /// Both WorkTime values are shown as text. On OK, the boxes' WorkTimeValue properties are
        /// returned, start first; cancel gives null.
        /// </summary>
        static public DevComponents.Schedule.Model.WorkTime[] AskHours(string Message, DevComponents.Schedule.Model.WorkTime defaultValue1, DevComponents.Schedule.Model.WorkTime defaultValue2)
        {
            Dialogs2.HourRangeDialog f = new Dialogs2.HourRangeDialog();
            // Times are preset as HH:mm, for example 8:05 becomes "08:05".
            f.StartHourBox.Text = defaultValue1.Hour.ToString().PadLeft(2, '0') + ":" + defaultValue1.Minute.ToString().PadLeft(2, '0');
            // For example, 17:30 becomes "17:30" and 0:00 becomes "00:00".
            f.EndHourBox.Text = defaultValue2.Hour.ToString().PadLeft(2, '0') + ":" + defaultValue2.Minute.ToString().PadLeft(2, '0');
            f.MessagePanel.Text = CleanMessageText(Message);
            f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            DevComponents.Schedule.Model.WorkTime[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new DevComponents.Schedule.Model.WorkTime[] { f.StartHourBox.WorkTimeValue, f.EndHourBox.WorkTimeValue };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskDouble
        /// <summary>
        /// mask becomes the control's DisplayFormat, and Double.MinValue is returned unless OK is
        /// pressed.
        /// </summary>
        static public double AskDouble(string Message, double defaultValue, string mask)
        {
            Dialogs2.DoubleInputDialog f = new Dialogs2.DoubleInputDialog();
            f.doubleInput.Value = defaultValue;
            f.doubleInput.DisplayFormat = mask;
            f.messagePanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            double valeurRet = Double.MinValue;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = f.doubleInput.Value;
            }
            f.Dispose();
            return valeurRet;
        }
        /// <summary>
        /// Each value gets its own mask. Null on cancel, otherwise the first value and then the
        /// second.
        /// </summary>
        static public double[] AskDoubles(string Message, double defaultValue1, double defaultValue2, string mask1, string mask2)
        {
            Dialogs2.DoubleValueDialog f = new Dialogs2.DoubleValueDialog();
            f.FirstValueInput.Value = defaultValue1;
            f.FirstValueInput.DisplayFormat = mask1;
            f.SecondValueInput.DisplayFormat = mask2;
            f.MessagePanel.Text = CleanMessageText(Message);
            f.SecondValueInput.Value = defaultValue2;
            f.CancelChoiceButton.Text = Api.Iif_langue(Globals.Langue, 1);
            double[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new double[] { f.FirstValueInput.Value, f.SecondValueInput.Value };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskDepot
        /// <summary>
        /// The machine name is the preselected id, and no all-PCs entry is added.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskPc(string Message)
        {
            return AskPc(Message, System.Environment.MachineName, false);
        }
        static public _Dialogs.DialogAskComboRet AskPc(string Message, string defaultId, bool withAll)
        {
            // This family checks Globals.RepData, while AnswerOkCancel and AnswerYesNo check
            // Globals.RepDataValue.
            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            // The query text comes from Dialogs2.StringPool; its rows carry assid and assnam.
            DataSet dspc = Api.Zselect(Globals.RepData, Dialogs2.StringPool.GetString(2248990));

            // A null result, or one with no table, returns null without showing anything, the same
            // value as cancel.
            if (dspc == null || dspc.Tables.Count < 1) { return null; }

            // Api.TrimEndDataTable runs on the table before it is bound.
            Api.TrimEndDataTable((DataTable)dspc.Tables[0]);

            if (withAll)
            {
                // The all entry has an empty assid, as in AskDepot.
                DataRow NewRow = dspc.Tables[0].NewRow(); NewRow["assid"] = "";
                NewRow["assnam"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les PC --", "-- All PCs --", "-- All the PCs --");
                dspc.Tables[0].Rows.Add(NewRow);
            }
            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            f.itemComboBox.DataSource = dspc.Tables[0];
            f.itemComboBox.DisplayMember = "assnam";
            f.itemComboBox.ValueMember = "assid";
            // The default is selected only when a row with that id exists, so an unknown machine
            // name leaves the list's own selection.
            if (dspc.Tables[0].Select(string.Format("assid = {0}", Api.UnquoteSql(defaultId))).Length > 0)
            {
                // Reached only when the DataTable.Select filter built from
                // Api.UnquoteSql(defaultId) matches at least one row.
                f.itemComboBox.SelectedValue = defaultId;
            }

            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // SelectedValue is turned into a string, so the all entry comes back with an empty
                // id.
                valeurRet = new _Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
            }
            f.Dispose();
            return valeurRet;
        }



        static public _Dialogs.DialogAskComboRet AskDepot(string Message)
        {
            // Version 740 or above on SQL takes the custom default depot. Otherwise the AS1317
            // parameter supplies it.
            if (Globals.VersionNumber >= 740 && Globals.TypeDbValue == TypeDbEnum.SQL)
            {
                return AskDepot(Message, Globals.DepotDefCustom, false);
            }
            return AskDepot(Message, Globals.ParamsMap["AS1317"], false);
        }
        /// <summary>
        /// The AskDepot overloads end here.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskDepot(string Message, string defaultId, bool withAll)
        {

            // Checked before the user's depot list is read, so an empty data directory throws
            // before any query runs.
            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            // A user tied to depots sees only those depots and never gets the "all" entry.
            if (Globals.CurrentUser["asscod"].ToString() != "")
            {
                withAll = false;
            }
            // asscod is inserted as it stands between the parentheses, so its text must already be
            // a valid IN list. An empty asscod adds no WHERE. A pooled ending is appended in both
            // cases.
            string SelectString = "select assid, assnam from ass" + (Globals.CurrentUser["asscod"].ToString() != "" ? " where assid in (" + Globals.CurrentUser["asscod"].ToString() + ")" : "") + Dialogs2.StringPool.GetString(284293);
            // Runs against Globals.RepData.
            DataSet dsdpt = Api.Zselect(Globals.RepData, SelectString);
            if (dsdpt == null || dsdpt.Tables.Count < 1) { return null; }

            // Trimmed before binding, as in AskPc.
            Api.TrimEndDataTable((DataTable)dsdpt.Tables[0]);

            if (withAll)
            {
                DataRow NewRow = dsdpt.Tables[0].NewRow();
                // The "all" entry uses an empty id, so callers test for "" to detect it.
                NewRow["assid"] = "";
                NewRow["assnam"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les dépôts --", "-- All the deposits --", "-- All the storages --");
                dsdpt.Tables[0].Rows.Add(NewRow);
            }

            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            f.itemComboBox.DataSource = dsdpt.Tables[0];
            f.itemComboBox.DisplayMember = "assnam";
            f.itemComboBox.ValueMember = "assid";
            // Unlike AskPc, the default is assigned without first checking that a row holds it.
            f.itemComboBox.SelectedValue = defaultId;
            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The id comes back as a string, empty for the all entry.
                valeurRet = new _Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
            }
            f.Dispose();
            return valeurRet;

        }

        /// <summary>
        /// Both combos start on the same default, chosen by the same version rule as AskDepot.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskDepots(string Message)
        {
            if (Globals.VersionNumber >= 740 && Globals.TypeDbValue == TypeDbEnum.SQL)
            {
                return AskDepots(Message, Globals.DepotDefCustom, Globals.DepotDefCustom, false);
            }
            return AskDepots(Message, Globals.ParamsMap["AS1317"], Globals.ParamsMap["AS1317"], false);
        }
        /// <summary>
        /// Same query, restriction and all entry as AskDepot, shown in two combos.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskDepots(string Message, string defaultId1, string defaultId2, bool withAll)
        {

            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            if (Globals.CurrentUser["asscod"].ToString() != "")
            {
                withAll = false;
            }
            string SelectString = "select assid, assnam from ass" + (Globals.CurrentUser["asscod"].ToString() != "" ? " where assid in (" + Globals.CurrentUser["asscod"].ToString() + ")" : "") + Dialogs2.StringPool.GetString(284293);
            DataSet dsdpt = Api.Zselect(Globals.RepData, SelectString);
            if (dsdpt == null || dsdpt.Tables.Count < 1) { return null; }

            Api.TrimEndDataTable((DataTable)dsdpt.Tables[0]);

            if (withAll)
            {
                DataRow NewRow = dsdpt.Tables[0].NewRow();
                NewRow["assid"] = "";
                NewRow["assnam"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les dépôts --", "-- All the deposits --", "-- All the storages --");
                dsdpt.Tables[0].Rows.Add(NewRow);
            }

            Dialogs2.ComboSelectDialog f = new Dialogs2.ComboSelectDialog();
            f.firstCombo.DataSource = dsdpt.Tables[0];
            f.firstCombo.DisplayMember = "assnam";
            f.firstCombo.ValueMember = "assid";
            // The first combo is bound to the original table.
            f.firstCombo.SelectedValue = defaultId1;

            // The second combo is bound to a copy, because two combos on one table would share a
            // single current position.
            f.secondCombo.DataSource = dsdpt.Tables[0].Copy();
            // The copy is made after the all entry is added, so both lists contain it.
            f.secondCombo.DisplayMember = "assnam";
            f.secondCombo.ValueMember = "assid";
            // The second default is applied to the copy, independently of the first.
            f.secondCombo.SelectedValue = defaultId2;

            f.headerPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Null on cancel. OK gives the first pick and then the second.
                valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
            {
                new _Dialogs.DialogAskComboRet(f.firstCombo.SelectedValue.ToString(), f.firstCombo.Text),
                new _Dialogs.DialogAskComboRet(f.secondCombo.SelectedValue.ToString(), f.secondCombo.Text)
            };
            }
            f.Dispose();
            return valeurRet;

        }
        #endregion

        #region AskUser
        /// <summary>
        /// No all entry, with the current user preselected.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskUser(string Message)
        {
            return AskUser(Message, false);
        }
        /// <summary>
        /// A null default means the current user.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskUser(string Message, bool withAll)
        {
            return AskUser(Message, withAll, null);
        }


        /// <summary>
        /// The AskUser overloads end here.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskUser(string Message, bool withAll, string defaultValue)
        {
            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            // Lists each user whose usegro or userac is non-empty, ordered by usecod. DISTINCT
            // drops repeated pairs.
            string SelectString = "select distinct usecod, usenom from use where (usegro<>'' or userac<>'') order by usecod";
            DataSet dsuse = Api.Zselect(Globals.RepData, SelectString);

            if (dsuse == null || dsuse.Tables.Count < 1) { return null; }

            Api.TrimEndDataTable((DataTable)dsuse.Tables[0]);

            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            // The table is bound before the all entry is added. A bound DataTable reports new rows
            // to the combo, so the entry still appears.
            f.itemComboBox.DataSource = dsuse.Tables[0];

            if (withAll)
            {
                DataRow NewRow = dsuse.Tables[0].NewRow();
                // An empty usecod marks the all entry.
                NewRow["usecod"] = "";
                NewRow["usenom"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les opérateurs --", "-- All the operators --", "-- Todos los operadores --");
                dsuse.Tables[0].Rows.Add(NewRow);
            }

            f.itemComboBox.DisplayMember = "usenom";
            f.itemComboBox.ValueMember = "usecod";
            // Without a default, the current user is preselected.
            f.itemComboBox.SelectedValue = defaultValue != null ? defaultValue : Globals.UserId;
            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The code comes back as a string, empty for the all entry.
                valeurRet = new _Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
            }
            f.Dispose();
            return valeurRet;

        }

        /// <summary>
        /// No all entry.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskUsers(string Message)
        {
            return AskUsers(Message, false);
        }
        /// <summary>
        /// Both defaults are null, so both combos start on the current user.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskUsers(string Message, bool withAll)
        {
            return AskUsers(Message, withAll, null, null);
        }

        /// <summary>
        /// The AskUsers overloads end here.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskUsers(string Message, bool withAll, string defaultValue1, string defaultValue2)
        {
            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            string SelectString = "select distinct usecod, usenom from use where (usegro<>'' or userac<>'') order by usecod";
            DataSet dsuse = Api.Zselect(Globals.RepData, SelectString);

            if (dsuse == null || dsuse.Tables.Count < 1) { return null; }

            Api.TrimEndDataTable((DataTable)dsuse.Tables[0]);

            Dialogs2.ComboSelectDialog f = new Dialogs2.ComboSelectDialog();
            f.firstCombo.DataSource = dsuse.Tables[0];

            if (withAll)
            {
                DataRow NewRow = dsuse.Tables[0].NewRow();
                NewRow["usecod"] = "";
                NewRow["usenom"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les opérateurs --", "-- All the operators --", "-- Todos los operadores --");
                dsuse.Tables[0].Rows.Add(NewRow);
            }

            f.firstCombo.DisplayMember = "usenom";
            f.firstCombo.ValueMember = "usecod";
            // Each combo falls back to the current user on its own when its default is null.
            f.firstCombo.SelectedValue = defaultValue1 != null ? defaultValue1 : Globals.UserId;

            // Copied after the all entry is added, so the second list contains it too.
            f.secondCombo.DataSource = dsuse.Tables[0].Copy();
            f.secondCombo.DisplayMember = "usenom";
            f.secondCombo.ValueMember = "usecod";
            f.secondCombo.SelectedValue = defaultValue2 != null ? defaultValue2 : Globals.UserId;

            f.headerPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
              {
                new _Dialogs.DialogAskComboRet(f.firstCombo.SelectedValue.ToString(), f.firstCombo.Text),
                new _Dialogs.DialogAskComboRet(f.secondCombo.SelectedValue.ToString(), f.secondCombo.Text)
              };
            }
            f.Dispose();
            return valeurRet;


        }

        #endregion

        #region AskRadioButton
        /// <summary>
        /// Builds a radio list from listOfItems with selectedItem preselected.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskRadioButtons(string Message, List<_BaseClasses.TorlevikComboItem> listOfItems, int selectedItem)
        {
            using (_Dialogs.DialogAskRadioButtons f = new RennoRio._Dialogs.DialogAskRadioButtons(listOfItems, selectedItem))
            {
                f.panel.Text = CleanMessageText(Message);
                // Owned by Globals.iw.
                DialogResult dialogResult = f.ShowDialog(Globals.iw);
                if (f.DialogResult != DialogResult.OK)
                {
                    return null;
                }
                // f.result is read before the using block disposes the form.
                return f.result;
            }
        }
        #endregion

        #region AskRep
        /// <summary>
        /// No all entry.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskRep(string Message)
        {
            return AskRep(Message, false);
        }
        /// <summary>
        /// This family sets no default selection, so the combo keeps its own first position.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskRep(string Message, bool withAll)
        {
            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            // Ordered by regnom, so the list is alphabetical by name.
            string SelectString = "select distinct regcod, regnom from reg order by regnom";
            DataSet dsreg = Api.Zselect(Globals.RepData, SelectString);

            if (dsreg == null || dsreg.Tables.Count < 1) { return null; }

            Api.TrimEndDataTable((DataTable)dsreg.Tables[0]);

            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            f.itemComboBox.DataSource = dsreg.Tables[0];

            // As in AskUser, the all entry is added after binding and has an empty regcod.
            if (withAll)
            {
                DataRow NewRow = dsreg.Tables[0].NewRow();
                NewRow["regcod"] = "";
                NewRow["regnom"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les représentants --", "-- All the representatives --", "-- Todos los  representantes --");
                dsreg.Tables[0].Rows.Add(NewRow);
            }

            f.itemComboBox.DisplayMember = "regnom";
            f.itemComboBox.ValueMember = "regcod";
            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The code comes back as a string, empty for the all entry.
                valeurRet = new _Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// No all entry.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskReps(string Message)
        {
            return AskReps(Message, false);
        }
        /// <summary>
        /// Same query and all entry as AskRep, shown in two combos with no defaults.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskReps(string Message, bool withAll)
        {
            if (Globals.RepData == "") { throw new ApplicationException("RepData not defined"); }

            string SelectString = "select distinct regcod, regnom from reg order by regnom";
            DataSet dsreg = Api.Zselect(Globals.RepData, SelectString);

            if (dsreg == null || dsreg.Tables.Count < 1) { return null; }

            Api.TrimEndDataTable((DataTable)dsreg.Tables[0]);

            Dialogs2.ComboSelectDialog f = new Dialogs2.ComboSelectDialog();
            f.firstCombo.DataSource = dsreg.Tables[0];

            if (withAll)
            {
                DataRow NewRow = dsreg.Tables[0].NewRow();
                NewRow["regcod"] = "";
                NewRow["regnom"] = _Divers.Iif_langue(Globals.Langue, "-- Tous les représentants --", "-- All the representatives --", "-- Todos los  representantes --");
                dsreg.Tables[0].Rows.Add(NewRow);
            }

            f.firstCombo.DisplayMember = "regnom";
            f.firstCombo.ValueMember = "regcod";

            // Copied after the all entry is added, so the second list contains it too.
            f.secondCombo.DataSource = dsreg.Tables[0].Copy();
            f.secondCombo.DisplayMember = "regnom";
            f.secondCombo.ValueMember = "regcod";

            f.headerPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Null on cancel. OK gives the first pick and then the second.
                valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
              {
                new _Dialogs.DialogAskComboRet(f.firstCombo.SelectedValue.ToString(), f.firstCombo.Text),
                new _Dialogs.DialogAskComboRet(f.secondCombo.SelectedValue.ToString(), f.secondCombo.Text)
              };
            }
            f.Dispose();
            return valeurRet;

        }
        #endregion

        #region AskExercice
        /// <summary>
        /// 0 asks for the default period.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskExercice(string Message)
        {
            return AskExercice(Message, 0);
        }
        /// <summary>
        /// Makes no query: the list comes from Globals.CptaExercicesTable.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskExercice(string Message, byte defaultExercice)
        {
            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            // ValueMember and DisplayMember are set before the data source, and the globals table
            // is copied so the dialog cannot change it.
            f.itemComboBox.ValueMember = "exccod";
            f.itemComboBox.DisplayMember = "exclib";
            f.itemComboBox.DataSource = (DataTable)Globals.CptaExercicesTable.Copy();
            // Zero means no default, and the usual default period is picked instead.
            if (defaultExercice > 0)
            {
                // A non-zero value is matched against exccod.
                f.itemComboBox.SelectedValue = defaultExercice;
            }
            else
            {
                // _Divers.SelectDefaultPeriod chooses the starting entry.
                _Divers.SelectDefaultPeriod(f.itemComboBox);
            }

            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            RennoRio._Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The value comes back through Convert.ToInt16 in numeric form, while AskExercices
                // returns strings.
                valeurRet = new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.itemComboBox.SelectedValue), f.itemComboBox.Text);
            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// Two copies of the same table, so each combo selects on its own. No defaults are set, and
        /// both values come back as strings.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskExercices(string Message)
        {
            Dialogs2.ComboSelectDialog f = new Dialogs2.ComboSelectDialog();
            f.firstCombo.ValueMember = "exccod";
            f.firstCombo.DisplayMember = "exclib";
            f.firstCombo.DataSource = (DataTable)Globals.CptaExercicesTable.Copy();
            f.secondCombo.ValueMember = "exccod";
            f.secondCombo.DisplayMember = "exclib";
            f.secondCombo.DataSource = (DataTable)Globals.CptaExercicesTable.Copy();
            f.headerPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            _Dialogs.DialogAskComboRet[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new _Dialogs.DialogAskComboRet[]
            {
                new _Dialogs.DialogAskComboRet(f.firstCombo.SelectedValue.ToString(), f.firstCombo.Text),
                new _Dialogs.DialogAskComboRet(f.secondCombo.SelectedValue.ToString(), f.secondCombo.Text)
            };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskPeriod
        /// <summary>
        /// No default, and the blank period allowed.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskPeriod(string Message)
        {
            return AskPeriod(Message, null, false);
        }
        static public _Dialogs.DialogAskComboRet AskPeriod(string Message, string defaultValue, bool dotNotAddBlankPeriod)
        {
            // defaultValue and dotNotAddBlankPeriod go straight to PeriodPickerForm.
            Dialogs2.PeriodPickerForm f = new Dialogs2.PeriodPickerForm(defaultValue, dotNotAddBlankPeriod);
            f.InfoPanel.Text = CleanMessageText(Message);
            f.CancelBtn.Text = Api.Iif_langue(Globals.Langue, 1);
            _Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The period code comes back as a string.
                valeurRet = new _Dialogs.DialogAskComboRet(f.PeriodTree.SelectedValue.ToString(), f.PeriodTree.Text);
            }
            f.Dispose();
            return valeurRet;
        }

        static public _Dialogs.DialogAskComboRet[] AskPeriods(string Message)
        {
            // No defaults, with both flags false.
            return AskPeriods(Message, null, null, false, false);
        }
        /// <summary>
        /// The AskPeriods overloads end here.
        /// </summary>
        static public _Dialogs.DialogAskComboRet[] AskPeriods(string Message, string defaultValue1, string defaultValue2, bool dotNotAddBlankPeriods, bool noOpeningNoClosing)
        {
            Dialogs2.PeriodSelectionForm f = new Dialogs2.PeriodSelectionForm(dotNotAddBlankPeriods, noOpeningNoClosing);
            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // Both defaults must be non-empty for either to be used. Otherwise the year combo gets
            // the default period and the trees keep their own selection. When used, each default
            // must hold at least three characters, or Substring throws.
            if (string.IsNullOrEmpty(defaultValue1) == false && string.IsNullOrEmpty(defaultValue2) == false)
            {
                // The first three characters hold the year. When both periods share a year, that
                // year is selected; otherwise 0 is selected, so both years can be offered.
                if (defaultValue1.Substring(0, 3) == defaultValue2.Substring(0, 3))
                {
                    // For example, "012A" and "012B" share "012", which byte.Parse turns into 12.
                    // A prefix that is not a number from 0 to 255 makes byte.Parse throw.
                    f.yearComboBox.SelectedValue = byte.Parse(defaultValue1.Substring(0, 3).Trim());
                }
                else
                {
                    f.yearComboBox.SelectedValue = (byte)0;
                }
                // The trees are set after the year combo.
                f.startPeriodTree.SelectedValue = defaultValue1;
                f.endPeriodTree.SelectedValue = defaultValue2;
            }
            else
            {
                _Divers.SelectDefaultPeriod(f.yearComboBox);
            }
            _Dialogs.DialogAskComboRet[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Null on cancel. OK gives the start period and then the end period, as strings.
                valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
            {
                new _Dialogs.DialogAskComboRet(f.startPeriodTree.SelectedValue.ToString(), f.startPeriodTree.Text),
                new _Dialogs.DialogAskComboRet(f.endPeriodTree.SelectedValue.ToString(), f.endPeriodTree.Text)
            };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskJournal
        /// <summary>
        /// No type limits: the full int range.
        /// </summary>
        static public _Dialogs.DialogAskPieceRet AskJournal(string Message, _Dialogs.AskPieceEnum Type, int DefaultType, bool AllowTypeChange, string whereClause)
        {
            return AskJournal(Message, Type, DefaultType, AllowTypeChange, whereClause, Int32.MinValue, int.MaxValue);
        }
        static public _Dialogs.DialogAskPieceRet AskJournal(string Message, _Dialogs.AskPieceEnum Type, int DefaultType, bool AllowTypeChange, string whereClause, int minType, int maxType)
        {
            // The fourth constructor argument is true here and false in AskPiece. IncludeDistant
            // is passed as false.
            Dialogs2.PieceSelectionDialog f = new Dialogs2.PieceSelectionDialog(Type, DefaultType, AllowTypeChange, true, whereClause, minType, maxType, false);
            f.headerPanel.Text = CleanMessageText(Message);
            _Dialogs.DialogAskPieceRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The type index is 1-based, and 0 means no single type was chosen. The dialog's
                // result is then null even after OK.
                int dummyIndex = 0;
                // The null test comes before Count is read.
                if (f.pieceList.SelectedIndices != null)
                {
                    if (f.pieceList.SelectedIndices.Count == 1)
                    {
                        // For example, the third type in the list, at index 2, becomes 3.
                        dummyIndex = f.pieceList.SelectedIndices[0] + 1;
                    }
                }
                if (dummyIndex != 0)
                {
                    // OK with a type chosen but no detail row selected still returns null.
                    if (f.detailList.SelectedItems.Count != 0)
                        valeurRet = new _Dialogs.DialogAskPieceRet(dummyIndex, f.detailList.SelectedItems[0].Text, 0L);
                }
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskPiece
        static public _Dialogs.DialogAskPieceRet AskPiece(string Message, _Dialogs.AskPieceEnum Type, int DefaultType, bool AllowTypeChange)
        {
            // No extra WHERE text, and IncludeDistant off.
            return AskPiece(Message, Type, DefaultType, AllowTypeChange, null);
        }
        static public _Dialogs.DialogAskPieceRet AskPiece(string Message, _Dialogs.AskPieceEnum Type, int DefaultType, bool AllowTypeChange, bool IncludeDistant)
        {
            // No extra WHERE text.
            return AskPiece(Message, Type, DefaultType, AllowTypeChange, null, IncludeDistant);
        }
        static public _Dialogs.DialogAskPieceRet AskPiece(string Message, _Dialogs.AskPieceEnum Type, int DefaultType, bool AllowTypeChange, string compl_where)
        {
            // IncludeDistant off.
            return AskPiece(Message, Type, DefaultType, AllowTypeChange, compl_where, false);
        }
        static public _Dialogs.DialogAskPieceRet AskPiece(string Message, _Dialogs.AskPieceEnum Type, int DefaultType, bool AllowTypeChange, string compl_where, bool IncludeDistant)
        {
            // Same dialog as AskJournal, with the fourth argument false, the full type range, and
            // the caller's compl_where and IncludeDistant.
            Dialogs2.PieceSelectionDialog f = new Dialogs2.PieceSelectionDialog(Type, DefaultType, AllowTypeChange, false, compl_where, Int32.MinValue, int.MaxValue, IncludeDistant);

            f.headerPanel.Text = CleanMessageText(Message);
            _Dialogs.DialogAskPieceRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                int dummyIndex = 0;
                if (f.pieceList.SelectedIndices != null)
                {
                    if (f.pieceList.SelectedIndices.Count == 1)
                    {
                        dummyIndex = f.pieceList.SelectedIndices[0] + 1;
                    }
                }
                if (dummyIndex != 0)
                {
                    // Unlike AskJournal, the third value is the dialog's numberInput value instead
                    // of 0.
                    if (f.detailList.SelectedItems.Count != 0)
                        valeurRet = new _Dialogs.DialogAskPieceRet(dummyIndex, f.detailList.SelectedItems[0].Text, f.numberInput.Value);
                }
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskPlans
        static public _Dialogs.DialogAskComboRet[] AskPlans(string Message, int maxplans)
        {
            // Clamped to the range 1 to 4. The result array has exactly that many levels.
            maxplans = Math.Max(1, maxplans);
            // For example, 0 becomes 1, 7 becomes 4 and 3 stays 3.
            maxplans = Math.Min(4, maxplans);
            // The form is built with the clamped count, so the form and the result array agree.
            Dialogs2.SelectionDialog3 f = new Dialogs2.SelectionDialog3(maxplans);
            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelBtn.Text = Api.Iif_langue(Globals.Langue, 1);
            _Dialogs.DialogAskComboRet[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Each level's value goes through Convert.ToInt16, so every combo value must
                // convert to a 16-bit integer.
                if (maxplans == 4)
                {
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
                  {
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level1Combo.SelectedValue), f.Level1Combo.Text),
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level2Combo.SelectedValue), f.Level2Combo.Text),
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level3Combo.SelectedValue), f.Level3Combo.Text),
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level4Combo.SelectedValue), f.Level4Combo.Text)
                  };
                }
                else if (maxplans == 3)
                {
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
                   {
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level1Combo.SelectedValue), f.Level1Combo.Text),
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level2Combo.SelectedValue), f.Level2Combo.Text),
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level3Combo.SelectedValue), f.Level3Combo.Text)
                   };

                }
                else if (maxplans == 2)
                {
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
                   {
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level1Combo.SelectedValue), f.Level1Combo.Text),
                  new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level2Combo.SelectedValue), f.Level2Combo.Text)
                   };
                }
                else
                {
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet[]
                   {
                   new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.Level1Combo.SelectedValue), f.Level1Combo.Text)
                   };
                }
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskDate
        /// <summary>
        /// Today's date as the default.
        /// </summary>
        static public DateTime[] AskDate(string Message)
        {
            return AskDate(Message, DateTime.Today);
        }
        /// <summary>
        /// Returns a one-element array rather than a DateTime, so null can mark cancel.
        /// </summary>
        static public DateTime[] AskDate(string Message, DateTime date)
        {
            Dialogs2.DateSelectDialog f = new Dialogs2.DateSelectDialog();
            f.headerPanel.Text = CleanMessageText(Message);
            f.dateInput.Value = date;
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            DateTime[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                valeurRet = new DateTime[] { f.dateInput.Value };

            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// Both dates default to today.
        /// </summary>
        static public DateTime[] AskDates(string Message)
        {
            return AskDates(Message, DateTime.Today, DateTime.Today);
        }
        /// <summary>
        /// Uses _Dialogs.DialogAskDates rather than a Dialogs2 form; Button2 gets the cancel
        /// caption.
        /// </summary>
        static public DateTime[] AskDates(string Message, DateTime date1, DateTime date2)
        {
            _Dialogs.DialogAskDates f = new RennoRio._Dialogs.DialogAskDates();
            f.TextPanel.Text = CleanMessageText(Message);
            f.dateTimeInput1.Value = date1;
            f.dateTimeInput2.Value = date2;
            f.Button2.Text = Api.Iif_langue(Globals.Langue, 1);
            DateTime[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Null on cancel. OK gives the first date and then the second.
                valeurRet = new DateTime[] { f.dateTimeInput1.Value, f.dateTimeInput2.Value };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskMonthYear

        /// <summary>
        /// For example, in March 2024 the default is "03/2024".
        /// </summary>
        static public string AskMonthYear(string Message)
        {
            return AskMonthYear(Message, DateTime.Today.Month.ToString().PadLeft(2, '0') + "/" + DateTime.Today.Year.ToString().PadLeft(4, '0'));
        }

        /// <summary>
        /// The text is set first; on OK, the control's Value is read back and padded.
        /// </summary>
        static public string AskMonthYear(string Message, string monthYear)
        {
            Dialogs2.MonthYearDialog f = new Dialogs2.MonthYearDialog();
            f.InfoPanel.Text = CleanMessageText(Message);
            f.MonthYearInput.Text = monthYear;
            f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            string valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Values are left-padded to 7 characters as MM/YYYY. For example, " 3/2024"
                // becomes "03/2024".
                valeurRet = f.MonthYearInput.Value.TrimStart().PadLeft(7, '0');
            }
            f.Dispose();
            return valeurRet;
        }

        /// <summary>
        /// The same month and year start both ends of the range.
        /// </summary>
        static public string[] AskMonthYears(string Message)
        {
            string from = DateTime.Today.Month.ToString().PadLeft(2, '0') + "/" + DateTime.Today.Year.ToString().PadLeft(4, '0');
            return AskMonthYears(Message, from, from);
        }

        static public string[] AskMonthYears(string Message, string monthYear1, string monthYear2)
        {
            Dialogs2.DateRangeDialog2 f = new Dialogs2.DateRangeDialog2();
            f.MessagePanel.Text = CleanMessageText(Message);
            f.StartMonthYear.Text = monthYear1;
            f.EndMonthYear.Text = monthYear2;
            f.CancelActionButton.Text = Api.Iif_langue(Globals.Langue, 1);
            string[] valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Both ends get the same padding as in AskMonthYear.
                valeurRet = new string[] { f.StartMonthYear.Value.TrimStart().PadLeft(7, '0'), f.EndMonthYear.Value.TrimStart().PadLeft(7, '0') };
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskSeq

        /// <summary>
        /// contenu goes straight to PageSelectDialog, after the style is applied.
        /// </summary>
        static public string AskSeqForMenu(string Message, string style, string langue, string contenu)
        {
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            // Created without a using block and disposed explicitly.
            Dialogs2.PageSelectDialog f = new Dialogs2.PageSelectDialog(contenu);
            f.messagePanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(langue, 1);
            string retVal = "";
            DialogResult dialogResult = f.ShowDialog(Globals.ScreenWindow);
            // The selected page is read whatever the dialog result, so cancel returns whatever the
            // dialog holds.
            retVal = f.SelectedPage;
            f.Dispose();
            return retVal;
        }
        /// <summary>
        /// whereClause is extended with the user's depot list when asscod is set.
        /// </summary>
        static public string AskSeqOneType(string Message, string whereClause)
        {
            if (Globals.CurrentUser["asscod"].ToString() != "")
            {
                // The depot list is stored ready for an IN clause, as in the other depot queries.
                whereClause += " AND assid in (" + Globals.CurrentUser["asscod"].ToString() + ")";
            }

            // whereClause is placed after the fixed conditions inside the parentheses, so it must
            // start with an operator such as AND. For example, with Globals.Langue cast to 2, the
            // filter reads langue=1 or langue=2.
            DataSet dsData = Api.Zselect(Globals.RepData, string.Format("SELECT trpcod, trplib FROM rpg WHERE ((langue=1 or langue={0}) AND (trptyp=0 or trptyp=3) {1}) ORDER BY trplib", (int)Globals.Langue, whereClause));
            // A null result returns "" without showing anything. An empty table still shows the
            // dialog, with empty content.
            if (dsData == null) { return ""; }
            string contenu = "";
            // Each row adds trpcod, the trimmed trplib and a CR, in trplib order.
            foreach (DataRow row in dsData.Tables[0].Rows)
            {
                // Each entry is the code followed by the trimmed label, and entries are separated
                // by CR. This is the content format PageSelectDialog receives.
                contenu += row["trpcod"].ToString() + row["trplib"].ToString().Trim() + "\r";
            }

            Dialogs2.PageSelectDialog f = new Dialogs2.PageSelectDialog(contenu);
            f.messagePanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            string retVal = "";
            DialogResult dialogResult = f.ShowDialog(Globals.ScreenWindow);
            // SelectedPage is read whatever the dialog result, as in AskSeqForMenu.
            retVal = f.SelectedPage;
            f.Dispose();
            return retVal;
        }
        #endregion

        #region AskList
        /// <summary>
        /// No tunnel object and no table, so the list comes from the global tunnel.
        /// </summary>
        static public string AskList(string Message, string style, ApiLangues langue, string ParDefaut)
        {
            return AskList(Message, style, langue.ToString(), ParDefaut, null);
        }
        /// <summary>
        /// With a FoxObject, the list is read through a new Tunnel around it.
        /// </summary>
        static public string AskList(string Message, string style, string langue, string ParDefaut, object FoxObject)
        {
            return AskList(Message, style, langue, ParDefaut, FoxObject, null);
        }
        static public string AskList(string Message, string style, string langue, string ParDefaut, object FoxObject, DataTable dt)
        {
            return AskList(Message, style, langue, ParDefaut, FoxObject, dt, false);
        }
        /// <summary>
        /// The caller's table, with an empty style and the global language.
        /// </summary>
        static public string AskList(string Message, string ParDefaut, DataTable dt)
        {
            return AskList(Message, "", Globals.Langue.ToString(), ParDefaut, null, dt, false);
        }
        /// <summary>
        /// showListIfOnlyOne is false, so a single row skips the dialog.
        /// </summary>
        static public string AskList(string Message, string style, string langue, string ParDefaut, object FoxObject, DataTable dt, bool removeCancelButton)
        {
            return AskList(Message, style, langue, ParDefaut, FoxObject, dt, removeCancelButton, false);
        }
        static public string AskList(string Message, string style, string langue, string ParDefaut, object FoxObject, DataTable dt, bool removeCancelButton, bool showListIfOnlyOne)
        {
            return AskList(Message, style, langue, ParDefaut, FoxObject, dt, removeCancelButton, showListIfOnlyOne, false);
        }
        /// <summary>
        /// Every AskList overload ends here.
        /// </summary>
        static public string AskList(string Message, string style, string langue, string ParDefaut, object FoxObject, DataTable dt, bool removeCancelButton, bool showListIfOnlyOne, bool returnNullIfCancel)
        {


            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }

            Tunnel t;
            // Without FoxObject, the shared Globals.TunnelInstance is used. Otherwise a new Tunnel
            // wraps the given object.
            if (FoxObject == null)
            {
                t = Globals.TunnelInstance;
            }
            else
            {
                t = new Tunnel(FoxObject);
            }

            // With no table given, the list is read from the tunnel's "askList1" XML.
            if (dt == null) { dt = t.DataTableFromXml("askList1"); }

            string rVal = "";

            // A single row is returned straight away without showing the list, unless
            // showListIfOnlyOne is set.
            if (showListIfOnlyOne == false)
            {
                // Zero rows do not trigger the shortcut, so an empty list is still shown. The
                // single row's value is read from its Result column.
                if (dt.Rows.Count == 1)
                {
                    return dt.Rows[0]["Result"].ToString();
                }
            }

            Dialogs2.ListSelectionForm f;
            try
            {
                // Any exception while building the form is shown in plain MessageBoxes: the outer
                // message first, then the inner one if it is non-empty. "" is then returned, even
                // when returnNullIfCancel is set.
                f = new Dialogs2.ListSelectionForm(dt, ParDefaut, false, removeCancelButton);
            }
            catch (Exception ex)
            {
                DialogResult dialogResult = MessageBox.Show(ex.Message);
                if (ex.InnerException != null) { if (ex.InnerException.Message != "") { DialogResult innerResult = MessageBox.Show(ex.InnerException.Message); } }
                return "";
            }


            f.HeaderPanel.Text = CleanMessageText(Message);
            // The icon is hidden together with the cancel button.
            if (removeCancelButton)
            {
                f.CancelBtn.Visible = false;
                f.IconBox.Visible = false;
            }
            else
            {
                f.CancelBtn.Text = Api.Iif_langue(langue, 1);
            }
            // Owned by Globals.ScreenWindow.
            f.ShowDialog(Globals.ScreenWindow);
            // Without returnNullIfCancel, the selected key is returned even after cancel.
            if (returnNullIfCancel)
            {
                // With returnNullIfCancel set, only OK returns the key; any other result gives
                // null.
                if (f.DialogResult != DialogResult.OK)
                {
                    rVal = null;
                }
                else
                {
                    rVal = f.SelectedKey;
                }
            }
            else
            {
                rVal = f.SelectedKey;
            }
            f.Dispose();


            return rVal;
        }


        /// <summary>
        /// Checkboxes off.
        /// </summary>
        static public string[] AskListMulti(string Message, string ParDefaut, DataTable dt, bool removeCancelButton, bool showListIfOnlyOne)
        {
            return AskListMulti(Message, ParDefaut, dt, removeCancelButton, showListIfOnlyOne, false);
        }
        /// <summary>
        /// No tunnel fallback: dt is read directly, so it must not be null.
        /// </summary>
        static public string[] AskListMulti(string Message, string ParDefaut, DataTable dt, bool removeCancelButton, bool showListIfOnlyOne, bool showCheckBoxes)
        {

            // A single row returns a one-element array built from its Result column.
            if (showListIfOnlyOne == false)
            {
                if (dt.Rows.Count == 1)
                {
                    return new string[] { dt.Rows[0]["Result"].ToString() };
                }
            }

            Dialogs2.ListSelectionForm f;
            try
            {
                f = new Dialogs2.ListSelectionForm(dt, ParDefaut, showCheckBoxes, removeCancelButton);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (ex.InnerException != null) { if (ex.InnerException.Message != "") { DialogResult innerResult = MessageBox.Show(ex.InnerException.Message); } }
                // A construction failure returns null, the same as cancel.
                return null;
            }

            f.HeaderPanel.Text = CleanMessageText(Message);
            // Checkboxes and multi-select exclude each other. With checkboxes, the checked item
            // names are returned. Otherwise the selected row indices are mapped back to the
            // table's Result column.
            f.ItemList.MultiSelect = !showCheckBoxes;
            if (removeCancelButton)
            {
                f.CancelBtn.Visible = false;
                f.IconBox.Visible = false;
            }
            else
            {
                f.CancelBtn.Text = Api.Iif_langue(Globals.Langue, 1);
            }

            // Owned by Globals.ScreenWindow.
            DialogResult retVal = f.ShowDialog(Globals.ScreenWindow);
            string[] rVal = null;
            if (f.DialogResult == DialogResult.OK)
            {
                if (showCheckBoxes == false)
                {
                    // An OK with nothing selected gives an empty array. Cancel gives null.
                    if (f.ItemList.SelectedIndices == null) { rVal = new string[0]; }
                    else
                    {
                        // For example, selected indices 0 and 3 give the Result values of dt rows
                        // 0 and 3, in the order SelectedIndices lists them.
                        rVal = new string[f.ItemList.SelectedIndices.Count];
                        int i = 0;
                        foreach (int rIndex in f.ItemList.SelectedIndices)
                        {
                            rVal[i] = dt.Rows[rIndex]["Result"].ToString();
                            i++;
                        }
                    }
                }
                else
                {
                    List<string> l = new List<string>();
                    foreach (ListViewItem item in f.ItemList.Items)
                    {
                        // The checked items' Name values are returned, not dt's Result column.
                        if (item.Checked) { l.Add(item.Name); }
                    }
                    rVal = l.ToArray();
                }

            }
            f.Dispose();


            return rVal;
        }
        #endregion

        #region AskReportings
        /// <summary>
        /// Takes its list from a new Tunnel around FoxObject and shows it with the open and save
        /// buttons visible.
        /// </summary>
        static public string AskReportingsLegacy(string Message, string style, string langue, string ParDefaut, string sig, object FoxObject)
        {
            // Sets the global language as a side effect, so later dialogs also use this language.
            Globals.Langue = Api.ApiLangueFromString(langue);
            if (style != "")
            {
                _Divers.ChangeStyle(style);
            }
            // A Tunnel is always built from FoxObject here; Globals.TunnelInstance is not used.
            Tunnel t = new Tunnel(FoxObject);
            DataTable dt = t.DataTableFromXml("askFastReport");
            // The third argument is true, as when AskListMulti shows checkboxes, and the cancel
            // button is kept.
            Dialogs2.ListSelectionForm f = new Dialogs2.ListSelectionForm(dt, ParDefaut, true, false);

            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelBtn.Text = Api.Iif_langue(langue, 1);
            f.OpenButton.Tooltip = _Divers.Iif_langue(langue, "Paramétrer les modèles prédéfinis", "Set up predefined templates", "Configuración de los modelos de base");
            f.SaveButton.Tooltip = _Divers.Iif_langue(langue, "Paramétrer l'équipement", "Customize the peripheral devices", "Customize the peripheral devices");

            // The tunnel's evaluated "Result" string becomes the form's initial directory.
            f.InitialDirectory = t.EvalString("Result");
            // The owner code is padded to 10 characters.
            f.OwnerCode = sig.PadRight(10);
            // DialogTitle receives the language string.
            f.DialogTitle = langue;
            f.OpenButton.Visible = true;
            f.SaveButton.Visible = true;
            string rVal = "";
            DialogResult retVal = f.ShowDialog(Globals.ScreenWindow);
            // SelectedKey is returned whatever the dialog result.
            rVal = f.SelectedKey;

            f.Dispose();

            return rVal;
        }
        #endregion

        #region registre

        #region variables
        /// <summary>
        /// Shared between AxGetRegistry and AxSetRegistry for the span of one dialog. GetFile and
        /// PutFile reset it to null first, and its being non-null afterwards tells them a folder
        /// was read from the registry and should be saved back.
        /// </summary>
        static private Microsoft.Win32.RegistryKey c_oRegistry = null;
        #endregion

        #region AxGetRegistry
        /// <summary>
        /// Returns the remembered folder stored under "_DIR_" plus the trimmed extension, or ""
        /// when none is stored.
        /// </summary>
        static private string AxGetRegistry(string TemplateExtension, string suffix)
        {
            // The registry subkey is derived from the current working directory, so installations
            // run from different directories keep separate remembered folders.
            string sSoft = _Divers.RegistrySubKeyForFolder(System.IO.Directory.GetCurrentDirectory());
            // A blank or space-only suffix adds no level. For example, suffix "X1" gives
            // Software\<derived path>\X1.
            if (suffix.Trim() != "")
            {
                // Backslashes in the suffix are doubled before it is appended, so the suffix stays
                // part of one subkey name under the derived path.
                sSoft = sSoft + @"\" + suffix.Replace(@"\", @"\\");
            }

            // The key is opened writable and kept in the static field until AxSetRegistry closes
            // it. A get must therefore come before the matching set.
            c_oRegistry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\" + sSoft, true);

            // Check whether the reg key has been created previously
            if (c_oRegistry == null)
            {
                // On first use the subkey does not exist yet. Creating it here means the later
                // SetValue always has an open key.
                c_oRegistry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\" + sSoft);
            }

            // Retrieve the configuration
            return c_oRegistry.GetValue("_DIR_" + TemplateExtension.Trim(), "").ToString();
        }
        #endregion

        #region AxSetRegistry
        /// <summary>
        /// Requires an earlier AxGetRegistry call that left the key open. The key is closed and
        /// cleared in every case. An empty value is not written, so a cancelled dialog keeps the
        /// folder stored before.
        /// </summary>
        static private void AxSetRegistry(string TemplateExtension, string sValue)
        {
            // An empty value is skipped. The value name matches the one AxGetRegistry reads.
            if (sValue != "")
            {
                c_oRegistry.SetValue("_DIR_" + TemplateExtension.Trim(), sValue);
            }

            // Closing the key and clearing the field lets the next GetFile, PutFile or GetDir
            // start from a null key.
            c_oRegistry.Close();
            c_oRegistry = null;
        }
        #endregion

        #endregion

        #region PutFile, GetFile, PutSqlFile, GetSqlFile
        /// <summary>
        /// Enum language and no default file name.
        /// </summary>
        static public string GetFile(string FileExtensions, string Text, string InitialDirectory, bool AllowNewFile, ApiLangues Langue, int MVersion, string multi_dossiers_ID)
        {
            return GetFile(FileExtensions, Text, InitialDirectory, AllowNewFile, Langue.ToString(), MVersion, multi_dossiers_ID, null);
        }
        /// <summary>
        /// Converts the enum language to its string form.
        /// </summary>
        static public string GetFile(string FileExtensions, string Text, string InitialDirectory, bool AllowNewFile, ApiLangues Langue, int MVersion, string multi_dossiers_ID, string defaultFileName)
        {
            return GetFile(FileExtensions, Text, InitialDirectory, AllowNewFile, Langue.ToString(), MVersion, multi_dossiers_ID, defaultFileName);
        }

        /// <summary>
        /// No default file name.
        /// </summary>
        static public string GetFile(string FileExtensions, string Text, string InitialDirectory, bool AllowNewFile, string Langue, int MVersion, string multi_dossiers_ID)
        {
            return GetFile(FileExtensions, Text, InitialDirectory, AllowNewFile, Langue, MVersion, multi_dossiers_ID, null);
        }
        /// <summary>
        /// Every GetFile overload ends here.
        /// </summary>
        static public string GetFile(string FileExtensions, string Text, string InitialDirectory, bool AllowNewFile, string Langue, int MVersion, string multi_dossiers_ID, string defaultFileName)
        {
            // Fenêtre d'ouverture de fichiers
            c_oRegistry = null;
            // Created without a using block and disposed explicitly after the choice is read.
            System.Windows.Forms.OpenFileDialog Getfilegeneric = new System.Windows.Forms.OpenFileDialog();

            Getfilegeneric.Title = Text;
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            // This keeps the subkey that AxGetRegistry derives from the current directory the same
            // from one call to the next.
            Getfilegeneric.RestoreDirectory = true;
            // The filter is built in the caller's language, converted from its string form.
            Getfilegeneric.Filter = BuildFileFilter(FileExtensions, MercatorApi.Api.ApiLangueFromString(Langue));
            // The default extension is taken from the first "*." entry of the list, up to the next
            // "|". The same value also serves as the registry tag for the remembered folder.
            Getfilegeneric.DefaultExt = MercatorApi.Api.StrExtract(FileExtensions, "*.", "|");
            Getfilegeneric.InitialDirectory = InitialDirectory;
            string dir;
            // Below version 730, or with a null InitialDirectory, the registry is not touched and
            // c_oRegistry stays null.
            if (MVersion >= 730 && InitialDirectory != null)
            {
                // The remembered folder is used only when the caller passes this exact default
                // directory (case-insensitive) and the version is 730 or above. Any other initial
                // directory is honoured as given.
                if (InitialDirectory.ToLower() == @"c:\mercuri")
                {
                    // multi_dossiers_ID is the registry suffix, so each ID keeps its own folder
                    // for each extension.
                    dir = AxGetRegistry(Getfilegeneric.DefaultExt, multi_dossiers_ID);
                    if (dir != null)
                    {
                        if (dir != "")
                        {
                            // A remembered folder that has since been deleted is ignored, and the
                            // dialog keeps the caller's directory.
                            if (System.IO.Directory.Exists(dir))
                            {
                                Getfilegeneric.InitialDirectory = dir;
                            }
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(defaultFileName) == false)
            {
                // The default name is preset only when that file already exists in the chosen
                // start folder.
                if (File.Exists(Api.AddBS(Getfilegeneric.InitialDirectory) + defaultFileName))
                {
                    // Only the name is set; the folder is the dialog's InitialDirectory.
                    Getfilegeneric.FileName = defaultFileName;
                }
            }

            // With CheckFileExists off, a name that does not exist yet is accepted. AddExtension
            // appends DefaultExt when the typed name has none.
            if (AllowNewFile == true)
            {
                Getfilegeneric.CheckFileExists = false;
                Getfilegeneric.AddExtension = true;
            }
            string valeurRet = "";
            // Owned by Globals.ScreenWindow when it is set, otherwise shown with no owner.
            if (Globals.ScreenWindow != null)
            {
                if (Getfilegeneric.ShowDialog(Globals.ScreenWindow) == System.Windows.Forms.DialogResult.OK)
                {
                    // The full path of the chosen file, or "" after cancel.
                    if (Getfilegeneric.FileName != "") { valeurRet = Getfilegeneric.FileName; }
                }
            }
            else
            {
                if (Getfilegeneric.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (Getfilegeneric.FileName != "") { valeurRet = Getfilegeneric.FileName; }
                }
            }
            Getfilegeneric.Dispose();

            // The folder of the chosen file is written back under the same extension tag. On
            // cancel the value is empty and AxSetRegistry writes nothing, but the key is still
            // closed.
            if (MVersion >= 730)
            {
                // Non-null only when AxGetRegistry ran during this call, since the field was reset
                // at the start.
                if (c_oRegistry != null)
                {
                    // DefaultExt is read after Dispose. It is a plain property and is still
                    // available at that point.
                    AxSetRegistry(Getfilegeneric.DefaultExt, Api.JustPath(valeurRet));
                }
            }
            // "" on cancel.
            return valeurRet;

        }


        /// <summary>
        /// Builds a Display/Result table from the files found under each root with its mask, and
        /// lets AskList pick one.
        /// </summary>
        static public string GetFileFromMask(string Text, string[] Roots, string[] Masks)
        {
            DataTable dtDir = new DataTable();

            // Display and Result are the columns that AskList and its single-row shortcut read.
            dtDir.Columns.Add("Display", typeof(string));
            dtDir.Columns.Add("Result", typeof(string));


            // Roots and masks are paired by position, and any unpaired extra entries are ignored.
            for (int i = 0; i < Math.Min(Roots.Length, Masks.Length); i++)
            {


                string[] files = null;
                try
                {
                    // A missing or unreadable root throws here. The empty catch leaves files null,
                    // so that root is skipped.
                    files = System.IO.Directory.GetFiles(Roots[i], Masks[i]);
                }
                catch
                {
                }
                if (files != null)
                {
                    foreach (string enum1 in files)
                    {
                        DataRow row = dtDir.NewRow();
                        // Display gets Api.JustStem of the path, and Result gets the full path.
                        row["Display"] = MercatorApi.Api.JustStem(enum1);
                        row["Result"] = enum1;
                        dtDir.Rows.Add(row);
                    }
                }
            }
            // Shows file names without extension and returns the full path. With a single match it
            // is returned without asking.
            return AskList(Text, "", Globals.Langue.ToString(), "", null, dtDir).Trim();

        }
        /// <summary>
        /// AllowNewFile off.
        /// </summary>
        static public string GetSqlFile(string Text, Api.SqlFilePathRoots root, string[] Masks)
        {
            return GetSqlFile(Text, root, Masks, false);
        }
        static public string GetSqlFile(string Text, Api.SqlFilePathRoots root, string[] Masks, bool AllowNewFile)
        {
            // The Tablexe root is refused by every SQL file and folder picker.
            if (root == Api.SqlFilePathRoots.Tablexe)
                throw new ApplicationException("Mauvais code root");
            // The masks, root and flag go to SqlFileDialog. The using block disposes it after the
            // choice is read.
            using (Dialogs2.SqlFileDialog f = new Dialogs2.SqlFileDialog(Masks, root, AllowNewFile))
            {
                f.Description.Text = Text;
                f.ShowDialog(Globals.ScreenWindow);
                if (f.DialogResult == DialogResult.OK)
                {
                    // Cancel returns "" rather than null, as GetFile does.
                    return f.SelectedItem;
                }
                else
                {
                    return "";
                }
            }

        }

        static public string PutSqlFile(string Text, Api.SqlFilePathRoots root, string ext)
        {
            // No default file name.
            return PutSqlFile(Text, root, ext, null);
        }

        /// <summary>
        /// A single extension and an optional default name.
        /// </summary>
        static public string PutSqlFile(string Text, Api.SqlFilePathRoots root, string ext, string defaultFileName)
        {
            if (root == Api.SqlFilePathRoots.Tablexe)
                throw new ApplicationException("Mauvais code root");
            using (Dialogs2.SqlFileDialog f = new Dialogs2.SqlFileDialog(ext, root))
            {
                f.Description.Text = Text;
                if (string.IsNullOrEmpty(defaultFileName) == false)
                {
                    // The default name prefills nameBox when one is given.
                    f.nameBox.Text = defaultFileName;
                }
                DialogResult retVal = f.ShowDialog(Globals.ScreenWindow);
                if (f.DialogResult == DialogResult.OK)
                {
                    return f.SelectedItem;
                }
                else
                {
                    return "";
                }
            }

        }

        /// <summary>
        /// Passes null together with the root. OK returns SelectedItem; any other result returns
        /// "".
        /// </summary>
        static public string GetSqlDir(string Text, Api.SqlFilePathRoots root)
        {
            if (root == Api.SqlFilePathRoots.Tablexe)
                throw new ApplicationException("Mauvais code root");
            using (Dialogs2.SqlFileDialog f = new Dialogs2.SqlFileDialog(null, root))
            {
                f.Description.Text = Text;
                DialogResult retVal = f.ShowDialog(Globals.ScreenWindow);
                if (f.DialogResult == DialogResult.OK)
                {
                    return f.SelectedItem;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Converts the enum language to its string form.
        /// </summary>
        static public string PutFile(string FileExtensions, string Text, string InitialDirectory, string DefaultFileName, ApiLangues Langue, int MVersion, string multi_dossiers_ID)
        {
            return PutFile(FileExtensions, Text, InitialDirectory, DefaultFileName, Langue.ToString(), MVersion, multi_dossiers_ID);
        }
        /// <summary>
        /// A save dialog with the same filter, default extension and remembered-folder rules as
        /// GetFile.
        /// </summary>
        static public string PutFile(string FileExtensions, string Text, string InitialDirectory, string DefaultFileName, string Langue, int MVersion, string multi_dossiers_ID)
        {

            // Fenêtre de sauvegarde de fichiers
            c_oRegistry = null;
            // Created without a using block and disposed explicitly after the choice is read.
            System.Windows.Forms.SaveFileDialog Getfilegeneric = new System.Windows.Forms.SaveFileDialog();
            Getfilegeneric.Title = Text;
            Getfilegeneric.RestoreDirectory = true;
            Getfilegeneric.Filter = BuildFileFilter(FileExtensions, MercatorApi.Api.ApiLangueFromString(Langue));
            Getfilegeneric.DefaultExt = MercatorApi.Api.StrExtract(FileExtensions, "*.", "|");
            // Unlike GetFile, the default name is preset without checking that the file exists;
            // only an empty name is skipped.
            if (DefaultFileName != "") { Getfilegeneric.FileName = DefaultFileName; }
            Getfilegeneric.InitialDirectory = InitialDirectory;
            string dir;

            // Same conditions as in GetFile: version 730 or above, and the exact default
            // directory.
            if (MVersion >= 730 && InitialDirectory != null)
            {
                if (InitialDirectory.ToLower() == @"c:\mercuri")
                {
                    // multi_dossiers_ID is the registry suffix, as in GetFile.
                    dir = AxGetRegistry(Getfilegeneric.DefaultExt, multi_dossiers_ID);
                    if (dir != null)
                    {
                        if (dir != "")
                        {
                            if (System.IO.Directory.Exists(dir))
                            {
                                Getfilegeneric.InitialDirectory = dir;
                            }
                        }
                    }
                }
            }

            string valeurRet = "";
            if (Globals.ScreenWindow != null)
            {
                if (Getfilegeneric.ShowDialog(Globals.ScreenWindow) == System.Windows.Forms.DialogResult.OK)
                {
                    if (Getfilegeneric.FileName != "") { valeurRet = Getfilegeneric.FileName; }
                }
            }
            else
            {
                if (Getfilegeneric.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (Getfilegeneric.FileName != "") { valeurRet = Getfilegeneric.FileName; }
                }
            }
            Getfilegeneric.Dispose();

            if (MVersion >= 730)
            {
                if (c_oRegistry != null)
                {
                    // The folder of the chosen path is saved, or nothing after cancel, and the key
                    // is closed either way.
                    AxSetRegistry(Getfilegeneric.DefaultExt, Api.JustPath(valeurRet));
                }
            }
            return valeurRet;

        }
        #endregion

        #region GetDir
        /// <summary>
        /// SQL folder picker starting at InitialRoot; "" on cancel.
        /// </summary>
        static public string GetDir(MercatorApi.Api.SqlFilePathRoots InitialRoot)
        {

            using (Dialogs2.SqlFolderPickerForm f = new Dialogs2.SqlFolderPickerForm(InitialRoot))
            {
                DialogResult retVal = f.ShowDialog(Globals.ScreenWindow);
                if (f.DialogResult == DialogResult.OK)
                {
                    return f.SelectedFolder;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// No new-folder button and no registry tag.
        /// </summary>
        static public string GetDir(string InitialDirectory, string Text)
        {
            return GetDir(InitialDirectory, Text, false, null);
        }
        /// <summary>
        /// No new-folder button; the folder is remembered under the tag.
        /// </summary>
        static public string GetDir(string InitialDirectory, string Text, string tagForRegistryKey)
        {
            return GetDir(InitialDirectory, Text, false, tagForRegistryKey);
        }
        /// <summary>
        /// The registry is not used.
        /// </summary>
        static public string GetDir(string InitialDirectory, string Text, bool ShowNewFolderButton)
        {
            return GetDir(InitialDirectory, Text, ShowNewFolderButton, null);
        }
        /// <summary>
        /// The disk GetDir overloads end here.
        /// </summary>
        static public string GetDir(string InitialDirectory, string Text, bool ShowNewFolderButton, string tagForRegistryKey)
        {

            System.Windows.Forms.FolderBrowserDialog SelectRepertory = new System.Windows.Forms.FolderBrowserDialog();
            SelectRepertory.Description = Text;
            SelectRepertory.ShowNewFolderButton = ShowNewFolderButton;
            // When a registry tag is given, the remembered folder replaces whatever
            // InitialDirectory the caller passed. The key is scoped to the data directory.
            if (string.IsNullOrEmpty(tagForRegistryKey) == false)
            {
                // The suffix is RepDataValue, so remembered folders are kept per data directory,
                // and the tag becomes the value name after "_DIR_".
                InitialDirectory = AxGetRegistry(tagForRegistryKey, Globals.RepDataValue);
            }
            if (string.IsNullOrEmpty(InitialDirectory) == false)
            {
                // A folder that no longer exists leaves SelectedPath at its default.
                if (System.IO.Directory.Exists(InitialDirectory))
                {
                    SelectRepertory.SelectedPath = InitialDirectory;
                }
            }

            string valeurRet = "";
            // Owned by Globals.ScreenWindow when it is set, otherwise shown with no owner.
            if (Globals.ScreenWindow != null)
            {
                if (SelectRepertory.ShowDialog(Globals.ScreenWindow) == System.Windows.Forms.DialogResult.OK)
                {
                    if (SelectRepertory.SelectedPath != "")
                    {
                        valeurRet = SelectRepertory.SelectedPath;
                    }
                }
            }
            else
            {
                if (SelectRepertory.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (SelectRepertory.SelectedPath != "")
                    {
                        valeurRet = SelectRepertory.SelectedPath;
                    }
                }
            }
            // Disposed before the registry write; only the copied path string is used afterwards.
            SelectRepertory.Dispose();

            // The folder is saved only when one was chosen and a tag was given. On cancel with a
            // tag, the key opened by AxGetRegistry stays open until the next get replaces it.
            if (valeurRet != "")
            {
                if (string.IsNullOrEmpty(tagForRegistryKey) == false)
                {
                    AxSetRegistry(tagForRegistryKey, valeurRet);
                }
            }
            return valeurRet;

        }
        #endregion

        #region CleanMessageText
        /// <summary>
        /// The message texts shown by the Ask and Answer methods, and by the box path of Stop, pass
        /// through here. Three replacements with strings from Dialogs2.StringPool run in order: the
        /// first removes a string, the second turns another into CRLF, and the third swaps one
        /// string for another. A null message throws, since Replace is called on it.
        /// </summary>
        internal static string CleanMessageText(string message)
        {
            message = message.Replace(Dialogs2.StringPool.GetString(1315), "");
            message = message.Replace(Dialogs2.StringPool.GetString(1312), Global.vbCrLf);
            message = message.Replace(Dialogs2.StringPool.GetString(578800), Dialogs2.StringPool.GetString(1631710));
            return message;
        }
        #endregion

        #region packages fichiers

        /// <summary>
        /// Turns a compact extension list into a file dialog filter with labels in the given
        /// language. French gets an extra pass that rewrites each label; other languages get one
        /// last substitution instead. Replacements run in a fixed order, so an earlier one can
        /// change what a later one matches.
        /// </summary>
        static internal string BuildFileFilter(string FileExtensions, MercatorApi.ApiLangues langue)
        {
            // txt holds the label found by the previous pass. Starting it empty makes the first
            // search key the marker alone.
            string txt = "";

            // Each Replace swaps a pooled token for one of three pooled values chosen by
            // _Divers.Iif_langue. In this first one, the first value is the searched token itself.
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(1813479), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(1813479), Dialogs2.StringPool.GetString(1813498), Dialogs2.StringPool.GetString(1813527)));
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249437), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(2249458), Dialogs2.StringPool.GetString(2249473), Dialogs2.StringPool.GetString(2249494)));
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249517), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(1625071), Dialogs2.StringPool.GetString(978719), Dialogs2.StringPool.GetString(978730)));
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249534), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(1812616), Dialogs2.StringPool.GetString(2249551), Dialogs2.StringPool.GetString(2249564)));
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249583), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(2249600), Dialogs2.StringPool.GetString(2249609), Dialogs2.StringPool.GetString(2249622)));
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249643), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(1625235), Dialogs2.StringPool.GetString(1625246), Dialogs2.StringPool.GetString(1625261)));
            // These two substitutions share one format string in the chosen language and differ
            // only in the argument placed into it.
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249660), string.Format(_Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(2249691), Dialogs2.StringPool.GetString(2249708), Dialogs2.StringPool.GetString(2249731)), Dialogs2.StringPool.GetString(2249754)));
            FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(2249775), string.Format(_Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(2249691), Dialogs2.StringPool.GetString(2249708), Dialogs2.StringPool.GetString(2249731)), Dialogs2.StringPool.GetString(2249806)));

            if (langue == ApiLangues.F)
            {
                // A marker is added in front so the first label can be found by the same search as
                // the following ones. It is stripped off again after the loop.
                FileExtensions = Dialogs2.StringPool.GetString(2532) + FileExtensions;
                // Walks the filter string label by label: each pass extracts the text between the
                // previous label, lower-cased and followed by the marker, and the closing marker,
                // then rewrites that occurrence. The loop ends once no further match is found.
                while (MercatorApi.Api.StrExtract(FileExtensions, txt.ToLower() + Dialogs2.StringPool.GetString(2532), Dialogs2.StringPool.GetString(2249827)) != "")
                {
                    // The search key uses the trimmed, lower-cased label from the previous pass.
                    txt = MercatorApi.Api.StrExtract(FileExtensions, txt.ToLower().Trim() + Dialogs2.StringPool.GetString(2532), Dialogs2.StringPool.GetString(2249827));
                    // The found label plus the closing marker is replaced by a pooled opening
                    // string, the lower-cased label and a pooled closing string. The next pass
                    // then searches after that lower-cased label.
                    FileExtensions = FileExtensions.Replace(txt + Dialogs2.StringPool.GetString(2249827), Dialogs2.StringPool.GetString(2249840) + txt.ToLower() + Dialogs2.StringPool.GetString(5243));
                }
                // Removes the single leading character added before the loop. This assumes the
                // added prefix is exactly one character long.
                FileExtensions = FileExtensions.Substring(1, FileExtensions.Length - 1);
            }
            else
            {
                // The non-French path makes one more pooled substitution, where the first value
                // given to Iif_langue is again the searched token itself.
                FileExtensions = FileExtensions.Replace(Dialogs2.StringPool.GetString(1574597), _Divers.Iif_langue(langue, Dialogs2.StringPool.GetString(1574597), Dialogs2.StringPool.GetString(2249857), Dialogs2.StringPool.GetString(1045201)));
            }

            // The finished filter string, as the GetFile and PutFile dialogs receive it in their
            // Filter property.
            return FileExtensions;
        }

        #endregion

        #region AskCombo

        /// <summary>
        /// Result is the value member, so the pick comes back as Int16, and no default is selected.
        /// </summary>
        static public RennoRio._Dialogs.DialogAskComboRet AskCombo(string Message, List<_BaseClasses.TorlevikComboItem> ListItems)
        {
            return AskCombo(Message, ListItems, "Result", null);
        }
        /// <summary>
        /// No default selection.
        /// </summary>
        static public RennoRio._Dialogs.DialogAskComboRet AskCombo(string Message, List<_BaseClasses.TorlevikComboItem> ListItems, string valueMember)
        {
            return AskCombo(Message, ListItems, valueMember, null);
        }
        /// <summary>
        /// The list-based AskCombo overloads end here.
        /// </summary>
        static public RennoRio._Dialogs.DialogAskComboRet AskCombo(string Message, List<_BaseClasses.TorlevikComboItem> ListItems, string valueMember, object defaultValue)
        {
            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            f.itemComboBox.DisplayMember = "Display";
            f.itemComboBox.ValueMember = valueMember;
            // DisplayMember and ValueMember are set before DataSource, so binding uses them from
            // the start.
            f.itemComboBox.DataSource = ListItems;
            if (defaultValue != null)
            {
                // Only a non-null default is applied; otherwise the combo keeps its first
                // position.
                f.itemComboBox.SelectedValue = defaultValue;
            }
            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // With an empty list OK is disabled, so only cancel can close the dialog.
            if (ListItems.Count == 0)
            {
                f.okButton.Enabled = false;
            }
            _Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // "Result" is returned as Int16 and "ResultByte" as a byte widened to short. Any
                // other member is returned as its string form.
                if (valueMember == "Result")
                {
                    // Values of "Result" must convert to Int16.
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet(Convert.ToInt16(f.itemComboBox.SelectedValue), f.itemComboBox.Text);
                }
                else if (valueMember == "ResultByte")
                {
                    // For example, a ResultByte of 5 comes back as the short 5.
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet((short)Convert.ToByte(f.itemComboBox.SelectedValue), f.itemComboBox.Text);
                }
                else
                {
                    // Any other member comes back through ToString.
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
                }
            }
            f.Dispose();
            return valeurRet;

        }

        /// <summary>
        /// The display and value columns come from the caller, and no default is selected.
        /// </summary>
        static public RennoRio._Dialogs.DialogAskComboRet AskCombo(string Message, DataTable dt, string displayMember, string valueMember)
        {
            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            f.itemComboBox.DisplayMember = displayMember;
            f.itemComboBox.ValueMember = valueMember;
            f.itemComboBox.DataSource = dt;
            f.infoPanel.Text = CleanMessageText(Message);
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // An empty table disables OK, so only cancel, which gives null, can close the dialog.
            if (dt.Rows.Count == 0)
            {
                f.okButton.Enabled = false;
            }
            _Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Int16 values keep their numeric form. Any other type is returned as a string.
                if (f.itemComboBox.SelectedValue.GetType() == typeof(Int16))
                {
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet(Convert.ToInt16(f.itemComboBox.SelectedValue), f.itemComboBox.Text);
                }
                else
                {
                    valeurRet = new RennoRio._Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
                }
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskComboTree
        /// <summary>
        /// A tree selection over dt, with groupMember passed as GroupingMembers.
        /// </summary>
        static public _Dialogs.DialogAskComboRet AskComboTree(string Message, System.Data.DataTable dt, string displayMember, string valueMember, string groupMember)
        {
            Dialogs2.SelectionDialog f = new Dialogs2.SelectionDialog();
            f.ItemTree.DisplayMembers = displayMember;
            f.ItemTree.GroupingMembers = groupMember;
            f.ItemTree.ValueMember = valueMember;
            f.ItemTree.DataSource = dt;
            f.HeaderPanel.Text = CleanMessageText(Message);
            f.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            if (dt.Rows.Count == 0)
            {
                f.OkButton.Enabled = false;
            }
            _Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // Same type rule as AskCombo with a DataTable: an Int16 value stays numeric, and
                // anything else becomes a string.
                if (f.ItemTree.SelectedValue.GetType() == typeof(Int16))
                {
                    valeurRet = new _Dialogs.DialogAskComboRet(Convert.ToInt16(f.ItemTree.SelectedValue), f.ItemTree.Text);
                }
                else
                {
                    valeurRet = new _Dialogs.DialogAskComboRet(f.ItemTree.SelectedValue.ToString(), f.ItemTree.Text);
                }
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskComptaMultiDossier
        /// <summary>
        /// With withoutDefault false, the list starts with a pooled default entry, followed by the
        /// suffixes found.
        /// </summary>
        static public RennoRio._Dialogs.DialogAskComboRet AskComptaMultiDossier(bool withoutDefault)
        {
            List<_BaseClasses.TorlevikComboItem> ListItems = new List<_BaseClasses.TorlevikComboItem>();

            if (!withoutDefault)
            {
                // The default entry uses the same text for display and value.
                ListItems.Add(new _BaseClasses.TorlevikComboItem(Dialogs2.StringPool.GetString(1122086), Dialogs2.StringPool.GetString(1122086)));
            }

            // Outside IsMajuroFlag, the suffixes come from the .adb files in Globals.RepData.
            if (!Globals.IsMajuroFlag)
            {
                System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(Globals.RepData);
                // Files named with the accounting alias plus a suffix and ".adb" are listed. The
                // suffix becomes both the display text and the value.
                System.IO.FileInfo[] Files = d.GetFiles(Globals.AccountingAliasValue + "*.adb");
                foreach (System.IO.FileInfo file in Files)
                {
                    // For example, alias "AB" and file "...\ABX1.adb" give "X1" after
                    // upper-casing. A file whose text between the alias and ".ADB" is empty is
                    // skipped.
                    string sigle = MercatorApi.Api.StrExtract(file.FullName.ToUpper(), Globals.AccountingAliasValue.ToUpper(), ".ADB");
                    if (sigle != "")
                    {
                        _BaseClasses.TorlevikComboItem item = new _BaseClasses.TorlevikComboItem(sigle, sigle);
                        ListItems.Add(item);
                    }

                }
            }
            else
            {
                // The SQL variant reads the suffixes from the SPF table, and blank ones are
                // skipped.
                DataSet ds = Api.Zselect(Globals.RepDataValue, "SELECT SPFID FROM SPF",
                new MercatorApi.MercatorSqlParam("@dir", Globals.AccountingAliasValue.ToUpper(), SqlDbType.Char, Globals.AccountingAliasValue.Length));
                // A null result adds nothing, leaving only the default entry if one was added.
                if (ds != null)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string sigle = row["SPFID"].ToString().Trim();
                        if (sigle != "")
                        {
                            _BaseClasses.TorlevikComboItem item = new _BaseClasses.TorlevikComboItem(sigle, sigle);
                            ListItems.Add(item);
                        }
                    }
                }
            }

            Dialogs2.SelectionDialog2 f = new Dialogs2.SelectionDialog2();
            f.itemComboBox.DisplayMember = "Display";
            f.itemComboBox.ValueMember = "Result";
            f.itemComboBox.DataSource = ListItems;
            // The prompt names Globals.AccountingTitleValue in the chosen language.
            f.infoPanel.Text = CleanMessageText(string.Format(_Divers.Iif_langue(Globals.Langue, "Choisir un dossier - Dossier accès direct = {0}", "Select a company record - Current company record is {0}", "Pick a company file - Direct access company = {0}"), Globals.AccountingTitleValue));
            f.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            // This can only happen when withoutDefault is set and no suffix is found.
            if (ListItems.Count == 0)
            {
                f.okButton.Enabled = false;
            }
            RennoRio._Dialogs.DialogAskComboRet valeurRet = null;
            if (f.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
            {
                // The suffix, or the pooled default text, comes back as a string.
                valeurRet = new RennoRio._Dialogs.DialogAskComboRet(f.itemComboBox.SelectedValue.ToString(), f.itemComboBox.Text);
            }
            f.Dispose();
            return valeurRet;
        }
        #endregion

        #region AskDriveType
        /// <summary>
        /// A three-way storage choice. The using block disposes the form after its result is
        /// mapped.
        /// </summary>
        static public Dialogs.DrivesEnum AskDriveType()
        {

            using (Dialogs2.StorageChoiceDialog f = new Dialogs2.StorageChoiceDialog())
            {
                DialogResult retVal = f.ShowDialog(Globals.ScreenWindow);
                // OK means disk, Yes means SQL, and anything else means none.
                if (f.DialogResult == DialogResult.OK)
                {
                    return Dialogs.DrivesEnum.Disk;
                }
                else if (f.DialogResult == DialogResult.Yes)
                {
                    return DrivesEnum.Sql;
                }
                else
                {
                    return DrivesEnum.none;
                }
            }
        }

        /// <summary>
        /// The members take 0, 1 and 2 in order. none is what a cancelled or closed choice returns.
        /// </summary>
        public enum DrivesEnum : int
        {
            Disk,
            Sql,
            none
        }
        #endregion
    }
}
