/*
 * A dialog that keeps the dataset, period bounds, owner id, number, flag and date passed to its
 * constructor, then adapts itself to the legislation string it was given. That string chooses the
 * amount format, may be appended to the window title, and decides which two of the Main, Detail
 * and Summary tab pages are removed. The same string is later compared again by BuildVersion to
 * choose which pair of input controls it reads. Tab captions come from language-dependent pooled
 * strings picked with _Divers.Iif_langue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.BoutonsPro;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using MercatorApi;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
	public partial class AccoutingTvaDeclForm:BaseForm, IPreviousFiduString
	{

        private const int MaxDisplayedRows = 1000;
        #region Fields
        private System.Data.DataSet dataSet;
        /// <summary>
        /// Holds the legislat argument; the constructor's tab removal and BuildVersion both branch
        /// on it, so changing it after construction would make BuildVersion disagree with the
        /// visible pages.
        /// </summary>
        private string currentAction;
        private string periodFrom, periodEnd;
        private long ownerId;
        private string tvaNumber;
        private bool mossEnabled;
        private System.DateTime declarationDate;
        private bool isInitialized;
        /// <summary>
        /// Set once in the constructor: a pooled format for one legislation value, Globals.PictCpta
        /// for every other.
        /// </summary>
        private string amountFormat;
        private double baseAmount;
        private double adjustmentAmount;
        private bool isReadOnly;
        /// <summary>
        /// Conteneur de composants requis par le Concepteur
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Color colorHighlight = Color.FromArgb(255, 226, 140);
        /// <summary>
        /// With Globals.Theme3DEnabled the base highlight is lightened by 0.33 through
        /// _Divers.LightenColor; otherwise it equals colorHighlight.
        /// </summary>
        private Color colorHighlightLight = (Globals.Theme3DEnabled) ? _Divers.LightenColor(Color.FromArgb(255, 226, 140), 0.33) : Color.FromArgb(255, 226, 140);
        private string previousFiduText = "";

        #endregion
        public AccoutingTvaDeclForm(System.Data.DataSet ds, string caption, string periode_1, string periode_2, long per, string legislat, string num_tva, bool do_moss, DateTime fin)
            : base(StringPool.GetString(1334633))
        {
            // Only the reference to the caller's dataset is kept here.
            dataSet = ds;
            this.currentAction = legislat;
            this.ownerId = per;
            this.periodFrom = periode_1;
            this.periodEnd = periode_2;
            this.tvaNumber = num_tva;
            this.mossEnabled = do_moss;
            this.declarationDate = fin;
            if (legislat == StringPool.GetString(424947))
                amountFormat = StringPool.GetString(806656);
            else
                amountFormat = Globals.PictCpta;
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

            // Touch registration is skipped while the form runs inside the designer.
            if (!(Globals.DesignMode))
            {
                TouchControls.AddRange(new System.Windows.Forms.Control[] { 
                    tabPageMain, tabPageOverview, tabPageAnnexes, tabPageSummary, tabPageDetail, tabPageOptions});
            }

            // The title is the language-specific prefix, a pooled separator and the caption; the
            // legislation is appended after another separator only when it differs from the value
            // mapped in Globals.ParamsMap.
            base.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1272256), StringPool.GetString(1272277), StringPool.GetString(1272302)) + StringPool.GetString(5243) + caption;
            if (legislat != Globals.ParamsMap[StringPool.GetString(249840)])
            {
                base.Text += StringPool.GetString(5243) + legislat;
            }

            tabPageOverview.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1334656), StringPool.GetString(1334671), StringPool.GetString(1334155));
            tabPageAnnexes.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1334684), StringPool.GetString(1334701), StringPool.GetString(1334720));
            tabPageOptions.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1295287), StringPool.GetString(1295308), StringPool.GetString(1294719));


            // Each of the three matched legislation values removes a different pair of pages; any
            // other value removes none, leaving all six pages listed above.
            if (legislat == StringPool.GetString(249857))
            {
                tabControl.TabPages.Remove(tabPageDetail);
                tabControl.TabPages.Remove(tabPageSummary);
            }
            else if (legislat == StringPool.GetString(361300))
            {
                tabControl.TabPages.Remove(tabPageMain);
                tabControl.TabPages.Remove(tabPageSummary);
            }
            else if (legislat == StringPool.GetString(424947))
            {
                tabControl.TabPages.Remove(tabPageMain);
                tabControl.TabPages.Remove(tabPageDetail);
                // Only in this branch does the employee count input step by 1.
                employeeCountInput.Increment = 1;
            }
            // TabPages[0] is whichever page remains first after the removals, so which page gets
            // this caption depends on the branch taken above.
            tabControl.TabPages[0].Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967045), StringPool.GetString(967060), StringPool.GetString(962014));

            // Visible only when Globals.ParamsMap contains the pooled key, whatever its value.
            checkBoxShowAll.Visible = Globals.ParamsMap.ContainsKey(StringPool.GetString(767199));

        }
        #region Properties
        public string PreviousFiduString
        {
            get { return previousFiduText; }
            set { previousFiduText = value; }
        }

        /// <summary>
        /// Mirrors the constructor's three legislation tests: for each one it returns the larger of
        /// two control values through Api.Max; an unmatched legislation yields 0.
        /// </summary>
        private int BuildVersion
        {
            get
            {
                if(currentAction == StringPool.GetString(249857))
                 return Api.Max(creditInputB.Value, deductibleInputA.Value); 
                if (currentAction == StringPool.GetString(361300))
                    return Api.Max(spinPeriodD.Value, firstAmount.Value); 
                if (currentAction == StringPool.GetString(424947))
                    return Api.Max(lastInputB.Value, otherInputB.Value);   
                
                return 0;
            }


        }


        #endregion
        #region Methods
        #endregion
    }
}
