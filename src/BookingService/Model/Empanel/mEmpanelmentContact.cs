/*
 * Holds one broker contact's details as plain string properties, with no logic of its own. Every
 * field is a string, including the dates, flags and password, so callers read and compare raw
 * text. The data tests expect a column that was never set to come back as an empty string rather
 * than null.
 */
namespace VALRIDORPartnerConnect.Model.Empanel
{
    /// <summary>
    /// A broker contact as usp_EmpanelmentContact stores it.
    /// </summary>
    public class mEmpanelmentContact
    {
        /// <summary>
        /// The data tests look a contact up by this key.
        /// </summary>
        public string EmplContID { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The refresh test expects a contact whose Pan_No is empty to be skipped when bookings are
        /// fetched, so its old bookings stay in place.
        /// </summary>
        public string Pan_No { get; set; }
        public string Service_Tax_No { get; set; }
        public string TIN_No { get; set; }
        public string Company_Name { get; set; }
        public string Enterprise_Membership_ID { get; set; }
        public string Region { get; set; }
        public string BrokerID { get; set; }
        public string SAP_Vendor_Code { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string createddate { get; set; }
        public string Request_Pwd { get; set; }
        public string Deviceid { get; set; }
        public string platform { get; set; }
        public string mailsend { get; set; }
        public string pwdsend { get; set; }
        public string ProfilePic { get; set; }
        public string BrokerAccountID { get; set; }
        public string BrokerContactID { get; set; }
        public string Status { get; set; }
        public string PanCerti { get; set; }
        /// <summary>
        /// The refresh test expects fetched bookings for this contact to be stored with this value
        /// as their EmplID.
        /// </summary>
        public string EmpanelmentID { get; set; }
        /// <summary>
        /// The billing, registered and communication addresses are each held as five separate
        /// strings: city, zip, street, state and country.
        /// </summary>
        public string Billing_City { get; set; }
        public string Billing_Zip { get; set; }
        public string Billing_Street { get; set; }
        public string Billing_State { get; set; }
        public string Billing_Country { get; set; }
        public string Registered_City { get; set; }
        public string Registered_Zip { get; set; }
        public string Registered_Street { get; set; }
        public string Registered_State { get; set; }
        public string Registered_Country { get; set; }
        public string Communication_City { get; set; }
        public string Communication_Zip { get; set; }
        public string Communication_Street { get; set; }
        public string Communication_State { get; set; }
        public string Communication_Country { get; set; }
        public string LPIN { get; set; }
    }
}
