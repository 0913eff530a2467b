namespace DraveLio.Common.DataContracts.MobileOnly
{
    /// <summary>
    /// One location fix from the device.
    /// </summary>
    public class Coords
    {
        public double Lattitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public long UTCOfFix { get; set; }
    }
}
