-- Seed rows of the Use Review module. Keys start at 2.
INSERT INTO EMPLOYEE VALUES ('JSMITH', 'John Smith'), ('MJONES', 'Mary Jones'), ('TBROWN', 'Tom Brown');
-- JSMITH may do everything under CDR/Use; MJONES may view reviews and some of their tabs only.
INSERT INTO APPUSER VALUES ('JSMITH', 'JSMITH'), ('MJONES', 'MJONES');
INSERT INTO USERRIGHT VALUES
 ('JSMITH', 'CDR/Use'),
 ('MJONES', 'CDR/Use/Application Types/Sign/Review/ZON/View Review/View Use Review'),
 ('MJONES', 'CDR/Use/Status Codes/Review/View Review/View Use Review'),
 ('MJONES', 'CDR/Use/Application Types/Sign/Review/ZON/View Review/View Application Information'),
 ('MJONES', 'CDR/Use/Status Codes/Review/View Review/View Application Information'),
 ('MJONES', 'CDR/Use/Application Types/Sign/Review/ZON/View Review/View Problems/View Problems/View Problems'),
 ('MJONES', 'CDR/Use/Status Codes/Review/View Review/View Problems/View Problems/View'),
 ('MJONES', 'CDR/Use/Application Types/Sign/Review/ZON/Record Review Results/View Problems/View Problems/View Problems'),
 ('MJONES', 'CDR/Use/Status Codes/Review/Record Review Results/View Problems/View Problems/View');
INSERT INTO ACCESSITEM VALUES
 (2, 'CDR/Use/Application Types/Sign/Review/ZON/Create Review/Create Review'),
 (3, 'CDR/Use/Application Types/Sign/Review/BLD/Create Review/Create Review'),
 (4, 'CDR/Use/Application Types/Sign/Review/BLG/Create Review/Create Review'),
 (5, 'CDR/Use/Application Types/Zoning Permit/Review/FIR/Create Review/Create Review'),
 (10, 'CDR/Use/Application Types/Sign/Review/FIR/Create Review/Create Review'),
 (6, 'CDR/Use/Status Codes/Review/Create Review/Create/Status/REVIEW'),
 (7, 'CDR/Use/Status Codes/Review/Create Review/Create/Status/OPEN'),
 (11, 'CDR/Use/Status Codes/Review/Create Review/Create/Status/APPROVED'),
 (8, 'CDR/Use/Review Detail Types/Site Visit Notes/View'),
 (9, 'CDR/Use/Application Detail Types/Signage Plan/View');
INSERT INTO APPLICATIONTYPE VALUES (2, 'Sign'), (3, 'Zoning Permit');
INSERT INTO APSTATUS VALUES ('OPEN', 'Open'), ('REVIEW', 'In Review'), ('APPROVED', 'Approved');
INSERT INTO PROCESSSTATE VALUES (2, 'Intake', 3, 'OPEN'), (3, 'Review', 4, 'REVIEW'), (4, 'Approved', NULL, 'APPROVED');
INSERT INTO ADDRESS VALUES (2, '100', 'Main St', 'Springfield', '100 Main St, Springfield'),
 (3, '25', 'Harbor Rd', 'Springfield', '25 Harbor Rd, Springfield');
INSERT INTO PARCEL VALUES (2, '12-345-678');
INSERT INTO PROPERTY VALUES (2, 'PR-1001');
INSERT INTO ASSET VALUES (2, 'POLE-77');
INSERT INTO DEPARTMENT VALUES ('PLAN', 'Planning'), ('FIRE', 'Fire');
INSERT INTO APUSE VALUES
 (2, 'UA26-0001', 'Main St sign', 'Front of building', 2, 'REVIEW', 3, 2, 2, 2, 2, 0, 0, '2099-12-31 00:00:00',
  15000, 12000, 40, 3, 12, 'HIGH', 'COMM', 'NEW', '2026-10-01 00:00:00', '2027-06-30 00:00:00', 'Illuminated sign', 2),
 (3, 'UA26-0002', 'Harbor banner', 'Pier', 2, 'REVIEW', 3, NULL, NULL, 3, NULL, 0, 0, '2020-01-01 00:00:00',
  500, 500, 5, 1, 2, 'LOW', 'COMM', 'NEW', NULL, NULL, 'Expired application', 3),
 (4, 'UA26-0003', 'Harbor zoning', 'Harbor district', 3, 'OPEN', 2, NULL, NULL, 3, NULL, 0, 0, NULL,
  0, 0, 0, 0, 0, 'LOW', 'RES', 'NEW', NULL, NULL, ' ', 3);
