namespace VALRIDORPartnerConnect.Model
{
    /// <summary>
    /// A booking stored for a broker, keyed by EmplID and EmplContID.
    /// </summary>
    public class mBrokerBooking
    {
        public string EmplID { get; set; }
        public string EmplContID { get; set; }
        public string BookingNo { get; set; }
        public string CustomerName { get; set; }
        public string Project { get; set; }
        public string Unit { get; set; }
        public string BookingDate { get; set; }
    }
}
