// Helpers of the Telerik stand-in: reading rows of the data sources the pages bind (DataTable,
// DataView, DataSet, IDictionary, lists of objects) with case-insensitive field names.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web.UI;

namespace Telerik.Web.UI
{
    internal static class Data
    {
        public static IEnumerable Enumerate(object source)
        {
            if (source == null) return new object[0];
            if (source is DataSet) source = ((DataSet)source).Tables.Count > 0 ? ((DataSet)source).Tables[0] : null;
            if (source is DataTable) return ((DataTable)source).DefaultView;
            if (source is IListSource) return ((IListSource)source).GetList();
            if (source is IEnumerable) return (IEnumerable)source;
            return new[] { source };
        }

        public static object Eval(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            if (row is DataRowView)
            {
                var v = (DataRowView)row;
                var col = v.DataView.Table.Columns[field];
                return col == null ? null : v[col.Ordinal];
            }
            if (row is DataRow)
            {
                var r = (DataRow)row;
                var col = r.Table.Columns[field];
                return col == null ? null : r[col];
            }
            if (row is DictionaryEntry)
            {
                var d = (DictionaryEntry)row;
                if (field.Equals("Key", StringComparison.OrdinalIgnoreCase)) return d.Key;
                if (field.Equals("Value", StringComparison.OrdinalIgnoreCase)) return d.Value;
            }
            if (row is IDictionary && ((IDictionary)row).Contains(field)) return ((IDictionary)row)[field];
            var prop = TypeDescriptor.GetProperties(row).Find(field, true);
            if (prop != null) return prop.GetValue(row);
            try { return DataBinder.Eval(row, field); }
            catch (Exception) { return null; }
        }

        public static string Field(object row, string field)
        {
            return ToText(Eval(row, field));
        }

        public static string ToText(object v)
        {
            if (v == null || v is DBNull) return string.Empty;
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        /// <summary>Text and value of a list row: named fields, else a dictionary entry (value = key, text = value), else the row itself.</summary>
        public static void TextValue(object row, string textField, string valueField, out string text, out string value)
        {
            if (row is DictionaryEntry && string.IsNullOrEmpty(textField) && string.IsNullOrEmpty(valueField))
            {
                var d = (DictionaryEntry)row;
                text = ToText(d.Value);
                value = ToText(d.Key);
                return;
            }
            text = string.IsNullOrEmpty(textField) ? (string.IsNullOrEmpty(valueField) ? ToText(row) : Field(row, valueField)) : Field(row, textField);
            value = string.IsNullOrEmpty(valueField) ? text : Field(row, valueField);
        }
    }
}
