/*
 * SigTabItemExposer is the object the property grid edits for a SigTabItem in Param mode. Each
 * property reads and writes the tab item's backing fields. Some setters also apply side effects at
 * once. The text setters rebuild the displayed tab text from the four language variants. The color
 * setters keep the page background in step with the tab color. The FlowDirection setter hides or
 * shows Padding in the grid. Cloning is not supported and always throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorApi;
using RennoRio;

namespace RennoRio.Forms.Sig.SigClasses
{
	internal class SigTabItemExposer : PropExposer, ITabItemExposer
	{
		SigTabItem sigTabItem;

		public SigTabItemExposer(SigTabItem _sigTabItem):base(_sigTabItem)
		{
			sigTabItem = _sigTabItem;
		}

        #region PosPanelTabItem properties
        [MovableControlsCategory("Appearance"),
		Description("Text FR"),
		DefaultValue("")]
		public string TextF
		{
			get { return sigTabItem._textF; }
			set 
			{
				sigTabItem._textF = value;
				// Each of the four text setters stores its own variant and then passes the current
				// language and all four variants to Api.Iif_langue. The visible text therefore
				// follows the active language whichever variant was edited.
				sigTabItem.Text = Api.Iif_langue( Globals.Langue, TextD, TextE, TextN, TextF );
			}
		}

		[MovableControlsCategory("Appearance"),
		Description("Text NL"),
		DefaultValue("")]
		public string TextN
		{
			get { return sigTabItem._textN; }
			set 
			{
				sigTabItem._textN = value;
				sigTabItem.Text = Api.Iif_langue( Globals.Langue, TextD, TextE, TextN, TextF );
			}
		}

		[MovableControlsCategory("Appearance"),
		Description("Text EN"),
		DefaultValue("")]
		public string TextE
		{
			get { return sigTabItem._textE; }
			set 
			{
				sigTabItem._textE = value;
				sigTabItem.Text = Api.Iif_langue( Globals.Langue, TextD, TextE, TextN, TextF );
			}
		}
		
		[MovableControlsCategory("Appearance"),
		Description("Text DE"),
		DefaultValue("")]
		public string TextD
		{
			get { return sigTabItem._textD; }
			set 
			{
				sigTabItem._textD = value;
				sigTabItem.Text = Api.Iif_langue( Globals.Langue, TextD, TextE, TextN, TextF );
			}
		}
		
		#endregion


		/// <summary>
		/// The setter stores any value; only the editor attribute carries the bounds 0 and 99.
		/// </summary>
		[MovableControlsCategory("Behavior"),
			Description("Niveau Hide"),
		PropertyIntegerEditor( 0, 99 )]
		public int Niveau
		{
			get { return sigTabItem._niveau; }
			set { sigTabItem._niveau = value; }
		}

		[MovableControlsCategory("Behavior"),
		Description("Department Hide")]
		public string Dept
		{
			get { return sigTabItem._dept; }
			set { sigTabItem._dept = value; }
		}
	
		[MovableControlsCategory("Behavior"),
		Description("Accounting Rights Required")]
		public bool RequireCompta
		{
			get { return sigTabItem._requireAccounting; }
			set { sigTabItem._requireAccounting = value; }
		}

		[MovableControlsCategory("Behavior"),
		Description("Gescom Rights Required")]
		public bool RequireGescom
		{
			get { return sigTabItem._requireGescom; }
			set { sigTabItem._requireGescom = value; }
		}
		
		[MovableControlsCategory("Layout"),
		Description("Tab background color"),
		DefaultValue(DevComponents.DotNetBar.eTabItemColor.Default)]
		public new eTabItemColor TabColor
		{
			get { return sigTabItem.PredefinedColor; }
			set 
			{
				sigTabItem.PredefinedColor = value;
				
				// The page is recolored only when it is set to match the tab. Default maps to the
				// form's background color, and any other color uses the second of the two
				// predefined scheme colors.
				if( sigTabItem._pageColoredAsTab )
				{
					if( value == eTabItemColor.Default )
					{
						sigTabItem.Page.BackColor = Globals.FormBackColorValue;
					}
					else
					{
						Color c1, c2;
						TabColorScheme.GetPredefinedColors( value, out c1, out c2 );

                        sigTabItem.Page.BackColor = c2;
					}


				}
			}
		}
		
		[MovableControlsCategory("Layout"),
		Description("Indicates that the page should have the same background color as the tab"),
		DefaultValue(false)]
		public bool PageColoredAsTab
		{
			get { return sigTabItem._pageColoredAsTab; }
			set 
			{
				sigTabItem._pageColoredAsTab = value;

				// The same color mapping as in TabColor is applied when this flag is switched on.
				// Switching it off always returns the page to the form's background color.
				if( value )
				{
					if( sigTabItem.PredefinedColor == eTabItemColor.Default )
					{
						sigTabItem.Page.BackColor = Globals.FormBackColorValue;
					}
					else
					{
						Color c1, c2;
						TabColorScheme.GetPredefinedColors( sigTabItem.PredefinedColor, out c1, out c2 );
                        sigTabItem.Page.BackColor = c2;
					}
				}
				else
				{
                    sigTabItem.Page.BackColor = Globals.FormBackColorValue;
				}
			}
		}

		[MovableControlsCategory("Layout"),
		Description("AutoScroll"),
		DefaultValue(false)]
		public bool AutoScroll
		{
			get { return sigTabItem._autoScroll; }
			set { sigTabItem._autoScroll = value; }
		}

		[MovableControlsCategory("Layout"),
		Description("Padding when FlowDirection is used")]
		public Padding Padding
		{
			get { return sigTabItem._padding; }
			set { sigTabItem._padding = value; }
		}


		[MovableControlsCategory("Layout"),
		Description("FlowDirection"),
		DefaultValue(FlowDirection.Inactive)]
		public new FlowDirection FlowDirection
		{
			get { return sigTabItem.FlowDirection; }
			set 
			{
				// Below version 870, flow layout is forced to Inactive whatever value is assigned,
				// and the Padding handling below is skipped.
				if (Globals.MercatorVersion < 870)
				{
					sigTabItem.FlowDirection = FlowDirection.Inactive;
				}
				else
				{
					sigTabItem.FlowDirection = value;

                    if (value == FlowDirection.Inactive)
                    {
                        // Turning flow off resets the padding to zero and hides Padding from the
                        // grid. The Contains check keeps the name from being added to
                        // IgnoredProperties twice.
                        this.Padding = new Padding(0);

                        if (!Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                        {
                            MovableStatic.PropertyGrid.IgnoredProperties =
                                Api.StringArrayAdd(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                        }
                    }
                    else
                    {
                        // Any active flow direction makes Padding editable again by removing it
                        // from the ignored list, if it is there.
                        if (Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                        {
                            MovableStatic.PropertyGrid.IgnoredProperties =
                                Api.StringArrayRemove(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                        }
                    }
				}
			}
		}

		internal override void CloneExposer(PropExposer targetBaseExposer)
		{
			// Cloning always throws, whatever exposer is passed in.
			throw new ApplicationException( "Ne peut pas cloner, il manque le designer"  );
		}
	}
}
