/*
 * Describes one edge in a package: after SourceNode runs, a check of CheckType against CheckValue
 * leads to ActionType. For GoToNode, that action is a jump to NextNode.
 */
using System;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskPackageChainItem
    {
        private Guid sourceNode;
        private MWAutomatedTaskPackageCheckType checkType;
        private string checkValue;
        private MWAutomatedTaskPackageActionType actionType;
        /// <summary>
        /// ParsePackage sets this only when ActionType is GoToNode, so for every other action it
        /// stays null.
        /// </summary>
        private Guid? nextNode;
        /// <summary>
        /// Required in the config; ParsePackage parses it with Convert.ToInt32 and lets a missing
        /// or non-numeric value throw.
        /// </summary>
        private int index;

        public Guid SourceNode
        {
            get { return sourceNode; }
            set { sourceNode = value; }
        }

        public MWAutomatedTaskPackageCheckType CheckType
        {
            get { return checkType; }
            set { checkType = value; }
        }

        public string CheckValue 
        {
            get { return checkValue; }
            set { checkValue = value; }
        }

        public MWAutomatedTaskPackageActionType ActionType 
        {
            get { return actionType; }
            set { actionType = value; }
        }

        public Guid? NextNode
        {
            get { return nextNode; }
            set { nextNode = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }
}
