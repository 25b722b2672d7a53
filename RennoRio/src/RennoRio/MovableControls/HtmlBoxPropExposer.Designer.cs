namespace RennoRio.MovableControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MercatorApi;
    using RennoRio;
    using RennoRio.MovableControls;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;


    internal class HtmlBoxPropExposer : PropExposer
    {
        private MovableHtmlBoxParam control;

        public HtmlBoxPropExposer(MovableHtmlBoxParam htmlbox)
            : base(htmlbox)
        {
            this.control = htmlbox;
        }

        [MovableControlsCategory("Layout"), Description("Size")]
        public System.Drawing.Size Size
        {
            get { return control.Size; }
            set { control.Size = value; }
        }


        [MovableControlsCategory("Layout"), Description("Location")]
        public System.Drawing.Point Location
        {
            get { return control.Location; }
            set { control.Location = value; }
        }

        [DefaultValue(typeof(AnchorStyles), "Top, Left"), Description("Anchor")]
        [MovableControlsCategory("Layout")]
        public AnchorStyles Anchor
        {
            get
            {
                return control.Anchor;
            }
            set
            {
                control.Anchor = value;
            }
        }


        [MovableControlsCategory("Data")]
        [TypeConverter(typeof(PropertyGridFieldNonBoolConverter))]
        public string Source
        {
            get
            {
                return control.Source;
            }
            set
            {
                control.Source = Api.IsNull(value, "");
                control.Invalidate();
            }
        }

        [MovableControlsCategory("Data")]
        public string Tag1
        {
            get
            {
                return control.Tag1;
            }
            set
            {
                control.Tag1 = Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Data")]
        public string Tag2
        {
            get
            {
                return control.Tag2;
            }
            set
            {
                control.Tag2 = Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Behavior"),
        DevComponents.DotNetBar.PropertyIntegerEditor(0, 99),
        Description("Niveau Hide")]
        public Int32 Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = value; }
        }


        [MovableControlsCategory("Behavior"),
        DevComponents.DotNetBar.PropertyIntegerEditor(0, 99),
        Description("Niveau Modify")]
        public Int32 Niveau2
        {
            get { return control.Niveau2; }
            set { control.Niveau2 = value; }
        }

        [MovableControlsCategory("Behavior"),
        Description("Department Hide")]
        public string Dept
        {
            get
            {
                return control.Dept;
            }
            set
            {
                control.Dept = Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Behavior"),
        Description("Department Modify")]
        public string Dept2
        {
            get
            {
                return control.Dept2;
            }
            set
            {
                control.Dept2 = Api.IsNull(value, "");
            }
        }


        [MovableControlsCategory("Behavior"),
        Description("TabIndex")]
        public Int32 TabIndex
        {
            get { return control.TabIndex; }
            set
            {
                control.TabIndex = value;
                if (control.Parent != null)
                {
                    if (control.Parent is IContainerForMovableControls)
                    {
                        IContainerForMovableControls c = (IContainerForMovableControls)control.Parent;
                        if (value > c.MaxTabIndex) c.MaxTabIndex = value;
                    }
                }
            }
        }

        [MovableControlsCategory("Behavior"),
        Description("ExecScript")]
        public bool ExecScript
        {
            get { return control.ExecScript; }
            set { control.ExecScript = value; }
        }

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {

            HtmlBoxPropExposer target = (HtmlBoxPropExposer)targetBaseExposer;
            target.ExecScript = this.ExecScript;

            target.Source = this.Source;

            target.Size = this.Size;
            target.Location = this.Location;
            target.Anchor = this.Anchor;
            target.Niveau = this.Niveau;
            target.Niveau2 = this.Niveau2;
            target.Dept = this.Dept;
            target.Dept2 = this.Dept2;
            target.TabIndex = this.TabIndex;
            target.AfterDone = this.AfterDone;
            target.Tag1 = this.Tag1;
            target.Tag2 = this.Tag2;
        }

    }
}
