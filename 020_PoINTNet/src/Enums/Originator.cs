namespace PoINT.Net.Enums
{
    /// <summary>
    /// Job submitter type in SubmitterInfo
    /// </summary>
    public enum Originator
    {
        /// <summary>
        /// Internal job that is submitted by the server itself
        /// </summary>
        Server,
        /// <summary>
        /// Job has been submitted via the server GUI
        /// </summary>
        StdClient,
        /// <summary>
        /// Job has been submitted via an SDK client
        /// </summary>
        SdkClient,
        /// <summary>
        /// Job has been submitted via an ECR client
        /// </summary>
        EcrClient,
        /// <summary>
        /// Job has been submitted via the communication server
        /// </summary>
        CommunicationServer
    }
}
