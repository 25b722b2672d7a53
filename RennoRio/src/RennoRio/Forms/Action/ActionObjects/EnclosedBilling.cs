/*
 * Embeds a billing form inside an action screen as a movable control. When the action record is
 * read in form mode 0, OnAfterRead calls createEnclosedBillingEngine. That method either creates a
 * new billing engine from the action template code, or reopens an existing document whose key is
 * packed into the action's first reference. The engine is stored on the action's current engine
 * and announced through EnclosedBillingEngineCreated. It is then shown in a borderless BillingForm
 * reparented into this control below a title label. Resize and TextChanged handlers keep the
 * embedded form's size and the label text in step, and Dispose detaches the form from the host.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using MercatorTunnel;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Action;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using MercatorWM;
using MercatorApi;
using TypeVAEnum = RennoRio.Engine.Gescom.Billing.TypeVAEnum;
namespace RennoRio.Forms.Action.ActionObjects
{
	/// <summary>
	/// Description résumée de EnclosedBilling.
	/// </summary>
	[ToolboxItem(false)]
	public class EnclosedBilling : UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri
	{
		/// <summary>
		/// The Form setter fills this only while it is still null, so the first non-null assignment
		/// sticks and later ones are ignored.
		/// </summary>
		IFormForMovableControls _IForm = null;
		bool _UserMode = false;
		internal bool afterDone = false;
		List<MovableExpression> _ExpressionsToRefresh = null;
		private string _Dept2Ori = "";
		private bool _ReadOnly = false;
		private bool _ReadOnlyOri = false;
		private int _Niveau2Ori;

		/// <summary>
		/// Host action screen, taken in the constructor only when MovableStatic.Form is an
		/// ActionForm; while it stays null, OnAfterRead builds nothing.
		/// </summary>
		private ActionForm Form_ = null;
		
		public delegate void AfterReadHandler(object sender, System.EventArgs e);

		//Emission of a AfterRead event	
		[Category("Mercator"),Browsable(true), Description("After reading current record value")]
		public event AfterReadHandler AfterRead;
		/// <summary>
		/// Builds the embedded billing only when a host action form exists and its FormMode is 0,
		/// then raises AfterRead whether or not anything was built.
		/// </summary>
		public virtual void OnAfterRead(System.EventArgs e)
		{
			if (Form_ != null)
			{
				if (Form_.FormMode == 0)
				{
					createEnclosedBillingEngine();
				}
			}
			if(AfterRead != null)
				AfterRead(this, e);
		}

		public delegate void BeforeWriteHandler(object sender, System.EventArgs e);

		//Emission of a BeforeWrite event	
		///<summary>
		///Evenement déclenché avant l'écriture sur la base de données
		///</summary>
		[Category("Mercator"),Browsable(true), Description("Before writing current record value")]
		public event BeforeWriteHandler BeforeWrite;
		///<summary>
		///Informe ses observateurs avant l'écriture sur la base de données
		///</summary>
		public virtual void OnBeforeWrite(System.EventArgs e)
		{
			if(BeforeWrite != null)
				BeforeWrite(this, e);

		}

		public delegate void AfterWriteHandler(object sender, System.EventArgs e);


		//Emission of a AfterWrite event	
		///<summary>
		///Evenement déclenché après l'écriture sur la base de données
		///</summary>
		[Category("Mercator"),Browsable(true), Description("After writing current record value")]
		public event AfterWriteHandler AfterWrite;
		///<summary>
		///Informe ses observateurs après l'écriture sur la base de données
		///</summary>
		public virtual void OnAfterWrite(System.EventArgs e)
		{
			if(AfterWrite != null)
				AfterWrite(this, e);
		}

		///<summary>
		///Evenement déclenché une fois que l'engine de facturation est cree
		///</summary>
		public event EventHandler EnclosedBillingEngineCreated;

		/// <summary>
		/// Once-only guard for createEnclosedBillingEngine. It is set before any other check, so
		/// even an early return ends all further attempts for this instance.
		/// </summary>
		bool FallBackCursorPosition = false;
		private System.ComponentModel.IContainer components;
		private RennoRio._BaseClasses.LabelX label;
		#region propriete editables
		public IFormForMovableControls Form
		{
			set
			{
				if(_IForm == null)
					_IForm = value;
			}
			get{return _IForm;}
		}
		#endregion

		#region proprietes internes
		public bool UserMode
		{
			set{_UserMode = value;}
			get{return _UserMode;}
		}
		public bool AfterDone
		{
			set{afterDone = value;}
			get{return afterDone;}
		}

		public List<MovableExpression> ExpressionsToRefresh
		{
			set{_ExpressionsToRefresh = value;}
			get{return _ExpressionsToRefresh;}
		}
		#endregion

		private void createEnclosedBillingEngine()
		{
			if (FallBackCursorPosition) return;
			FallBackCursorPosition = true;
			// No engine or form is built while MovableStatic.Form is set.
			if (RennoRio.MovableControls.Tools.MovableStatic.Form != null) return;
			BillingEngine oBillingEngine = null;

			// An empty first reference means no billing document exists yet, so a new one is
			// created; otherwise the reference holds the key of a document to reopen.
			if (Form_.DataSourceRow[Globals.ACTIONS_ACC_REFERENCE1].ToString() == "")
			{
				//pour le devis ou la commande
				string ActionCode = Form_.CurrentEngine.ACTTEMPL[Globals.ACTTEMPL_ACS_CODE].ToString();
				// Without a template action code there is nothing to look up, and the control
				// stays empty.
				if (ActionCode == "") return;
				DataSet oDataSet = Api.Zselect(Globals.RepDataValue, Globals.cSelActionCode, new MercatorSqlParam("ACS_CODEPARAM", ActionCode, System.Data.SqlDbType.Char));
				if (oDataSet == null) return;
				if (oDataSet.Tables[0].Rows.Count == 0)
				{
					string cMsg = _Divers.Iif_langue(Globals.Langue, "Erreur technique. Code non trouvé en base.", "Technical error. Code not found in the database.", "Error técnico. Código no encontrado en la base de datos.");
					return; 
				}

				// An ACS_MULTI_MODE of 1 selects a sale engine; any other value selects purchase.
				TypeVAEnum typeVA = Convert.ToInt32(oDataSet.Tables[0].Rows[0][Globals.ACS_MULTI_MODE])==1 ? TypeVAEnum.Sale : TypeVAEnum.Purchase;

				oBillingEngine = BillingEngine.CreateEngine(typeVA, Convert.ToInt32(oDataSet.Tables[0].Rows[0][Globals.ACS_TYP_CODE]),
					ActionCode, BillingEngine.ContextEnum.FromAction);
				if (oBillingEngine == null || oBillingEngine.WorkingData == null) return;
				// The customer or supplier is applied only when the engine side matches the
				// action's module: sale with CLI, or purchase with FOU. For sales, the delivery
				// customer is also applied when the sale footer field list contains the delivery
				// address field.
				if (((typeVA == TypeVAEnum.Sale) && (Form_.CurrentEngine.Module == RennoRio.Sig._SigEnum.CLI)) ||
					((typeVA == TypeVAEnum.Purchase) && (Form_.CurrentEngine.Module == RennoRio.Sig._SigEnum.FOU)))
				{
					oBillingEngine.ApplyCustomerSupplier(Form_.CurrentEngine.ACTIONS[Globals.ACTIONS_ACC_REFERENCE2].ToString());
					if (typeVA == TypeVAEnum.Sale)
					{
						if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(Globals.EDL_DELIVERYADD))
							oBillingEngine.ApplyCliLiv(Form_.CurrentEngine.ACTIONS[Globals.ACTIONS_ACC_REFERENCE2].ToString());
					}
				}
				// For the XLEAD module, the second reference is copied into the footer's EDL_NUM_I
				// column, but only if that column exists.
				if (Form_.CurrentEngine.Module == RennoRio.Sig._SigEnum.XLEAD)
				{
					if(oBillingEngine.PIEDS.Table.Columns.Contains(Globals.EDL_EDL_NUM_I))
						oBillingEngine.PIEDS[Globals.EDL_EDL_NUM_I] = Form_.CurrentEngine.ACTIONS[Globals.ACTIONS_ACC_REFERENCE2].ToString();
				}
			}
			else
			{
				//pour la cession
				string EdlNumber = Form_.CurrentEngine.ACTIONS[Globals.ACTIONS_ACC_REFERENCE1].ToString();
				// The reference must hold at least 25 characters. Characters 0–9, trimmed, become
				// the third OpenEngine argument; 10–14, trimmed, are the piece code used for the
				// lookup; 15–24 are parsed as the document number. Example: "J1" padded to 10,
				// "DV" padded to 5, then "0000000042" gives codepiece "DV" and number 42.
				string codepiece = (EdlNumber.Substring(10, 5)).TrimEnd();

				DataSet oDataSet = Api.Zselect(Globals.RepDataValue, Globals.cSelActionCode, new MercatorSqlParam("ACS_CODEPARAM", codepiece, System.Data.SqlDbType.Char));
				if (oDataSet == null) return;
				if (oDataSet.Tables[0].Rows.Count == 0)
				{
					string cMsg = _Divers.Iif_langue(Globals.Langue, "Erreur technique. Code non trouvé en base.", "Technical error. Code not found in the database.", "Error técnico. Código no encontrado en la base de datos.");
					return; 
				}
				TypeVAEnum typeVA = Convert.ToInt32(oDataSet.Tables[0].Rows[0][Globals.ACS_MULTI_MODE]) == 1 ? TypeVAEnum.Sale : TypeVAEnum.Purchase;

				oBillingEngine = BillingEngine.OpenEngine(typeVA, Convert.ToInt32(oDataSet.Tables[0].Rows[0][Globals.ACS_TYP_CODE]), EdlNumber.Substring(0, 10).TrimEnd(),
					codepiece, long.Parse(EdlNumber.Substring(15, 10)), false, BillingEngine.ContextEnum.FromAction);
				if (oBillingEngine == null || oBillingEngine.WorkingData == null) return;
				// The host's validate button is disabled when the reopened document is locked by
				// another user or read-only.
				if ((oBillingEngine.multiUserLocked) || (oBillingEngine.ReadOnly))
					Form_.valider.Enabled = false;
				// A read-only action forces the reopened engine's data to read-only as well.
				if (Form_.CurrentEngine.ReadOnly && !oBillingEngine.ReadOnly)
					oBillingEngine.DataReadOnly = true;
			}
			// The engine is attached before the event fires, so handlers can already reach it
			// through the current engine.
			Form_.CurrentEngine.EnclosedEngine = oBillingEngine;

			if (EnclosedBillingEngineCreated != null)
				EnclosedBillingEngineCreated(this, new System.EventArgs());

			// on ouvre les info de facturation (actions)
			bool optionTransformInProgress = Globals.IsMajuroFlag;
			IntPtr optionxCaller = Globals.ScreenHandle;
			Globals.IsMajuroFlag = false;
			Globals.ScreenHandle = IntPtr.Zero;
			// The first argument concatenates TypeVA, Type and Journal into one string.
			Form_.EnclosedBilling = new BillingForm(oBillingEngine.TypeVA.ToString() + oBillingEngine.Type.ToString() + oBillingEngine.Journal, BillingFormMode.Normal, oBillingEngine, (string)null);
			// The embedded form has no border, and its own transform, cancel and validate buttons
			// are hidden, leaving those actions to the host screen.
			Form_.EnclosedBilling.FormBorderStyle = FormBorderStyle.None;
			Form_.EnclosedBilling.transformer.Visible = false;
			Form_.EnclosedBilling.annuler.Visible = false;
			Form_.EnclosedBilling.valider.Visible = false;
			Form_.EnclosedBilling.prefUserName = null;
			// SetParent moves the form's window into this control. The 24-pixel vertical offset
			// keeps it below the 23-pixel label docked at the top.
			IntPtr oTmpIntPtr = WMdll.SetParent(Form_.EnclosedBilling.Handle, Handle);
			Form_.EnclosedBilling.Location = new Point(0, 24);
			// The action and others buttons move to the host's bottom bar. When nextButton is
			// visible, they line up after it with 11-pixel gaps.
			Form_.EnclosedBilling.actionButton.Parent = Form_.BottomBar;
			Form_.EnclosedBilling.others.Parent = Form_.BottomBar;
			if (Form_.nextButton.Visible)
			{
				Form_.EnclosedBilling.actionButton.Left = Form_.nextButton.Right + 11;
				Form_.EnclosedBilling.others.Left = Form_.EnclosedBilling.actionButton.Right + 11;
			}
			Form_.EnclosedBilling.accentButton.Visible = false;

			// The initial size covers the whole control; Form_Resize later subtracts the 24 pixels
			// taken by the label.
			Form_.EnclosedBilling.Size = Size;
			Form_.EnclosedBilling.Show();
			Globals.IsMajuroFlag = optionTransformInProgress;
			Globals.ScreenHandle = optionxCaller;

			// Back-link so the billing form can reach its host action screen.
			Form_.EnclosedBilling.actionForm = Form_;

			label.Text = Form_.EnclosedBilling.Text;
			// Keeps the title label in step with any later caption change of the embedded form.
			Form_.EnclosedBilling.TextChanged += new EventHandler(BillingForm_TextChanged);
		}

		void BillingForm_TextChanged(object sender, EventArgs e)
		{
			label.Text = Form_.EnclosedBilling.Text;
		}

		void Form_Resize(object sender, System.EventArgs e)
		{
			// Resizes are ignored until the embedded form exists.
			if (Form_ != null && Form_.EnclosedBilling != null)
				Form_.EnclosedBilling.Size = new Size(this.Width, this.Height - 24);
		}

		/// <summary>
		/// Returns false as soon as MovableStatic.Form already holds an EnclosedBilling; otherwise
		/// the module check decides. MovableStatic.Form must be non-null when this is called.
		/// </summary>
		internal static bool HasOpenBilling()
		{
			foreach (var control in RennoRio.MovableControls.Tools.MovableStatic.Form.MovableControls.Values)
				if (control is RennoRio.Forms.Action.ActionObjects.EnclosedBilling) return false;

			return _Divers.IsModuleSelnora("860276");
		}


		public EnclosedBilling()
		{
			// Form_ is resolved before InitializeComponent, so any later OnAfterRead sees the host
			// form.
			if (MovableStatic.Form is ActionForm) Form_ = (ActionForm)MovableStatic.Form;
			InitializeComponent();
			BackColor = Globals.FormBackColorValue;
			BorderStyle = BorderStyle.FixedSingle;
			label.Text = "";
			label.BackColor = Globals.FormBackColorValue;
		}

		[DefaultValue(typeof(bool), "False")]
		public bool ReadOnly
		{
			get{return _ReadOnly;}
			set{_ReadOnly = value;}
		}
		public bool ReadOnlyOri
		{
			get{return _ReadOnlyOri;}
			set{_ReadOnlyOri = value;}
		}
		public int Niveau2Ori
		{
			get{return _Niveau2Ori;}
			set{_Niveau2Ori = value;}
		}
		public string Dept2Ori
		{
			get{return _Dept2Ori;}
			set{_Dept2Ori = value;}
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Unhooking with a new delegate works because delegates compare by target and
				// method. Clearing the host's reference stops it from keeping a form whose
				// container is gone.
				if (Form_ != null && Form_.EnclosedBilling != null)
				{
					Form_.EnclosedBilling.TextChanged -= new EventHandler(BillingForm_TextChanged);
					Form_.EnclosedBilling = null;
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.label = new RennoRio._BaseClasses.LabelX();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.BackgroundStyle.Class = "";
			this.label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label.Dock = System.Windows.Forms.DockStyle.Top;
			this.label.Location = new System.Drawing.Point(0, 0);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(430, 23);
			this.label.TabIndex = 0;
			this.label.Text = "label";
			this.label.TextAlignment = System.Drawing.StringAlignment.Center;
			// 
			// EnclosedBilling
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label);
			this.Name = "EnclosedBilling";
			this.Size = new System.Drawing.Size(430, 309);
			this.Resize += new System.EventHandler(this.Form_Resize);
			this.ResumeLayout(false);

		}

		#region Implementation de l'interface IMovableControl
		/// <summary>
		/// The explicit interface members forward to the control's own Name, Enabled, Parent and
		/// Focus.
		/// </summary>
		string RennoRio.MovableControls.Interfaces.IMovableControl.Name
		{
			get { return this.Name; }
			set { this.Name = value; }
		}
		bool RennoRio.MovableControls.Interfaces.IMovableControl.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}
		Control RennoRio.MovableControls.Interfaces.IMovableControl.Parent
		{
			get { return this.Parent; }
			set { this.Parent = value; }
		}
		bool RennoRio.MovableControls.Interfaces.IMovableControl.Focus()
		{
			return this.Focus();
		}
		#endregion		
	}
}
