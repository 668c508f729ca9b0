/*
 * Action passed to SetJobStatus for a list of job numbers: Stop is 0, Start 1, Break 2.
 */
namespace PoINT.Net.Enums
{
    public enum JobAction
    {
        Stop,
        Start,
        Break,
    }
}
