/*
 * Kinds of value: scalar types plus TABLE, LIST and ENUM_LIST.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaValueType
	{
		STRING,
		BOOLEAN,
		NUMBER,
		TABLE,
		LIST,
		ENUM_LIST
	}
}
