using Publisher.SDK;

namespace dllsdk
{
    /// <summary>
    /// Clients get the manager only through the ISdkReader interface.
    /// </summary>
    public class Factory
    {
        // Factory method to create a SDK
        public static ISdkReader CreateReader( string language)
        {
            // The language string is passed unchanged to the manager.
            return new SdkManager( language );
        }
    }
}
