using System.Collections.Generic;
using System.Text;

namespace com.minera.Mvvm.Utilities.Uri
{
    /// <summary>
    /// Builds a service address: a base address, an optional action as the last path part, and
    /// the parameters as an escaped query.
    /// </summary>
    public class UriQueryBuilder
    {
        private readonly string BaseUri;
        private readonly string Action;

        public UriQueryBuilder(string baseUri)
            : this(baseUri, null)
        {
        }

        public UriQueryBuilder(string baseUri, string action)
        {
            BaseUri = baseUri;
            Action = action;
            Parameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Name and value of each query parameter, in the order they are added.
        /// </summary>
        public Dictionary<string, string> Parameters { get; private set; }

        public string FormattedUri
        {
            get
            {
                StringBuilder result = new StringBuilder(BaseUri);

                if (!string.IsNullOrEmpty(Action))
                {
                    if (!BaseUri.EndsWith("/"))
                    {
                        result.Append('/');
                    }

                    result.Append(Action);
                }

                char separator = BaseUri.Contains("?") ? '&' : '?';

                foreach (KeyValuePair<string, string> parameter in Parameters)
                {
                    result.Append(separator);
                    result.Append(System.Uri.EscapeDataString(parameter.Key));
                    result.Append('=');
                    result.Append(System.Uri.EscapeDataString(parameter.Value ?? ""));
                    separator = '&';
                }

                return result.ToString();
            }
        }
    }
}
