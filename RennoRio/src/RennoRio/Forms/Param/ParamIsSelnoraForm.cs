/*
 * Shows a settings window with one labelled on/off switch per option from BuildItems, and presets
 * them from a delimited list of switched-off option tags read from the database. When confirmed,
 * it writes the new list back. The static constructor fixes CurrentVersion from
 * Globals.VersionNumber, and BuildItems caches the option list per language in static fields that
 * all instances share. The instance constructor reads the stored list, lays out the switches, then
 * runs Bt_ValueChanged once per switch so the dependency rules between options hold before any
 * user input. Bt_ValueChanged and Clean keep those rules as switches change, ButtonOk_Click saves,
 * and the FormClosing handler asks before unsaved changes are lost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param {
    public class ParamIsSelnoraForm : BaseForm, IExternalForm
    {
        #region Champs

        /// <summary>
        /// Version string chosen once by the static constructor; ButtonOk_Click compares it with
        /// the stored one and, when modal, writes it with the settings.
        /// </summary>
        internal static string CurrentVersion;
        /// <summary>
        /// Set only by switch changes that arrive with real event arguments, so the constructor's
        /// initial pass does not count as an edit.
        /// </summary>
        private bool _cdIsDirty;
        /// <summary>
        /// Set after a successful save so that the Close call that follows skips the
        /// unsaved-changes prompt.
        /// </summary>
        private bool _cdStandAlone;
        private readonly bool _modal;
        /// <summary>
        /// Option list shared across instances; BuildItems reuses it only while Globals.Langue
        /// still equals CachedLanguage.
        /// </summary>
        internal static List<ParamEntry> CachedItems;
        internal static ApiLangues CachedLanguage;
        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro bleuProBottom;
        private RennoRio.BoutonsPro.ButtonXPro ButtonXProOk;
        private RennoRio.BoutonsPro.ButtonXPro ButtonXProCancel;
        protected internal DevComponents.DotNetBar.ButtonX ButtonOk;
        /// <summary>
        /// Filled from the second result table only when modal; stays empty otherwise.
        /// </summary>
        private string _storedVersion = "";
        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur de fenêtre.
        /// </summary>
        public ParamIsSelnoraForm(bool isModal) {
            _modal = isModal;
            InitializeComponent();
            // Modal mode uses the single ButtonOk and hides the bottom panel; otherwise the
            // panel's two buttons are used and ButtonOk stays hidden but still acts as the Enter
            // key target.
            if (isModal)
            {
                bleuProBottom.Visible = false;
            }
            else
            {
                ButtonOk.Visible = false;
                AcceptButton = ButtonOk;
                CancelButton = ButtonXProCancel;
            }
            Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1588799), StringPool.GetString(1588832), StringPool.GetString(1588766));
            // The modal query gets an extra suffix, which is why a second result table is read
            // below only in that case.
            var sPref = StringPool.GetString(1674290) + (_modal ? StringPool.GetString(1674403) : "");

            DataSet ds = Api.Zselect(Globals.RepDataValue, sPref);
            // Without data the form stays empty: no switches are created and the dependency pass
            // is skipped.
            if (ds == null) {
                return;
            }

            // Delimited list of switched-off tags, in the same shape ButtonOk_Click writes:
            // delimiter, tag, delimiter, tag, delimiter.
            string sGpc = ds.Tables[0].Rows[0][StringPool.GetString(1450)].ToString();
            if (_modal) {
                _storedVersion = ds.Tables[1].Rows[0][StringPool.GetString(1450)].ToString();
            }

            List<ParamEntry> options = BuildItems();
            int i = 0;
            foreach (ParamEntry option in options) {
                var lblToBeAdded = new Label();
                lblToBeAdded.Text = option.Caption;
                // Rows are 30 pixels apart, so the third option (i = 2) gets its label at y 73 and
                // its switch at y 70, three pixels higher so the two line up.
                lblToBeAdded.Location = new System.Drawing.Point(15, 13 + 30 * i);
                lblToBeAdded.Width = 200;

                var btToBeAdded = new SwitchButton();
                // The name is a fixed prefix plus the setting tag, so Clean can find the switch by
                // tag alone.
                btToBeAdded.Name = StringPool.GetString(1672845) + option.Setting;
                btToBeAdded.Location = new System.Drawing.Point(220, 10 + 30 * i);
                btToBeAdded.Size = new System.Drawing.Size(66, 22);
                btToBeAdded.Tag = option.Setting;
                // A disabled option is locked on: shown as set and not editable, whatever the
                // stored list says.
                if (option.Disabled) {
                    btToBeAdded.Enabled = false;
                    btToBeAdded.Value = true;
                }
                else {
                    btToBeAdded.Enabled = option.IsVisible;
                    // A switch starts on only when its option is available and its tag, wrapped in
                    // delimiters, is absent from the stored off-list; wrapping prevents one tag
                    // matching inside a longer one.
                    btToBeAdded.Value = (option.IsVisible && !(sGpc.Contains(StringPool.GetString(2532) + option.Setting + StringPool.GetString(2532))));
                }
                // Unavailable options get no handler, so only user changes to available ones can
                // mark the form dirty.
                if (option.IsVisible) {
                    btToBeAdded.ValueChanged += Bt_ValueChanged;
                }

                // Unavailable or locked options show their Reason as an error icon beside the
                // switch; locked ones use an information icon instead of the default one.
                if (!option.IsVisible || option.Disabled) {
                    if (!string.IsNullOrEmpty(option.Reason)) {
                        var ep = new ErrorProvider();
                        ep.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                        ep.ContainerControl = this;
                        ep.SetIconAlignment(btToBeAdded, ErrorIconAlignment.MiddleLeft);
                        ep.SetIconPadding(btToBeAdded, 10);
                        if (option.Disabled) {
                            ep.Icon = _Divers.ToIcon(Resources2.info16);
                        }
                        ep.SetError(btToBeAdded, option.Reason);
                    }
                }
                Controls.AddRange(new Control[] {lblToBeAdded, btToBeAdded});
                i++;
            }
            // On déclenche l'event sur les switchButtons
            foreach (Control c in Controls) {
                if (c is SwitchButton) {
                    // A null EventArgs lets the dependency rules run without setting _cdIsDirty.
                    Bt_ValueChanged(c, null);
                }
            }
            // The caption line is drawn only for the two style names compared here.
            if (Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669)) {
                DrawLineBelowCaption = true;
            }
        }

        static ParamIsSelnoraForm() {
            string version;
            // With 840 or later but no Mcd, the check falls through to the 830 branch; only
            // exactly 810 has its own value, so for example 815 takes the last branch.
            if (Globals.VersionNumber >= 840 && Globals.McdAvailable) {
                version = StringPool.GetString(1674584);
            }
            else if (Globals.VersionNumber >= 830) {
                version = StringPool.GetString(1674563);
            }
            else if (Globals.VersionNumber >= 820) {
                version = StringPool.GetString(1674542);
            }
            else if (Globals.VersionNumber == 810) {
                version = StringPool.GetString(1674521);
            }
            else {
                version = StringPool.GetString(1674500);
            }
            CurrentVersion = version;
            // Forces the first BuildItems call to build the list.
            CachedItems = null;
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Keeps the option dependencies consistent. Turning a switch on forces the options it
        /// needs on, and turning a switch off forces off the options that need it. For example,
        /// turning on the tag from 115011 sets 1672817 on, and turning 1672817 off sets 115011 off.
        /// </summary>
        private void Bt_ValueChanged(object sender1, EventArgs e1) {
            // On impose d'enregistrer si l'option à été visitée => confusion option cochée/non cochée au départ
            if (e1 != null) {
                _cdIsDirty = true;
            }
            // Every switch's Tag holds its setting tag, set in the constructor.
            var curSw = (SwitchButton) sender1;
            string tag = curSw.Tag.ToString();

            if (tag == StringPool.GetString(115011) && curSw.Value) {
                Clean(StringPool.GetString(1672817), true);
            }
            else if (tag == StringPool.GetString(1672817) && !curSw.Value) {
                Clean(StringPool.GetString(115011), false);
            }

            if (tag == StringPool.GetString(23985) && curSw.Value) {
                Clean(StringPool.GetString(115011), true);
            }
            else if (tag == StringPool.GetString(115011) && !curSw.Value) {
                Clean(StringPool.GetString(23985), false);
            }

            // The tag 60805 needs both 23985 and 1672836, so turning either of those off clears
            // it.
            if (tag == StringPool.GetString(60805) && curSw.Value) {
                Clean(StringPool.GetString(23985), true);
                Clean(StringPool.GetString(1672836), true);
            }
            else if (tag == StringPool.GetString(23985) && !curSw.Value) {
                Clean(StringPool.GetString(60805), false);
            }
            else if (tag == StringPool.GetString(1672836) && !curSw.Value) {
                Clean(StringPool.GetString(60805), false);
            }

            // The tag 139849 needs 23985 and 1672836, while 32914 needs only 23985. These checks
            // run alongside the earlier blocks, so turning 23985 off clears 60805, 139849 and
            // 32914 together.
            if (tag == StringPool.GetString(139849) && curSw.Value) {
                Clean(StringPool.GetString(23985), true);
                Clean(StringPool.GetString(1672836), true);
            }
            else if (tag == StringPool.GetString(32914) && curSw.Value) {
                Clean(StringPool.GetString(23985), true);
            }
            else if (tag == StringPool.GetString(23985) && !curSw.Value) {
                Clean(StringPool.GetString(139849), false);
                Clean(StringPool.GetString(32914), false);
            }
            else if (tag == StringPool.GetString(1672836) && !curSw.Value) {
                Clean(StringPool.GetString(139849), false);
            }

            // The tag 811452 needs 115011, 23985 and 1672836. Turning any of those off clears it,
            // and clearing it also clears 153850, which in turn needs 811452.
            if (tag == StringPool.GetString(811452) && curSw.Value) {
                Clean(StringPool.GetString(115011), true);
                Clean(StringPool.GetString(23985), true);
                Clean(StringPool.GetString(1672836), true);
            }
            if (tag == StringPool.GetString(115011) && !curSw.Value) {
                Clean(StringPool.GetString(811452), false);
            }
            if (tag == StringPool.GetString(23985) && !curSw.Value) {
                Clean(StringPool.GetString(811452), false);
            }
            if (tag == StringPool.GetString(1672836) && !curSw.Value) {
                Clean(StringPool.GetString(811452), false);
            }
            if (tag == StringPool.GetString(811452) && !curSw.Value) {
                Clean(StringPool.GetString(153850), false);
            }
            if (tag == StringPool.GetString(153850) && curSw.Value) {
                Clean(StringPool.GetString(811452), true);
            }
        }

        /// <summary>
        /// Sets the switch for a tag to the given value. Tags whose option was not built for this
        /// version, or a form without data, have no switch, so the lookup returns null and nothing
        /// happens.
        /// </summary>
        private void Clean(string field, bool value) {
            var bt = (SwitchButton) Controls[StringPool.GetString(1672845) + field];
            if (bt != null) {
                bt.Value = value;
            }
        }

        private void ParamIsSelnoraForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Asks only when there are edits and no save has just succeeded; answering no keeps
            // the form open.
            if (!_cdStandAlone && _cdIsDirty) {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Saves when the user changed something, or when modal and the stored version differs from
        /// CurrentVersion, so the version is refreshed even with no edits.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e) {
            if (_cdIsDirty || (_modal && _storedVersion != CurrentVersion)) {
                // Builds the off-list in the form read by the constructor: with tags a and c off
                // it becomes delimiter, a, delimiter, c, delimiter. Unavailable options are off
                // and are listed; locked ones are on and are not.
                string str = StringPool.GetString(2532);
                foreach (Control c in Controls) {
                    if (c is SwitchButton) {
                        var sb = (SwitchButton) c;
                        if (!sb.Value) {
                            str += sb.Tag + StringPool.GetString(2532);
                        }
                    }
                }

                // The modal statement appends CurrentVersion, so the stored version is written
                // with the list.
                string sql = StringPool.GetString(1672860) +
                             (_modal ? StringPool.GetString(1672987) + CurrentVersion + StringPool.GetString(1673040) : "");
                using (var sqlCom = new SqlCommand(sql)) {
                    sqlCom.Parameters.Add(new SqlParameter(StringPool.GetString(108239), SqlDbType.Char)).Value = str;
                    // On failure the form stays open and dirty, so the user can retry or cancel.
                    if (!Api.SqlExec(Globals.RepData, sqlCom)) {
                        return;
                    }
                }
                _cdStandAlone = true;
                // Applies the new off-list to the running session right away.
                Globals.SwitchedOffSettings = str;

                // Hidden before the message so the stop dialog appears without this window behind
                // it.
                Visible = false;
                if (!_modal) {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1673089), StringPool.GetString(1673206), StringPool.GetString(1673390)));
                }
                Close();
                return;
            }
            // Nothing to save: closes directly, and since the form is not dirty the closing
            // handler does not prompt.
            Close();
        }

        /// <summary>
        /// Returns the options in display order. Five base options are always available; later ones
        /// depend on Globals.VersionNumber, and most need SQL major version 9 or above, with
        /// sCaption as the Reason shown when unavailable. The cache is checked only against the
        /// language, so version changes after the first build are not picked up.
        /// </summary>
        internal static List<ParamEntry> BuildItems() {
            if (CachedItems != null && CachedLanguage == Globals.Langue) {
                return CachedItems;
            }

            var options = new List<ParamEntry>();
            options.Add(new ParamEntry(StringPool.GetString(1673538), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1586919), StringPool.GetString(1586919), StringPool.GetString(1586888))));
            options.Add(new ParamEntry(StringPool.GetString(1672836), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1673551), StringPool.GetString(1673570), StringPool.GetString(1673593))));
            options.Add(new ParamEntry(StringPool.GetString(1672817), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1673616), StringPool.GetString(1673647), StringPool.GetString(1673686))));
            options.Add(new ParamEntry(StringPool.GetString(115011), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1673733), StringPool.GetString(1673754), StringPool.GetString(1524914))));
            options.Add(new ParamEntry(StringPool.GetString(23985), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1673781), StringPool.GetString(1673781), StringPool.GetString(1673781))));

            // Shared Reason text for options that need a newer SQL server.
            string sCaption = StringPool.GetString(1673800) +
                              string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1673827), StringPool.GetString(1673892), StringPool.GetString(1673957)),
                                            StringPool.GetString(1674022));

            if (Globals.VersionNumber >= 810) {
                options.Add(new ParamEntry(StringPool.GetString(60805), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525624), StringPool.GetString(1525645), StringPool.GetString(1524964)), (Globals.SqlMajorVersion >= 9), sCaption));
                options.Add(new ParamEntry(StringPool.GetString(139849), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1674031), StringPool.GetString(1674031), StringPool.GetString(1674031)), (Globals.SqlMajorVersion >= 9), sCaption));
                options.Add(new ParamEntry(StringPool.GetString(32914), StringPool.GetString(766769), (Globals.SqlMajorVersion >= 9), sCaption));
            }

            if (Globals.VersionNumber >= 820) {
                options.Add(new ParamEntry(StringPool.GetString(811452),
                                           _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1674044), StringPool.GetString(1674077), StringPool.GetString(1674114)) +
                                           StringPool.GetString(5496) +
                                           _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1577143), StringPool.GetString(1592896), StringPool.GetString(1577143)),
                                           Globals.SqlMajorVersion >= 9 && Globals.ApplicationKind != MercatorAppl.MREST, sCaption));
            }
            if (Globals.VersionNumber >= 830) {
                options.Add(new ParamEntry(StringPool.GetString(153850),
                                           _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1674044), StringPool.GetString(1674077), StringPool.GetString(1674114)) +
                                           StringPool.GetString(5496) +
                                           _Divers.Iif_langue(Globals.Langue, StringPool.GetString(24671), StringPool.GetString(24684), StringPool.GetString(24699)),
                                           (Globals.SqlMajorVersion >= 9), sCaption));
            }
            if (Globals.VersionNumber >= 840) {
                if (Globals.McdAvailable) {
                    options.Add(new ParamEntry(StringPool.GetString(734716), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(725359), StringPool.GetString(725422), StringPool.GetString(725473)), (Globals.SqlMajorVersion >= 9), sCaption));
                }
            }
            // Locks the first numMax options on when OptionsValue carries the key followed by a
            // number.
            if (!Globals.IsMajuroFlag) {
                string key = StringPool.GetString(1674153);
                if (Globals.OptionsValue.Contains(key)) {
                    // When the key ends the string there is no number after it to read.
                    if (!Globals.OptionsValue.EndsWith(key)) {
                        // The number is read from two characters past the start of the key.
                        int numMax = Api.ValSafeInt(Globals.OptionsValue.Substring(Globals.OptionsValue.IndexOf(key) + 2));
                        if (numMax > 0) {
                            // Bounded by the list size; for example numMax 3 with nine options
                            // locks options 0 to 2, while numMax 20 locks them all. Only available
                            // options become locked and get the lock Reason; unavailable ones keep
                            // their own Reason.
                            for (int i = 0; i < Api.Min(numMax, options.Count); i++) {
                                options[i].Disabled = options[i].IsVisible;
                                if (options[i].Disabled) {
                                    options[i].Reason = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1674158), StringPool.GetString(1674185), StringPool.GetString(1674220));
                                }
                            }
                        }
                    }
                }
            }
            // Cached together with the language it was built for.
            CachedItems = options;
            CachedLanguage = Globals.Langue;
            return options;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. ButtonXProOk and ButtonOk are both wired to ButtonOk_Click; the
        /// constructor shows only one of them, depending on modal mode.
        /// </summary>
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamIsSelnoraForm));
            bleuProBottom = new RennoRio.BoutonsPro.BleuPro();
            ButtonXProOk = new RennoRio.BoutonsPro.ButtonXPro();
            ButtonXProCancel = new RennoRio.BoutonsPro.ButtonXPro();
            ButtonOk = new DevComponents.DotNetBar.ButtonX();
            bleuProBottom.SuspendLayout();
            SuspendLayout();
            //
            // bleuProBottom
            //
            bleuProBottom.Controls.Add(ButtonXProOk);
            bleuProBottom.Controls.Add(ButtonXProCancel);
            bleuProBottom.Dock = DockStyle.Bottom;
            bleuProBottom.Location = new System.Drawing.Point(0, 407);
            bleuProBottom.Name = StringPool.GetString(352758);
            bleuProBottom.PrefUserName = null;
            bleuProBottom.Size = new System.Drawing.Size(321, 58);
            bleuProBottom.TabIndex = 2;
            //
            // ButtonXProOk
            //
            ButtonXProOk.AccessibleRole = AccessibleRole.PushButton;
            ButtonXProOk.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ButtonXProOk.Image = Resources2.saveclose32;
            ButtonXProOk.Location = new System.Drawing.Point(167, 5);
            ButtonXProOk.Name = StringPool.GetString(352775);
            ButtonXProOk.Size = new System.Drawing.Size(120, 48);
            ButtonXProOk.SubItemsExpandWidth = 16;
            ButtonXProOk.TabIndex = 4;
            ButtonXProOk.Text = StringPool.GetString(352808);
            ButtonXProOk.TextE = StringPool.GetString(352831);
            ButtonXProOk.TextN = StringPool.GetString(352840);
            ButtonXProOk.Click += ButtonOk_Click;
            //
            // ButtonXProCancel
            //
            ButtonXProCancel.AccessibleRole = AccessibleRole.PushButton;
            ButtonXProCancel.DialogResult = DialogResult.Cancel;
            ButtonXProCancel.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ButtonXProCancel.Image = Resources2.cancelclose32;
            ButtonXProCancel.Location = new System.Drawing.Point(33, 5);
            ButtonXProCancel.Name = StringPool.GetString(352855);
            ButtonXProCancel.Size = new System.Drawing.Size(120, 48);
            ButtonXProCancel.SubItemsExpandWidth = 16;
            ButtonXProCancel.TabIndex = 3;
            ButtonXProCancel.Text = StringPool.GetString(8831);
            ButtonXProCancel.TextE = StringPool.GetString(22144);
            ButtonXProCancel.TextN = StringPool.GetString(352888);
            ButtonXProCancel.Click += ButtonCancel_Click;
            //
            // ButtonOk
            //
            ButtonOk.AccessibleRole = AccessibleRole.PushButton;
            ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            ButtonOk.DialogResult = DialogResult.OK;
            ButtonOk.Location = new System.Drawing.Point(121, 429);
            ButtonOk.Name = StringPool.GetString(8846);
            ButtonOk.Size = new System.Drawing.Size(77, 24);
            ButtonOk.TabIndex = 3;
            ButtonOk.Text = StringPool.GetString(8863);
            ButtonOk.Click += ButtonOk_Click;
            //
            // ParamIsSelnoraForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(321, 465);
            Controls.Add(ButtonOk);
            Controls.Add(bleuProBottom);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon) resources.GetObject(StringPool.GetString(9451));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringPool.GetString(1674257);
            Text = StringPool.GetString(1588766);
            FormClosing += ParamIsSelnoraForm_FormClosing;
            bleuProBottom.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Forwards the interface call to the form's own Close, so the closing prompt still
        /// applies.
        /// </summary>
        void IExternalForm.Close() {
            Close();
        }

        string IExternalForm.Name {
            get { return Name; }
            set { Name = value; }
        }
        #endregion

        #region Classe(s) imbriquée(s)
        /// <summary>
        /// One option row: the setting tag, stored in the off-list and used to name the switch,
        /// plus its label and availability. Reason is the text shown beside an unavailable or
        /// locked switch.
        /// </summary>
        internal class ParamEntry {
            internal string Setting;
            internal string Caption;
            internal bool IsVisible;
            internal string Reason;
            /// <summary>
            /// Set only by BuildItems, and only for available options; it means locked on.
            /// </summary>
            internal bool Disabled;

            /// <summary>
            /// Base options are always available and carry no Reason.
            /// </summary>
            public ParamEntry(string setting, string caption) : this(setting, caption, true, null) { }

            public ParamEntry(string setting, string caption, bool isVisible, string reason) {
                Setting = setting;
                Caption = caption;
                IsVisible = isVisible;
                Reason = reason;
            }
        }
        #endregion
    }
}
