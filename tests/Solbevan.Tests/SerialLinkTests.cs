/*
 * Checks that LinkFactory.CreateLink refuses the port names COM0, COM257 and lowercase com1, and
 * 19200 baud on COM1, each with a LinkException carrying the matching Messages text.
 */
using Solbevan.Util.DeviceLink;
using Xunit;

namespace Solbevan.Tests {
    public class SerialLinkTests {
        [Theory]
        [InlineData("COM0", 9600, Messages.InvalidPortName)]
        [InlineData("COM257", 9600, Messages.InvalidPortName)]
        [InlineData("com1", 9600, Messages.InvalidPortName)]
        [InlineData("COM1", 19200, Messages.InvalidBaudRate)]
        public void SettingsOutsideTheRulesAreRefused(string portName, int baudRate, string message) {
            SerialPortParameters p = new SerialPortParameters();
            p.PortName = portName;
            p.BaudRate = baudRate;
            Assert.Equal(message, Assert.Throws<LinkException>(() => LinkFactory.CreateLink(p)).Message);
        }
    }
}
