/*
 * Wraps a MovableRatingStarsParam so a property grid can edit a chosen set of its settings, with
 * each exposed property reading from and writing straight to the wrapped control. A few setters do
 * extra work. String values are passed through Api.IsNull with an empty string before being
 * stored. Setting Source forces a repaint, and setting TabIndex can raise the parent container's
 * MaxTabIndex. CloneExposer copies these settings onto another exposer of the same type, so every
 * copied value runs through the target's setters.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls
{
	#region RatingStarsPropExposer class

	internal class RatingStarsPropExposer : PropExposer
	{
		/// <summary>
		/// The wrapped control, kept as its concrete type so that its own members can be reached;
		/// the same object is also handed to the base constructor.
		/// </summary>
		private MovableRatingStarsParam control;


		#region constructor

		public RatingStarsPropExposer(MovableRatingStarsParam ratingstars) : base(ratingstars)
		{
			control = ratingstars;
		}

		#endregion

		#region exposed properties

        [Description("Location")]
        [MovableControlsCategory("Layout")]
		public Point Location
		{
			get{ return control.Location; }
			set{ control.Location = value; }
		}

        [MovableControlsCategory("Data")]
        [TypeConverter(typeof(PropertyGridFieldNonBoolConverter))]
		public string Source
		{
			get{ return control.Source; }
			set
			{
				control.Source = Api.IsNull(value, "");
				// Source affects what the control draws, so it is invalidated to repaint with the
				// new value.
				control.Invalidate();
			}
		}

        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99), Description("Niveau Hide")]
        [MovableControlsCategory("Behavior")]
        public int Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = value; }
        }

        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99), Description("Niveau Modify")]
        [MovableControlsCategory("Behavior")]
        public int Niveau2
        {
            get { return control.Niveau2; }
            set { control.Niveau2 = value; }
        }

        [Description("Department Hide")]
        [MovableControlsCategory("Behavior")]
        public string Dept
        {
            get { return control.Dept; }
            set { control.Dept = Api.IsNull(value, ""); }
        }

        [Description("Department Modify")]
        [MovableControlsCategory("Behavior")]
        public string Dept2
        {
            get { return control.Dept2; }
            set { control.Dept2 = Api.IsNull(value, ""); }
        }

        [Description("TabIndex")]
        [MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get { return control.TabIndex; }
            set
            {
                control.TabIndex = value;
                if (control.Parent != null)
                {
                    // Only a parent that implements IContainerForMovableControls keeps a
                    // MaxTabIndex; a missing parent or any other kind of parent is left alone.
                    if (control.Parent is IContainerForMovableControls)
                    {
                        IContainerForMovableControls masterForm = (IContainerForMovableControls)control.Parent;
                        // MaxTabIndex only ever grows here: with a maximum of 5, setting 3 leaves
                        // it at 5, while setting 8 raises it to 8.
                        if (value > masterForm.MaxTabIndex) masterForm.MaxTabIndex = value;
                    }
                }
            }
        }

        [Description("EnterStop")]
        [MovableControlsCategory("Behavior")]
        [DefaultValue(false)]
        public bool EnterStop
        {
            get { return control.EnterStop; }
            set { control.EnterStop = value; }
        }

        [Description("ExecScript")]
        [MovableControlsCategory("Behavior")]
        public bool ExecScript
        {
            get { return control.ExecScript; }
            set { control.ExecScript = value; }
        }

		#endregion
		
        #region clone method

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            // This is a direct cast, so a target of any other exposer type throws
            // InvalidCastException.
            RatingStarsPropExposer targetExposer = (RatingStarsPropExposer)targetBaseExposer;
            targetExposer.ExecScript = this.ExecScript;
            targetExposer.Source = this.Source;
            targetExposer.Location = this.Location;
            targetExposer.Niveau = this.Niveau;
            targetExposer.Niveau2 = this.Niveau2;
            targetExposer.Dept = this.Dept;
            targetExposer.Dept2 = this.Dept2;
            // Because the value goes through the TabIndex setter, copying it can also raise the
            // MaxTabIndex of the target's parent.
            targetExposer.TabIndex = this.TabIndex;
            targetExposer.EnterStop = this.EnterStop;
            // AfterDone is not declared in this class, so it is copied through the member
            // inherited from PropExposer.
            targetExposer.AfterDone = this.AfterDone;
        }
        #endregion
    }
	
	#endregion
}
