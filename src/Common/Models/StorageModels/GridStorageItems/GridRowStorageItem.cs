/*
 * Common base type for the rows stored inside a grid storage item.
 */
namespace Common.Models.StorageModels.GridStorageItems {
    using Obravel.ClientServerAPI.Models.Storage;

    public abstract class GridRowStorageItem : BaseStorageItem {}
}
