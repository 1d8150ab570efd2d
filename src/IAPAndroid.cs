/*
 * Asks the store for product data on a fixed set of product ids. It then sorts the reply into
 * resource packs and promotions and hands copies of both to the resources shop loader and the
 * promotion manager. Init sends the request and OnRequestProduct handles the reply, with the
 * inInited flag linking the two. Once Inited becomes true, nothing here sets it back to false,
 * even if a later reply fails.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils;

public class IAPAndroid : IIAP
{
    /// <summary>
    /// This is true from just before the request until the callback runs. Only OnRequestProduct
    /// clears it, so if no reply ever comes, every later Init returns at once.
    /// </summary>
    private bool inInited;
    /// <summary>
    /// This is set only after a non-null reply has been sorted and passed on, and it stays set for
    /// all later calls.
    /// </summary>
    private bool iapInited;

    private List<IAPProductInfo> resourcesProducts = new List<IAPProductInfo>();
    private List<IAPProductInfo> promotionsProducts = new List<IAPProductInfo>();

    /// <summary>
    /// These return whatever list is current. After each reply they point to new list objects, so a
    /// reference taken earlier does not see the update.
    /// </summary>
    public List<IAPProductInfo> ResourcesProducts { get { return resourcesProducts; } }
    public List<IAPProductInfo> PromotionsProducts { get { return promotionsProducts; } }

    public bool Inited { get { return iapInited; } }

    /// <summary>
    /// inInited blocks a second request while one is pending. The callback clears it, so Init can
    /// run again after a failed reply. Only the dictionary keys are requested; the values are not
    /// used to split products.
    /// </summary>
    public void Init()
    {
        if (inInited) return;

        string resType = "Resources";
        string proType = "Promotions";

        var productPriceDict = new Dictionary<string, string>{
            {"com.ralratia.elements.stackofcrystal",     resType},
            {"com.ralratia.elements.bagofcrystal",       resType},
            {"com.ralratia.elements.chestofcrystal",     resType},
            {"com.ralratia.elements.cartofcrystal",      resType},
            {"com.ralratia.elements.shipofcrystal",      resType},
            {"com.ralratia.elements.zeppelinofcrystal",  resType},
            {"com.ralratia.elements.stackofgold",        resType},
            {"com.ralratia.elements.bagofgold",          resType},
            {"com.ralratia.elements.chestofgold",        resType},
            {"com.ralratia.elements.cartofgold",         resType},
            {"com.ralratia.elements.shipofgold",         resType},
            {"com.ralratia.elements.zeppelinofgold",     resType},
            {"com.ralratia.elements.airforce",           proType},
            {"com.ralratia.elements.alchemistswonder",   proType},
            {"com.ralratia.elements.archersfervor",      proType},
            {"com.ralratia.elements.archersguidance",    proType},
            {"com.ralratia.elements.crystaldesire",      proType},
            {"com.ralratia.elements.crystalmadness",     proType},
            {"com.ralratia.elements.crystalmess",        proType},
            {"com.ralratia.elements.crystalpower",       proType},
            {"com.ralratia.elements.earthgear",          proType},
            {"com.ralratia.elements.fieryset",           proType},
            {"com.ralratia.elements.goldfever",          proType},
            {"com.ralratia.elements.goldmountains",      proType},
            {"com.ralratia.elements.goldrush",           proType},
            {"com.ralratia.elements.knightsascension",   proType},
            {"com.ralratia.elements.knightsvigilance",   proType},
            {"com.ralratia.elements.knightsembrace",     proType},
            {"com.ralratia.elements.potionmaster",       proType},
            {"com.ralratia.elements.potionsthirst",      proType},
            {"com.ralratia.elements.riversofgold",       proType},
            {"com.ralratia.elements.warriorstenacity",   proType},
            {"com.ralratia.elements.warriorswrath",      proType},
            {"com.ralratia.elements.warriorscalling",    proType},
            {"com.ralratia.elements.wellbrewedelixirs",  proType},
            {"com.ralratia.elements.archerswish",        proType},
            {"com.ralratia.elements.magicset",           proType},
            {"com.ralratia.elements.wizardsmind",        proType},
            {"com.ralratia.elements.wizardspower",       proType},
            {"com.ralratia.elements.wizardsmiracles",    proType},
        };
        Log.i("IAP.requestProductData");
        // There are 40 ids: 12 crystal or gold packs and 28 promotions. The order follows the
        // dictionary's enumeration and is not relied on, since OnRequestProduct sorts by item
        // type.
        string[] productList = new List<string>(productPriceDict.Keys).ToArray();
        // The flag is set before the request call, so a callback that runs inside
        // requestProductData can still clear it. Setting it after the call would leave it stuck at
        // true.
        inInited = true;

        // The same array is passed as both id arguments.
        IAP.requestProductData(productList, productList, OnRequestProduct);    
    }

    /// <summary>
    /// The lists are replaced, not cleared, so lists handed out earlier keep their old contents.
    /// Crystal and gold pack types go to resources, and every other type goes to promotions. A null
    /// product list leaves Inited unchanged, and the shop and promotions keep their old data.
    /// </summary>
    private void OnRequestProduct(List<IAPProduct> products)
    {
        inInited = false;
        // The lists are rebuilt before the null check. After a null reply, ResourcesProducts and
        // PromotionsProducts are empty even though the consumers keep their old data.
        resourcesProducts = new List<IAPProductInfo>();
        promotionsProducts = new List<IAPProductInfo>();

        if (products != null)
        {
            foreach (IAPProduct p in products)
            {
                // Null entries are skipped one by one, and the rest of the reply is still
                // processed.
                if (p == null)
                {
                    Log.i("productListReceived key == null");
                    continue;
                }

                var info = new IAPProductInfo(p);

                if (info.ItemType.IsCrystalPack() || info.ItemType.IsGoldPack())
                {
                    resourcesProducts.Add(info);
                }
                else
                {
                    promotionsProducts.Add(info);
                }
            }

            // Each consumer gets its own shallow copy of the list, so later replacement of the
            // fields here does not change what they hold. The IAPProductInfo objects themselves
            // are shared.
            ResourcesShopLoader.SetProductList(new List<IAPProduct>(resourcesProducts));
            PromotionManager.SetPromotions(new List<IAPProduct>(promotionsProducts));
            // Inited turns true only after both consumers have received their lists.
            iapInited = true;
        }
        else
        {
            // Nothing else happens on this path. Init can be called again because inInited was
            // already cleared.
            Log.i("OnRequestProduct failed products null");
        }
    }
}
