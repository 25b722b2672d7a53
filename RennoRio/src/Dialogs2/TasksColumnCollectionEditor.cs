/*
 * Extends the collection editor so its Add button is disabled whenever a listed column has neither
 * Source nor SqlExpr, or two columns share the same non-empty Source. Controls are picked out of
 * the editor form by fixed child positions. The check re-runs when a grid property value changes
 * or the first two buttons of the inner panel are clicked.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using RennoRio.Forms.Action.ActionClasses;


namespace Dialogs2
{
  class TasksColumnCollectionEditor : CollectionEditor
  {
    CollectionForm cf;

		PropertyGrid pg;
		ListBox lb;
    Button addButton;

    public TasksColumnCollectionEditor(Type type) : base(type)
    {
    }

    protected override CollectionForm CreateCollectionForm()
    {
      cf = base.CreateCollectionForm();

			if (cf.Controls.Count > 0) {
				TableLayoutPanel tlp = cf.Controls[0] as TableLayoutPanel;

				if (tlp != null) {
          // More than seven children guarantees that positions 1, 4, 5 and 6 exist before they are
          // indexed.
          if (tlp.Controls.Count > 7) {
					lb = tlp.Controls[4] as ListBox;

					pg = tlp.Controls[5] as PropertyGrid;

					if (pg != null) {
            pg.PropertyValueChanged += (sender, a) => { OnStateChange(); };
					}

					TableLayoutPanel tlp2 = tlp.Controls[1] as TableLayoutPanel;
					if (tlp2 != null) {
						if (tlp2.Controls.Count > 1) {
							Button upButton = tlp2.Controls[0] as Button;
							if (upButton != null) {
                upButton.Click += (sender, a) => { OnStateChange(); };
							}

							Button downButton = tlp2.Controls[1] as Button;
							if (downButton != null) {
                downButton.Click += (sender, a) => { OnStateChange(); };
							}

						}
					}

					tlp2 = tlp.Controls[6] as TableLayoutPanel;

					if (tlp2 != null) {
						if (tlp2.Controls.Count > 1) {

							addButton = tlp2.Controls[0] as Button;
						}
					}
          }
				}
			}

			return cf;
    }

    private void OnStateChange()
    {
      if (lb != null) {
        foreach (object item in lb.Items) {
					TasksColumn tableColumn = GetTasksColumnFromCollectionItem(item);

					// A column lacking both Source and SqlExpr disables Add and ends the scan at
					// once.
					if (string.IsNullOrEmpty(tableColumn.Source)) {
            if (string.IsNullOrEmpty(tableColumn.SqlExpr)) {
              addButton.Enabled = false;
              return;
            }
          }

					foreach (object item2 in lb.Items) {
						// Reference comparison skips pairing an item with itself; two columns with
						// Source "A" disable Add, but two with empty Source do not.
						if (item != item2) {
							TasksColumn tableColumn2 = GetTasksColumnFromCollectionItem(item2);

							if (tableColumn.Source == tableColumn2.Source) {
								if (!string.IsNullOrEmpty(tableColumn.Source)) {
                  addButton.Enabled = false;
                  return;
                }
							}
						}
					}
				}

				addButton.Enabled = true;
			}
    }

		TasksColumn GetTasksColumnFromCollectionItem(object collectionItem)
		{
			// Each list item holds its column in a non-public instance field, read here by
			// reflection.
			FieldInfo fieldInfo = collectionItem.GetType().GetField("_tasksColumn", BindingFlags.Instance | BindingFlags.NonPublic);
			return (TasksColumn)fieldInfo.GetValue(collectionItem);
		}
  }
}
