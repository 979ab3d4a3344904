using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
namespace ThermoFAST.Tests
{
    public class ZzDebugH9
    {
        private readonly ITestOutputHelper o;
        public ZzDebugH9(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Dbg()
        {
            var tf = SessionTests.NewCalculatorWith("Methane", "n-Hexadecane");
            var t = tf.TuningCalculator;
            t.Component1 = tf.UserMixture.Items[0].FluidComponent;
            t.Component2 = tf.UserMixture.Items[1].FluidComponent;
            foreach (var k in new[] { -0.5, -0.1, 0.0, 0.1, 0.2, 0.5 })
                o.WriteLine($"{k}: T={t.SfeCalculatedTemperature(k, 6, 0.2, 0.8, 288)} S={t.SfeCalculatedSolubility(k, 6, 288, 0.2, 0.8)}");
            o.WriteLine(string.Join(";", tf.Messages.Select(m => m.GetType().Name)));
            o.WriteLine($"kij={t.CurrentSfeBip}");
            Assert.True(false);
        }
    }
}
