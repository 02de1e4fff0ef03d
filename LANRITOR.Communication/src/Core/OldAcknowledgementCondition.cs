/*
 * Detects a peer whose processed ID is below the AckProcessedID last recorded for it. Inside a
 * transaction, it passes the gap to UpdatePackageSequences, lowers MaxPackageID by the same amount
 * and takes the peer's ack IDs. As with the future condition, the repair re-reads the row under an
 * exclusive lock and acts only if the condition still holds.
 */
using System.Transactions;
using LANRITOR.DataAccess.Sql.Communication;

namespace LANRITOR.Communication.Core
{
    public class OldAcknowledgementCondition : OutOfSyncCondition
    {
        public OldAcknowledgementCondition(TransmissionControllerClient controller)
            : base(controller)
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
            return (hisAckProcessed < dto.AckProcessedID);
        }

        public override void RepairCondition(int hisAckReceived, int hisAckProcessed)
        {
            TransactionOptions options = new TransactionOptions() { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };

            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
            {
                TransmissionControllerDTO dto = this.controller.DataProvider.GetTransmissionControllerStatusWithExclusiveLock(this.controller.ControllerID);

                if (this.CheckCondition(hisAckReceived, hisAckProcessed, dto))
                {
                    // Example: stored AckProcessedID 50, MaxPackageID 60 and peer processed 42
                    // give a difference of 8, so MaxPackageID becomes 52 and AckProcessedID
                    // becomes 42.
                    int ackDifference = dto.AckProcessedID - hisAckProcessed;
                    controller.DataProvider.UpdatePackageSequences(this.controller.ControllerID, ackDifference);
                    dto.MaxPackageID = dto.MaxPackageID - ackDifference;
                    dto.AckProcessedID = hisAckProcessed;
                    dto.AckReceivedID = hisAckReceived;
                    controller.DataProvider.SetTransmissionControllerStatus(this.controller.ControllerID, dto);
                }

                scope.Complete();
            }
        }
    }
}
