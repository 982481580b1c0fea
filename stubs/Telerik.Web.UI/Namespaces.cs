// Stand-in for the Telerik sub-namespaces the portal imports (Telerik.Web.UI.Calendar,
// Telerik.Web.UI.Upload, Telerik.Web.Data, Telerik.Web.Data.Extensions) with the one type each needs.
using System;

namespace Telerik.Web.UI.Calendar
{
    public class SelectedDateChangedEventArgs : EventArgs
    {
        public SelectedDateChangedEventArgs(DateTime? oldDate, DateTime? newDate) { OldDate = oldDate; NewDate = newDate; }
        public DateTime? OldDate { get; private set; }
        public DateTime? NewDate { get; private set; }
    }
}

namespace Telerik.Web.UI.Upload
{
    public class RadUploadContext
    {
        public static RadUploadContext Current { get { return null; } }
    }
}

namespace Telerik.Web.Data
{
    public class DataSourceMarker { }
}

namespace Telerik.Web.Data.Extensions
{
    public static class DataExtensions { }
}
