/*
 * Checks that Operations registers each of its operation properties under a distinct code. It also
 * checks that a request goes out through the static BaseOperation.RequestAction hook and that a
 * reply, looked up by its code, reaches the request's callback. xUnit builds a new instance for
 * each test, so each test gets a fresh recorder on that hook (filling _sent) and a captured log.
 * Dispose clears the hook again.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Game.Tests.Library;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Xunit;

namespace Game.Tests.Data
{
    public class OperationsTests : System.IDisposable
    {
        private readonly MemoryLog _log = MemoryLog.Install();
        private readonly Operations _operations = new Operations();
        private readonly List<string> _sent = new List<string>();

        public OperationsTests()
        {
            // Records each request as "code:key=value,..." and reports success, so the tests can
            // compare what was sent as plain strings.
            BaseOperation.RequestAction = (code, parameters, encrypted) =>
            {
                _sent.Add(code + ":" + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
                return true;
            };
        }

        public void Dispose()
        {
            // The hook is static, so a recorder left in place would keep collecting later tests'
            // requests into this instance's list.
            BaseOperation.RequestAction = null;
        }

        [Fact]
        public void EveryOperationIsRegisteredUnderItsOwnCode()
        {
            // Reads every public property of Operations by reflection and casts it to
            // BaseOperation, so a property of any other type fails the test with a cast error.
            var created = typeof(Operations).GetProperties().Select(p => (BaseOperation)p.GetValue(_operations)).ToList();

            // Two operations sharing a code would lower this count of distinct codes below 54.
            Assert.Equal(54, created.Select(op => op.Code).Distinct().Count());
            foreach (var operation in created)
            {
                BaseOperation registered;
                Assert.True(_operations.TryGetOperation(operation.Code, out registered), operation.GetType().Name);
                Assert.Same(operation, registered);
            }
            BaseOperation none;
            // Code 0 belongs to no operation.
            Assert.False(_operations.TryGetOperation(0, out none));
        }

        [Fact]
        public void RequestIsSentWithItsCodeAndTheReplyFoundByCodeReachesTheHandler()
        {
            var bought = -1;
            _operations.BuyItemOp.SendRequest(r => bought = r.Items.Count, new BuyItemRequest(191), error => bought = error);

            // The request went out once, under code 218, with one parameter: key 184 holding the
            // item id 191.
            Assert.Equal(new[] { "218:184=191" }, _sent);
            BaseOperation operation;
            Assert.True(_operations.TryGetOperation((byte)CustomOperationCode.BuyItem, out operation));
            // The reply carries one item entry and gold 900. The success callback sets bought to
            // the item count, 1, and the gold shows up in the log as a stats update.
            operation.OnOperationResponse(new CustomOperationResponse(218, 0, new Dictionary<byte, object>
            {
                { ParameterCode.Item, new List<Dictionary<byte, object>> { new Dictionary<byte, object>() } },
                { (byte)CustomParameterCode.Gold, 900 }
            }));

            Assert.Equal(1, bought);
            Assert.Contains(_log.Lines, l => l.Contains("Updating stats gold = 900"));
        }
    }
}
