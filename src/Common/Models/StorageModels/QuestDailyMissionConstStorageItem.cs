/*
 * Holds sixteen integer constants for daily mission rewards: a base value and a per-level
 * coefficient for reward amount and experience, for each of four location types. GetAmountAndExp
 * picks the pair for a location and computes both results as linear functions of reward level.
 */
namespace Common.Models.StorageModels {
    using System.Collections.Generic;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Obravel.ClientServerAPI.Models.Storage;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    public class QuestDailyMissionConstStorageItem : BaseStorageItem {
        /// <summary>
        /// Column i is read by the getter that uses index i. The types, DescriptionSource and
        /// getters must stay in the same order.
        /// </summary>
        protected override IList<BaseDataType> BaseDataTypesSource =>
            new List<BaseDataType>
                              {
                                  BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, 
                                  BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, 
                                  BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, 
                                  BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int
                              };

        protected override string[] DescriptionSource
            => new[]
                   {
                       "DefaultAmountForest", "AmountCoeffForest",
                       "DefaultAmountDesert", "AmountCoeffDesert",
                       "DefaultAmountSwamp", "AmountCoeffSwamp",
                       "DefaultAmountWinter", "AmountCoeffWinter",
                       "DefaultExpForest", "ExpCoeffForest",
                       "DefaultExpDesert", "ExpCoeffDesert",
                       "DefaultExpSwamp", "ExpCoeffSwamp",
                       "DefaultExpWinter", "ExpCoeffWinter",
                   };

        public QuestDailyMissionConstStorageItem() {
        }

        public int DefaultAmountForest => Get<int>(0);
        public int AmountCoeffForest => Get<int>(1);

        public int DefaultAmountDesert => Get<int>(2);
        public int AmountCoeffDesert => Get<int>(3);

        public int DefaultAmountSwamp => Get<int>(4);
        public int AmountCoeffSwamp => Get<int>(5);

        public int DefaultAmountWinter => Get<int>(6);
        public int AmountCoeffWinter => Get<int>(7);

        public int DefaultExpForest => Get<int>(8);
        public int ExpCoeffForest => Get<int>(9);

        public int DefaultExpDesert => Get<int>(10);
        public int ExpCoeffDesert => Get<int>(11);

        public int DefaultExpSwamp => Get<int>(12);
        public int ExpCoeffSwamp => Get<int>(13);

        public int DefaultExpWinter => Get<int>(14);
        public int ExpCoeffWinter => Get<int>(15);

        /// <summary>
        /// Each formula is base + (rewardLevel − offset) × coefficient, with offsets 0, 7, 15 and
        /// 24 for Forest, Desert, Swamp and Winter. Example for Desert with DefaultAmountDesert
        /// 100, AmountCoeffDesert 5 and rewardLevel 10: 100 + 3 × 5 = 115. A level below the offset
        /// makes the factor negative, so the result falls below the base.
        /// </summary>
        public void GetAmountAndExp(LocationType locationType, int rewardLevel, out int amount, out int expAmount) {
            switch(locationType) {
                case LocationType.Forest:
                    amount = DefaultAmountForest + rewardLevel * AmountCoeffForest;
                    expAmount = DefaultExpForest + rewardLevel * ExpCoeffForest;
                    break;
                case LocationType.Desert:
                    amount = DefaultAmountDesert + (rewardLevel - 7) * AmountCoeffDesert;
                    expAmount = DefaultExpDesert + (rewardLevel - 7) * ExpCoeffDesert;
                    break;
                case LocationType.Swamp:
                    amount = DefaultAmountSwamp + (rewardLevel - 15) * AmountCoeffSwamp;
                    expAmount = DefaultExpSwamp + (rewardLevel - 15) * ExpCoeffSwamp;
                    break;
                case LocationType.Winter:
                    amount = DefaultAmountWinter + (rewardLevel - 24) * AmountCoeffWinter;
                    expAmount = DefaultExpWinter + (rewardLevel - 24) * ExpCoeffWinter;
                    break;
                // A location type with no case sets both outputs to 0.
                default:
                    amount = 0;
                    expAmount = 0;
                    break;
            }
        }
    }
}
