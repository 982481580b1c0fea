// Stand-in for SQL Server. The product ran on SQL Server; the report library's queries
// (006_reportlib: R1, rp_obPortUtilPct) and the report sites' combo queries (005's Default page)
// are T-SQL and stay as they are written. FXC3.DL.DC.DbUtil passes every command text through
// TSql.Rewrite before it runs on PostgreSQL; the rest of what that SQL needs is in the schema
// (FXC3/Sql/01_schema.sql, section "SQL Server stand-in": dbo.isnull, dbo.tsql_float, the text
// operator dbo.+, the view dbo.fxtb_Agents and the table functions dbo.fxfn_Calendar_get and
// dbo.fxfn_XmitTimeDisperse_get).
//
// The rewrites (keywords case-insensitive; never inside string literals, quoted identifiers or
// comments; nested calls are rewritten from the inside):
//   x WITH (NOLOCK)                    -> x
//   CONVERT(varchar, x, 101)           -> to_char(x, 'MM/DD/YYYY')
//   CONVERT(varchar, x, 23) (or 023)   -> to_char(x, 'YYYY-MM-DD')
//   CONVERT(varchar[(n)], x)           -> CAST(x AS varchar[(n)])       (nvarchar the same)
//   CONVERT(numeric(p,s), x)           -> CAST(x AS numeric(p,s))       (decimal the same)
//   CONVERT(float, x)                  -> dbo.tsql_float(x): a datetime gives SQL Server's float
//                                         day number (days since 1900-01-01), a number itself
//   CONVERT(datetime, x)               -> CAST(x AS timestamp)
//   DATEADD(SECOND|MINUTE|HOUR|DAY, n, x) (and ss/s, mi/n, hh, dd/d)
//                                      -> (x + make_interval(secs|mins|hours|days => n))
//   ISNULL(a, b)                       -> dbo.isnull(a, b)  (the schema's function; dbo is not on
//                                         the search path, and PostgreSQL has no ISNULL function)
//   a + N'...' / N'...' + a            -> a OPERATOR(dbo.+) N'...'  (string concatenation, the
//                                         schema's text operator; no other + is touched)
// Anything else passes unchanged: CONVERT with another type or style (so PostgreSQL's own
// convert(bytes, src, dest) and convert_to/convert_from), words that only contain these names,
// qualified names (x.isnull), parameters (@x). TOP is not rewritten: the given SQL does not use it.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace FXC3.DL.DC
{
    /// <summary>Rewrites the SQL Server forms of the given T-SQL for PostgreSQL (see the top of the file).</summary>
    public static class TSql
    {
        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            return RewriteText(sql);
        }

        private static string RewriteText(string s)
        {
            var o = new StringBuilder(s.Length + 16);
            int i = 0;
            bool afterNLiteral = false; // the last token was an N'...' literal
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { o.Append(c); i++; continue; }
                if (c == '-' && At(s, i + 1) == '-')
                {
                    int e = s.IndexOf('\n', i); e = e < 0 ? s.Length : e;
                    o.Append(s, i, e - i); i = e; continue;
                }
                if (c == '/' && At(s, i + 1) == '*')
                {
                    int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); e = e < 0 ? s.Length : e + 2;
                    o.Append(s, i, e - i); i = e; continue;
                }
                if (c == '\'' || c == '"' || (c == '$' && DollarTag(s, i) != null))
                {
                    int e = SkipLiteral(s, i);
                    o.Append(s, i, e - i); i = e; afterNLiteral = false; continue;
                }
                if (c == '@')
                {
                    int e = i + 1;
                    while (e < s.Length && IsIdentPart(s[e])) e++;
                    o.Append(s, i, e - i); i = e; afterNLiteral = false; continue;
                }
                if (char.IsDigit(c))
                {
                    int e = i + 1;
                    while (e < s.Length && (IsIdentPart(s[e]) || s[e] == '.')) e++;
                    o.Append(s, i, e - i); i = e; afterNLiteral = false; continue;
                }
                if (IsIdentStart(c))
                {
                    int e = i + 1;
                    while (e < s.Length && IsIdentPart(s[e])) e++;
                    string word = s.Substring(i, e - i);
                    // A prefixed string literal: N'...' (national), E'...' (escapes), B'...', X'...'.
                    if (At(s, e) == '\'' && word.Length == 1)
                    {
                        int le = SkipLiteral(s, e);
                        o.Append(s, i, le - i); i = le;
                        afterNLiteral = word == "N" || word == "n";
                        continue;
                    }
                    afterNLiteral = false;
                    bool qualified = i > 0 && s[i - 1] == '.';
                    string upper = word.ToUpperInvariant();
                    if (!qualified && upper == "WITH")
                    {
                        int end = MatchNoLock(s, e);
                        if (end > 0)
                        {
                            while (o.Length > 0 && char.IsWhiteSpace(o[o.Length - 1])) o.Length--;
                            i = end; continue;
                        }
                    }
                    if (!qualified && (upper == "CONVERT" || upper == "DATEADD" || upper == "ISNULL"))
                    {
                        int open = SkipSpace(s, e);
                        int close = At(s, open) == '(' ? FindClose(s, open) : -1;
                        if (close > 0)
                        {
                            var args = SplitArgs(s.Substring(open + 1, close - open - 1));
                            if (upper == "ISNULL" && args.Count == 2)
                            {
                                // Only the name changes; the arguments are scanned as they come.
                                o.Append("dbo.isnull"); i = e; continue;
                            }
                            string rep = upper == "CONVERT" ? Convert(args) : upper == "DATEADD" ? DateAdd(args) : null;
                            if (rep != null) { o.Append(rep); i = close + 1; continue; }
                        }
                    }
                    o.Append(word); i = e; continue;
                }
                if (c == '+')
                {
                    int n = SkipSpace(s, i + 1);
                    bool nextIsNLiteral = (At(s, n) == 'N' || At(s, n) == 'n') && At(s, n + 1) == '\'';
                    o.Append(afterNLiteral || nextIsNLiteral ? "OPERATOR(dbo.+)" : "+");
                    i++; afterNLiteral = false; continue;
                }
                o.Append(c); i++; afterNLiteral = false;
            }
            return o.ToString();
        }

        private static readonly Regex TypeName = new Regex(@"^([A-Za-z_][A-Za-z0-9_]*)\s*(?:\(\s*(\d+|max)\s*(?:,\s*(\d+)\s*)?\))?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>CONVERT(type, expr[, style]); null when the form is not one of the rewrites.</summary>
        private static string Convert(List<string> args)
        {
            if (args.Count < 2 || args.Count > 3) return null;
            var m = TypeName.Match(args[0].Trim());
            if (!m.Success) return null;
            string type = m.Groups[1].Value.ToLowerInvariant();
            string len = m.Groups[2].Success ? m.Groups[2].Value : null;
            string scale = m.Groups[3].Success ? m.Groups[3].Value : null;
            string style = args.Count == 3 ? args[2].Trim() : null;
            string expr = RewriteText(args[1]).Trim();
            switch (type)
            {
                case "varchar":
                case "nvarchar":
                    if (scale != null) return null;
                    if (style != null)
                    {
                        int st;
                        if (!int.TryParse(style, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out st)) return null;
                        if (st == 101) return "to_char(" + expr + ", 'MM/DD/YYYY')";
                        if (st == 23) return "to_char(" + expr + ", 'YYYY-MM-DD')";
                        return null;
                    }
                    return "CAST(" + expr + " AS varchar" + (len == null || len.Equals("max", StringComparison.OrdinalIgnoreCase) ? "" : "(" + len + ")") + ")";
                case "numeric":
                case "decimal":
                    if (style != null || (len != null && len.Equals("max", StringComparison.OrdinalIgnoreCase))) return null;
                    return "CAST(" + expr + " AS numeric" + (len == null ? "" : "(" + len + (scale == null ? "" : "," + scale) + ")") + ")";
                case "float":
                    if (style != null || len != null) return null;
                    return "dbo.tsql_float(" + expr + ")";
                case "datetime":
                    if (style != null || len != null) return null;
                    return "CAST(" + expr + " AS timestamp)";
                default:
                    return null;
            }
        }

        /// <summary>DATEADD(unit, n, x); null for another unit.</summary>
        private static string DateAdd(List<string> args)
        {
            if (args.Count != 3) return null;
            string field;
            switch (args[0].Trim().ToLowerInvariant())
            {
                case "second": case "ss": case "s": field = "secs => CAST({0} AS double precision)"; break;
                case "minute": case "mi": case "n": field = "mins => CAST({0} AS int)"; break;
                case "hour": case "hh": field = "hours => CAST({0} AS int)"; break;
                case "day": case "dd": case "d": field = "days => CAST({0} AS int)"; break;
                default: return null;
            }
            string n = RewriteText(args[1]).Trim(), x = RewriteText(args[2]).Trim();
            return "(" + x + " + make_interval(" + string.Format(field, n) + "))";
        }

        /// <summary>The end of "WITH (NOLOCK)" when s continues so after the word WITH at e; else -1.</summary>
        private static int MatchNoLock(string s, int e)
        {
            int p = SkipSpace(s, e);
            if (At(s, p) != '(') return -1;
            p = SkipSpace(s, p + 1);
            if (p + 6 > s.Length || string.Compare(s, p, "NOLOCK", 0, 6, StringComparison.OrdinalIgnoreCase) != 0 || IsIdentPart(At(s, p + 6))) return -1;
            p = SkipSpace(s, p + 6);
            return At(s, p) == ')' ? p + 1 : -1;
        }

        /// <summary>The index of the parenthesis closing the one at open (literals skipped); -1 if none.</summary>
        private static int FindClose(string s, int open)
        {
            int depth = 0;
            for (int i = open; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'' || c == '"' || (c == '$' && DollarTag(s, i) != null)) { i = SkipLiteral(s, i) - 1; continue; }
                if (c == '(') depth++;
                else if (c == ')' && --depth == 0) return i;
            }
            return -1;
        }

        /// <summary>The arguments of a call: its text split at the commas outside parentheses and literals.</summary>
        private static List<string> SplitArgs(string inner)
        {
            var list = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < inner.Length; i++)
            {
                char c = inner[i];
                if (c == '\'' || c == '"' || (c == '$' && DollarTag(inner, i) != null)) { i = SkipLiteral(inner, i) - 1; continue; }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0) { list.Add(inner.Substring(start, i - start)); start = i + 1; }
            }
            list.Add(inner.Substring(start));
            return list;
        }

        /// <summary>The end (exclusive) of the literal or quoted identifier starting at i.</summary>
        private static int SkipLiteral(string s, int i)
        {
            char q = s[i];
            if (q == '$')
            {
                string tag = DollarTag(s, i);
                int e = s.IndexOf(tag, i + tag.Length, StringComparison.Ordinal);
                return e < 0 ? s.Length : e + tag.Length;
            }
            // E'...' takes backslash escapes (PostgreSQL).
            bool escapes = q == '\'' && i > 0 && (s[i - 1] == 'E' || s[i - 1] == 'e') && (i < 2 || !IsIdentPart(s[i - 2]));
            for (int j = i + 1; j < s.Length; j++)
            {
                if (escapes && s[j] == '\\') { j++; continue; }
                if (s[j] == q)
                {
                    if (At(s, j + 1) == q) { j++; continue; }
                    return j + 1;
                }
            }
            return s.Length;
        }

        /// <summary>The dollar-quote tag ($$ or $name$) starting at i, or null ($1 is a parameter).</summary>
        private static string DollarTag(string s, int i)
        {
            if (i > 0 && IsIdentPart(s[i - 1])) return null;
            int j = i + 1;
            if (j < s.Length && IsIdentStart(s[j])) { while (j < s.Length && IsIdentPart(s[j]) && s[j] != '$') j++; }
            return At(s, j) == '$' ? s.Substring(i, j - i + 1) : null;
        }

        private static int SkipSpace(string s, int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            return i;
        }

        private static char At(string s, int i) { return i >= 0 && i < s.Length ? s[i] : '\0'; }
        private static bool IsIdentStart(char c) { return char.IsLetter(c) || c == '_'; }
        private static bool IsIdentPart(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '$'; }
    }
}
