-- The wedding back end's database (SQLite), created on first use by Common.SqlHelper.
-- Dates are stored as text 'yyyy-MM-dd HH:mm:ss'.

-- Users: hosts, partners, guests and companions alike.
CREATE TABLE UserMaster (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    FirstName TEXT, LastName TEXT, Email TEXT, MobileNo TEXT, DialingCode TEXT, Address TEXT,
    GenderId INTEGER DEFAULT 0, DOB TEXT, ParentId INTEGER DEFAULT 0, AdultStatus INTEGER DEFAULT 1,
    Password TEXT, OTP TEXT, PasswordReset INTEGER DEFAULT 0, IsVerified INTEGER DEFAULT 0, HashKey TEXT, UserToken TEXT, ImageName TEXT,
    IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER DEFAULT 0, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- OTPs sent by SMS to a mobile number before sign-up.
CREATE TABLE MobileOTP (
    MobileNo TEXT, DialingCode TEXT, OTP TEXT, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP,
    PRIMARY KEY (MobileNo, DialingCode));

-- A wedding: its id is what the services call AccountId (and EventId in Login, Budget, RSVP and LoveStory).
CREATE TABLE WeddingInfo (
    WeddingInfoId INTEGER PRIMARY KEY AUTOINCREMENT,
    WeddingName TEXT, WeddingDate TEXT, WeddingBudget REAL DEFAULT 0, CurrencyCode TEXT,
    EventTypeId INTEGER DEFAULT 0, EventSubTypeId INTEGER DEFAULT 0, ImageName TEXT,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP, UpdatedBy INTEGER);

-- The members of a wedding (hosts, partner, guests, companions) with their role, guest type and group.
CREATE TABLE EventUser (
    EventUserId INTEGER PRIMARY KEY AUTOINCREMENT,
    WeddingInfoId INTEGER NOT NULL, UserId INTEGER NOT NULL, RoleId INTEGER NOT NULL,
    GuestTypeId INTEGER DEFAULT 3, EventGroupId INTEGER DEFAULT 0, ParentId INTEGER DEFAULT 0,
    FavFlag INTEGER DEFAULT 0, IsDeleted INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP,
    UNIQUE (WeddingInfoId, UserId));

-- The occasions of a wedding (OccId).
CREATE TABLE EventMaster (
    OccId INTEGER PRIMARY KEY AUTOINCREMENT,
    WeddingInfoId INTEGER NOT NULL, EventName TEXT, EventDate TEXT, EventTime TEXT, VenueId INTEGER DEFAULT 0,
    Discription TEXT, ImageName TEXT, Priority INTEGER DEFAULT 0, MenuLock INTEGER DEFAULT 0, IsDeleted INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- A guest's invitation to an occasion: GuestStatus (0 pending, 1 attending, 2 not attending, 3 maybe),
-- InvitationStatus (0 not sent, 1 sent), the chosen OccMenu and OccDrink ids, the number of companions.
CREATE TABLE OccGuest (
    OccGuestId INTEGER PRIMARY KEY AUTOINCREMENT,
    OccId INTEGER NOT NULL, UserId INTEGER NOT NULL, WeddingInfoId INTEGER NOT NULL,
    GuestStatus INTEGER DEFAULT 0, InvitationStatus INTEGER DEFAULT 0,
    MenuId INTEGER DEFAULT 0, DrinkId INTEGER DEFAULT 0, CompCount INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP,
    UNIQUE (OccId, UserId));

-- Guest groups of a wedding.
CREATE TABLE EventGroup (
    EventGroupId INTEGER PRIMARY KEY AUTOINCREMENT,
    WeddingInfoId INTEGER NOT NULL, GroupName TEXT, IsDeleted INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- The menus and drinks an occasion offers (named per occasion; MenuId/DrinkId the type they came from, 0 for none).
-- Status 1 valid, 0 marked invalid.
CREATE TABLE OccMenu (
    OccMenuId INTEGER PRIMARY KEY AUTOINCREMENT, OccId INTEGER NOT NULL, MenuId INTEGER DEFAULT 0, MenuName TEXT,
    Status INTEGER DEFAULT 1, IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE OccDrink (
    OccDrinkId INTEGER PRIMARY KEY AUTOINCREMENT, OccId INTEGER NOT NULL, DrinkId INTEGER DEFAULT 0, DrinkName TEXT,
    Status INTEGER DEFAULT 1, IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- The tables of an occasion (optionally for one group; HeadFlag 1 for the head table) and their chairs
-- (UserId 0 when the chair is free).
CREATE TABLE OccTable (
    OccTableId INTEGER PRIMARY KEY AUTOINCREMENT, OccId INTEGER NOT NULL, WeddingInfoId INTEGER NOT NULL,
    TableTypeId INTEGER DEFAULT 1, TableName TEXT, NoOfChair INTEGER DEFAULT 0, EventGroupId INTEGER DEFAULT 0,
    HeadFlag INTEGER DEFAULT 0, IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE OccChair (
    ChairId INTEGER PRIMARY KEY AUTOINCREMENT, OccTableId INTEGER NOT NULL, ChairNo INTEGER NOT NULL, UserId INTEGER DEFAULT 0);

-- Photo albums of a wedding (optionally of one occasion), who may see each and what they may do there,
-- and the photos (Status 1 published, 0 waiting for the host's approval).
CREATE TABLE PhotoAlbum (
    AlbumId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, OccId INTEGER DEFAULT 0, AlbumName TEXT,
    CoverImage TEXT, IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE AlbumAccess (
    AlbumId INTEGER NOT NULL, UserId INTEGER NOT NULL, PhotoLike INTEGER DEFAULT 1, PhotoComment INTEGER DEFAULT 1,
    PhotoUpload INTEGER DEFAULT 1, PRIMARY KEY (AlbumId, UserId));
CREATE TABLE AlbumPhoto (
    AlbumPhotoId INTEGER PRIMARY KEY AUTOINCREMENT, AlbumId INTEGER NOT NULL, PhotoName TEXT, Status INTEGER DEFAULT 1,
    IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- RSVP templates of a wedding, the schedules that send them (ScheduleStatus 0 waiting, 1 sent)
-- and the occasions and guests each schedule asks.
CREATE TABLE RSVPEventTemp (
    EventTempId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, RSVPTemplate TEXT, Flag INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE RSVPSchedule (
    RSVPSchId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, EventTempId INTEGER DEFAULT 0,
    RSVPTemplate TEXT, RSVPJson TEXT, ScheduleType INTEGER DEFAULT 0, ReminderFlag INTEGER DEFAULT 0,
    ScheduleStatus INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE RSVPScheduleGuest (
    RSVPSchId INTEGER NOT NULL, OccId INTEGER NOT NULL, UserId INTEGER NOT NULL, PRIMARY KEY (RSVPSchId, OccId, UserId));

-- Error reports sent by the app.
CREATE TABLE ErrorMessage (
    ErrorId INTEGER PRIMARY KEY AUTOINCREMENT,
    Message TEXT, UserId INTEGER, WeddingInfoId INTEGER, RoleId INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- Reference data.
CREATE TABLE CountryMaster (CountryId INTEGER PRIMARY KEY, CountryName TEXT, CountryCode TEXT, DialingCode TEXT, CurrencyCode TEXT);
INSERT INTO CountryMaster VALUES
 (1, 'Australia', 'AU', '+61', 'AUD'), (2, 'Canada', 'CA', '+1', 'CAD'), (3, 'France', 'FR', '+33', 'EUR'),
 (4, 'Germany', 'DE', '+49', 'EUR'), (5, 'India', 'IN', '+91', 'INR'), (6, 'Ireland', 'IE', '+353', 'EUR'),
 (7, 'Italy', 'IT', '+39', 'EUR'), (8, 'Netherlands', 'NL', '+31', 'EUR'), (9, 'New Zealand', 'NZ', '+64', 'NZD'),
 (10, 'Spain', 'ES', '+34', 'EUR'), (11, 'United Arab Emirates', 'AE', '+971', 'AED'),
 (12, 'United Kingdom', 'GB', '+44', 'GBP'), (13, 'United States', 'US', '+1', 'USD');

CREATE TABLE EventTypeMaster (EventTypeId INTEGER PRIMARY KEY, EventTypeName TEXT);
INSERT INTO EventTypeMaster VALUES (1, 'Wedding'), (2, 'Engagement'), (3, 'Anniversary'), (4, 'Birthday');

-- Subtypes of an event type, and the occasions each subtype starts with (EntityType 1 a main occasion, 2 an extra one)
-- with their default image in DefaultOccImages/.
CREATE TABLE EventSubTypeMaster (EventSubTypeId INTEGER PRIMARY KEY, EventTypeId INTEGER, EventSubTypeName TEXT);
INSERT INTO EventSubTypeMaster VALUES
 (1, 1, 'Christian'), (2, 1, 'Hindu'), (3, 1, 'Civil'), (4, 2, 'Engagement party'), (5, 3, 'Anniversary party'), (6, 4, 'Birthday party');
CREATE TABLE OccasionMaster (OccasionMasterId INTEGER PRIMARY KEY, EventSubTypeId INTEGER, OccName TEXT, EntityType INTEGER, DefaultImage TEXT);
INSERT INTO OccasionMaster VALUES
 (1, 1, 'Ceremony', 1, 'ceremony.png'), (2, 1, 'Reception', 1, 'reception.png'), (3, 1, 'Rehearsal dinner', 2, 'dinner.png'),
 (4, 2, 'Mehndi', 1, 'mehndi.png'), (5, 2, 'Sangeet', 1, 'party.png'), (6, 2, 'Ceremony', 1, 'ceremony.png'), (7, 2, 'Reception', 1, 'reception.png'),
 (8, 3, 'Ceremony', 1, 'ceremony.png'), (9, 3, 'Reception', 1, 'reception.png'), (10, 4, 'Party', 1, 'party.png'),
 (11, 5, 'Party', 1, 'party.png'), (12, 6, 'Party', 1, 'party.png');

CREATE TABLE MenuTypeMaster (MenuId INTEGER PRIMARY KEY, MenuName TEXT);
INSERT INTO MenuTypeMaster VALUES (1, 'Meat'), (2, 'Fish'), (3, 'Vegetarian'), (4, 'Vegan'), (5, 'Children''s menu');
CREATE TABLE DrinkTypeMaster (DrinkId INTEGER PRIMARY KEY, DrinkName TEXT);
INSERT INTO DrinkTypeMaster VALUES (1, 'Red wine'), (2, 'White wine'), (3, 'Beer'), (4, 'Soft drinks'), (5, 'Champagne');
CREATE TABLE TableTypeMaster (TableTypeId INTEGER PRIMARY KEY, TableTypeName TEXT, MaxChairs INTEGER);
INSERT INTO TableTypeMaster VALUES (1, 'Round', 10), (2, 'Rectangle', 12), (3, 'Square', 8), (4, 'Head table', 20);
CREATE TABLE BudgetItemMaster (ItemId INTEGER PRIMARY KEY, ItemName TEXT);
INSERT INTO BudgetItemMaster VALUES
 (1, 'Venue'), (2, 'Catering'), (3, 'Attire'), (4, 'Flowers and decoration'), (5, 'Photography'), (6, 'Music'),
 (7, 'Stationery'), (8, 'Rings'), (9, 'Transport'), (10, 'Honeymoon'), (11, 'Other');

CREATE TABLE RoleMaster (RoleId INTEGER PRIMARY KEY, RoleName TEXT);
INSERT INTO RoleMaster VALUES (1, 'Host'), (2, 'Partner'), (3, 'Guest');

CREATE TABLE GuestTypeMaster (GuestTypeId INTEGER PRIMARY KEY, GuestTypeName TEXT);
INSERT INTO GuestTypeMaster VALUES (1, 'Bride'), (2, 'Groom'), (3, 'Guest'), (4, 'Companion');

CREATE TABLE ModuleMaster (ModuleId INTEGER PRIMARY KEY, ModuleName TEXT, Priority INTEGER);
INSERT INTO ModuleMaster VALUES
 (1, 'Events', 1), (2, 'Guests', 2), (3, 'Tables', 3), (4, 'Tasks', 4), (5, 'Budget', 5),
 (6, 'Vendors', 6), (7, 'Photo Albums', 7), (8, 'RSVP', 8), (9, 'Love Story', 9), (10, 'Save the Date', 10);

CREATE TABLE FunctionMaster (FunctionId INTEGER PRIMARY KEY, ModuleId INTEGER, FunctionName TEXT);
INSERT INTO FunctionMaster VALUES
 (1, 1, 'View'), (2, 1, 'Add'), (3, 1, 'Edit'), (4, 1, 'Delete'),
 (5, 2, 'View'), (6, 2, 'Add'), (7, 2, 'Edit'), (8, 2, 'Delete'),
 (9, 3, 'View'), (10, 3, 'Add'), (11, 3, 'Edit'), (12, 3, 'Delete'),
 (13, 4, 'View'), (14, 4, 'Add'), (15, 4, 'Edit'), (16, 4, 'Delete'),
 (17, 5, 'View'), (18, 5, 'Add'), (19, 5, 'Edit'), (20, 5, 'Delete'),
 (21, 6, 'View'), (22, 6, 'Add'), (23, 6, 'Edit'), (24, 6, 'Delete'),
 (25, 7, 'View'), (26, 7, 'Add'), (27, 7, 'Edit'), (28, 7, 'Delete'),
 (29, 8, 'View'), (30, 8, 'Add'), (31, 8, 'Edit'), (32, 8, 'Delete'),
 (33, 9, 'View'), (34, 9, 'Add'), (35, 9, 'Edit'), (36, 9, 'Delete'),
 (37, 10, 'View'), (38, 10, 'Add'), (39, 10, 'Edit'), (40, 10, 'Delete');

-- What each role may do: hosts and partners everything, guests view events, guests, albums,
-- love story and save the date, and add photos.
CREATE TABLE RoleFunction (RoleId INTEGER, FunctionId INTEGER, PRIMARY KEY (RoleId, FunctionId));
INSERT INTO RoleFunction SELECT 1, FunctionId FROM FunctionMaster;
INSERT INTO RoleFunction SELECT 2, FunctionId FROM FunctionMaster;
INSERT INTO RoleFunction VALUES (3, 1), (3, 5), (3, 25), (3, 26), (3, 33), (3, 37);

CREATE TABLE TaskCategoryMaster (TaskCatId INTEGER PRIMARY KEY, CategoryName TEXT);
INSERT INTO TaskCategoryMaster VALUES
 (1, 'Venue'), (2, 'Catering'), (3, 'Attire'), (4, 'Decoration'), (5, 'Photography'), (6, 'Music'),
 (7, 'Invitations'), (8, 'Transport'), (9, 'Honeymoon'), (10, 'Other');

-- A wedding's own budget categories sit beside the shared ones (WeddingInfoId 0); each has a chart colour.
ALTER TABLE BudgetItemMaster ADD COLUMN WeddingInfoId INTEGER DEFAULT 0;
ALTER TABLE BudgetItemMaster ADD COLUMN ColorName TEXT;
UPDATE BudgetItemMaster SET ColorName = substr('#E57373#F06292#BA68C8#7986CB#4FC3F7#4DB6AC#81C784#FFD54F#FF8A65#A1887F#90A4AE', ItemId * 7 - 6, 7);
-- Budget lines of a wedding: estimate, actual cost, and what was unpaid when stored (before the payments below).
CREATE TABLE Budget (
    BudgetId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, ItemId INTEGER, BudgetName TEXT,
    BudgetAmount REAL DEFAULT 0, ActualAmount REAL DEFAULT 0, UnpaidAmount REAL DEFAULT 0, Note TEXT, PaymentReminderDate TEXT,
    IsDeleted INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP, UpdatedBy INTEGER);
-- Payments of a budget line (PaymentStatus 1 paid, 0 due; ReminderFlag 1 to be reminded).
CREATE TABLE BudgetPayment (
    BPaymentId INTEGER PRIMARY KEY AUTOINCREMENT, BudgetId INTEGER NOT NULL, WeddingInfoId INTEGER NOT NULL, PaymentName TEXT,
    BAmount REAL DEFAULT 0, BDateOfPayment TEXT, BPayMethod INTEGER DEFAULT 0, PaymentStatus INTEGER DEFAULT 0, ReminderFlag INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP, UpdatedBy INTEGER);
-- A follow-up RSVP schedule (a reminder) names the schedule it follows.
ALTER TABLE RSVPSchedule ADD COLUMN ParentId INTEGER DEFAULT 0;
-- The couple's love story entries, in Priority order; PublishStatus 1 shows one to guests.
CREATE TABLE LoveStory (
    LSMId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, Title TEXT, Description TEXT, ImageName TEXT,
    PublishStatus INTEGER DEFAULT 0, Priority INTEGER DEFAULT 0, IsDeleted INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP, UpdatedBy INTEGER);

-- A wedding's tasks (TaskDate NULL for a task without a date, TaskTime 'HH:mm'; AssignToId the member's UserId, 0 for nobody).
CREATE TABLE TaskMgnt (
    TaskId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, TaskName TEXT, TaskPriority INTEGER DEFAULT 0,
    TaskDate TEXT, TaskTime TEXT, TaskCatId INTEGER DEFAULT 0, Note TEXT, AssignToId INTEGER DEFAULT 0, IsDone INTEGER DEFAULT 0,
    RemindMe TEXT, RemindDate TEXT, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP, UpdatedBy INTEGER);
-- Vendors' accounts (IsVerified once the mailed OTP is checked; CapacityId a CapacityMaster range).
CREATE TABLE VendorMaster (
    VendorId INTEGER PRIMARY KEY AUTOINCREMENT, CompanyName TEXT, FirstName TEXT, LastName TEXT, Website TEXT, Email TEXT,
    Address TEXT, MobileNo TEXT, CountryCode TEXT, CategoryId INTEGER, CapacityId INTEGER DEFAULT 0, Password TEXT, OTP TEXT,
    IsVerified INTEGER DEFAULT 0, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
-- A vendor's address and map point.
CREATE TABLE VendorAddress (
    VendorId INTEGER PRIMARY KEY, BuildingName TEXT, BuildingRoad TEXT, Locality TEXT, CountryId INTEGER, PostTown TEXT,
    PostCode TEXT, Longitude REAL, Latitude REAL);
-- Dates ('yyyy-MM-dd') a vendor is available.
CREATE TABLE VendorAvail (VendorId INTEGER NOT NULL, AvailDate TEXT NOT NULL, PRIMARY KEY (VendorId, AvailDate));
-- A vendor's images, files Vendor/{VendorId}/{ImageName}, shown by ImageOrder (wcfImageUpload's StoreVendorImg fills it).
CREATE TABLE VendorImage (
    VendorImageId INTEGER PRIMARY KEY AUTOINCREMENT, VendorId INTEGER NOT NULL, ImageName TEXT, ImageOrder INTEGER DEFAULT 0,
    CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
-- The vendors a wedding has added (IsBooked 1 once booked).
CREATE TABLE EventVendor (
    WeddingInfoId INTEGER NOT NULL, CategoryId INTEGER NOT NULL, VendorId INTEGER NOT NULL, IsBooked INTEGER DEFAULT 0,
    CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP, PRIMARY KEY (WeddingInfoId, VendorId));
-- Vendor categories (the app sends them as TaskCatId: ids 1-10 match TaskCategoryMaster's).
CREATE TABLE VendorCategoryMaster (CategoryId INTEGER PRIMARY KEY, CategoryName TEXT);
INSERT INTO VendorCategoryMaster VALUES
 (1, 'Venues'), (2, 'Caterers'), (3, 'Bridal and formal wear'), (4, 'Florists and decorators'), (5, 'Photographers'),
 (6, 'Bands and DJs'), (7, 'Stationers'), (8, 'Cars and transport'), (9, 'Travel agents'), (10, 'Other'), (11, 'Cakes'),
 (12, 'Hair and make-up');
CREATE TABLE CapacityMaster (CapacityId INTEGER PRIMARY KEY, CapacityName TEXT, CapFrom INTEGER, CapTo INTEGER);
INSERT INTO CapacityMaster VALUES
 (1, 'Up to 50', 1, 50), (2, '51 to 100', 51, 100), (3, '101 to 200', 101, 200), (4, '201 to 500', 201, 500), (5, 'Over 500', 501, 100000);
CREATE TABLE ImageTypeMaster (ImageTypeId INTEGER PRIMARY KEY, ImageTypeName TEXT);
INSERT INTO ImageTypeMaster VALUES (1, 'Logo'), (2, 'Cover'), (3, 'Gallery');

-- Venues the app offers; StoreEventDetails adds the ones a user types in.
CREATE TABLE VenueMaster (VenueId INTEGER PRIMARY KEY AUTOINCREMENT, VenueName TEXT, VenueAddress TEXT, CreatedBy INTEGER DEFAULT 0);
INSERT INTO VenueMaster (VenueName, VenueAddress) VALUES
 ('The Grand Hotel', '1 King''s Road, London'), ('Rosewood Manor', 'Manor Lane, Oxford'), ('St Mary''s Church', 'Church Street, Bath'),
 ('Lakeside Gardens', '12 Lake Drive, Windermere'), ('City Hall', 'Town Square, Manchester');
-- Dress codes, and the ones each occasion asks for.
CREATE TABLE DressCodeMaster (DressCodeId INTEGER PRIMARY KEY, DressCodeName TEXT);
INSERT INTO DressCodeMaster VALUES (1, 'Black tie'), (2, 'Formal'), (3, 'Cocktail'), (4, 'Smart casual'), (5, 'Casual'), (6, 'Traditional');
CREATE TABLE OccDressCode (OccId INTEGER NOT NULL, DressCodeId INTEGER NOT NULL, PRIMARY KEY (OccId, DressCodeId));
-- Save-the-date templates (BaseSTDId) with their layout JSON.
CREATE TABLE SaveTheDateMaster (BaseSTDId INTEGER PRIMARY KEY, STDName TEXT, STDJson TEXT);
INSERT INTO SaveTheDateMaster VALUES
 (1, 'Classic', '{"background":"#ffffff","font":"Serif","color":"#333333","title":"Save the Date"}'),
 (2, 'Floral', '{"background":"#fdf0f4","font":"Script","color":"#b03060","title":"Save Our Date"}'),
 (3, 'Modern', '{"background":"#202020","font":"Sans","color":"#f0c040","title":"Save the Date"}');
-- A wedding's save-the-date cards (STDId): the image file in SaveTheDate/<WeddingInfoId>/, the template it started from,
-- its current layout JSON, and the favourite and selected (one per wedding) flags.
CREATE TABLE EventSTD (
    STDId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL, BaseSTDId INTEGER DEFAULT 0, FileName TEXT,
    STDJson TEXT, FavFlag INTEGER DEFAULT 0, SelectFlag INTEGER DEFAULT 0, CreatedBy INTEGER, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- Likes of album photos, one per user and photo.
CREATE TABLE AlbumLike (
    AlbumPhotoId INTEGER NOT NULL, UserId INTEGER NOT NULL, AlbumId INTEGER NOT NULL, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP,
    PRIMARY KEY (AlbumPhotoId, UserId));
-- Comments on album photos.
CREATE TABLE AlbumComment (
    CommentId INTEGER PRIMARY KEY AUTOINCREMENT, AlbumId INTEGER NOT NULL, AlbumPhotoId INTEGER NOT NULL, UserId INTEGER NOT NULL,
    Comment TEXT, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
-- Each opening of an album by a user.
CREATE TABLE AlbumView (AlbumId INTEGER NOT NULL, UserId INTEGER NOT NULL, CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);

-- Each wedding's invitation mail (one per wedding), sent by SendGuestInvitation.
CREATE TABLE MailTemplate (
    ETempId INTEGER PRIMARY KEY AUTOINCREMENT, WeddingInfoId INTEGER NOT NULL UNIQUE, ESubject TEXT, EBody TEXT,
    CreatedDate TEXT DEFAULT CURRENT_TIMESTAMP);
-- The kinds of notification, and a user's setting for each in a wedding (Status 1 on, 0 off; on when no row).
CREATE TABLE NotificationTypeMaster (NotiTypeId INTEGER PRIMARY KEY, NotiTypeName TEXT);
INSERT INTO NotificationTypeMaster VALUES
 (1, 'Guest replies'), (2, 'RSVP requests'), (3, 'Photo uploads'), (4, 'Task reminders'), (5, 'Payment reminders');
CREATE TABLE UserNotification (
    UserId INTEGER NOT NULL, WeddingInfoId INTEGER NOT NULL, NotiTypeId INTEGER NOT NULL, Status INTEGER DEFAULT 1,
    PRIMARY KEY (UserId, WeddingInfoId, NotiTypeId));

-- The groups (ItemType 1) and occasions (ItemType 2) a member was given access to; a member with no group rows sees every group.
CREATE TABLE UserGroupAccess (
    WeddingInfoId INTEGER NOT NULL, UserId INTEGER NOT NULL, ItemType INTEGER NOT NULL, ItemId INTEGER NOT NULL, CreatedBy INTEGER,
    PRIMARY KEY (WeddingInfoId, UserId, ItemType, ItemId));
