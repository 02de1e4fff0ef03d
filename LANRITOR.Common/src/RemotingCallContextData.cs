using System;
using System.Runtime.Remoting.Messaging;


namespace LANRITOR.Common
{
	/// <summary> 
	/// Encapsulation of method and call context as well as the one used by .NET Remoting. 
	/// </summary> 
	/// <remarks> 
	/// <p>Inserted into the 
	/// <see cref="System.Runtime.Remoting.Messaging.CallContext"/> on the client 
	/// side what gets passed along to the server.</p> 
	/// <p>Is derived from 
	/// <see cref="System.Runtime.Remoting.Messaging.ILogicalThreadAffinative"/> 
	/// to minimize the amount of data passed along.</p> 
	/// </remarks> 
	[Serializable]
	public class RemotingCallContextData : ILogicalThreadAffinative
	{
		private string m_clientIP;
		private string m_userName;

		public string ClientIP
		{
			get { return m_clientIP; }
			set { m_clientIP = value; }
		}

		public string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}

		public RemotingCallContextData(string clientIP, string userName)
		{
			m_clientIP = clientIP;
			m_userName = userName;
		}

		///// <summary>
		///// 获取当前线程中包含的请求消息中记录的服务调用方的用户名。如果没有包含
		///// 有效的消息，则返回Nothing。
		///// </summary>
		///// <returns>服务调用方的用户名</returns>
		public static string GetCurrentUserName()
		{
			// Throws InvalidCastException if another type is stored under this name; returns null
			// when no data was set.
			RemotingCallContextData rccData = (RemotingCallContextData)CallContext.GetData("RemotingCallContextData");
			if (rccData == null)
			{
				return null;
			}
			else
			{
				return rccData.UserName;
			}
		}

		/// <summary>
		/// 获取当前线程中包含的请求消息中记录的服务调用方的IP地址。如果没有包含
		/// 有效的消息，则返回Nothing。
		/// </summary>
		/// <returns>服务调用方的IP地址</returns>
		public static string GetCurrentClientIP()
		{
			// Shares a slot name with GetCurrentUserName, so both values come from the same object
			// placed by the client.
			RemotingCallContextData rccData = (RemotingCallContextData)CallContext.GetData("RemotingCallContextData");
			if (rccData == null)
			{
				return null;
			}
			else
			{
				return rccData.ClientIP;
			}
		}
	}
}
