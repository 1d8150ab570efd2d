/*
 * Holds an amount of three currencies (gold, crystal and teeth) as integers and gives value-style
 * arithmetic and comparison over them. The arithmetic operators first validate their operands,
 * which throws when any amount is negative. They then build a new instance, so + - * / never
 * change their inputs. Has compares the amounts currency by currency, and its two-argument form
 * also reports the shortfall. Get, Set, NotZero and ToDictionary address one currency through
 * AmountType, and ToGoldOnly and ToCrystalOnly convert through GameParams.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;

namespace Epic.DataCommon.Types
{
    public class Funds
    {
        /// <summary>
        /// Defaults let callers give only the leading amounts, so new Funds(5) is 5 gold with no
        /// crystal or teeth. No check runs here, so negative amounts can be stored.
        /// </summary>
        public Funds(int gold = 0, int crystal = 0, int teeth = 0)
        {
            Gold = gold;
            Crystal = crystal;
            Teeth = teeth;
        }

        /// <summary>
        /// Copies the three amounts, so a later Set on either instance leaves the other unchanged.
        /// A null argument throws because other is dereferenced.
        /// </summary>
        public Funds(Funds other)
        {
            Gold = other.Gold;
            Crystal = other.Crystal;
            Teeth = other.Teeth;
        }

        protected bool Equals(Funds other)
        {
            return Gold == other.Gold && Crystal == other.Crystal && Teeth == other.Teeth;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact runtime type match, so a subclass instance never equals a Funds
            // holding the same amounts.
            if (obj.GetType() != GetType()) return false;
            return Equals((Funds)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Gold ^ Gold;
                hashCode = 31*hashCode + (Crystal ^ Crystal);
                hashCode = 31*hashCode + (Teeth ^ Teeth);
                return hashCode;
            }
        }

        public int Gold { get; private set; }
        public int Crystal { get; private set; }
        public int Teeth { get; private set; }

        public bool Has(Funds funds)
        {
            // Every currency must be covered on its own, so a surplus in one never makes up for a
            // shortage in another.
            return Gold >= funds.Gold && Crystal >= funds.Crystal && Teeth >= funds.Teeth;
        }

        /// <summary>
        /// diff holds only the missing part of each currency and is null on success. Example:
        /// holding Gold 5 and Crystal 10 against a request of 8 gold and 4 crystal gives diff Gold
        /// 3, Crystal 0 and returns false.
        /// </summary>
        public bool Has(Funds funds, out Funds diff)
        {
            var diffGold = Gold < funds.Gold ? funds.Gold - Gold : 0;
            var diffCrystal = Crystal < funds.Crystal ? funds.Crystal - Crystal : 0;
            var diffTeeth = Teeth < funds.Teeth ? funds.Teeth - Teeth : 0;

            if (diffGold > 0 || diffCrystal > 0 || diffTeeth > 0)
            {
                diff = new Funds(diffGold, diffCrystal, diffTeeth);
                return false;
            }

            diff = null;
            return true;
        }

        public bool CheckValid()
        {
            if (Valid)
                return true;
            throw new Exception("Funds validation failed, value are less then 0: " + ToString());
        }

        public bool Valid
        {
            get
            {
                // Throws rather than returning false, so reading Valid on a negative amount ends
                // in an exception, including when it is read through ToString.
                if (Gold < 0 || Crystal < 0 || Teeth < 0)
                    throw new Exception(string.Format("Funds validation failed, Gold {0} && Crystal {1} && Teeth {2} must more 0", Gold, Crystal, Teeth));
                return true;
            }
        }

        public bool NotEmpty
        {
            get
            {
                return Gold != 0 || Crystal != 0 || Teeth != 0;
            }
        }

        /// <summary>
        /// An AmountType value not listed in the switch gives false.
        /// </summary>
        public bool NotZero(AmountType amountType)
        {
            switch (amountType)
            {
                case AmountType.Gold:
                    return Gold != 0;
                case AmountType.Crystal:
                    return Crystal != 0;
                case AmountType.Teeth:
                    return Teeth != 0;
            }
            return false;
        }

        /// <summary>
        /// An AmountType value not listed in the switch reads as 0.
        /// </summary>
        public int Get(AmountType amountType)
        {
            switch (amountType)
            {
                case AmountType.Gold:
                    return Gold;
                case AmountType.Crystal:
                    return Crystal;
                case AmountType.Teeth:
                    return Teeth;
            }
            return 0;
        }

        public Dictionary<AmountType, int> ToDictionary()
        {
            var dict = new Dictionary<AmountType, int>();
            // Adds one entry for each declared AmountType member, each filled through Get.
            foreach (AmountType value in Enum.GetValues(typeof(AmountType)))
            {
                dict[value] = Get(value);
            }
            return dict;
        }

        /// <summary>
        /// This is the only way to change amounts after construction, and it does no validation. An
        /// unlisted AmountType value is ignored.
        /// </summary>
        public void Set(AmountType amountType, int value)
        {
            switch (amountType)
            {
                case AmountType.Gold:
                    Gold = value;
                    break;
                case AmountType.Crystal:
                    Crystal = value;
                    break;
                case AmountType.Teeth:
                    Teeth = value;
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("[Funds: Gold={0}, Crystal={1}, Teeth={2}, Valid={3}]", Gold, Crystal, Teeth, Valid);
        }
        
        public int ToGoldOnly()
        {
            // Crystal is converted through GameParams and added to gold, and teeth are not
            // counted. ToCrystalOnly does the same in the other direction.
            return Gold + GameParams.CrystalToGold(Crystal);
        }

        public int ToCrystalOnly()
        {
            return Crystal + GameParams.GoldToCrystal(Gold);
        }


        public static Funds operator +(Funds a, Funds b)
        {
            a.CheckValid();
            b.CheckValid();
            return new Funds(a.Gold + b.Gold, a.Crystal + b.Crystal, a.Teeth + b.Teeth);
        }

        public static Funds operator -(Funds a, Funds b)
        {
            a.CheckValid();
            b.CheckValid();

            // a must cover b in every currency, so no amount in the result can go negative.
            if (!a.Has(b))
                throw new Exception("Operator '-' failed, because - 'a' not contains 'b'");

            return new Funds(a.Gold - b.Gold, a.Crystal - b.Crystal, a.Teeth - b.Teeth);
        }

        /// <summary>
        /// Each amount is scaled and then rounded through BaseHelper.Round, so Gold 10 multiplied
        /// by 1.5 gives 15.
        /// </summary>
        public static Funds operator *(Funds a, float value)
        {
            a.CheckValid();

            if (value < 0)
                throw new Exception("Operator '*' failed, because - value is less then zero");

            return new Funds(
                BaseHelper.Round(a.Gold*value),
                BaseHelper.Round(a.Crystal*value),
                BaseHelper.Round(a.Teeth*value));
        }

        public static Funds operator /(Funds a, float value)
        {
            a.CheckValid();

            if (value < 0)
                throw new Exception("Operator '/' failed, because - value is less then zero");

            return new Funds(
                BaseHelper.Round(a.Gold/value),
                BaseHelper.Round(a.Crystal/value),
                BaseHelper.Round(a.Teeth/value));
        }

        /// <summary>
        /// Unlike Equals, this compares only the three amounts and ignores the runtime type. The
        /// casts to object keep the null checks from calling this operator again.
        /// </summary>
        public static bool operator ==(Funds a, Funds b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            // Return true if the fields match:
            return a.Gold == b.Gold && a.Crystal == b.Crystal && a.Teeth == b.Teeth;
        }

        public static bool operator !=(Funds a, Funds b)
        {
            return !(a == b);
        }
    }
}
