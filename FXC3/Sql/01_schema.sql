-- Schema of the business layer (PostgreSQL). Applied to an empty database by the start command
-- and by the tests. Names are those of the given SQL and the pages: schema dbo, tables fxtb_*,
-- columns x*.
CREATE EXTENSION IF NOT EXISTS pgcrypto;
CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE dbo.fxtb_Domains (
    xDomainID        bigserial PRIMARY KEY,
    xParentDomainID  bigint REFERENCES dbo.fxtb_Domains (xDomainID),
    xDomainName      varchar(128) NOT NULL,
    xDescription     varchar(512) NOT NULL DEFAULT '',
    xIsActive        boolean NOT NULL DEFAULT true,
    xCrDate          timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

-- Each domain with each of its descendants and itself (closure table).
CREATE TABLE dbo.fxtb_Domains_Joints (
    xJntParentDomainID bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xJntChildDomainID  bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    PRIMARY KEY (xJntParentDomainID, xJntChildDomainID)
);

CREATE TABLE dbo.fxtb_Users (
    xUserID                 bigserial PRIMARY KEY,
    xDomainID               bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID),
    xUserName               varchar(128) NOT NULL,
    xPassword               varchar(128) NOT NULL,
    xDisplayName            varchar(256) NOT NULL DEFAULT '',
    xEmail                  varchar(256) NOT NULL DEFAULT '',
    xRoleID                 int NOT NULL DEFAULT 4,
    xIsActive               boolean NOT NULL DEFAULT true,
    xIsExtAuth              boolean NOT NULL DEFAULT false,
    xTimeZone               varchar(64) NOT NULL DEFAULT '(GMT)',
    xCulture                varchar(16) NOT NULL DEFAULT 'en-US',
    xSyncObjectID           varchar(128) NOT NULL DEFAULT '',
    xSyncUserName           varchar(128) NOT NULL DEFAULT '',
    xAllowDelg              boolean NOT NULL DEFAULT false,
    xDefaultPageSize        int NOT NULL DEFAULT 25,
    xDefaultRefreshInterval int NOT NULL DEFAULT 300,
    xFirstName              varchar(128) NOT NULL DEFAULT '',
    xMiddleName             varchar(128) NOT NULL DEFAULT '',
    xLastName               varchar(128) NOT NULL DEFAULT '',
    xPreferAddressTypeID    int NOT NULL DEFAULT 2,
    xLastLoginDate          timestamp,
    xLastLoginIP            varchar(64),
    xCrDate                 timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_Users_Name ON dbo.fxtb_Users (lower(xUserName));
-- User IDs 0, 1 and 2 are the refusals of the sign-in (AuthenticateUser: unknown, inactive user, inactive domain).
ALTER SEQUENCE dbo.fxtb_users_xuserid_seq MINVALUE 3 START WITH 3 RESTART;

-- Sibling domains have different names.
CREATE UNIQUE INDEX fxix_Domains_Name ON dbo.fxtb_Domains (COALESCE(xParentDomainID, 0), lower(xDomainName));

-- User groups of a domain and their members (users of any domain).
CREATE TABLE dbo.fxtb_UserGroups (
    xUserGrpID   bigserial PRIMARY KEY,
    xDomainID    bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xUserGrpName varchar(128) NOT NULL,
    xDescription varchar(512) NOT NULL DEFAULT '',
    xCrDate      timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_UserGroups_Name ON dbo.fxtb_UserGroups (xDomainID, lower(xUserGrpName));

CREATE TABLE dbo.fxtb_UserGroups_Members (
    xUserGrpID bigint NOT NULL REFERENCES dbo.fxtb_UserGroups (xUserGrpID) ON DELETE CASCADE,
    xUserID    bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    PRIMARY KEY (xUserGrpID, xUserID)
);

-- Domain address books. Internal ones (xAddrBookConnTypeID 0) hold contacts; external ones
-- read a source: 1 OLE DB, 2 ODBC (xConnectionString, xQueryExpression), 3-7 Exchange
-- (xServerAddress, xFBAEnabled, login fields, xPublicAddressBook). xLoginPassword is encrypted.
-- xVisibilityID: 1 private, 2 public, 3 global, 4 disabled. A book with xUserID is that user's
-- personal address book (internal); the others are the domain's.
CREATE TABLE dbo.fxtb_AddrBooks (
    xAddrBookID         serial PRIMARY KEY,
    xDomainID           bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xUserID             bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xAddrBookName       varchar(128) NOT NULL,
    xDescription        varchar(512) NOT NULL DEFAULT '',
    xVisibilityID       int NOT NULL DEFAULT 1,
    xIsAddrBookExt      boolean NOT NULL DEFAULT false,
    xAddrBookConnTypeID int NOT NULL DEFAULT 0,
    xConnectionString   varchar(1024) NOT NULL DEFAULT '',
    xQueryExpression    text NOT NULL DEFAULT '',
    xServerAddress      varchar(256) NOT NULL DEFAULT '',
    xFBAEnabled         boolean NOT NULL DEFAULT false,
    xLoginDomain        varchar(128) NOT NULL DEFAULT '',
    xLoginUserID        varchar(128) NOT NULL DEFAULT '',
    xLoginPassword      varchar(512) NOT NULL DEFAULT '',
    xPublicAddressBook  varchar(256) NOT NULL DEFAULT '',
    xCrDate             timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_AddrBooks_Name ON dbo.fxtb_AddrBooks (xDomainID, COALESCE(xUserID, 0), lower(xAddrBookName));

-- Contacts of an internal address book (xContactTypeID 1 contact, 2 contact group; xIsGrpViewOnly: a
-- contact made for a group, shown only in it; xVisibilityID of a personal book's contact: 2 or 3
-- shares it with the domain's users) and their
-- addresses (xAddressTypeID: 1 e-mail, 2 fax, 3 http, 4 ftp, 5 file, 6 printer, 9 raw fax).
CREATE TABLE dbo.fxtb_Contacts (
    xContactID           bigserial PRIMARY KEY,
    xAddrBookID          int NOT NULL REFERENCES dbo.fxtb_AddrBooks (xAddrBookID) ON DELETE CASCADE,
    xContactTypeID       int NOT NULL DEFAULT 1,
    xDisplayName         varchar(256) NOT NULL DEFAULT '',
    xFirstName           varchar(128) NOT NULL DEFAULT '',
    xMiddleName          varchar(128) NOT NULL DEFAULT '',
    xLastName            varchar(128) NOT NULL DEFAULT '',
    xCompanyName         varchar(256) NOT NULL DEFAULT '',
    xDescription         varchar(512) NOT NULL DEFAULT '',
    xVisibilityID        int NOT NULL DEFAULT 1,
    xPreferAddressTypeID int NOT NULL DEFAULT 2,
    xIsRRFOn             boolean NOT NULL DEFAULT false,
    xIsRRSOn             boolean NOT NULL DEFAULT false,
    xIsGrpViewOnly       boolean NOT NULL DEFAULT false,
    xCrDate              timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE INDEX fxix_Contacts_AddrBook ON dbo.fxtb_Contacts (xAddrBookID);

CREATE TABLE dbo.fxtb_Contacts_Addresses (
    xAddressID        bigserial PRIMARY KEY,
    xContactID        bigint NOT NULL REFERENCES dbo.fxtb_Contacts (xContactID) ON DELETE CASCADE,
    xAddressTypeID    int NOT NULL,
    xDisplayAddress   varchar(512) NOT NULL DEFAULT '',
    xCanonicalAddress varchar(512) NOT NULL DEFAULT '',
    xIsPrimary        boolean NOT NULL DEFAULT false,
    xSeq              int NOT NULL DEFAULT 0
);
CREATE INDEX fxix_Contacts_Addresses_Contact ON dbo.fxtb_Contacts_Addresses (xContactID);

-- The members of a contact group: an address of a contact, in order.
CREATE TABLE dbo.fxtb_Contacts_GrpMembers (
    xGroupID   bigint NOT NULL REFERENCES dbo.fxtb_Contacts (xContactID) ON DELETE CASCADE,
    xAddressID bigint NOT NULL REFERENCES dbo.fxtb_Contacts_Addresses (xAddressID) ON DELETE CASCADE,
    xSeq       int NOT NULL DEFAULT 0,
    PRIMARY KEY (xGroupID, xAddressID)
);

-- Document folders of a domain and their documents (xDocTypeID 1 document, 2 cover page,
-- 4 image): an uploaded file's bytes in xFileBytes, a cover page's HTML in xContent.
CREATE TABLE dbo.fxtb_DocFolders (
    xFolderID    serial PRIMARY KEY,
    xDomainID    bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xFolderName  varchar(128) NOT NULL,
    xDescription varchar(512) NOT NULL DEFAULT '',
    xCrDate      timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_DocFolders_Name ON dbo.fxtb_DocFolders (xDomainID, lower(xFolderName));

CREATE TABLE dbo.fxtb_Documents (
    xDocumentID  bigserial PRIMARY KEY,
    xFolderID    int NOT NULL REFERENCES dbo.fxtb_DocFolders (xFolderID) ON DELETE CASCADE,
    xDocName     varchar(256) NOT NULL,
    xDocTypeID   int NOT NULL DEFAULT 1,
    xDescription varchar(512) NOT NULL DEFAULT '',
    xDocFileExt  varchar(16) NOT NULL DEFAULT '',
    xFileBytes   bytea,
    xContent     text,
    xUserID      bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE SET NULL,
    xVisibilityID int NOT NULL DEFAULT 2,
    xCrDate      timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'),
    xModDate     timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_Documents_Name ON dbo.fxtb_Documents (xFolderID, lower(xDocName));

-- Delivery templates of a domain; each setting is a component keyed by its usage name.
CREATE TABLE dbo.fxtb_Templates (
    xTemplateID   bigserial PRIMARY KEY,
    xDomainID     bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xTemplateName varchar(128) NOT NULL,
    xDescription  varchar(512) NOT NULL DEFAULT '',
    xVisibilityID int NOT NULL DEFAULT 1,
    xCrDate       timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_Templates_Name ON dbo.fxtb_Templates (xDomainID, lower(xTemplateName));

CREATE TABLE dbo.fxtb_Templates_Components (
    xTemplateID bigint NOT NULL REFERENCES dbo.fxtb_Templates (xTemplateID) ON DELETE CASCADE,
    xUsageRef   varchar(64) NOT NULL,
    xData       text NOT NULL DEFAULT '',
    PRIMARY KEY (xTemplateID, xUsageRef)
);

-- Domain settings. fxtb_Configs lists each setting with its kind (FXC3.BP.DomainConfigType) and
-- the value a domain has when neither it nor an ancestor sets it. A domain's row either holds its
-- own value (xIsSet false) or says that it takes its parent's (xIsSet true: "inherit from parent").
CREATE TABLE dbo.fxtb_Configs (
    xConfigID     varchar(64) PRIMARY KEY,
    xConfigTypeID int NOT NULL,
    xDefaultValue varchar(512) NOT NULL DEFAULT ''
);

CREATE TABLE dbo.fxtb_Domains_Configs (
    xDomainID    bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xConfigID    varchar(64) NOT NULL REFERENCES dbo.fxtb_Configs (xConfigID),
    xConfigValue varchar(512) NOT NULL DEFAULT '',
    xIsSet       boolean NOT NULL DEFAULT false,
    PRIMARY KEY (xDomainID, xConfigID)
);

-- 1 DmnSetting, 2 DomainSetting, 3 EMAIL_SEND_SERVER, 4 FaxSendCustomDR, 5 FaxSetting, 6 UserPermission.
-- A yes/no setting is True/False, except the user permissions and the RAW-fax inherit flag, which
-- the pages read as 1/0.
INSERT INTO dbo.fxtb_Configs (xConfigTypeID, xConfigID, xDefaultValue) VALUES
 (3, 'EMAIL.SEND.SERVER', ''), (3, 'EMAIL.SEND.PORT', '25'), (3, 'EMAIL.SEND.AUTH.USERNAME', ''),
 (3, 'EMAIL.SEND.AUTH.PWD', ''), (3, 'EMAIL.SEND.DEFAULT.CREDENTIAL.ON', 'False'), (3, 'EMAIL.SEND.SSL.ON', 'False'),
 (3, 'EMAIL.SEND.TIMEOUT', '100'),
 (4, 'FAX.SEND.RAW.DIAL.RULE.INHERIT', '0'),
 (5, 'TELCO.DIAL.RULES.COUNTRY.CODE', '1'), (5, 'TELCO.DIAL.RULES.AREA.CODE', ''), (5, 'FAX.SEND.DIAL.PREFIX', ''),
 (5, 'FAX.SEND.DIAL.SUFFIX', ''), (5, 'FAX.SEND.LOCAL.CSID', ''), (5, 'FAX.SEND.LOCAL.CALLER.ID', ''),
 (5, 'FAX.SEND.XMIT.HEADER', ''), (5, 'FAX.SEND.PAGE.COUNT.LIMIT', '0'), (5, 'FAX.SEND.DIAL.PREFIX.RULE', '0'),
 (5, 'FAX.SEND.DIAL.SUFFIX.RULE', '0'), (5, 'FAX.SEND.RAW.DIAL.RULE.ON', ''), (5, 'FAX.SEND.DEFAULT.ADDR.TYPE', 'FAC'),
 (5, 'FAX.SEND.NOTIFY.ATTACH_1', 'False'), (5, 'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1', '0'), (5, 'FAX.SEND.XMIT.RESO', '196'),
 (5, 'FAX.RECV.ALLOW.PARTIAL', 'True'), (5, 'FAX.RECV.FORWARD.ATTACH_1', 'True'), (5, 'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1', '0'),
 (5, 'USER.DEFAULT.COVER.PAGE', ''), (5, 'FAX.RECV.UNASSIGNED.USER', ''), (5, 'SEND.CTRL.USER.XSACT_LIMIT', '0'),
 (6, 'USER.AUTO.LOGON', '0'), (6, 'USER.MSG.ASSIGN', '1'), (6, 'USER.MSG.DELETE.PERMANENT.ALLOW', '0'),
 (6, 'USER.OPTION.SET', '4'), (6, 'USER.EXCHANGE.INTEGRATION.ENABLE', '0'), (6, 'USER.BROADCAST.ALLOW', '1'),
 (6, 'USER.DELEGATION.ALLOW', '1'), (6, 'USER.MSG.AUTO.RESUME.ON', '0'), (6, 'USER.MSG.HISTORY.VIEW.ALLOW', '1'),
 (6, 'USER.ADDRBOOK.EDIT', '1'), (6, 'USER.ADDRBOOK.EDIT.PRIV', '3'), (6, 'USER.P.FOLDER.LEVEL.ALLOW', '1'),
 (6, 'USER.MSG.RECEIVE.SUCCESS', '1'), (6, 'USER.MSG.RECEIVE.FAIL', '1'), (6, 'USER.MSG.SEND.SUCCESS', '1'),
 (6, 'AUTH.APPROVAL.USER.ID', '-1'), (6, 'USER.MSG.SEND.FAIL', '1'), (6, 'USER.MSG.SEND.BATCH', '0'),
 (6, 'RECV.CTRL.USER.FORWARD.ON', '1'), (6, 'RECV.CTRL.USER.FORWARD_2', '1'), (6, 'RECV.CTRL.USER.FORWARD_9', '1'),
 (6, 'RECV.CTRL.USER.FORWARD_1', '1'), (6, 'RECV.CTRL.USER.FORWARD.ATTACH_1', '1'),
 (6, 'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1', '0'), (6, 'RECV.CTRL.USER.FORWARD_6', '1'),
 (6, 'RECV.CTRL.USER.FORWARD_3', '0'), (6, 'RECV.CTRL.USER.FORWARD_4', '0'), (6, 'RECV.CTRL.USER.FORWARD_5', '0'),
 (6, 'SEND.CTRL.USER.ON', '1'), (6, 'SEND.CTRL.USER_2', '1'), (6, 'SEND.CTRL.USER_2.INTL', '1'),
 (6, 'SEND.CTRL.USER_2.COLOR', '0'), (6, 'SEND.CTRL.USER_9', '1'), (6, 'SEND.CTRL.USER_1', '1'),
 (6, 'SEND.CTRL.USER.ATTACH_1', '1'), (6, 'SEND.CTRL.USER.ATTACH.MAXBYTES_1', '0'), (6, 'SEND.CTRL.USER_3', '0'),
 (6, 'SEND.CTRL.USER_4', '0'), (6, 'SEND.CTRL.USER_5', '0'), (6, 'SEND.CTRL.USER_6', '1'),
 (6, 'FORWARD.CTRL.USER.ON', '1'), (6, 'DOC.CTRL.USER.UPLOAD.ALLOW', '1'), (6, 'DOC.CTRL.USER.UPLOAD.QUOTA', '0'),
 (1, 'FXC.SERVER', ''), (1, 'FXC.PORT', '80'), (1, 'FXC.HTTP.MODE', 'http'), (1, 'RENDER.OUTPUT.FILE.TYPE', 'TIFF'),
 (1, 'RENDER.PAGE.TYPE', 'Letter'), (1, 'DOMAIN.OCR.ALLOW', 'False'), (1, 'DOMAIN.OCR.LANGUAGE', 'eng'), (1, 'RENDER.SKIP.BLANK', 'False'),
 (2, 'COMPANY.NAME', ''), (2, 'DOMAIN.EXCHANGE.INTEGRATION.ENABLE', 'False'), (2, 'DOMAIN.DELEGATION.ALLOW', 'True'),
 (2, 'SEND.CTRL.DOMAIN.ON', 'True'), (2, 'SEND.CTRL.DOMAIN_2', 'True'), (2, 'SEND.CTRL.DOMAIN_2.INTL', 'True'),
 (2, 'SEND.CTRL.DOMAIN_2.COLOR', 'False'), (2, 'SEND.CTRL.DOMAIN_9', 'True'), (2, 'SEND.CTRL.DOMAIN_1', 'True'),
 (2, 'SEND.CTRL.DOMAIN.ATTACH_1', 'True'), (2, 'SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1', '0'), (2, 'SEND.CTRL.DOMAIN_3', 'False'),
 (2, 'SEND.CTRL.DOMAIN_4', 'False'), (2, 'SEND.CTRL.DOMAIN_5', 'False'), (2, 'SEND.CTRL.DOMAIN_6', 'True'),
 (2, 'RECV.CTRL.DOMAIN.FORWARD.ON', 'True'), (2, 'RECV.CTRL.DOMAIN.FORWARD_2', 'True'), (2, 'RECV.CTRL.DOMAIN.FORWARD_9', 'True'),
 (2, 'RECV.CTRL.DOMAIN.FORWARD_1', 'True'), (2, 'RECV.CTRL.DOMAIN.FORWARD.ATTACH_1', 'True'),
 (2, 'RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1', '0'), (2, 'RECV.CTRL.DOMAIN.FORWARD_6', 'True'),
 (2, 'RECV.CTRL.DOMAIN.FORWARD_3', 'False'), (2, 'RECV.CTRL.DOMAIN.FORWARD_4', 'False'), (2, 'RECV.CTRL.DOMAIN.FORWARD_5', 'False'),
 (2, 'FORWARD.CTRL.DOMAIN.ON', 'True'), (2, 'DOC.CTRL.DOMAIN.UPLOAD.ALLOW', 'True'), (2, 'DOC.CTRL.DOMAIN.UPLOAD.QUOTA', '0');

-- RAW-fax custom dialing rules of a domain and of a fax agent, applied in xSeq order (1, 2, ...):
-- a number starting with xDialString gets that part replaced (xReplaceWith) or xAppendWith appended.
CREATE TABLE dbo.fxtb_Domains_CustomRules (
    xCustomID    serial PRIMARY KEY,
    xDomainID    bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xSeq         int NOT NULL,
    xDialString  varchar(64) NOT NULL,
    xReplaceWith varchar(64),
    xAppendWith  varchar(64),
    xIsActive    boolean NOT NULL DEFAULT true
);

CREATE TABLE dbo.fxtb_FaxAgents_CustomRules (
    xCustomID    serial PRIMARY KEY,
    xAgentID     int NOT NULL,
    xSeq         int NOT NULL,
    xDialString  varchar(64) NOT NULL,
    xReplaceWith varchar(64),
    xAppendWith  varchar(64),
    xIsActive    boolean NOT NULL DEFAULT true
);

-- Inbound routing rules: a received fax whose routing string matches xRouteByString goes to a
-- user (xDestTypeID 11) or a user group (12), xDestExprID being its ID; xIsRestrict limits the rule
-- to the days (xValidDay: 0 = Sunday ... 6, separated by commas) and the "HH:mm" times given.
CREATE TABLE dbo.fxtb_IBRoutes (
    xIBRouteID      serial PRIMARY KEY,
    xPriority       int NOT NULL DEFAULT 0,
    xRouteByString  varchar(256) NOT NULL DEFAULT '',
    xDestTypeID     int NOT NULL,
    xDestExprID     varchar(64) NOT NULL,
    xIsActive       boolean NOT NULL DEFAULT true,
    xIsRestrict     boolean NOT NULL DEFAULT false,
    xAllowLoopBack  boolean NOT NULL DEFAULT false,
    xValidDay       varchar(16) NOT NULL DEFAULT '',
    xValidBeginTime varchar(5) NOT NULL DEFAULT '',
    xValidEndTime   varchar(5) NOT NULL DEFAULT '',
    xCrDate         timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

-- Blacklist publications (lists of numbers not to be dialled; their entries xDialString in xSeq
-- order) and the users subscribed to them. A domain counts as subscribed when all its users are.
CREATE TABLE dbo.fxtb_BlackListPubs (
    xBLpID       bigserial PRIMARY KEY,
    xBLpName     varchar(128) NOT NULL,
    xDescription varchar(512) NOT NULL DEFAULT '',
    xCreator     varchar(128) NOT NULL DEFAULT '',
    xMsgTypeID   int NOT NULL DEFAULT 2,
    xIsActive    boolean NOT NULL DEFAULT true,
    xCrDate      timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_BlackListPubs_Name ON dbo.fxtb_BlackListPubs (lower(xBLpName));

CREATE TABLE dbo.fxtb_BlackListPubs_Entries (
    xBLeID      serial PRIMARY KEY,
    xBLpID      bigint NOT NULL REFERENCES dbo.fxtb_BlackListPubs (xBLpID) ON DELETE CASCADE,
    xSeq        int NOT NULL,
    xDialString varchar(64) NOT NULL,
    xIsActive   boolean NOT NULL DEFAULT true
);

CREATE TABLE dbo.fxtb_BlackListSubs (
    xBLsID  bigserial PRIMARY KEY,
    xBLpID  bigint NOT NULL REFERENCES dbo.fxtb_BlackListPubs (xBLpID) ON DELETE CASCADE,
    xUserID bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    UNIQUE (xBLpID, xUserID)
);

-- Tracking keys: the fields a sender fills in for a message (label, format 1-8: free text,
-- alphabetic, alphanumeric, numeric, integer, decimal, custom mask, regular expression), and the
-- dictionaries of values they may offer (entries: 1 a value, 2 an auto number).
CREATE TABLE dbo.fxtb_TrackDicts (
    xDictID       serial PRIMARY KEY,
    xDomainID     bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xDictName     varchar(128) NOT NULL,
    xUserID       bigint,
    xVisibilityID int NOT NULL DEFAULT 1,
    xIsActive     boolean NOT NULL DEFAULT true,
    xCrDate       timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_TrackDicts_Name ON dbo.fxtb_TrackDicts (xDomainID, lower(xDictName));

CREATE TABLE dbo.fxtb_TrackDicts_Values (
    xDictValueID     serial PRIMARY KEY,
    xDictID          int NOT NULL REFERENCES dbo.fxtb_TrackDicts (xDictID) ON DELETE CASCADE,
    xEntryName       varchar(128) NOT NULL,
    xEntryValue      varchar(256) NOT NULL DEFAULT '',
    xEntryTypeID     int NOT NULL DEFAULT 1,
    xEntryAutoNumber int NOT NULL DEFAULT 0,
    xIncrementBy     int NOT NULL DEFAULT 0
);

CREATE TABLE dbo.fxtb_TrackCfgs (
    xTrackCfgID   serial PRIMARY KEY,
    xDomainID     bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xDisplayLabel varchar(128) NOT NULL,
    xDataFormat   int NOT NULL DEFAULT 1,
    xMinLen       int NOT NULL DEFAULT 0,
    xMaxLen       int NOT NULL DEFAULT 255,
    xIsRequired   boolean NOT NULL DEFAULT false,
    xIsActive     boolean NOT NULL DEFAULT true,
    xCustomFormat varchar(256) NOT NULL DEFAULT '',
    xDictID       int REFERENCES dbo.fxtb_TrackDicts (xDictID) ON DELETE SET NULL,
    xCrDate       timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_TrackCfgs_Label ON dbo.fxtb_TrackCfgs (xDomainID, lower(xDisplayLabel));

-- Document stores: where message and document files are kept (a root path, a mask for the
-- sub-path, an account for a network share, whether files are encrypted). 101-106 are the
-- system's own stores: they keep their labels and cannot be deleted.
CREATE TABLE dbo.fxtb_DocStores (
    xStorageID    serial PRIMARY KEY,
    xName         varchar(128) NOT NULL,
    xLabel        varchar(64) NOT NULL,
    xDescription  varchar(512) NOT NULL DEFAULT '',
    xAddrRootPath varchar(512) NOT NULL,
    xAddrMaskPath varchar(256) NOT NULL DEFAULT '',
    xLoginName    varchar(128) NOT NULL DEFAULT '',
    xLoginPwd     varchar(512) NOT NULL DEFAULT '',
    xIsEncrypted  boolean NOT NULL DEFAULT true
);
CREATE UNIQUE INDEX fxix_DocStores_Label ON dbo.fxtb_DocStores (lower(xLabel));
INSERT INTO dbo.fxtb_DocStores (xStorageID, xName, xLabel, xDescription, xAddrRootPath, xAddrMaskPath) VALUES
 (101, 'Inbound', 'IN', 'Received faxes and messages', 'App_Data/Store/Inbound', 'yyyy/MM/dd'),
 (102, 'Outbound', 'OUT', 'Sent messages and their pages', 'App_Data/Store/Outbound', 'yyyy/MM/dd'),
 (103, 'Documents', 'DOC', 'Server documents', 'App_Data/Store/Documents', ''),
 (104, 'Cover pages', 'CP', 'Cover pages and their images', 'App_Data/Store/CoverPages', ''),
 (105, 'Archive', 'ARC', 'Archived messages', 'App_Data/Store/Archive', 'yyyy/MM'),
 (106, 'Temporary', 'TMP', 'Files being rendered', 'App_Data/Store/Temp', '');
SELECT setval('dbo.fxtb_docstores_xstorageid_seq', 106);

-- E-mail domain mappings: mail to an external domain (xExtDomain) is delivered to the users of a
-- domain (and of its sub-domains when allowed); unknown senders may be taken as one user.
CREATE TABLE dbo.fxtb_EmailMaps (
    xMapID                  serial PRIMARY KEY,
    xExtDomain              varchar(256) NOT NULL,
    xDomainID               bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xIsAllowSubDomainSearch boolean NOT NULL DEFAULT true,
    xIsAllowAnonymousUser   boolean NOT NULL DEFAULT false,
    xAnonymousUserID        bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE SET NULL,
    xIsActive               boolean NOT NULL DEFAULT true
);
CREATE UNIQUE INDEX fxix_EmailMaps_ExtDomain ON dbo.fxtb_EmailMaps (lower(xExtDomain));

-- Fax agents (the fax servers' services, reached by the portal at xServerIP:xServerPort; xEFDR the
-- EtherFax kind of agent), their ports (channels, with the settings the portal pushes to the
-- agent) and port groups.
CREATE TABLE dbo.fxtb_FaxAgents (
    xAgentID          serial PRIMARY KEY,
    xServerName       varchar(128) NOT NULL,
    xServerLabel      varchar(128) NOT NULL DEFAULT '',
    xServerIP         varchar(128) NOT NULL DEFAULT '127.0.0.1',
    xServerPort       int NOT NULL DEFAULT 2373,
    xEFDR             boolean NOT NULL DEFAULT false,
    xServicePath      varchar(256) NOT NULL DEFAULT '',
    xConfigurationPath varchar(256) NOT NULL DEFAULT '',
    xFaxDriverType    varchar(64) NOT NULL DEFAULT '',
    xCountryCode      varchar(8) NOT NULL DEFAULT '',
    xAreaCode         varchar(8) NOT NULL DEFAULT '',
    xNumOfPorts       int NOT NULL DEFAULT 0,
    xIsActive         boolean NOT NULL DEFAULT true,
    xIsFaxPoolingOn   boolean NOT NULL DEFAULT false,
    xIntlDialPrefix   varchar(32) NOT NULL DEFAULT '',
    xIntlDialSuffix   varchar(32) NOT NULL DEFAULT '',
    xDomesticDialPrefix varchar(32) NOT NULL DEFAULT '',
    xDomesticDialSuffix varchar(32) NOT NULL DEFAULT '',
    xCustomDialPrefix varchar(32) NOT NULL DEFAULT '',
    xCustomDialSuffix varchar(32) NOT NULL DEFAULT '',
    xRawDialPrefix    varchar(32) NOT NULL DEFAULT '',
    xRawDialSuffix    varchar(32) NOT NULL DEFAULT ''
);

-- The agents that pool their ports with an agent (its agent group).
CREATE TABLE dbo.fxtb_FaxAgents_Groups (
    xAgentID       int NOT NULL REFERENCES dbo.fxtb_FaxAgents (xAgentID) ON DELETE CASCADE,
    xMemberAgentID int NOT NULL REFERENCES dbo.fxtb_FaxAgents (xAgentID) ON DELETE CASCADE,
    PRIMARY KEY (xAgentID, xMemberAgentID)
);

CREATE TABLE dbo.fxtb_FaxChannels (
    xChannelID      serial PRIMARY KEY,
    xAgentID        int NOT NULL REFERENCES dbo.fxtb_FaxAgents (xAgentID) ON DELETE CASCADE,
    xPortNo         int NOT NULL,
    xModuleNo       varchar(16) NOT NULL DEFAULT '',
    xEnabled        boolean NOT NULL DEFAULT true,
    xSendEnabled    boolean NOT NULL DEFAULT true,
    xReceiveEnabled boolean NOT NULL DEFAULT true,
    xAnswerRings    int NOT NULL DEFAULT 1,
    xDialTimeOut    int NOT NULL DEFAULT 60,
    xLocalCSID      varchar(32) NOT NULL DEFAULT '',
    xToneDetectEnabled boolean NOT NULL DEFAULT false,
    xToneDetectDigits int NOT NULL DEFAULT 0,
    xToneWaitTimeOut int NOT NULL DEFAULT 0,
    xGreetingType   varchar(32) NOT NULL DEFAULT '',
    xGreetingWavFile varchar(256) NOT NULL DEFAULT '',
    xHeaderStyle    varchar(32) NOT NULL DEFAULT '',
    xHeaderCustomString varchar(256) NOT NULL DEFAULT '',
    xIsLicensed     boolean NOT NULL DEFAULT false,
    UNIQUE (xAgentID, xPortNo)
);

CREATE TABLE dbo.fxtb_FaxChannelGroups (
    xChannelGrpID   serial PRIMARY KEY,
    xAgentID        int NOT NULL REFERENCES dbo.fxtb_FaxAgents (xAgentID) ON DELETE CASCADE,
    xChannelGrpName varchar(128) NOT NULL,
    xChannelGrpDesc varchar(512) NOT NULL DEFAULT ''
);

CREATE TABLE dbo.fxtb_FaxChannelGroups_Members (
    xChannelGrpID int NOT NULL REFERENCES dbo.fxtb_FaxChannelGroups (xChannelGrpID) ON DELETE CASCADE,
    xChannelID    int NOT NULL REFERENCES dbo.fxtb_FaxChannels (xChannelID) ON DELETE CASCADE,
    PRIMARY KEY (xChannelGrpID, xChannelID)
);

-- Outbound routing rules: a message whose routing string matches goes out through a fax agent
-- (xServerType 1: xAgentID, by one port or a port group, xPortAssignMethod PORT/GROUP and xPortID,
-- 9999 any port) or a remote fax server (2: xServerIP and its accounts); then the alternative
-- attempts in xSeq order. Days and times as for the inbound rules.
CREATE TABLE dbo.fxtb_OBRoutes (
    xOBRouteID              serial PRIMARY KEY,
    xPriority               int NOT NULL DEFAULT 100,
    xRouteByString          varchar(512) NOT NULL DEFAULT '',
    xServerType             int NOT NULL DEFAULT 1,
    xAgentID                int REFERENCES dbo.fxtb_FaxAgents (xAgentID) ON DELETE SET NULL,
    xPortAssignMethod       varchar(16) NOT NULL DEFAULT '',
    xPortID                 int NOT NULL DEFAULT 9999,
    xServerIP               varchar(128) NOT NULL DEFAULT '',
    xRemoteUsername1        varchar(128) NOT NULL DEFAULT '',
    xRemotePassword1        varchar(512) NOT NULL DEFAULT '',
    xRemoteUsername2        varchar(128) NOT NULL DEFAULT '',
    xRemotePassword2        varchar(512) NOT NULL DEFAULT '',
    xIsActive               boolean NOT NULL DEFAULT true,
    xIsRestrict             boolean NOT NULL DEFAULT false,
    xValidDay               varchar(16) NOT NULL DEFAULT '',
    xValidBeginTime         varchar(5) NOT NULL DEFAULT '',
    xValidEndTime           varchar(5) NOT NULL DEFAULT '',
    xOverridePriorityEnable boolean NOT NULL DEFAULT false,
    xOverridePriority       int NOT NULL DEFAULT 0,
    xCrDate                 timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

CREATE TABLE dbo.fxtb_OBRoutes_Attempts (
    xAttemptID        serial PRIMARY KEY,
    xOBRouteID        int NOT NULL REFERENCES dbo.fxtb_OBRoutes (xOBRouteID) ON DELETE CASCADE,
    xSeq              int NOT NULL,
    xServerType       int NOT NULL DEFAULT 1,
    xAgentID          int REFERENCES dbo.fxtb_FaxAgents (xAgentID) ON DELETE SET NULL,
    xPortAssignMethod varchar(16) NOT NULL DEFAULT '',
    xPortID           int NOT NULL DEFAULT 9999,
    xServerIP         varchar(128) NOT NULL DEFAULT '',
    xRemoteUsername1  varchar(128) NOT NULL DEFAULT '',
    xRemotePassword1  varchar(512) NOT NULL DEFAULT '',
    xRemoteUsername2  varchar(128) NOT NULL DEFAULT '',
    xRemotePassword2  varchar(512) NOT NULL DEFAULT '',
    xIsActive         boolean NOT NULL DEFAULT true
);

-- Network printers of a domain: \\xServerName\xName, page layout and banner page, the network
-- account (password encrypted).
CREATE TABLE dbo.fxtb_Printers (
    xPrinterID        serial PRIMARY KEY,
    xDomainID         bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xLabel            varchar(128) NOT NULL,
    xDescription      varchar(512) NOT NULL DEFAULT '',
    xName             varchar(128) NOT NULL,
    xServerName       varchar(128) NOT NULL,
    xPageSize         varchar(32) NOT NULL DEFAULT 'Custom',
    xFontName         varchar(64) NOT NULL DEFAULT 'Arial',
    xFontSize         int NOT NULL DEFAULT 10,
    xFontWeight       int NOT NULL DEFAULT 700,
    xHorizontalMargin varchar(16) NOT NULL DEFAULT '0.20',
    xVerticalMargin   varchar(16) NOT NULL DEFAULT '0.20',
    xNetworkDomain    varchar(128) NOT NULL DEFAULT '',
    xNetworkUserName  varchar(128) NOT NULL DEFAULT '',
    xNetworkUserPwd   varchar(512) NOT NULL DEFAULT '',
    xAllowBannerPage  boolean NOT NULL DEFAULT true,
    xBannerPageValue  text NOT NULL DEFAULT '',
    xVisibilityID     int NOT NULL DEFAULT 1,
    xIsActive         boolean NOT NULL DEFAULT true
);
CREATE UNIQUE INDEX fxix_Printers_Label ON dbo.fxtb_Printers (xDomainID, lower(xLabel));

-- Password-reset links: the token a link carries (reset.aspx?d=) and when it was made; a token is
-- good for the hours the portal sets (rpExpired) and is spent when the password is reset.
CREATE TABLE dbo.fxtb_Users_PwdResets (
    xToken  varchar(128) PRIMARY KEY,
    xUserID bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xCrDate timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

-- Delegation: a user (the delegator) gives other users (delegatees) a profile of what they may do
-- with the delegator's messages; a delegatee is in at most one profile of a delegator.
CREATE TABLE dbo.fxtb_DelgProfiles (
    xProfileID           serial PRIMARY KEY,
    xUserID              bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xProfileName         varchar(128) NOT NULL,
    xDescription         varchar(512) NOT NULL DEFAULT '',
    xAllowSend           int NOT NULL DEFAULT 0,
    xAllowMoveToTrash    boolean NOT NULL DEFAULT false,
    xAllowForwardToUser  boolean NOT NULL DEFAULT false,
    xAllowForwardToFax   boolean NOT NULL DEFAULT false,
    xAllowPrint          boolean NOT NULL DEFAULT false,
    xAllowResendMessage  boolean NOT NULL DEFAULT false,
    xAllowRetryFailed    boolean NOT NULL DEFAULT false,
    xAllowAssign         boolean NOT NULL DEFAULT false,
    xAllowDelete         boolean NOT NULL DEFAULT false,
    xAllowApproval       boolean NOT NULL DEFAULT false,
    xAllowTracking       boolean NOT NULL DEFAULT false,
    xAllowPersonalFolder int NOT NULL DEFAULT 0,
    xCrDate              timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_DelgProfiles_Name ON dbo.fxtb_DelgProfiles (xUserID, lower(xProfileName));

CREATE TABLE dbo.fxtb_DelgProfiles_Delegatees (
    xAssignID  bigserial PRIMARY KEY,
    xProfileID int NOT NULL REFERENCES dbo.fxtb_DelgProfiles (xProfileID) ON DELETE CASCADE,
    xUserID    bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    UNIQUE (xProfileID, xUserID)
);

-- A user's own addresses (its contact card), kinds as for contacts (xAddressTypeID); one primary
-- address of a kind; xNOR / xNOS: notify this address on receiving / on sending.
CREATE TABLE dbo.fxtb_Users_Addresses (
    xAddressID        bigserial PRIMARY KEY,
    xUserID           bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xAddressTypeID    int NOT NULL,
    xDisplayAddress   varchar(512) NOT NULL DEFAULT '',
    xCanonicalAddress varchar(512) NOT NULL DEFAULT '',
    xIsPrimary        boolean NOT NULL DEFAULT false,
    xNOR              boolean NOT NULL DEFAULT false,
    xNOS              boolean NOT NULL DEFAULT false,
    xSeq              int NOT NULL DEFAULT 0
);

-- Messages. xMsgTypeID 1 outbound, 2 inbound; xUserID the owner (the delegator of a message sent
-- on its behalf), xSentByUserID who sent it; xStatusID as the portal's message statuses (0
-- completed, 1 failed, 5 in queue, 6 in schedule, 15 cancelled, 19 on hold, ...); xSendTypeID as
-- Entity.Msg.SendType. xMessageNo is the number the user sees.
CREATE TABLE dbo.fxtb_Messages (
    xMessageID         bigserial PRIMARY KEY,
    xMessageNo         varchar(32) NOT NULL DEFAULT '',
    xMsgTypeID         int NOT NULL DEFAULT 1,
    xUserID            bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE SET NULL,
    xSentByUserID      bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE SET NULL,
    xDomainID          bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xSendTypeID        int NOT NULL DEFAULT 0,
    xSourceMessageID   bigint,
    xSenderName        varchar(256) NOT NULL DEFAULT '',
    xSenderCompName    varchar(256) NOT NULL DEFAULT '',
    xSubject           varchar(512) NOT NULL DEFAULT '',
    xNotes             text NOT NULL DEFAULT '',
    xPriority          int NOT NULL DEFAULT 60,
    xBillingCode       varchar(128) NOT NULL DEFAULT '',
    xNotifySendFailed  boolean NOT NULL DEFAULT false,
    xNotifySendSuccess boolean NOT NULL DEFAULT false,
    xNotifySendBatch   boolean NOT NULL DEFAULT false,
    xHoldPreview       boolean NOT NULL DEFAULT false,
    xScheduleDate      timestamp,
    xStatusID          int NOT NULL DEFAULT 5,
    xCrDate            timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE INDEX fxix_Messages_User ON dbo.fxtb_Messages (xUserID);

-- A message's recipients in order: an address of a kind (xAddressTypeID; 11 an internal user,
-- xUserID), from an address book (xContactID, xAddressID) or typed; xNotifyAddress: where the
-- outcome for this recipient is reported (IsRRFOn failed, IsRRSOn sent).
CREATE TABLE dbo.fxtb_Messages_Recipients (
    xRecipientID      bigserial PRIMARY KEY,
    xMessageID        bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xSeq              int NOT NULL DEFAULT 0,
    xName             varchar(256) NOT NULL DEFAULT '',
    xCompanyName      varchar(256) NOT NULL DEFAULT '',
    xAddressTypeID    int NOT NULL,
    xDisplayAddress   varchar(512) NOT NULL DEFAULT '',
    xCanonicalAddress varchar(512) NOT NULL DEFAULT '',
    xUserID           bigint,
    xContactID        bigint,
    xAddressID        bigint,
    xIsRRFOn          boolean NOT NULL DEFAULT false,
    xIsRRSOn          boolean NOT NULL DEFAULT false,
    xNotifyAddress    varchar(512) NOT NULL DEFAULT ''
);

-- A message's documents in order (xDocTypeID as Entity.Msg.DocTypes): a server document
-- (xDocumentID) or an uploaded file (xFileBytes); xFaxImage the fax TIFF of its pages.
CREATE TABLE dbo.fxtb_Messages_Documents (
    xMsgDocID   bigserial PRIMARY KEY,
    xMessageID  bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xSeq        int NOT NULL DEFAULT 0,
    xDocumentID bigint,
    xDocName    varchar(256) NOT NULL DEFAULT '',
    xDocTypeID  int NOT NULL DEFAULT 0,
    xIsMerge    boolean NOT NULL DEFAULT false,
    xFileBytes  bytea,
    xFaxImage   bytea,
    xPageCount  int NOT NULL DEFAULT 0
);

-- One transaction a recipient, and its transmissions (attempts at an address): the base row in
-- fxtb_Messages_Transmits_All (xBaseAddrTypeID the kind of address), the fax details in
-- fxtb_Messages_Transmits_2, an internal user's in fxtb_Messages_Transmits_11.
CREATE TABLE dbo.fxtb_Messages_Transacts (
    xMsgTransactID bigserial PRIMARY KEY,
    xMessageID     bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xRecipientID   bigint REFERENCES dbo.fxtb_Messages_Recipients (xRecipientID) ON DELETE CASCADE,
    xStatusID      int NOT NULL DEFAULT 5,
    xCrDate        timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

CREATE TABLE dbo.fxtb_Messages_Transmits_All (
    xMsgTransmitID  bigserial PRIMARY KEY,
    xMessageID      bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xMsgTransactID  bigint NOT NULL REFERENCES dbo.fxtb_Messages_Transacts (xMsgTransactID) ON DELETE CASCADE,
    xBaseAddrTypeID int NOT NULL,
    xStatusID       int NOT NULL DEFAULT 5,
    xCrDate         timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

CREATE TABLE dbo.fxtb_Messages_Transmits_2 (
    xMsgTransmitID bigint PRIMARY KEY REFERENCES dbo.fxtb_Messages_Transmits_All (xMsgTransmitID) ON DELETE CASCADE,
    xMsgTransactID bigint NOT NULL REFERENCES dbo.fxtb_Messages_Transacts (xMsgTransactID) ON DELETE CASCADE,
    xFaxNumber     varchar(128) NOT NULL DEFAULT '',
    xPageCountSent int NOT NULL DEFAULT 0,
    xAttempts      int NOT NULL DEFAULT 0,
    xStartDate     timestamp,
    xCompleteDate  timestamp,
    xAgentID       int,
    xPortNo        int,
    xErrorMsg      varchar(512) NOT NULL DEFAULT ''
);

CREATE TABLE dbo.fxtb_Messages_Transmits_11 (
    xMsgTransmitID bigint PRIMARY KEY REFERENCES dbo.fxtb_Messages_Transmits_All (xMsgTransmitID) ON DELETE CASCADE,
    xMsgTransactID bigint NOT NULL REFERENCES dbo.fxtb_Messages_Transacts (xMsgTransactID) ON DELETE CASCADE,
    xUserID        bigint,
    xPageCountSent int NOT NULL DEFAULT 0,
    xCompleteDate  timestamp
);

-- A message's tracking keys (a recipient's when xRecipientID is set).
CREATE TABLE dbo.fxtb_Messages_TrackRecs (
    xTrackRecID  bigserial PRIMARY KEY,
    xMessageID   bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xRecipientID bigint REFERENCES dbo.fxtb_Messages_Recipients (xRecipientID) ON DELETE CASCADE,
    xTrackCfgID  bigint NOT NULL,
    xDictValueID bigint,
    xTrackValue  varchar(512) NOT NULL DEFAULT ''
);

-- Mailboxes: a message in a user's folder (xFolderID as Entity.SystemFolder: 1001 inbox, 1002
-- outbox, 1003 sent, 1004 failed, 1005 cancelled, 1006 hold, 1007 trash, 1008 unrouted, 1011
-- approval, 1012 spam); whether the
-- user has read, printed, saved or forwarded it.
CREATE TABLE dbo.fxtb_Users_Messages (
    xUserMsgID bigserial PRIMARY KEY,
    xUserID    bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xMessageID bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xFolderID  int NOT NULL,
    xIsRead    boolean NOT NULL DEFAULT false,
    xIsPrinted boolean NOT NULL DEFAULT false,
    xIsSaved   boolean NOT NULL DEFAULT false,
    xIsForwarded boolean NOT NULL DEFAULT false,
    xCrDate    timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE INDEX fxix_Users_Messages_User ON dbo.fxtb_Users_Messages (xUserID, xFolderID);

-- Requests to approve a message before it is sent (xStatusID 0 pending, 1 approved, 2
-- disapproved, 3 cancelled), each to an approver.
CREATE TABLE dbo.fxtb_Messages_Approvals (
    xApprovalReqID  bigserial PRIMARY KEY,
    xMessageID      bigint NOT NULL REFERENCES dbo.fxtb_Messages (xMessageID) ON DELETE CASCADE,
    xApproverUserID bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xStatusID       int NOT NULL DEFAULT 0,
    xReply          varchar(512) NOT NULL DEFAULT '',
    xCrDate         timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

-- The action log (the administrator's audit): what a user (xUserID) did, for or on another user
-- (xSecUserID), in a group and a title (xActionGrp, xActionTitle, see Entity.Log.LogType), on an
-- object (xSourceContent, e.g. MESSAGE, and its xSourceID), from where, whether it failed, and an
-- administrator's comment.
CREATE TABLE dbo.fxtb_ActionLogs (
    xLogID         bigserial PRIMARY KEY,
    xUserID        bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE SET NULL,
    xSecUserID     bigint REFERENCES dbo.fxtb_Users (xUserID) ON DELETE SET NULL,
    xDomainID      bigint REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xActionID      int NOT NULL,
    xActionGrp     varchar(64) NOT NULL,
    xActionTitle   varchar(128) NOT NULL,
    xMessage       varchar(512) NOT NULL DEFAULT '',
    xSourceContent varchar(64) NOT NULL DEFAULT '',
    xSourceID      bigint NOT NULL DEFAULT 0,
    xDesc          varchar(512) NOT NULL DEFAULT '',
    xIPAddress     varchar(64) NOT NULL DEFAULT '',
    xIsError       boolean NOT NULL DEFAULT false,
    xExtraComment  text NOT NULL DEFAULT '',
    xCrDate        timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

-- Auto-purge profiles, one a domain (see Entity.Cfg.PurgeProfile); xLastPurgeDate: when it last ran.
CREATE TABLE dbo.fxtb_PurgeProfiles (
    xPurgeID             serial PRIMARY KEY,
    xDomainID            bigint NOT NULL UNIQUE REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
    xPurgeType           varchar(16) NOT NULL DEFAULT 'TRASH',
    xPurgeTime           varchar(4) NOT NULL DEFAULT '0000',
    xPurgeDay            int NOT NULL DEFAULT 999,
    xIsActive            boolean NOT NULL DEFAULT false,
    xPurgeDownloadOption int NOT NULL DEFAULT 0,
    xLastPurgeDate       timestamp
);

-- The installation's serial (none is seeded: a new installation has none) and its licensed modules.
CREATE TABLE dbo.fxtb_SysSerial (
    xSerialCode  varchar(128) PRIMARY KEY,
    xSerialType  varchar(64) NOT NULL DEFAULT '',
    xSerialName  varchar(256) NOT NULL DEFAULT '',
    xInstallDate timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE TABLE dbo.fxtb_SysLicenses (
    xLicType varchar(64) PRIMARY KEY,
    xLicCode varchar(128) NOT NULL DEFAULT ''
);

-- Documents printed with the print-to-fax driver, kept under a key (xPath) until they are sent.
CREATE TABLE dbo.fxtb_PDUploads (
    xPath      varchar(64) PRIMARY KEY,
    xUserID    bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xFileName  varchar(256) NOT NULL DEFAULT '',
    xFileBytes bytea NOT NULL,
    xCrDate    timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);

-- A user's own values of the domain's fax settings (e.g. FAX.SEND.LOCAL.CSID), set through the web services.
CREATE TABLE dbo.fxtb_Users_Configs (
    xUserID      bigint NOT NULL REFERENCES dbo.fxtb_Users (xUserID) ON DELETE CASCADE,
    xConfigID    varchar(64) NOT NULL REFERENCES dbo.fxtb_Configs (xConfigID),
    xConfigValue varchar(512) NOT NULL DEFAULT '',
    PRIMARY KEY (xUserID, xConfigID)
);

-- SQL Server stand-in (stubs/SqlServer/TSql.cs): what the given T-SQL of the reports (006) and the
-- report sites (005) needs besides the rewrite that DbUtil makes. The rewrite calls the function
-- and the operator by their dbo names (dbo is not on the search path, so nothing else sees them).

-- ISNULL(a, b): the first value, else the second.
CREATE FUNCTION dbo.isnull(anycompatible, anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)';

-- CONVERT(float, x): a datetime as SQL Server's float day number (days since 1900-01-01, the
-- time as the fraction of the day); a number as itself.
CREATE FUNCTION dbo.tsql_float(timestamp) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT CAST(EXTRACT(EPOCH FROM ($1 - TIMESTAMP ''1900-01-01'')) / 86400 AS double precision)';
CREATE FUNCTION dbo.tsql_float(double precision) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT $1';

-- String + string: concatenation (NULL when either is NULL, as SQL Server's default
-- CONCAT_NULL_YIELDS_NULL). Only text operands; numbers keep PostgreSQL's own +.
CREATE OPERATOR dbo.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- The fax agents under the name the given SQL uses.
CREATE VIEW dbo.fxtb_Agents AS
    SELECT xAgentID, xServerName FROM dbo.fxtb_FaxAgents;

-- One row a calendar day (xDate at midnight), from the day of xStart to the day of xEnd.
CREATE FUNCTION dbo.fxfn_Calendar_get(xStart timestamp, xEnd timestamp) RETURNS TABLE (xDate timestamp)
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CAST(d AS timestamp)
    FROM generate_series(date_trunc('day', xStart), date_trunc('day', xEnd), interval '1 day') AS d
$$;

-- The fax transmissions (fxtb_Messages_Transmits_2, xStartDate to xCompleteDate) of the messages
-- of a type (xMsgTypeID: 1 outbound, 2 inbound) that overlap [xStart, xEnd]: a row each, with the
-- seconds of the transmission within that range that fall in each hour of the day (x0am ... x11am,
-- x12pm ... x23pm), summed over the days. A transmission not completed (no xCompleteDate) has none.
CREATE FUNCTION dbo.fxfn_XmitTimeDisperse_get(xMsgType int, xStart timestamp, xEnd timestamp) RETURNS TABLE (
    xMsgTransmitID bigint,
    x0am numeric, x1am numeric, x2am numeric, x3am numeric, x4am numeric, x5am numeric,
    x6am numeric, x7am numeric, x8am numeric, x9am numeric, x10am numeric, x11am numeric,
    x12pm numeric, x13pm numeric, x14pm numeric, x15pm numeric, x16pm numeric, x17pm numeric,
    x18pm numeric, x19pm numeric, x20pm numeric, x21pm numeric, x22pm numeric, x23pm numeric)
    LANGUAGE sql STABLE AS $$
    WITH x AS (
        SELECT t2.xMsgTransmitID AS id, GREATEST(t2.xStartDate, xStart) AS s, LEAST(t2.xCompleteDate, xEnd) AS e
        FROM dbo.fxtb_Messages_Transmits_2 t2
            JOIN dbo.fxtb_Messages_Transacts t ON t.xMsgTransactID = t2.xMsgTransactID
            JOIN dbo.fxtb_Messages m ON m.xMessageID = t.xMessageID
        WHERE m.xMsgTypeID = xMsgType AND t2.xStartDate <= xEnd AND t2.xCompleteDate >= xStart
            AND t2.xStartDate <= t2.xCompleteDate
    ), h AS (
        SELECT x.id, CAST(EXTRACT(HOUR FROM b) AS int) AS hr,
               EXTRACT(EPOCH FROM LEAST(x.e, b + interval '1 hour') - GREATEST(x.s, b)) AS secs
        FROM x, generate_series(date_trunc('hour', x.s), x.e, interval '1 hour') AS b
    )
    SELECT h.id,
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 0), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 1), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 2), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 3), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 4), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 5), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 6), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 7), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 8), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 9), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 10), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 11), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 12), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 13), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 14), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 15), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 16), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 17), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 18), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 19), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 20), 0),
           COALESCE(sum(h.secs) FILTER (WHERE h.hr = 21), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 22), 0), COALESCE(sum(h.secs) FILTER (WHERE h.hr = 23), 0)
    FROM h
    GROUP BY h.id
$$;
