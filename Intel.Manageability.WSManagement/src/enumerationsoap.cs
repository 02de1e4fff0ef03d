/*
 * Request and response shapes for the WS-Enumeration exchange: Enumerate returns an
 * EnumerationContext string, which is then sent back in each Pull and finally in Release.
 */
using System.Xml.Serialization;

namespace Intel.Manageability.WSManagement
{
	[XmlRoot("Enumerate", Namespace="http://schemas.xmlsoap.org/ws/2004/09/enumeration")]
	public struct EnumerateRequest
	{
		[XmlElement(Namespace = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd")]
		public string EnumerationMode;
		/// <summary>
		/// A single element that EnumerationMode does not match, such as a filter, is captured
		/// here.
		/// </summary>
		[XmlAnyElement]
		public System.Xml.XmlElement filter;
	}

	public struct EnumerateResponse
	{
		public string EnumerationContext;
	}

	[XmlRoot("Pull", Namespace="http://schemas.xmlsoap.org/ws/2004/09/enumeration")]
	public struct Pull
	{
		[XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/09/enumeration")]
		public string EnumerationContext;
	}

	[XmlRoot("Release", Namespace="http://schemas.xmlsoap.org/ws/2004/09/enumeration")]
	public struct Release
	{
		[XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/09/enumeration")]
		public string EnumerationContext;
	}
        
	[XmlRoot(Namespace="http://schemas.xmlsoap.org/ws/2004/09/enumeration")]
	public struct PullResponse
	{
		public string EnumerationContext;
        /// <summary>
        /// Each returned item is kept as a raw XmlElement, because the items can be of any element
        /// type.
        /// </summary>
        [XmlAnyElement]
		public System.Xml.XmlElement[] Items;
	}
}
