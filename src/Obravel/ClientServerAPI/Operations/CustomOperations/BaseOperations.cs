/*
 * Registry of operations keyed by their one-byte Code, filled by subclasses through Add and
 * queried through TryGetOperation.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Utils;

    public abstract class BaseOperations {
        private readonly IDictionary<byte, BaseOperation> _operations;

        protected BaseOperations() {
            _operations = new Dictionary<byte, BaseOperation>();
        }

        public bool TryGetOperation(byte operationCode, out BaseOperation operation) {
            return _operations.TryGetValue(operationCode, out operation);
        }

        /// <summary>
        /// Dictionary.Add throws if two operations share a Code.
        /// </summary>
        protected void Add(BaseOperation operation) {
            _operations.Add(operation.Code, operation);
        }

        protected void ValidateOperations() {
        }
    }
}
