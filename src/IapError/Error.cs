using System;
using System.Linq;
using System.Text;

namespace IapError
{
    /// <summary>
    /// Error 에 대한 정보를 가진다 c#에서는 생성자 대신 이를 이용해서 초기화를 하자.
    /// </summary>
    [Serializable]
    public class Error
    {
        public string requestId;
        public string errorCode;
        public string errorMessage;
        /// <summary>
        /// Produces a multi-line dump: a header line, then requestId, errorCode and errorMessage,
        /// each on its own line.
        /// </summary>
        public String ToString()
        {
            StringBuilder sb = new StringBuilder("[Error]\n");
            sb.Append("requestId: " + requestId + "\n");
            sb.Append("errorCode: " + errorCode + "\n");
            sb.Append("errorMessage: " + errorMessage + "\n");
            return sb.ToString();
        }
    }
}
