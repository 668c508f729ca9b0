/*
 * Exposes one native bin-info record read-only, returning its name and element address unchanged;
 * Device builds these wrappers.
 */
namespace Publisher.DiscReader
{
    internal class Bin : IBin
    {
        NativeMethods.alcBinInfo binInfo;

        public Bin(NativeMethods.alcBinInfo binInfo)
        {
            this.binInfo = binInfo;
        }

        public string Name
        {
            get { return binInfo.Name; }
        }

        public uint Address
        {
            get { return binInfo.ElemAddr; }
        }
    }
}
