// Stand-in for the Swrve analytics SDK: the verbose-logging switch, and the types that the
// first commit's Swrve interfaces name.
public static class SwrveLog
{
	public static bool Verbose = true;
}

namespace Swrve.Messaging
{
	public class SwrveMessageFormat { }

	public class SwrveButton { }

	public class SwrveMessage { }
}

namespace Swrve.REST
{
	public class RESTResponse { }
}
