/*
 * Base for a client operation identified by a one-byte Code, which receives both responses to its
 * requests and server events carrying that code. A response or event with another code is logged
 * and dropped. A response with a nonzero ReturnCode goes to CallFailHandler, which invokes the
 * failure callback with that code; any other response goes to CallHandler. Both paths end in
 * PostProcess with the parameter dictionary, so subclasses post-process errors as well as
 * successes.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    using System;
    using System.Collections.Generic;

    using Utils;
    using Utils.Extentions;

    public abstract class BaseOperation {
        protected FailCallback OnFail;
        private OperationResponseHandler _onResponseResponseHandler;

        protected BaseOperation() { }

        public abstract byte Code { get; }

        /// <summary>
        /// Sends a request as an operation code, a parameter dictionary and an encryption flag; it
        /// is static and shared by every operation, so it has to be assigned before any request is
        /// sent.
        /// </summary>
        public static Func<byte, Dictionary<byte, object>, bool, bool> RequestAction { get; set; }

        public void OnOperationResponse(CustomOperationResponse operationResponse) {
            if (operationResponse.OperationCode != Code) {
                Log.e("OnOperationResponse different operationCode: {0} Code: {1}",
                             (BaseOperationCode)operationResponse.OperationCode,
                             Code);
                return;
            }
            if (operationResponse.ReturnCode != 0) {
                Log.e("OnOperationResponse code: {0} errorCode: {1}",
                             (BaseOperationCode)operationResponse.OperationCode,
                             operationResponse.ReturnCode);
                CallFailHandler(operationResponse.ReturnCode, operationResponse.Parameters);
                return;
            }

            CallOperationHandler(operationResponse);
        }

        private void CallOperationHandler(CustomOperationResponse operationResponse) {
            CallHandler(operationResponse.Parameters);
        }

        /// <summary>
        /// Events take the same CallHandler path as successful responses, since they carry no
        /// return code.
        /// </summary>
        public void OnEvent(CustomEventData eventData) {
            if (eventData.Code != Code) {
                Log.e("OnEvent different operationCode: {0} Code: {1}",
                             (BaseOperationCode)eventData.Code,
                             Code);
                return;
            }

            Log.i("OnEvent code: {0}", (BaseOperationCode)eventData.Code);

            CallEventHandler(eventData);
        }

        private void CallEventHandler(CustomEventData eventData) {
            CallHandler(eventData.Parameters);
        }

        protected virtual void CallFailHandler(short errorCode, Dictionary<byte, object> dictionary) {
            if (OnFail != null) OnFail.Invoke(errorCode);
            PostProcess(dictionary);
        }

        protected virtual void CallHandler(Dictionary<byte, object> dictionary) {
            if (_onResponseResponseHandler != null) _onResponseResponseHandler.Invoke(dictionary);
            PostProcess(dictionary);
        }

        protected abstract void PostProcess(Dictionary<byte, object> dictionary);

        protected virtual bool IsEncrypted {
            get { return false; }
        }
    }
}
