/*
 * Selects the ResourcesShopItemType values numbered 20 to 98, leaving out MagePackage, as the keys
 * of a smart shop grid. Each selected value maps directly to a ResourcesSmartShopSK row key.
 * Values outside that range never appear in InnerKeys.
 */
using System.Collections.Generic;
using Common.Models.StorageModels;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;
using Obravel.ClientServerAPI.Utils;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ResourcesSmartShopGSI : GridStorageItem<ResourcesShopItemType, ResourcesSmartShopGRSI, ResourcesSmartShopSK>
    {
        protected override IEnumerable<ResourcesShopItemType> InnerKeys
        {
            get {
                foreach( var element in EnumExt.Elements<ResourcesShopItemType>() )
                {
                    // Example: members with byte values 19 or 99 are skipped, while 20 and 98 are
                    // kept unless the member is MagePackage.
                    if( (byte)element < (byte)20 )
                        continue;
                    if( (byte)element > (byte)98 )
                        continue;
                    if( element == ResourcesShopItemType.MagePackage )
                        continue;

                    yield return element;
                }
            }
        }

        protected override ResourcesSmartShopSK GetStorageKey(ResourcesShopItemType key)
        {
            return new ResourcesSmartShopSK(key);
        }

        protected override ResourcesSmartShopSK GetStorageKey(string key)
        {
            // Enum.Parse returns a boxed enum, and unboxing it to byte works only if the enum's
            // underlying type is byte; otherwise it throws InvalidCastException.
            return this.GetStorageKey((ResourcesShopItemType)(byte)System.Enum.Parse(typeof(ResourcesShopItemType), key));
        }

        protected override int Count { get { return 79; } }
    }

}
