/// <summary>
/// Two modes: one requires a message listener and one does not.
/// </summary>
public enum MessengerMode { DONT_REQUIRE_LISTENER, REQUIRE_LISTENER };
