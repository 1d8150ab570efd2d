/*
 * Marker that ServerOperationMapper looks for when choosing which properties to map.
 */
namespace Obravel.ClientServerAPI.Operations {
    public sealed class DataMemberAttribute : ObjectDataMemberAttributeBase {
    }
}
