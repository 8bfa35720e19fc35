/*
 * Merges the process's command-line arguments with ones added at run time and matches names
 * ignoring case, stripping hyphens from stored arguments but not from the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class CommandLineArgs
{
    private static List<string> _additionnalArgs = new List<string>();

    public static List<string> Args
    {
        get
        {
            // Union drops duplicates, and the list is rebuilt on every read.
            return Environment.GetCommandLineArgs().ToList().Union(_additionnalArgs).ToList();
        }
        set
        {

        }
    }

    public static bool Contains(string arg)
    {
        return Args.Any(x => x.ToLower().Replace("-", "") == arg.ToLower());
    }

    public static void Add(string arg)
    {
        _additionnalArgs.Add(arg);
    }
}
