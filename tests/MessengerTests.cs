/*
 * Checks the static Messenger event bus. Listeners are keyed by event name across the generic and
 * non-generic forms, so one name can't be used with two signatures. Both tests remove their
 * listeners before ending, since the registrations are static and outlast a test.
 */
using System;
using Xunit;

public class MessengerTests
{
    [Fact]
    public void ListenersHearTheirEventUntilRemoved()
    {
        var heard = 0;
        Callback<int> listener = n => heard += n;
        Messenger<int>.AddListener("gold", listener);
        Messenger<int>.Broadcast("gold", 5);
        Messenger<int>.RemoveListener("gold", listener);
        Messenger<int>.Broadcast("gold", 5);
        // The second broadcast reaches no one, so only the first 5 counts.
        Assert.Equal(5, heard);
    }

    [Fact]
    public void SignatureMismatchesAndUnknownRemovalsThrow()
    {
        Callback<string> listener = s => { };
        Messenger<string>.AddListener("named", listener);

        var adding = Assert.ThrowsAny<Exception>(() => Messenger<int>.AddListener("named", n => { }));
        Assert.Contains("inconsistent signature", adding.Message);
        var broadcasting = Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("named"));
        Assert.Contains("different signature", broadcasting.Message);
        var removing = Assert.ThrowsAny<Exception>(() => Messenger.RemoveListener("never added", () => { }));
        Assert.Contains("doesn't know", removing.Message);

        Messenger<string>.RemoveListener("named", listener);
        // Broadcasting to no listeners is allowed by default; only REQUIRE_LISTENER turns it into
        // an error.
        Messenger.Broadcast("named");
        var required = Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("named", MessengerMode.REQUIRE_LISTENER));
        Assert.Contains("no listener", required.Message);
    }
}
