/*
 * A text box holds a record identifier for the module chosen by TargetSig, and a LabelX that it
 * creates beside itself on the parent shows the matching record's label. When the user edits the
 * text and then leaves the box or presses Return, ApplyLookup searches the target module for the
 * typed text. It raises SuccessSearch, which a handler can cancel, or UnsuccessSearch. It then
 * rewrites the text from the row's "_ID" column and the label from its "_LABEL" column, or clears
 * both. The custom button opens a search when the box is empty and shows the record otherwise. A
 * change of the label text swaps the button image and, on modal forms, toggles the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;

using RennoRio.Interfaces;
using RennoRio.Sig;

using MercatorApi;

using Dialogs2;

namespace RennoRio._BaseClasses
{
	[ToolboxItem(false), DesignerCategory("")]
	public class BindableTextBoxTargetSig : BindableTextBox, IBindableControl, IControl
	{
		private _SigEnum _targetSig;
		private string sourceLibrary="";
		/// <summary>
		/// Text captured in OnEnter; OnLoop compares it with the current text to tell whether the
		/// user typed since entering.
		/// </summary>
		string textCurrent;
		private Form _form;
		/// <summary>
		/// Set by any key other than Return or Tab. OnLeave runs the lookup only while this is set,
		/// so leaving without typing keeps the current label.
		/// </summary>
		private bool edited;
		private string filter="";
		private LabelX myLabel; 
		/// <summary>
		/// Remembers that OnTextChanged disabled a button that was enabled on a modal form, so it
		/// re-enables only in that case.
		/// </summary>
		private bool enableSearch=false;
		public BindableTextBoxTargetSig()
		{
			CharacterCasing=CharacterCasing.Upper;
			
			ButtonCustom.Visible=true;
			ButtonCustom.Shortcut=(eShortcut)(Keys.Control | Keys.Return);
			// At design time the button stays enabled; otherwise the module check decides.
			ButtonCustom.Enabled= Globals.DesignModeFlag ? true : _Divers.IsModuleSelnora("P_SELNORA");
			ButtonCustom.Image = Resources2.zoom;
			
			// Return is caught here as well as in OnKeyDown; both call OnLeave(null), which runs
			// the lookup without raising the base Leave.
			this.PreviewKeyDown += new PreviewKeyDownEventHandler(OnPreviewKeyDown);
		}
    /// <summary>
        /// Gets or sets the field bound to the caption label.
        /// </summary>
		[Description("Mercator : field in the bounded DataTable for caption label")]
		[DefaultValue("")]
		[Category("Data")]
		public string SourceLib
		{
			get
			{
				return sourceLibrary;
			}
			set
			{
				sourceLibrary=value;
			}
		}
		
		[Description("Mercator : target sig")]
		[DefaultValue("_none")]
		[Category("Data")]
		public _SigEnum TargetSig
		{
			get
			{
				return _targetSig;
			}
			set
			{
				_targetSig=value;
			}
		}
		[Description("Mercator : optional filter when searching in target sig")]
		[DefaultValue("")]
		[Category("Data")]
		public string TargetFilter
		{
			get
			{
				return filter;
			}
			set
			{
				filter=value;
			}
		}
		/// <summary>
        /// Gets or sets the form passed as context to the searches
        /// </summary>
		public Form FormContext
		{
			get
			{
				return _form;
			}
			set
			{
				_form=value;
			}
		}
		/// <summary>
		/// Gets the text of the label associated with the text box
		/// If not found returns a empty string
		/// </summary>
        /// <value>The label text.</value>
		public string LabelText
		{
			get
			{
				if(myLabel==null) return "";
				return myLabel.Text;
			}
		}
		void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if ( e.KeyCode == Keys.Return )
				this.OnLeave(null);
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			this.PreviewKeyDown-=new PreviewKeyDownEventHandler(OnPreviewKeyDown);
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if(this.Parent!=null)
			{
				// The label is created only once, on the first non-null parent, and is added to
				// that parent's controls.
				if(myLabel==null)
				{
					myLabel = new LabelX();
					myLabel.Text="";
					myLabel.AutoSize=true;
					setLabelLocation();
					myLabel.BackgroundStyle.Class="";
					myLabel.BackgroundStyle.CornerType=DevComponents.DotNetBar.eCornerType.Square;
					myLabel.Name=this.Name+"Label";
					myLabel.TabStop=false;
					myLabel.TextAlignment=StringAlignment.Near;
					myLabel.TextChanged+=new EventHandler(OnTextChanged);
					this.Parent.Controls.Add(myLabel); 
					// The click handler is attached only if the button is enabled at this moment.
					if(ButtonCustom.Enabled)	ButtonCustomClick+=new EventHandler(OnLoop);
				}
			}
		}
		private void OnLoop(object sender,EventArgs e)
		{
			if(_targetSig==_SigEnum._none) return;
			SigBase t=_SigsStatic.SigByModule(_targetSig);
			
			// If the text changed since entry, the first click only commits the lookup and resets
			// the baseline. For example, entering with "A1" and typing "B2" makes the click look
			// up "B2", and a second click then shows the record.
			if(base.Text.Trim()!="")
			{
				if(textCurrent.Trim() != base.Text.Trim())
				{
					this.OnLeave(null);
					textCurrent = base.Text;
					return;
				}
			}
			if(base.Text.Trim()!="")
			{	
				// With text present, the record is shown only when the form is not modal.
				if(!base.FindForm().Modal)	t.Show(base.Text.Trim());
			}
			else
			{
				// With an empty box, a search runs with TargetFilter and the form context, and its
				// row fills the text and label.
				DataRow r = t.Search2(Api.IsNull(filter),_form);
				if (r != null && SuccessSearch != null)
				{
					SuccessSearchEventArgs se = new SuccessSearchEventArgs(TargetSig,r);
					SuccessSearch(this,se);
					if(se.Cancel) r=null;
				}
				else if (r == null && UnsuccessSearch != null)
				{
					SuccessSearchEventArgs se = new SuccessSearchEventArgs(TargetSig,r);
					UnsuccessSearch(this,se);
				}
				if(r!=null)
				{
					// The column name is Letter1 plus "_ID"; a Letter1 of "C" reads "C_ID".
					if(Text != r[t.Letter1+"_ID"].ToString()) Text=r[t.Letter1+"_ID"].ToString();
					// STOCK labels are resolved for the current language instead of read from the
					// "_LABEL" column.
					if(_targetSig==_SigEnum.STOCK)
					{
						SigStock sStk =(SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
						myLabel.Text = (sStk.ResolveLocalizedText(r,Globals.Langue.ToString()));
					}
					else myLabel.Text = r[t.Letter1+"_LABEL"].ToString();
				}
			}
		}
		/// <summary>
		/// Wired to the label's TextChanged, not the box's, so it reacts to lookup results and
		/// bindings.
		/// </summary>
		private void OnTextChanged(object sender,EventArgs e)
		{
			if (myLabel.Text != "")
			{
				base.ButtonCustom.Image=Resources2._catch;
				if (base.FindForm().Modal)
				{
					if (base.ButtonCustom.Enabled) enableSearch = true;
					base.ButtonCustom.Enabled = false;
				}
			}
			else
			{
				base.ButtonCustom.Image=Resources2.zoom;
				if (base.FindForm().Modal && enableSearch) { base.ButtonCustom.Enabled = true; enableSearch = false; }
			}

		}
		protected override void OnMove(EventArgs e) 
		{
			base.OnMove(e);
			setLabelLocation();
		}
		protected override void OnResize(EventArgs e) 
		{
			base.OnResize(e);
			setLabelLocation();
		}
		private void setLabelLocation()
		{
			// Places the label 10 pixels right of the box and 2 pixels lower; OnMove and OnResize
			// call it to keep it aligned.
			if(myLabel!=null)  myLabel.Location= new Point(base.Location.X + base.Width + 10 ,base.Location.Y + 2);
		}
		protected override void OnEnter(EventArgs e)
		{
			MaxLength=Int32.MaxValue;
			base.OnEnter(e);
			textCurrent = this.Text;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if(e.KeyCode !=Keys.Return  && e.KeyCode !=Keys.Tab)	{edited = true;}	
			else if ( e.KeyCode == Keys.Return)	{		this.OnLeave(null);}
		}
		/// <summary>
		/// A null argument marks an internal call, for which the base Leave handling is skipped.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if(e!=null) base.OnLeave(e);
			if(edited)
			{
				edited=false;
				ApplyLookup();
			}
		}
		internal void ApplyLookup()
		{
			ApplyLookup(null);
		}
		internal void ApplyLookup(string label)
		{
			if(_targetSig==_SigEnum._none)return;
			// A non-null label is shown directly, without any search.
			if(label !=null) 
			{
				myLabel.Text = label;
				return;
			}
			SigBase t=_SigsStatic.SigByModule(_targetSig);
			DataRow r = null;
			if(base.Text.Trim()!="")
			{
				IntPtr ptr = System.IntPtr.Zero;
				Form parentForm = this.FindForm();
				// The parent form's handle is passed to the search; it stays IntPtr.Zero when the
				// control has no form.
				if (parentForm != null) ptr = parentForm.Handle;

                r = t.SearchInSelnoraOrLegacy(base.Text.Trim(), Api.IsNull(filter), _form, ptr);
				if (r != null && SuccessSearch != null)
				{
					SuccessSearchEventArgs se = new SuccessSearchEventArgs(TargetSig,r);
					SuccessSearch(this,se);
					if(se.Cancel) r=null;
				}
				else if (r == null && UnsuccessSearch != null)
				{
					SuccessSearchEventArgs se = new SuccessSearchEventArgs(TargetSig,r);
					UnsuccessSearch(this,se);
				}

			}
			// Reached on empty text, no match or a cancelled match; both the text and the label
			// are cleared.
			if(r==null)
			{
				if (this.Text != "") this.Text = "";
				myLabel.Text = "";
			}
			else
			{
				// Trailing spaces are trimmed from the stored ID, and Text is assigned only when
				// it differs.
				if (this.Text != r[t.Letter1+"_ID"].ToString().TrimEnd()) this.Text = r[t.Letter1+"_ID"].ToString().TrimEnd();
				if(_targetSig==_SigEnum.STOCK)
				{

					SigStock sStk =(SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
					myLabel.Text = (sStk.ResolveLocalizedText(r,Globals.Langue.ToString()));
				}
				else myLabel.Text = r[t.Letter1+"_LABEL"].ToString();
			}
		}

		/***************************************
		 *	IBindAbleControl Members		
		 ***************************************/
		public void CreateBinding(BindingSource bindingSource)
		{
			// The label follows the SourceLib column and pushes its changes on every property
			// change; nothing is bound when SourceLib is empty.
			if(Api.IsNull(sourceLibrary)!="") myLabel.DataBindings.Add("Text", bindingSource, sourceLibrary, false, DataSourceUpdateMode.OnPropertyChanged);
			base.CreateBinding(bindingSource);
			this.MaxLength=0;
			ButtonCustom.Enabled = _Divers.IsModuleSelnora("P_SELNORA");
		}
		public void CreateBinding(DataTable dt)
		{
			if(Api.IsNull(sourceLibrary)!="") myLabel.DataBindings.Add("Text", dt, sourceLibrary, false, DataSourceUpdateMode.OnPropertyChanged);
			base.CreateBinding(dt);
			this.MaxLength=0;
			ButtonCustom.Enabled = _Divers.IsModuleSelnora("P_SELNORA");
		}
		public void ClearBinding()
		{
			myLabel.DataBindings.Clear();
			myLabel.Text="";
			base.ClearBinding();
			ButtonCustom.Enabled = false;
		}
		/// <summary>
		/// Carries the matched row; setting Cancel in a SuccessSearch handler makes the control
		/// treat the row as not found.
		/// </summary>
		public class SuccessSearchEventArgs : EventArgs
		{
			private bool _cancel;
			private DataRow _dataRowSig;
			private _SigEnum _targetSig;
			public SuccessSearchEventArgs(_SigEnum targetSig,DataRow dataRowSig) 
			{ 
				_targetSig=targetSig;
				_dataRowSig=dataRowSig;
			}
			public bool Cancel
			{	get { return _cancel;} set{ _cancel=value; }} 
			public DataRow DataRowSig
			{	get { return _dataRowSig;} }
			public _SigEnum TargetSig
			{	get { return _targetSig;} }
			public string IdSig
			{
				// The column is the enum name's first character plus "_ID", so STOCK reads "S_ID".
				get { return _dataRowSig[_targetSig.ToString().Substring(0,1)+"_ID"].ToString(); }
			}
		}
		public delegate void SuccessSearchEventHandler(Object sender,SuccessSearchEventArgs e);
		public event SuccessSearchEventHandler SuccessSearch;
		public event SuccessSearchEventHandler UnsuccessSearch;
	}
}
