/*
 * Models a whole task package: the list of steps plus the chain items that link one step's outcome
 * to the next action. ParsePackage fills both lists. The lookups here let the executor find a step
 * by GUID and the chain items leaving a step.
 */
using System;
using System.Collections.Generic;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskPackage
    {
        Guid packageGuid;
        string packageVersion;
        List<MWAutoamtedTaskPackageNode> packageNodes;
        List<MWAutomatedTaskPackageChainItem> packageChains;

        public Guid PackageGuid
        {
            get { return packageGuid; }
            set { packageGuid = value; }
        }

        public string PackageVersion
        {
            get { return packageVersion; }
            set { packageVersion = value; }
        }

        public List<MWAutoamtedTaskPackageNode> PackageNodes
        {
            get { return packageNodes; }
            set { packageNodes = value; }
        }

        public List<MWAutomatedTaskPackageChainItem> PackageChains
        {
            get { return packageChains; }
            set { packageChains = value; }
        }

        /// <summary>
        /// Scans every chain item and keeps those whose SourceNode equals the given GUID, in list
        /// order. The Index property is not used for sorting. Returns a new list, which is empty
        /// when nothing matches.
        /// </summary>
        public List<MWAutomatedTaskPackageChainItem> GetChainItemsForNode(Guid nodeGuid)
        {
            List<MWAutomatedTaskPackageChainItem> items = new List<MWAutomatedTaskPackageChainItem>();
            foreach (MWAutomatedTaskPackageChainItem chainItem in packageChains)
            {
                if (chainItem.SourceNode == nodeGuid)
                {
                    items.Add(chainItem);
                }
            }

            return items;
        }

        /// <summary>
        /// Returns the first node whose NodeGuid matches, stopping at that match, or null when no
        /// node has that GUID.
        /// </summary>
        public MWAutoamtedTaskPackageNode GetNodeByGuid(Guid nodeGuid)
        {
            MWAutoamtedTaskPackageNode foundNode = null;

            foreach (MWAutoamtedTaskPackageNode node in this.packageNodes)
            {
                if (node.NodeGuid == nodeGuid)
                {
                    foundNode = node;
                    break;
                }
            }

            return foundNode;
        }
    }
}
