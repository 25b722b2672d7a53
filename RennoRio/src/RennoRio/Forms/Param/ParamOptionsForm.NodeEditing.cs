/*
 * Handles editing of the parameter options tree. It provides a lock-free accessor for the
 * AddingNode event, a per-session key stem, and context-menu handlers. One handler copies a client
 * folder under a three-character suffix, one deletes such copies, and one adds an integer request
 * row for an entry picked from _SigsStatic.SigRegistry. Copying a folder snapshots the selected
 * folder's rows with their on-screen values and rebuilds its children through BuildParamNode via
 * the shared childNodeItems list. OnAddFromSigsClick writes into both dataSet and rootNode.
 * BuildOptionInfoMap maps option keys to RecordBundle texts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.McdClient.McdClientClasses;
using RennoRio.Sig;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamOptionsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Both accessors update addingNodeHandler without locking. Each pass reads the field and
        /// builds the combined or reduced delegate. CompareExchange stores it only if the field
        /// still holds the value that was read. Otherwise the value it returns becomes the new base
        /// and the loop retries, so two threads subscribing at once cannot overwrite each other's
        /// handler.
        /// </summary>
        public event AddingNodeEventHandler AddingNode
        {
            add
            {
                var current = addingNodeHandler;
                AddingNodeEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (AddingNodeEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref addingNodeHandler, combined, previous);
                } while (current != previous);
            }
            remove
            {
                var current = addingNodeHandler;
                AddingNodeEventHandler previous;
                do
                {
                    previous = current;
                    var reduced = (AddingNodeEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref addingNodeHandler, reduced, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Uses the VirtualUI cookie id when a VirtualUI session exists. Otherwise it reads an
        /// environment value through Api.GetEnv and falls back to the machine name when that is
        /// null or empty. Only this second branch upper-cases the id, and each branch uses its own
        /// prefix.
        /// </summary>
        public static string ParamPosStem()
        {
            if (Globals.VirtualUI != null) return StringPool.GetString(1524809) + Globals.VirtualUI.CookieId;
            var cookieId = Api.GetEnv(StringPool.GetString(786764));
            if (string.IsNullOrEmpty(cookieId)) cookieId = Environment.MachineName;
            return StringPool.GetString(1509561) + cookieId.ToUpper();
        }

        private void OnAddFolderClick(object sender, EventArgs eventArgs)
        {
            // Works only when the selected node is a DescribedNode that has children, because its
            // first child is later read as the template row.
            if (optionsTree.SelectedNode == null || !(optionsTree.SelectedNode is DescribedNode) || optionsTree.SelectedNode.Nodes.Count == 0) return;
            var nodeClient = (DescribedNode)optionsTree.SelectedNode;
            var allianceClient = Globals.AccountingAliasValue.ToUpper();
            var supplement = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1523708), StringPool.GetString(1523735), StringPool.GetString(1523766))
                + StringPool.GetString(5243)
                + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1523801), StringPool.GetString(1523830), StringPool.GetString(1523857)), "", true, 3, true);
            if (string.IsNullOrEmpty(supplement)) return;
            supplement = supplement.Trim();
            // The trimmed answer must be exactly three characters. For example, " AB " trims to
            // "AB" and is rejected.
            if (supplement.Length != 3)
            {
                Api.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1523886), StringPool.GetString(1523941), StringPool.GetString(1523998)));
                return;
            }

            var indexCourant = -1; var index = 0;
            // A single pass does two jobs: it refuses a description that already exists among the
            // top-level nodes, and it records the selected folder's top-level position for the
            // insertion below.
            foreach (DescribedNode tmpNode in optionsTree.Nodes)
            {
                if (tmpNode.Description == allianceClient + supplement)
                {
                    Api.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1524051), StringPool.GetString(1524104), StringPool.GetString(1524149)));
                    return;
                }
                if (ReferenceEquals(tmpNode, nodeClient)) indexCourant = index;
                ++index;
            }

            var nom = (Globals.OptionsValue.Contains(StringPool.GetString(60805))
                          ? _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508234), StringPool.GetString(1508275), StringPool.GetString(1508320))
                          : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508135), StringPool.GetString(1508162), StringPool.GetString(1508199)) + Globals.AccountingTitleValue)
                      + StringPool.GetString(9625)
                      + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508387), StringPool.GetString(1508387), StringPool.GetString(1508387))
                      + StringPool.GetString(5243) + supplement;

            // The Description is the upper-cased alias followed by the suffix. It is the key that
            // the duplicate check above and OnDeleteNodeClick both match against.
            var tmpNodeClient = new DescribedNode(nom, true) { Image = Resources2.folder16, Description = allianceClient + supplement };

            // The copy gets the same add and delete handlers, so it can itself be copied or
            // deleted.
            var itemAjouter = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(21442), StringPool.GetString(21461), StringPool.GetString(21423)), OnAddFolderClick);
            var itemSupprimer = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(21518), StringPool.GetString(21531), StringPool.GetString(21499)), OnDeleteNodeClick);
            tmpNodeClient.ContextMenu = new ContextMenu(new[] { itemAjouter, itemSupprimer });

            // Places the copy right after the selected folder. With five top-level nodes and the
            // selection at index 2, it goes in at 3. With the selection at index 4, 5 is not less
            // than 5, so Add appends it, which is the same position.
            if (indexCourant >= 0 && indexCourant + 1 < optionsTree.Nodes.Count) optionsTree.Nodes.Insert(indexCourant + 1, tmpNodeClient); else optionsTree.Nodes.Add(tmpNodeClient);

            var firstNode = (DataRowNode)nodeClient.Nodes[0];
            // Clone copies only the schema; rows are imported one at a time.
            var tableCopie = firstNode.dataRow.Table.Clone();
            foreach (DataRowNode tmpNodeGen in nodeClient.Nodes)
            {
                tableCopie.ImportRow(tmpNodeGen.dataRow);
                // The imported copy's column is overwritten with the hosted control's
                // CurrentValue, so the new folder starts from what is shown on screen rather than
                // from the stored row value.
                tableCopie.Rows[tableCopie.Rows.Count - 1][StringPool.GetString(1450)] = ((ParamOptionsBaseNode)tmpNodeGen.HostedControl).CurrentValue;
            }
            // childNodeItems is reset before the rows are rebuilt; the loop below attaches every
            // item it then holds to the new folder.
            childNodeItems = new List<ParamOptionsNodeListItem>();
            foreach (DataRow row in tableCopie.Rows) BuildParamNode(row, accountingNode, OtherParamsDescriptorExternalAccounting.none);
            foreach (var item in childNodeItems)
            {
                // After each child is attached, valueKind on its hosted control is set to null.
                tmpNodeClient.Nodes.Add(item.Child);
                ((ParamOptionsBaseNode)tmpNodeClient.Nodes[tmpNodeClient.Nodes.Count - 1].HostedControl).valueKind = null;
            }
        }

        private void OnDeleteNodeClick(object sender, EventArgs eventArgs)
        {
            if (optionsTree.SelectedNode == null || !(optionsTree.SelectedNode is DescribedNode)) return;
            var nodeClient = (DescribedNode)optionsTree.SelectedNode;
            var allianceClient = Globals.AccountingAliasValue.ToUpper();

            // Only folders whose description starts with the alias but is not the bare alias can
            // be deleted, which means copies made by OnAddFolderClick. With alias "ABC", "ABCX01"
            // qualifies and "ABC" does not.
            if (!nodeClient.Description.StartsWith(allianceClient) || nodeClient.Description == allianceClient) return;
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(726039), StringPool.GetString(726098), StringPool.GetString(726165)))) return;
            // The deletion is written to changeLog after confirmation and before the node leaves
            // the tree.
            changeLog.AppendFormat(StringPool.GetString(1522963), nodeClient.Description);

            optionsTree.Nodes.Remove(nodeClient);
        }

        private void OnAddFromSigsClick(object sender, EventArgs eventArgs)
        {
            var tableSigList = new DataTable();
            tableSigList.Columns.Add(StringPool.GetString(17453), typeof(string));
            tableSigList.Columns.Add(StringPool.GetString(4610), typeof(string));
            // Each registry entry gives a row holding its caption and a display string: a prefix,
            // the module name padded to seven characters, then the caption.
            foreach (var tmpSig in _SigsStatic.SigRegistry) tableSigList.Rows.Add(new[] { tmpSig.Caption[Globals.Langue], StringPool.GetString(817543) + tmpSig.Module.ToString().PadRight(7) + tmpSig.Caption[Globals.Langue] });

            var answerStr = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1524192), StringPool.GetString(1524221), StringPool.GetString(1524248)),
                tableSigList.Rows[0][StringPool.GetString(4610)].ToString(), tableSigList);
            if (string.IsNullOrEmpty(answerStr)) return;
            // The first ten characters of the answer, with trailing spaces trimmed and a prefix
            // added, must name a McdBaseDicoKeyEnum member; otherwise Enum.Parse throws.
            var enumSig = (McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum),
                StringPool.GetString(814106) + answerStr.Substring(0, 10).TrimEnd());
            // Takes the upper-cased enum name, skips its first three characters and keeps at most
            // seven more. A name "XXXABCDEFGHI" yields "ABCDEFG" after the prefix.
            var requeteMenu = StringPool.GetString(829355) + Api.Left(enumSig.ToString().ToUpper().Substring(3), 7);
            var desc = answerStr.Substring(10);
            // vérification existance du code
            foreach (Node tmpNode in rootNode.Nodes)
            {
                // Only direct DataRowNode children of rootNode are checked for an existing request
                // code.
                if (tmpNode is DataRowNode && ((DataRowNode)tmpNode).dataRow[StringPool.GetString(9782)].ToString() == requeteMenu)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1524277), StringPool.GetString(1524336), StringPool.GetString(1524385)));
                    return;
                }
            }
            // création de la nouvelle requête
            var newRow = dataSet.Tables[StringPool.GetString(1509716)].NewRow();
            // The row is reset before its columns are filled; column 2 is set by position rather
            // than by name.
            Api.DataRowResetContent(newRow);
            newRow[StringPool.GetString(9782)] = requeteMenu;
            newRow[StringPool.GetString(1450)] = StringPool.GetString(4747);
            newRow[2] = desc;
            newRow[StringPool.GetString(1508402)] = StringPool.GetString(1509716);
            dataSet.Tables[StringPool.GetString(1509716)].Rows.Add(newRow);
            var requestNode = new DataRowNode(newRow);
            // The hosted control edits an integer limited to the range 0 to int.MaxValue.
            requestNode.HostedControl = new IntegerParamNode(requestNode, requeteMenu,
                desc + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513338), StringPool.GetString(1513338), StringPool.GetString(1513361)),
                "", 0, int.MaxValue, StringPool.GetString(4747), false);
            rootNode.Nodes.Add(requestNode);
        }

        private Dictionary<string, RecordBundle> BuildOptionInfoMap()
        {
            // Dictionary.Add throws on a repeated key, so every fixed key and every
            // registry-derived key must be distinct.
            var otherParams = new Dictionary<string, RecordBundle>();

            otherParams.Add(StringPool.GetString(726669), new RecordBundle("", StringPool.GetString(1524436), StringPool.GetString(1524479), StringPool.GetString(1524479), StringPool.GetString(1524479)));
            otherParams.Add(StringPool.GetString(726690), new RecordBundle("", StringPool.GetString(1524522), StringPool.GetString(1524583), StringPool.GetString(1524583), StringPool.GetString(1524644)));
            otherParams.Add(StringPool.GetString(726650), new RecordBundle(StringPool.GetString(1394662), StringPool.GetString(1524711), StringPool.GetString(1524711), StringPool.GetString(1524711), StringPool.GetString(1524760)));
            otherParams.Add(StringPool.GetString(830695), new RecordBundle(StringPool.GetString(10951), "", "", "", ""));
            otherParams.Add(StringPool.GetString(814113), new RecordBundle(StringPool.GetString(10951), "", "", "", ""));

            foreach (var tmpSig in _SigsStatic.SigRegistry)
            {
                // Only registry entries whose FieldList holds Letter1 plus the suffix get two
                // extra entries. Their last four texts append the captions in the order F, N, E,
                // D.
                if (tmpSig.FieldList.ContainsKey(tmpSig.Letter1 + StringPool.GetString(729108)))
                {
                    otherParams.Add(StringPool.GetString(729127) + tmpSig.Letter1, new RecordBundle(StringPool.GetString(936102),
                        StringPool.GetString(1510779) + tmpSig.Caption[ApiLangues.F],
                        StringPool.GetString(1510810) + tmpSig.Caption[ApiLangues.N],
                        StringPool.GetString(1510841) + tmpSig.Caption[ApiLangues.E],
                        StringPool.GetString(1510866) + tmpSig.Caption[ApiLangues.D]));
                    otherParams.Add(StringPool.GetString(729142) + tmpSig.Letter1, new RecordBundle(StringPool.GetString(936102),
                        StringPool.GetString(1511410) + tmpSig.Caption[ApiLangues.F],
                        StringPool.GetString(1511443) + tmpSig.Caption[ApiLangues.N],
                        StringPool.GetString(1511476) + tmpSig.Caption[ApiLangues.E],
                        StringPool.GetString(1511503) + tmpSig.Caption[ApiLangues.D]));
                }
            }

            return otherParams;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, never from a finalizer
            // pass; base disposal always follows.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
    }
}
