/*
 * Job states with explicit values 0 to 16. The values from 5 upward form groups for the format,
 * recording and clean-up phases.
 */
namespace PoINT.Net.Enums
{
    public enum JobState
    {
		Virginal				= 0,
		Finished				= 1,
		Failed					= 2,
		Standby					= 3,
		Stopped					= 4,
		FormatInPreparation		= 5,	
		FormatInProgress		= 6,	
		FormatStopping			= 7,	
		FormatAborting			= 8,	
		FormatComplete			= 9,	
		RecordingInProgress		= 10,	
		RecordingStopping		= 11,	
		RecordingAborting		= 12,	
		CleanUp					= 13,	
		CleanUpStopping			= 14,	
		CleanUpAborting			= 15,	
		CleanUpFailed			= 16,	
    }
}
