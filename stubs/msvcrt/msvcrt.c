/*
 * Stand-in for the two bounds-checked copies of the Microsoft C runtime (msvcrt.dll) that
 * PoINT.CommSvc.Net's Converter P/Invokes: strcpy_s and wcscpy_s. glibc has neither.
 * wchar_t is 16 bits on Windows, so wcscpy_s copies UTF-16 units (uint16_t), not Linux wchar_t.
 * Like the CRT they return 0, EINVAL for a missing buffer, ERANGE when the source does not fit
 * (the destination then holds an empty string).
 */
#include <errno.h>
#include <stddef.h>
#include <stdint.h>

#define COPY_S(name, type)                                                    \
    int name(type *destination, size_t size, const type *source)             \
    {                                                                         \
        size_t i;                                                             \
                                                                              \
        if (destination == NULL || size == 0)                                 \
            return EINVAL;                                                    \
        if (source == NULL) {                                                 \
            destination[0] = 0;                                               \
            return EINVAL;                                                    \
        }                                                                     \
        for (i = 0; i < size; i++) {                                          \
            destination[i] = source[i];                                       \
            if (source[i] == 0)                                               \
                return 0;                                                     \
        }                                                                     \
        destination[0] = 0;                                                   \
        return ERANGE;                                                        \
    }

COPY_S(strcpy_s, char)
COPY_S(wcscpy_s, uint16_t)
