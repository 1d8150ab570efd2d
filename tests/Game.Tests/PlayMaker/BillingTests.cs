using Xunit;

namespace Game.Tests.PlayMaker
{
    public class BillingTests : GameTest
    {
        [Fact]
        public void PurchaseIsCancelledUnlessTheTestItselfPays()
        {
            bool paid = true;
            string error = null;
            IAP.purchaseConsumableProduct("com.ralratia.elements.bagofgold", (ok, e) => { paid = ok; error = e; });
            Assert.False(paid);
            Assert.Equal("cancelled", error);

            IAP.testPurchasesSucceed = true;
            IAP.purchaseConsumableProduct("com.ralratia.elements.bagofgold", (ok, e) => { paid = ok; error = e; });
            Assert.True(paid);
            Assert.Null(error);
        }
    }
}
