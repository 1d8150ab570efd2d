using System;

namespace FiniteStateMachineList
{
    //Base class that serves as a layer over the standard bool false/true
    public class Condition
    {
        public Condition()
        {
        }

        /// <summary>
        /// The base class has no test. Subclasses must override it or evaluation throws.
        /// </summary>
        public virtual bool Test()
        {
            throw new Exception("Not implemented condition");
        }

        /// <summary>
        /// Combinators wrap this condition and the argument without evaluating either one.
        /// </summary>
        public Condition And(Condition condition)
        {
            return new AndCondition(this, condition);
        }

        public Condition Or(Condition condition)
        {
            return new OrCondition(this, condition);
        }
    }
}
