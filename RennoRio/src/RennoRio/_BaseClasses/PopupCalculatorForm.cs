using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// Calculator popup of the amount inputs (Ctrl+M): an expression such as "12*3+4" is typed,
	/// Enter writes its result into the input the popup was opened from.
	/// </summary>
	public class PopupCalculatorForm : PopupForm
	{
		private readonly TextBox expression;
		private readonly Label result;

		public PopupCalculatorForm()
		{
			expression = new TextBox { Dock = DockStyle.Top, TextAlign = HorizontalAlignment.Right };
			result = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, ForeColor = SystemColors.GrayText };
			Controls.Add(result);
			Controls.Add(expression);
			ClientSize = new Size(180, 44);
			expression.TextChanged += (s, e) => result.Text = Evaluate(out double value) ? value.ToString("N", CultureInfo.CurrentCulture) : "";
			expression.KeyDown += OnExpressionKeyDown;
		}

		private bool Evaluate(out double value)
		{
			value = 0;
			string text = expression.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "")
				.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".").Trim();
			if (text == "") return false;
			try
			{
				using (DataTable table = new DataTable())
					value = Convert.ToDouble(table.Compute(text, ""), CultureInfo.InvariantCulture);
				return !double.IsNaN(value) && !double.IsInfinity(value);
			}
			catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException || ex is InvalidCastException || ex is FormatException || ex is OverflowException)
			{
				return false;
			}
		}

		private void OnExpressionKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			e.Handled = e.SuppressKeyPress = true;
			if (Evaluate(out double value) && LinkedControl != null && LinkedControl.Enabled)
			{
				LinkedControl.Text = value.ToString(CultureInfo.CurrentCulture);
				LinkedControl.Focus();
			}
			Hide();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible) return;
			expression.Text = LinkedControl == null ? "" : LinkedControl.Text.Trim();
			expression.Focus();
			expression.SelectAll();
		}
	}
}
