/*
 * Classes that XmlSerializer maps onto a SOAP header and body for WS-Management messages: each
 * named field binds to an element in the WS-Addressing or WS-Management namespace, and the Any
 * arrays carry every element that no field claims.
 */
using System.Xml.Serialization;

namespace Intel.Manageability.WSManagement
{
    public class Header
    {
    [XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing")]
    public string Action;
    [XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing")]
    public string To;
    [XmlElement(Namespace = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd")]
    public string ResourceURI;
	[XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing")]
	public string MessageID;
	[XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing")]
	public ReplyTo ReplyTo;
    [XmlElement(Namespace = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd")]
    public string MaxEnvelopeSize;
    [XmlElement(Namespace = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd")]
    public string OperationTimeout;
    
    

    /// <summary>
    /// Header elements that match no named field land here on deserialization and are written back
    /// out as they are, so extra headers survive a round trip.
    /// </summary>
    [XmlAnyElement]
    public System.Xml.XmlElement[] Any;
    public Header()
    {
        ReplyTo = null;
    }

    }
    public class ReplyTo
    {
    [XmlElement(Namespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing")]
    public string Address;
    }

    public struct Body
    {
    [XmlAnyElement]
    public System.Xml.XmlElement[] Any;
    }
}
