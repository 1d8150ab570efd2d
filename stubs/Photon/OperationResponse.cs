// Stand-in for the Photon client library (ExitGames.Client.Photon): the messages between a peer and its
// server (a request, its reply, an event), each a code and a table of parameters keyed by byte. Written
// from the game's callers.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        /// <summary>0 when the operation succeeded; otherwise the server's error code.</summary>
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        /// <summary>The parameter, or null when the reply lacks it.</summary>
        public object this[byte parameterCode]
        {
            get { return Parameters.GetValueOrDefault(parameterCode); }
        }

        public string ToStringFull()
        {
            return string.Format("OperationResponse {0}: ReturnCode: {1} ({2}). Parameters: {3}", OperationCode, ReturnCode, DebugMessage, Parameters.ToStringFull());
        }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        /// <summary>The parameter, or null when the event lacks it.</summary>
        public object this[byte key]
        {
            get { return Parameters.GetValueOrDefault(key); }
        }
    }
}
