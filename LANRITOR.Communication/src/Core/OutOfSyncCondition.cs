/*
 * Base for an out-of-sync condition bound to one controller, where each subclass supplies a check
 * and a repair over the same two acknowledgement counts.
 */
namespace LANRITOR.Communication.Core
{
    public abstract class OutOfSyncCondition
    {
        protected TransmissionControllerClient controller;

        public TransmissionControllerClient Controller
        {
            get { return controller; }
        }

        /// <summary>
        /// Check and repair take identical arguments, so one pair of counts can be tested and then
        /// repaired.
        /// </summary>
        public abstract bool CheckCondition(int hisAckReceived, int hisAckProcessed);
        public abstract void RepairCondition(int hisAckReceived, int hisAckProcessed);

        public OutOfSyncCondition(TransmissionControllerClient controller)
        {
            this.controller = controller;
        }
    }
}
