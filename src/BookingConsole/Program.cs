/*
 * Syncs broker bookings for every contact id that usp_GetBookingEmplID returns. Main walks those
 * rows and calls UpdateData for each one. UpdateData loads the contact through
 * usp_EmpanelmentContact and fetches that contact's bookings as JSON from a URL built from the
 * PAN. It then replaces the stored bookings for that contact inside one transaction. A contact
 * that fails is logged and its PAN is recorded, and the loop moves on to the next row. Progress
 * and errors go both to the console and to a dated log file in a Logs folder beside the
 * executable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using VALRIDORPartnerConnect.CommonUtility;
using VALRIDORPartnerConnect.Model;
using System.Web.Script.Serialization;
using VALRIDORPartnerConnect.Model.Empanel;
using BookingService;
using VALRIDORPartnerConnect.DAL.Empanel;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using System.IO;
using System.ServiceModel.Web;
using System.Transactions;

namespace BookingConsole
{
    class Program
    {
        /// <summary>
        /// Holds the PAN of each contact whose sync threw after its details were loaded, for the
        /// life of the process. A PAN is added once per failure, so repeats are kept. It mirrors
        /// what Log_Failed writes to the failed-PAN file.
        /// </summary>
        public static List<string> failedPanNo = new List<string>();


        static void Main(string[] args)
        {
            DbCommand dbCommand = null;
            BookingService.DataAccess dataAccess = new BookingService.DataAccess();
            try
            {
                Log("Start", "===========================================================================");
                // Only the first result set is read, so the procedure must return at least one
                // table. Each row needs an EmplID column.
                DataTable table = dataAccess.GetDataSet("usp_GetBookingEmplID", ref dbCommand).Tables[0];
                int totalRows = table.Rows.Count;
                int currentRIndex = 0;
                // UpdateData catches its own exceptions, so one failing contact does not stop the
                // loop. Only a failure outside that method reaches the catch below.
                foreach (DataRow row in table.Rows)
                {
                    currentRIndex = currentRIndex + 1;
                    Log("Progess", currentRIndex + "/" + totalRows);
                    // The EmplID column value is passed on as the contact id that UpdateData looks
                    // up.
                    string EmplContID= row["EmplID"].ToString();
                    UpdateData(EmplContID);
                }
            }
            catch (Exception ex)
            {
                Log("Error", ex.Message + "\tStack error:" + ex.StackTrace);                
            }
            Log("End", "===========================================================================");
            // An empty type makes getLogText return no timestamp, so this writes a near-blank
            // separator line between runs.
            Log("", "");


        }


        /// <summary>
        /// Passes every field of the contact to usp_EmpanelmentContact, plus a flag that selects
        /// what the procedure does; unset fields are passed as their null values.
        /// BuildSqlParameterArray reads the arguments by position in groups of four: name, type,
        /// value, direction. Any added parameter must keep that order.
        /// </summary>
        public static DataSet EmpanelmentContactData(mEmpanelmentContact empl, string flag)
        {
            DbCommand dbCommand = null;
            BookingService.DataAccess dataAccess = new BookingService.DataAccess();
            return dataAccess.GetDataSet("usp_EmpanelmentContact", ref dbCommand,
                "@EmplContID", SqlDbType.VarChar, empl.EmplContID, ParameterDirection.Input,
                "@Name", SqlDbType.VarChar, empl.Name, ParameterDirection.Input,
                "@Mobile", SqlDbType.VarChar, empl.Mobile, ParameterDirection.Input,
                "@Email", SqlDbType.VarChar, empl.Email, ParameterDirection.Input,
                "@Pan_No", SqlDbType.VarChar, empl.Pan_No, ParameterDirection.Input,
                "@Service_Tax_No", SqlDbType.VarChar, empl.Service_Tax_No, ParameterDirection.Input,
                "@TIN_No", SqlDbType.VarChar, empl.TIN_No, ParameterDirection.Input,
                "@Company_Name", SqlDbType.VarChar, empl.Company_Name, ParameterDirection.Input,
                "@Enterprise_Membership_ID", SqlDbType.VarChar, empl.Enterprise_Membership_ID, ParameterDirection.Input,
                "@Region", SqlDbType.VarChar, empl.Region, ParameterDirection.Input,
                "@BrokerID", SqlDbType.VarChar, empl.BrokerID, ParameterDirection.Input,
                "@SAP_Vendor_Code", SqlDbType.VarChar, empl.SAP_Vendor_Code, ParameterDirection.Input,


                 "@username", SqlDbType.VarChar, empl.username, ParameterDirection.Input,
               "@password", SqlDbType.VarChar, empl.password, ParameterDirection.Input,
               "@createddate", SqlDbType.VarChar, empl.createddate, ParameterDirection.Input,
               "@Request_Pwd", SqlDbType.VarChar, empl.Request_Pwd, ParameterDirection.Input,
               "@Deviceid", SqlDbType.VarChar, empl.Deviceid, ParameterDirection.Input,
               "@platform", SqlDbType.VarChar, empl.platform, ParameterDirection.Input,
               "@mailsend", SqlDbType.VarChar, empl.mailsend, ParameterDirection.Input,
               "@pwdsend", SqlDbType.VarChar, empl.pwdsend, ParameterDirection.Input,
               "@ProfilePic", SqlDbType.VarChar, empl.ProfilePic, ParameterDirection.Input,
               "@BrokerAccountID", SqlDbType.VarChar, empl.BrokerAccountID, ParameterDirection.Input,
               "@BrokerContactID", SqlDbType.VarChar, empl.BrokerContactID, ParameterDirection.Input,
               "@Status", SqlDbType.VarChar, empl.Status, ParameterDirection.Input,
               "@PanCerti", SqlDbType.VarChar, empl.PanCerti, ParameterDirection.Input,
               "@EmpanelmentID", SqlDbType.VarChar, empl.EmpanelmentID, ParameterDirection.Input,

               "@Billing_City", SqlDbType.VarChar, empl.Billing_City, ParameterDirection.Input,
              "@Billing_Zip", SqlDbType.VarChar, empl.Billing_Zip, ParameterDirection.Input,
              "@Billing_Street", SqlDbType.VarChar, empl.Billing_Street, ParameterDirection.Input,

              "@Billing_State", SqlDbType.VarChar, empl.Billing_State, ParameterDirection.Input,
              "@Billing_Country", SqlDbType.VarChar, empl.Billing_Country, ParameterDirection.Input,
              "@Registered_City", SqlDbType.VarChar, empl.Registered_City, ParameterDirection.Input,
              "@Registered_Zip", SqlDbType.VarChar, empl.Registered_Zip, ParameterDirection.Input,
              "@Registered_Street", SqlDbType.VarChar, empl.Registered_Street, ParameterDirection.Input,
              "@Registered_State", SqlDbType.VarChar, empl.Registered_State, ParameterDirection.Input,
              "@Registered_Country", SqlDbType.VarChar, empl.Registered_Country, ParameterDirection.Input,
              "@Communication_City", SqlDbType.VarChar, empl.Communication_City, ParameterDirection.Input,
              "@Communication_Zip", SqlDbType.VarChar, empl.Communication_Zip, ParameterDirection.Input,
              "@Communication_Street", SqlDbType.VarChar, empl.Communication_Street, ParameterDirection.Input,
              "@Communication_State", SqlDbType.VarChar, empl.Communication_State, ParameterDirection.Input,
              "@Communication_Country", SqlDbType.VarChar, empl.Communication_Country, ParameterDirection.Input,
              "@LPIN", SqlDbType.VarChar, empl.LPIN, ParameterDirection.Input,

                "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                );
        }

        /// <summary>
        /// Builds a contact with only EmplContID set and runs the procedure with flag "A". It then
        /// copies the first returned row back into that same object. It returns null when no row
        /// comes back. A DBNull column becomes an empty string through ToString, so a missing PAN
        /// reads as "" rather than null.
        /// </summary>
        public static mEmpanelmentContact GetEmpanelmentContactDetails(string EmplContID)
        {
            mEmpanelmentContact empanelmentContact = new mEmpanelmentContact();
            empanelmentContact.EmplContID = EmplContID;
            DataSet dataSet= EmpanelmentContactData(empanelmentContact, "A");


            if (dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow row = dataSet.Tables[0].Rows[0];
                empanelmentContact.EmplContID = row["EmplContID"].ToString();
                empanelmentContact.Name = row["Name"].ToString();
                empanelmentContact.Mobile = row["Mobile"].ToString();
                empanelmentContact.Email = row["Email"].ToString();
                empanelmentContact.Pan_No = row["Pan_No"].ToString();
                empanelmentContact.Service_Tax_No = row["Service_Tax_No"].ToString();
                empanelmentContact.TIN_No = row["TIN_No"].ToString();
                empanelmentContact.Company_Name = row["Company_Name"].ToString();
                empanelmentContact.Enterprise_Membership_ID = row["Enterprise_Membership_ID"].ToString();
                empanelmentContact.Region = row["Region"].ToString();
                empanelmentContact.BrokerID = row["BrokerID"].ToString();
                empanelmentContact.SAP_Vendor_Code = row["SAP_Vendor_Code"].ToString();
                empanelmentContact.username = row["username"].ToString();
                empanelmentContact.password = row["password"].ToString();
                empanelmentContact.createddate = row["createddate"].ToString();
                empanelmentContact.Request_Pwd = row["Request_Pwd"].ToString();
                empanelmentContact.Deviceid = row["Deviceid"].ToString();
                empanelmentContact.platform = row["platform"].ToString();
                empanelmentContact.mailsend = row["mailsend"].ToString();
                empanelmentContact.pwdsend = row["pwdsend"].ToString();
                empanelmentContact.ProfilePic = row["ProfilePic"].ToString();
                empanelmentContact.BrokerAccountID = row["BrokerAccountID"].ToString();
                empanelmentContact.BrokerContactID = row["BrokerContactID"].ToString();
                empanelmentContact.Status = row["Status"].ToString();
                empanelmentContact.PanCerti = row["PanCerti"].ToString();
                empanelmentContact.EmpanelmentID = row["EmpanelmentID"].ToString();

                empanelmentContact.Billing_City = row["Billing_City"].ToString();
                empanelmentContact.Billing_Zip = row["Billing_Zip"].ToString();
                empanelmentContact.Billing_Street = row["Billing_Street"].ToString();
                empanelmentContact.Billing_State = row["Billing_State"].ToString();
                empanelmentContact.Billing_Country = row["Billing_Country"].ToString();
                empanelmentContact.Registered_City = row["Registered_City"].ToString();
                empanelmentContact.Registered_Zip = row["Registered_Zip"].ToString();
                empanelmentContact.Registered_Street = row["Registered_Street"].ToString();
                empanelmentContact.Registered_State = row["Registered_State"].ToString();
                empanelmentContact.Registered_Country = row["Registered_Country"].ToString();
                empanelmentContact.Communication_City = row["Communication_City"].ToString();
                empanelmentContact.Communication_Zip = row["Communication_Zip"].ToString();
                empanelmentContact.Communication_Street = row["Communication_Street"].ToString();
                empanelmentContact.Communication_State = row["Communication_State"].ToString();
                empanelmentContact.Communication_Country = row["Communication_Country"].ToString();

                return empanelmentContact;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Follows the same steps as UpdateData, but without the empty-PAN check and with
        /// WebRequest's default timeout instead of a longer one.
        /// </summary>
        private static void UpdateFailedData(string EmplContID)
        {
            mEmpanelmentContact empanelmentContact =null;
            try
            {
                empanelmentContact = GetEmpanelmentContactDetails(EmplContID);
                string client_output;

                string restAPIurl = System.Configuration.ConfigurationManager.AppSettings["BookingServiceUrl"] + empanelmentContact.Pan_No;
                // A null contact throws above and is caught below without anything being recorded.
                Log("PanNo", empanelmentContact.Pan_No);
                System.Net.WebRequest client = System.Net.WebRequest.Create(restAPIurl);
                
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)client.GetResponse())
                {
                    System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                    client_output = reader.ReadToEnd();
                }
                List<mBrokerBookingSFDC> listBrokerBooking = VALRIDORPartnerConnect.CommonUtility.Common.JSONDeSerialize<List<mBrokerBookingSFDC>>(client_output);
                Log("Count", "Bookings fetched " + listBrokerBooking.Count().ToString());

                // The delete and every insert either commit together at Complete or are rolled
                // back when the scope is disposed without it.
                using (TransactionScope scope = new TransactionScope())
                {
                    DeleteBrokerBooking(empanelmentContact.EmpanelmentID, EmplContID);
                    Log("Activity", "Adding Bookings");
                    foreach (mBrokerBookingSFDC bookingSFDC in listBrokerBooking)
                    {
                        var bookingObj = bookingSFDC.ToBrokerBooking();
                        bookingObj.EmplContID = EmplContID;
                        bookingObj.EmplID = empanelmentContact.EmpanelmentID;
                        AddBrokerBooking(bookingObj);
                    }
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                if (empanelmentContact != null)
                {
                    Log_Failed(empanelmentContact.Pan_No);
                    failedPanNo.Add(empanelmentContact.Pan_No);
                }
                Log("Error", ex.Message + "\tStack error:" + ex.StackTrace);
            }
        }
        private static void UpdateData(string EmplContID)
        {
            mEmpanelmentContact empanelmentContact = null;
            try
            {
                empanelmentContact = GetEmpanelmentContactDetails(EmplContID);
                // A contact with an empty PAN is skipped without any log line, and its stored
                // bookings are left untouched.
                if (empanelmentContact.Pan_No != "")
                {
                    string client_output;

                    // The PAN is appended to the configured value as is, so that setting must end
                    // exactly where the PAN belongs in the URL.
                    string restAPIurl = System.Configuration.ConfigurationManager.AppSettings["BookingServiceUrl"] + empanelmentContact.Pan_No;
                    Log("PanNo", empanelmentContact.Pan_No);
                    System.Net.WebRequest client = System.Net.WebRequest.Create(restAPIurl);
                    // The timeout is 400000 ms, about 6.7 minutes, for a single booking fetch.
                    client.Timeout = 400000;
                    // GetResponse throws WebException on an error status or a timeout. The catch
                    // below then runs before anything is deleted.
                    using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)client.GetResponse())
                    {
                        System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                        client_output = reader.ReadToEnd();
                    }
                    // The response body must be a JSON array whose items map onto
                    // mBrokerBookingSFDC.
                    List<mBrokerBookingSFDC> listBrokerBooking = VALRIDORPartnerConnect.CommonUtility.Common.JSONDeSerialize<List<mBrokerBookingSFDC>>(client_output);
                    Log("Count", "Bookings fetched " + listBrokerBooking.Count().ToString());

                    // The first argument fills EmplID, so EmpanelmentID and EmplContID together
                    // scope the delete.
                    // The delete and the inserts share one transaction, so an insert that fails
                    // partway leaves the broker's stored bookings as they were.
                    using (TransactionScope scope = new TransactionScope())
                    {
                        DeleteBrokerBooking(empanelmentContact.EmpanelmentID, EmplContID);
                        Log("Activity", "Adding Bookings");
                        foreach (mBrokerBookingSFDC bookingSFDC in listBrokerBooking)
                        {
                            // EmplContID and EmplID are overwritten after conversion, so each
                            // stored row is tied to this contact whatever the feed holds.
                            var bookingObj = bookingSFDC.ToBrokerBooking();
                            bookingObj.EmplContID = EmplContID;
                            bookingObj.EmplID = empanelmentContact.EmpanelmentID;
                            AddBrokerBooking(bookingObj);
                        }
                        // Complete must stay the last step in the scope; any exception before it
                        // makes the dispose roll back the delete and the inserts.
                        scope.Complete();
                    }
                }
            }
            catch (Exception ex)
            {
                // When the lookup itself failed, the contact is still null, so only the error is
                // logged and no PAN is recorded.
                if (empanelmentContact != null)
                {
                    Log_Failed(empanelmentContact.Pan_No);
                    failedPanNo.Add(empanelmentContact.Pan_No);
                }
                Log("Error", ex.Message + "\tStack error:" + ex.StackTrace);
            }
        }

        //========================= Empanelment ==============================
        public static void AddBrokerEnquiry(mBrokerEnquiry obj)
        {
            // Sends the full object with flag "B". The delete method below sends an object with
            // only the two keys set and flag "A". The booking pair follows the same pattern.
            BrokerSFDCDataDAL dal = new BrokerSFDCDataDAL();
            dal.BrokerEnquiryData(obj, "B");
        }
        public static void DeleteBrokerEnquiry(string EmplID, string EmplContID)
        {
            BrokerSFDCDataDAL dal = new BrokerSFDCDataDAL();
            mBrokerEnquiry obj = new mBrokerEnquiry();
            obj.EmplContID = EmplContID;
            obj.EmplID = EmplID;
            dal.BrokerEnquiryData(obj, "A");
        }

        /// <summary>
        /// Creates a new DAL object for each call and passes the whole booking with flag "B".
        /// </summary>
        public static void AddBrokerBooking(mBrokerBooking obj)
        {
            BrokerSFDCDataDAL dal = new BrokerSFDCDataDAL();
            dal.BrokerBookingData(obj, "B");
        }
        /// <summary>
        /// Only EmplContID and EmplID are set, so these two keys are the whole input for flag "A".
        /// </summary>
        public static void DeleteBrokerBooking(string EmplID, string EmplContID)
        {
            BrokerSFDCDataDAL dal = new BrokerSFDCDataDAL();
            mBrokerBooking obj = new mBrokerBooking();
            obj.EmplContID = EmplContID;
            obj.EmplID = EmplID;
            dal.BrokerBookingData(obj, "A");
        }

        /// <summary>
        /// Writes the bare message to the console and appends it with a timestamp to the current
        /// day's log file. The file is opened and closed on every call. A run that crosses midnight
        /// therefore writes into two files. The Logs folder must already exist, because
        /// File.AppendText creates the file but not the folder.
        /// </summary>
        private static void Log(string type, string message)
        {
            Console.WriteLine(message);

            string logText = getLogText(type);            
            string fileLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // The path is joined with backslashes, so it assumes Windows path separators.
            using (StreamWriter w = File.AppendText(fileLocation + "\\Logs\\" + getLogFileName()))
            {
                w.WriteLine(logText + "\t \t" + message);
            }
        }

        /// <summary>
        /// Appends one PAN per line with no timestamp to the day's failed-PAN file in the same Logs
        /// folder.
        /// </summary>
        private static void Log_Failed(String pan)
        {
            string fileLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            using (StreamWriter w = File.AppendText(fileLocation + "\\Logs\\" + getFailedPanLogFileName()))
            {
                w.WriteLine(pan);
            }
        }

        /// <summary>
        /// Returns the current local time in brackets for any non-empty type. An empty type gives
        /// an empty prefix.
        /// </summary>
        private static string getLogText(string type)
        {
            if (type != "")
                return "[" + DateTime.Now.ToString() + "]";
            else
                return "";
        }
        private static string getLogFileName()
        {
            // The yyyy_MM_dd pattern makes the file names sort by date and gives one file per
            // calendar day.
            return "LOG_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
        }

        private static string getFailedPanLogFileName()
        {
            return "PAN_FAILED_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt"; 
        }
    }
}
