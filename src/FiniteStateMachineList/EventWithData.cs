/*
 * Pairs an event name with an array of arguments; the constructor keeps the given array reference
 * rather than copying it.
 */
namespace FiniteStateMachineList {
    public class EventWithData {
        public string eventName;
        public object[] data;
        public EventWithData(string eventName,object[] data){
            this.eventName = eventName;
            this.data = data;
        }
    }
}
