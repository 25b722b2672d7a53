/*
 * External accounting choice; none is listed first, so it is the default value.
 */
namespace RennoRio.Forms.Param.ParamClasses {
	internal enum OtherParamsDescriptorExternalAccounting { none, ExternalAccounting, ExternalAccountingMulti}
}
