// Stand-in for the BestHTTP library: the form fields of a request, sent url-encoded.
using System.Collections.Generic;
using System.Net.Http;

namespace BestHTTP.Forms
{
    /// <summary>
    /// One field of a form.
    /// </summary>
    public class HTTPFieldData
    {
        public string Name { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// The fields added with HTTPRequest.AddField, in the order they were added. They are sent as
    /// application/x-www-form-urlencoded (a null value as an empty one).
    /// </summary>
    public class HTTPFormBase
    {
        public HTTPFormBase()
        {
            Fields = new List<HTTPFieldData>();
        }

        public List<HTTPFieldData> Fields { get; private set; }

        public void AddField(string fieldName, string value)
        {
            HTTPFieldData field = new HTTPFieldData();
            field.Name = fieldName;
            field.Text = value;
            Fields.Add(field);
        }

        internal HttpContent CreateContent()
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>(Fields.Count);
            foreach (HTTPFieldData field in Fields)
                pairs.Add(new KeyValuePair<string, string>(field.Name ?? string.Empty, field.Text ?? string.Empty));
            return new FormUrlEncodedContent(pairs);
        }
    }
}
