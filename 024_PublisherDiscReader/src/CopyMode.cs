/*
 * Copy modes that can be selected through the CopyMode property.
 */
namespace Publisher.DiscReader
{
    public enum CopyMode { TOC, Raw, Data };
}
