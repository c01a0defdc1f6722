namespace NetworkAPI
{
    /// <summary>
    /// Signature for handlers raised with data about a receive.
    /// </summary>
    public delegate void ReceiveEventHandler(object sender, DataTransmissionEventArgs e);
}
