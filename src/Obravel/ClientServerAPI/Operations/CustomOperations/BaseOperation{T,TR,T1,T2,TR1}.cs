/*
 * Typed operation that sends a T request and turns the raw parameter dictionary back into a TR
 * response and a TR1 post-process object; Code is the byte value of the CodeType enum.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    using System;
    using System.Collections.Generic;

    using RequestAndResponse;

    using Utils;

    public abstract class BaseOperation<T, TR, T1, T2, TR1> : BaseOperation
        where T : BaseRequest
        where TR : BaseResponse
        where T1 : struct
        where T2 : struct
        where TR1 : DataTransferObjects.BaseDTO {
        protected OperationResponseHandler<TR> OnResponseHandler;

        protected abstract T1 CodeType { get; }

        protected abstract T2 ErrorCodeType { get; }

        protected BaseOperation() : base() {
        }

        public Action<TR1> OnPostProcessHandler { get; set; }

        public override byte Code { get { return Convert.ToByte(CodeType); } }

        public void SendRequest(OperationResponseHandler<TR> onResponse, T request, FailCallback onFail) {
            Log.i(request);
            SendRequest(onResponse, request.ToDictionary(), onFail);
        }

        /// <summary>
        /// The handlers are stored on the instance, so a second request sent before the first reply
        /// replaces the callbacks that reply will use.
        /// </summary>
        protected void SendRequest(OperationResponseHandler<TR> onResponse, Dictionary<byte, object> opParameters = null, FailCallback onFail = null) {
            OnResponseHandler = onResponse;
            OnFail = onFail;
            RequestAction.Invoke(Code, opParameters, IsEncrypted);
        }

        protected override void CallHandler(Dictionary<byte, object> dictionary) {
            if (OnResponseHandler != null) {
                // Activator needs TR to have a public constructor taking the dictionary. TR1 is
                // built the same way in PostProcess, and OnPostProcessHandler must be set because
                // PostProcess invokes it on success and failure alike.
                TR response = (TR)Activator.CreateInstance(typeof(TR), dictionary);
                Log.i(response);
                OnResponseHandler.Invoke(response);
            }
            PostProcess(dictionary);
        }

        protected override void PostProcess(Dictionary<byte, object> dictionary) {
            var x = (TR1)Activator.CreateInstance(typeof(TR1), dictionary);
            Log.i(x);
            OnPostProcessHandler(x);
        }
    }
}
