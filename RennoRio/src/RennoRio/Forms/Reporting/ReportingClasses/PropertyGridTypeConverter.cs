/*
 * Converts an integer status value of a ReportingExposer to a localized status label and back, for
 * a property grid drop-down. Converters that build their list once keep it for their lifetime;
 * here every call rebuilds it through _setStandardValues instead. The labels therefore follow the
 * V8 flag of the object being edited and the current Globals.Langue. ConvertFrom returns a label's
 * position, ConvertTo returns the label at a position, and GetStandardValues offers the whole list
 * as the only allowed choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using RennoRio;
namespace RennoRio.Forms.Reporting.ReportingClasses
{
    public class PropertyGridTypeConverter : Int32Converter
    {

        public PropertyGridTypeConverter()
        {
            
        }



        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value)
        {

            // Text that is not found gives -1, and the empty entry gives 0.
            ArrayList standardValues = _setStandardValues(context);

            if (value is string)
            {
                return standardValues.IndexOf((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, Type destType)
        {
            ArrayList standardValues = _setStandardValues(context);

            if (destType == typeof(string))
            {
                if (value is int)
                {
                    // Positions outside 0 to Count-1 go to the base Int32Converter, which formats
                    // the number itself.
                    int index = (int)value;
                    if (index >= 0)
                    {
                        if (index < standardValues.Count)
                        {
                            return standardValues[index];
                        }
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList standardValues = _setStandardValues(context);            

            return new StandardValuesCollection(standardValues);
        }

       
        /// <summary>
        /// Builds a fresh list each time: an empty entry at position 0, then one status set. The
        /// set is chosen by the V8 flag of context.Instance and by Globals.Langue being E, I, S or
        /// any other value. A null context or a null instance counts as V8. The same integer can
        /// therefore name different statuses: with V8 and the last fallback set, 2 is "Accepté",
        /// while without V8 it is "En attente d'étude".
        /// </summary>
        private ArrayList _setStandardValues(ITypeDescriptorContext context)
        {
            bool _isV8 = true;
            if ((context != null))
            {
                if (context.Instance != null)
                {
                    // The cast assumes the edited object is a ReportingExposer; any other type
                    // throws InvalidCastException.
                    ReportingExposer laFeuille = (ReportingExposer)context.Instance;
                    _isV8 = laFeuille.V8;
                }
            }

            string _standardValue;
            if (!_isV8)
            {
                if (Globals.Langue == MercatorApi.ApiLangues.E)
                    _standardValue = "En attente de validation|En-attente d'étude|En cours d'étude|A planifier|Planifié|A faire|En cours|Interrompu|En attente des travaux|Terminé|Programmé pour facturation|Facturé|Reporté|Annulé";
                else
                    if (Globals.Langue == MercatorApi.ApiLangues.I)
                        _standardValue = "Accettata|In uno studio|Attendere|Programmato|Fatto|Programmato per la fattura|Fatturato";
                    else
                        if (Globals.Langue == MercatorApi.ApiLangues.S)
                            _standardValue = "Aceptada|A estudiar|Provisto de un estudio|En espera|Programado|En carga de un trabajo|Ejecutado|Transcrito en factura|Facturado";
                        else
                            _standardValue = "Accepté|En attente d'étude|En cours d'étude|En attente|Planifié|En charge de travaux|Exécuté|Programmé pour facturation|Facturé";
            }
            else
            {
                if (Globals.Langue == MercatorApi.ApiLangues.E)
                    _standardValue = "Cancelled|Accepted|Not Accepted|Estimate in progress|In Planning|Planned|In Progess|Suspended|Waiting for stock|Done|Programmed for Billing|Billed|Postponed|Being Validated|Waiting Equipment";
                else
                    if (Globals.Langue == MercatorApi.ApiLangues.I)
                        _standardValue = "Annullata|In uno studio|Attendere|Programmato|Fatto|Programmato per la fattura|Fatturato";
                    else
                        if (Globals.Langue == MercatorApi.ApiLangues.S)
                            _standardValue = "Suprimido|Aceptada|No Aceptada|En estimación|En programación|Programado|En carga de un trabajo|Suspendido|Esperando existencias|Ejecutado|Programado para Facturación|Facturado|Aplazado|En biligación|En espera Material";
                        else
                            _standardValue = "Annulé|Accepté|Non Accepté|En cours d'étude|En programmation|Planifié|En cours|Interrompu|En attente de stock|Exécuté|Programmé pour facturation|Facturé|Reporté|En validation|En attente de Matériel";
            }


            ArrayList _standardValues = new ArrayList();
            int index = _standardValues.Add("");
            _standardValues.AddRange(_standardValue.Split('|'));

            return _standardValues;
        }
        

    }
}
