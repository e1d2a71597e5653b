namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Values accepted by the device links.
    /// </summary>
    public static class Parameters {
        /// <summary>
        /// Baud rates accepted by SerialLink: the default 9600 and the upgrade rate 115200.
        /// </summary>
        public static readonly int[] baudrates = { 9600, 115200 };
    }
}
