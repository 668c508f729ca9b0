/*
 * Copies managed strings into unmanaged NUL-terminated buffers. NStringA and NStringW allocate
 * Length + 1 elements through NativeMethods.@new, fill them with Converter.CopyToAnsi or
 * CopyToUnicode, hand out the pointer through op_Implicit and release it with NativeMethods.delete
 * on Dispose. The Converter methods marshal the string to a temporary HGlobal copy, measure its
 * terminated length, reject strings that don't fit the given element count, then copy with
 * strcpy_s or wcscpy_s and free the temporary. A null input string gives a null pointer and no
 * allocation.
 */
namespace PoINT.Tools {
    internal class NStringA : System.IDisposable {
        private unsafe sbyte* m_str;
        public unsafe NStringA(string @string) {
            if (@string == (string)null) {
                m_str = null;
            } else {
                // One byte per character plus the terminator; for "abc" that is 4 bytes.
                sbyte* buffer = (sbyte*)NativeMethods.@new((uint)(@string.Length + 1));
                m_str = buffer;
                if (buffer == null) {
                    throw new System.OutOfMemoryException();
                }
                // If the ANSI form needs more bytes than characters, CopyToAnsi throws, so the
                // buffer is freed here before rethrowing.
                try {
                    Converter.CopyToAnsi(@string, m_str, @string.Length + 1);
                } catch {
                    FreeString();
                    throw;
                }
            }
        }
        private unsafe void FreeString() {
            sbyte* buffer = m_str;
            if (buffer != null) {
                NativeMethods.delete((void*)buffer);
                m_str = null;
            }
        }
        /// <summary>
        /// Returns the owned pointer without copying; it becomes invalid once Dispose runs.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe sbyte* op_Implicit() {
            return m_str;
        }
        /// <summary>
        /// Both branches free the buffer and null m_str, so calling Dispose again does nothing.
        /// </summary>
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                sbyte* buffer = m_str;
                if (buffer != null) {
                    NativeMethods.delete((void*)buffer);
                    m_str = null;
                }
            } else {
                FreeString();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize((object)this);
        }
    }
    internal class NStringW : System.IDisposable {
        private unsafe char* m_str;
        public unsafe NStringW(string @string) {
            if (@string == (string)null) {
                m_str = null;
            } else {
                char* buffer;
                // Length + 1 characters become a byte count: for "abc", 4 characters give 8 bytes.
                uint length = (uint)(@string.Length + 1);
                uint byteCount;
                // Doubling any value up to int.MaxValue fits in a uint; larger values saturate to
                // uint.MaxValue instead of wrapping to a small size.
                if (length <= int.MaxValue) {
                    byteCount = length << 1;
                } else {
                    byteCount = uint.MaxValue;
                }
                buffer = (char*)NativeMethods.@new(byteCount);
                m_str = buffer;
                if (buffer == null) {
                    throw new System.OutOfMemoryException();
                }
                Converter.CopyToUnicode(@string, m_str, @string.Length + 1);
            }
        }
        private unsafe void FreeString() {
            char* buffer = m_str;
            if (buffer != null) {
                NativeMethods.delete((void*)buffer);
                m_str = null;
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe char* op_Implicit() {
            return m_str;
        }
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                char* buffer = m_str;
                if (buffer != null) {
                    NativeMethods.delete((void*)buffer);
                    m_str = null;
                }
            } else {
                FreeString();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize((object)this);
        }
    }
    internal class Converter {
        /// <summary>
        /// numberOfCharacters is the destination capacity in bytes and must include room for the
        /// terminator.
        /// </summary>
        public static unsafe void CopyToAnsi(string managedString, sbyte* unmanagedString, int numberOfCharacters) {
            if (managedString == (string)null) {
                throw new System.ArgumentNullException("managedString");
            }
            if (unmanagedString == null) {
                throw new System.ArgumentNullException("unmanagedString");
            }
            // A first check on the managed length; the encoded length is checked again below
            // because ANSI bytes can outnumber characters.
            if (managedString.Length + 1 > numberOfCharacters) {
                throw new System.ArgumentOutOfRangeException("managedString");
            }
            sbyte* ansi, end;
            System.IntPtr hGlobal = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(managedString);
            ansi = (sbyte*)hGlobal.ToPointer();
            if (ansi != null) {
                end = ansi;
                // Walks to the terminating zero byte, so end - ansi is the encoded length without
                // the terminator.
                if (*ansi != 0) {
                    do {
                        end = (sbyte*)((long)end + 1);
                    } while (*end != 0);
                }
                // Requires encoded length < capacity, leaving a byte for the NUL: "abc" with
                // capacity 4 gives 3 < 4 and passes.
                if (!((long)end - (long)ansi < numberOfCharacters)) {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(hGlobal);
                    throw new System.ArgumentOutOfRangeException("managedString");
                }
                // The temporary HGlobal copy is freed on both the error path and after copying.
                NativeMethods.strcpy_s(unmanagedString, (uint)numberOfCharacters, ansi);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(hGlobal);
            }
        }
        /// <summary>
        /// numberOfCharacters counts char elements, not bytes.
        /// </summary>
        public static unsafe void CopyToUnicode(string managedString, char* unmanagedString, int numberOfCharacters) {
            if (managedString == (string)null) {
                throw new System.ArgumentNullException("managedString");
            }
            if (unmanagedString == null) {
                throw new System.ArgumentNullException("unmanagedString");
            }
            if (managedString.Length + 1 > numberOfCharacters) {
                throw new System.ArgumentOutOfRangeException("managedString");
            }
            char* unicode, end;
            System.IntPtr hGlobal = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(managedString);
            unicode = (char*)hGlobal.ToPointer();
            if (unicode != null) {
                end = unicode;
                // Scans two bytes at a time until a zero char; an embedded '\0' in the string ends
                // the measured length early.
                if (*(short*)unicode != 0) {
                    do {
                        end = (char*)((long)end + 2);
                    } while (*(short*)end != 0);
                }
                // Subtraction binds before the shift, so this is the byte distance halved into a
                // char count: "abc" spans 6 bytes, giving 3, which must not exceed
                // numberOfCharacters.
                if (!((long)end - (long)unicode >> 1 <= numberOfCharacters)) {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(hGlobal);
                    throw new System.ArgumentOutOfRangeException("managedString");
                }
                // The temporary copy is freed only after wcscpy_s has read it.
                NativeMethods.wcscpy_s(unmanagedString, (uint)numberOfCharacters, unicode);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(hGlobal);
            }
        }
        public Converter() {
        }
    }
}
