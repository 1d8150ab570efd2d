using System.Collections.Generic;
using System.Linq;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P18: a pack of crystals or gold bought in the store; the billing stand-in refuses it unless the test says.</summary>
    public class PurchaseTests : HomeTest
    {
        [Fact]
        public void PackIsRefusedByTheStoreAndReachesTheServerOnlyOncePaid()
        {
            // What the store lists (the billing stand-in lists nothing).
            ResourcesShopLoader.SetProductList(new List<IAPProduct>
            {
                new IAPProduct { productId = PurchasesTool.ProductIdPrefix + "bagofcrystal", price = "4.99", currencyCode = "USD" }
            });
            ScreenController.LoadScreen(NPC.ScreenNames.ResourceShop);
            EngineHost.RunFor(1);
            ResourcesShopItem pack = Find<ResourcesShopItem>();
            Assert.Equal("€50 + 5", pack.description.text);

            Funds funds = new Funds(AccountState.Funds);
            Click(pack, "ButtonClicked");
            Assert.Equal(0, Sent(CustomOperationCode.BuyResources));
            Assert.Null(PurchasesTool.UnfinishedPurchase);

            // The server verifies no store purchase: it refuses it, and credits nothing.
            IAP.testPurchasesSucceed = true;
            Click(pack, "ButtonClicked");

            Assert.Equal(1, Sent(CustomOperationCode.BuyResources));
            Assert.Null(PurchasesTool.UnfinishedPurchase);
            Assert.True(AlertManager.IsVisible());
            Assert.Equal(funds, AccountState.Funds);
            Assert.Equal(funds.Crystal, Accounts[AccountState.Id].Crystal);
        }
    }
}
