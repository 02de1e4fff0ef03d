/*
 * Detects a peer that reports having processed a sequence ID above the local MaxPackageID. It
 * repairs this by purging packages up to that ID and storing the peer's IDs as MaxPackageID and
 * the ack IDs. The public check reads the row without a lock, while RepairCondition re-reads it
 * under an exclusive lock inside a transaction and repairs only if the condition still holds.
 */
using LANRITOR.DataAccess.Sql.Communication;
using System.Transactions;

namespace LANRITOR.Communication.Core
{
    public class FutureAcknowledgementCondition : OutOfSyncCondition
    {
        public FutureAcknowledgementCondition(TransmissionControllerClient controller)
            :base(controller)
        {
            this.controller = controller;
        }

        public override bool CheckCondition(int hisAckReceived, int hisAckProcessed)
        {
            TransmissionControllerDTO dto = this.controller.DataProvider.GetTransmissionControllerStatus(this.controller.ControllerID);
            return this.CheckCondition(hisAckReceived, hisAckProcessed, dto);
        }

        private bool CheckCondition(int hisAckReceived, int hisAckProcessed, TransmissionControllerDTO dto)
        {
            return (hisAckProcessed > dto.MaxPackageID);
        }

        public override void RepairCondition(int hisAckReceived, int hisAckProcessed)
        {
            TransactionOptions options = new TransactionOptions() { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };

            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required,options))
            {
                TransmissionControllerDTO dto = this.controller.DataProvider.GetTransmissionControllerStatusWithExclusiveLock(this.controller.ControllerID);

                if (this.CheckCondition(hisAckReceived, hisAckProcessed, dto))
                {
                    controller.DataProvider.PurgePackages(this.controller.ControllerID, hisAckProcessed);
                    // Example: MaxPackageID 40 and peer processed 45 means the condition holds,
                    // and MaxPackageID and AckProcessedID both become 45.
                    dto.MaxPackageID = hisAckProcessed;
                    dto.AckProcessedID = hisAckProcessed;
                    dto.AckReceivedID = hisAckReceived;
                    controller.DataProvider.SetTransmissionControllerStatus(this.controller.ControllerID, dto);
                }

                scope.Complete();
            }
        }
    }
}
