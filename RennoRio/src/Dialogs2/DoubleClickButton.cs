/*
 * Raises RealDoubleClick when two Click events on the button arrive less than 500 ms apart, timing
 * them itself with DateTime.Now. _lastClick holds the time of a pending first click, with
 * DateTime.MinValue meaning there is none. OnClick sets and clears it, and OnLeave clears it, so a
 * click before focus leaves never pairs with one after.
 */
namespace Dialogs2
{
    [System.ComponentModel.DesignerCategory("")]
    class DoubleClickButton : System.Windows.Forms.Button
    {
        #region "Delegate(s)"

        public delegate void SuperDoubleClickHandler(System.Object sender, System.EventArgs e);

        #endregion

        #region "Variable(s)"

        private System.DateTime _lastClick = System.DateTime.MinValue;

        #endregion

        #region "Constructor(s)"

        public DoubleClickButton()
            : base()
        {
            // Flat style is applied only when Globals.StyleName equals one of two pooled strings;
            // otherwise the default style stays.
            if (RennoRio.Globals.StyleName == StringPool.GetString(5658) || RennoRio.Globals.StyleName == StringPool.GetString(5669))
            {
                this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            }
        }

        #endregion

        #region "Event(s) method(s)"

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            _lastClick = System.DateTime.MinValue;
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            if (_lastClick != System.DateTime.MinValue)
            {
                if (System.DateTime.Now.Subtract(_lastClick) < new System.TimeSpan(0, 0, 0, 0, 500))
                {
                    this.OnSuperDoubleClick(new System.EventArgs());
                    // Clearing after firing makes a third quick click start a new pair: clicks at
                    // 0, 300 and 400 ms fire once, at 300 ms.
                    _lastClick = System.DateTime.MinValue;
                }
                else
                {
                    // A click that comes too late becomes the new first click, so clicks at 0, 700
                    // and 900 ms still fire at 900 ms.
                    _lastClick = System.DateTime.Now;
                }
            }
            else
            {
                _lastClick = System.DateTime.Now;
            }
        }

        #endregion

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Mercator"), System.ComponentModel.Description("Real double click event")]
        public event SuperDoubleClickHandler RealDoubleClick;

        protected virtual void OnSuperDoubleClick(System.EventArgs e)
        {
            if (RealDoubleClick != null)
            {
                RealDoubleClick(this, e);
            }
        }
    }
}
