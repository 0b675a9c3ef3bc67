/*
 * Checks that the plug-in's us property gives back the very session object it was handed, not a
 * copy.
 */
using CTimEmployeeCategoryLib;
using System.Dynamic;
using Xunit;

public class GenerateWindowTests
{
    [Fact]
    public void UsGivesBackTheSessionThatTheHostHandedOver()
    {
        var session = new ExpandoObject();
        var plugin = new GenerateWindow { us = session };

        Assert.Same(session, (object)plugin.us);
    }
}
