namespace NetworkAPI
{
    /// <summary>
    /// Signature for handlers raised with data about a send.
    /// </summary>
    public delegate void SendEventHandler(object sender, DataTransmissionEventArgs e);
}
