namespace VALRIDORPartnerConnect.Model
{
    /// <summary>
    /// An enquiry stored for a broker, keyed by EmplID and EmplContID.
    /// </summary>
    public class mBrokerEnquiry
    {
        public string EmplID { get; set; }
        public string EmplContID { get; set; }
        public string EnquiryNo { get; set; }
        public string CustomerName { get; set; }
        public string Project { get; set; }
        public string EnquiryDate { get; set; }
    }
}
