/*
 * Plain data holder for one OPC item: its names, client and server handles, decimal digits, type,
 * byte size and value.
 */
using System;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
	public class SystemConfig
	{
		public string ItemName { get; set; }

		public int ServerHandle { get; set; }

		public int ClientHandle { get; set; }

		public string ShowMassage { get; set; }

		public int DecimalDigit { get; set; }

		public object Value { get; set; }

		public string Type { get; set; }

		public int Byte { get; set; }
	}
}
