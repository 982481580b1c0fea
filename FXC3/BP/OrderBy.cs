namespace FXC3.BP
{
    /// <summary>Sort direction a grid passes with its sort column.</summary>
    public enum OrderBy
    {
        None = 0,
        ASC = 1,
        DESC = 2,
        Ascending = ASC,
        Decending = DESC,
        Descending = DESC,
        NONE = None,
        NON = None,
        Asc = ASC,
        Desc = DESC,
        UnOrderBy = None,
        Default = None,
        ASCENDING = ASC,
        DESCENDING = DESC,
        UnSorted = None
    }
}
