/*
 * Holds a named, serializable bundle of property values for a device. The identifier, name and
 * last-update time are fixed once constructed, while the property dictionary can still be replaced
 * through its setter.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class CustomObject
	{
		private DateTime elementAttributeMostRecentDateModified;

		private string name;

		private Guid sdkElementGuid;

		public Guid CustomDataGuid
		{
			get
			{
				return sdkElementGuid;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public DateTime LastUpdate
		{
			get
			{
				return elementAttributeMostRecentDateModified;
			}
		}

		public Dictionary<string, object> Properties { get; set; }

		/// <summary>
		/// Generates a new random Guid on each call, so two objects built from identical data get
		/// different identifiers; use the other constructor to keep an existing one.
		/// </summary>
		public CustomObject(string name, DateTime mostRecentPropertyLastUpdate, Dictionary<string, object> properties)
			: this(Guid.NewGuid(), name, mostRecentPropertyLastUpdate, properties)
		{
		}

		public CustomObject(Guid customDataGuid, string name, DateTime mostRecentPropertyLastUpdate, Dictionary<string, object> properties)
		{
			sdkElementGuid = customDataGuid;
			this.name = name;
			elementAttributeMostRecentDateModified = mostRecentPropertyLastUpdate;
			// Stores the caller's dictionary reference, so later changes the caller makes to it
			// show through here.
			Properties = properties;
		}
	}
}
