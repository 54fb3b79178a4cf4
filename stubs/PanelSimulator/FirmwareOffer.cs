// Stand-in for the alarm panel (see Program.cs): whether the update server's offer to the ANM 24 NET is obligatory
// (0x00F8 [9]), which makes the app's Menu offer the update at login. Console: "obligatory 1" (0 to withdraw).
using System;

namespace PanelSimulator
{
	public partial class PanelState
	{
		public byte OfferObligatory;
	}

	public static partial class PanelConsole
	{
		public static void Obligatory(PanelState state, string[] args)
		{
			state.OfferObligatory = byte.Parse(args.Length > 0 ? args[0] : "1");
			Console.WriteLine("offer obligatory: {0}", state.OfferObligatory);
		}
	}
}
