/*
 * Turns one row of a stored form layout into a new control object, picked by class name, or
 * returns null when no control should be built. Parameter classes are matched first and are built
 * no matter what. After that comes a chain of field-name filters that can veto the control, based
 * on global options, the application kind, parameter values and the type of the current Form. The
 * built-in controls come next, then classes loaded by reflection from an external assembly, then
 * the grid classes. Any exception, and any unmatched class name, is reported with a stop dialog
 * and gives null.
 */
namespace RennoRio.MovableControls.Tools
{
	internal static partial class MovableStatic
	{
		/// <summary>
		/// className selects the type to build, and dr_ctl is the layout row it reads field name,
		/// control name, font, row height and columns from. Null means no control; some cases show
		/// a dialog first and others return it silently.
		/// </summary>
		private static object InstanciateControlWithReflection(string className, System.Data.DataRow dr_ctl)
		{
			// Both names are read before the try block, so a missing column throws straight to the
			// caller instead of reaching the catch below. controlName appears only in the error
			// messages.
			string controlName = dr_ctl[StringTable.StringPool.GetString(4610)].ToString();
			string fieldName = dr_ctl[StringTable.StringPool.GetString(121614)].ToString();
			// Each cast gives null when Form is some other form type. The bookingForm filters
			// check for that null, but the sigForm branches further down read sigForm.Sig with no
			// check.
			RennoRio.Forms.Sig.SigForm sigForm = Form as RennoRio.Forms.Sig.SigForm;
			RennoRio.Forms.Booking.BookingForm bookingForm = Form as RennoRio.Forms.Booking.BookingForm;
			try
			{
				// The parameter classes return here before any filter below runs, so options,
				// field name and form type never stop them from being built.
				if (className == StringTable.StringPool.GetString(1849759))
					return new MovableButtonParam();
				if (className == StringTable.StringPool.GetString(1849850))
					return new MovableCheckBoxParam();
				if (className == StringTable.StringPool.GetString(1849945))
					return new MovableComboBoxParam();
				if (className == StringTable.StringPool.GetString(1850040))
					return new MovableGridParam();
				if (className == StringTable.StringPool.GetString(1850127))
					return new MovableGroupBoxParam();
				if (className == StringTable.StringPool.GetString(1850222))
					return new MovableDetachableParam();
				if (className == StringTable.StringPool.GetString(1850321))
					return new MovableHtmlBoxParam();
				if (className == StringTable.StringPool.GetString(1850414))
					return new MovableInlineBrowserParam();
				if (className == StringTable.StringPool.GetString(1850519))
					return new MovableLabelParam();
				if (className == StringTable.StringPool.GetString(1850608))
					return new MovableLineParam();
				if (className == StringTable.StringPool.GetString(1850695))
					return new MovableObjectParam();
				if (className == StringTable.StringPool.GetString(1850786))
					return new MovablePictureBoxParam();
				if (className == StringTable.StringPool.GetString(1850885))
					return new MovableRatingStarsParam();
				if (className == StringTable.StringPool.GetString(1850986))
					return new MovableRectangleParam();
				if (className == StringTable.StringPool.GetString(1851083))
					return new MovableTextBoxParam();
				if (className == StringTable.StringPool.GetString(1851176))
					return new MovableExpressionParam();

				// When the booking engine's Type is 3, this field is dropped unless the SEQUENC
				// entry converts to true. For any other Type it passes this check and goes on to
				// the filters below.
				if (fieldName == StringTable.StringPool.GetString(25940) && bookingForm != null)
				{
					if (bookingForm.BookingEngine.Type == 3)
					{
						if (!System.Convert.ToBoolean(bookingForm.BookingEngine.SEQUENC[StringTable.StringPool.GetString(76997)]))
							return null;
					}
				}
				// These four fields are kept only when Globals.ExternalGenTable is set or the
				// availability flag is true. If the table is null and the flag is false, they are
				// dropped.
				if (fieldName == StringTable.StringPool.GetString(984148) || (fieldName == StringTable.StringPool.GetString(984167) || (fieldName == StringTable.StringPool.GetString(32013) || fieldName == StringTable.StringPool.GetString(32350))))
				{
					if (Globals.ExternalGenTable == null)
					{
						if (!Globals.MercatorComptaAvailable)
							return null;
					}
				}
				if (fieldName == StringTable.StringPool.GetString(210848))
				{
					// && binds tighter than ||, so the field is dropped if the option is missing,
					// or if the application kind is neither MFACT nor MFD. It is kept only when
					// both conditions hold.
					if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)) || Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
						return null;
				}
				// When this option is absent, every field in the list is dropped. When it is
				// present, none of them is affected here.
				if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(32914)))
				{
					if (fieldName == StringTable.StringPool.GetString(984127) ||
						fieldName == StringTable.StringPool.GetString(671147) ||
						fieldName == StringTable.StringPool.GetString(1792761) ||
						fieldName == StringTable.StringPool.GetString(1792630) ||
						fieldName == StringTable.StringPool.GetString(1792778) ||
						fieldName == StringTable.StringPool.GetString(1792645) ||
						fieldName == StringTable.StringPool.GetString(548296) ||
						fieldName == StringTable.StringPool.GetString(548285) ||
						fieldName == StringTable.StringPool.GetString(548270))
						return null;
				}
				// The field is dropped only when the site name equals this exact value.
				if (fieldName == StringTable.StringPool.GetString(941457))
				{
					if (Globals.NomSiteValue == StringTable.StringPool.GetString(23992))
						return null;
				}
				// Numbered fields, indexes 1 to 9, are checked against four name patterns built
				// from that index. For example, with index 4 a field named prefix+"4" matches the
				// first pattern. It is kept only if the option is present and the ParamsMap entry
				// for key+"4" is not empty; otherwise it is dropped.
				for (int index = 1; index <= 9; index++)
				{
					string suffix = index.ToString();
					// Each nested negation falls through to the next pattern. Only a name that
					// matches none of the four patterns for this index reaches continue, and the
					// loop then tries the next index.
					if (!(fieldName == StringTable.StringPool.GetString(1801269) + suffix))
					{
						if (!(fieldName == StringTable.StringPool.GetString(988745) + suffix))
						{
							if (!(fieldName == StringTable.StringPool.GetString(988787) + suffix + StringTable.StringPool.GetString(988798)))
							{
								if (!(fieldName == StringTable.StringPool.GetString(988787) + suffix + StringTable.StringPool.GetString(988807)))
									continue;
							}
						}
					}
					// A matching field is kept only when this continue runs. Since each index
					// builds different names, a field kept here will not match again for a later
					// index.
					if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
					{
						if (!(Globals.ParamsMap[StringTable.StringPool.GetString(60348) + suffix] == ""))
							continue;
					}
					// This is reached when a pattern matched and either the option is missing or
					// the indexed parameter is empty.
					return null;
				}
				// With more than one Globals.MagaCount entry, these two fields are dropped.
				if (Globals.MagaCount > 1)
				{
					if (fieldName == StringTable.StringPool.GetString(1683445) || fieldName == StringTable.StringPool.GetString(1683466))
						return null;
				}
				// The enum is compared as its integer value, so only the member with value 0 drops
				// these three fields.
				if ((int)Globals.ApplicationKind == 0)
				{
					if (fieldName == StringTable.StringPool.GetString(1801888) || (fieldName == StringTable.StringPool.GetString(1851275) || fieldName == StringTable.StringPool.GetString(1801776)))
						return null;
				}
				// Same pattern as the option check above, with a different option and a longer
				// list of fields that are dropped when it is absent.
				if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(986191)))
				{
					if (fieldName == StringTable.StringPool.GetString(1106488) ||
						fieldName == StringTable.StringPool.GetString(1795450) ||
						fieldName == StringTable.StringPool.GetString(1795467) ||
						fieldName == StringTable.StringPool.GetString(1851292) ||
						fieldName == StringTable.StringPool.GetString(1851305) ||
						fieldName == StringTable.StringPool.GetString(1851324) ||
						fieldName == StringTable.StringPool.GetString(1851343) ||
						fieldName == StringTable.StringPool.GetString(1851364) ||
						fieldName == StringTable.StringPool.GetString(1851379) ||
						fieldName == StringTable.StringPool.GetString(1851394) ||
						fieldName == StringTable.StringPool.GetString(1851407) ||
						fieldName == StringTable.StringPool.GetString(1851426) ||
						fieldName == StringTable.StringPool.GetString(1851437))
						return null;
				}
				// With no Globals.GamTypCount entries, a field is dropped when it starts with this
				// prefix, is exactly 9 characters long and its last character, at index 8, is
				// numeric.
				if (Globals.GamTypCount == 0)
				{
					if (fieldName.StartsWith(StringTable.StringPool.GetString(979146)))
					{
						if (fieldName.Length == 9)
						{
							if (MercatorApi.Api.IsNumeric(fieldName.Substring(8, 1)))
								return null;
						}
					}
				}
				// Same rule with a different prefix, a length of 10 and the digit at index 9.
				if (Globals.GamTypCount == 0)
				{
					if (fieldName.StartsWith(StringTable.StringPool.GetString(979226)))
					{
						if (fieldName.Length == 10)
						{
							if (MercatorApi.Api.IsNumeric(fieldName.Substring(9, 1)))
								return null;
						}
					}
				}
				// This group is dropped on a booking form when the SEQUENC flag converts to false.
				if (bookingForm != null)
				{
					if (fieldName == StringTable.StringPool.GetString(308224) || (fieldName == StringTable.StringPool.GetString(1800115) || (fieldName == StringTable.StringPool.GetString(1818063) || fieldName == StringTable.StringPool.GetString(308258))))
					{
						if (!System.Convert.ToBoolean(bookingForm.BookingEngine.SEQUENC[StringTable.StringPool.GetString(1851458)]))
							return null;
					}
				}
				// The opposite of the group above: this group is dropped when the same SEQUENC
				// flag is true. A booking form therefore shows one group or the other, and the
				// field checked at the Type 3 test appears in this group too.
				if (bookingForm != null)
				{
					if (fieldName == StringTable.StringPool.GetString(25919) || (fieldName == StringTable.StringPool.GetString(25940) || fieldName == StringTable.StringPool.GetString(150263) || fieldName == StringTable.StringPool.GetString(84219)))
					{
						if (System.Convert.ToBoolean(bookingForm.BookingEngine.SEQUENC[StringTable.StringPool.GetString(1851458)]))
							return null;
					}
				}
				// On a billing form these three fields are dropped when this ParamsMap entry
				// equals the given value. On other forms they pass.
				if (Form is RennoRio.Forms.Billing.BillingForm)
				{
					if (fieldName == StringTable.StringPool.GetString(148878) || (fieldName == StringTable.StringPool.GetString(148924) || fieldName == StringTable.StringPool.GetString(148901)))
					{
						if (Globals.ParamsMap[StringTable.StringPool.GetString(851348)] == StringTable.StringPool.GetString(1878))
							return null;
					}
				}

				// Only fields that got past every filter above reach the built-in classes. Each
				// class name maps to one type, and the first match returns.
				if (className == StringTable.StringPool.GetString(1851467))
					return new MovableButton();
				if (className == StringTable.StringPool.GetString(1851548))
					return new MovableCheckBox();
				if (className == StringTable.StringPool.GetString(1851633))
					return new MovableExpression();
				if (className == StringTable.StringPool.GetString(1851722))
					return new MovableComboBox();
				if (className == StringTable.StringPool.GetString(1846278))
					return new MovableComboTree();
				if (className == StringTable.StringPool.GetString(1845928))
					return new MovableDateTimeBox();
				if (className == StringTable.StringPool.GetString(1846019))
					return new MovableDoubleBox();
				// This class returns null, with no dialog, when Globals.IsSqlAzureFlag is set.
				if (className == StringTable.StringPool.GetString(1846365))
				{
					if (Globals.IsSqlAzureFlag)
						return null;
					return new MovableFileView();
				}
				if (className == StringTable.StringPool.GetString(1846450))
					return new MovableSqlFileView();
				// An empty font column gives a null font, which is passed on to the constructor.
				// Otherwise the text is parsed by MercatorConverter.StringConverter.ToFont.
				if (className == StringTable.StringPool.GetString(1846541))
				{
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					return new BoundDocuments(font);
				}
				if (className == StringTable.StringPool.GetString(1851807))
					return new MovableGroupBox();
				if (className == StringTable.StringPool.GetString(1851892))
					return new MovableDetachable();
				if (className == StringTable.StringPool.GetString(1851981))
					return new MovableHtmlBox();
				if (className == StringTable.StringPool.GetString(1845738))
					return new MovableInlineBrowser();
				if (className == StringTable.StringPool.GetString(1846106))
					return new MovableIntegerBox();
				if (className == StringTable.StringPool.GetString(1852064))
					return new MovableLabel();
				if (className == StringTable.StringPool.GetString(1852143))
					return new MovableLine();
				if (className == StringTable.StringPool.GetString(1845833))
					return new MovableMaskedTextBox();
				if (className == StringTable.StringPool.GetString(1852220))
					return new MovablePictureBox();
				if (className == StringTable.StringPool.GetString(1845647))
					return new MovableRatingStars();
				if (className == StringTable.StringPool.GetString(1852309))
					return new MovableRectangle();
				if (className == StringTable.StringPool.GetString(1846195))
					return new MovableTextBox();
				// This and the later SigObjects and SigGrids branches read sigForm.Sig, so they
				// expect Form to be a SigForm. Any exception they raise is caught below and
				// reported. Each guarded class returns null silently when its static check fails.
				if (className == StringTable.StringPool.GetString(1846624))
				{
					if (!RennoRio.Forms.Sig.SigObjects.ScriptCalculator.IsStringField(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigObjects.ScriptCalculator();
				}
				if (className == StringTable.StringPool.GetString(1846721))
				{
					if (!RennoRio.Forms.Sig.SigObjects.CliFidel.HasFidelAccess())
						return null;
					return new RennoRio.Forms.Sig.SigObjects.CliFidel();
				}
				if (className == StringTable.StringPool.GetString(1846802))
				{
					if (!RennoRio.Forms.Sig.SigObjects.OutputSelector.HasFieldForSig(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigObjects.OutputSelector();
				}
				if (className == StringTable.StringPool.GetString(1846895))
					return new RennoRio.Forms.Sig.SigObjects.ImmButton();
				if (className == StringTable.StringPool.GetString(1846978))
					return new RennoRio.Forms.Sig.SigObjects.Depots();
				if (className == StringTable.StringPool.GetString(1847055))
					return new RennoRio.Forms.Sig.SigObjects.VatAmount();
				if (className == StringTable.StringPool.GetString(1847138))
					return new RennoRio.Forms.Sig.SigObjects.StockInterro();
				if (className == StringTable.StringPool.GetString(1847227))
					return new RennoRio.Forms.Sig.SigObjects.ProjInterro();
				if (className == StringTable.StringPool.GetString(1847314))
				{
					if (!RennoRio.Forms.Sig.SigObjects.PrestInterro.IsCurrentUserAllowed())
						return null;
					return new RennoRio.Forms.Sig.SigObjects.PrestInterro();
				}
				if (className == StringTable.StringPool.GetString(1847403))
					return new RennoRio.Forms.Sig.SigObjects.TarifQ();
				if (className == StringTable.StringPool.GetString(1847480))
					return new RennoRio.Forms.Sig.SigObjects.Tarif();
				if (className == StringTable.StringPool.GetString(1847555))
				{
					if (!RennoRio.Forms.Sig.SigObjects.Resources.HasLetterField(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigObjects.Resources();
				}
				if (className == StringTable.StringPool.GetString(1847638))
				{
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					// Convert.ToInt32 throws on a value it cannot convert, and that goes to the
					// outer catch. A stored 0 becomes a row height of 22, while a stored 30 stays
					// 30.
					int rowHeight = System.Convert.ToInt32(dr_ctl[StringTable.StringPool.GetString(975242)]);
					if (rowHeight == 0)
						rowHeight = 22;
					// The last argument reads the same column as controlName. The columns are
					// parsed from the text column by Column.ListColumnsFromCtl. The Transfer,
					// Inventory and Billing editors below repeat this font and row-height setup.
					return new RennoRio.Forms.Booking.BookingObjects.LinesEditor(Column.ListColumnsFromCtl(dr_ctl[StringTable.StringPool.GetString(1812728)].ToString()), font, rowHeight, dr_ctl[StringTable.StringPool.GetString(4610)].ToString());
				}
				if (className == StringTable.StringPool.GetString(1847844))
				{
					if (!RennoRio.Forms.Transfer.TransferObjects.LinesEditor.AlwaysAllowed())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					int rowHeight = System.Convert.ToInt32(dr_ctl[StringTable.StringPool.GetString(975242)]);
					if (rowHeight == 0)
						rowHeight = 22;
					return new RennoRio.Forms.Transfer.TransferObjects.LinesEditor(Column.ListColumnsFromCtl(dr_ctl[StringTable.StringPool.GetString(1812728)].ToString()), font, rowHeight, dr_ctl[StringTable.StringPool.GetString(4610)].ToString());
				}
				if (className == StringTable.StringPool.GetString(1847951))
				{
					if (!RennoRio.Forms.Inventory.InventoryObjects.LinesEditor.IsAllowed())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					int rowHeight = System.Convert.ToInt32(dr_ctl[StringTable.StringPool.GetString(975242)]);
					if (rowHeight == 0)
						rowHeight = 22;
					return new RennoRio.Forms.Inventory.InventoryObjects.LinesEditor(Column.ListColumnsFromCtl(dr_ctl[StringTable.StringPool.GetString(1812728)].ToString()), font, rowHeight, dr_ctl[StringTable.StringPool.GetString(4610)].ToString());
				}
				if (className == StringTable.StringPool.GetString(1847741))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.LinesEditor.IsNormalBillingType())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					int rowHeight = System.Convert.ToInt32(dr_ctl[StringTable.StringPool.GetString(975242)]);
					if (rowHeight == 0)
						rowHeight = 22;
					// Unlike the other line editors, the billing editor also gets an extra null
					// argument.
					return new RennoRio.Forms.Billing.BillingObjects.LinesEditor(Column.ListColumnsFromCtl(dr_ctl[StringTable.StringPool.GetString(1812728)].ToString()), font, rowHeight, dr_ctl[StringTable.StringPool.GetString(4610)].ToString(), null);
				}
				if (className == StringTable.StringPool.GetString(1848599))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.SubTotalButton.IsBillingTypeNotFive())
						return null;
					return new RennoRio.Forms.Billing.BillingObjects.SubTotalButton();
				}
				if (className == StringTable.StringPool.GetString(1848708))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.CostsButton.IsBillingTypeValid())
						return null;
					return new RennoRio.Forms.Billing.BillingObjects.CostsButton();
				}
				// The classic and touch payment controls share the same
				// Payments.IsPaymentAvailable check and differ only in the type they build.
				if (className == StringTable.StringPool.GetString(1848381))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.Payments.IsPaymentAvailable())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					return new RennoRio.Forms.Billing.BillingObjects.PaymentsClassic(font);
				}
				if (className == StringTable.StringPool.GetString(1848492))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.Payments.IsPaymentAvailable())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					return new RennoRio.Forms.Billing.BillingObjects.PaymentsTouch(font);
				}
				if (className == StringTable.StringPool.GetString(1848062))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.TouchSelector.CanShowAllItems())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					return new RennoRio.Forms.Billing.BillingObjects.TouchSelector(font);
				}
				if (className == StringTable.StringPool.GetString(1848169))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.TouchList.IsTouchListSupported())
						return null;
					string fontText = dr_ctl[StringTable.StringPool.GetString(1785053)].ToString();
					System.Drawing.Font font = null;
					if (fontText != "")
						font = MercatorConverter.StringConverter.ToFont(fontText);
					return new RennoRio.Forms.Billing.BillingObjects.TouchList(font);
				}
				if (className == StringTable.StringPool.GetString(1848268))
				{
					if (!RennoRio.Forms.Billing.BillingObjects.TouchNumKeyboard.IsKeyboardAvailable())
						return null;
					return new RennoRio.Forms.Billing.BillingObjects.TouchNumKeyboard();
				}
				if (className == StringTable.StringPool.GetString(1848811))
				{
					// Rights defaults to _all. The default is replaced only when
					// Globals.VersionNumber is at least 850 and the field name is not empty.
					RennoRio.Forms.Action.ActionObjects.Rights.RightsTree rightsTree = RennoRio.Forms.Action.ActionObjects.Rights.RightsTree._all;
					if (Globals.VersionNumber >= 850 && fieldName != "")
					{
						try
						{
							// Enum.Parse is case-sensitive here and throws on a name that is not a
							// member. The empty catch swallows that, so an unknown field name
							// quietly keeps _all.
							rightsTree = (RennoRio.Forms.Action.ActionObjects.Rights.RightsTree)System.Enum.Parse(typeof(RennoRio.Forms.Action.ActionObjects.Rights.RightsTree), fieldName);
						}
						catch
						{
						}
					}
					return new RennoRio.Forms.Action.ActionObjects.Rights(rightsTree);
				}
				if (className == StringTable.StringPool.GetString(1849490))
				{
					if (!RennoRio.Forms.Action.ActionObjects.FiduButton.IsInstanciable())
						return null;
					return new RennoRio.Forms.Action.ActionObjects.FiduButton();
				}
				if (className == StringTable.StringPool.GetString(1848900))
				{
					if (!RennoRio.Forms.Action.ActionObjects.EnclosedBilling.HasOpenBilling())
						return null;
					return new RennoRio.Forms.Action.ActionObjects.EnclosedBilling();
				}
				if (className == StringTable.StringPool.GetString(1849007))
				{
					if (!RennoRio.Forms.Action.ActionObjects.Periodicity.CanAddPeriodicity())
						return null;
					return new RennoRio.Forms.Action.ActionObjects.Periodicity();
				}
				if (className == StringTable.StringPool.GetString(1849106))
				{
					if (!RennoRio.Forms.Action.ActionObjects.LinkedActions.CanShowLinkedActions())
						return null;
					return new RennoRio.Forms.Action.ActionObjects.LinkedActions();
				}
				if (className == StringTable.StringPool.GetString(1849209))
				{
					if (!RennoRio.Forms.Action.ActionObjects.ParentActionButton.IsInstanciable())
						return null;
					return new RennoRio.Forms.Action.ActionObjects.ParentActionButton();
				}
				if (className == StringTable.StringPool.GetString(1849322))
				{
					if (!RennoRio.Forms.Sig.SigObjects.ActionsTree.CanUseActionsTree())
						return null;
					return new RennoRio.Forms.Sig.SigObjects.ActionsTree();
				}
				if (className == StringTable.StringPool.GetString(1849409))
				{
					if (!TouchKeyboard.IsInstanciable())
						return null;
					return new TouchKeyboard();
				}
				// External classes are tried only when this layout column holds the given value
				// and className contains the separator. A row with the column set but no separator
				// falls through to the grid classes below.
				if (dr_ctl[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(1450625))
				{
					if (className.Contains(StringTable.StringPool.GetString(5496)))
					{
						// The assembly file name is taken from the text before the separator,
						// found by prefixing className with the delimiter. The suffix is then
						// appended and the result is passed through _Divers.ResolveFilePath.
						string assemblyPath = _Divers.ResolveFilePath(MercatorApi.Api.StrExtract(StringTable.StringPool.GetString(2532) + className, StringTable.StringPool.GetString(2532), StringTable.StringPool.GetString(5496)) + StringTable.StringPool.GetString(998788));
						// The type name is taken from the text after the separator. Appending the
						// delimiter gives that extraction an end boundary at the end of className.
						string typeName = MercatorApi.Api.StrExtract(className + StringTable.StringPool.GetString(2532), StringTable.StringPool.GetString(5496), StringTable.StringPool.GetString(2532));
						object instance = null;
						try
						{
							System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(assemblyPath);
							// ignoreCase is true and no constructor arguments are given, so this
							// matches the type name without regard to case and needs a public
							// parameterless constructor. CreateInstance returns null rather than
							// throwing when the type is not found in the assembly.
							instance = assembly.CreateInstance(typeName, true, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, null, System.Globalization.CultureInfo.InvariantCulture, null);
						}
						catch (System.Exception ex)
						{
							// A load or construction failure is reported with the class, the
							// control name, the message and any inner exception. It is handled
							// here, so it never reaches the outer catch.
							string message = StringTable.StringPool.GetString(1852396) + className + StringTable.StringPool.GetString(1849731) + controlName + StringTable.StringPool.GetString(1849750) + ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException : "");
							Dialogs.Stop(message);
							return null;
						}
						// A type that was not found still shows a dialog, but null is returned
						// through the same path as a created instance.
						if (instance == null)
						{
							string message = StringTable.StringPool.GetString(1852425) + className + StringTable.StringPool.GetString(1849731) + controlName + StringTable.StringPool.GetString(16911);
							Dialogs.Stop(message);
						}
						return instance;
					}
				}
				// Grid classes are matched last, after the external-assembly check.
				if (className == StringTable.StringPool.GetString(1849587))
					return new RennoRio.Forms.Sig.SigGrids.UserDefined();
				if (className == StringTable.StringPool.GetString(809784))
				{
					if (!RennoRio.Forms.Sig.SigGrids.Actions.HasSigAccess(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.Actions();
				}
				if (className == StringTable.StringPool.GetString(1852476))
					return new RennoRio.Forms.Sig.SigGrids.AnaLiens();
				if (className == StringTable.StringPool.GetString(1852553))
				{
					if (!RennoRio.Forms.Sig.SigGrids.ArtFou.IsFactoringModule())
						return null;
					return new RennoRio.Forms.Sig.SigGrids.ArtFou();
				}
				if (className == StringTable.StringPool.GetString(1852626))
				{
					if (!RennoRio.Forms.Sig.SigGrids.ArtLiens.IsPricingEnabled())
						return null;
					return new RennoRio.Forms.Sig.SigGrids.ArtLiens();
				}
				if (className == StringTable.StringPool.GetString(810007))
					return new RennoRio.Forms.Sig.SigGrids.ImmData();
				if (className == StringTable.StringPool.GetString(1852703))
				{
					if (!RennoRio.Forms.Sig.SigGrids.Balance.IsComptaEnabledFor(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.Balance();
				}
				if (className == StringTable.StringPool.GetString(1852778))
				{
					if (!RennoRio.Forms.Sig.SigGrids.Contacts.HasCustomField(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.Contacts();
				}
				if (className == StringTable.StringPool.GetString(1852855))
				{
					if (!RennoRio.Forms.Sig.SigGrids.History.IsVisibleFor(sigForm.Sig, true))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.History(true);
				}
				if (className == StringTable.StringPool.GetString(809859))
				{
					if (!RennoRio.Forms.Sig.SigGrids.History.IsVisibleFor(sigForm.Sig, false))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.History(false);
				}
				if (className == StringTable.StringPool.GetString(809934))
				{
					if (!RennoRio.Forms.Sig.SigGrids.Ledger.IsAccountingAllowed(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.Ledger();
				}
				if (className == StringTable.StringPool.GetString(1852922))
				{
					if (!RennoRio.Forms.Sig.SigGrids.Budget.CanUseBudgetPanel(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.Budget();
				}
				if (className == StringTable.StringPool.GetString(1852995))
				{
					if (!RennoRio.Forms.Sig.SigGrids.PriceDepotGrid.HasRequiredFields(sigForm.Sig))
						return null;
					// Both PriceDepotGrid cases build the same type with the same check. They
					// differ only in the Mode set before the grid is returned.
					RennoRio.Forms.Sig.SigGrids.PriceDepotGrid grid = new RennoRio.Forms.Sig.SigGrids.PriceDepotGrid();
					if (grid != null)
						grid.Mode = RennoRio.Forms.Sig.SigGrids.GridGamEnum.Prices;
					return grid;
				}
				if (className == StringTable.StringPool.GetString(1853074))
				{
					if (!RennoRio.Forms.Sig.SigGrids.PriceDepotGrid.HasRequiredFields(sigForm.Sig))
						return null;
					RennoRio.Forms.Sig.SigGrids.PriceDepotGrid grid = new RennoRio.Forms.Sig.SigGrids.PriceDepotGrid();
					if (grid != null)
						grid.Mode = RennoRio.Forms.Sig.SigGrids.GridGamEnum.Stock;
					return grid;
				}
				if (className == StringTable.StringPool.GetString(1853151))
				{
					if (!RennoRio.Forms.Sig.SigGrids.Lots.IsEnabledFor(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.Lots();
				}
				if (className == StringTable.StringPool.GetString(1853220))
				{
					if (!RennoRio.Forms.Sig.SigGrids.SerialNumbers.IsSigEnabled(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.SerialNumbers();
				}
				if (className == StringTable.StringPool.GetString(1853307))
					return new RennoRio.Forms.Sig.SigGrids.StockDispo();
				if (className == StringTable.StringPool.GetString(1853388))
					return new RennoRio.Forms.Sig.SigGrids.TactSig();
				if (className == StringTable.StringPool.GetString(1853463))
				{
					if (!RennoRio.Forms.Sig.SigGrids.TarCli.IsEditAllowed(sigForm.Sig))
						return null;
					return new RennoRio.Forms.Sig.SigGrids.TarCli();
				}
				if (className == StringTable.StringPool.GetString(1853536))
					return new RennoRio.Forms.Sig.SigGrids.TarPrest();
			}
			catch (System.Exception ex)
			{
				// Any exception thrown in the filters or constructors above ends here. It produces
				// the same message as an external-assembly failure and returns null.
				string message = StringTable.StringPool.GetString(1852396) + className + StringTable.StringPool.GetString(1849731) + controlName + StringTable.StringPool.GetString(1849750) + ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException : "");
				Dialogs.Stop(message);
				return null;
			}
			// This is reached only when no branch matched and no filter returned. The dialog names
			// the unknown class.
			Dialogs.Stop(StringTable.StringPool.GetString(1853613) + className);
			return null;
		}
	}
}
