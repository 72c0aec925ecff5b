/*
 * Carries SQL error details across the service boundary as a fault detail, serialized through its
 * three DataMember properties.
 */
using System.Runtime.Serialization;

namespace RemoteLib
{
    [DataContract]
    public class TabloAdiFault
    {
        private string _faultCode;
        private string _message;
        private string _reason;

        [DataMember]
        public string FaultCode
        {
            get { return _faultCode; }
            set { _faultCode = value; }
        }
        [DataMember]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        [DataMember]
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
        /// <summary>
        /// Arguments arrive as code, message, then reason; the one shown caller passes a fixed
        /// code, the SqlException text and a fixed reason.
        /// </summary>
        public TabloAdiFault(string faultCode, string message, string reason)
        {
            Reason = reason; Message = message; FaultCode = faultCode;
        }
    }
}
