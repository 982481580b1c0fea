-- Seed of a new install: the root domain and one system administrator (role 1), whose sign-in
-- the README gives. No serial, licence or key is seeded.
INSERT INTO dbo.fxtb_Domains (xDomainID, xDomainName, xDescription) VALUES (1, 'Root', 'Root domain');
SELECT setval('dbo.fxtb_domains_xdomainid_seq', 1);
INSERT INTO dbo.fxtb_Domains_Joints VALUES (1, 1);
INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName, xRoleID)
VALUES (1, 'admin', crypt('admin', gen_salt('bf')), 'System Administrator', 1);
