/*
 * Carries a resource-package purchase from client to server: the package byte, price, price text,
 * store receipt, billing data and signature, and a storage version, each tagged with a parameter
 * code and marked optional. GetPurchaseSystem then picks the purchase system from the client's
 * platform and from which of the proof fields are filled in.
 */
using System;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class BuyResourcesRequest : BaseRequest
    {
        public BuyResourcesRequest()
        {
        }

        /// <summary>
        /// Stores every argument as given and checks nothing; GetPurchaseSystem reads only Receipt,
        /// BillingData and BillingSignature.
        /// </summary>
        public BuyResourcesRequest(byte resourcePackage, float price, string fullPrice, string receipt,
            string billingData, string billingSignature, int storageVersion)
        {
            ResourcePackage = resourcePackage;
            Price = price;
            FullPrice = fullPrice;
            Receipt = receipt;
            BillingData = billingData;
            BillingSignature = billingSignature;
            StorageVersion = storageVersion;
        }

        [DataMember(Code = (byte) ParameterCode.RurPackage, IsOptional = true)]
        public byte ResourcePackage { get; set; }

        [DataMember(Code = (byte) ParameterCode.Price, IsOptional = true)]
        public float Price { get; set; }

        /// <summary>
        /// FullPrice is sent under the CurrencyCode parameter code, not a price code.
        /// </summary>
        [DataMember(Code = (byte) ParameterCode.CurrencyCode, IsOptional = true)]
        public string FullPrice { get; set; }

        [DataMember(Code = (byte) ParameterCode.Receipt, IsOptional = true)]
        public string Receipt { get; set; }

        [DataMember(Code = (byte) ParameterCode.Data, IsOptional = true)]
        public string BillingData { get; set; }

        [DataMember(Code = (byte) ParameterCode.Signature, IsOptional = true)]
        public string BillingSignature { get; set; }

        [DataMember(Code = (byte) ParameterCode.StorageVersion, IsOptional = true)]
        public int StorageVersion { get; set; }

        /// <summary>
        /// Android needs both BillingData and BillingSignature non-empty, while Ios and WP8 need
        /// only Receipt. An Android request with BillingData set but an empty BillingSignature
        /// falls through to Free, as does any platform value not listed. A receipt sent from
        /// Android is ignored.
        /// </summary>
        public PurchaseSystemType GetPurchaseSystem(DevicePlatformType clientPlatform)
        {
            switch (clientPlatform)
            {
                case DevicePlatformType.Android:
                    if (!String.IsNullOrEmpty(BillingData) && !String.IsNullOrEmpty(BillingSignature))
                    {
                        return PurchaseSystemType.Android;
                    }
                    break;
                case DevicePlatformType.Ios:
                    if (!String.IsNullOrEmpty(Receipt))
                    {
                        return PurchaseSystemType.IOs;
                    }
                    break;
                case DevicePlatformType.WP8:
                    if (!String.IsNullOrEmpty(Receipt))
                    {
                        return PurchaseSystemType.WindowsPhone;
                    }
                    break;
            }


            return PurchaseSystemType.Free;
        }
    }
}
