/*
 * Drives a sell operation built on BaseOperation through its reply, failure and event paths,
 * recording each callback as a string so a test can assert their order. The constructor runs anew
 * for each test. It replaces the static RequestAction and sends one request for item 9, so every
 * list opens with that "sent" entry.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Xunit;

namespace Game.Tests.Library
{
    public class BaseOperationTests
    {
        /// <summary>
        /// Replies and events must carry 17 to be handled; the tests use 18 as a code that does not
        /// match.
        /// </summary>
        private enum TestCode : byte { Sell = 17 }

        private enum TestError : short { Failed = 3 }

        private class SellOperation : BaseOperation<SellItemRequest, SellItemResponse, TestCode, TestError, ChangePropertiesDTO>
        {
            protected override TestCode CodeType { get { return TestCode.Sell; } }
            protected override TestError ErrorCodeType { get { return TestError.Failed; } }
        }

        private readonly List<string> _seen = new List<string>();
        private readonly SellOperation _operation = new SellOperation();
        private readonly MemoryLog _log = MemoryLog.Install();

        public BaseOperationTests()
        {
            // A reply without gold leaves the tail empty, giving the "post gold " entry the
            // failure and event tests expect.
            _operation.OnPostProcessHandler = dto => _seen.Add("post gold " + dto.ChangeGold);
            BaseOperation.RequestAction = (code, parameters, encrypted) =>
            {
                _seen.Add("sent " + code + " item " + parameters[185] + " encrypted " + encrypted);
                return true;
            };
            _operation.SendRequest(r => _seen.Add("reply " + r.ItemId), new SellItemRequest(9L), error => _seen.Add("fail " + error));
        }

        [Fact]
        public void RequestGoesThroughRequestActionAndReplyReachesHandlerThenPostProcess()
        {
            // Success with item 9 and gold 40: the reply callback runs before post-processing.
            _operation.OnOperationResponse(new CustomOperationResponse(17, 0, new Dictionary<byte, object> { { 185, 9L }, { 100, 40 } }));

            Assert.Equal(new[] { "sent 17 item 9 encrypted False", "reply 9", "post gold 40" }, _seen);
        }

        [Fact]
        public void FailedReplyCallsFailCallbackAndStillPostProcesses()
        {
            // Error code 3 takes the fail callback, and post-processing still runs on the empty
            // parameters.
            _operation.OnOperationResponse(new CustomOperationResponse(17, 3, new Dictionary<byte, object>()));

            Assert.Equal(new[] { "sent 17 item 9 encrypted False", "fail 3", "post gold " }, _seen);
        }

        [Fact]
        public void ReplyOrEventForAnotherCodeIsDroppedAndLogged()
        {
            // Code 18 does not match, so neither call reaches a callback, and each logs one error
            // line.
            _operation.OnOperationResponse(new CustomOperationResponse(18, 0, new Dictionary<byte, object> { { 185, 9L } }));
            _operation.OnEvent(new CustomEventData(18, new Dictionary<byte, object>()));

            Assert.Single(_seen);
            Assert.Equal(2, _log.Lines.FindAll(l => l.StartsWith("E ") && l.Contains("different operationCode")).Count);
        }

        [Fact]
        public void EventTakesTheSuccessPath()
        {
            // An event with the matching code takes the reply path with its own item, 4, then
            // post-processing.
            _operation.OnEvent(new CustomEventData(17, new Dictionary<byte, object> { { 185, 4L } }));

            Assert.Equal(new[] { "sent 17 item 9 encrypted False", "reply 4", "post gold " }, _seen);
        }
    }
}
