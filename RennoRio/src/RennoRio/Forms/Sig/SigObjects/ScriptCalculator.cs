/*
 * Provides a small button control for a SigForm, plus a static routine that runs a compiled
 * calculation script stored in the database for the current record. Clicking the button first
 * checks that the form's data source has the letter-prefixed _TYPCODE column, then passes this
 * control to the form's AfterLeaveControl. RunStoredScript uses that column's value as a script
 * code and fetches the script's assembly bytes and class name. It loads the assembly and calls a
 * static Execute method with the record row. In the STOCK module it then refreshes the VatAmount
 * and TarifQ controls. The ReadOnly property keeps the button's Enabled state opposite to the
 * read-only flag.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using RennoRio.Properties;
using RennoRio.Sig;


namespace RennoRio.Forms.Sig.SigObjects
{
	[ToolboxItem (false)]
	public  class ScriptCalculator : UserControl,IMovableControl,IMovableControlReadOnlyReadOnlyOri
	{
		#region members
		/// <summary>
		/// Holds the host form; only the first non-null value assigned through Form is kept.
		/// </summary>
		private IFormForMovableControls mForm = null;
		private bool mUserMode = false;
		/// <summary>
		/// Internal so code in the same assembly can set it directly as well as through AfterDone.
		/// </summary>
		internal bool AfterDoneFlag = false;
		private List<MovableExpression> mToRefresh = null;
		private bool mReadOnly = false;
		private bool mReadOnlyOri = false;
		private int mNiveau2Ori = 0;
		private string mDept2Ori = "";
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.ButtonX calcule;
		#endregion
		#region constructor
		public ScriptCalculator()
		{
			InitializeComponent();
			BackColor = Globals.FormBackColorValue;
		}
		#endregion
		#region Interface method
		#region interface IMovableControl
		#region properties
		public IFormForMovableControls Form
		{  
			get {return mForm;}
			// A null assignment while unset leaves mForm null, so a later non-null value still
			// takes effect; once set, every further assignment is ignored.
			set
			{
				if (mForm == null)
				{
					mForm = value;
				}
			}
		} 
		public bool UserMode 
		{
			get { return mUserMode; }
			set { mUserMode = value; }
		}
		public bool AfterDone 
		{
			get { return AfterDoneFlag; }
			set { AfterDoneFlag = value;}
		}
		public List<MovableExpression> ExpressionsToRefresh 
		{
			get { return mToRefresh; }
			set { mToRefresh = value;}
		}
		#endregion
		#endregion
		#region interface IMovableControlReadOnlyReadOnlyOri
		#region properties
		[DefaultValue(typeof(bool),"False")]
		public bool ReadOnly
		{
			// Reading the property also sets calcule.Enabled again from mReadOnly, so a read
			// brings the button back in line with the flag.
			get { if (calcule != null) calcule.Enabled = !mReadOnly ; return mReadOnly; }
			set { if (calcule != null) calcule.Enabled = !value ; mReadOnly = value; }
		}
		public bool ReadOnlyOri
		{
			get { return mReadOnlyOri; }
			set { mReadOnlyOri = value; }
		}
		public int Niveau2Ori
		{
			get{ return mNiveau2Ori; }
			set{ mNiveau2Ori = value; }
		}
		public string Dept2Ori
		{
			get { return mDept2Ori; }
			set { mDept2Ori = value;}
		}

		#endregion
		#endregion
		#region IMovableControl implementation
		string IMovableControl.Name 
		{
			get { return this.Name; }
			set { this.Name = value; }
		}
		bool IMovableControl.Enabled 
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}
		System.Windows.Forms.Control IMovableControl.Parent 
		{
			get { return this.Parent; }
			set { this.Parent = value; }
		}
		bool IMovableControl.Focus()
		{
			return this.Focus();
		}
		#endregion
		#endregion
		#region Specific method
		#region static method
		/// <summary>
		/// Looks up the field named Letter1 plus "_TYPCODE", so a Letter1 of "S" checks
		/// "S_TYPCODE"; returns false when the field is absent.
		/// </summary>
		internal static bool IsStringField(SigBase pSig)
		{
			if (pSig.FieldList.ContainsKey(pSig.Letter1 + "_TYPCODE"))
				return pSig.FieldList[pSig.Letter1 + "_TYPCODE"].IsString;
			else
				return false;

		}
		/// <summary>
		/// Runs only in Normal mode, or in Search mode while the helper's OK button is hidden; any
		/// other mode returns without a message.
		/// </summary>
		internal static void RunStoredScript(SigForm pSigForm)
		{
			string fichier = pSigForm.DataSourceRow[pSigForm.SigData.Letter1 + "_TYPCODE"].ToString();
			// An empty code means no script is assigned to the record, so nothing is looked up.
			if (fichier == "") return;
			if (pSigForm.FormMode != SigFormMode.Normal)
			{
				if (pSigForm.FormMode != SigFormMode.Search || pSigForm.ExtraHelperInstance.OkButton.Visible) return;
			}
			DataSet res = MercatorApi.Api.Zselect(Globals.RepData,
				"ZSCRIPT_GetScriptByCode",
				new MercatorSqlParam("Module",pSigForm.Sig.Module,SqlDbType.Char),
				new MercatorSqlParam("CODE",pSigForm.DataSourceRow[pSigForm.SigData.Letter1 + "_TYPCODE"],SqlDbType.Char)) ;
			// A missing script is not reported; only the first row of the first table is used.
			if (res == null || res.Tables[0].Rows.Count == 0) return;
			// A null assembly and an empty byte array each get their own error message.
			if (res.Tables[0].Rows[0]["SCRIPT_ASSEMBLY"] == System.DBNull.Value) 
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de programmation appelez votre service technique", StringPool.GetString(1191798), StringPool.GetString(1191837)) + "\n\rAssembly null ne correspond à rien.");
				return;
			}
			byte[] tbl = (byte[])res.Tables[0].Rows[0]["SCRIPT_ASSEMBLY"];
			string classname = res.Tables[0].Rows[0]["SCRIPT_CLASSNAME"].ToString();
			if (tbl.Length == 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de programmation appelez votre service technique", StringPool.GetString(1191798), StringPool.GetString(1191837)) + StringPool.GetString(1748524));
				return;
			}
			// In STOCK mode with that parameter equal to "Q", TarifQ grids are refreshed before
			// the script runs.
			if (pSigForm.SigData.Module == _SigEnum.STOCK)
				if (Globals.ParamsMap[StringPool.GetString(213657)] == "Q")
				{
					List<Control> ListTarif =   pSigForm.FindMovableControlsByType(typeof(RennoRio.Forms.Sig.SigObjects.TarifQ));
					foreach (Control tarifQ in ListTarif)
					{
						((TarifQ)tarifQ).RefreshGridIfLoaded();
					}

				}
			try
			{
				// The type must be "Calcule." plus the stored class name, matched with exact case,
				// and a missing type throws. Execute is invoked with a null target, so it must be
				// static, and the data row is its only argument. A missing Execute method also
				// ends in an exception, which the handler below catches.
				System.Reflection.Assembly a = System.Reflection.Assembly.Load(tbl);
				Type ObjectType = a.GetType("Calcule." + classname, true, false);
				System.Reflection.MethodInfo myMethodInfo1 = ObjectType.GetMethod("Execute");
				myMethodInfo1.Invoke(null, new object[] {pSigForm.DataSourceRow});
			}
			catch (System.Exception  lException)
			{
				// Shows the exception message, plus the inner message when there is one, since
				// reflection wraps errors thrown inside the script.
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de programmation appelez votre service technique", StringPool.GetString(1191798), StringPool.GetString(1191837)) + "\n\r"+ lException.Message + (lException.InnerException != null ? "\n\r" + lException.InnerException.Message :""));
				return;
			}
			// Runs only when the script did not throw, so VatAmount controls recompute from the
			// row the script may have changed.
			if (pSigForm.SigData.Module == _SigEnum.STOCK)
			{
				List<Control> ListVatAmount =   pSigForm.FindMovableControlsByType(typeof(RennoRio.Forms.Sig.SigObjects.VatAmount));
				foreach (Control vatAmount in ListVatAmount)
				{
					((VatAmount)vatAmount).RecalculateText(null, null,null);
				}
				if (pSigForm.SigData.Module == _SigEnum.STOCK)
				{
					if (Globals.ParamsMap[StringPool.GetString(213657)] == "Q")
					{
						// Reuses the list variable for the TarifQ controls, which lay out their
						// content again after the script.
						ListVatAmount =   pSigForm.FindMovableControlsByType(typeof(RennoRio.Forms.Sig.SigObjects.TarifQ));
						foreach (Control tarifQ in ListVatAmount)
						{
							((TarifQ)tarifQ).PlaceContent();
						}
					}
				}
			}
		}
		#endregion
		#endregion
		#region Events
		/// <summary>
		/// If the _TYPCODE column is missing, the button disables itself and stays disabled until
		/// ReadOnly sets Enabled again.
		/// </summary>
		private void btnRun_Click(object sender, System.EventArgs e)
		{
			// The cast requires Form to have been set to a SigForm; otherwise it throws.
			SigForm _form = (SigForm)Form;
			if (!_form.DataSource.Columns.Contains(_form.SigData.Letter1 + "_TYPCODE")) {
				calcule.Enabled = false; 
				return;
			}
			_form.AfterLeaveControl(this);
		}
		#region Public events
		#region AfterRead event
		public delegate void AfterReadHandler(object sender,System.EventArgs e);
		private AfterReadHandler AfterReadEvent;

		[Category("Mercator")]
		[Browsable(true)]
		[Description("After reading current record value")]
		public event AfterReadHandler AfterRead
		{
			add 
			{
				// Subscribing and unsubscribing take a lock on the control instance, so the
				// handler list is changed by only one thread at a time.
				lock (this)
				{
					AfterReadEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					AfterReadEvent -= value;
				}
			}
		}
		/// <summary>
		/// Raises AfterRead with this control as sender, and only when at least one handler is
		/// attached.
		/// </summary>
		public virtual void OnAfterRead(System.EventArgs e)
		{
			if (AfterReadEvent != null)
				AfterReadEvent(this,e);
		}
		#endregion
		#region BeforeWrite event
		public delegate void BeforeWriteHandler(object sender,System.EventArgs e);
		private BeforeWriteHandler BeforeWriteEvent;

		[Category("Mercator")]
		[Browsable(true)]
		[Description("Before writing current record value")]
		public event BeforeWriteHandler BeforeWrite
		{
			add 
			{
				lock (this)
				{
					BeforeWriteEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					BeforeWriteEvent -= value;
				}
			}
		}
		public virtual void OnBeforeWrite(System.EventArgs e)
		{
			if (BeforeWriteEvent != null)
				BeforeWriteEvent(this,e);
		}
		#endregion
		#region AfterWrite event
		public delegate void AfterWriteHandler(object sender,System.EventArgs e);
		private AfterWriteHandler AfterWriteEvent;

		[Category("Mercator")]
		[Browsable(true)]
		[Description("After writing current record value")]
		public event AfterWriteHandler AfterWrite
		{
			add
			{
				lock (this)
				{
					AfterWriteEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					AfterWriteEvent -= value;
				}
			}
		}
		public virtual void OnAfterWrite(System.EventArgs e)
		{
			if (AfterWriteEvent != null)
				AfterWriteEvent(this,e);
		}
		#endregion
		#endregion
		#endregion
		#region Designer
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds a 45x44 control holding one 35x35 button at (5,5), with its Click wired to
		/// btnRun_Click.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptCalculator));
			this.calcule = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// calcule
			// 
			this.calcule.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.calcule.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.calcule.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(1772078));
			this.calcule.Location = new System.Drawing.Point(5, 5);
			this.calcule.Name = StringPool.GetString(21639);
			this.calcule.Size = new System.Drawing.Size(35, 35);
			this.calcule.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.calcule.TabIndex = 1;
			this.calcule.Click += new System.EventHandler(this.btnRun_Click);
			// 
			// ScriptCalculator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.calcule);
			this.Name = StringPool.GetString(1772107);
			this.Size = new System.Drawing.Size(45, 44);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
