/*
 * Exposes a chosen set of a MovableLabelParam's properties, grouped and described for a property
 * grid, and forwards every get and set straight to that label. The four language texts are stored
 * separately, and each text setter rebuilds the label's displayed Text from all four through
 * Iif_langue with Globals.Langue. String setters pass their value through IsNull with an
 * empty-string fallback. The TabIndex setter also raises the MaxTabIndex of a parent that is an
 * IContainerForMovableControls. CloneExposer copies every exposed value onto another
 * LabelPropExposer through its setters, so the same side effects run on the target.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace RennoRio.MovableControls
{
	class LabelPropExposer : Tools.PropExposer
	{
		/// <summary>
		/// The label whose properties this exposer reads and writes; it is the same object passed
		/// to the base constructor.
		/// </summary>
		MovableLabelParam control;

		public LabelPropExposer():this(null)
		{
		}
		public LabelPropExposer(MovableLabelParam label):base(label)
		{
			this.control = label;
		}

		#region Public_properties

		/// <summary>
		/// DefaultValue only tells the property grid which value counts as default, for reset and
		/// bold display; it does not initialise TextF on the label.
		/// </summary>
		[DefaultValue("Nouveau")]
		[Tools.MovableControlsCategory("Appearance")]
		[Description("Text FR")]
		public string TextF
		{
			get
			{
				return this.control.TextF;
			}
			set
			{
				this.control.TextF = MercatorApi.Api.IsNull(value, "");
				// Text is rebuilt from all four language texts, not just TextF, so it stays
				// consistent with whichever language Globals.Langue selects.
				this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[DefaultValue("Nieuw")]
		[Tools.MovableControlsCategory("Appearance")]
		[Description("Text NL")]
		public string TextN
		{
			get
			{
				return this.control.TextN;
			}
			set
			{
				this.control.TextN = MercatorApi.Api.IsNull(value, "");
				this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[DefaultValue("New")]
		[Tools.MovableControlsCategory("Appearance")]
		[Description("Text EN")]
		public string TextE
		{
			get
			{
				return this.control.TextE;
			}
			set
			{
				this.control.TextE = MercatorApi.Api.IsNull(value, "");
				this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[DefaultValue("Neu")]
		[Tools.MovableControlsCategory("Appearance")]
		[Description("Text DE")]
		public string TextD
		{
			get
			{
				return this.control.TextD;
			}
			set
			{
				this.control.TextD = MercatorApi.Api.IsNull(value, "");
				this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[Tools.MovableControlsCategory("Layout")]
		[Description("Size")]
		public Size Size
		{
			get
			{
				return this.control.Size;
			}
			set
			{
				this.control.Size = value;
			}
		}

		[Tools.MovableControlsCategory("Layout")]
		[Description("Location")]
		public Point Location
		{
			get
			{
				return this.control.Location;
			}
			set
			{
				this.control.Location = value;
			}
		}

		[Tools.MovableControlsCategory("Layout")]
		[DefaultValue(typeof(AnchorStyles), "Top, Left")]
		[Description("Anchor")]
		public AnchorStyles Anchor
		{
			get
			{
				return this.control.Anchor;
			}
			set
			{
				this.control.Anchor = value;
			}
		}

		[Tools.MovableControlsCategory("Appearance")]
		[Description("ForeColor")]
		public Color ForeColor
		{
			get
			{
				return this.control.ForeColor;
			}
			set
			{
				this.control.ForeColor = value;
			}
		}

		[Tools.MovableControlsCategory("Appearance")]
		[Description("TextAlignment")]
		public StringAlignment TextAlignment
		{
			get
			{
				return this.control.TextAlignment;
			}
			set
			{
				this.control.TextAlignment = value;
			}
		}

		[Tools.MovableControlsCategory("Appearance")]
		[Description("Font")]
		[DefaultValue("Microsoft Sans Serif; 8,25pt")]
		public Font Font
		{
			get
			{
				return this.control.Font;
			}
			set
			{
				this.control.Font = value;
			}
		}
		[Tools.MovableControlsCategory("Behavior")]
		[Description("Niveau Hide")]
		[PropertyIntegerEditor(0, 99)]
		public int Niveau
		{
			get
			{
				return this.control.Niveau;
			}
			set
			{
				this.control.Niveau = value;
			}
		}

		[Tools.MovableControlsCategory("Behavior")]
		[Description("Department Hide")]
		public string Dept
		{
			get
			{
				return this.control.Dept;
			}
			set
			{
				this.control.Dept = MercatorApi.Api.IsNull(value, "");
			}
		}

		[Tools.MovableControlsCategory("Behavior")]
		[Description("TabIndex")]
		public int TabIndex
		{
			get
			{
				return this.control.TabIndex;
			}
			set
			{
				this.control.TabIndex = value;

				// The container's MaxTabIndex only ever grows: with a MaxTabIndex of 5, setting 8
				// raises it to 8, while setting 3 leaves it at 5.
				if (this.control.Parent != null)
				{
					if (this.control.Parent is Interfaces.IContainerForMovableControls)
					{
						Interfaces.IContainerForMovableControls cont = (Interfaces.IContainerForMovableControls)this.control.Parent;
						if (value > cont.MaxTabIndex) cont.MaxTabIndex = value;
					}
				}
			}
		}

		#endregion

		#region CloneExposer

		internal override void CloneExposer(Tools.PropExposer targetBaseExposer) 
		{
			// Throws InvalidCastException if the target is any other kind of exposer.
			LabelPropExposer target = (LabelPropExposer)targetBaseExposer;
			// Each text setter recomputes the target's Text from its other three texts, which are
			// still the old values until the later lines run. The target's Text is only fully
			// correct once TextD has been copied.
			target.TextF = TextF;
			target.TextN = TextN;
			target.TextE = TextE;
			target.TextD = TextD;
			target.Size = Size;
			target.Location = Location;
			target.Anchor = Anchor;
			target.ForeColor = ForeColor;
			target.TextAlignment = TextAlignment;
			target.Font = Font;
			target.Niveau = Niveau;
			target.Dept = Dept;
			// Copying TabIndex through the setter also updates the target's container MaxTabIndex.
			target.TabIndex = TabIndex;
			target.AfterDone = AfterDone;
		}
		#endregion

	}
}
