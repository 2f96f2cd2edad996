/*
 * Holds one adapter type, an operation message and its parameters.
 */
using ElteRio;
namespace DorriVik.BravaTor
{
	public class KnOperRecord
	{
		public ElteRio.KnAdapter adapter;
		public KnOperMessage operMessage;
		public object[] allParams;
	}
}
