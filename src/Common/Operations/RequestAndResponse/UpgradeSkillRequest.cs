/*
 * Request naming the skill to upgrade as one byte under ParameterCode.SkillNumber, marked as
 * required.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpgradeSkillRequest : BaseRequest
    {
        public UpgradeSkillRequest() { }

        /// <summary>
        /// The byte is stored unchecked, so a value outside the documented 1–3 range reaches the
        /// reader unchanged.
        /// </summary>
        public UpgradeSkillRequest(byte skillNumber)
        {
            SkillNumber = skillNumber;
        }


        /// <summary>
        /// Номер навыка [1-3]
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.SkillNumber, IsOptional = false)]
        public byte SkillNumber { get; set; }
    }
}
