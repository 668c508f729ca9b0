/*
 * WaitState gives managed code a read-only view of one JobWaitState_t record that came with a
 * //STATE message. It holds only a raw pointer to that record, so each property read goes back to
 * the record itself and nothing is copied. RequestCode turns the record's native intervention code
 * into the public OIRequestCode enum through MapRequestCode, and Attribute passes the record's
 * uAttribute field through unchanged. The mapping is a many-to-one collapse: 11 native cases get a
 * distinct public value, while the other 105 listed cases, and any value the switch does not list,
 * come back as NoInterventionRequired.
 */
using System;


namespace PoINT.CommSvc.Net
{
    /// <summary>
    /// Represents the information which the PrintOn engine conveyed in a //STATE
    /// message.
    /// </summary>
    public unsafe class WaitState
    {
        /// <summary>
        /// Unsafe pointer to the information conveyed by the //STATE message.
        /// </summary>
        private JobWaitState_t* _pWaitState;

        /// <summary>
        /// Wraps the record without copying it; it must stay valid while the properties are read.
        /// </summary>
        internal unsafe WaitState(JobWaitState_t* pWaitState)
        {
            // Both properties dereference _pWaitState with no check of their own, so rejecting
            // null here is what keeps them from reading through a null pointer later. This check
            // cannot detect a pointer that is non-null but stale or wrong; the caller alone is
            // responsible for that.
            if (pWaitState == null)
                throw new ArgumentNullException("pWaitState");

            // Only the address is stored. A raw pointer field does not keep the record alive for
            // the garbage collector, and any later change to the record shows up in the next
            // property read.
            _pWaitState = pWaitState;
        }

        /// <summary>
        /// The native code is read from the record on every access rather than once at
        /// construction. Two reads can therefore return different values if the record changes in
        /// between, and a caller that needs one consistent answer should read the property once and
        /// keep the result.
        /// </summary>
        public unsafe OIRequestCode RequestCode
        {
            get 
            { 
                // As a trace, eInterventionCodeOutOfInk yields PrinterOutOfInk, while
                // eInterventionCodeAlert3InBinLow falls through to the default and yields
                // NoInterventionRequired, the same result as eInterventionCodeNone.
                return MapRequestCode(_pWaitState->eRequestCode);
            }
        }

        /// <summary>
        /// The value is returned as stored, with no mapping, range check or interpretation in this
        /// class, and it is read through the pointer on each call just like RequestCode.
        /// </summary>
        public unsafe uint Attribute
        {
            get
            {
                return _pWaitState->uAttribute;
            }
        }

        /// <summary>
        /// A static, side-effect-free translation used only by RequestCode. It never throws and
        /// always returns a defined OIRequestCode, because every path ends at the single return
        /// with either an assigned value or the starting default.
        /// </summary>
        private static OIRequestCode MapRequestCode(JobWaitState_t.eOIRequestCode requestCode)
        {
            // This starting value is the result for every case below that breaks without
            // assigning, and for any input the switch does not name, including a number cast into
            // the native enum that matches no named member.
            OIRequestCode code = OIRequestCode.NoInterventionRequired;
            
            // There is no default label, so an unlisted value skips every case and reaches the
            // return with the value set above instead of raising an error.
            switch (requestCode)
            {
                // Assigning here produces the same value as the default; the case only makes the
                // no-intervention mapping explicit.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeNone:
                    code = OIRequestCode.NoInterventionRequired;
                    break;

                // The seven cases from here through DoorIsOpen are the only bin, ink and door
                // conditions that keep a distinct public value; each assigns exactly one
                // OIRequestCode and breaks.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeInputEmpty:
                    code = OIRequestCode.InputBinEmpty;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutputFull:
                    code = OIRequestCode.OutputBinFull;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodeSorterFull:
                    code = OIRequestCode.SorterBinFull;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodeRejectFull:
                    code = OIRequestCode.RejectBinFull;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfInk:
                    code = OIRequestCode.PrinterOutOfInk;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodeDoorIsOpen:
                    code = OIRequestCode.DoorIsOpen;
                    break;

	            // The twenty AllSheet cases for bins 1 to 10, each in an Empty and a Low form,
	            // break without assigning. Each one therefore returns NoInterventionRequired, so a
	            // caller cannot tell any of them apart from each other or from
	            // eInterventionCodeNone.
	            case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet1InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet1InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet2InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet2InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet3InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet3InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet4InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet4InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet5InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet5InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet6InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet6InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet7InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet7InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet8InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet8InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet9InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet9InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet10InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAllSheet10InBinLow:
                    break;
	            
                // The twenty Alert bin cases, 1 to 10 in Empty and Low forms, also break without
                // assigning and so return NoInterventionRequired as well.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert1InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert1InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert2InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert2InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert3InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert3InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert4InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert4InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert5InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert5InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert6InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert6InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert7InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert7InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert8InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert8InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert9InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert9InBinLow:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert10InBinEmpty:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeAlert10InBinLow:
                    break;

                // The three error cases from here through PrinterFault each map to a separate
                // public value, so callers can still tell irrecoverable, recoverable and printer
                // faults apart.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeIrrecoverableError:
                    code = OIRequestCode.IrrecoverableError;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodeRecoverableError:
                    code = OIRequestCode.RecoverableError;
                    break;

                case JobWaitState_t.eOIRequestCode.eInterventionCodePrinterFault:
                    code = OIRequestCode.PrinterError;
                    break;

	            // The five ExtSDS cases, covering checksum, type, id-not-found and id-format
	            // variants, break without assigning and so yield NoInterventionRequired.
	            case JobWaitState_t.eOIRequestCode.eInterventionCodeExtSDSChkSum:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeExtSDS:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeExtSDSType:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeExtSDSIdNotFound:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeExtSDSIdFrmtErr:
                    break;
	            
                // The twenty cut-sheet cases for trays 1 to 10, in OutOfCut and CutSheetEnd forms,
                // break without assigning and so yield NoInterventionRequired.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut1Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut1SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut2Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut2SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut3Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut3SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut4Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut4SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut5Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut5SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut6Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut6SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut7Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut7SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut8Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut8SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut9Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut9SheetEnd:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeOutOfCut10Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCut10SheetEnd:
                    break;
	            
                // The twenty CutAlert cases, 1 to 10 in Sheets and End forms, break without
                // assigning and so yield NoInterventionRequired.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert1Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert1End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert2Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert2End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert3Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert3End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert4Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert4End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert5Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert5End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert6Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert6End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert7Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert7End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert8Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert8End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert9Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert9End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert10Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutAlert10End:
                    break;
	            
                // The twenty CutDeliver cases, 1 to 10 in Sheets and End forms, break without
                // assigning and so yield NoInterventionRequired.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver1Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver1End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver2Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver2End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver3Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver3End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver4Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver4End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver5Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver5End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver6Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver6End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver7Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver7End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver8Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver8End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver9Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver9End:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver10Sheets:
                    break;
	            
                case JobWaitState_t.eOIRequestCode.eInterventionCodeCutDeliver10End:
                    break;

                // Of all the cases after the error block, only this one assigns a value. It maps
                // the force-continue command to ProcessingStopped.
                case JobWaitState_t.eOIRequestCode.eInterventionCodeForceContinueCmd:
                    code = OIRequestCode.ProcessingStopped;
                    break;
            }

            // Whatever the path taken, exactly one value leaves here. It is either the value
            // assigned by a matching case, or NoInterventionRequired when the case only breaks or
            // no case matched.
            return code;
        }
    }
}
