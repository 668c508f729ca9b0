using System;

namespace PoINT.Net
{
    /// <summary>
    /// The object defining an operator intervention request returned by a PROGRESS event or
    /// a WAIT_FOR_OPERATOR event.
    /// </summary>
    [Serializable()]
    public class OperatorInterventionRequest
    {
        /// <summary>
        /// None of the values can change after construction, since only getters are exposed.
        /// </summary>
        private Job.JobId m_jobId;
        private Enums.OIRequestCode m_requestCode;
        private UInt32 m_attribute;
        private string m_productionUnitComputerName;
        private string m_message;

        /// <summary>
        /// This overload leaves the production unit computer name null.
        /// </summary>
        public OperatorInterventionRequest(string message, Job.JobId jobId, Enums.OIRequestCode requestCode, UInt32 attribute)
        {
            m_jobId = jobId;
            m_requestCode = requestCode;
            m_attribute = attribute;
            m_message = message;
            // Callers must be ready for a null ProductionUnitComputerName when this constructor
            // was used.
            m_productionUnitComputerName = null;
        }

        /// <summary>
        /// Initializes a new instance of the OperatorInterventionRequest class.
        /// </summary>
        /// <param name="message">The message associated with this request.</param>
        /// <param name="jobId">The related job.</param>
        /// <param name="requestCode">The type if this request.</param>
        /// <param name="attribute">The attribute of this request.</param>
        /// <param name="productionUnitComputerName">The computer where to resolve the request</param>
        public OperatorInterventionRequest(string message, Job.JobId jobId, Enums.OIRequestCode requestCode, UInt32 attribute, string productionUnitComputerName)
        {
            m_jobId = jobId;
            m_requestCode = requestCode;
            m_attribute = attribute;
            m_message = message;
            m_productionUnitComputerName = productionUnitComputerName;
        }

        /// <summary>
        /// The message which describes the request in a human-readable form. Use this information
        /// to make the operator aware of what he must do in order to let the printing progress.
        /// </summary>
        public String Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// A code identifying the nature of the request.
        /// </summary>
        public Enums.OIRequestCode RequestCode
        {
            get { return m_requestCode; }
        }

        /// <summary>
        /// An integer value qualifying the request.
        /// </summary>
        public UInt32 Attribute
        {
            get { return m_attribute; }
        }

        /// <summary>
        /// The job which is the source of the request.
        /// </summary>
        public Job.JobId JobId
        {
            get { return m_jobId; }
        }

        /// <summary>
        /// Retrieves the PU computer name
        /// </summary>
        public String ProductionUnitComputerName
        {
            // This is null when the request was built without a production unit computer name.
            get { return m_productionUnitComputerName; }
        }
    } // OperatorInterventionRequest
}
