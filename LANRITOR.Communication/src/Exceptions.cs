using System;
using log4net;
using System.Runtime.Serialization;

namespace LANRITOR.Communication
{
	/// <summary>
	/// Represents communication exceptions thrown by LANRITOR.Communication namespace classes.
	/// </summary>
	[Serializable]
	public class CommunicationException : Exception
	{
		protected Guid guid;

		protected CommunicationException(SerializationInfo info,
		StreamingContext context)
			:base(info,context) {}
		/// <summary>
		/// Provides the faulting Guid.
		/// </summary>
		public Guid Guid
		{
			get{return guid;}
			set{guid=value;}
		}

		/// <summary>
		/// Initializes a new CommunicationException instance
		/// with the specified faulting Guid.
		/// </summary>
		/// <param name="siteGuid">The faulting Guid.</param>
		/// <returns>A new CommunicationException instance.</returns>
		public CommunicationException(Guid siteGuid)
		{
			guid = siteGuid;
		}
	}

	/// <summary>
	/// Represents the exception thrown by a communication service
	/// when a Site is not found in the Valve database.
	/// </summary>
	[Serializable]
	public class SiteNotFoundException : CommunicationException
	{
		protected SiteNotFoundException(SerializationInfo info, StreamingContext context)
			:base(info, context){}
		/// <summary>
		/// Initializes a new SiteNotFoundException
		/// instance with the specified faulting Guid.
		/// </summary>
		/// <param name="siteGuid">The Guid of the Site.</param>
		/// <returns>A new SiteNotFoundException instance.</returns>
		public SiteNotFoundException(Guid siteGuid):base(siteGuid)
		{
			guid = siteGuid;
			Data.Add("ExceptionType", "SiteNotFound");
		}
	}

	[Serializable]
	public class OMRejectedException : CommunicationException 
	{
		protected OMRejectedException(SerializationInfo info,
			StreamingContext context)
			: base (info, context) {}

		public OMRejectedException(Guid omGuid)
			: base (omGuid)
		{
			this.guid = omGuid;
		}
	}

	/// <summary>
	/// Represents the exception thrown by a communication service
	/// when a Site is on hold.
	/// </summary>
	[Serializable]
	public class SiteOnHoldException : CommunicationException
	{
		protected SiteOnHoldException(SerializationInfo info, StreamingContext context)
			:base(info, context){}
		/// <summary>
		/// Initializes a new SiteOnHoldException
		/// instance with the specified faulting Guid.
		/// </summary>
		/// <param name="siteGuid">The Guid of the Site.</param>
		/// <returns>A new SiteOnHoldException instance.</returns>
		public SiteOnHoldException(Guid siteGuid):base(siteGuid)
		{
			guid = siteGuid;
			Data.Add("ExceptionType", "SiteOnHold");
		}
	}
}
