/*
 * Immutable carrier for an operator-intervention request built from raw values. The integer
 * request code is translated to OIRequestCode once, in the constructor, and the other arguments
 * are stored as given. The message is not checked, so it may be null.
 */
namespace PoINT.CommSvc.Net
{
    public class OIRequest
    {
        string m_message;
        int m_jobNo;
        OIRequestCode m_requestCode;
        ulong m_authenticationHandle;
        uint m_attribute;

        public OIRequest(string message, int jobNo, int requestCode, uint attribute, ulong authHandle)
        {
            m_message = message;
            m_jobNo = jobNo;
            // Because translation happens here, RequestCode never exposes the raw integer the
            // caller passed in.
            m_requestCode = MapRequestCode(requestCode);
            m_authenticationHandle = authHandle;
            m_attribute = attribute;
        }

        public ulong AuthenticationHandle {
            get {
                return m_authenticationHandle;
            }
        }

        public string Message 
        {
            get 
            { 
                return m_message; 
            }
        }

        public OIRequestCode RequestCode 
        { 
            get 
            { 
                return m_requestCode; 
            }
        }

        public int JobNo 
        { 
            get 
            { 
                return m_jobNo; 
            }
        }

        public uint Attribute
        {
            get
            {
                return m_attribute;
            }
        }

        /// <summary>
        /// Maps codes 0 to 10 one-to-one onto OIRequestCode values: 6 gives OutputBinFull and 10
        /// gives DoorIsOpen. Any other input, including negative numbers or 11, skips every case
        /// and keeps the NoInterventionRequired default. An unknown code therefore looks the same
        /// as code 0 to readers of RequestCode.
        /// </summary>
        private static OIRequestCode MapRequestCode(int requestCode)
        { 
            OIRequestCode retVal = OIRequestCode.NoInterventionRequired;
            switch (requestCode) { 
                case 0: 
                    retVal = OIRequestCode.NoInterventionRequired;
                    break;
                case 1: 
                    retVal = OIRequestCode.InputBinEmpty;
                    break;
                case 2: 
                    retVal = OIRequestCode.IrrecoverableError;
                    break;
                case 3: 
                    retVal = OIRequestCode.RecoverableError;
                    break;
                case 4: 
                    retVal = OIRequestCode.PrinterError;
                    break;
                case 5:
                    retVal = OIRequestCode.ProcessingStopped;
                    break;
                case 6: 
                    retVal = OIRequestCode.OutputBinFull;
                    break;
                case 7: 
                    retVal = OIRequestCode.SorterBinFull;
                    break;
                case 8: 
                    retVal = OIRequestCode.RejectBinFull;
                    break;
                case 9: 
                    retVal = OIRequestCode.PrinterOutOfInk;
                    break;
                case 10:
                    retVal = OIRequestCode.DoorIsOpen;
                    break;
            }
            return retVal;
        }
    }
}
