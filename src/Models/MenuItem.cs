namespace TelneTo.Models
{
    /// <summary>
    /// One side-menu entry. MenuListView binds its rows to Title and IconSource by name, and
    /// RootPage.NavigateTo switches on TargetType.
    /// </summary>
    public class MenuItem
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public string TargetType { get; set; }
    }
}
