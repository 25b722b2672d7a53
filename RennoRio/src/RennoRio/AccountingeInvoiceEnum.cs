/*
 * Declares a two-valued enum, V and A, in the RennoRio namespace.
 */
using MercatorApi;
using PelnoVik;
#pragma warning disable CS0105 // The using directive for 'System.Linq' appeared previously in this namespace
#pragma warning restore CS0105 // The using directive for 'System.Linq' appeared previously in this namespace
using System.Windows;

namespace RennoRio
{
    public enum AccountingeInvoiceEnum
    {
        V, A
    }
}
