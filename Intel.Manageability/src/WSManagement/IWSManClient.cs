using Intel.Manageability;
using Intel.Manageability.Cim;
using Intel.Manageability.WSManagement;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Intel.Manageability.WSManagement
{
    /// <summary>
    /// Delivery modes for event subscriptions; each member serializes to its WS-Management URI
    /// instead of its name.
    /// </summary>
    public enum NotificationDeliveryMode
    {
        /// <summary>
        /// Push sends events to the subscriber without waiting for an acknowledgement.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("http://schemas.dmtf.org/wbem/wsman/1/wsman/Push")]
        WSMAN_DELIVERY_PUSH = 0,

        /// <summary>
        /// PushWithAck requires the subscriber to acknowledge each delivered event.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("http://schemas.dmtf.org/wbem/wsman/1/wsman/PushWithAck")]
        WSMAN_DELIVERY_PUSHWITHACK = 1,

        /// <summary>
        /// Events delivers events in batches rather than one message per event.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("http://schemas.dmtf.org/wbem/wsman/1/wsman/Events")]
        WSMAN_DELIVERY_EVENTS = 2,
	
	    /// <summary>
	    /// Pull leaves events at the source until the subscriber requests them, so no listener
	    /// endpoint is required.
	    /// </summary>
	    [System.Xml.Serialization.XmlEnum("http://schemas.dmtf.org/wbem/wsman/1/wsman/Pull")]
        WSMAN_DELIVERY_PULL = 3
    }

    /// <summary>
    /// Implementations of this interface expose the basic "write" operations
    /// supported by the WS-Management WSE. Most WS-Management hosts also support
    /// get and set, which is seen as a simplification of external interfaces. Only
    /// those operations that would be implemented by a remote service are included
    /// in this interface. The IMgmtClient interface defines local operations commonly
    /// used as part of an SDK.
    /// </summary>
    public interface IWSManClient
    {
        /// <summary>
        /// Represents the Connection information required to talk to a system
        /// </summary>
        ConnectionInfo Connection { get; set; }
        
        /// <summary>
        /// Creates a new representation of the resource on the host service.
        /// </summary>
        /// <param name="resourceUri">URI that represents the endpoint class of the resource to be created</param>
        /// <param name="resource">The representation of the initial state of the resource to be created</param>
        /// <returns>EPR and selector keys of the newly created object if successful</returns>
        CimReference Create(Uri resourceUri, System.Xml.XmlElement resource);

        /// <summary>
        /// Removes a resource from the host service. If the resource does not exist, this operation has no effect
        /// </summary>
        /// <param name="resourceUri">The endpoint class Uri for the resource to the deleted</param>
        /// <param name="selectors">A dictionary containing key/value pairs that represent the unique ID
        /// of the resource</param>
        void Delete(Uri resourceUri, IEnumerable<Key> selectors);

        /// <summary>
        /// Removes a resource from the host service. If the resource does not exist, this operation has no effect
        /// </summary>
        /// <remarks>This is a convenience overload</remarks>
        /// <param name="reference">The identity to delete</param>
        void Delete(CimReference reference);

        /// <summary>
        /// Enumerates the resources of the given class
        /// </summary>
        /// <param name="resourceUri">The endpoint class Uri of the resources to enumerate</param>
        /// <param name="selectors">Selectors used to filter the resources</param>
        /// <returns>The enumerated resources</returns>
        XmlElement[] Enumerate(Uri resourceUri, IEnumerable<Key> selectors);

        /// <summary>
        /// Enumerates the resources of the given class
        /// </summary>
        /// <param name="resourceUri">The endpoint class Uri of the resources to enumerate</param>
        /// <param name="selectors">Selectors used to filter the resources</param>
        /// <param name="options">Controls what is returned for each resource</param>
        /// <returns>The enumerated resources</returns>
        XmlElement[] Enumerate(Uri resourceUri, IEnumerable<Key> selectors, EnumerationOptions options);

        /// <summary>
        /// Retrieves a representation of the resource
        /// </summary>        
        XmlElement Get(Uri resourceUri, IEnumerable<Key> selectors);

        /// <summary>
        /// Retrieves a representation of the resource
        /// </summary>       
        /// <remarks>This is a convenience overload</remarks>
        XmlElement Get(CimReference resource);

        /// <summary>
        /// Execute a CIM operation, optionally using a request, and return the response
        /// </summary>
        /// <param name="resourceUri">The resource to execute against</param>
        /// <param name="actionUri">If supplied, this overrides the default generated ActionUri used</param>
        /// <param name="request">An XmlElement representing the body of the request to send. If null, a body request will be
        /// automatically generated</param>
        /// <param name="selectors">A KeyValuePair enumeration of selectors</param>
        /// <returns>The body of the response</returns>
        XmlElement Invoke(Uri resourceUri, Uri actionUri, XmlElement request, IEnumerable<Key> selectors);

        /// <summary>
        /// Replaces a resource with a matching resource
        /// </summary>
        void Put(Uri resourceUri, XmlElement content, IEnumerable<Key> selectors);

        /// <summary>
        /// Subscribe to events described by the specified URI.
        /// </summary>
       XmlElement Subscribe(Uri resourceUri, SubscribeInfo info);

        /// <summary>
        /// Stop a subscription triggered by the specified URI.
        /// </summary>       
        void Unsubscribe(Uri resourceUri, IEnumerable<Key> selectors);

        /// <summary>
        /// Identify a a system and its supported transports
        /// </summary>
        /// <returns>A block of XML data representing the properties of the node</returns>
        XmlElement Identify();
    }
}
