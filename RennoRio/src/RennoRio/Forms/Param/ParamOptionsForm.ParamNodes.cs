/*
 * Builds one entry of the parameter-options tree from a parameter DataRow. BuildParamNode first
 * drops rows whose key is hidden for the running version, options, modules or flags. It then takes
 * a caption and description from the row, from rows linked to it in the form's dataSet, or from a
 * localized lookup table. It raises the adding-node event so subscribers can supply integer,
 * double or combo settings, applies fixed per-key overrides, and picks one hosted editor control.
 * The finished node is queued in childNodeItems together with the section node it belongs under,
 * taken from parentNode or from a group number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.Interfaces;
using RennoRio.McdClient;
using RennoRio.McdClient.McdClientClasses;
using RennoRio.Sig;
using DevComponents.AdvTree;
using Dialogs2;

namespace RennoRio.Forms.Param
{
	public partial class ParamOptionsForm : BaseForm, IExternalForm, IDisposable
	{
		/// <summary>
		/// Each early return leaves the row out of the tree with nothing queued. A null parentNode
		/// means a top-level row whose texts come from rows linked through the first relation of
		/// dataSet. A non-null parentNode means the row already has a parent, and its caption comes
		/// from the localized table. externalAccounting matters for only one key, where the multi
		/// value prevents the combo-tree editor.
		/// </summary>
		private void BuildParamNode(DataRow row, Node parentNode, OtherParamsDescriptorExternalAccounting externalAccounting)
		{
			// The same column is read again below as code, so key and code always hold the same
			// text; every filter, range and control rule compares against this key.
			string key = row[StringPool.GetString(69816)].ToString();
			// These keys, and every key with the listed prefix, are hidden whatever the settings.
			if (key.StartsWith(StringPool.GetString(1511751)) || key == StringPool.GetString(1512401) || key == StringPool.GetString(1512422) || key == StringPool.GetString(1471663) || key == StringPool.GetString(1512443) || key == StringPool.GetString(1512464) || key == StringPool.GetString(1512483) || key == StringPool.GetString(1512504) || key == StringPool.GetString(1512525) || key == StringPool.GetString(1512546))
			{
				return;
			}
			// This key is shown only when Globals.OptionsValue contains the given option string.
			if (key == StringPool.GetString(139828) && !Globals.OptionsValue.Contains(StringPool.GetString(139849)))
			{
				return;
			}
			// Version gates compare Globals.VersionNumber as an integer: with 800 this prefix is
			// hidden, while with 810 or above it passes this check.
			if (key.StartsWith(StringPool.GetString(113890)) && Globals.VersionNumber < 810)
			{
				return;
			}
			// Needs both a version of at least 850 and the prefix string itself present in the
			// options; failing either one hides the row.
			if (key.StartsWith(StringPool.GetString(796365)) && (Globals.VersionNumber < 850 || !Globals.OptionsValue.Contains(StringPool.GetString(796365))))
			{
				return;
			}
			if (key.StartsWith(StringPool.GetString(1512567)) && (Globals.VersionNumber < 860 || !Globals.OptionsValue.Contains(StringPool.GetString(177122))))
			{
				return;
			}
			// Rows with this prefix need version 860 or above and Globals.IsMajuroFlag set.
			if (key.StartsWith(StringPool.GetString(1512578)) && (Globals.VersionNumber < 860 || !Globals.IsMajuroFlag))
			{
				return;
			}
			if (Globals.IsMajuroFlag && key == StringPool.GetString(1512593))
			{
				return;
			}
			if (key.StartsWith(StringPool.GetString(1470166)) && Globals.VersionNumber < 810)
			{
				return;
			}
			if (key == StringPool.GetString(721669) && (Globals.VersionNumber < 820 || !Globals.OptionsValue.Contains(StringPool.GetString(578384))))
			{
				return;
			}
			if ((key == StringPool.GetString(1512612) || key == StringPool.GetString(1512629) || key == StringPool.GetString(1512648) || key == StringPool.GetString(1512665) || key == StringPool.GetString(1512686) || key == StringPool.GetString(1512705) || key == StringPool.GetString(1512724) || key == StringPool.GetString(1512743)) && _Divers.IsModuleSelnora(StringPool.GetString(811452)))
			{
				return;
			}
			if ((key == StringPool.GetString(769446) || key == StringPool.GetString(769467) || key == StringPool.GetString(1512764) || key == StringPool.GetString(1512785) || key == StringPool.GetString(1512806)) && _Divers.IsModuleSelnora(StringPool.GetString(153850)))
			{
				return;
			}
			if ((key == StringPool.GetString(1512827) || key == StringPool.GetString(1512848) || key == StringPool.GetString(1512867) || key == StringPool.GetString(1512886)) && !_Divers.IsModuleSelnora(StringPool.GetString(811452)))
			{
				return;
			}
			if (key == StringPool.GetString(919463) && !_Divers.IsModuleSelnora(StringPool.GetString(153850)))
			{
				return;
			}
			if (key == StringPool.GetString(1512907) && _Divers.IsModuleSelnora(StringPool.GetString(115011)))
			{
				return;
			}
			if (key == StringPool.GetString(1512926) && Globals.IsBankSepa)
			{
				return;
			}
			if (key.StartsWith(StringPool.GetString(1512943)) && Globals.IsMajuroFlag)
			{
				return;
			}
			if (Globals.IsMajuroFlag && key == StringPool.GetString(1266425))
			{
				return;
			}
			// The three checks read the same ParamsMap entry, each guarded by ContainsKey so a
			// missing entry skips them. One value hides two keys; two other values each hide the
			// same single key.
			if (Globals.ParamsMap.ContainsKey(StringPool.GetString(731795)))
			{
				if (Globals.ParamsMap[StringPool.GetString(731795)] == StringPool.GetString(731812) && (key == StringPool.GetString(1512962) || key == StringPool.GetString(1512983)))
				{
					return;
				}
			}
			if (Globals.ParamsMap.ContainsKey(StringPool.GetString(731795)))
			{
				if (Globals.ParamsMap[StringPool.GetString(731795)] == StringPool.GetString(731819) && key == StringPool.GetString(1512998))
				{
					return;
				}
			}
			if (Globals.ParamsMap.ContainsKey(StringPool.GetString(731795)))
			{
				if (Globals.ParamsMap[StringPool.GetString(731795)] == StringPool.GetString(731832) && key == StringPool.GetString(1512998))
				{
					return;
				}
			}
			// Hidden when IsMajuroFlag is set and the application is MCD or MFD.
			if (key == StringPool.GetString(731795) && Globals.IsMajuroFlag && (Globals.MercatorAppl == MercatorAppl.MCD || Globals.MercatorAppl == MercatorAppl.MFD))
			{
				return;
			}
			if ((key == StringPool.GetString(728525) || key == StringPool.GetString(825080)) && Globals.VersionNumber < 840)
			{
				return;
			}
			// This key is hidden unconditionally.
			if (key == StringPool.GetString(1513017))
			{
				return;
			}
			if ((key == StringPool.GetString(153810) || key == StringPool.GetString(153831)) && (Globals.VersionNumber < 850 || !_Divers.IsModuleSelnora(StringPool.GetString(153850))))
			{
				return;
			}
			if ((key == StringPool.GetString(1513038) || key == StringPool.GetString(844532) || key == StringPool.GetString(579262)) && (Globals.VersionNumber < 850 || !_Divers.IsModuleSelnora(StringPool.GetString(811452))))
			{
				return;
			}
			if ((key == StringPool.GetString(580670) || key == StringPool.GetString(580691) || key == StringPool.GetString(809245)) && (Globals.VersionNumber < 860 || !_Divers.IsModuleSelnora(StringPool.GetString(811452))))
			{
				return;
			}
			if (Globals.IsMajuroFlag && key == StringPool.GetString(1513059))
			{
				return;
			}
			// Shown only when every condition holds: version 850 or above, the ParamsMap entry
			// equal to the expected value, the module active and the same string present in the
			// options.
			if (key == StringPool.GetString(809292) && (Globals.VersionNumber < 850 || Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(249857) || !_Divers.IsModuleSelnora(StringPool.GetString(32914)) || !Globals.OptionsValue.Contains(StringPool.GetString(32914))))
			{
				return;
			}
			// These rules hide their keys below version 850 and in the MFO application.
			if (key == StringPool.GetString(1513080) && (Globals.VersionNumber < 850 || Globals.MercatorAppl == MercatorAppl.MFO))
			{
				return;
			}
			if ((key == StringPool.GetString(800903) || key == StringPool.GetString(800916)) && (Globals.VersionNumber < 850 || Globals.MercatorAppl == MercatorAppl.MFO))
			{
				return;
			}
			if (Globals.IsSqlAzureFlag && key == StringPool.GetString(1513101))
			{
				return;
			}
			// These two keys appear only when IsMajuroFlag is set.
			if (!Globals.IsMajuroFlag && (key == StringPool.GetString(1513122) || key == StringPool.GetString(800929)))
			{
				return;
			}
			// All five conditions must hold to hide: application kind neither MCD nor MFD, the
			// option listed, an accounting title set, and the key equal to one of two values or
			// starting with a prefix.
			if (Globals.ApplicationKind != MercatorAppl.MCD && Globals.ApplicationKind != MercatorAppl.MFD && Globals.OptionsValue.Contains(StringPool.GetString(1470182)) && Globals.AccountingTitleValue != null && (key == StringPool.GetString(1513143) || key == StringPool.GetString(1513154) || key.StartsWith(StringPool.GetString(1513169))))
			{
				return;
			}
			// When the ParamsMap entry equals this value, six keys are hidden; the following
			// checks hide keys when the same entry differs from another value.
			if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && (key == StringPool.GetString(420391) || key == StringPool.GetString(420374) || key == StringPool.GetString(420408) || key == StringPool.GetString(420425) || key == StringPool.GetString(427201) || key == StringPool.GetString(427180)))
			{
				return;
			}
			if (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(249857) && key == StringPool.GetString(424952))
			{
				return;
			}
			if ((Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(249857) || _Divers.IsModuleSelnora(StringPool.GetString(60805))) && key == StringPool.GetString(1513178))
			{
				return;
			}
			if (key == StringPool.GetString(1119139) && (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300) || Globals.VersionNumber < 820))
			{
				return;
			}
			// With this module active, a set of keys and prefixes is hidden; the next check hides
			// two other keys when the module is inactive.
			if (_Divers.IsModuleSelnora(StringPool.GetString(734716)) && (key == StringPool.GetString(1513197) || key == StringPool.GetString(1513204) || key == StringPool.GetString(1513225) || key.StartsWith(StringPool.GetString(1513244)) || key.StartsWith(StringPool.GetString(1513265)) || key.StartsWith(StringPool.GetString(1513280)) || key.StartsWith(StringPool.GetString(1513143)) || key.StartsWith(StringPool.GetString(1513154)) || key.StartsWith(StringPool.GetString(1513299)) || key.StartsWith(StringPool.GetString(1513320))))
			{
				return;
			}
			if (!_Divers.IsModuleSelnora(StringPool.GetString(734716)) && (key == StringPool.GetString(726669) || key == StringPool.GetString(726690)))
			{
				return;
			}
			// Last filter; a row reaching the next line is shown unless the caption or sig checks
			// below drop it.
			if (key == StringPool.GetString(105611) && (!_Divers.IsModuleSelnora(StringPool.GetString(60805)) || Globals.VersionNumber < 860))
			{
				return;
			}
			string code = row[StringPool.GetString(69816)].ToString();
			// paramValue is the stored value handed to whichever editor is built below.
			string paramValue = row[StringPool.GetString(108226)].ToString();
			string caption;
			string description = null;
			// Stays null in the first branch, is filled in the top-level branch, and in the last
			// branch is filled only for three keys. Later combo, switch and group rules read it
			// only when it is non-null and non-empty.
			DataRow[] childRows = null;
			// When McdAvailable and IsMajuroFlag are set and itemDescriptors exists, keys with
			// this prefix are placed under rootNode whatever parentNode was passed; childRows and
			// description stay null on this path.
			if (Globals.McdAvailable && Globals.IsMajuroFlag && key.StartsWith(StringPool.GetString(829355)) && itemDescriptors != null)
			{
				parentNode = rootNode;
				// Default caption of fixed text plus a language-dependent suffix, kept when no
				// descriptor matches.
				caption = StringPool.GetString(1513329) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513338), StringPool.GetString(1513338), StringPool.GetString(1513361));
				using (Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor>.Enumerator enumerator = itemDescriptors.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
                        KeyValuePair<McdClient.McdClientClasses.McdBaseDicoKeyEnum, McdItemDescriptor> entry = enumerator.Current;
						// The match key is the prefix plus seven characters of the descriptor's
						// enum name, upper-cased and with its first three characters dropped.
						// Example: "AbcDefghijk" gives "ABCDEFGHIJK", then "DEFGHIJK", then
						// "DEFGHIJ". The loop has no break, so when several descriptors match, the
						// last one enumerated sets the caption.
						if (key == StringPool.GetString(829355) + Api.Left(entry.Key.ToString().ToUpper().Substring(3), 7))
						{
                            caption = entry.Value.Text + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513338), StringPool.GetString(1513338), StringPool.GetString(1513361));
						}
					}
				}
			}
			else if (parentNode == null)
			{
				// The first child row supplies the caption, description, combo items, switch flag
				// and group for this row.
				childRows = row.GetChildRows(dataSet.Relations[0]);
				if (childRows.Length == 0)
				{
					// Without child rows, the caption comes from the row's language-suffixed
					// column, falling back to another row column when that is empty.
					caption = row[StringPool.GetString(1486141) + Globals.Langue].ToString();
					if (caption == "")
					{
						caption = row[StringPool.GetString(1509191)].ToString();
					}
				}
				else if (childRows[0][StringPool.GetString(1486141) + Globals.Langue].ToString() != "")
				{
					caption = childRows[0][StringPool.GetString(1486141) + Globals.Langue].ToString();
				}
				else
				{
					// The child's localized caption was empty, so this tries the child's other
					// column, then the row's localized column, then the row's other column.
					caption = childRows[0][StringPool.GetString(1513400)].ToString();
					if (caption == "")
					{
						caption = row[StringPool.GetString(1486141) + Globals.Langue].ToString();
					}
					if (caption == "")
					{
						caption = row[StringPool.GetString(1509191)].ToString();
					}
				}
				if (caption == "")
				{
					// A row left with no caption after all fallbacks is not shown.
					return;
				}
				SigBase sig = null;
				// Only 8-character codes that match this pattern get a generated caption and
				// description: the prefix, the same character at indexes 4 and 6, one of three
				// characters at index 3, and one of four endings at index 7.
				if (code.Length == 8 && code.StartsWith(StringPool.GetString(978646)) && code.Substring(4, 1) == StringPool.GetString(115331) && code.Substring(6, 1) == StringPool.GetString(115331) && (code.Substring(3, 1) == StringPool.GetString(81429) || code.Substring(3, 1) == StringPool.GetString(10191) || code.Substring(3, 1) == StringPool.GetString(2627)) && (code.EndsWith(StringPool.GetString(10194)) || code.EndsWith(StringPool.GetString(10197)) || code.EndsWith(StringPool.GetString(10200)) || code.EndsWith(StringPool.GetString(30349))))
				{
					// Example: when index 5 holds "X", the loop below takes the first _SigEnum
					// value whose name starts with "X". The comparison is case-sensitive, and the
					// enum's declaration order decides between several candidates.
					string moduleLetter = code.Substring(5, 1);
					var valueEnumerator = Enum.GetValues(typeof(_SigEnum)).GetEnumerator();
					try
					{
						while (valueEnumerator.MoveNext())
						{
                            _SigEnum sigEnum = (_SigEnum) valueEnumerator.Current;
							if (sigEnum.ToString().Substring(0, 1) == moduleLetter)
							{
								sig = RennoRio.Sig._SigsStatic.SigByModule(sigEnum);
								break;
							}
						}
					}
					finally
					{
						// The enumerator is disposed only if it implements IDisposable, so the
						// cleanup runs even when SigByModule throws.
						var disposable = valueEnumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
					// The last character selects one of four language-dependent scope labels; the
					// final else covers the fourth allowed ending.
					string scopeLetter = code.Substring(7, 1);
					string scopeLabel;
					if (scopeLetter == StringPool.GetString(30349))
					{
						scopeLabel = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513419), StringPool.GetString(1513432), StringPool.GetString(1513443));
					}
					else if (scopeLetter == StringPool.GetString(10200))
					{
						scopeLabel = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513460), StringPool.GetString(1513475), StringPool.GetString(1513488));
					}
					else if (scopeLetter == StringPool.GetString(10197))
					{
						scopeLabel = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513503), StringPool.GetString(1513514), StringPool.GetString(1513535));
					}
					else
					{
						scopeLabel = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1513558), StringPool.GetString(1513571), StringPool.GetString(1513582));
					}
					// The row is dropped when no _SigEnum name starts with the module letter, even
					// though the code matched the pattern.
					if (sig == null)
					{
						return;
					}
					// Description and caption use the same arguments except the second: the
					// description gets the scope label and the caption gets the raw scope letter.
					// The third argument in both is the character at index 3.
					description = string.Format(Api.Iif_langue(Globals.Langue, StringPool.GetString(1513599), StringPool.GetString(1513869), StringPool.GetString(1514095), StringPool.GetString(1514371)), sig.Caption[Globals.Langue], scopeLabel, code.Substring(3, 1));
					caption = string.Format(Api.Iif_langue(Globals.Langue, StringPool.GetString(1514627), StringPool.GetString(1514694), StringPool.GetString(1514749), StringPool.GetString(1514812)), sig.Caption[Globals.Langue], scopeLetter, code.Substring(3, 1));
				}
				// Fallback when no pattern text was built: empty without child rows, otherwise the
				// child's localized description or else its other description column.
				if (description == null)
				{
					if (childRows.Length == 0)
					{
						description = "";
					}
					else if (childRows[0][StringPool.GetString(1514867) + Globals.Langue].ToString() != "")
					{
						description = childRows[0][StringPool.GetString(1514867) + Globals.Langue].ToString();
					}
					else
					{
						description = childRows[0][StringPool.GetString(1514878)].ToString();
					}
				}
			}
			else
			{
				// Looks up a localized caption in the named table with a filter built from the
				// row's key. An empty result falls back to the row's own language column if that
				// column exists, then to another column, then to a fixed string.
				string localCaption = MercatorController.xFunctions.xLookupLocalString(dataSet.Tables[StringPool.GetString(1508031)], string.Format(StringPool.GetString(727818), row[StringPool.GetString(69816)]), StringPool.GetString(1514891) + Globals.Langue);
				if (localCaption != "")
				{
					caption = localCaption;
				}
				else if (row.Table.Columns.Contains(StringPool.GetString(1514891) + Globals.Langue) && row[StringPool.GetString(1514891) + Globals.Langue].ToString() != "")
				{
					caption = row[StringPool.GetString(1514891) + Globals.Langue].ToString();
				}
				else if (row.Table.Columns.Contains(StringPool.GetString(1514908)))
				{
					caption = row[StringPool.GetString(1514908)].ToString();
				}
				else
				{
					caption = StringPool.GetString(10541);
				}
				// One particular caption text is swapped for another.
				if (caption == StringPool.GetString(1514927))
				{
					caption = StringPool.GetString(1514964);
				}
				// Keys with this prefix take their caption from the key itself with one substring
				// replaced, overriding every caption chosen above.
				if (key.StartsWith(StringPool.GetString(951572)))
				{
					caption = key.Replace(StringPool.GetString(1515001), StringPool.GetString(1515012));
				}
				description = "";
				// Only these three keys get a description, from the first matching table row.
				// childRows then holds those rows, so the later combo, switch and group rules read
				// them as well.
				if (key == StringPool.GetString(536271) || key == StringPool.GetString(728525) || key == StringPool.GetString(825080))
				{
					childRows = dataSet.Tables[StringPool.GetString(1508031)].Select(string.Format(StringPool.GetString(727818), key));
					if (childRows.Length > 0)
					{
						if (childRows[0][StringPool.GetString(1514867) + Globals.Langue].ToString() != "")
						{
							description = childRows[0][StringPool.GetString(1514867) + Globals.Langue].ToString();
						}
						else
						{
							description = childRows[0][StringPool.GetString(1514878)].ToString();
						}
					}
				}
			}
			// Subscribers to addingNodeHandler receive the node before its editor exists and may
			// set MinMaxInt, MinMaxDouble and ComboItems. The fixed per-key rules that follow
			// overwrite whatever the handler set for the same key.
			DataRowNode dataRowNode = new DataRowNode(row);
			AddingNodeEventArgs addingNodeEventArgs = new AddingNodeEventArgs(dataRowNode);
			if (addingNodeHandler != null)
			{
				addingNodeHandler(this, addingNodeEventArgs);
			}
			// An int.MinValue in minInt means no integer range, and IntegerParamNode is chosen
			// only when minInt has changed. Example: the first key below sets 4 and 10; with no
			// combo list and no earlier editor rule matching, it becomes an IntegerParamNode
			// bounded 4 to 10.
			int minInt = int.MinValue;
			int maxInt = -1;
			if (addingNodeEventArgs.MinMaxInt != null)
			{
				minInt = addingNodeEventArgs.MinMaxInt.Min;
				maxInt = addingNodeEventArgs.MinMaxInt.Max;
			}
			if (key == StringPool.GetString(86047))
			{
				minInt = 4;
				maxInt = 10;
			}
			else if (key == StringPool.GetString(846835))
			{
				minInt = 1;
				maxInt = 2;
			}
			else if (key == StringPool.GetString(1467899))
			{
				minInt = 0;
				maxInt = 9;
			}
			else if (key == StringPool.GetString(1515023))
			{
				minInt = 1;
				maxInt = 9;
			}
			else if (key == StringPool.GetString(766897) || key == StringPool.GetString(233886) || key == StringPool.GetString(846753) || key == StringPool.GetString(772061) || key == StringPool.GetString(1515044) || key == StringPool.GetString(809245))
			{
				minInt = 0;
				maxInt = 99;
			}
			else if (key == StringPool.GetString(274880))
			{
				minInt = 0;
				maxInt = 11;
			}
			else if (key == StringPool.GetString(788975) || key == StringPool.GetString(766918) || key == StringPool.GetString(7689) || key == StringPool.GetString(579262))
			{
				minInt = 1;
				maxInt = 99;
			}
			else if (key.StartsWith(StringPool.GetString(729142)) || key.StartsWith(StringPool.GetString(729127)))
			{
				// These prefixes accept -1 as the lowest value and are capped only by
				// int.MaxValue.
				minInt = -1;
				maxInt = int.MaxValue;
			}
			else if (key.StartsWith(StringPool.GetString(829355)))
			{
				minInt = 0;
				maxInt = int.MaxValue;
			}
			else if (key == StringPool.GetString(578691) || key == StringPool.GetString(578676) || key == StringPool.GetString(1515059))
			{
				// These keys require at least 5.
				minInt = 5;
				maxInt = int.MaxValue;
			}
			else if (key.StartsWith(StringPool.GetString(1512943)) || key == StringPool.GetString(1512629) || key == StringPool.GetString(1512743) || key == StringPool.GetString(1515076) || key == StringPool.GetString(1515093) || key == StringPool.GetString(1513204) || key == StringPool.GetString(1513265) || key == StringPool.GetString(1513280) || key == StringPool.GetString(726650) || key == StringPool.GetString(1515106) || key == StringPool.GetString(1261904) || key == StringPool.GetString(1186628) || key == StringPool.GetString(1515127) || key == StringPool.GetString(1515148) || key.StartsWith(StringPool.GetString(1515169)) || key.StartsWith(StringPool.GetString(1515180)) || key == StringPool.GetString(981531) || key == StringPool.GetString(560063) || key == StringPool.GetString(1515191) || key == StringPool.GetString(1515206) || key == StringPool.GetString(806687) || key == StringPool.GetString(769467) || key == StringPool.GetString(878160) || key == StringPool.GetString(769446) || key == StringPool.GetString(878143) || key == StringPool.GetString(265413) || key == StringPool.GetString(1352876) || key == StringPool.GetString(1515221) || key == StringPool.GetString(1515242) || key == StringPool.GetString(78664) || key == StringPool.GetString(1515261) || key == StringPool.GetString(1512546) || key == StringPool.GetString(977405) || key == StringPool.GetString(1515282) || key == StringPool.GetString(1515303) || key == StringPool.GetString(1515324) || key == StringPool.GetString(1515345) || key == StringPool.GetString(1515364) || key == StringPool.GetString(1515385) || key == StringPool.GetString(1515406) || key == StringPool.GetString(1515427) || key == StringPool.GetString(1515446) || key == StringPool.GetString(1515459) || key == StringPool.GetString(752117) || key == StringPool.GetString(1515480) || key == StringPool.GetString(1450823) || key == StringPool.GetString(1515499) || key == StringPool.GetString(809271) || key == StringPool.GetString(580691) || key == StringPool.GetString(580670) || key == StringPool.GetString(1062237) || key == StringPool.GetString(1515520))
			{
				// This long list accepts any non-negative integer.
				minInt = 0;
				maxInt = int.MaxValue;
			}
			// Same sentinel for doubles: double.MinValue means no range. Only the two keys below
			// get -1000 to 1000, unless the handler supplied a range.
			double minDouble = double.MinValue;
			double maxDouble = -1.0;
			if (addingNodeEventArgs.MinMaxDouble != null)
			{
				minDouble = addingNodeEventArgs.MinMaxDouble.Min;
				maxDouble = addingNodeEventArgs.MinMaxDouble.Max;
			}
			if (key == StringPool.GetString(1515537) || key == StringPool.GetString(1515552))
			{
				minDouble = -1000.0;
				maxDouble = 1000.0;
			}
			// An empty string means no list; a non-empty one selects LookupParamNode unless an
			// earlier editor rule wins.
			string comboItems = "";
			if (addingNodeEventArgs.ComboItems != null)
			{
				comboItems = addingNodeEventArgs.ComboItems;
			}
			// A non-empty combo column on the child row replaces the handler's list. From version
			// 850, keys with one prefix get a leading addition and one key gets a trailing one.
			// The fixed lists below apply only when the child gives none, and they also replace
			// any handler list.
			if (childRows != null && childRows.Length > 0 && childRows[0][StringPool.GetString(1515567) + Globals.Langue].ToString() != "")
			{
				comboItems = childRows[0][StringPool.GetString(1515567) + Globals.Langue].ToString();
				if (Globals.VersionNumber >= 850 && key.StartsWith(StringPool.GetString(1515582)))
				{
					comboItems = StringPool.GetString(1515593) + comboItems;
				}
				else if (Globals.VersionNumber >= 850 && key == StringPool.GetString(184262))
				{
					comboItems += StringPool.GetString(1515598);
				}
			}
			else if (key == StringPool.GetString(1515607))
			{
				comboItems = StringPool.GetString(1515628);
			}
			else if (key == StringPool.GetString(1515641))
			{
				comboItems = StringPool.GetString(1515658);
			}
			else if (key == StringPool.GetString(1513299))
			{
				comboItems = StringPool.GetString(1515673);
			}
			else if (key == StringPool.GetString(814113))
			{
				comboItems = Api.Iif_langue(Globals.Langue, 2).ToUpper() + StringPool.GetString(1283) + Api.Iif_langue(Globals.Langue, 3).ToUpper() + StringPool.GetString(1515692);
			}
			else if (key == StringPool.GetString(263843) || key == StringPool.GetString(264134) || key == StringPool.GetString(263598))
			{
				comboItems = Api.Iif_langue(Globals.Langue, 2).ToUpper() + StringPool.GetString(1283) + Api.Iif_langue(Globals.Langue, 3).ToUpper() + StringPool.GetString(1515707);
			}
			else if (key == StringPool.GetString(1515716))
			{
				comboItems = StringPool.GetString(1515731);
			}
			else if (key == StringPool.GetString(1515742))
			{
				comboItems = StringPool.GetString(1515763);
			}
			else if (key == StringPool.GetString(800792))
			{
				comboItems = StringPool.GetString(1515788);
				// From version 860 this list gets further items appended.
				if (Globals.VersionNumber >= 860)
				{
					comboItems += StringPool.GetString(1515837);
				}
			}
			else if (key == StringPool.GetString(1515864))
			{
				comboItems = StringPool.GetString(1515881);
			}
			else if (key == StringPool.GetString(1512648))
			{
				comboItems = StringPool.GetString(1515888);
			}
			else if (key == StringPool.GetString(1512962))
			{
				comboItems = StringPool.GetString(1515923);
			}
			else if (key == StringPool.GetString(830695) || key == StringPool.GetString(1174392))
			{
				// These two keys get the same fixed string as their list.
				comboItems = StringPool.GetString(10541);
			}
			else if (key == StringPool.GetString(567583))
			{
				comboItems = StringPool.GetString(1515934);
			}
			else if (key == StringPool.GetString(1513059))
			{
				comboItems = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1515971), StringPool.GetString(1515984), StringPool.GetString(1515999));
			}
			else if (key == StringPool.GetString(1512848) || key == StringPool.GetString(1512867) || key == StringPool.GetString(1512886))
			{
				comboItems = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1516014), StringPool.GetString(1516014), StringPool.GetString(1516014));
			}
			else if (key == StringPool.GetString(1512827))
			{
				comboItems = StringPool.GetString(1516037);
			}
			// This runs after the chain, so this key's list always ends with this string, after
			// any version 860 additions.
			if (key == StringPool.GetString(800792))
			{
				comboItems += StringPool.GetString(1283);
			}
			// Keys flagged here get a switch editor even when they also have a combo list or an
			// integer range, because the switch rule comes earlier in the chain.
			bool isSwitch = false;
			if (key == StringPool.GetString(543736) || key == StringPool.GetString(1512998) || key == StringPool.GetString(555941) || key == StringPool.GetString(151208) || key == StringPool.GetString(567541) || key == StringPool.GetString(846692) || key == StringPool.GetString(1513143) || key == StringPool.GetString(1516066) || key == StringPool.GetString(1516087) || key == StringPool.GetString(1516106) || key == StringPool.GetString(151229) || key == StringPool.GetString(1516125) || key == StringPool.GetString(1516142) || key == StringPool.GetString(1516161) || key == StringPool.GetString(536271) || key == StringPool.GetString(1516174) || key == StringPool.GetString(1505901) || key == StringPool.GetString(1505922) || key.StartsWith(StringPool.GetString(1516195)) || key == StringPool.GetString(1516210) || key == StringPool.GetString(1516231) || key == StringPool.GetString(1516248) || key == StringPool.GetString(1513225) || key == StringPool.GetString(1516267) || key == StringPool.GetString(1516286) || key == StringPool.GetString(1516305) || key == StringPool.GetString(1516320) || key == StringPool.GetString(1516335) || key == StringPool.GetString(1516352) || key == StringPool.GetString(1516371) || key == StringPool.GetString(1516388) || key == StringPool.GetString(1516405) || key == StringPool.GetString(1516405) || key == StringPool.GetString(1516426) || key == StringPool.GetString(1516441))
			{
				isSwitch = true;
			}
			// The first matching rule decides the editor. Range, hour, combo-tree, switch, date
			// and the fixed lookup rules outrank a combo list, which outranks an integer range,
			// then a double range, then the sig editors, then plain text. Example: a key with both
			// combo items and an integer range gets a LookupParamNode.
			if (key == StringPool.GetString(1516462))
			{
				dataRowNode.HostedControl = new RangeNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			else if (key == StringPool.GetString(1516483) || key == StringPool.GetString(1516502) || key == StringPool.GetString(1384436) || key == StringPool.GetString(1384453))
			{
				dataRowNode.HostedControl = new HourMinuteNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			else if (key == StringPool.GetString(1516519) && Globals.OptionsValue.Contains(StringPool.GetString(60805)) && externalAccounting != OtherParamsDescriptorExternalAccounting.ExternalAccountingMulti)
			{
				// Applies only when the option is present and externalAccounting is not
				// ExternalAccountingMulti; otherwise this key falls through to the later rules.
				dataRowNode.HostedControl = new ComboTreeParamNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			else if (childRows != null && childRows.Length > 0 && (childRows[0][StringPool.GetString(1516566)].ToString() == StringPool.GetString(1515999) && key != StringPool.GetString(1468805)) || isSwitch)
			{
				dataRowNode.HostedControl = new SwitchParamNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			else if (key == StringPool.GetString(586532) || key == StringPool.GetString(1516583) || key == StringPool.GetString(1516604) || key == StringPool.GetString(1516625) || key == StringPool.GetString(1516642) || key == StringPool.GetString(1516657) || key == StringPool.GetString(1516674) || key == StringPool.GetString(1516691))
			{
				dataRowNode.HostedControl = new DateTimeParamNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			else if (key.StartsWith(StringPool.GetString(113890)))
			{
				// Keys with this prefix get a LookupParamNode with an empty item string; the two
				// keys below get fixed item strings instead.
				dataRowNode.HostedControl = new LookupParamNode(dataRowNode, key, caption, description, "", paramValue, isEditable);
			}
			else if (key == StringPool.GetString(1468805))
			{
				dataRowNode.HostedControl = new LookupParamNode(dataRowNode, key, caption, description, StringPool.GetString(1516712), paramValue, isEditable);
			}
			else if (key == StringPool.GetString(721669))
			{
				dataRowNode.HostedControl = new LookupParamNode(dataRowNode, key, caption, description, StringPool.GetString(1516723), paramValue, isEditable);
			}
			else if (comboItems != "")
			{
				dataRowNode.HostedControl = new LookupParamNode(dataRowNode, key, caption, description, comboItems, paramValue, isEditable);
			}
			else if (minInt != int.MinValue)
			{
				dataRowNode.HostedControl = new IntegerParamNode(dataRowNode, key, caption, description, minInt, maxInt, paramValue, isEditable);
			}
			else if (minDouble != double.MinValue)
			{
				dataRowNode.HostedControl = new DoubleParamNode(dataRowNode, key, caption, description, minDouble, maxDouble, paramValue, isEditable);
			}
			else if (key == StringPool.GetString(851050) || key == StringPool.GetString(1512686) || key == StringPool.GetString(1512705) || key == StringPool.GetString(1513080) || key == StringPool.GetString(211005) || key == StringPool.GetString(122034))
			{
				// These keys get an editor bound to the STOCK sig with an empty second argument.
				dataRowNode.HostedControl = new SigParamNode(dataRowNode, _SigEnum.STOCK, "", key, caption, description, paramValue, isEditable);
			}
			else if (Globals.MercatorComptaAvailable && (key == StringPool.GetString(1516764) || key == StringPool.GetString(1516777) || key == StringPool.GetString(1516790) || key == StringPool.GetString(1516801) || key.StartsWith(StringPool.GetString(1516812)) || key.StartsWith(StringPool.GetString(29555)) || key.StartsWith(StringPool.GetString(1412037)) || key == StringPool.GetString(86028) || key.StartsWith(StringPool.GetString(1516827)) || key == StringPool.GetString(1327443) || key == StringPool.GetString(420306) || key == StringPool.GetString(420374) || key == StringPool.GetString(420391) || key == StringPool.GetString(420425) || key == StringPool.GetString(420408) || key == StringPool.GetString(420323) || key == StringPool.GetString(427138) || key == StringPool.GetString(427159) || key == StringPool.GetString(427180) || key == StringPool.GetString(427201) || key == StringPool.GetString(1054319) || key == StringPool.GetString(393063) || key == StringPool.GetString(393080)))
			{
				// With MercatorComptaAvailable set, these keys get a GEN sig editor. Because this
				// rule comes before the CodeLookupNode rule, the GEN editor wins whenever both
				// conditions hold.
				dataRowNode.HostedControl = new SigParamNode(dataRowNode, _SigEnum.GEN, StringPool.GetString(1176670), key, caption, description, paramValue, isEditable);
			}
			else if (Globals.ExternalGenTable != null && (key == StringPool.GetString(1516764) || key == StringPool.GetString(1516777) || key == StringPool.GetString(1516790) || key == StringPool.GetString(1516801) || key.StartsWith(StringPool.GetString(1516812)) || key.StartsWith(StringPool.GetString(29555)) || key.StartsWith(StringPool.GetString(1412037)) || key == StringPool.GetString(86028) || key.StartsWith(StringPool.GetString(1516827)) || key == StringPool.GetString(1327443) || key == StringPool.GetString(420306) || key == StringPool.GetString(420374) || key == StringPool.GetString(420391) || key == StringPool.GetString(420425) || key == StringPool.GetString(420408) || key == StringPool.GetString(420323) || key == StringPool.GetString(427138) || key == StringPool.GetString(427159) || key == StringPool.GetString(427180) || key == StringPool.GetString(427201) || key == StringPool.GetString(1054319)))
			{
				// Reached when MercatorComptaAvailable is not set. With Globals.ExternalGenTable
				// present, nearly the same key set, lacking the last two keys, uses
				// CodeLookupNode.
				dataRowNode.HostedControl = new CodeLookupNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			else
			{
				// Any key that matches nothing above gets a plain text editor.
				dataRowNode.HostedControl = new TextParamOptionsNode(dataRowNode, key, caption, description, paramValue, isEditable);
			}
			// group picks the section for rows that have no parent. It is read from the child
			// row's group column, except for this key in the MFO application; eight fixed keys
			// without child rows get group 2.
			int group = 0;
			if (childRows != null && childRows.Length > 0 && (key != StringPool.GetString(81408) || Globals.ApplicationKind != MercatorAppl.MFO))
			{
				group = Convert.ToInt32(childRows[0][StringPool.GetString(1189068)]);
			}
			else if (key == StringPool.GetString(1516844) || key == StringPool.GetString(1516855) || key == StringPool.GetString(1516866) || key == StringPool.GetString(1516877) || key == StringPool.GetString(1516888) || key == StringPool.GetString(1516899) || key == StringPool.GetString(1516910) || key == StringPool.GetString(1516921))
			{
				group = 2;
			}
			// A passed or forced parentNode wins over group. Groups 1 to 6 and 8 map to fixed
			// section nodes, and group 7 or one key go to advancedNode only when it exists.
			// Everything else falls under helpNode, including 0, unknown numbers and group 7
			// without advancedNode.
			if (parentNode != null)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(parentNode, dataRowNode));
			}
			else if (group == 1)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(headerNode, dataRowNode));
			}
			else if (group == 2)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(rowNode, dataRowNode));
			}
			else if (group == 3)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(summaryNode, dataRowNode));
			}
			else if (group == 4)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(footerNode, dataRowNode));
			}
			else if (group == 5)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(detailNode, dataRowNode));
			}
			else if (group == 6)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(remarkNode, dataRowNode));
			}
			else if (advancedNode != null && (group == 7 || key == StringPool.GetString(115705)))
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(advancedNode, dataRowNode));
			}
			else if (group == 8)
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(optionNode, dataRowNode));
			}
			else
			{
				childNodeItems.Add(new ParamOptionsNodeListItem(helpNode, dataRowNode));
			}
			// When the table has this column, its text is stored on the hosted control, which is
			// cast to ParamOptionsBaseNode; the method then returns.
			if (row.Table.Columns.Contains(StringPool.GetString(1508402)))
			{
				((ParamOptionsBaseNode)dataRowNode.HostedControl).stemText = row[StringPool.GetString(1508402)].ToString();
				return;
			}
			// Reached only when the table lacks that column: the key is written to the console,
			// and the node stays queued in childNodeItems.
			Console.WriteLine(key);
		}

	}
}
