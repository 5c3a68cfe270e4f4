using System.Collections.Generic;
using MQTTJsonFormat.SWS;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using ScreenMonitor.MModule.cControl;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    /// <summary>
    /// Slips of the first commit that sit on headless code: a change notice under the right name
    /// and Dispose clearing every field so an instance can be refilled.
    /// </summary>
    public class SlipTests
    {
        [Fact]
        public void PLCBucketNoRaisesItsOwnName()
        {
            BucketNotify bucket = new BucketNotify();
            List<string> names = new List<string>();
            bucket.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            bucket.PLCBucketNo = 7;

            Assert.Equal(new[] { "PLCBucketNo" }, names);
        }

        [Fact]
        public void SSWorkOrderDisposeClearsSort()
        {
            SSWorkOrder order = new SSWorkOrder { WorkOrderNo = "WO1", Sort = 3, State = 1 };

            order.Dispose();

            Assert.Equal("", order.WorkOrderNo);
            Assert.Equal(0, order.Sort);
        }

        [Fact]
        public void MixerWorkOrderDisposeClearsFormulaName()
        {
            MixerWorkOrderNotify order = new MixerWorkOrderNotify { WorkOrderNo = "WO1", FormulaName = "F1" };

            order.Dispose();

            Assert.Equal("", order.WorkOrderNo);
            Assert.Equal("", order.FormulaName);
        }
    }
}
