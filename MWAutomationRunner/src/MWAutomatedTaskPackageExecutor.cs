/*
 * Runs a package as a tree of script nodes: root nodes (those with an Index) run in ascending
 * Index order, and each node's result decides through its chain items which further nodes run.
 * ExecuteNode runs one node through MWAutomatedTaskScriptExecutor, appends the result to a shared
 * list, attaches matching notification messages, then recurses into go-to targets with the time
 * budget left after that node. The action value passed by ref carries ExitFromPackage back up the
 * recursion and out to Execute, which then starts no further roots. CheckScriptResult and
 * CheckScriptResultAgainstNotification apply the same twelve check types to a finished result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskPackageExecutor
    {
        private MWAutomatedTaskPackage package;
        /// <summary>
        /// Every root node starts with this full value, while descendants get what is left after
        /// their parent has run (see ExecuteNode).
        /// </summary>
        private int timeoutInMilliseconds;
        private bool enablePowerShell = false;
        private bool debug = false;
        private StringBuilder debugMessage = new StringBuilder();

        public MWAutomatedTaskPackageExecutor(MWAutomatedTaskPackage package, int timeoutInMilliseconds, bool enablePowerShell, bool debug)
        {
            this.package = package;
            this.timeoutInMilliseconds = timeoutInMilliseconds;
            this.enablePowerShell = enablePowerShell;
            this.debug = debug;
        }

        /// <summary>
        /// Execute 
        /// 1. Search package to find all root nodes then order by their index order.
        /// 2. For each root node, call ExecuteNode()
        /// </summary>
        /// <returns></returns>
        public List<MWAutomatedTaskExecutionResult> Execute()
        {
            List<MWAutomatedTaskExecutionResult> results = new List<MWAutomatedTaskExecutionResult>();

            // Keyed by Index so roots come out in ascending order; SortedList.Add throws
            // ArgumentException if two nodes share an Index. Nodes with a null Index are not roots
            // and run only when a GoToNode chain item targets them.
            SortedList<int, MWAutoamtedTaskPackageNode> sortedDict = new SortedList<int, MWAutoamtedTaskPackageNode>();
            foreach(MWAutoamtedTaskPackageNode item in package.PackageNodes)
            {
                if(item.Index.HasValue)
                {
                    sortedDict.Add(item.Index.Value, item);
                }
            }
            Logger.Log(
                string.Format(
                    "MWAutomatedTaskPackageExecutor: Execute: There are {0} root nodes in the package {1}.", 
                    sortedDict.Count, 
                    this.package.PackageGuid),
                    false);

            //Execute package
            int timeoutInMilliSecond = this.timeoutInMilliseconds;
            // Each root gets the unchanged timeoutInMilliSecond, so the budget applies per root
            // branch rather than across roots. Example: with 60000 ms and three roots, each root
            // starts with 60000 ms of its own.
            foreach (int order in sortedDict.Keys)    //Index order
            {
                MWAutoamtedTaskPackageNode node = sortedDict[order];
                // Reset for each root; only ExitFromPackage ends the loop, so a branch that ends
                // with ExitFromBranching just moves on to the next root.
                MWAutomatedTaskPackageActionType nextAction = MWAutomatedTaskPackageActionType.ExitFromBranching;
                ExecuteNode(node, timeoutInMilliSecond, ref results, ref nextAction);
                if (nextAction == MWAutomatedTaskPackageActionType.ExitFromPackage)
                    break;
            }

            return results;
        }

        /// <summary>
        /// Runs one node and then, depending on its result, its chain targets depth-first; results
        /// receives entries in execution order, a parent before its children. On return, action is
        /// ExitFromPackage if anything in the subtree stopped the package, ExitFromBranching after
        /// a timeout, system error or leaf node, and otherwise the value the last executed child
        /// left in it, or the caller's value if no child ran.
        /// </summary>
        public void ExecuteNode(MWAutoamtedTaskPackageNode node, int timeoutInMilliseconds, ref List<MWAutomatedTaskExecutionResult> results, ref MWAutomatedTaskPackageActionType action)
        {
            Logger.Log(
                string.Format(
                    "MWAuomatedTaskPackageExecutor: start executing Node {0}. CommandLine:{1}.",
                    node.NodeGuid,
                    node.CommandLine),
                    false);

            //Execute Script
            MWAutomatedTaskScriptExecutor scriptExecutor = new MWAutomatedTaskScriptExecutor((MWAutomatedTaskScriptType)node.ScriptType, node.CommandLine, timeoutInMilliseconds, this.enablePowerShell, this.debug, node.NodeGuid);
            // Added before any check, so timed-out or failed nodes still appear in the results
            // list.
            MWAutomatedTaskExecutionResult result = scriptExecutor.Execute();
            results.Add(result);

            //Exit the branching if we have a timeout or a system error.
            if(result.Status == MWAutomatedTaskExecutionStatus.Timeout || result.Status == MWAutomatedTaskExecutionStatus.SystemError)
            {
                action = MWAutomatedTaskPackageActionType.ExitFromBranching;
                return;
            }

            //Check if timeout
            int originalTimeout = timeoutInMilliseconds;
            // Subtracts this node's measured run time, including the one-second pause the script
            // executor adds after exit, from the local copy of the budget. Example: a 60000 ms
            // budget and a 14000 ms run leave 46000 ms, and every chain target in the loop below
            // receives that same 46000 ms, not reduced by the others' run time.
            if (result.ActualStartTime.HasValue)
            {
                if (result.AcutalEndTime.HasValue)
                    timeoutInMilliseconds -= (int)(result.AcutalEndTime.Value - result.ActualStartTime.Value).TotalMilliseconds;
            }
            // A spent budget stops the whole package, not just this branch, unlike a single script
            // timeout above.
            if (timeoutInMilliseconds <= 0)
            {
                action = MWAutomatedTaskPackageActionType.ExitFromPackage;
                return;
            }

            //Check notifications
            if (node.Notifications != null && node.Notifications.Count > 0)
            {
                // Keyed by NotificationGuid, so two matching notifications with the same
                // NotificationGuid make Add throw. Every notification is tested, so one result can
                // carry several messages.
                Dictionary<Guid, string> notificationMessages = new Dictionary<Guid, string>();
                foreach (MWAutomatedTaskPackageNotification item in node.Notifications)
                {
                    bool bMatched = this.CheckScriptResultAgainstNotification(item, result);
                    if (bMatched)
                    {
                        notificationMessages.Add(item.NotificationGuid, item.Message);
                    }
                }
                // An empty dictionary is assigned when notifications exist but none matched; with
                // no notifications NotificationMessages keeps whatever the result was created
                // with.
                result.NotificationMessages = notificationMessages;
            }

            //Check chain items, for example, sort them by exitfrompackage first, then sort them by goto node
            List<MWAutomatedTaskPackageChainItem> chainItems = this.package.GetChainItemsForNode(node.NodeGuid);
            if (chainItems.Count > 0)
            {
                List<MWAutomatedTaskPackageChainItem> exitItems = new List<MWAutomatedTaskPackageChainItem>();
                SortedList<int, MWAutomatedTaskPackageChainItem> gotoNodeItems = new SortedList<int, MWAutomatedTaskPackageChainItem>();
                // Only ExitFromPackage and GoToNode items are kept, so items with any other action
                // type are never checked. Go-to items are keyed by Index, so a duplicate Index
                // among this node's items makes SortedList.Add throw.
                foreach (MWAutomatedTaskPackageChainItem item in chainItems)
                {
                    if (item.ActionType == MWAutomatedTaskPackageActionType.ExitFromPackage)
                        exitItems.Add(item);
                    else if (item.ActionType == MWAutomatedTaskPackageActionType.GoToNode)
                        gotoNodeItems.Add(item.Index, item);
                }

                // Exit items are tested first, in the order GetChainItemsForNode returned them, so
                // a matching exit stops the package before any go-to target runs; go-to items then
                // follow in ascending Index.
                List<MWAutomatedTaskPackageChainItem> sortedList = new List<MWAutomatedTaskPackageChainItem>();
                if (exitItems.Count > 0)
                    sortedList.AddRange(exitItems);
                if (gotoNodeItems.Count > 0)
                    sortedList.AddRange(gotoNodeItems.Values);

                foreach (MWAutomatedTaskPackageChainItem item in sortedList)
                {
                    // Reset per item so that an unmatched check leaves ExitFromBranching and no
                    // target, which the two tests below ignore.
                    MWAutomatedTaskPackageActionType nextAction = MWAutomatedTaskPackageActionType.ExitFromBranching;
                    Guid? nextNodeGuid = null;

                    CheckScriptResult(result, item, ref nextAction, ref nextNodeGuid);

                    if (nextAction == MWAutomatedTaskPackageActionType.ExitFromPackage)
                    {
                        action = MWAutomatedTaskPackageActionType.ExitFromPackage;
                        return;
                    }

                    // Each matching go-to item runs its target, so several children can run in
                    // turn; a match without NextNode or with a Guid the package does not know is
                    // skipped. A chain that leads back to an earlier node runs it again, and since
                    // each completed run spends at least the one-second pause, the budget check
                    // above ends such a loop.
                    if (nextAction == MWAutomatedTaskPackageActionType.GoToNode && nextNodeGuid.HasValue)
                    {
                        MWAutoamtedTaskPackageNode nextNode = this.package.GetNodeByGuid(nextNodeGuid.Value);
                        if (nextNode != null)
                        {
                            // The caller's action is passed on by ref, so the child's outcome
                            // overwrites it; only ExitFromPackage stops the remaining items here.
                            this.ExecuteNode(nextNode, timeoutInMilliseconds, ref results, ref action);
                            if (action == MWAutomatedTaskPackageActionType.ExitFromPackage)
                                return;
                        }
                    }

                }//end foreach
            }
            else
            {
                //leaf nodes (without any children or following nodes....)
                action = MWAutomatedTaskPackageActionType.ExitFromBranching;
                return;
            }


        }

        /// <summary>
        /// Tests one chain item against a completed result; on a match it copies the item's
        /// ActionType and NextNode into the ref arguments, otherwise it leaves them as the caller
        /// set them. A check type outside the twelve cases never matches.
        /// </summary>
        private void CheckScriptResult(MWAutomatedTaskExecutionResult scriptResult, MWAutomatedTaskPackageChainItem chainItem, ref MWAutomatedTaskPackageActionType action, ref Guid? nextNode)
        {
            bool bSucceed = false;
            int iParsed = 0;
            switch (chainItem.CheckType)
            {
                // Needs both a return code and a CheckValue that parses as an int. Example:
                // CheckValue "0" with ReturnCode 0 matches, while CheckValue "ok" never matches.
                case MWAutomatedTaskPackageCheckType.ReturnCodeEquals:
                    bSucceed = scriptResult.ReturnCode.HasValue && int.TryParse(chainItem.CheckValue, out iParsed)
                        && scriptResult.ReturnCode.Value == Convert.ToInt32(chainItem.CheckValue);
                    break;
                // Exact negation of the equals case, so a missing return code or an unparsable
                // CheckValue counts as a match.
                case MWAutomatedTaskPackageCheckType.ReturnCodeNotEquals:
                    bSucceed = !scriptResult.ReturnCode.HasValue || !int.TryParse(chainItem.CheckValue, out iParsed)
                        || scriptResult.ReturnCode.Value != Convert.ToInt32(chainItem.CheckValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorContains:
                    bSucceed = scriptResult.StdErr.Contains(chainItem.CheckValue);
                    break;
                // string.Compare is case-sensitive and culture-aware here, and it compares against
                // the whole captured stream, including the spaces and line breaks the script
                // executor's handlers insert.
                case MWAutomatedTaskPackageCheckType.StandardErrorEquals:
                    bSucceed = string.Compare(scriptResult.StdErr, chainItem.CheckValue) == 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorNotContains:
                    bSucceed = !scriptResult.StdErr.Contains(chainItem.CheckValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorNotEquals:
                    bSucceed = string.Compare(scriptResult.StdErr, chainItem.CheckValue) != 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorRegex:
                    bSucceed = Helper.RegexCheck(scriptResult.StdErr, chainItem.CheckValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputContains:
                    bSucceed = scriptResult.StdOut.Contains(chainItem.CheckValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputEquals:
                    bSucceed = string.Compare(scriptResult.StdOut, chainItem.CheckValue) == 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputNotContains:
                    bSucceed = !scriptResult.StdOut.Contains(chainItem.CheckValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputNotEquals:
                    bSucceed = string.Compare(scriptResult.StdOut, chainItem.CheckValue) != 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputRegex:
                    bSucceed = Helper.RegexCheck(scriptResult.StdOut, chainItem.CheckValue);
                    break;
            }

            if (bSucceed)
            {
                action = chainItem.ActionType;
                nextNode = chainItem.NextNode;
            }
        }


        /// <summary>
        /// Runs the same twelve tests as CheckScriptResult on Condition and ConditionValue,
        /// including the rule that a missing return code or unparsable value satisfies
        /// ReturnCodeNotEquals, but only reports whether the notification matches.
        /// </summary>
        private bool CheckScriptResultAgainstNotification(MWAutomatedTaskPackageNotification notification, MWAutomatedTaskExecutionResult scriptResult)
        {
            bool bSucceed = false;
            int iParsed = 0;
            switch (notification.Condition)
            {
                case MWAutomatedTaskPackageCheckType.ReturnCodeEquals:
                    bSucceed = scriptResult.ReturnCode.HasValue && int.TryParse(notification.ConditionValue, out iParsed)
                        && scriptResult.ReturnCode.Value == Convert.ToInt32(notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.ReturnCodeNotEquals:
                    bSucceed = !scriptResult.ReturnCode.HasValue || !int.TryParse(notification.ConditionValue, out iParsed)
                        || scriptResult.ReturnCode.Value != Convert.ToInt32(notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorContains:
                    bSucceed = scriptResult.StdErr.Contains(notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorEquals:
                    bSucceed = string.Compare(scriptResult.StdErr, notification.ConditionValue) == 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorNotContains:
                    bSucceed = !scriptResult.StdErr.Contains(notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorNotEquals:
                    bSucceed = string.Compare(scriptResult.StdErr, notification.ConditionValue) != 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardErrorRegex:
                    bSucceed = Helper.RegexCheck(scriptResult.StdErr, notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputContains:
                    bSucceed = scriptResult.StdOut.Contains(notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputEquals:
                    bSucceed = string.Compare(scriptResult.StdOut, notification.ConditionValue) == 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputNotContains:
                    bSucceed = !scriptResult.StdOut.Contains(notification.ConditionValue);
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputNotEquals:
                    bSucceed = string.Compare(scriptResult.StdOut, notification.ConditionValue) != 0;
                    break;
                case MWAutomatedTaskPackageCheckType.StandardOutputRegex:
                    bSucceed = Helper.RegexCheck(scriptResult.StdOut, notification.ConditionValue);
                    break;
            }
            return bSucceed;
        }
    }
}
