/*
 * Builds a payment-entry control with nine rows, each made of an agent combo, a discount combo and
 * a price input bound to numbered "comptepub" sources. It then lays everything out for the font
 * passed in. Widths and gaps drawn at 8.25pt are multiplied by font.Size / 8.25 for any other
 * size, and a null font keeps the designer fonts and sizes. HasPayTermColumns chooses between two
 * layouts: one shows the discount column and remark box, the other shows the read-only total and
 * bottom line instead. The count input is shown only when PIEDS has a "supp" column and the
 * "utilisateurs.fidelite" parameter exists and is not "non".
 */
namespace RennoRio.Forms.Billing.BillingObjects
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using static System.Math;
    using System.Windows.Forms;
    using DevComponents.Editors;
    using MercatorHtml;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.MovableControls.Interfaces;

    [ToolboxItem(false)]
    public partial class PaymentsClassic : Payments, IControlWithFocusForEnterStop
    {
        private bool isInitialized;
        private IContainer components;

        public PaymentsClassic(Font font)
        {
            // Init gets the same font and runs before the designer controls are created.
            Init(font);

            InitializeComponent();

            // These three designer widths are the template for every row's columns. For example, a
            // 120px label at 11pt becomes Truncate(120 * 11 / 8.25) = 160.
            int labelWidth = firstPaymentLabel.Width;
            int comboWidth = ninthCombo.Width;
            int inputWidth = amountDueInput.Width;
            if (font != null)
            {
                if (font.Size != 8.25)
                {
                    labelWidth = (int)Truncate(firstPaymentLabel.Width * font.Size / 8.25);
                    comboWidth = (int)Truncate(ninthCombo.Width * font.Size / 8.25);
                    inputWidth = (int)Truncate(amountDueInput.Width * font.Size / 8.25);
                }
            }

            for (int i = 1; i <= 9; i++)
            {
                // Row controls are found by name with suffix 1 to 9. A missing name gives null, so
                // the next property set fails, and a control of another type fails the cast.
                BindableComboBox agentCombo = (BindableComboBox)inputsPanel.Controls["comboBoxAgent" + i.ToString()];
                agentCombo.Source = "comptepub.nom" + i.ToString();
                agentCombo.AutoComplete = false;

                BindableComboBox discountCombo = (BindableComboBox)inputsPanel.Controls["comboBoxRemiseOrRistor" + i.ToString()];
                discountCombo.AutoComplete = false;

                BindableDoubleInput priceInput = (BindableDoubleInput)inputsPanel.Controls["bindableDoubleInputPrixPublic" + i.ToString()];

                // Without pay-term columns the discount combo is hidden and the price input moves
                // left to sit 19px after the agent combo.
                if (HasPayTermColumns)
                {
                    discountCombo.Source = "comptepub.typeremi" + i.ToString();
                }
                else
                {
                    discountCombo.Visible = false;
                    priceInput.Left = agentCombo.Left + agentCombo.Width + 19;
                }


                priceInput.Source = "comptepub.pu" + i.ToString();
                int yDistanceTemp = 6;

                if (font != null)
                {
                    // Resizing the agent and discount combos shifts the columns, so their Left
                    // values are rebuilt with the same 19px gap. The 6px row gap scales too: at
                    // 11pt it becomes Truncate(6 * 11 / 8.25) = 8.
                    if (font.Size != 8.25)
                    {
                        agentCombo.Width = labelWidth;
                        discountCombo.Width = comboWidth;
                        priceInput.Width = inputWidth;

                        if (!HasPayTermColumns)
                        {
                            priceInput.Left = agentCombo.Left + agentCombo.Width + 19;
                            discountCombo.Visible = false;
                        }
                        else
                        {
                            discountCombo.Left = agentCombo.Left + agentCombo.Width + 19;
                            priceInput.Left = discountCombo.Left + discountCombo.Width + 19;
                        }
                        yDistanceTemp = (int)Truncate(6 * font.Size / 8.25);
                    }
                }

                if (font != null)
                {
                    agentCombo.Font = font;
                    discountCombo.Font = font;
                    priceInput.Font = font;
                }

                // Row 1 keeps its designer position. Row i is placed (i - 1) steps below the first
                // label and amount-due input, and one step is the price input's height (read after
                // its font is set) plus the gap. With height 20 and gap 6, row 3 sits 52px lower.
                if (i > 1)
                {
                    agentCombo.Top = firstPaymentLabel.Top + ((i - 1) * (priceInput.Height + yDistanceTemp));
                    discountCombo.Top = agentCombo.Top;
                    priceInput.Top = amountDueInput.Top + ((i - 1) * (priceInput.Height + yDistanceTemp));
                }
            }

            // The read-only total goes 23px under firstAmountInput in the price column, and the
            // bottom line goes 12px above it.
            firstReadOnlyInput.Top = firstAmountInput.Top + firstAmountInput.Height + 23;
            firstReadOnlyInput.Left = amountDueInput.Left;
            firstReadOnlyInput.Width = amountDueInput.Width;
            bottomLine.Top = firstReadOnlyInput.Top - 12;
            bottomLine.Left = amountDueInput.Left;
            bottomLine.Width = amountDueInput.Width;

            if (font != null)
            {
                // Sizes are read before the fonts change and written back afterwards, scaled when
                // the size is not 8.25.
                Size oldSize1 = noteLabel.Size;
                Size oldSize2 = amountLabel.Size;
                Size oldSize3 = countInput.Size;

                captionLabel.Font = font;
                totalLabel.Font = font;
                dueLabel.Font = font;
                noteLabel.Font = font;
                amountLabel.Font = font;
                if (font.Size != 8.25)
                {
                    oldSize1 = new Size((int)Truncate(oldSize1.Width * font.Size / 8.25), (int)Truncate(oldSize1.Height * font.Size / 8.25));
                    oldSize2 = new Size((int)Truncate(oldSize2.Width * font.Size / 8.25), (int)Truncate(oldSize2.Height * font.Size / 8.25));

                    // The read-only font is the base size times 12/8 in bold, so 11pt gives
                    // 16.5pt. At 8.25 a fixed 12pt is used instead.
                    firstReadOnlyInput.Font = new Font(font.FontFamily, (float)(font.Size * 12f / 8), FontStyle.Bold);
                    firstReadOnlyInput.Size = amountDueInput.Size;
                    firstReadOnlyInput.Left = amountDueInput.Left;
                }
                else
                {
                    firstReadOnlyInput.Font = new Font(font.FontFamily, (float)12, FontStyle.Bold);
                }

                // The total, due and note labels all get the size taken from noteLabel; only
                // amountLabel keeps its own.
                totalLabel.Size = oldSize1;
                dueLabel.Size = oldSize1;
                noteLabel.Size = oldSize1;
                amountLabel.Size = oldSize2;

                // The change and cash-register inputs copy the read-only input's font and width,
                // so they must come after it is set.
                changeInput.Font = firstReadOnlyInput.Font;
                changeInput.Width = firstReadOnlyInput.Width;

                cashRegisterInput.Font = firstReadOnlyInput.Font;
                cashRegisterInput.Width = firstReadOnlyInput.Width;

                paidAmountInput.Font = font;
                countInput.Font = font;
                countLabel.Font = font;

                // For a non-default size the footer column is restacked top to bottom. Each Top is
                // derived from the control above it, so the order of these lines matters.
                if (font.Size != 8.25)
                {
                    paidAmountInput.Width = amountDueInput.Width;
                    paidAmountInput.Left = totalLabel.Left + totalLabel.Width + 6;

                    changeInput.Left = paidAmountInput.Left;
                    cashRegisterInput.Left = paidAmountInput.Left;

                    footerSeparator.Left = paidAmountInput.Left;
                    footerSeparator.Width = paidAmountInput.Width;

                    sideLine.Top = paidAmountInput.Top + paidAmountInput.Height + 11;
                    dueLabel.Top = sideLine.Top + 25;
                    changeInput.Top = sideLine.Top + 23;
                    noteLabel.Top = dueLabel.Top + dueLabel.Height + 9;
                    cashRegisterInput.Top = noteLabel.Top - 2;
                    footerSeparator.Top = cashRegisterInput.Top + cashRegisterInput.Height + 12;
                    // The amount box width is scaled before its font grows to 18/8 of the base
                    // size. The remark box then takes the same font and width.
                    int widthTemp = (int)Truncate(amountTextBox.Width * font.Size / 8.25);
                    amountTextBox.Font = new Font(font.FontFamily, (float)(font.Size * 18f / 8), FontStyle.Bold);
                    amountTextBox.Width = widthTemp;
                    remarkTextBox.Font = amountTextBox.Font;
                    remarkTextBox.Width = widthTemp;
                    amountLabel.Top = footerSeparator.Top + 27;
                    amountTextBox.Top = footerSeparator.Top + 18;
                    // The amount box is right-aligned with the cash-register input.
                    amountTextBox.Left = cashRegisterInput.Left + cashRegisterInput.Width - amountTextBox.Width;
                    remarkTextBox.Top = amountTextBox.Top + amountTextBox.Height + 12;
                    remarkTextBox.Left = amountTextBox.Left;

                    countLabel.Top = bottomLine.Top;
                    countInput.Width = (int)Truncate(oldSize3.Width * font.Size / 8.25);

                }
                else
                {
                    amountTextBox.Font = new Font(font.FontFamily, (float)18, FontStyle.Bold);
                    remarkTextBox.Font = amountTextBox.Font;
                }
            }

            // The panel width is the column widths plus gaps: 50 for two columns, and 69 with the
            // discount column, which adds one more 19px gap.
            if (!HasPayTermColumns)
            {
                inputsPanel.Width = firstPaymentLabel.Width + amountDueInput.Width + 50;

                remarkTextBox.Visible = false;
            }
            else
            {
                inputsPanel.Width = firstPaymentLabel.Width + ninthCombo.Width + amountDueInput.Width + 69;

                bottomLine.Visible = false;
                firstReadOnlyInput.Visible = false;
            }

            // The count input and its label are hidden unless the "supp" column exists and the
            // fidelity parameter is present and not "non".
            if (!Engine.PIEDS.Table.Columns.Contains("supp")
                || (!Globals.ParamsMap.ContainsKey("utilisateurs.fidelite") || Globals.ParamsMap["utilisateurs.fidelite"] == "non"))
            {
                countInput.Visible = false;
                countLabel.Visible = false;
            }
            else
            {
                // The count steps by 1 from 0. It is read-only when this control or Engine is
                // read-only, and its up/down arrows are hidden in that case.
                countInput.Increment = 1;
                countInput.MinValue = 0;
                countInput.IsInputReadOnly = ReadOnly || Engine.ReadOnly;
                countInput.ShowUpDown = !countInput.IsInputReadOnly;
            }
        }


        /// <summary>
        /// Exposes inputsPanel, which holds the nine payment rows.
        /// </summary>
        public System.Windows.Forms.Panel PanelLeft
        {
            get
            {
                return inputsPanel;
            }
        }

        /// <summary>
        /// Exposes footerPanel.
        /// </summary>
        public System.Windows.Forms.Panel PanelRight
        {
            get
            {
                return footerPanel;
            }
        }
    }
}
