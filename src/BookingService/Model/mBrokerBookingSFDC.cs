/*
 * Maps one booking from the web service's JSON field names onto an mBrokerBooking. ToBrokerBooking
 * copies five values across but leaves EmplID and EmplContID null, so the caller must set them
 * before storing.
 */
namespace VALRIDORPartnerConnect.Model
{
    /// <summary>
    /// One booking as the booking web service sends it in JSON.
    /// </summary>
    public class mBrokerBookingSFDC
    {
        public string Name { get; set; }
        public string Customer_Name__c { get; set; }
        public string Project__c { get; set; }
        public string Unit__c { get; set; }
        public string Booking_Date__c { get; set; }

        public mBrokerBooking ToBrokerBooking()
        {
            mBrokerBooking booking = new mBrokerBooking();
            booking.BookingNo = Name;
            booking.CustomerName = Customer_Name__c;
            booking.Project = Project__c;
            booking.Unit = Unit__c;
            booking.BookingDate = Booking_Date__c;
            return booking;
        }
    }
}
