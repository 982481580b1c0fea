/*
 * Validates and stores an administrator's blacklist subscriptions and tracking-key data:
 * tracking-key configurations, the dictionaries their values can come from, and the entries of
 * those dictionaries. Every statement appends ScopeSql to its domain test, so reads, changes and
 * deletions reach only rows of the acting user's domains, and rows outside them count as missing.
 * Each save method checks its input first. It then either updates by a positive ID or inserts and
 * returns the new ID from RETURNING. A duplicate name is reported through the error code and
 * message handed to ExecuteUnique or QueryUnique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FXC3.Entity.Cfg;

namespace FXC3.BP
{
    /// <summary>The administrator's blacklist subscriptions and tracking keys.</summary>
    internal partial class AdminManager
    {
        #region Blacklist subscriptions
        /// <summary>
        /// Both statements run as one batch. subsList holds user IDs to subscribe, but unsubsList
        /// holds subscription row IDs (xBLsID), not user IDs. Users outside the acting user's
        /// domains are skipped silently in both halves, and an empty list leaves its half without
        /// effect.
        /// </summary>
        public void BLSubscription(long blpID, List<long> subsList, List<long> unsubsList)
        {
            // The publication is checked first so that an unknown publication raises an error
            // instead of the batch quietly changing nothing.
            if (Query("SELECT 1 FROM dbo.fxtb_BlackListPubs WHERE xBLpID = @id", P("@id", blpID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.BlackListPubNotFound, "The blacklist publication does not exist.", false);
            // ON CONFLICT turns an already subscribed user into a no-op instead of a key
            // violation. The DELETE also requires the subscription to belong to this publication,
            // so row IDs of other publications are ignored.
            Execute(@"INSERT INTO dbo.fxtb_BlackListSubs (xBLpID, xUserID)
                      SELECT @id, xUserID FROM dbo.fxtb_Users WHERE xUserID = ANY(@subs) AND xDomainID IN " + ScopeSql + @"
                      ON CONFLICT (xBLpID, xUserID) DO NOTHING;
                      DELETE FROM dbo.fxtb_BlackListSubs s USING dbo.fxtb_Users u
                      WHERE s.xBLsID = ANY(@unsubs) AND s.xBLpID = @id AND u.xUserID = s.xUserID AND u.xDomainID IN " + ScopeSql,
                P("@id", blpID), P("@subs", Ids(subsList)), P("@unsubs", Ids(unsubsList)));
        }
        #endregion

        #region Tracking keys
        public long SaveTrackConfig(TrackCfg cfg)
        {
            if (string.IsNullOrWhiteSpace(cfg.DisplayLabel))
                throw new FXCException(ErrorCodes.TrackLabelRequired, "Enter the display label.", true);
            // A minimum below 0 is rejected, and so is a maximum below the minimum. For example,
            // minimum 5 with maximum 3 is rejected, while 0 and 0 passes.
            if (cfg.MinLenSet < 0 || cfg.MaxLenSet < cfg.MinLenSet)
                throw new FXCException(ErrorCodes.TrackLengthInvalid, "The maximum length must not be less than the minimum length.", true);
            // Formats 7 and 8 need a custom pattern. Only format 8 is compiled below as a .NET
            // regular expression, so a format-7 mask is stored as given.
            if ((cfg.DataFormat == 7 || cfg.DataFormat == 8) && string.IsNullOrWhiteSpace(cfg.CustomFormat))
                throw new FXCException(ErrorCodes.TrackFormatRequired, "Enter the mask or regular expression.", true);
            if (cfg.DataFormat == 8)
            {
                // The Regex is built only so that a parse error surfaces as an ArgumentException;
                // the object itself is discarded.
                try { new Regex(cfg.CustomFormat); }
                catch (ArgumentException ex) { throw new FXCException(ErrorCodes.TrackFormatRequired, "The regular expression is not valid: " + ex.Message, true); }
            }
            const string exists = "A tracking key with this label already exists in the domain.";
            // @mask keeps CustomFormat only for formats 7 and above, so moving a key to a lower
            // format stores an empty pattern. A @dict of 0 becomes NULL through NULLIF in both
            // statements.
            var p = new[] { P("@label", cfg.DisplayLabel.Trim()), P("@format", cfg.DataFormat), P("@min", cfg.MinLenSet), P("@max", cfg.MaxLenSet),
                            P("@req", cfg.IsRequired), P("@active", cfg.IsActive), P("@mask", cfg.DataFormat >= 7 ? cfg.CustomFormat : string.Empty),
                            P("@dict", cfg.SetDictID), P("@id", cfg.TrackCfgID), P("@dmn", cfg.DomainID) };
            // The update does not set xDomainID, so a key keeps its domain and cfg.DomainID is not
            // used on this path. A zero row count means the key is missing or outside the acting
            // user's domains.
            if (cfg.TrackCfgID > 0)
            {
                if (ExecuteUnique(ErrorCodes.TrackLabelExists, exists,
                        @"UPDATE dbo.fxtb_TrackCfgs SET xDisplayLabel = @label, xDataFormat = @format, xMinLen = @min, xMaxLen = @max,
                                 xIsRequired = @req, xIsActive = @active, xCustomFormat = @mask, xDictID = NULLIF(@dict, 0)
                          WHERE xTrackCfgID = @id AND xDomainID IN " + ScopeSql, p) == 0)
                    throw new FXCException(ErrorCodes.TrackCfgNotFound, "The tracking key does not exist.", false);
                return cfg.TrackCfgID;
            }
            // Only a new key goes through CheckDomain, because only the insert writes @dmn.
            CheckDomain(cfg.DomainID);
            var dt = QueryUnique(ErrorCodes.TrackLabelExists, exists,
                @"INSERT INTO dbo.fxtb_TrackCfgs (xDomainID, xDisplayLabel, xDataFormat, xMinLen, xMaxLen, xIsRequired, xIsActive, xCustomFormat, xDictID)
                  VALUES (@dmn, @label, @format, @min, @max, @req, @active, @mask, NULLIF(@dict, 0)) RETURNING xTrackCfgID", p);
            // RETURNING yields one row that holds the new xTrackCfgID.
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        public void DeleteTrackConfigList(List<long> trackCfgIDs)
        {
            // IDs that are unknown or outside the acting user's domains are skipped without an
            // error.
            Execute("DELETE FROM dbo.fxtb_TrackCfgs WHERE xTrackCfgID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@ids", trackCfgIDs.Select(i => (int)i).ToArray()));
        }

        public int SaveTrackDictionary(TrackDict dict)
        {
            if (string.IsNullOrWhiteSpace(dict.Name))
                throw new FXCException(ErrorCodes.DictNameRequired, "Enter the dictionary name.", true);
            // CheckDomain runs for updates too, because the update sets xDomainID = @dmn and so
            // can move a dictionary to another domain.
            CheckDomain(dict.DomainID);
            const string exists = "A dictionary with this name already exists in the domain.";
            var p = new[] { P("@id", dict.DictionaryID), P("@dmn", dict.DomainID), P("@name", dict.Name.Trim()), P("@user", dict.UserID),
                            P("@vis", dict.VisibilityID), P("@active", dict.IsActive) };
            // xUserID is written only on insert, so the creating user stays recorded when the
            // dictionary is edited later.
            if (dict.DictionaryID > 0)
            {
                if (ExecuteUnique(ErrorCodes.DictExists, exists,
                        @"UPDATE dbo.fxtb_TrackDicts SET xDomainID = @dmn, xDictName = @name, xVisibilityID = @vis, xIsActive = @active
                          WHERE xDictID = @id AND xDomainID IN " + ScopeSql, p) == 0)
                    throw new FXCException(ErrorCodes.DictNotFound, "The dictionary does not exist.", false);
                return dict.DictionaryID;
            }
            var dt = QueryUnique(ErrorCodes.DictExists, exists,
                @"INSERT INTO dbo.fxtb_TrackDicts (xDomainID, xDictName, xUserID, xVisibilityID, xIsActive)
                  VALUES (@dmn, @name, @user, @vis, @active) RETURNING xDictID", p);
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        public void DeleteTrackDictionaryList(List<int> dictIDs)
        {
            // Dictionaries outside the acting user's domains, and unknown IDs, are skipped
            // silently.
            Execute("DELETE FROM dbo.fxtb_TrackDicts WHERE xDictID = ANY(@ids) AND xDomainID IN " + ScopeSql, P("@ids", Ids(dictIDs)));
        }

        public void SaveTrackDictEntry(TrackDictValue entry)
        {
            if (string.IsNullOrWhiteSpace(entry.EntryName))
                throw new FXCException(ErrorCodes.EntryNameRequired, "Enter the entry name.", true);
            // Entry type 2 is an auto number and needs an IncrementBy of 1 or more; for example, 0
            // is rejected. Other types are saved with whatever increment they carry.
            if (entry.EntryTypeID == 2 && entry.IncrementBy < 1)
                throw new FXCException(ErrorCodes.EntryIncrementInvalid, "An auto number needs an increment of 1 or more.", true);
            // The entry's dictionary must belong to the acting user's domains. One fragment serves
            // both the update and the insert.
            const string inScope = " AND xDictID IN (SELECT xDictID FROM dbo.fxtb_TrackDicts WHERE xDomainID IN " + ScopeSql + ")";
            var p = new[] { P("@id", entry.DictValueID), P("@dict", entry.DictID), P("@name", entry.EntryName.Trim()), P("@value", entry.EntryValue),
                            P("@type", entry.EntryTypeID), P("@auto", entry.EntryAutoNumber), P("@inc", entry.IncrementBy) };
            // On update, the filter tests the row's own xDictID, so @dict is not used there and an
            // entry cannot move to another dictionary. On insert, the Replace turns the filter
            // into a test on @dict, giving "WHERE true AND @dict IN (...)", so the SELECT yields
            // one row or none.
            int n = entry.DictValueID > 0
                ? Execute(@"UPDATE dbo.fxtb_TrackDicts_Values SET xEntryName = @name, xEntryValue = @value, xEntryTypeID = @type,
                                   xEntryAutoNumber = @auto, xIncrementBy = @inc WHERE xDictValueID = @id" + inScope, p)
                : Execute(@"INSERT INTO dbo.fxtb_TrackDicts_Values (xDictID, xEntryName, xEntryValue, xEntryTypeID, xEntryAutoNumber, xIncrementBy)
                            SELECT @dict, @name, @value, @type, @auto, @inc WHERE true" + inScope.Replace("xDictID IN", "@dict IN"), p);
            // A zero count covers both a missing entry on update and an out-of-scope dictionary on
            // insert, and both are reported as a missing dictionary.
            if (n == 0) throw new FXCException(ErrorCodes.DictNotFound, "The dictionary does not exist.", false);
        }

        public void DeleteTrackEntryList(List<int> dictValueIDs)
        {
            // Entries are deleted only when their dictionary lies in the acting user's domains;
            // others are skipped silently.
            Execute(@"DELETE FROM dbo.fxtb_TrackDicts_Values WHERE xDictValueID = ANY(@ids)
                        AND xDictID IN (SELECT xDictID FROM dbo.fxtb_TrackDicts WHERE xDomainID IN " + ScopeSql + ")", P("@ids", Ids(dictValueIDs)));
        }
        #endregion
    }
}
