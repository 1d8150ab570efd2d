/*
 * Sends experience and level progress values as ints, both marked optional; with the parameterless
 * constructor both stay 0.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class CheatRequest : BaseRequest
    {
        public CheatRequest()
        {
        }

        /// <summary>
        /// Stores both values as given; negative numbers are not rejected here.
        /// </summary>
        public CheatRequest(int experience, int levelProgress)
        {
            Experience = experience;
            LevelProgress = levelProgress;
        }

        [DataMember(Code = (byte)ParameterCode.Experience, IsOptional = true)]
        public int Experience { get; set; }

        [DataMember(Code = (byte)ParameterCode.LevelProgress, IsOptional = true)]
        public int LevelProgress { get; set; }
    }
}
