/*
 * Operating system lookup values; the Description attribute carries the lookup list's name.
 */
using System.ComponentModel;

namespace Midalin.MW.Business.UnifiedAV.Enums
{
	[Description("lookup_lists_operating_systems")]
	public enum OperatingSystems
	{
		/// <summary>
		/// Members are not declared in value order, so stored numbers must be matched by value,
		/// never by position. For example, Windows_95 is 1 but is listed after Windows_8_64_bit,
		/// which is 21.
		/// </summary>
		Other = 0,
		Windows_2000 = 5,
		Windows_7_32_bit = 10,
		Windows_7_64_bit = 11,
		Windows_8_32_bit = 20,
		Windows_8_64_bit = 21,
		Windows_95 = 1,
		Windows_98 = 2,
		Windows_Home_Server = 16,
		Windows_Me = 3,
		Windows_NT = 4,
		Windows_Server_2003 = 15,
		Windows_Server_2003_R2 = 14,
		Windows_Server_2008 = 13,
		Windows_Server_2008_R2 = 12,
		Windows_Server_2012 = 22,
		Windows_Small_Business_Server_2003 = 19,
		Windows_Small_Business_Server_2008 = 17,
		Windows_Small_Business_Server_2011 = 18,
		Windows_Vista_32_bit = 8,
		Windows_Vista_64_bit = 9,
		Windows_XP_32_bit = 6,
		Windows_XP_64_bit = 7,
		Windows__1_32_bit = 23,
		Windows_8_1_64_bit = 24,
		Windows_Server_2012_R2 = 25,
		Windows_10_32_bit = 26,
		Windows_10_64_bit = 27,
		Windows_10_Server = 28

	}
}
