/*
 * Sends a broker's booking or enquiry, with a flag, to usp_BrokerBooking or usp_BrokerEnquiry and
 * returns the result tables the procedure gives. Each method builds a fresh DataAccess and passes
 * it the procedure name, then one group per parameter of name, SQL type, value and direction. The
 * command comes back through the ref argument. The flag's meaning is left entirely to the stored
 * procedure.
 */
using System.Data;
using System.Data.Common;
using VALRIDORPartnerConnect.Model;

namespace VALRIDORPartnerConnect.DAL.Empanel
{
    /// <summary>
    /// Flag "B" inserts the row; flag "A" deletes the rows of its EmplID and EmplContID.
    /// </summary>
    public class BrokerSFDCDataDAL
    {
        public DataSet BrokerBookingData(mBrokerBooking obj, string flag)
        {
            DbCommand dbCommand = null;
            BookingService.DataAccess dataAccess = new BookingService.DataAccess();
            // Every parameter goes as VarChar, BookingDate included, so the date is sent as
            // whatever string the model holds; null fields go through unchanged to DataAccess.
            return dataAccess.GetDataSet("usp_BrokerBooking", ref dbCommand,
                "@EmplID", SqlDbType.VarChar, obj.EmplID, ParameterDirection.Input,
                "@EmplContID", SqlDbType.VarChar, obj.EmplContID, ParameterDirection.Input,
                "@BookingNo", SqlDbType.VarChar, obj.BookingNo, ParameterDirection.Input,
                "@CustomerName", SqlDbType.VarChar, obj.CustomerName, ParameterDirection.Input,
                "@Project", SqlDbType.VarChar, obj.Project, ParameterDirection.Input,
                "@Unit", SqlDbType.VarChar, obj.Unit, ParameterDirection.Input,
                "@BookingDate", SqlDbType.VarChar, obj.BookingDate, ParameterDirection.Input,
                "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input);
        }

        /// <summary>
        /// Same call shape as BrokerBookingData, but with an enquiry number and date and no unit.
        /// </summary>
        public DataSet BrokerEnquiryData(mBrokerEnquiry obj, string flag)
        {
            DbCommand dbCommand = null;
            BookingService.DataAccess dataAccess = new BookingService.DataAccess();
            return dataAccess.GetDataSet("usp_BrokerEnquiry", ref dbCommand,
                "@EmplID", SqlDbType.VarChar, obj.EmplID, ParameterDirection.Input,
                "@EmplContID", SqlDbType.VarChar, obj.EmplContID, ParameterDirection.Input,
                "@EnquiryNo", SqlDbType.VarChar, obj.EnquiryNo, ParameterDirection.Input,
                "@CustomerName", SqlDbType.VarChar, obj.CustomerName, ParameterDirection.Input,
                "@Project", SqlDbType.VarChar, obj.Project, ParameterDirection.Input,
                "@EnquiryDate", SqlDbType.VarChar, obj.EnquiryDate, ParameterDirection.Input,
                "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input);
        }
    }
}
