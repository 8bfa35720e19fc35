/*
 * Checks that CommandLineArgs.Args holds the process arguments plus options added at run time, and
 * that Contains matches whole options while ignoring case and dashes.
 */
using System;
using Xunit;

public class CommandLineArgsTests
{
    [Fact]
    public void MergesRunTimeOptionsAndIgnoresCaseAndDashes()
    {
        CommandLineArgs.Add("--Extra-Option");

        Assert.Contains(Environment.GetCommandLineArgs()[0], CommandLineArgs.Args);
        Assert.Contains("--Extra-Option", CommandLineArgs.Args);
        Assert.True(CommandLineArgs.Contains("extraoption"));
        Assert.False(CommandLineArgs.Contains("extra"));
    }
}
