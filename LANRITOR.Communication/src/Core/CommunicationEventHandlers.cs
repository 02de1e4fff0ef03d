namespace LANRITOR.Communication.Core
{
    #region Delegates

    /// <summary>
    /// Called when communication is available/unavailable. 
    /// </summary>
    public delegate void CommunicationAvailabilityChangedEventHandler(object sender, CommunicationAvailabilityChangedEventArgs args);

    /// <summary>
    /// Called when communication is disrupted due to various issues encountered.
    /// </summary>
    public delegate void CommunicationDisruptionDetectedEventHandler(object sender, CommunicationDisruptionDetectedEventArgs args);

    /// <summary>
    /// Called if the connectiion is established between the communication endpoints
    /// </summary>
    public delegate void CommunicationPeerMadeContactEventHandler(object sender, CommunicationPeerMadeContactEventArgs args);

    /// <summary>
    /// Called when the data received is unpacakaged into its original form.
    /// </summary>
    public delegate void DataUnpackagedCompleteEventHandler(object sender, System.EventArgs args);

    /// <summary>
    /// Called when third party encounters a sequencing issue while sending data.
    /// </summary>
    public delegate void OutOfSyncConditionDetectedEventHandler(object sender, OutOfSyncConditionDetectedEventArgs args);

    /// <summary>
    /// Called when just before data is sent.
    /// </summary>
    public delegate void PreparingSendDataEventHandler(object sender, System.EventArgs args);

    /// <summary>
    /// Called when there is a warning trigger that might undermine the sending of 
    /// data in the near future.
    /// </summary>
    public delegate void WarningSendingDataTriggeredEventHandler(object sender, System.EventArgs args);

    #endregion
}
