using System;
using System.Transactions;

/// <summary>
/// Base class for transactional adapters.
/// </summary>
public abstract class AdapterBase : IPromotableSinglePhaseNotification, ITransactionPromoter
{
    /// <summary>
    /// Holds the transaction that called Initialize; it stays null until enlistment succeeds, which
    /// is how Begin tells a first call from a repeat.
    /// </summary>
    private Transaction enlistedTransaction;

    #region IPromotableSinglePhaseNotification Implementation

    /// <summary>
    /// Used by subclasses to start a transaction.
    /// </summary>
    /// <exception cref="InvalidOperationException">If no ambient transaction exists OR if
    /// the adapter is already involved in a NON ambient transaction.</exception>
    public void Begin()
    {
        // A second Begin inside the same transaction does nothing, so subclasses may call it
        // before every operation.
        if (enlistedTransaction == null)
        {
            if (Transaction.Current == null)
            {
                throw new InvalidOperationException("Cannot enlist in a non-transactional context");
            }

            // When promotable enlistment is refused, the work cannot run locally, so it fails here
            // instead of running outside the transaction.
            if (!Transaction.Current.EnlistPromotableSinglePhase(this))
            {
                if (Transaction.Current.TransactionInformation.DistributedIdentifier != Guid.Empty)
                {
                    throw new InvalidOperationException("Cannot enlist in a distributed transaction");
                }
                throw new InvalidOperationException("Cannot enlist: the transaction already has another promotable enlistment");
            }
        }
        else if (enlistedTransaction != Transaction.Current)
        {
            // An adapter serves one transaction only, because its connection and local transaction
            // belong to the enlisted one.
            throw new InvalidOperationException("This adapter is already enlisted in another transaction");
        }
    }

    /// <summary>
    /// Called by System.Transactions after a successful promotable enlistment; Connect runs first
    /// so enlistedTransaction is set only once a local transaction exists.
    /// </summary>
    void IPromotableSinglePhaseNotification.Initialize()
    {
        Connect();
        enlistedTransaction = Transaction.Current;
    }

    /// <summary>
    /// We do NOT support promotions in our transactional API.
    /// </summary>
    byte[] ITransactionPromoter.Promote()
    {
        // We are generally supporting only local transactions
        throw new NotSupportedException("We do not support promotion.");
    }

    /// <summary>
    /// Dispose runs in finally so the connection is released even when the rollback itself throws.
    /// </summary>
    void IPromotableSinglePhaseNotification.Rollback(SinglePhaseEnlistment singlePhaseEnlistment)
    {
        try
        {
            DoRollback();
            singlePhaseEnlistment.Done();
        }
        finally
        {
            Dispose();
        }
    }

    /// <summary>
    /// Every outcome, committed, aborted or thrown, ends in Dispose, so the adapter cannot be
    /// reused after commit.
    /// </summary>
    public void SinglePhaseCommit(SinglePhaseEnlistment singlePhaseEnlistment)
    {
        try
        {
            // A false result from DoCommit is reported to the coordinator as an abort and raises
            // no exception here.
            if (DoCommit())
            {
                singlePhaseEnlistment.Committed();
            }
            else
            {
                singlePhaseEnlistment.Aborted();
            }
        }
        catch (Exception)
        {
            // The coordinator is told of the abort before the exception is rethrown to the caller.
            singlePhaseEnlistment.Aborted();
            throw;
        }
        finally
        {
            Dispose();
        }
    }
    #endregion

    #region Protected Abstract

    /// <summary>
    /// Used by the transactional base class to delegate initializing of the Adapter.
    /// </summary>
    protected abstract void Connect();
    /// <summary>
    /// Rolls back the local work; called only through the enlistment, before Dispose.
    /// </summary>
    protected abstract void DoRollback();
    /// <summary>
    /// Returns true when the local commit succeeded; false makes the enlistment report an abort.
    /// </summary>
    protected abstract bool DoCommit();
    /// <summary>
    /// Releases everything Connect acquired; called after every commit or rollback.
    /// </summary>
    protected abstract void Dispose();

    #endregion
}
