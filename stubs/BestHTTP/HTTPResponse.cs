// Stand-in for BestHTTP's HTTPResponse (status and body of a finished request).
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly byte[] data;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            StatusCode = statusCode;
            this.data = data ?? new byte[0];
        }

        public int StatusCode { get; private set; }

        /// <summary>
        /// True for a 2xx status and for 304 (not modified).
        /// </summary>
        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }
}
