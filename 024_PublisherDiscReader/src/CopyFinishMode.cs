/*
 * The ways a whole copy operation can end.
 */
namespace Publisher.DiscReader
{
    public enum CopyFinishMode { Succeeded, Cancelled, Failed, FinishedWithErrors, FinishedWithoutDiscs };
}
