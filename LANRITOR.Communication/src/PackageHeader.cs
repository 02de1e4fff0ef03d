/*
 * Serializable holder for four header values: site Guid, OM version, OM device ID and time on OM.
 * Either set the properties after the parameterless constructor or pass all four to the other
 * constructor; no value is checked, and OMVersion stays null unless set.
 */
using System;

namespace LANRITOR.Communication
{
	[Serializable]
	public class PackageHeader
	{
		private Guid m_siteGuid;
		private Version m_omVersion;
		private int m_omDeviceID;
		private DateTime m_timeOnOM;
		
		public Guid SiteGuid
		{
			get { return m_siteGuid; }
			set { m_siteGuid = value; }
		}

		public Version OMVersion
		{
			get { return m_omVersion; }
			set { m_omVersion = value; }
		}

		public int OMDeviceID
		{
			get { return m_omDeviceID; }
			set { m_omDeviceID = value; }
		}

		public DateTime TimeOnOM
		{
			get { return m_timeOnOM; }
			set { m_timeOnOM = value; }
		}

		public PackageHeader() {}

		public PackageHeader(Guid siteGuid, Version omVersion, int omDeviceID, DateTime timeOnOM)
		{
			this.m_siteGuid = siteGuid;
			this.m_omVersion = omVersion;
			this.m_omDeviceID = omDeviceID;
			this.m_timeOnOM = timeOnOM;
		}
	}
}
