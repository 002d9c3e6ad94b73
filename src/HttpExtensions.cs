/*
 * Adds or replaces one query-string parameter and returns a new Uri built from the old one.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace SolteDex
{
    public static class HttpExtensions
    {
        public static Uri AddQuery(this Uri uri, string name, string value)
        {
            var httpValueCollection = HttpUtility.ParseQueryString(uri.Query);

            // Removing first makes an existing key get replaced, not given a second value.
            httpValueCollection.Remove(name);
            httpValueCollection.Add(name, value);

            var ub = new UriBuilder(uri);
            ub.Query = httpValueCollection.ToString();

            return ub.Uri;
        }
    }
}
