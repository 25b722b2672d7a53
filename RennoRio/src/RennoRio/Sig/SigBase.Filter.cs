/*
 * Turns what the user typed into a Sig form's fields into a where clause, runs it through Sig_ and
 * loads the matching records. BuildWhereClause reads the field values and restores the form's edit
 * state. Filter then combines the clause with the form's current FilterCriteria, and
 * FilterExpression takes a typed or programmatic clause instead. Both fetch rows with Api.Zselect
 * and pass them to Read, or fall back to Show when nothing matches. The filteringHandler and
 * filteredHandler events are raised around this work, and the BeforeSearch events use lock-free
 * add and remove.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig.SigClasses;

namespace RennoRio.Sig {
  public abstract partial class SigBase {

    #region Navigate Rec

    /// <summary>
    /// Builds a where clause from the fields filled in the sigForm.
    /// 
    /// Imbricated functionalities:
    /// - ends the current edit on the sigForm's datasource
    /// - takes the text boxes, check boxes, combo boxes and trees, date, double and integer boxes into account
    /// - adds the filter of the filtrable grids and objects
    /// - restores the original read-only state of the fields and enables the validators
    /// - fires the Filtering event, where the where clause may be overridden
    /// </summary>
    /// <param name="sigForm">The Sig form containing the fields to be mapped</param>
    private string BuildWhereClause(SigForm sigForm) {
      // The button is disabled while the clause is built; FinishFiltering later hides it.
      sigForm.FilterButton.Enabled = false;
      // Commits any pending edit on the bound data source before the controls are read.
      sigForm.BindingContext[sigForm.DataSource].EndCurrentEdit();
      // Every column name in the clause gets this prefix, which is the module kind followed by a
      // resource string.
      string prefix = moduleKind.ToString() + LocalStrings.ResourceStrings.GetString(4744);
      StringBuilder where = new StringBuilder();
      // Holds the Source columns already filtered. The first control bound to a column wins, and
      // later controls with the same Source add no second condition.
      List<string> sources = new List<string>();

      foreach (Control control in sigForm.ControlsByName.Values) {
        if (control is MovableTextBox) {
          MovableTextBox textBox = (MovableTextBox)control;
          if (textBox.Source != "") {
            if (sources.Contains(textBox.Source)) continue;
            string text = textBox.Text;
            string separator = LocalStrings.ResourceStrings.GetString(4518);
            // A leading marker drops the first character and appends a suffix to the rest. Plain
            // non-blank text is wrapped with that same string on both sides instead.
            if (text.StartsWith(LocalStrings.ResourceStrings.GetString(21550))) {
              string value = text.Substring(1, text.Length - 1) + LocalStrings.ResourceStrings.GetString(836164);
              where.AppendFormat(LocalStrings.ResourceStrings.GetString(1743216), prefix + textBox.Source, Api.UnquoteSql(value));
              sources.Add(textBox.Source);
            } else if (text.IndexOf(separator) > -1) {
              // For a range, the text before the separator is the lower bound. The upper bound
              // starts three characters after the separator's index. With the separator at index 4
              // in a 12-character text, from is chars 0–3 and to is the last 5 chars, starting at
              // index 7.
              string from = text.Substring(0, text.IndexOf(separator));
              string to = text.Substring(text.IndexOf(separator) + 3, text.Length - text.IndexOf(separator) - 3);
              where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734777), prefix + textBox.Source, Api.UnquoteSql(from), Api.UnquoteSql(to));
              sources.Add(textBox.Source);
            } else if (text.Trim() != "") {
              string value = LocalStrings.ResourceStrings.GetString(836164) + text + LocalStrings.ResourceStrings.GetString(836164);
              where.AppendFormat(LocalStrings.ResourceStrings.GetString(1743216), prefix + textBox.Source, Api.UnquoteSql(value));
              sources.Add(textBox.Source);
            }
          }
        } else if (control is MovableCheckBox) {
          MovableCheckBox checkBox = (MovableCheckBox)control;
          if (checkBox.Checked && checkBox.Source != "" && !sources.Contains(checkBox.Source)) {
            where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734645), prefix + checkBox.Source);
            sources.Add(checkBox.Source);
          }
        } else if (control is IMovableComboBoxOrTree) {
          IMovableComboBoxOrTree combo = (IMovableComboBoxOrTree)control;
          if (sources.Contains(combo.Source)) continue;
          // A combo with no selection adds nothing. String values must be non-empty and bound to a
          // Source, and dates must be later than 1900-01-01.
          if (combo.SelectedValue != null) {
            if (combo.SelectedValue is string) {
              if (combo.SelectedValue.ToString() != "" && combo.Source != "") {
                where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734699), prefix + combo.Source, Api.UnquoteSql(combo.SelectedValue.ToString()));
                sources.Add(combo.Source);
              }
            } else if (combo.SelectedValue is DateTime) {
              if (Convert.ToDateTime(combo.SelectedValue) > new DateTime(1900, 1, 1) && combo.Source != "") {
                where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734670), prefix + combo.Source, Api.DateTimeSqlString(Convert.ToDateTime(combo.SelectedValue)));
                sources.Add(combo.Source);
              }
            } else if (Convert.ToInt32(combo.SelectedValue) != 0) {
              where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734670), prefix + combo.Source, combo.SelectedValue.ToString());
              sources.Add(combo.Source);
            }
          }
        } else if (control is MovableDateTimeBox) {
          MovableDateTimeBox dateBox = (MovableDateTimeBox)control;
          // Both 1900-01-01 and DateTime.MinValue count as an empty date.
          if (dateBox.Value != new DateTime(1900, 1, 1) && dateBox.Value != new DateTime(1, 1, 1)
              && dateBox.Source != "" && !sources.Contains(dateBox.Source)) {
            where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734670), prefix + dateBox.Source, Api.DateTimeSqlString(dateBox.Value));
            sources.Add(dateBox.Source);
          }
        } else if (control is MovableDoubleBox) {
          MovableDoubleBox doubleBox = (MovableDoubleBox)control;
          // A zero value is treated as empty, so these boxes cannot filter on zero.
          if (doubleBox.Value != 0d && doubleBox.Source != "" && !sources.Contains(doubleBox.Source)) {
            where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734670), prefix + doubleBox.Source, doubleBox.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sources.Add(doubleBox.Source);
          }
        } else if (control is MovableIntegerBox) {
          MovableIntegerBox integerBox = (MovableIntegerBox)control;
          if (integerBox.Value != 0 && integerBox.Source != "" && !sources.Contains(integerBox.Source)) {
            where.AppendFormat(LocalStrings.ResourceStrings.GetString(1734670), prefix + integerBox.Source, integerBox.Value);
            sources.Add(integerBox.Source);
          }
        }

        // Re-enables the custom button of each visible text box and restores each control's
        // original read-only state.
        if (control is MovableTextBox) {
          MovableTextBox customTextBox = (MovableTextBox)control;
          if (customTextBox.ButtonCustom.Visible) customTextBox.ButtonCustom.Enabled = true;
        }
        if (control is IMovableControlReadOnlyReadOnlyOri) {
          IMovableControlReadOnlyReadOnlyOri readOnlyControl = (IMovableControlReadOnlyReadOnlyOri)control;
          readOnlyControl.ReadOnly = readOnlyControl.ReadOnlyOri;
        }
      }

      // A second pass restores the remaining controls. Filterable grids and IObjectFiltrable
      // controls append their own Filter() text to the clause. Non-filterable grids are made
      // visible again, and validators are re-enabled.
      foreach (Control control in sigForm.ControlsByName.Values) {
        if (control is MovableFileView || control is MovableSqlFileView
            || control is UserControl && !(control is IObjectFiltrable) && !(control is MovableDetachable)) {
          control.Enabled = true;
        } else if (control is MovableGrid) {
          MovableGrid grid = (MovableGrid)control;
          if (grid.Filtrable)
            where.Append(grid.Filter());
          else
            grid.Visible = true;
        } else if (control is IObjectFiltrable) {
          where.Append(((IObjectFiltrable)control).Filter());
        }
        if (control is IMovableControlWithSource) {
          IMovableControlWithSource withSource = (IMovableControlWithSource)control;
          if (withSource.Validator != null) withSource.Validator.Enabled = true;
        }
      }

      // Handlers receive the clause in Interactive mode and can replace it. A replacement is
      // returned as is, without the built text.
      if (filteringHandler != null) {
        FilteringEventArgs e = new FilteringEventArgs(where.ToString(), FilteringEventMode.Interactive, sigForm);
        filteringHandler(this, e);
        if (e.whereClauseChanged) return e.WhereClause;  // where_clause overriden
      }
      return where.ToString();
    }

    /// <summary>
    /// Filters the sigForm's datasource per the sigForm's filled fields,
    /// combined with the previous filter per the sigForm's filter mode,
    /// and shows the matching records.
    /// </summary>
    /// <param name="sigForm">The Sig form containing the fields to be mapped</param>
    public void Filter(SigForm sigForm) {
      // build the where clause from the sigForm fields contents
      string whereClause = BuildWhereClause(sigForm);
      // An empty clause clears any stored criteria and redisplays the record for the current
      // Prefix.
      if (whereClause == "") {
        sigForm.FilterCriteria = "";
        FinishFiltering(sigForm);
        Show(Prefix, sigForm);
        return;
      }
      // Removes a leading "<br\>" (five characters), so "<br\>X = 1" becomes "X = 1".
      if (whereClause.StartsWith("<br\\>")) whereClause = whereClause.Substring(5, whereClause.Length-5);

      // take previous filter expression into account
      if  (sigForm.FilterStyle == FilterMode.None || sigForm.FilterCriteria == "")
        sigForm.FilterCriteria = whereClause;
      else if (sigForm.FilterStyle == FilterMode.And) 
        sigForm.FilterCriteria = "(" + sigForm.FilterCriteria + ") AND (" + whereClause + ")";
      else if (sigForm.FilterStyle == FilterMode.AndNot)
        sigForm.FilterCriteria = "(" + sigForm.FilterCriteria + ") AND NOT (" + whereClause + ")"; 
      else if (sigForm.FilterStyle == FilterMode.Or)
        sigForm.FilterCriteria = "(" + sigForm.FilterCriteria + ") OR (" + whereClause + ")";
      
      // perform the where_clause query
      string whereResult = Sig_(sigForm.FilterCriteria, sigForm.SigCode, "", SigBrowseSearchType.InSig, "", null, false, sigForm);
      // An empty result from Sig_ means no selection was made, so the combined filter is
      // discarded rather than kept.
      if (whereResult == "") { 
        // Criteria are cleared here so that a rejected combination is not combined again by the
        // next Filter call.
        sigForm.FilterCriteria = "";
        FinishFiltering(sigForm);
        Show(Prefix, sigForm);
        return; 
      }
      // Sig_ returns its selection as a string. That string is passed as the Char parameter sql0
      // to the query on the module table named from Module and Letter1.
      string filterData = Globals.RepData;
      string filterSql = "SELECT * from " + Module.ToString() + "_" + Letter1 + LocalStrings.ResourceStrings.GetString(1870598);
      DataSet filterDataset = Api.Zselect(filterData, filterSql, new MercatorSqlParam("sql0", whereResult, System.Data.SqlDbType.Char));
      // FinishFiltering runs before the outcome is known, so the buttons are restored and
      // filteredHandler fires even when no rows come back.
      FinishFiltering(sigForm);      
      // A null dataset or an empty first table counts as no match. The criteria are then dropped
      // and the current Prefix record is shown.
      if (filterDataset != null && filterDataset.Tables[0].Rows.Count > 0) {
        Read(sigForm, filterDataset.Tables[0]);
      } else {
        sigForm.FilterCriteria = "";
        Show(Prefix, sigForm);
      }
    }

   

    /// <summary>
    /// Puts the form back after filtering by hiding the filter button, showing all theme buttons
    /// and clearing AcceptButton so Enter no longer presses a default button. It then raises
    /// filteredHandler.
    /// </summary>
    private void FinishFiltering(SigForm formAStamper) {
      formAStamper.FilterButton.Visible = false;
      formAStamper.BlueTheme.SetVisibleAllButtons(true);
      formAStamper.AcceptButton = null;

      if (filteredHandler != null) {
        filteredHandler(this, new FilteredEventArgs(formAStamper));
      }
    }

    /// <summary>
    /// Map the contents of sigForm's datasource, filtered per where_clause 
    /// </summary>
    /// <param name="sigForm">The Sig form containing the fields to be mapped</param>
    /// <param name="where_clause">The filtering where clause for mapping datasource to sigForm's fields. Uses all available fields. </param>
    public void FilterExpression(SigForm sigForm, string where_clause) {
      // Shows the browse form rather than taking the first record.
      FilterExpression(sigForm, where_clause, false );
    }
    /// <summary>
    /// Runs a where clause given directly, or asks the user for one when it is empty. Write must
    /// succeed first, and Prefix is then taken from the first row of SourceTable. Unlike Filter,
    /// FilterCriteria is replaced only when rows are found, and the result is never combined with
    /// the previous filter.
    /// </summary>
    public void FilterExpression(SigForm sigForm, string where_clause, bool doNotShowBrowseFormAndTakeFirstRecord) {
      if (! Write(sigForm)) return; 

      Prefix = sigForm.SourceTable.Rows[0][Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString();
      if (where_clause == "") {        
        // The prompt text is chosen by Globals.Langue and prefilled with the current
        // FilterCriteria. A null answer means the dialog was cancelled.
        where_clause = Dialogs.AskMemo(string.Format(_Divers.Iif_langue(Globals.Langue,
                                    LocalStrings.ResourceStrings.GetString(1871274),
                                    LocalStrings.ResourceStrings.GetString(1871321),
                                    LocalStrings.ResourceStrings.GetString(1871376)), Caption[Globals.Langue]), sigForm.FilterCriteria);  
        if (where_clause == null) return;
        where_clause = where_clause.Trim(); 
        if (filteringHandler != null)
        {
          FilteringEventArgs e = new FilteringEventArgs(where_clause, FilteringEventMode.OnExpressionManual, sigForm);
          filteringHandler(this, e);
          if (e.whereClauseChanged) where_clause = e.WhereClause;  // where_clause overriden
        }
        // An empty answer clears an existing filter, or does nothing when no filter was set.
        if (where_clause == "" && sigForm.FilterCriteria != "") { FilterClear(sigForm); return; }
        if (where_clause == "" && sigForm.FilterCriteria == "") return;
      } else 
      {
        // A programmatic clause goes to handlers in OnExpressionProgrammatic mode. The
        // empty-clause checks apply only if a handler changed it.
        if (filteringHandler != null)
        {
          FilteringEventArgs e = new FilteringEventArgs(where_clause, FilteringEventMode.OnExpressionProgrammatic, sigForm);
          filteringHandler(this, e);
          if (e.whereClauseChanged) { // where_clause overriden                        
            where_clause = e.WhereClause;
            if (where_clause == "" && sigForm.FilterCriteria != "") { FilterClear(sigForm); return; }
            if (where_clause == "" && sigForm.FilterCriteria == "") return;
          }
        }
      }

      // perform the where_clause query
      string whereResult = Sig_(where_clause, sigForm.SigCode, "", SigBrowseSearchType.InSig, "", null, doNotShowBrowseFormAndTakeFirstRecord, sigForm);
      // An empty selection from Sig_ leaves the current criteria and display untouched.
      if (whereResult == "") return;
      
      string filterData = Globals.RepData;
      string filterSql = "SELECT * from " + Module.ToString() + "_" + Letter1 + LocalStrings.ResourceStrings.GetString(1870598);
      DataSet filterDataset = Api.Zselect(filterData, filterSql, new MercatorSqlParam("sql0", whereResult, System.Data.SqlDbType.Char));
      if (filterDataset != null && filterDataset.Tables[0].Rows.Count > 0) {
        // Stored only after rows are found, so a clause that matches nothing does not become the
        // form's criteria.
        sigForm.FilterCriteria = where_clause;
        Read( sigForm, filterDataset.Tables[0]);
        if (filteredHandler != null)
          filteredHandler( this, new FilteredEventArgs( sigForm));
      } else {
        sigForm.FilterCriteria="";
        Show(Prefix, sigForm);
      }
    }
                 
    /// <summary>
    /// Removes the filter done by a Filter action on the given sigForm.
    /// </summary>
    /// <param name="sigForm">The Sig form whose filter is removed</param>
    public void FilterClear(SigForm sigForm) {
      // Only the stored criteria are reset; the displayed records stay as they are until the next
      // Show or Read.
      sigForm.FilterCriteria = "";
    }
            
    #endregion

    #region Search and info

    /// <summary>
    /// Adds and removes handlers without a lock. Each pass builds a new delegate from the value
    /// last read and publishes it only if the field still holds that value. Otherwise
    /// CompareExchange returns the newer value and the loop retries with it.
    /// </summary>
    public event BeforeSearchEventHandler BeforeSearch {
      add {
        BeforeSearchEventHandler current = beforeSearchHandler, previous;
        do {
          previous = current;
          current = Interlocked.CompareExchange(ref beforeSearchHandler, (BeforeSearchEventHandler)Delegate.Combine(previous, value), previous);
        } while (current != previous);
      }
      remove {
        BeforeSearchEventHandler current = beforeSearchHandler, previous;
        do {
          previous = current;
          current = Interlocked.CompareExchange(ref beforeSearchHandler, (BeforeSearchEventHandler)Delegate.Remove(previous, value), previous);
        } while (current != previous);
      }
    }

    /// <summary>
    /// Same compare-and-swap loop as BeforeSearch, applied to beforeSearch2Handler.
    /// </summary>
    public event BeforeSearch2EventHandler BeforeSearch2 {
      add {
        BeforeSearch2EventHandler current = beforeSearch2Handler, previous;
        do {
          previous = current;
          current = Interlocked.CompareExchange(ref beforeSearch2Handler, (BeforeSearch2EventHandler)Delegate.Combine(previous, value), previous);
        } while (current != previous);
      }
      remove {
        BeforeSearch2EventHandler current = beforeSearch2Handler, previous;
        do {
          previous = current;
          current = Interlocked.CompareExchange(ref beforeSearch2Handler, (BeforeSearch2EventHandler)Delegate.Remove(previous, value), previous);
        } while (current != previous);
      }
    }

    /// <summary>
    /// Searches a sig record.
    /// </summary>
    /// <param name="key">The parameter used to search</param>
    /// <returns>the record row found</returns>
    public DataRow Search(string key, string compl_where) {
      // Searches with no form context.
      return Search( key, compl_where, null);
    }
    /// <summary>
    /// Delegates to FindRecord and discards the BeforeSearchEventArgs it returns through its out
    /// parameter.
    /// </summary>
    public DataRow Search(string key, string compl_where, Form formContext) {
      BeforeSearchEventArgs e;
      return FindRecord(key, compl_where, formContext, out e);
    }

    #endregion

  }
}
