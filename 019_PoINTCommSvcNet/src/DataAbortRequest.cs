/*
 * Reads a native abort-file message through the pointer given at construction: the target path at
 * offset 120, a 64-bit handle at 64 and the job number at 112.
 */
using System;

namespace PoINT.CommSvc.Net
{
    public class DataAbortRequest
    {
        unsafe PmsgAbortFile* _pAbortRequest;

        internal unsafe DataAbortRequest(PmsgAbortFile* pAbortRequest)
        { 
            // Rejecting null here lets the getters dereference without checking.
            if (pAbortRequest == null) {
                throw new ArgumentNullException("targetPath");
            }

            _pAbortRequest = pAbortRequest;
        }

        public unsafe string TargetPath {
            get { return new string((sbyte*)_pAbortRequest + 120); }
        }

        public unsafe ulong AuthenticationHandle {
            get { return (ulong)(*(long*)((byte*)_pAbortRequest + 64)); }
        }

        public unsafe int JobNumber {
            get { return *(int*)((byte*)_pAbortRequest + 112); }
        }
    }
}
