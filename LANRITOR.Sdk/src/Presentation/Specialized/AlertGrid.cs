/*
 * Grid layout that carries only a list of policy module names; the list starts empty, and callers
 * fill it through the getter.
 */
using System.Collections.Generic;

namespace LANRITOR.Sdk.Presentation.Specialized
{
    public sealed class AlertGrid : IGridLayout
    {
        private List<string> _policyModules;

        public List<string> PolicyModules
        {
            get { return _policyModules; }
        }

        public AlertGrid()
        {
            _policyModules = new List<string>();
        }

        internal override void SubclassLock()
        {
            throw new System.NotImplementedException();
        }
    }
}
