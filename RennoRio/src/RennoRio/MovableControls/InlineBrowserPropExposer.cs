/*
 * Wraps a MovableInlineBrowserParam so a property grid can edit it. Each property reads and writes
 * straight through to the wrapped control, and its attributes set the grid category, description,
 * default and editor. CloneExposer copies every exposed value onto another exposer through the
 * setters, so their side effects run again on the target.
 */
using System.Windows.Forms;
using RennoRio.MovableControls.Tools;
using System.ComponentModel;
using System.Drawing;
using DevComponents.DotNetBar;
using MercatorApi;

namespace RennoRio.MovableControls
{
	internal class InlineBrowserPropExposer : PropExposer
	{
		/// <summary>
		/// The wrapped control that every property below reads and writes; set once in the
		/// constructor.
		/// </summary>
		MovableInlineBrowserParam control;

		public InlineBrowserPropExposer(MovableInlineBrowserParam inlinebrowser) : base(inlinebrowser)
		{
			control=inlinebrowser;
		}

		#region Setters / Getters

		[MovableControlsCategory("Layout")]
		[Description("Size")]
		public Size Size
		{
			get {return control.Size;}
			set{control.Size=value;}
		}

		[Description("Location")]
		[MovableControlsCategory("Layout")]
		public Point Location
		{
			get {return control.Location;}
			set{control.Location=value;}
		}
		
		[DefaultValue(typeof(AnchorStyles),"Top, Left")]
		[MovableControlsCategory("Layout")]
		[Description("Anchor")]		
		public AnchorStyles Anchor
		{
			get {return control.Anchor;}
			set
			{
				control.Anchor=value;
			}
		}
		
		[System.ComponentModel.TypeConverter(typeof(RennoRio.MovableControls.Tools.PropertyGridFieldNonBoolConverter))]
		[MovableControlsCategory("Data")]
		public string Source
		{
			get { return control.Source; }
			// The value goes through Api.IsNull with an empty-string fallback before it is stored.
			// The control is then invalidated so it redraws with the new source.
			set {control.Source=Api.IsNull(value,""); control.Invalidate();}
		}
		
		[Description("Niveau Hide")]
		[MovableControlsCategory("Behavior")]
		[PropertyIntegerEditor(0, 99)]
		public int Niveau
		{
			get { return control.Niveau; }
			set {control.Niveau=value;}
		}
		
		[MovableControlsCategory("Behavior")]
		[Description("Department Hide")]
		public string Dept
		{
			get { return control.Dept; }
			set {control.Dept=Api.IsNull(value,"");}
		}

		[Description("TabIndex")]
		[MovableControlsCategory("Behavior")]
		public int TabIndex
		{
			get { return control.TabIndex; }
			set
			{
				control.TabIndex=value;
				// The container's MaxTabIndex only ever rises. With a max of 5, setting 8 makes it
				// 8, and setting 3 leaves it at 5. Without a container parent, only the control's
				// own TabIndex changes.
				if (control.Parent!=null)
					if (control.Parent is RennoRio.MovableControls.Interfaces.IContainerForMovableControls)
					{
						RennoRio.MovableControls.Interfaces.IContainerForMovableControls p = (RennoRio.MovableControls.Interfaces.IContainerForMovableControls)control.Parent;
						if (value>p.MaxTabIndex)
							p.MaxTabIndex=value;
					}
			}
		}



		#endregion

		#region Clone Members
		internal override void CloneExposer(PropExposer targetBaseExposer)
		{
			// The cast throws if the target is any other exposer type, so callers must pass a
			// matching InlineBrowserPropExposer.
			InlineBrowserPropExposer targetExposer = (InlineBrowserPropExposer)targetBaseExposer;
			targetExposer.Source=this.Source;
			targetExposer.Size = this.Size;
			targetExposer.Location = this.Location;
			targetExposer.Anchor = this.Anchor;
			targetExposer.Niveau = this.Niveau;
			targetExposer.Dept = this.Dept;	
			targetExposer.TabIndex=this.TabIndex;
			// AfterDone comes from the base exposer and is copied too, so the clone keeps that
			// flag.
			targetExposer.AfterDone=this.AfterDone;

		}
		#endregion
	}
}
