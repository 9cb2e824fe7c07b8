/*
 * Runs the console program's Main against a local booking service started from a Python script,
 * then checks what it leaves in BrokerBooking. A contact with a PAN gets its bookings replaced by
 * the fetched ones, stored under its EmpanelmentID. A contact with an empty PAN is left alone.
 * When the service is down, the old bookings stay and the PAN is written to that day's PAN_FAILED
 * log file.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

namespace BookingConsole.Tests
{
    public class RefreshTests
    {
        /// <summary>
        /// Main is not public, so it is found by reflection and called with an empty argument
        /// array.
        /// </summary>
        static void RunMain()
        {
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
        }

        static string[] Bookings(string emplContID)
        {
            return Db.Column(Db.Query("SELECT BookingNo FROM BrokerBooking WHERE EmplContID = @p0", emplContID));
        }

        // Starts stubs/booking_service.py and waits until it listens where App.config points.
        static Process StartStandIn()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until it reaches a folder that holds a stubs
            // directory.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            Process standIn = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs", "booking_service.py")) { UseShellExecute = false });
            Uri service = new Uri(ConfigurationManager.AppSettings["BookingServiceUrl"]);
            // Tries a TCP connection up to 100 times, 100 ms apart (about ten seconds), then
            // returns whether or not one succeeded.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient(service.Host, service.Port).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            return standIn;
        }

        [Fact]
        public void Main_ReplacesFetchedBookings_SkipsEmptyPan_AndKeepsOldOnesWhenTheFetchFails()
        {
            Db.Query("DELETE FROM EmpanelmentContact WHERE EmplContID IN (@p0, @p1)", "T-R1", "T-R2");
            Db.Query("DELETE FROM BrokerBooking WHERE EmplContID IN (@p0, @p1)", "T-R1", "T-R2");
            Db.Query("INSERT INTO EmpanelmentContact (EmplContID, Pan_No, EmpanelmentID) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)",
                "T-R1", "AAAPB1234C", "EMP-R1", "T-R2", "", "EMP-R2");
            Db.Query("INSERT INTO BrokerBooking (EmplID, EmplContID, BookingNo) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)",
                "EMP-R1", "T-R1", "OLD-1", "EMP-R2", "T-R2", "OLD-2");

            Process standIn = StartStandIn();
            // The service process is killed even if Main throws, so the second run finds nothing
            // listening.
            try { RunMain(); }
            finally { standIn.Kill(); standIn.WaitForExit(); }

            Assert.Equal(new[] { "BK-1001", "BK-1002" }, Bookings("T-R1"));
            Assert.Equal("Ravi Kumar", Db.Query("SELECT CustomerName FROM BrokerBooking WHERE BookingNo = @p0 AND EmplID = @p1", "BK-1001", "EMP-R1").Rows[0][0]);
            Assert.Equal(new[] { "OLD-2" }, Bookings("T-R2"));

            // With the stand-in stopped the fetch fails.
            string failedFile = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Logs", "PAN_FAILED_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt");
            // The log is deleted first, so the assertion below can only see a line written by this
            // run.
            File.Delete(failedFile);
            RunMain();

            Assert.Equal(new[] { "BK-1001", "BK-1002" }, Bookings("T-R1"));
            Assert.Contains("AAAPB1234C", File.ReadAllLines(failedFile));
        }
    }
}
