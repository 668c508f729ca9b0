namespace PoINT.Tools
{
    internal enum SearchRequest
    {
        Text,
        Error,
        Warning
    }

    /// <summary>
    /// What a search looks for. The text is kept in upper case, as the search compares it with
    /// the upper-cased message column.
    /// </summary>
    internal class MySearchRequest
    {
        public SearchRequest _request;
        public string _text;

        public MySearchRequest(SearchRequest request, string text)
        {
            _request = request;
            _text = text.ToUpper();
        }
    }
}
