/*
 * Defines five named node identifiers, numbered 0 to 4 in declaration order.
 */
namespace PoINT.Common
{
    public enum NodeId
    {
        Tasks,
        DataCD,
        DataDVD,
        DataCustomDisc,
        ImageDisc
    }
}
