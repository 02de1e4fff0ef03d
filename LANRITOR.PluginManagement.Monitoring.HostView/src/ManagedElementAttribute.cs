/*
 * One named value of a managed element, linked by attribute type and element Guids, with creation
 * and modification times.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class ManagedElementAttribute
	{
		public Guid ManagedElementAttributeTypeGuid { get; set; }

		public Guid ManagedElementGuid { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Held as object, so readers must cast to the kind the attribute holds.
		/// </summary>
		public object Value { get; set; }

		public DateTime DateCreated { get; set; }

		public DateTime DateModified { get; set; }

		public ManagedElementAttribute()
		{
		}
	}
}
