/*
 * Defines the common base for every custom operation here, which sends post-processing to the peer
 * listener's property update, and the authenticate operation, which is marked as encrypted.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public abstract class CustomBaseOperation<T, TR> : Obravel.ClientServerAPI.Operations.CustomOperations.BaseOperation<T, TR, CustomOperationCode, CustomErrorCode, DataTransferObjects.ChangePropertiesDTO>
        where T : Obravel.ClientServerAPI.Operations.RequestAndResponse.BaseRequest
        where TR : Obravel.ClientServerAPI.Operations.RequestAndResponse.BaseResponse
    {
        protected CustomBaseOperation()
        {
            // Instance is read each time an operation is built, so the handler is bound to the
            // listener that exists at that moment.
            OnPostProcessHandler = PhotonPeerListener.Instance.UpdateChangedProperties;
        }
    }

    public class AuthenticateOperation : CustomBaseOperation<AuthenticateRequest, AuthenticateResponse>
    {
        protected override CustomOperationCode CodeType { get { return CustomOperationCode.Authenticate; } }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.AuthenticateFailed; }
        }

        /// <summary>
        /// Encrypted, like the finish-level, raid, dungeon and tower-level operations; the other
        /// operations keep the base value.
        /// </summary>
        protected override bool IsEncrypted { get { return true; } }
    }
}
