/*
 * Builds a billing engine through a static factory that falls back to a plain engine carrying a
 * stop message when the global version or option checks fail.
 */
namespace RennoRio.Engine.Gescom
{
	using MercatorController;
	using Globals = RennoRio.Globals;
	using RennoRio;
	using RennoRio.Engine;
	using RennoRio.Interfaces;
	using System;

	public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
	{
		public static BillingEngine InitNew(Billing.TypeVAEnum typeVA, int type, string journal)
		{
			if (Globals.VersionNumber < 0x334)
			{
				BillingEngine engine = new BillingEngine(typeVA, false, ContextEnum.Other);
				engine.SetStopMessage("");
				return engine;
			}
			// Reached only when the version check passes; type and journal are used only by
			// CreateEngine below.
			if (!Globals.OptionsValue.Contains("<BETACODE>"))
			{
				BillingEngine engine2 = new BillingEngine(typeVA, false, ContextEnum.Other);
				engine2.SetStopMessage("?");
				return engine2;
			}
			return CreateEngine(typeVA, type, journal, ContextEnum.Other);
		}
	}
}
