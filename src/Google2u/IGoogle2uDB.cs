namespace Google2u
{
    /// <summary>
    /// A sheet whose rows are found by key name.
    /// </summary>
    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_RowString);
    }
}
