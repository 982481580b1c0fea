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
    xLastLoginDate          timestamp,
    xLastLoginIP            varchar(64),
    xCrDate                 timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC')
);
CREATE UNIQUE INDEX fxix_Users_Name ON dbo.fxtb_Users (lower(xUserName));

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
-- xVisibilityID: 1 private, 2 public, 3 global, 4 disabled.
CREATE TABLE dbo.fxtb_AddrBooks (
    xAddrBookID         serial PRIMARY KEY,
    xDomainID           bigint NOT NULL REFERENCES dbo.fxtb_Domains (xDomainID) ON DELETE CASCADE,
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
CREATE UNIQUE INDEX fxix_AddrBooks_Name ON dbo.fxtb_AddrBooks (xDomainID, lower(xAddrBookName));

-- Contacts of an internal address book (xContactTypeID 1 contact, 2 contact group) and their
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
