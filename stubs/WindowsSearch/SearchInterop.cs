// Stand-in for Microsoft.Search.Interop (the Windows Search type library): a search manager
// that hands out catalog managers, whose query helpers build the Windows Search SQL for a
// catalog from the select columns, where restrictions and sorting set on them. The SQL runs
// over OLE DB with the Search.CollatorDSO provider named in ConnectionString, which only a
// machine with Windows Search has.
using System.Text;

namespace Microsoft.Search.Interop
{
    public enum _SEARCH_TERM_EXPANSION
    {
        SEARCH_TERM_NO_EXPANSION = 0,
        SEARCH_TERM_PREFIX_ALL = 1,
        SEARCH_TERM_STEM_ALL = 2
    }

    public interface ISearchQueryHelper
    {
        string ConnectionString { get; }

        string QuerySelectColumns { get; set; }

        string QueryWhereRestrictions { get; set; }

        string QuerySorting { get; set; }

        _SEARCH_TERM_EXPANSION QueryTermExpansion { get; set; }

        string GenerateSQLFromUserQuery(string pszQuery);
    }

    public interface ISearchCatalogManager
    {
        string Name { get; }

        ISearchQueryHelper GetQueryHelper();
    }

    public interface ISearchManager
    {
        ISearchCatalogManager GetCatalog(string pszCatalog);
    }

    public class CSearchManagerClass : ISearchManager
    {
        public virtual ISearchCatalogManager GetCatalog(string pszCatalog)
        {
            return new SearchCatalogManager(pszCatalog);
        }
    }

    internal class SearchCatalogManager : ISearchCatalogManager
    {
        public SearchCatalogManager(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public ISearchQueryHelper GetQueryHelper()
        {
            return new SearchQueryHelper(Name);
        }
    }

    internal class SearchQueryHelper : ISearchQueryHelper
    {
        private readonly string _catalog;

        public SearchQueryHelper(string catalog)
        {
            _catalog = catalog;
            // The item URL comes first, so columns added with "," follow it.
            QuerySelectColumns = "System.ItemUrl";
            QueryWhereRestrictions = string.Empty;
            QuerySorting = string.Empty;
        }

        public string ConnectionString => "Provider=Search.CollatorDSO;Extended Properties='Application=Windows';";

        public string QuerySelectColumns { get; set; }

        public string QueryWhereRestrictions { get; set; }

        public string QuerySorting { get; set; }

        public _SEARCH_TERM_EXPANSION QueryTermExpansion { get; set; }

        public string GenerateSQLFromUserQuery(string pszQuery)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT ").Append(QuerySelectColumns);
            sql.Append(" FROM \"").Append(_catalog).Append("\"..SCOPE()");
            string terms = (pszQuery ?? string.Empty).Trim();
            string where = (QueryWhereRestrictions ?? string.Empty).Trim();
            if (terms.Length > 0)
            {
                sql.Append(" WHERE CONTAINS('\"").Append(terms.Replace("'", "''").Replace("\"", "\"\"")).Append("\"')");
                if (where.Length > 0)
                {
                    sql.Append(' ').Append(where);
                }
            }
            else if (where.Length > 0)
            {
                // The restrictions are written to follow a condition ("AND ..."), so a leading
                // AND is dropped when they stand alone.
                if (where.StartsWith("AND ", System.StringComparison.OrdinalIgnoreCase))
                {
                    where = where.Substring(4);
                }
                sql.Append(" WHERE ").Append(where);
            }
            if (!string.IsNullOrEmpty(QuerySorting))
            {
                sql.Append(" ORDER BY ").Append(QuerySorting);
            }
            return sql.ToString();
        }
    }
}
