/*
 * Base for the volume attribute wrappers. Each subclass holds one native struct and calls
 * IsModified from its property setters. Its Submit passes that struct and an attribute type to
 * SubmitToSDK. SubmitToSDK copies the struct into unmanaged memory, points an avAttribute at it
 * and calls AvVolSetVolAttribute, but makes no call when nothing was set.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public abstract class AttributeBase
    {
        /// <summary>
        /// Only IsModified sets this flag and nothing here clears it, so after the first set every
        /// later submit sends the struct again.
        /// </summary>
        bool m_bModified;

        internal abstract void Submit(IntPtr hWnd, IntPtr avVolumeHandle);

        internal bool SubmitToSDK(IntPtr hWnd, IntPtr avVolumeHandle, object parameter, avAttrType type, ref avErr err)
        {
            bool result = false;
            // An unmodified attribute returns true without checking the handle or calling native
            // code.
            if (m_bModified)
            {
                // A modified attribute with a zero handle or a null parameter returns false
                // without any native call.
                if ((avVolumeHandle != IntPtr.Zero) && (parameter != null))
                {
                    IntPtr ptrParams = Marshal.AllocHGlobal(Marshal.SizeOf(parameter.GetType()));
                    try
                    {
                        Marshal.StructureToPtr(parameter, ptrParams, true);
                        avAttribute avAttribute = new avAttribute();
                        avAttribute.StructLength = (uint) Marshal.SizeOf(avAttribute.GetType());
                        avAttribute.Type = type;
                        avAttribute.pParam = ptrParams;
                        result = AvVolume.AvVolSetVolAttribute(hWnd, ref err, avVolumeHandle, ref avAttribute);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ptrParams);
                    }
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        static protected void IsHandleValid(IntPtr handle)
        {
        }

        protected void IsModified()
        {
            m_bModified = true;
        }
    }
}
