/*
 * Looks up the code typed into a reference text box and lets the user pick a match. CreateFor
 * wires ValidateMovableTextBox as the validator callback. That callback skips unmodified boxes,
 * derives the source, label and seek column names from the box's Source, takes a place value from
 * the form's first row, and calls ShowSeekBrowseAndFill. That method queries the reference table,
 * shows a browse dialog, writes the pick into the row, and defers the box text and any combo
 * refresh to one-shot timers. IsValidCode is a separate format and check-digit test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;

using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;


namespace RennoRio.Validators
{
	///<summary>
	/// Provides validation facilities for MovableControls
	///</summary>
	public partial class ControlValidator
	{
		/// <summary>
		/// After one pooled substring is swapped for another, a valid code is exactly 20 characters
		/// long. It starts and ends with the same pooled marker and has a pooled separator at
		/// indexes 6 and 11. With markers and separators removed, the rest must pass
		/// HasValidCheckDigit.
		/// </summary>
		internal static bool IsValidCode(string code)
		{
			code=code.Replace(StringTable.StringPool.GetString(5728),StringTable.StringPool.GetString(1280));
			if (code.Length!=20 || !code.StartsWith(StringTable.StringPool.GetString(250438)) || !code.EndsWith(StringTable.StringPool.GetString(250438)))
				return false;
			if (code.Substring(6,1)!=StringTable.StringPool.GetString(10948) || code.Substring(11,1)!=StringTable.StringPool.GetString(10948))
				return false;
			string digits=code.Replace(StringTable.StringPool.GetString(1280),"").Replace(StringTable.StringPool.GetString(10948),"");
			return HasValidCheckDigit(digits);
		}

		internal static ControlValidator CreateFor(Control control)
		{
			string errorMessage="";
			return new ControlValidator(control,errorMessage,new ValidateValueEventHandler(ValidateMovableTextBox),1);
		}

		private static void ValidateMovableTextBox(object sender, ValidateValueEventArgs e)
		{
			//Called when the validator is triggered on a control
			//e.ControlToValidate gives a reference to the tested control
			//e.IsValid gives the result of validation
			e.IsValid = true;
			
			string value=e.ControlToValidate.Text.Trim();
			if (e.ControlToValidate is MovableTextBox && !((MovableTextBox) e.ControlToValidate).modifForValidator)
				return;
			//If the control was not modified, get out without doing anything
			
			if (e.ControlToValidate is MovableTextBox)
			{
				MovableTextBox textBox=(MovableTextBox) e.ControlToValidate;
				// Clearing the flag first means that revalidating unchanged text returns at once,
				// even when the text is empty or the lookup finds nothing.
				textBox.modifForValidator=false;
				if (value=="") return;
					
				string source=null;
				string sourceLib=null;
				string sourceSeekName=null;
				string defaultSeek=null;
				string lieu=null;

				// "VilCode" (7 characters, ending in Code) gives "Vil", "VilLib" and "VilSeek".
				// "ABCodeReg" (9 characters) gives "AB", "ABLibReg" and "ABSeek". RefPays gets no
				// seek column, and any other Source ends validation.
				if (textBox.Source=="RefPays")
				{
					source="RefPays";
					sourceLib="PaysLib";
				}
				else
				{
					if (textBox.Source.Length==7)
					{
						if (textBox.Source.EndsWith("Code"))
						{
							source=textBox.Source.Replace("Code","");
							sourceLib=textBox.Source.Replace("Code","Lib");
							sourceSeekName=textBox.Source.Replace("Code","Seek");
						}
					}
					else if (textBox.Source.Length==9)
					{
						if (textBox.Source.EndsWith("CodeReg"))
						{
							source=textBox.Source.Replace("CodeReg","");
							sourceLib=textBox.Source.Replace("CodeReg","LibReg");
							sourceSeekName=textBox.Source.Replace("CodeReg","Seek");
						}
					}
				}
				
				if (source!=null)
				{
					if (!textBox.Form.DataSource.Columns.Contains(source)) source=null;
				}

				if (source==null) return;
				
				if (sourceLib!=null)
				{
					// A missing label column is dropped instead of ending validation, and with it
					// null no bar-separated code is split out or stored.
					if (!textBox.Form.DataSource.Columns.Contains(sourceLib)) sourceLib=null;
				}

				if (sourceSeekName!=null)
				{
					Form form=e.ControlToValidate.FindForm();

					// Lieu starts as the global default country code. It is replaced only by a
					// non-empty value in row 0: the prefixed _Attestant_User_Depot column on a
					// SigForm, or Documentaire_Depot on other forms.
					lieu=Globals.ParamsMap["DefaultCountryCode"];
					
					if (form is SigForm)
					{
						SigForm sigForm=(SigForm) form;

						if (sigForm.DataSource.Rows.Count>0)
						{
							if (sigForm.DataSource.Columns.Contains(sigForm.SigData.Letter1+"_Attestant_User_Depot"))
							{
								if (sigForm.DataSource.Rows[0][sigForm.SigData.Letter1+"_Attestant_User_Depot"].ToString()!="")
								{
									lieu=sigForm.DataSource.Rows[0][sigForm.SigData.Letter1+"_Attestant_User_Depot"].ToString();
								}
							}
						}

						if (sigForm.DataSource.Rows.Count>0)
						{
							if (sigForm.DataSource.Columns.Contains(sigForm.SigData.Letter1+"_Receiving_3inseebirthplaceCode"))
							{
								defaultSeek=sigForm.SigData.Letter1+"_Receiving_3inseebirthplaceCode";
							}
						}
					}
					else if (textBox.Form.DataSource.Rows.Count>0 && textBox.Form.DataSource.Columns.Contains("Documentaire_Depot"))
					{
						// Like the SigForm branch, this reads row 0 only when a row exists.
						if (textBox.Form.DataSource.Rows[0]["Documentaire_Depot"].ToString()!="")
						{
							lieu=textBox.Form.DataSource.Rows[0]["Documentaire_Depot"].ToString();
						}
					}
				}
								
				// With no rows, a null row is passed, so the row writes are skipped but the dialog
				// still appears.
				ShowSeekBrowseAndFill(value,
					textBox.Form.DataSource.Rows.Count>0 ? textBox.Form.DataSource.Rows[0] : null,
					source,
					sourceLib,
					sourceSeekName,
					defaultSeek,
					lieu,
					null,
					e);
			}
		}
		
		/// <summary>
		/// Returns without effect on an empty value, a null data set or no matching rows. A
		/// non-null control receives the raw label instead of the row's source column.
		/// </summary>
		internal static void ShowSeekBrowseAndFill( string value,
			DataRow dataSourceRow,
			string source,
			string sourceLib,
			string sourceSeekName,
			string defaultSeek,
			string lieu,
			Control control,
			ValidateValueEventArgs e)
		{
			if (value=="") return;
			
			string sqlSelect=@"RefCode\{0}.Zdb";
			string codeWhere;
			
			if (!Globals.RueInZipFlag)
				codeWhere="Code=@Code";
			else
				codeWhere="Code=@UCASE(Code)";
				
			DataSet dataSet=Api.Zselect(Globals.RepData,
				string.Format(sqlSelect,codeWhere),
				new MercatorSqlParam("Code",value));
				
			if (dataSet==null) return;
			
			Api.TrimEndDataTable(dataSet.Tables[0]);
			if (dataSet.Tables[0].Rows.Count==0) return;
			
			// The grid columns are 80 and 360 pixels wide, and Iif_langue picks their headers from
			// the current language.
			DataGridViewTextBoxColumn colCode=new DataGridViewTextBoxColumn();
			colCode.Width=80;
			colCode.HeaderText=_Divers.Iif_langue(Globals.Langue,"Code","Code","Code");
			colCode.DataPropertyName=StringTable.StringPool.GetString(753703);
			colCode.Name=StringTable.StringPool.GetString(753703);

			DataGridViewTextBoxColumn colLib=new DataGridViewTextBoxColumn();
			colLib.Width=360;
			colLib.HeaderText=_Divers.Iif_langue(Globals.Langue,"Libellé","Name","Descripción");
			colLib.DataPropertyName=StringTable.StringPool.GetString(753692);
			colLib.Name=StringTable.StringPool.GetString(753692);
					
			using (FormSeekBrowse formSeekBrowse=new FormSeekBrowse(dataSet.Tables[0],colCode,colLib))
			{
				formSeekBrowse.ShowDialog(Globals.ScreenWindow);
	
				if (formSeekBrowse.result!=null)
				{
					string paysCode="";
					string paysLib=formSeekBrowse.result.Lib;

					// Under RueInZipFlag with a label column, text after a bar in the label is a
					// code. The appended bar closes that segment for StrExtract, and the bar plus
					// the trimmed code are then removed from the label that goes into source.
					if (Globals.RueInZipFlag)
					{
						if (!String.IsNullOrEmpty(sourceLib))
						{
							if (paysLib.Contains("|"))
							{
								paysCode=Api.StrExtract(paysLib+"|","|","|").Trim();
								paysLib=paysLib.Replace("|"+paysCode,"");
							}
						}
					}
					
					if (control!=null)
						control.Text=formSeekBrowse.result.Lib;
					else if (dataSourceRow!=null)
					{
						if (!String.IsNullOrEmpty(source))
							dataSourceRow[source]=paysLib;
					}
					if (defaultSeek!=null)
					{
						dataSourceRow[defaultSeek]=formSeekBrowse.result.Record["Lib"];
						
						//Refresh all the fields connected to this source
						Form formCurrent=_Divers.GetTopForm();
						if (formCurrent!=null && formCurrent is IFormForMovableControls)
						{
							IFormForMovableControls formCurrentEx=(IFormForMovableControls) formCurrent;
							List<Control> list=formCurrentEx.FindMovableControlsBySource(defaultSeek);
							if (list.Count>0 && list[0] is MovableComboBox)
							{
								MovableComboBox combo=(MovableComboBox) list[0];
								// Nulling sourceSeekName skips the place assignment below when a
								// combo is bound to the birthplace column.
								sourceSeekName=null;
								//The value can't be set at once because this code is executed as a sub event of the validation of the textbox
								new TimerOneShot(RefreshComboBoxAndExpressions,new object[]{combo,formSeekBrowse.result.Record["Lib"]});
							}
						}
					}
							
					// Only the labels "FRANCE", "GERMANY" and one pooled label set the seek
					// column, each to a place string that Iif_langue picks from lieu.
					if (sourceSeekName!=null && lieu!=null && dataSourceRow!=null)
					{
						if (formSeekBrowse.result.Record["Lib"].ToString()==StringTable.StringPool.GetString(249857))
						{
							dataSourceRow[sourceSeekName]=_Divers.Iif_langue(lieu,"1/PARIS/1","1/PARIS/1","1/PARIS/1");
						}
						else if (formSeekBrowse.result.Record["Lib"].ToString()=="FRANCE")
						{
							dataSourceRow[sourceSeekName]=_Divers.Iif_langue(lieu,"1/CERGY/1","1/CERGY/1","1/CERGY/1");
						}
						else if (formSeekBrowse.result.Record["Lib"].ToString()=="GERMANY")
						{
							dataSourceRow[sourceSeekName]=_Divers.Iif_langue(lieu,"1/BOBLINGEN/1","1/RASTATT/1","1/BOBLINGEN/1");
						}
					}
					
					// As with the combo refresh, the chosen code reaches the validated control
					// through a timer whose Tag is this array.
					new TimerOneShot(ApplyDeferredText,new object[]{e.ControlToValidate,formSeekBrowse.result.Code,sourceSeekName});
					
					// The split-off code is stored only when a bar was found; otherwise paysCode
					// stays empty and the column keeps its value.
					if (dataSourceRow!=null)
					{
						if (Globals.RueInZipFlag)
						{
							if (!String.IsNullOrEmpty(sourceLib))
							{
								if (paysCode!="")
								{
									dataSourceRow[sourceLib]=paysCode;
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Tag holds the combo and the chosen Lib. The callback selects that value as a string,
		/// then re-evaluates each expression listed on the combo.
		/// </summary>
		static void RefreshComboBoxAndExpressions(object sender,EventArgs e)
		{
			TimerOneShot timer=(TimerOneShot) sender;
			MovableComboBox combo=(MovableComboBox) ((object[]) timer.Tag)[0];
			combo.SelectedValue=((object[]) timer.Tag)[1].ToString();

			if (combo.ExpressionsToRefresh!=null)
			{
				foreach (MovableExpression expression in combo.ExpressionsToRefresh)
				{
					expression.Text=expression.Evaluate();
				}
			}
		}
		/// <summary>
		/// Tag element 0 is the control, and the string form of element 1, the chosen code, becomes
		/// its text.
		/// </summary>
		static void ApplyDeferredText(object sender,EventArgs e)
		{
			TimerOneShot timer=(TimerOneShot) sender;
			Control control=(Control) ((object[]) timer.Tag)[0];
			control.Text=((object[]) timer.Tag)[1].ToString();
		}
	}
}
