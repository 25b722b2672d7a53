/*
 * Brings in the address named by ADR_VE when it differs from the address already held, and only
 * for documents of type 1. A sale works on the Client row and the footer field ADR, and a purchase
 * works on the Header row and FOU_ADR. The parameter cGERE_ADR_VE decides whether the user is
 * asked first. One row is then read by that code, merged into the source row and copied to the
 * footer. When a form is open, the new values are also shown in the text boxes bound to that
 * address.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.Forms.Billing;
using RennoRio.Interfaces;
using RennoRio.MovableControls;

#endregion

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        private void ApplyCodeLookups()
        {
            // Any other Type leaves the client, the supplier header and the footer untouched.
            if (Type == 1)
            {
                // si on a un client dont le nom diffère de l'adresse client, on met à jour l'adresse client
                if ((typeVa == Billing.TypeVAEnum.Sale) && (Client != null ) )
                {
                    // Both values go through ToString, so two DBNull columns compare as equal
                    // empty strings and no update is offered; for ADR_NOM "A" and ADR_VE "B" the
                    // update goes ahead.
                    if (Client["ADR_NOM"].ToString() != Client["ADR_VE"].ToString())
                    {
                        // With the parameter at cOui the user is asked, in the language given by
                        // Globals.Langue, with the ADR_VE code added to the question; with cNon
                        // nothing happens; any other value updates without asking.
                        if (Globals.ParamsMap[ Constants.cGERE_ADR_VE] == Constants.cOui ?
                            Dialogs.AnswerYesNo((_Divers.Iif_langue(Globals.Langue, "Voulez-vous mettre à jour l'adresse client avec le nom ",
                                "Do you want to update the client address with the name "
                                , "¿Desea actualizar la dirección del cliente con el nombre "))
                            + Client["ADR_VE"].ToString() + Constants.cInterrogation) : (Globals.ParamsMap[ Constants.cGERE_ADR_VE] != Constants.cNon))
                        {
                            // The address code is sent as a Char parameter to the cSEL_ADR_VE
                            // query.
                            DataSet ds=  Api.Zselect(Globals.RepDataValue, Constants.cSEL_ADR_VE,
                            new MercatorSqlParam("@ADR_VE", Client["ADR_VE"], SqlDbType.Char) );
                            // Only a single match is applied; no row or several rows leave
                            // everything as it was.
                            if( ( ds != null ) && ( ds.Tables[ 0 ].Rows.Count == 1 ) )
                            {
                                Api.TrimEndDataTable( ds.Tables[0] );
                                // The merge into Client comes before the footer and controls are
                                // set, and all three take ADR_NOM from the same fetched row.
                                Api.DataRowMerge(Client, ds.Tables[0].Rows[0]);
                                PIEDS["ADR"] = ds.Tables[0].Rows[0]["ADR_NOM"];
                                // billingForm can be null when no screen is attached, and the data
                                // is still updated in that case.
                                if (billingForm != null)
                                {
                                    List<Control> list = billingForm.FindMovableControlsBySource("CLI.ADR_VE");
                                    // Every control found for the source CLI.ADR_VE is treated as
                                    // a MovableTextBox.
                                    foreach (MovableTextBox movableTextBox in list)
                                    {
                                        // The box gets the address name, and its label shows
                                        // ADR_VE_LIB.
                                        movableTextBox.TextWhenEnter = ds.Tables[0].Rows[0]["ADR_NOM"].ToString();
                                        movableTextBox.labelTargetSig.Text = ds.Tables[0].Rows[0]["ADR_VE_LIB"].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                // si on a un fournisseur dont le nom diffère de l'adresse fournisseur, on met à jour l'adresse fournisseur
                if ((typeVa == Billing.TypeVAEnum.Purchase) && (Header != null))
                {
                    // The same flow runs for suppliers, but it writes to FOU_ADR in the footer and
                    // takes its label from ADR_VE_LIB.
                    if (Header["ADR_NOM"].ToString() != Header["ADR_VE"].ToString())
                    {
                        // The same three-way rule on cGERE_ADR_VE applies as for the client, with
                        // the supplier wording.
                        if (Globals.ParamsMap[ Constants.cGERE_ADR_VE] == Constants.cOui ?
                            Dialogs.AnswerYesNo((_Divers.Iif_langue(Globals.Langue, "Voulez-vous mettre à jour l'adresse du fournisseur avec le nom ",
                                "Do you want to update the supplier address with the name "
                                , "¿Desea actualizar la dirección del proveedor con el nombre "))
                            + Header["ADR_VE"].ToString() + Constants.cInterrogation) : (Globals.ParamsMap[ Constants.cGERE_ADR_VE] != Constants.cNon))
                        {
                            DataSet ds = Api.Zselect(Globals.RepDataValue, Constants.cSEL_ADR_VE,
                                new MercatorSqlParam("@ADR_VE", Header["ADR_VE"], SqlDbType.Char));
                            // Again, only exactly one returned row is applied.
                            if ((ds != null) && (ds.Tables[0].Rows.Count == 1))
                            {
                                Api.TrimEndDataTable( ds.Tables[0] );
                                Api.DataRowMerge(Header, ds.Tables[0].Rows[0]);
                                PIEDS["FOU_ADR"] = ds.Tables[0].Rows[0]["ADR_NOM"];
                                if (billingForm != null)
                                {
                                    // Supplier controls are found under the source FOU.ADR_VE
                                    // instead of CLI.ADR_VE.
                                    List<Control> list = billingForm.FindMovableControlsBySource("FOU.ADR_VE");
                                    foreach (MovableTextBox movableTextBox in list)
                                    {
                                        movableTextBox.TextWhenEnter = ds.Tables[0].Rows[0]["ADR_NOM"].ToString();
                                        movableTextBox.labelTargetSig.Text = ds.Tables[0].Rows[0]["ADR_VE_LIB"].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
