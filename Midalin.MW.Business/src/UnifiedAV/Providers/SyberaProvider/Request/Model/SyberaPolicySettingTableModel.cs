using System;
using System.Collections.Generic;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model
{
	/// <summary>
	/// One policy setting whose value is a table of columns and rows.
	/// </summary>
	public class SyberaPolicySettingTableModel
	{
		public string type { get; set; }
		public string name { get; set; }
		public string os { get; set; }
		public SyberaPolicySettingTableValueModel value { get; set; }
	}
	/// <summary>
	/// 
	/// <para>name:String</para>
	///  <para>source:String</para>
	/// <para>path:String</para>
	/// <para>autoScan:Boolean</para>
	/// <para>local:Boolean</para>
	///  <para>removableMedia:Boolean</para>
	/// <para>scanMethod:Integer</para>
	/// <para>excludeVirusChest:Boolean</para>
	/// <para>startupScanWeeklySchedule:Integer</para>
	/// <para>startupScanWeeklyDay:Integer</para>
	/// <para>startupScanWeeklyTime:Integer</para>
	/// <para>startupScanDailyTime:Integer</para>
	/// <para>idleScan:Boolean</para>
	/// <para>idleScanDaily:Boolean</para>
	/// <para>idleScanDailyTime:Integer</para>
	/// <para>idleStartTime:String</para>
	/// <para>idleEndTime:String</para>
	/// <para>exception:Boolean</para>
	/// <para>quarantineInfectedFiles:Boolean </para>
	/// <para>detectPotentiallyUnwantedPrograms:Boolean</para>
	/// <para>scanCompressedFilesOver:String</para>
	/// <para>scanCompressedFilesForUnpackingDepth:Integer</para>
	/// <para>scanCompressedFilesForSuspiciousFilesDepth:Integer</para>
	/// </summary>
	public class SyberaPolicySettingTableValueModel
	{
		/// <summary>
		/// Each row lists its values in column order, so row positions must line up with the
		/// columns list.
		/// </summary>
		public List<SyberaPolicySettingTableValueColumnModel> columns { get; set; }

		/// <summary>
		/// 数据
		///<para> [Test Scan 1, CUSTOM, C:\Users, true, false, true, 1, false, 0, 0, 0, 64800, false, false, 64800, 16:42, 16:45, true, true, true, 3, 3]
		/// </para>
		/// </summary>
		public List<List<Object>> rows { get; set; }
	}
	/// <summary>
	/// The name and declared type of one table column.
	/// </summary>
	public class SyberaPolicySettingTableValueColumnModel
    {
		public string name { get; set; }
		public string type { get; set; }
	}
}
