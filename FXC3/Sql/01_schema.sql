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