INSERT INTO APPLICATIONGROUP VALUES (2, 'Downtown signs', 2), (3, 'Harbor district', 2);
INSERT INTO USEREVIEWTYPE VALUES (2, 'ZON', 'Zoning Review', 2), (3, 'BLD', 'Building Review', 2),
 (4, 'BLG', 'Building Grade Review', 2), (5, 'FIR', 'Fire Review', 3);
INSERT INTO PROBLEMRESOLUTION VALUES ('FIXED', 'Corrected'), ('WAIVED', 'Waived');
-- Result actions: 0 none, 1 re-review, 2 resolve.
INSERT INTO USEREVIEWRESULT VALUES
 ('APPR', 'Approved', 0, ' ', NULL, NULL),
 ('RERV', 'Re-review needed', 1, ' ', NULL, NULL),
 ('RSLV', 'Resolved, problems corrected', 2, 'FIXED', NULL, NULL),
 ('RSLM', 'Resolved, enter resolution', 2, ' ', NULL, NULL),
 ('DENY', 'Denied', 0, ' ', NULL, NULL),
 ('WDRN', 'Withdrawn', 0, ' ', NULL, NULL),
 ('OLD', 'Old approval', 0, ' ', '2010-01-01 00:00:00', '2020-01-01 00:00:00'),
 ('FUT', 'Future approval', 0, ' ', '2099-01-01 00:00:00', NULL);
