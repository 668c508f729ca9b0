/*
 * Assigns fixed integer values to the CD, DVD, BD and HD DVD families.
 */
namespace Publisher.Common
{
    public enum DataMode
    {
        CD = 0,
        DVD = 1,
        BD = 2,
        HDDVD = 3
    }
}
