-- Schema of the portal's tables and procedures that BookingConsole uses, for MariaDB.
CREATE DATABASE IF NOT EXISTS caldebexCP;
USE caldebexCP;

CREATE TABLE IF NOT EXISTS EmpanelmentContact (
    EmplContID VARCHAR(255) NOT NULL PRIMARY KEY,
    Name VARCHAR(255),
    Mobile VARCHAR(255),
    Email VARCHAR(255),
    Pan_No VARCHAR(255),
    Service_Tax_No VARCHAR(255),
    TIN_No VARCHAR(255),
    Company_Name VARCHAR(255),
    Enterprise_Membership_ID VARCHAR(255),
    Region VARCHAR(255),
    BrokerID VARCHAR(255),
    SAP_Vendor_Code VARCHAR(255),
    username VARCHAR(255),
    password VARCHAR(255),
    createddate VARCHAR(255),
    Request_Pwd VARCHAR(255),
    Deviceid VARCHAR(255),
    platform VARCHAR(255),
    mailsend VARCHAR(255),
    pwdsend VARCHAR(255),
    ProfilePic VARCHAR(255),
    BrokerAccountID VARCHAR(255),
    BrokerContactID VARCHAR(255),
    Status VARCHAR(255),
    PanCerti VARCHAR(255),
    EmpanelmentID VARCHAR(255),
    Billing_City VARCHAR(255),
    Billing_Zip VARCHAR(255),
    Billing_Street VARCHAR(255),
    Billing_State VARCHAR(255),
    Billing_Country VARCHAR(255),
    Registered_City VARCHAR(255),
    Registered_Zip VARCHAR(255),
    Registered_Street VARCHAR(255),
    Registered_State VARCHAR(255),
    Registered_Country VARCHAR(255),
    Communication_City VARCHAR(255),
    Communication_Zip VARCHAR(255),
    Communication_Street VARCHAR(255),
    Communication_State VARCHAR(255),
    Communication_Country VARCHAR(255),
    LPIN VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS BrokerBooking (
    EmplID VARCHAR(255),
    EmplContID VARCHAR(255),
    BookingNo VARCHAR(255),
    CustomerName VARCHAR(255),
    Project VARCHAR(255),
    Unit VARCHAR(255),
    BookingDate VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS BrokerEnquiry (
    EmplID VARCHAR(255),
    EmplContID VARCHAR(255),
    EnquiryNo VARCHAR(255),
    CustomerName VARCHAR(255),
    Project VARCHAR(255),
    EnquiryDate VARCHAR(255)
);

DELIMITER //

-- Every contact's id, in the column that Program.Main reads.
CREATE OR REPLACE PROCEDURE usp_GetBookingEmplID()
BEGIN
    SELECT c.EmplContID AS EmplID FROM EmpanelmentContact c;
END //

-- Flag "A" returns the contact row of EmplContID.
CREATE OR REPLACE PROCEDURE usp_EmpanelmentContact(
    IN EmplContID VARCHAR(255),
    IN Name VARCHAR(255),
    IN Mobile VARCHAR(255),
    IN Email VARCHAR(255),
    IN Pan_No VARCHAR(255),
    IN Service_Tax_No VARCHAR(255),
    IN TIN_No VARCHAR(255),
    IN Company_Name VARCHAR(255),
    IN Enterprise_Membership_ID VARCHAR(255),
    IN Region VARCHAR(255),
    IN BrokerID VARCHAR(255),
    IN SAP_Vendor_Code VARCHAR(255),
    IN username VARCHAR(255),
    IN password VARCHAR(255),
    IN createddate VARCHAR(255),
    IN Request_Pwd VARCHAR(255),
    IN Deviceid VARCHAR(255),
    IN platform VARCHAR(255),
    IN mailsend VARCHAR(255),
    IN pwdsend VARCHAR(255),
    IN ProfilePic VARCHAR(255),
    IN BrokerAccountID VARCHAR(255),
    IN BrokerContactID VARCHAR(255),
    IN Status VARCHAR(255),
    IN PanCerti VARCHAR(255),
    IN EmpanelmentID VARCHAR(255),
    IN Billing_City VARCHAR(255),
    IN Billing_Zip VARCHAR(255),
    IN Billing_Street VARCHAR(255),
    IN Billing_State VARCHAR(255),
    IN Billing_Country VARCHAR(255),
    IN Registered_City VARCHAR(255),
    IN Registered_Zip VARCHAR(255),
    IN Registered_Street VARCHAR(255),
    IN Registered_State VARCHAR(255),
    IN Registered_Country VARCHAR(255),
    IN Communication_City VARCHAR(255),
    IN Communication_Zip VARCHAR(255),
    IN Communication_Street VARCHAR(255),
    IN Communication_State VARCHAR(255),
    IN Communication_Country VARCHAR(255),
    IN LPIN VARCHAR(255),
    IN Flag VARCHAR(255)
)
BEGIN
    IF Flag = 'A' THEN
        SELECT * FROM EmpanelmentContact c WHERE c.EmplContID = EmplContID;
    END IF;
END //

-- Flag "B" inserts the booking; flag "A" deletes the rows of EmplID and EmplContID.
CREATE OR REPLACE PROCEDURE usp_BrokerBooking(
    IN EmplID VARCHAR(255),
    IN EmplContID VARCHAR(255),
    IN BookingNo VARCHAR(255),
    IN CustomerName VARCHAR(255),
    IN Project VARCHAR(255),
    IN Unit VARCHAR(255),
    IN BookingDate VARCHAR(255),
    IN Flag VARCHAR(255)
)
BEGIN
    IF Flag = 'B' THEN
        INSERT INTO BrokerBooking (EmplID, EmplContID, BookingNo, CustomerName, Project, Unit, BookingDate)
        VALUES (EmplID, EmplContID, BookingNo, CustomerName, Project, Unit, BookingDate);
    ELSEIF Flag = 'A' THEN
        DELETE b FROM BrokerBooking b WHERE b.EmplID = EmplID AND b.EmplContID = EmplContID;
    END IF;
END //

-- Flag "B" inserts the enquiry; flag "A" deletes the rows of EmplID and EmplContID.
CREATE OR REPLACE PROCEDURE usp_BrokerEnquiry(
    IN EmplID VARCHAR(255),
    IN EmplContID VARCHAR(255),
    IN EnquiryNo VARCHAR(255),
    IN CustomerName VARCHAR(255),
    IN Project VARCHAR(255),
    IN EnquiryDate VARCHAR(255),
    IN Flag VARCHAR(255)
)
BEGIN
    IF Flag = 'B' THEN
        INSERT INTO BrokerEnquiry (EmplID, EmplContID, EnquiryNo, CustomerName, Project, EnquiryDate)
        VALUES (EmplID, EmplContID, EnquiryNo, CustomerName, Project, EnquiryDate);
    ELSEIF Flag = 'A' THEN
        DELETE e FROM BrokerEnquiry e WHERE e.EmplID = EmplID AND e.EmplContID = EmplContID;
    END IF;
END //

DELIMITER ;