-- Group types: 1 by review type. ZON offers only the codes of its group; FIR's group shows all codes.
INSERT INTO FILTERGROUP VALUES (2, 'Zoning codes', 0, 1), (3, 'Fire codes', 1, 1);
INSERT INTO FILTERGROUPREVTYPE VALUES (2, 2, 2), (3, 3, 5);
INSERT INTO REVIEWRESULTGROUPLINK VALUES (2, 'APPR', 2), (3, 'RERV', 2), (4, 'RSLV', 2), (5, 'RSLM', 2), (6, 'OLD', 2);
INSERT INTO USEREVIEW VALUES
 (2, 2, 2, 1, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-03-10 00:00:00', '2026-11-01 09:00:00', NULL, NULL, NULL, NULL, 0, 'Check setbacks', 1),
 (3, 2, 3, 1, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-03-31 00:00:00', '2026-11-01 09:05:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (4, 2, 4, 1, ' ', ' ', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-03-15 00:00:00', '2026-11-01 09:10:00', NULL, NULL, NULL, NULL, 0, ' ', 0),
 (5, 2, 2, 2, 'APPR', 'JSMITH', 'JSMITH', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-03-10 00:00:00', '2026-11-01 09:15:00', '2026-12-01 10:00:00', NULL, '2026-12-01 10:00:00', NULL, 2, 'Approved', 1),
 (6, 3, 2, 1, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2019-11-01 00:00:00', '2027-03-12 00:00:00', '2019-11-01 09:00:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (7, 2, 3, 2, ' ', 'TBROWN', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-03-20 00:00:00', '2026-11-01 09:20:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (8, 4, 5, 1, ' ', 'JSMITH', ' ', 'JSMITH', 'FIRE', '2026-11-01 00:00:00', '2027-04-02 00:00:00', '2026-11-01 09:25:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (9, 2, 4, 2, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-05-05 00:00:00', '2026-11-01 10:00:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (10, 2, 4, 3, 'APPR', 'JSMITH', 'JSMITH', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-05-05 00:00:00', '2026-11-01 10:05:00', '2026-12-02 10:00:00', NULL, '2026-12-02 10:00:00', NULL, 1, ' ', 1),
 (11, 2, 4, 4, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-05-31 00:00:00', '2026-11-01 10:10:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (12, 2, 4, 5, ' ', ' ', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-05-20 00:00:00', '2026-11-01 10:15:00', NULL, NULL, NULL, NULL, 0, ' ', 0),
 (13, 2, 4, 6, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-05-12 00:00:00', '2026-11-01 10:20:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (14, 2, 3, 3, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-07-01 00:00:00', '2026-11-01 10:25:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (15, 2, 2, 3, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-08-01 00:00:00', '2026-11-01 10:30:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (16, 2, 2, 4, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-08-02 00:00:00', '2026-11-01 10:35:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (17, 2, 2, 5, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-08-03 00:00:00', '2026-11-01 10:40:00', NULL, NULL, NULL, NULL, 0, ' ', 1),
 (18, 2, 2, 6, ' ', 'JSMITH', ' ', 'JSMITH', 'PLAN', '2026-11-01 00:00:00', '2027-08-04 00:00:00', '2026-11-01 10:45:00', NULL, NULL, NULL, NULL, 0, ' ', 1);
INSERT INTO USEREVIEWATTACH VALUES (2, 2, 'site-plan.pdf');
INSERT INTO USEREVIEWLOG VALUES (2, 2, '2026-11-01 09:00:00', 'Review created', 'JSMITH');
INSERT INTO CODEVIOLATIONTYPE VALUES ('SETBACK', 'Setback too small', 2), ('HEIGHT', 'Sign too high', 2), ('EXIT', 'Exit blocked', 3);
INSERT INTO USEREVIEWPROBLEM VALUES
 (2, 2, 'SETBACK', '2026-11-02 10:00:00', 'JSMITH', '1', ' ', NULL, ' ', ' ', 'Front setback 2 ft short'),
 (3, 2, 'HEIGHT', '2026-11-02 10:05:00', 'JSMITH', '1', ' ', NULL, ' ', ' ', ' '),
 (4, 2, 'SETBACK', '2026-11-02 10:10:00', 'JSMITH', '1', 'FIXED', '2026-11-20 00:00:00', 'JSMITH', '2', 'Side setback'),
 (5, 3, 'EXIT', '2026-11-03 11:00:00', 'JSMITH', '1', ' ', NULL, ' ', ' ', ' '),
 (6, 6, 'HEIGHT', '2026-11-03 11:30:00', 'JSMITH', '1', ' ', NULL, ' ', ' ', ' ');
-- Detail types with access id 0 have no access item: nobody may delete their details.
INSERT INTO REVIEWDETAILTYPE VALUES (2, 'Site visit notes', 2, 8), (3, 'Measurements', 2, 0), (4, 'Inspection notes', 3, 8);
INSERT INTO USEREVIEWDETAIL VALUES (2, 2, 2, 'Visited on 2 Nov'), (3, 2, 3, 'Sign 12 ft high'),
 (4, 2, 2, 'Second visit');
INSERT INTO USEREVIEWDETAILLOG VALUES (2, 2, '2026-11-02 15:00:00', 'JSMITH', 'Detail added'),
 (3, 2, '2026-11-03 08:30:00', 'TBROWN', 'Visit date corrected');
INSERT INTO APPDETAILTYPE VALUES (2, 'Signage plan', 2, 9), (3, 'Lighting', 2, 0), (4, 'Fire plan', 3, 9);
INSERT INTO APUSEDETAIL VALUES (2, 2, 2, 'Plan of 1 Oct'), (3, 2, 3, 'LED lighting');
-- Control types: 8 priority, 2 calculated valuation. Settings: 1 hidden, 2 read-only. Milestone 3 is Review.
INSERT INTO CONSTRAINTS VALUES (2, 8, 3, 1), (3, 2, 3, 2);
INSERT INTO TEMPLATESETUP VALUES (2, 1);
