-- Sample broker contacts, standing in for what the portal stores: two with bookings in
-- bookings.json, one whose PAN the service holds no bookings for, one with an empty Pan_No.
USE caldebexCP;
REPLACE INTO EmpanelmentContact (EmplContID, Name, Mobile, Email, Pan_No, Company_Name, EmpanelmentID, Status) VALUES
    ('C-001', 'Anil Mehta', '9820000001', 'anil@example.com', 'AAAPB1234C', 'Mehta Realty', 'EMP-001', 'Active'),
    ('C-002', 'Sara Iyer', '9820000002', 'sara@example.com', 'AAAPD5678K', 'Iyer Homes', 'EMP-002', 'Active'),
    ('C-003', 'Vikram Das', '9820000003', 'vikram@example.com', 'AAAPV9999Z', 'Das Estates', 'EMP-003', 'Active'),
    ('C-004', 'Leela Nair', '9820000004', 'leela@example.com', '', 'Nair Brokers', 'EMP-004', 'Active');
