/*
 * Provides a condition that is true only when both wrapped conditions pass, tested left to right
 * with short-circuit.
 */
using System;

namespace FiniteStateMachineList
{
    public class AndCondition : Condition
    {
        public Condition conditionOne;
        public Condition conditionTwo;

        public AndCondition()
        {
        }

        public AndCondition(Condition conditionOne, Condition conditionTwo)
        {
            this.conditionOne = conditionOne;
            this.conditionTwo = conditionTwo;
        }

        public override bool Test()
        {
            // The fields are public and may be set after the parameterless constructor, so the
            // check happens at Test time and throws if either condition is missing.
            if ((conditionOne == null) || (conditionTwo == null))
                throw new Exception("And condition requires both conditions");

            return conditionOne.Test() && conditionTwo.Test();
        }
    }
}
