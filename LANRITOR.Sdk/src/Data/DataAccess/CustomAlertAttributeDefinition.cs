/*
 * Immutable description of one custom alert attribute: its name, its AlertingDataType and an
 * optional key index, which is null when the constructor's last argument is omitted.
 */
namespace LANRITOR.Sdk.Data.DataAccess
{
    public sealed class CustomAlertAttributeDefinition
    {
        private string name;
        private AlertingDataType dataType;
        private int? keyIndex;

        public string Name => name;
        public int? KeyIndex => keyIndex;
        public AlertingDataType DataType => dataType;

        public CustomAlertAttributeDefinition(string name, AlertingDataType dataType, int? keyIndex = null)
        {
            this.name = name;
            this.dataType = dataType;
            this.keyIndex = keyIndex;
        }
    }
}
