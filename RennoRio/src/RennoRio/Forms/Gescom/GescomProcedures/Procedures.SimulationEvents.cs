/*
 * Declares what a simulation-done notification carries. SimulationDoneEventArgs bundles the
 * choices from the delivery dialog, the simulation DataSet and a name-to-value dictionary of
 * report parameters, and exposes them through getter-only properties. It also has one writable
 * flag, CancelPrint. SimulationDoneEventHandler is the delegate that takes these arguments. Two
 * small enums tell sales apart from purchases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;


using RennoRio.Forms;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Gescom.GescomDialogs;


using RennoRio.Sig;
using RennoRio.Forms.Sig;

namespace RennoRio.Forms.Gescom.GescomProcedures
    {
    public static partial class Procedures
        {
        public class SimulationDoneEventArgs : EventArgs
            {
            /// <summary>
            /// This field is public and writable, unlike the other members, so a handler can set it
            /// after it receives the arguments.
            /// </summary>
            public bool CancelPrint;
            private GescomAskOrdersDelivery.GescomAskOrdersDeliveryRet deliveryChoices;
            private DataSet simulationData;
            private Dictionary<string, object> reportParams;

            /// <summary>
            /// The three references are stored exactly as passed, with no checks. A null argument
            /// comes back as null from its property.
            /// </summary>
            public SimulationDoneEventArgs(GescomAskOrdersDelivery.GescomAskOrdersDeliveryRet askRet, DataSet ds_simul, Dictionary<string, object> dicoParamsSimul)
                {
                deliveryChoices = askRet;
                simulationData = ds_simul;
                reportParams = dicoParamsSimul;
                }

            public GescomAskOrdersDelivery.GescomAskOrdersDeliveryRet DialogChoices
                {
                get { return deliveryChoices; }
                }

            public DataSet DsForReport
                {
                get { return simulationData; }
                }

            public Dictionary<string, object> ParamsForReport
                {
                get { return reportParams; }
                }
            }

        public enum DeletedDocumentsTypeVA
            { Sales, Purchases }
        public enum DailyOperationsTypeVA
            { Sales, Purchases }

        public delegate void SimulationDoneEventHandler(SimulationDoneEventArgs e);
        }
    }
