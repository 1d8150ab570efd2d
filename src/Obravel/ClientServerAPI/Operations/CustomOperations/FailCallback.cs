/*
 * Callback that takes a short error code and returns nothing.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    public delegate void FailCallback(short errorCode);
}
