namespace GalraNo.EventsManagement.Abstractions.Models.Import
{
    /// <summary>
    /// Import (excel) file content
    /// </summary>
    public sealed class ImportData
    {
        /// <summary>
        /// One entry per worksheet line.
        /// </summary>
        public ImportModelFields[] Models {  get; set; }
    }

    /// <summary>
    /// Import field names from header and field values from import lines in an Excel worksheet (one import line is one model)
    /// </summary>
    public sealed class ImportModelFields
    {
        /// <summary>
        /// Pairs of header name and cell value, e.g. "FirstName" and "Ann".
        /// </summary>
        public System.Collections.Generic.KeyValuePair<string, string>[] FieldValueSet { get; set; }
    }
}
