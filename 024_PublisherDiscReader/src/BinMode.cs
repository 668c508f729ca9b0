/*
 * Bin modes that a device reports through its BinMode property.
 */
namespace Publisher.DiscReader
{
    public enum BinMode { Unknown, Individual, IndividualNoReject, Sequential, SequentialNoReject };
}
