/*
 * Shows a tree with one root "all depots" node and one checkable child per depot, and exposes the
 * selection as the string property Value, where an empty string means every depot. The constructor
 * reads depot rows from the Location table, except in Multi mode, where an empty table with the
 * same columns gives a root with no children. An AfterCheck handler keeps the root and the
 * children from being checked together. Node clicks raise PropertyChanged for Value, leaving the
 * control ends the pending binding edit, and the IEditableObject members snapshot and restore
 * Value.
 */
namespace RennoRio._BaseClasses
{
  using System.Collections.Generic;
  using System.Data;
  using System;
  using System.Linq;
  using System.Windows.Forms;

  [System.ComponentModel.ToolboxItem(false)]  [System.ComponentModel.ComplexBindingProperties("DataSource", "DataMember")]
  public partial class Depots : System.Windows.Forms.UserControl, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IEditableObject
  {

    /// <summary>
    /// Re-entry flag for depotNodesAfterCheck, so Checked changes made inside that handler are
    /// ignored if they raise AfterCheck again.
    /// </summary>
    bool _sameCheck = false;
    /// <summary>
    /// Holds the depot child nodes in query order; Value reads and writes only these nodes, never
    /// the tree itself.
    /// </summary>
    DevComponents.AdvTree.Node[] depotNodesDirect = new DevComponents.AdvTree.Node[0];

    public Depots()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // In design mode no data is loaded, so the designer shows only the root with its default
      // text.
      if (Globals.DesignModeFlag) return;

      AllNode.Text = _Divers.Iif_langue(Globals.Langue, Cmc.TousLesDepots, "Alle Lagerplätze", "All the depots");

      DataTable dt;

      if (Globals.RunningPartValue != RunningPartEnum.Multi)
      {
        DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, "Select [No:], Richtung from [Location] where [Use 2] = '' order by Richtung, [No:] asc;");
        // On a null result the constructor stops here, so the tree has no children and no
        // AfterCheck handler is attached.
        if (ds == null) return;
        MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);

        dt = ds.Tables[0];
      }
      else
      {
        dt = new DataTable();
        dt.Columns.Add("Checked", typeof(bool));
        dt.Columns.Add("Richtung", typeof(string));
        dt.Columns.Add("No:", typeof(string));
      }

      adv_depots.BeginUpdate();
      // Sized to the row count, so each row fills exactly one slot at index k.
      depotNodesDirect = new DevComponents.AdvTree.Node[dt.Rows.Count];

      int k = 0;
      foreach (DataRow dr in dt.Rows)
      {
        depotNodesDirect[k] = new DevComponents.AdvTree.Node(dr["Richtung"].ToString());
        depotNodesDirect[k].Name = "depot" + dr["No:"].ToString();
        // The raw key is what Value joins into the list and matches against.
        depotNodesDirect[k].DataKeyString = dr["No:"].ToString();
        depotNodesDirect[k].CheckBoxVisible = true;
        depotNodesDirect[k].CheckState = CheckState.Unchecked;
        depotNodesDirect[k].NodeClick += new EventHandler(this.ValueChanged);
        k++;
      }

      nc_depots.LineWidth = 0;
      AllNode.Nodes.AddRange(depotNodesDirect);
      AllNode.Expanded = true;
      AllNode.ExpandVisibility = DevComponents.AdvTree.eNodeExpandVisibility.Hidden;
      AllNode.NodeClick += new EventHandler(this.ValueChanged);

      adv_depots.EndUpdate();
      adv_depots.AfterCheck += new DevComponents.AdvTree.AdvTreeCellEventHandler(this.depotNodesAfterCheck);
    }

    void ValueChanged(object sender, EventArgs e)
    {
      OnPropertyChanged("Value");
    }

    private void depotNodesAfterCheck(object sender, DevComponents.AdvTree.AdvTreeCellEventArgs e)
    {
      // While the flag is set, nested calls return at once, so unchecking one side cannot cascade
      // back.
      if (_sameCheck == true) return;

      _sameCheck = true;
      // The rule follows the node whose check changed in the event, whether or not it is selected.
      DevComponents.AdvTree.Node checkedNode = e.Cell.Parent;
      if (checkedNode != null)
      {
        if (checkedNode == AllNode)
        {
          if (AllNode.Checked == true)
          {
            foreach (DevComponents.AdvTree.Node fieldnode in depotNodesDirect)
            {
              fieldnode.Checked = false;
            }
          }
        }
        else
          if (checkedNode.Checked == true)
          {
            // Checking any single depot unchecks the root, so a partial selection never also reads
            // as "all".
            AllNode.Checked = false;
          }
      }
      _sameCheck = false;
    }


    protected override void OnLeave(EventArgs e)
    {
      base.OnLeave(e);
      if (BindingContext != null)
      {
        BindingContext[0].EndCurrentEdit();
      }
    }

    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);
      if (Parent != null) BackColor = Parent.BackColor;
    }

    public string Value
    {
      get
      {
        // A checked root, no children, or every child checked all yield "". Example: keys 1, 2 and
        // 3 with 1 and 3 checked give "1;3;".
        if (AllNode.Checked == true) return "";
        string depotList = "";
        bool allChecked = true;
        foreach (DevComponents.AdvTree.Node fieldnode in depotNodesDirect)
        {
          if (fieldnode.Checked == true)
            depotList = depotList + fieldnode.DataKeyString + ";";
          else allChecked = false;
        }
        if (allChecked) depotList = "";
        return depotList;
      }
      set
      {
        // A null value is treated like "", which selects the root alone.
        string val = MercatorApi.Api.IsNull(value, "");
        if (val == "")
        {
          foreach (DevComponents.AdvTree.Node fieldnode in depotNodesDirect)
          {
            fieldnode.Checked = false;
          }
          AllNode.Checked = true;
        }
        else
        {
          AllNode.Checked = false;
          foreach (DevComponents.AdvTree.Node fieldnode in depotNodesDirect)
          {
            // Both the value and the key are wrapped in semicolons, so key "1" matches in "11;1;"
            // only at its own entry, not inside "11". Example: "1;3;" becomes ";1;3;", which
            // checks 1 and 3 and unchecks 2.
            fieldnode.Checked = ((";" + val).IndexOf(";" + fieldnode.DataKeyString + ";") > -1);
          }
        }
      }
    }

    // INotifyPropertyChanged interface represents public events.
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
    //*******************************************************************
    // IEditableObject Interface
    //
    private bool isEditing = false;
    private string _origValue;

    void System.ComponentModel.IEditableObject.BeginEdit()
    {
      if (!isEditing)
      {
        // Only the first BeginEdit takes the snapshot; repeated calls keep the original.
        _origValue = Value;
        isEditing = true;
      }
    }

    void System.ComponentModel.IEditableObject.CancelEdit()
    {
      if (isEditing)
      {
        // The setter changes the checks directly and does not raise PropertyChanged.
        Value = _origValue;
        isEditing = false;
      }
    }

    void System.ComponentModel.IEditableObject.EndEdit()
    {
      if (isEditing)
      {
        // Clears the snapshot once the edit is accepted, so a later CancelEdit only restores after
        // a new BeginEdit.
        _origValue = "";
        isEditing = false;
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
  }
}
