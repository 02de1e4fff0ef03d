/*
 * Pairs a page name with a grid layout, both fixed at construction. Neither argument is checked
 * for null, and only code in this assembly can read the grid, through the internal Grid property.
 */
using System;

namespace LANRITOR.Sdk.Presentation
{
    public sealed class ServiceModuleGridPage : ContentContainer
    {
        private string _name;
        private IGridLayout _grid;

        internal IGridLayout Grid
        {
            get { return _grid; }
        }

        public string Name
        {
            get { return _name; }
        }

        public ServiceModuleGridPage(string name, IGridLayout grid)
        {
            _name = name;
            _grid = grid;
        }
        internal override void SubclassLock()
        {
            throw new System.NotImplementedException();
        }
    }
}
