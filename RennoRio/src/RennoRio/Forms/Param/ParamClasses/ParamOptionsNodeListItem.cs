/*
 * Holds a fixed pair of tree nodes, a parent and a child, given to the constructor and exposed
 * through read-only properties. Neither node can be replaced after construction.
 */
#region Using directives

using DevComponents.AdvTree;
using DevComponents.DotNetBar.Controls;
#endregion

namespace RennoRio.Forms.Param.ParamClasses
{
  public class ParamOptionsNodeListItem
  {
    #region Fields
    private Node noeud_parent;
    private Node noeud_enfant;
    #endregion

    #region Constructors & Destructors
    public ParamOptionsNodeListItem(Node parent, Node child)
    {
      noeud_parent = parent;
      noeud_enfant = child;
    }
    #endregion

    #region Class methods
    #endregion

    #region Event handlers
    #endregion

    #region Properties
    public Node Parent
    {
      get { return noeud_parent; }
    }

    public Node Child
    {
      get { return noeud_enfant; }
    }
    #endregion
  }
}
