/*
 * Pairs the change-language request and response types with the ChangeLanguage operation code and
 * ChangeLanguageFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ChangeLanguageOperation : CustomBaseOperation<ChangeLanguageRequest, ChangeLanguageResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeLanguage; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ChangeLanguageFailed; }
        }
    }
}
