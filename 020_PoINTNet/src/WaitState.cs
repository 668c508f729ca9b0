using System;

namespace PoINT.Net
{
    /// <summary>
    /// Wait state with its attributes
    /// </summary>
    [Serializable()]
    public class WaitState
    {
        /// <summary>
        /// The single attribute holds a bin number or an error code, depending on the request code.
        /// </summary>
        private Enums.OIRequestCode _requestCode;
        private UInt32 _attribute;

        /// <summary>
        /// Creates a new wait state
        /// </summary>
        /// <param name="requestCode">The wait state request code</param>
        /// <param name="attribute">The attribute of the wait state</param>
        public WaitState(Enums.OIRequestCode requestCode, UInt32 attribute)
        {
            _requestCode = requestCode;
            _attribute = attribute;
        }

        /// <summary>
        /// Gets the wait state request code
        /// </summary>
        public Enums.OIRequestCode RequestCode
        {
            get { return _requestCode; }
        }

        /// <summary>
        /// Gets the bin number if wait state is release or fill input bin or sorter bin fill
        /// </summary>
        public UInt32 BinNumber
        {
            // The raw attribute is returned for every request code, so it is only a bin number for
            // the bin related request codes.
            get { return _attribute; }
        }

        /// <summary>
        /// Gets the OI error code for the wait state
        /// </summary>
        public Enums.OIErrorCode OIErrorCode
        {
            get
            {
                // NotSet is returned for every request code other than the three error and stop
                // codes.
                Enums.OIErrorCode value = Enums.OIErrorCode.NotSet;
                switch (_requestCode)
                {
                    case Enums.OIRequestCode.IrrecoverableError:
                    case Enums.OIRequestCode.RecoverableError:
                    case Enums.OIRequestCode.ProcessingStopped:
                        // The attribute is cast to the error code as is; the value is not checked
                        // against the defined codes.
                        value = (Enums.OIErrorCode)_attribute;
                        break;
                    default:
                        break;
                }
                return value;
            }
        }
    }
}
