namespace Google2u
{
    /// <summary>
    /// One row of a sheet: its text by column name.
    /// </summary>
    public interface IGoogle2uRow
    {
        string GetStringData(string colID);
    }
}
