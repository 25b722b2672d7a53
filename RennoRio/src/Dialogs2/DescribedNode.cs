/*
 * A tree node that carries a free-text Description and a lock indicator. Only the two-argument
 * constructor sets the indicator; otherwise it stays false, since IsLocked has no setter.
 */
#region Using directives

using System;
using System.ComponentModel;
using DevComponents.AdvTree;
#endregion

namespace Dialogs2
{
  [DesignerCategory("")]
  internal class DescribedNode : Node
  {
    private String name_controleur;
    private bool indicateur;


    #region Constructors & Destructors
    public DescribedNode()
    { }

    public DescribedNode(string text)
      : base(text)
    { }

    public DescribedNode(string text, bool indicateur)
      : base(text)
    {
      this.indicateur = indicateur;
    }
    #endregion

    #region Properties
    public String Description
    {
      get { return this.name_controleur; }
      set { this.name_controleur = value; }
    }

    public bool IsLocked
    {
      get { return this.indicateur; }
    }
    #endregion
  }
}
