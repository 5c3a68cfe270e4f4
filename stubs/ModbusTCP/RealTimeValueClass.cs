// Stands in for ModbusTCP.DTC.RealTimeValueClass and IOModel: the four register tables served by mbtServer.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace ModbusTCP.DTC
{
    /// <summary>
    /// The coil, input-status, holding-register and input-register tables, read once from
    /// ModbusRegisters.csv in the program folder (one row per point: FunctionCode,IOAddress,Title).
    /// </summary>
    public static class RealTimeValueClass
    {
        public static readonly BindingList<IOModel> blCoilStatus = Load("01");

        public static readonly BindingList<IOModel> blInputStatus = Load("02");

        public static readonly BindingList<IOModel> blHoldingReg = Load("03");

        public static readonly BindingList<IOModel> blInputReg = Load("04");

        private static BindingList<IOModel> Load(string functionCode)
        {
            return new BindingList<IOModel>(File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModbusRegisters.csv"))
                .Skip(1).Select(o => o.Split(',')).Where(o => o[0] == functionCode)
                .Select(o => new IOModel { IOAddress = o[1], Title = o[2] }).ToList());
        }
    }

    /// <summary>
    /// One point of a table. Its value is kept as the 16-bit registers it takes from IOAddress on:
    /// one for a bit, an Int16 or two characters, two (high word first) for a float or an Int32.
    /// </summary>
    public class IOModel
    {
        public string IOAddress { get; set; }

        public string Title { get; set; }

        private ushort[] words = new ushort[1];

        public ushort[] Words
        {
            get { return words; }
        }

        public bool BitValue
        {
            set { words = new ushort[] { (ushort)(value ? 1 : 0) }; }
        }

        public short Int16Value
        {
            set { words = new ushort[] { (ushort)value }; }
        }

        public int IntValue
        {
            set { words = new ushort[] { (ushort)(value >> 16), (ushort)value }; }
        }

        public float FloatValue
        {
            set { IntValue = BitConverter.ToInt32(BitConverter.GetBytes(value), 0); }
        }

        /// <summary>
        /// Up to two characters, the first in the high byte.
        /// </summary>
        public string StringValue
        {
            set { words = new ushort[] { (ushort)((value.Length > 0 ? value[0] << 8 : 0) | (value.Length > 1 ? (value[1] & 0xFF) : 0)) }; }
        }
    }
}
