// Stands in for ModbusTCP.DTC.FunctionHelper: number conversion of PLC replies.
using System;

namespace ModbusTCP.DTC
{
    public class FunctionHelper
    {
        private static readonly FunctionHelper ins = new FunctionHelper();

        public static FunctionHelper GetIns()
        {
            return ins;
        }

        /// <summary>
        /// Hex text to a number; with signed, four hex digits are a 16-bit two's complement value
        /// (e.g. "FFFB" gives -5) and eight digits a 32-bit one.
        /// </summary>
        public int Convert16To10(string hex, bool signed)
        {
            int value = Convert.ToInt32(hex, 16);
            if (signed && hex.Length == 4 && value > 0x7FFF) value -= 0x10000;
            return value;
        }
    }
}
