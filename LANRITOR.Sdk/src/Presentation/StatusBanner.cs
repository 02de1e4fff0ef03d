using LANRITOR.Sdk.Presentation.Strings;

namespace LANRITOR.Sdk.Presentation
{
    public class StatusBanner
    {
        private const int StatusBarMaxSize = 5;
        
        // SDK internal: (cells must be marked as internal so that the status banner can display correctly.)
        private BulletedList _contents;

        internal BulletedList Content
        {
            get { return _contents; }
        }

        public StatusBanner()
        {
            _contents = new BulletedList(StatusBarMaxSize);
        }
        
        public void AddCell(KeyValuePairString cell)
        {
            Content.AddValue(cell);
        }
    }
}
