/*
 * Asks to rename the user to NewName, a string sent under the Name parameter code and marked
 * non-optional; the constructor does no length or empty check.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeNameRequest : BaseRequest
    {
        public ChangeNameRequest()
        {
        }

        public ChangeNameRequest(string newName)
        {
            NewName = newName;
        }

        [DataMember(Code = (byte)ParameterCode.Name, IsOptional = false)]
        public string NewName { get; set; }
    }
}
