// Stands in for the device link library NetModule: its conversion helper for received bytes.
using System;
using System.Text;

namespace NetModule.Operation.Common
{
    /// <summary>
    /// 数据转换
    /// </summary>
    public class FunctionHelper
    {
        private static readonly FunctionHelper ins = new FunctionHelper();

        public static FunctionHelper GetIns()
        {
            return ins;
        }

        /// <summary>
        /// 字节转十六进制字符串
        /// </summary>
        public string byteToHexString(byte[] bytes, int length)
        {
            return BitConverter.ToString(bytes, 0, length).Replace("-", "");
        }

        /// <summary>
        /// 十六进制字符串转 ASCII 文本
        /// </summary>
        public string ConvertASCIIToString(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return Encoding.ASCII.GetString(bytes);
        }
    }
}
