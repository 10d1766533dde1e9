using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// One key of the Localization sheet: its Id and one text per language column ("EN", "AR").
    /// </summary>
    public class LocalizationRow : IGoogle2uRow
    {
        private readonly Dictionary<string, string> columns;

        public LocalizationRow(Dictionary<string, string> columns)
        {
            this.columns = columns;
        }

        public IEnumerable<string> ColumnNames
        {
            get { return columns.Keys; }
        }

        /// <summary>
        /// Empty for a column the row does not have.
        /// </summary>
        public string GetStringData(string colID)
        {
            string text;
            return columns.TryGetValue(colID, out text) && text != null ? text : string.Empty;
        }
    }
}
