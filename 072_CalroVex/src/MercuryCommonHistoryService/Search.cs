using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;

using Microsoft.Search.Interop;

namespace CalroVex.MercuryCommonHistoryService
{
    /// <summary>
    /// Builds and runs Windows Search SQL queries against the SystemIndex catalog over OLE DB.
    /// </summary>
    public static class Search
    {
        /// <summary>
        /// build query for one specific experiment (based on workid property)
        /// </summary>
        /// <param name="workId">The work id of the item to find.</param>
        /// <param name="properties">The list of properties to select.</param>
        /// <returns> ISearchQueryHelper </returns>

        public static ISearchQueryHelper BuildQuery(UInt32 workId, List<string> properties)
        {
            // Build a query to find all properties [ columns ] + filename for this x
            var manager = new CSearchManagerClass();
            var catalogManager = (ISearchCatalogManager)manager.GetCatalog("SystemIndex");
            var helper = catalogManager.GetQueryHelper();

            // Default sorting
            helper.QuerySorting = "System.Filename ASC";   // can be changed
                                                            // turn off thesaurus expansion
            helper.QueryTermExpansion = _SEARCH_TERM_EXPANSION.SEARCH_TERM_NO_EXPANSION;
            // set up where restriction (i.e search scope)
            helper.QueryWhereRestrictions = "AND scope='file:'"; // Restrict our queries to files on the filesystem
            // only include the item with this work id
            helper.QueryWhereRestrictions += " AND workid=" + workId.ToString() + " ";
            // select list of columns (properties) we will display/access
            foreach (var p in properties)
            {
                // The columns are appended after the helper's default select list, which supplies
                // the item URL at position 0 that Record reads.
                helper.QuerySelectColumns += "," + p;
            }
            return helper;
        }

        /// <summary>
        /// Return query to find all files whose name ends with the given extension
        /// </summary>
        /// <param name="extension">extension of the file</param>
        /// <param name="properties">The List of string </param>
        /// <returns> ISearchQueryHelper </returns>

        public static ISearchQueryHelper BuildQuery(string extension, List<string> properties)
        {
            // Build a query to find all properties [ columns ] + filename for this x
            var manager = new CSearchManagerClass();
            var catalogManager = (ISearchCatalogManager)manager.GetCatalog("SystemIndex");
            var helper = catalogManager.GetQueryHelper();

            // Default sorting
            helper.QuerySorting = "System.Filename ASC";   // can be changed
                                                            // turn off thesaurus expansion
            helper.QueryTermExpansion = _SEARCH_TERM_EXPANSION.SEARCH_TERM_NO_EXPANSION;
            // set up where restriction (i.e search scope)
            helper.QueryWhereRestrictions = "AND scope='file:'"; // Restrict our queries to files on the filesystem
                                                                 // only include files with the given extension
            helper.QueryWhereRestrictions += " AND System.FileName LIKE '%" + (extension ?? string.Empty).Replace("'", "''") + "' ";
            // select list of columns (properties) we will display/access
            foreach (var p in properties)
            {
                helper.QuerySelectColumns += "," + p;
            }
            return helper;
        }

        /// <summary>
        /// Executes teh query.
        /// </summary>
        /// <param name="queryHelper">The info needed to run the query.</param>
        /// <returns> List<Record>, containing the attributes for the given search 
        /// related specificaton.</returns>
        internal static List<Record> ExecuteQuery(ISearchQueryHelper queryHelper)
        {
            var lr = new List<Record>();

            var lls = new List<List<string>>();

            using (var connection = new OleDbConnection(queryHelper.ConnectionString))
            {
                connection.Open();
                // A single space as the user query adds no search terms, so only the where
                // restrictions select the rows.
                using (var command = new OleDbCommand(queryHelper.GenerateSQLFromUserQuery(" "), connection))
                {
                    using (var oleDbDataReader = command.ExecuteReader())
                    {
                        try
                        {
                            // A row that fails partway is kept with the columns read so far;
                            // Record then throws when it reads a missing index.
                            while (oleDbDataReader.Read())
                            {
                                try
                                {
                                    var ls = new List<string>();
                                    lls.Add(ls);
                                    for (var i = 0; i < oleDbDataReader.FieldCount; i++)
                                    {
                                        if (!oleDbDataReader.IsDBNull(i))
                                        {
                                            var o = oleDbDataReader.GetValue(i);
                                            // Int32 columns such as workid are stored as invariant
                                            // text, and every other non-null value is cast to
                                            // string, so any other column type makes the row fail.
                                            if ("Int32" == o.GetType().Name)
                                            {
                                                ls.Add(((System.Int32)o).ToString(CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                ls.Add((string)o);
                                            }
                                        }
                                        else
                                        {
                                            ls.Add(null);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Records are built only after the reader is drained, and one bad row
                            // throws out and discards all the rows.
                            lls.ForEach(ls => { lr.Add(new Record(ls)); });
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
            }

            return lr;
        }
    }
}
