using System;
using System.Collections;
using System.IO;
using Common;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    public class LogTests
    {
        [Fact]
        public void ReadmeLogAppendsToTheFileOfItsTypeAndDay()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "Machine", DateTime.Now.ToString("yyyy-MM-dd") + "_scale.txt");
            if (File.Exists(file)) File.Delete(file);
            Log.GetIns().WriteReadmeLog(new ArrayList { "first" }, Log.LogType.Machine, "scale");
            Log.GetIns().WriteReadmeLog(new ArrayList { "second" }, Log.LogType.Machine, "scale");
            string text = File.ReadAllText(file);
            Assert.True(text.IndexOf("first") < text.IndexOf("second") && text.IndexOf("first") >= 0);
        }
    }
}
