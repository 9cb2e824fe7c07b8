/*
 * Checks against the shared database that Program reads a stored contact, adds and deletes broker
 * bookings and enquiries, and that DataAccess.GetDataSet reads its arguments in groups of four.
 * Each test first deletes the rows under its own T- keys, so a rerun starts from a known state. It
 * then writes through Program and reads the rows back with Db's raw SQL.
 */
using System.Data;
using System.Data.Common;
using BookingService;
using VALRIDORPartnerConnect.Model;
using Xunit;

namespace BookingConsole.Tests
{
    public class DataTests
    {
        [Fact]
        public void GetEmpanelmentContactDetails_ReadsTheStoredContact_OrGivesNull()
        {
            // Both keys are cleared, so the insert cannot hit a duplicate and T-NONE is sure to be
            // missing.
            Db.Query("DELETE FROM EmpanelmentContact WHERE EmplContID IN (@p0, @p1)", "T-C1", "T-NONE");
            Db.Query("INSERT INTO EmpanelmentContact (EmplContID, Name, Pan_No, EmpanelmentID, Communication_Country) VALUES (@p0, @p1, @p2, @p3, @p4)",
                "T-C1", "Asha Rao", "ABCDE1234F", "EMP-1", "India");

            var contact = Program.GetEmpanelmentContactDetails("T-C1");

            Assert.Equal("T-C1", contact.EmplContID);
            Assert.Equal("Asha Rao", contact.Name);
            Assert.Equal("ABCDE1234F", contact.Pan_No);
            Assert.Equal("EMP-1", contact.EmpanelmentID);
            Assert.Equal("India", contact.Communication_Country);
            // Mobile was never set, yet it comes back as an empty string rather than null.
            Assert.Equal("", contact.Mobile);
            // An unknown key gives null, not an empty contact.
            Assert.Null(Program.GetEmpanelmentContactDetails("T-NONE"));
        }

        [Fact]
        public void Bookings_AreStored_AndDeletedOnlyForTheirBroker()
        {
            Db.Query("DELETE FROM BrokerBooking WHERE EmplID = @p0", "T-E1");
            Program.AddBrokerBooking(new mBrokerBooking { EmplID = "T-E1", EmplContID = "T-C1", BookingNo = "B-1", CustomerName = "Ravi", Project = "Palm Grove", Unit = "A-101", BookingDate = "2026-11-02" });
            // A second booking has the same EmplID but another EmplContID, which shows that the
            // delete below is narrowed by both keys.
            Program.AddBrokerBooking(new mBrokerBooking { EmplID = "T-E1", EmplContID = "T-C2", BookingNo = "B-2" });

            DataRow row = Db.Query("SELECT * FROM BrokerBooking WHERE EmplID = @p0 AND EmplContID = @p1", "T-E1", "T-C1").Rows[0];
            Assert.Equal(new[] { "B-1", "Ravi", "Palm Grove", "A-101", "2026-11-02" },
                new[] { row["BookingNo"], row["CustomerName"], row["Project"], row["Unit"], row["BookingDate"] });

            // Only T-C1's row should go. Db.Column sorts its values, so the check does not depend
            // on row order.
            Program.DeleteBrokerBooking("T-E1", "T-C1");
            Assert.Equal(new[] { "B-2" }, Db.Column(Db.Query("SELECT BookingNo FROM BrokerBooking WHERE EmplID = @p0", "T-E1")));
        }

        [Fact]
        public void Enquiries_AreStored_AndDeletedOnlyForTheirBroker()
        {
            Db.Query("DELETE FROM BrokerEnquiry WHERE EmplID = @p0", "T-E1");
            Program.AddBrokerEnquiry(new mBrokerEnquiry { EmplID = "T-E1", EmplContID = "T-C1", EnquiryNo = "E-1", CustomerName = "Meera", Project = "Palm Grove", EnquiryDate = "2026-10-20" });
            Program.AddBrokerEnquiry(new mBrokerEnquiry { EmplID = "T-E1", EmplContID = "T-C2", EnquiryNo = "E-2" });

            DataRow row = Db.Query("SELECT * FROM BrokerEnquiry WHERE EmplID = @p0 AND EmplContID = @p1", "T-E1", "T-C1").Rows[0];
            Assert.Equal(new[] { "E-1", "Meera", "Palm Grove", "2026-10-20" },
                new[] { row["EnquiryNo"], row["CustomerName"], row["Project"], row["EnquiryDate"] });

            Program.DeleteBrokerEnquiry("T-E1", "T-C1");
            Assert.Equal(new[] { "E-2" }, Db.Column(Db.Query("SELECT EnquiryNo FROM BrokerEnquiry WHERE EmplID = @p0", "T-E1")));
        }

        [Fact]
        public void GetDataSet_IgnoresItemsPastTheLastGroupOfFour()
        {
            // INSERT IGNORE keeps a T-C4 row left over from an earlier run from failing the test.
            Db.Query("INSERT IGNORE INTO EmpanelmentContact (EmplContID) VALUES (@p0)", "T-C4");
            DbCommand dbCommand = null;

            // Only three items follow the command, fewer than one group of four, so @Flag is never
            // added and the procedure runs with no parameters. It must still return the contact
            // inserted above.
            DataSet dataSet = new DataAccess().GetDataSet("usp_GetBookingEmplID", ref dbCommand, "@Flag", SqlDbType.VarChar, "A");

            Assert.Contains("T-C4", Db.Column(dataSet.Tables[0]));
        }
    }
}
