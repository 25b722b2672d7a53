/*
 * Groups five strings into one record; the constructor fills the fields in argument order, and
 * code in the same assembly can still change them.
 */
using System.Windows.Forms;
using MercatorTunnel;
using MercatorHtml;

namespace Dialogs2
{
    internal class RecordBundle {
	internal string FirstValue;
	internal string SecondValue;
	internal string ThirdValue;
	internal string FourthValue;
	internal string FifthValue;
	/// <summary>
	/// Stores each argument without checks, so null or empty values are kept as given.
	/// </summary>
	public RecordBundle(string firstValue,string secondValue,string thirdValue,string fourthValue,string fifthValue) 
	    { 
		this.FirstValue = firstValue;
		this.SecondValue = secondValue;
		this.ThirdValue = thirdValue;
		this.FourthValue = fourthValue;
		this.FifthValue = fifthValue; 
	    } 
    }
}
